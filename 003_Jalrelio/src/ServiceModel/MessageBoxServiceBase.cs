/*
 * Builds the error, warning, information and exception shortcuts of a message box service on a
 * single abstract Show, so a derived class only has to implement Show to get all of them. Each
 * shortcut fixes an OK button, its own icon, a Yes default result and no options. ShowException
 * passes only the exception's Message to ShowError.
 */
using System;
using System.Windows;

namespace Jalrelio.ServiceModel
{
	public abstract class MessageBoxServiceBase
				: IMessageBoxService
	{
		public abstract MessageBoxResult Show(string messageBoxText,
			string caption = null,
			MessageBoxButton button = MessageBoxButton.OK,
			MessageBoxImage icon = MessageBoxImage.None,
			MessageBoxResult defaultResult = MessageBoxResult.None,
			MessageBoxOptions options = MessageBoxOptions.None);

		public MessageBoxResult ShowError(string messageBoxText, string caption = null)
		{
			return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.Yes, MessageBoxOptions.None);
		}

		public MessageBoxResult ShowWarning(string messageBoxText, string caption = null)
		{
			return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.Yes, MessageBoxOptions.None);
		}

		public MessageBoxResult ShowInformation(string messageBoxText, string caption = null)
		{
			return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.Yes, MessageBoxOptions.None);
		}

		public virtual MessageBoxResult ShowException(Exception exception, string caption = null)
		{
			return ShowError(exception.Message, caption);
		}
	}
}
