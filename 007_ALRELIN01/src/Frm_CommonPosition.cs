/*
 * Lets the user tick positions in a tree whose nodes keep their state in ImageIndex: 0 unchecked,
 * 1 checked, 2 partial, -1 none. Select-all and invert push a state down each subtree recursively,
 * and parent states are then recomputed upward to the root. Every check change runs through
 * treeView1_AfterCheck, which keeps positionnames in step with nodes whose index is 1. That list
 * is the state shared between the tree and the confirm button. The saved value is read on load and
 * written back on OK, and the form registers itself as its thread's COM message filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 常用部位
    /// </summary>
    public partial class Frm_CommonPosition : Form, IMessageFilter
    {
        Panel panel1;//部位，方位
        Button bt_OK;//确定按钮
        Panel panel2;
        TreeView treeView1;
        Button bt_CommonTexture;
        ImageList imageList1;
        Button bt_SelectedReverse;
        Button bt_SelectedAll;
        /// <summary>
        /// Texts of nodes whose ImageIndex is 1, changed only by treeView1_AfterCheck and written
        /// out by bt_OK_Click; created in the constructor so the handler never meets null.
        /// </summary>
        List<string> positionnames = null;
        private IContainer components = null;
        public Frm_CommonPosition()
        {
            InitializeComponent();
            this.AutoScaleMode = AutoScaleMode.Font;
            StaticHelper.ApplyNightMode(this);
            // Registers this form as the COM message filter of the calling thread; the filter
            // registered before comes back in m and is put back when the form closes.
            CoRegisterMessageFilter(this, out IMessageFilter m);
            FormClosed += (s, e) => CoRegisterMessageFilter(m, out _);
            TopMost = true;
            this.positionnames = new List<string>();
        }

        #region private method
        private void ShowButton(Button button)
        {
            GetNextButtonLocation(out int x, out int y);
            button.Location = new Point(x, y);
            button.Show();
        }
        /// <summary>
        /// Finds the largest X and the largest Y separately among visible buttons, then moves Y
        /// down 30; buttons at (10,0) and (10,30) give (10,60), and with none visible the result is
        /// (10,30).
        /// </summary>
        private void GetNextButtonLocation(out int x, out int y)
        {
            x = 10;
            y = 0;
            foreach (Control control in panel1.Controls)
            {
                if (control is Button button && button.Visible)
                {
                    if (x < button.Location.X) x = button.Location.X;
                    if (y < button.Location.Y) y = button.Location.Y;
                }
            }
            y = y + 30;
        }
        /// <summary>
        /// Adds one checked node per saved position name; empty names are skipped.
        /// </summary>
        private void AddPosition(string[] pns)
        {
            foreach (var pn in pns)
            {
                if (string.IsNullOrEmpty(pn.Trim()) || treeView1.Nodes.ContainsKey(pn)) continue;
                TreeNode node = treeView1.Nodes.Add(pn, pn);
                SetChildNodeImageIndex(node, 1);
            }
        }
        #endregion

        #region event
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Text != null)
            {
                // Because the name is removed first and added back only for state 1, one call
                // never leaves it in the list twice, and nodes sharing a text share one entry.
                this.positionnames.Remove(e.Node.Text);
                if (e.Node.ImageIndex == 1)
                    this.positionnames.Add(e.Node.Text);
            }
        }
        private void Frm_CommonPosition_Load(object sender, EventArgs e)
        {
            string readstr = string.Empty;
            readstr = BllInstance.Configbll.GetValue("CommonPosition");
            // The saved names arrive as one comma-separated string, the same form that bt_OK_Click
            // writes.
            var pns = readstr.Split(new char[] { ',' });
            AddPosition(pns);
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            // Names are joined in the order their nodes were last checked, not in tree order.
            string str = string.Join(",", this.positionnames);
            BllInstance.Configbll.Save("CommonPosition", str, "常用部位");
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }
        private void bt_CommonTexture_Click(object sender, EventArgs e)
        {
            string str = string.Empty;
        }

        /// <summary>
        /// 选中全部
        /// </summary>
        private void bt_SelectedAll_Click(object sender, EventArgs e)
        {
            //select all
            foreach (TreeNode item in treeView1.Nodes)
            {
                // Index 1 forces every node of each subtree to checked, and parents are then
                // recomputed from their children.
                SetChildNodeImageIndex(item, 1);
            }
        }

        /// <summary>
        /// 反选
        /// </summary>
        private void bt_SelectedReverse_Click(object sender, EventArgs e)
        {
            foreach (TreeNode item in treeView1.Nodes)
            {
                // -1 asks each node to flip its own state rather than take a fixed one.
                SetChildNodeImageIndex(item, -1);
            }
        }
        /// <summary>
        /// 递归 设置结点
        /// </summary>
        /// <param name="treenode">要被设置的结点</param>
        /// <param name="imageIndex">要设置的值，0=未选中，1=选中，-1=反选</param>
        private void SetChildNodeImageIndex(TreeNode treenode, int imageIndex = 0)
        {
            //处理子结点
            foreach (var item in treenode.Nodes)
            {
                TreeNode tn = item as TreeNode;
                // Children are handled before the local imageIndex is replaced below, so under
                // invert they still receive -1 and flip their own states.
                SetChildNodeImageIndex(tn, imageIndex);
            }
            //处理当前结点
            if (imageIndex == -1 && treenode.ImageIndex != 2)
                imageIndex = (treenode.ImageIndex == -1) ? 1 : 1 - treenode.ImageIndex;
            // Under invert, 0 becomes 1, 1 becomes 0 and -1 becomes 1, while a partial node (2)
            // keeps -1; for any node with children, SetParentNodeImageIndex later replaces the
            // value set here.
            treenode.SelectedImageIndex = imageIndex;
            treenode.ImageIndex = imageIndex;
            // Checked is set after ImageIndex so that treeView1_AfterCheck reads the new state.
            treenode.Checked = treenode.ImageIndex == 1;
            //设置父结点
            bool isLastNode = treenode.Nodes.Count <= 0;
            if (!isLastNode) SetParentNodeImageIndex(treenode);
        }
        /// <summary>
        /// 递归修改父结点
        /// </summary>
        /// <param name="treenode"></param>
        private void SetParentNodeImageIndex(TreeNode treenode)
        {
            // The node's state follows its children: all 1 gives 1, all 0 gives 0, all -1 leaves
            // it unchanged, and any other mix gives 2, so children [1,0] yield 2.
            if (treenode.Nodes.Count != 0)
            {
                List<int> list = new List<int>();
                foreach (TreeNode item in treenode.Nodes)
                {
                    list.Add(item.ImageIndex);
                }
                if (list.Count(predicate => predicate == 1) == treenode.Nodes.Count)
                {
                    treenode.ImageIndex = 1;
                }
                else
                  if (list.Count(predicate => predicate == 0) == treenode.Nodes.Count)
                {
                    treenode.ImageIndex = 0;
                }
                else
                    if (list.Count(predicate => predicate == -1) != treenode.Nodes.Count) treenode.ImageIndex = 2;
                treenode.SelectedImageIndex = treenode.ImageIndex;
            }
            bool isRoot = treenode.Parent == null;
            if (isRoot) return;
            // Each call climbs to the root, so one leaf change updates every ancestor.
            SetParentNodeImageIndex(treenode.Parent);
        }
        #endregion

        #region message filter
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);
        /// <summary>
        /// Returning 0 (SERVERCALL_ISHANDLED) accepts every incoming COM call.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            int m_result;
            m_result = 0;
            return m_result;
        }
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // 1 is PENDINGMSG_WAITNOPROCESS, which keeps waiting on the outgoing call without
            // dispatching the pending message.
            int m_result = 1;
            return m_result;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A value of 100 or more tells COM to retry a rejected call after that many
            // milliseconds, here one second.
            int m_result = 1000;
            return m_result;
        }

        #endregion

        #region ;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
