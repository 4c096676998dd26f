/*
 * Shows message boxes parented to the window that hosts a given element, and falls back to an
 * unowned box when there is no element or no window is found. When an owner window exists and the
 * caption is null, empty or whitespace, the window's Title becomes the caption.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Jalrelio.Windows;

namespace Jalrelio.ServiceModel
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MessageBoxService
			: MessageBoxServiceBase, IMessageBoxService
	{
		private FrameworkElement m_ownerElement;

		protected FrameworkElement OwnerElement
		{
			get { return m_ownerElement; }
			private set { m_ownerElement = value; }
		}

		public MessageBoxService(FrameworkElement owner = null)
		{
			m_ownerElement = owner;

		}

		public override MessageBoxResult Show(string messageBoxText,
				string caption = null,
				MessageBoxButton buttons = MessageBoxButton.OK,
				MessageBoxImage icon = MessageBoxImage.None,
				MessageBoxResult defaultResult = MessageBoxResult.None,
				MessageBoxOptions options = MessageBoxOptions.None)
		{
			Window ownerWindow = GetOwnerWindow();

			if (ownerWindow == null)
			{
				return MessageBox.Show(messageBoxText, caption, buttons, icon, defaultResult, options);
			}

			if (string.IsNullOrWhiteSpace(caption))
			{
				caption = ownerWindow.Title;
			}

			return MessageBox.Show(ownerWindow, messageBoxText, caption, buttons, icon, defaultResult, options);
		}

		private Window GetOwnerWindow()
		{
			// With no element supplied at construction there is nothing to start from, so Show
			// displays the box without an owner.
			if ((m_ownerElement) == null) return null;

			return m_ownerElement.GetOwnerWindow();
		}
	}
}
