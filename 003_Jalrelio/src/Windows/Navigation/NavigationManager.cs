/*
 * Opens windows, modal dialogs, message boxes and the Windows Forms pickers starting from a view
 * model type. Each method reads the ViewAttribute on that type to build the view, makes the view
 * model its DataContext and shows it. Windows and dialogs create their own fresh view model, while
 * the picker methods take one from the caller, so options go in and results come back on the same
 * object.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Forms;
    using Jalrelio.ComponentModel;

    public static class NavigationManager
    {
        /// <summary>
        /// Modeless: returns as soon as the window is shown. The view model comes from
        /// Activator.CreateInstance, so TViewModel needs a public parameterless constructor;
        /// onClosed receives that same instance after the window closes.
        /// </summary>
        public static void Show<TViewModel>(Action<TViewModel> onClosed = null)
            where TViewModel : IDialogViewModel
        {
            var view = GetView<IDialogView, TViewModel>();
            var dialogViewModel = Activator.CreateInstance<TViewModel>();
            view.DataContext = dialogViewModel;
            if (onClosed != null)
                view.Closed += (s, e) => onClosed(dialogViewModel);
            view.Show();
        }

        public static Boolean? ShowDialog<TViewModel>(Object ownerViewModel, Action<TViewModel> onClosed = null)
            where TViewModel : IDialogViewModel
        {
            var view = GetView<IDialogView, TViewModel>();
            var dialogViewModel = Activator.CreateInstance<TViewModel>();
            var owner = GetOwner(ownerViewModel);
            view.DataContext = dialogViewModel;
            // The owner is the open window bound to ownerViewModel, or the main window; Owner is
            // assigned only when that window is not bound to the dialog's own view model.
            if (!Object.ReferenceEquals(dialogViewModel, owner.DataContext))
                view.Owner = GetOwner(ownerViewModel);
            if (onClosed != null)
                view.Closed += (s, e) => onClosed(dialogViewModel);
            return view.ShowDialog();
        }

        public static MessageBoxResult ShowMessageBox<TViewModel>(
            Object ownerViewModel,
            String messageBoxText,
            String caption,
            MessageBoxButton button,
            MessageBoxImage icon)
            where TViewModel : IMessageBoxViewModel
        {
            return GetView<IMessageBoxView, TViewModel>()
                .Show(GetOwner(ownerViewModel), messageBoxText, caption, button, icon);
        }

        public static MessageBoxResult ShowMessageBox<TViewModel>(String messageBoxText)
            where TViewModel : IMessageBoxViewModel
        {
            return GetView<IMessageBoxView, TViewModel>()
                .Show(messageBoxText);
        }

        public static DialogResult ShowFolderBrowserDialog<TViewModel>(
            TViewModel viewModel,
            Window owner = null)
            where TViewModel : IFolderBrowserDialogViewModel
        {
            return ShowCommonDialog<IFolderBrowserDialogView<TViewModel>, TViewModel>(viewModel, owner);
        }

        public static DialogResult ShowOpenFileDialog<TViewModel>(
            TViewModel viewModel,
            Window owner = null)
            where TViewModel : IOpenFileDialogViewModel
        {
            return ShowCommonDialog<IOpenFileDialogView<TViewModel>, TViewModel>(viewModel, owner);
        }

        public static DialogResult ShowSaveFileDialog<TViewModel>(
            TViewModel viewModel,
            Window owner = null)
            where TViewModel : ISaveFileDialogViewModel
        {
            return ShowCommonDialog<ISaveFileDialogView<TViewModel>, TViewModel>(viewModel, owner);
        }

        /// <summary>
        /// The view model must be assigned before ShowDialog because the views build the dialog
        /// from DataContext; with an owner the dialog is shown against that window's handle,
        /// otherwise without one.
        /// </summary>
        private static DialogResult ShowCommonDialog<TView, TViewModel>(
            TViewModel viewModel,
            Window owner)
            where TView : ICommonDialogView<TViewModel>
            where TViewModel : ICommonDialogViewModel
        {
            var dialog = GetView<TView, TViewModel>();
            dialog.DataContext = viewModel;
            if (owner != null)
                return dialog.ShowDialog(owner.GetHandle());
            else
                return dialog.ShowDialog();
        }

        /// <summary>
        /// Throws when TViewModel has no ViewAttribute; otherwise builds the view from the
        /// attribute's ViewType.
        /// </summary>
        private static TView GetView<TView, TViewModel>()
            where TViewModel : IViewModel
        {
            var type = typeof(TViewModel);
            var viewAttribute = type.GetCustomAttribute<ViewAttribute>();
            if (viewAttribute == null)
                throw new Exception(String.Format("在类型“{0}”上未找到“{1}”特性。", type.FullName, typeof(ViewAttribute).FullName));
            return viewAttribute.ViewType.CreateInstance<TView>();
        }

        /// <summary>
        /// Matches by reference, not Equals, so only the exact view model object bound to a window
        /// counts; a null ownerViewModel or no match falls back to the application's main window.
        /// </summary>
        private static Window GetOwner(Object ownerViewModel)
        {
            if (ownerViewModel != null && System.Windows.Application.Current != null)
                foreach (Window w in System.Windows.Application.Current.Windows)
                    if (Object.ReferenceEquals(w.DataContext, ownerViewModel))
                        return w;
            return System.Windows.Application.Current.MainWindow;
        }
    }
}
