/*
 * View interfaces that NavigationManager builds through a view model's ViewAttribute. IDialogView
 * has the members of a WPF Window it uses, so a Window subclass implements it as it stands; the
 * common dialog views wrap the Windows Forms pickers, and the navigation views are pages with a
 * typed DataContext.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows;
    using System.Windows.Forms;

    /// <summary>
    /// 表示以 WPF 窗口显示的对话框。
    /// </summary>
    public interface IDialogView
    {
        Object DataContext { get; set; }
        Window Owner { get; set; }
        event EventHandler Closed;
        void Show();
        Boolean? ShowDialog();
    }

    /// <summary>
    /// 表示普通对话框的 View。
    /// </summary>
    public interface ICommonDialogView<TViewModel>
        where TViewModel : ICommonDialogViewModel
    {
        TViewModel DataContext { get; set; }
        DialogResult ShowDialog();
        DialogResult ShowDialog(IntPtr owner);
    }

    public interface IFileDialogView<TViewModel> : ICommonDialogView<TViewModel>
        where TViewModel : IFileDialogViewModel
    {
    }

    public interface IOpenFileDialogView<TViewModel> : IFileDialogView<TViewModel>
        where TViewModel : IOpenFileDialogViewModel
    {
    }

    public interface ISaveFileDialogView<TViewModel> : IFileDialogView<TViewModel>
        where TViewModel : ISaveFileDialogViewModel
    {
    }

    public interface IFolderBrowserDialogView<TViewModel> : ICommonDialogView<TViewModel>
        where TViewModel : IFolderBrowserDialogViewModel
    {
    }

    /// <summary>
    /// 表示导航页的 View。
    /// </summary>
    public interface INavigationView<TViewModel>
        where TViewModel : INavigationViewModel
    {
        TViewModel DataContext { get; set; }
    }

    public interface IWizardView<TViewModel> : INavigationView<TViewModel>
        where TViewModel : IWizardViewModel
    {
    }

    /// <summary>
    /// 表示消息框的 View。
    /// </summary>
    public interface IMessageBoxView
    {
        IMessageBoxViewModel DataContext { get; set; }
        MessageBoxResult Show(String messageBoxText);
        MessageBoxResult Show(Window owner, String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon);
    }
}
