/*
 * Declares a delegate for header double-clicks and the contract for a grid sub-control: show it
 * for a cell, expose it as a Control, report whether it always shows, and reposition it.
 */
using System;
using System.Windows.Forms;

namespace ZenteRel
{
    /// <summary>
    /// 双击网格头时，触发的委托
    /// </summary>
    public delegate void MouseDoubleClick(object sender, EventArgs e);

    public interface IHBCCZAGridSubControl
    {
        void Show(DataGridViewCell cell);
        Control ToControl();
        bool IsAlwaysShow();
        /// <summary>
        /// 重新设置按钮的位置
        /// </summary>
        void ReLocation();
    }
}
