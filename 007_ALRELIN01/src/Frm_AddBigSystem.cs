/*
 * Lists the systems of one type as a flat tree sorted by orderID, with each node's Tag holding its
 * SystemModel. Like the material dialog, it stays topmost and registers itself as the thread's COM
 * message filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1;
using System.Runtime.InteropServices;

namespace ALRELIN._0._1
{
    public partial class Frm_AddBigSystem : Form, IMessageFilter
    {
        private string systemtype;
        public SystemModel systemmodel;
        private Frm_AddBigSystem()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            CoRegisterMessageFilter(this, out IMessageFilter messagefilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(messagefilter, out _);
            TopMost = true;
        }
        public Frm_AddBigSystem(string systemtype) : this()
        {
            this.systemtype = systemtype;

        }
        private void Frm_AddBigSystem_Load(object sender, EventArgs e)
        {
            // A null set stops loading with KeyNotFoundException before the tree is cleared.
            var value = BllInstance.Systembll.GetSet(systemtype);
            if (value is null)
                throw new KeyNotFoundException("系统不存在！");
            var systemmodels = (System.Collections.Generic.List<SystemModel>)value;
            this.treeView1.Nodes.Clear();
            // OrderBy is stable, so systems with equal orderID keep the order in which the set
            // returned them.
            foreach (var item in systemmodels.OrderBy(predicate => predicate.orderID))
            {
                var node = new TreeNode
                {
                    Name = item.name,
                    Text = item.name,
                    Tag = item
                };
                this.treeView1.Nodes.Add(node);
            }

        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The double-clicked system is handed back to the caller, which adds it to the project.
            systemmodel = e.Node.Tag as SystemModel;
            DialogResult = DialogResult.OK;
        }

        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Returns SERVERCALL_ISHANDLED (0), accepting every incoming COM call.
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
    }
}
