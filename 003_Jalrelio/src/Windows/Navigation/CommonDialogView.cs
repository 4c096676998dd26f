/*
 * Base for dialog views bound to a dialog view model. Derived classes supply DataContext and the
 * two abstract ShowDialog methods. The public handle overload wraps a raw window handle in
 * Win32Window so it can serve as the Windows Forms owner.
 */
namespace Jalrelio.Windows.Navigation
{
    using System;
    using System.Windows.Forms;

    using Jalrelio.ComponentModel;

    /// <summary>
    /// 普通对话框View的抽象基类
    /// </summary>
    public abstract class CommonDialogView<TViewModel>
        : ICommonDialogView<TViewModel>
        where TViewModel : ICommonDialogViewModel
    {
        #region Properties

        public abstract TViewModel DataContext { get; set; }
        #endregion

        #region Public Methods
        public abstract DialogResult ShowDialog();

        protected abstract DialogResult ShowDialog(IWin32Window owner);

        public virtual DialogResult ShowDialog(IntPtr owner)
        {
            return ShowDialog(new Win32Window(owner));
        }

        /// <summary>
        /// Minimal IWin32Window that only carries the handle it was built with and does not check
        /// it.
        /// </summary>
        protected internal sealed class Win32Window : IWin32Window
        {
            readonly IntPtr _handle;

            public IntPtr Handle { get { return _handle; } }

            internal Win32Window(IntPtr handle)
            {
                _handle = handle;
            }
        }
        #endregion
    }
}
