/*
 * The message box service that view models receive from the service locator: one general Show and
 * shortcuts for errors, warnings, information and exceptions, each returning the button chosen.
 */
using System;
using System.Windows;

namespace Jalrelio.ServiceModel
{
	/// <summary>
	/// 定义显示消息框的服务。
	/// </summary>
	public interface IMessageBoxService
	{
		MessageBoxResult Show(string messageBoxText,
			string caption = null,
			MessageBoxButton button = MessageBoxButton.OK,
			MessageBoxImage icon = MessageBoxImage.None,
			MessageBoxResult defaultResult = MessageBoxResult.None,
			MessageBoxOptions options = MessageBoxOptions.None);

		MessageBoxResult ShowError(string messageBoxText, string caption = null);

		MessageBoxResult ShowWarning(string messageBoxText, string caption = null);

		MessageBoxResult ShowInformation(string messageBoxText, string caption = null);

		MessageBoxResult ShowException(Exception exception, string caption = null);
	}
}
