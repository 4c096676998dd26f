/*
 * View model interfaces that NavigationManager, the views and the navigation messages constrain
 * their type parameters to. The dialog, message box and navigation kinds are markers; the wizard
 * and the common dialog pickers carry the options their view models declare.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows.Input;
    using Jalrelio.ComponentModel;

    /// <summary>
    /// 表示以 WPF 窗口显示的对话框的视图模型。
    /// </summary>
    public interface IDialogViewModel : IViewModel
    {
    }

    /// <summary>
    /// 表示消息框的视图模型。
    /// </summary>
    public interface IMessageBoxViewModel : IViewModel
    {
    }

    /// <summary>
    /// 表示参与导航的视图模型。
    /// </summary>
    public interface INavigationViewModel : IViewModel
    {
    }

    /// <summary>
    /// 表示向导页的视图模型。
    /// </summary>
    public interface IWizardViewModel : INavigationViewModel
    {
        bool AllowCancel { get; }
        bool AllowGoBack { get; }
        bool WizardVisible { get; }
        string WizardText { get; }
        ICommand WizardCommand { get; }
    }

    /// <summary>
    /// 表示普通对话框（Windows 窗体通用对话框）的视图模型。
    /// </summary>
    public interface ICommonDialogViewModel : IViewModel
    {
    }

    /// <summary>
    /// 表示文件对话框的视图模型。
    /// </summary>
    public interface IFileDialogViewModel : ICommonDialogViewModel
    {
    }

    /// <summary>
    /// 表示打开文件对话框的视图模型。
    /// </summary>
    public interface IOpenFileDialogViewModel : IFileDialogViewModel
    {
        Boolean Multiselect { get; set; }
        Boolean ReadOnlyChecked { get; set; }
        String SafeFileName { get; }
        String[] SafeFileNames { get; }
        Boolean ShowReadOnly { get; set; }
    }

    /// <summary>
    /// 表示保存文件对话框的视图模型。
    /// </summary>
    public interface ISaveFileDialogViewModel : IFileDialogViewModel
    {
        Boolean CreatePrompt { get; set; }
        Boolean OverwritePrompt { get; set; }
    }

    /// <summary>
    /// 表示浏览文件夹对话框的视图模型。
    /// </summary>
    public interface IFolderBrowserDialogViewModel : ICommonDialogViewModel
    {
        String Description { get; set; }
        Environment.SpecialFolder RootFolder { get; set; }
        String SelectedPath { get; set; }
        Boolean ShowNewFolderButton { get; set; }
    }
}
