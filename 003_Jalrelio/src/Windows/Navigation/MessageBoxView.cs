/*
 * Forwards every Show overload straight to the WPF MessageBox.Show overload with the same
 * arguments and returns the button result, so a message box can be shown through the
 * IMessageBoxView contract instead of the static API. Nothing here reads DataContext; text,
 * caption, buttons, icon, default result and options all arrive as parameters. Each call blocks
 * until the box is closed.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows;

    public sealed class MessageBoxView : IMessageBoxView
    {
        #region IMessageBoxView Members

        /// <summary>
        /// Set to satisfy the interface; none of the Show methods consult it.
        /// </summary>
        public IMessageBoxViewModel DataContext { get; set; }

        public MessageBoxResult Show(String messageBoxText)
        {
            return System.Windows.MessageBox.Show(messageBoxText);
        }

        public MessageBoxResult Show(String messageBoxText, String caption)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption);
        }

        /// <summary>
        /// Overloads taking a Window show the box in front of that window as its owner; the others
        /// show it without an owner.
        /// </summary>
        public MessageBoxResult Show(Window owner, String messageBoxText)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText);
        }

        public MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption, button);
        }

        public MessageBoxResult Show(Window owner, String messageBoxText, String caption)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption);
        }

        public MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption, button, icon);
        }

        public MessageBoxResult Show(Window owner, String messageBoxText, String caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption, button);
        }

        /// <summary>
        /// The overloads differ only in which optional MessageBox.Show arguments they pass; any
        /// argument left out takes the platform default.
        /// </summary>
        public MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
        }

        public MessageBoxResult Show(Window owner, String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon);
        }

        /// <summary>
        /// MessageBoxOptions can change how the box is displayed, for example right-to-left reading
        /// or service notification; the value is passed through unchanged.
        /// </summary>
        public MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult, options);
        }

        public MessageBoxResult Show(Window owner, String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
        }

        public MessageBoxResult Show(Window owner, String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult, options);
        }

        #endregion
    }
}
