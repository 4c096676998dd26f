/*
 * Narrows the dialog view base to file dialog view models and redeclares DataContext and both
 * ShowDialog methods abstract, so every concrete file dialog view must implement all three.
 */
namespace Jalrelio.Windows.Navigation
{
    using System.Windows.Forms;

    /// <summary>
    /// 文件对话框View的抽象基类
    /// </summary>
    public abstract class FileDialogView<TViewModel>
        : CommonDialogView<TViewModel>, IFileDialogView<TViewModel>
        where TViewModel : IFileDialogViewModel
    {
        #region Properties

        public override abstract TViewModel DataContext
        {
            get;
            set;
        }
        #endregion

        #region Public Methods

        public override abstract DialogResult ShowDialog();
        #endregion

        #region Protected Methods

        protected abstract override DialogResult ShowDialog(IWin32Window owner);
        #endregion
    }
}
