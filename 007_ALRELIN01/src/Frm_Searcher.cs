/*
 * Shows saved project entries as a tree filtered by the search text, and rebuilds the tree each
 * time SqliteHelper.Instance.AgainLoaded fires. Frm_Searcher_Load, also reached through RefreshNodes,
 * clears the tree, trims the search text and hands it to ShowProjects. ShowProjects sends each
 * top-level SearcherModel through the recursive AddTreeNode. The search box can also be filled
 * from the drawing.
 */
using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1 {
    public partial class Frm_Searcher : Form, IMessageFilter {
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);
        private readonly IMessenger messenger;

        public Frm_Searcher() {
            messenger = ServiceLocator.Default.GetService<IMessenger>();

            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            IMessageFilter mf;
            CoRegisterMessageFilter(this, out mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
            this.Load += Frm_Searcher_Load;
            SqliteHelper.Instance.AgainLoaded += Instance_AgainLoad;
        }

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo) {
            return 0;
        }

        /// <summary>
        /// Returning 1 tells COM to keep waiting for the outgoing call without dispatching the
        /// pending message.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType) {
            return 1;
        }


        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType) {
            return 1000;
        }
        bool flag = false;
        private void Instance_AgainLoad() {
            // A reload event raised while a rebuild is already running is dropped, so a rebuild
            // never runs inside another one.
            if (flag) return;

            flag = true;
            this.RefreshNodes();
            flag = false;

        }
        /// <summary>
        /// 刷新/重新加载树状节点
        /// </summary>
        public void RefreshNodes() {
            Frm_Searcher_Load(null, null);
        }

        private void Frm_Searcher_Load(object sender, EventArgs e) {
            this.treeView1.Nodes.Clear();
            projectlist = BllInstance.Projectbll.GetSet();
            var condition = this.txt_Search.Text;
            // Text that is only spaces trims to empty, which AddTreeNode treats as no filter.
            if (!string.IsNullOrEmpty(condition)) {
                condition = condition.Trim();
            }
            ShowProjects(condition);
            treeView1.ExpandAll();
        }

        List<ProjectModel> projectlist = null;

        /// <summary>
        /// 按查询条件加载树节点
        /// </summary>
        /// <param name="condition">查询条件</param>
        private void ShowProjects(string condition = null) {
            this.treeView1.Nodes.Clear();
            var searchermodels = BllInstance.Projectbll.GetSearcher();
            foreach (SearcherModel item in searchermodels) {
                AddTreeNode(item, null, condition);
            }
            this.treeView1.ExpandAll();
        }

        /// <summary>
        /// 添加树节点
        /// </summary>
        /// <param name="searchermodel"></param>
        /// <param name="childrensearchermodel"></param>
        /// <param name="condition">查询条件</param>
        private void AddTreeNode(SearcherModel searchermodel, SearcherModel childrensearchermodel = null, string condition = null) {
            // Find searches every level by Name. A model already anywhere in the tree is not added
            // again as a root. Roots are shown whatever the condition.
            var rootnodes = treeView1.Nodes.Find(searchermodel.guid, true);
            if (rootnodes == null || rootnodes.Length == 0) {
                var newnode = new TreeNode();
                newnode.Name = searchermodel.guid;
                newnode.Text = searchermodel.GetShowMsg();
                treeView1.Nodes.Add(newnode);
            }
            if (childrensearchermodel != null) {
                rootnodes = treeView1.Nodes.Find(searchermodel.guid, true);
                // The child is attached only when exactly one node carries the parent's guid, so a
                // duplicated guid leaves its children out.
                if (rootnodes.Length == 1) {
                    var newnode = new TreeNode();
                    newnode.Name = childrensearchermodel.guid;
                    newnode.Text = childrensearchermodel.GetShowMsg();
                    newnode.Tag = childrensearchermodel;
                    //不匹配查询条件， 并且下面不包含子节点的时候 不进去展示
                    if (!(string.IsNullOrEmpty(condition) || newnode.Text.Contains(condition) || childrensearchermodel.searcherlist.Count > 0)) {
                        // Example with condition "pump": a child "pump A" is kept. A childless
                        // "valve" is dropped. A "valve" with children is kept even if none of them
                        // match, because the test is case-sensitive and only looks at this node.
                        return;
                    }
                    rootnodes[0].Nodes.Add(newnode);
                }
            }
            // A top-level call passes null, so the model's own list is walked with it as parent.
            // Deeper calls walk the child's list with the child as parent, adding one tree level
            // per recursion.
            if (childrensearchermodel == null) childrensearchermodel = searchermodel;
            foreach (SearcherModel item in childrensearchermodel.searcherlist) {
                AddTreeNode(childrensearchermodel, item, condition);
            }
        }

        private void bt_ReadTextFromCAD_Click(object sender, EventArgs e) {
            // Hiding before func_GetText and showing and raising the form afterwards keeps the
            // dialog out of the way during the call.
            this.Hide();
            List<string> cad_msgs = new List<string>();
            DBFunction.func_GetText(this, EnumCollection.DBSortMode.factory, out cad_msgs, false);
            this.Show();
            this.BringToFront();

            if (cad_msgs != null && cad_msgs.Count > 0) {
                // Only the first returned text is used. The caret moves to its end when it is not
                // empty.
                txt_Search.Text = cad_msgs[0].Trim();
                var textLength = txt_Search.TextLength;
                var emptyLength = 0;
                if (textLength != emptyLength) this.txt_Search.SelectionStart = this.txt_Search.TextLength;
            }
        }
    }
}
