/*
 * Places a block at the drawing centre using the CAD text buffered in list, then records the
 * result on whatever is being edited. Both Add_BlockToCenter overloads build the call from the
 * element combo text, the last selected tree node, and the first cell of the row in
 * SelectedCell[0]. The TextBox overload stores results in a dictionary under the "手动输入" key, while
 * the cell overload stores a flat list. The remaining members report saved state, select a system
 * by ID, build the material tree's context menu, return fixed values to three callbacks, and pass
 * the form to BasicCADFunc on activation.
 */
using NPOI.SS.Formula.Functions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ToolTip;
using Size = System.Drawing.Size;

namespace ALRELIN._0._1
{
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        private void Add_BlockToCenter(TextBox text, bool flag = true)
        {
            // Nothing happens when flag is false or the buffer is null or empty, so callers can
            // suppress placement without touching list.
            if (list != null && list.Count > 0 && flag)
            {
                // SelectedCell[0] is cast to int and used as a row index of dgv_Calc, so it must
                // point at an existing row when this runs.
                var dr = dgv_Calc.Rows[(int)SelectedCell[0]];
                var strS_O = dr.Cells[0].Value == null ? "" : dr.Cells[0].Value.ToString().Trim();
                var strCadInfo = string.Join("", list);
                // The buffer is cleared before the CAD call, so its text is consumed even when
                // placement fails and the result is dropped.
                list.Clear();

                var result = DBFunction.func_AddBlockToCenter(com_Enam_Ele.Text, lastSelectedNode == null ? "" : lastSelectedNode.Text, strS_O, strCadInfo, "CCZA界面输入专用图层", step);
                if (result != null && result.state == CADLocation.DBResultState.Success)
                {
                    // The edit's Tag is expected to map a source key to its placement results;
                    // only the "手动输入" entry is touched here.
                    var dcts = edit == null ? null : edit.Tag as Dictionary<string, List<CADLocation.DBResult>>;
                    if (edit != null)
                    {
                        // If edit.Tag is null or holds something other than this dictionary, the
                        // cast yields null and a fresh dictionary replaces that Tag.
                        if (dcts == null)
                            dcts = new Dictionary<string, List<CADLocation.DBResult>>();
                        if (!dcts.ContainsKey("手动输入"))
                            dcts.Add("手动输入", new List<CADLocation.DBResult>());
                        dcts["手动输入"].Add(result);
                        edit.Tag = dcts;
                    }
                    else if (textBox != null)
                    {
                        // This branch runs when edit is null (no cell editor is tracked); the
                        // text box gets the result.
                        dcts = textBox.Tag as Dictionary<string, List<CADLocation.DBResult>>;
                        if (dcts == null)
                            dcts = new Dictionary<string, List<CADLocation.DBResult>>();
                        if (!dcts.ContainsKey("手动输入"))
                            dcts.Add("手动输入", new List<CADLocation.DBResult>());
                        dcts["手动输入"].Add(result);
                        textBox.Tag = dcts;
                    }
                }
            }
        }

        private void Add_BlockToCenter(DataGridViewCell cell, bool flag = true)
        {
            if (list != null && list.Count > 0 && flag)
            {
                var dr = dgv_Calc.Rows[(int)SelectedCell[0]];
                var strS_O = dr.Cells[0].Value == null ? "" : dr.Cells[0].Value.ToString().Trim();
                var strCadInfo = string.Join("", list);
                list.Clear();

                var result = DBFunction.func_AddBlockToCenter(com_Enam_Ele.Text, lastSelectedNode == null ? "" : lastSelectedNode.Text, strS_O, strCadInfo, "CCZA界面输入专用图层", step);
                if (result != null && result.state == CADLocation.DBResultState.Success)
                {
                    if (cell != null)
                    {
                        // The first successful result creates the list on the cell, and later
                        // results are appended to it.
                        if (cell.Tag == null)
                            cell.Tag = new List<CADLocation.DBResult>() { result };
                        else
                            (cell.Tag as List<CADLocation.DBResult>).Add(result);
                    }
                }
            }
        }

        private bool IsSaved()
        {
            // A red refresh button marks unsaved changes, and any other colour counts as saved.
            return btn_Frh.BackColor != Color.Red;
        }

        public void ToLocationBySystemID(string systemid)
        {
            // The combo items are scanned in order and the first matching ID is selected; if no ID
            // matches, the selection is left unchanged.
            for (int i = 0; i < com_St_Ele.Items.Count; i += 1)
            {
                var system = com_St_Ele.Items[i] as SystemModel;
                if (system.ID == systemid)
                {
                    com_St_Ele.SelectedIndex = i;
                    break;
                }
            }
        }

        private void com_Enam_Ele_MouseClick(object sender, MouseEventArgs e)
        {

        }

        private ContextMenu GetContextMenu(TextureModel model, TreeNode treenode)
        {
            // Transfer, locate and add/query items carry the TextureModel in their Tag, rename and
            // copy carry the TreeNode, and expand/collapse carry nothing.
            ContextMenu resault = new ContextMenu();

            var item1 = new MenuItem("迁移数据", new EventHandler(TransferMenuItemClick));
            item1.Tag = model;

            var item0 = new MenuItem("重命名", new EventHandler(RenameItemClick));
            item0.Tag = treenode;

            var item2 = new MenuItem("转到大表", new EventHandler(LocationToMenuItemClick));
            item2.Tag = model;

            resault.MenuItems.Add(item1);
            resault.MenuItems.Add(item0);
            resault.MenuItems.Add(item2);

            var item3 = new MenuItem("新增、查询材质", new EventHandler(AddTextureMenuItemClick));
            item3.Tag = model;

            var item4 = new MenuItem("复制该材质", new EventHandler(CopyMenuItemClick));
            item4.Tag = treenode;

            resault.MenuItems.Add(item3);
            resault.MenuItems.Add(item4);

            var item5 = new MenuItem("展开所有节点", new EventHandler(ExpandAllMenuItemClick));
            var item6 = new MenuItem("折叠所有节点", new EventHandler(CollapseAllMenuItemClick));
            resault.MenuItems.Add(item5);
            resault.MenuItems.Add(item6);
            return resault;
        }

        /// <summary>
        /// These three callbacks ignore their arguments and always answer 0, 1 and 1000
        /// respectively.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            return 1000;
        }

        private void 通风排烟计算窗口_Activated(object sender, EventArgs e)
        {
            // The form is handed to BasicCADFunc on every activation, not just the first.
            BasicCADFunc.SetForm(this);
        }
    }
}
