/*
 * Lists the systems whose IDs are held in systemids, grouped under one root node per systemtype.
 * When the user double-clicks a system node, the form stores that system's ID in systemid and
 * closes with DialogResult.OK. During construction the form registers itself as the thread's COM
 * message filter, so incoming COM calls are accepted and rejected outgoing calls are retried after
 * a delay.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_ChooseJumpToSystem : Form, IMessageFilter
    {
        private string[] systemids;
        public string systemid;
        private TreeView treeView1;
        private IContainer components = null;

        [System.Runtime.InteropServices.DllImport("ole32.dll")]//解决了模态窗口调用EXCEL重复打开的BUG
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter,
            out IMessageFilter lplpMessageFilter);
        private Frm_ChooseJumpToSystem()
        {
            InitializeComponent();
            Frm_ChooseJumpToSystem ins = this;
            StaticHelper.ApplyNightMode(ins);
            IMessageFilter mf;
            // CoRegisterMessageFilter applies to the calling thread's apartment; the previous
            // filter comes back in mf and the HRESULT in hr.
            int hr = CoRegisterMessageFilter(this, out mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
            this.TopMost = true;
        }

        public Frm_ChooseJumpToSystem(string[] systemids) : this()
        {
            this.systemids = systemids;
        }

        private void Frm_ChooseJumpToSystem_Load(object sender, EventArgs e)
        {
            var systemlist = BllInstance.Systembll.GetSet();
            foreach (var item in systemids)
        {
            // Only the text before the first '.' is matched against ID, so "12.3" looks up system
            // "12". An unknown ID throws and aborts loading.
            SystemModel s =
                    systemlist.FirstOrDefault(predicate => predicate.ID == item.Split('.').FirstOrDefault());
                if (s == null)
                    throw new Exception(string.Format("数据库中不存在ID为“{0}”的系统",
                        item.Split('.').FirstOrDefault()));

                // Root nodes are keyed by systemtype through their Name, so each type is created
                // once and later systems of that type join it.
                if (!treeView1.Nodes.ContainsKey(s.systemtype))
                {
                    treeView1.Nodes.Add(s.systemtype, s.systemtype);
                }
                TreeNode node = new TreeNode();
                node.Name = s.name;
                node.Text = s.name;
                node.Tag = s.ID;
                treeView1.Nodes[s.systemtype].Nodes.Add(node);
            }
            treeView1.ExpandAll();
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode node = e.Node;
            var obj = node.Tag;
            // Type root nodes have no Tag, so double-clicking one does nothing and only a system's
            // ID can be returned.
            if (obj == null)
                return;
            systemid = obj.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // 0 is SERVERCALL_ISHANDLED, so every incoming COM call is accepted.
            int result = 0;

            return result;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        // 解决在AutoCAD对象上打线程等待的问题
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A value of 100 or more tells COM to wait that many milliseconds and then retry the
            // rejected call; -1 would cancel it.
            int result = 1000; //毫秒
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
