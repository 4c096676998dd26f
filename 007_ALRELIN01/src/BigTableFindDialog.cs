/*
 * Builds a three-level material picker: system name, then material type, then one leaf per
 * material whose Tag holds its TextureModel. The public constructor stores the chosen systems and
 * the search flag. The Load event then runs InitControls, which keeps the materials of those
 * systems' systemtype and, in search mode, only those referenced by the systems' water records.
 * The form also registers itself as the thread's COM message filter.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ALRELIN._0._1
{
    public partial class BigTableFindDialog : System.Windows.Forms.Form, IMessageFilter
    {
        private System.Collections.Generic.List<SystemModel> systemModels = null;
        private bool isSearchExists;
        public TextureModel textureModel;

        /// <summary>
        /// Private, so every instance passes through the public constructor, which runs this first;
        /// the Load handler wired here fires only when the form is shown, after the fields are set.
        /// </summary>
        private BigTableFindDialog()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            // Registers this form through ole32 as the COM message filter for the current thread.
            CoRegisterMessageFilter(this, out var messageFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(messageFilter, out _);
            this.Load += this.BigTableFindDialog_Load;
            this.TopMost = true;

        }
        public BigTableFindDialog(System.Collections.Generic.List<SystemModel> systemModels, bool isSearchExists = false) : this()
        {
            this.systemModels = systemModels; this.isSearchExists = isSearchExists;
        }
        private void BigTableFindDialog_Load(object sender, EventArgs e)
        {

            this.InitControls();
        }
        private void InitControls()
        {
            object value = BllInstance.Texturebll.GetSet(null);
            // Only a non-null set loads data; otherwise the tree stays as it is and no click
            // handler is attached.
            bool isLoadData = (value is object);
            if (isLoadData)
            {
                this.treeView1.Nodes.Clear();
                var textureTable = value as System.Collections.Generic.List<TextureModel>;
                var texturemodels = new System.Collections.Generic.List<TextureModel>();
                // Matching is by name, and each distinct systemtype is matched once, so two
                // selected systems with the same systemtype add their materials once.
                foreach (var systemtype in this.systemModels.Select(m => m.systemtype).Distinct())
                    texturemodels.AddRange(textureTable.Where(predicate => predicate.systemName == systemtype));

                // Example: systems 3 and 5 whose water records use TextureID 7, 7 and 9 give
                // groups 7 and 9. Each key is looked up among the already filtered materials, and
                // a key with no match is dropped. Grouping also removes duplicates, and the order
                // follows each TextureID's first appearance.
                if (this.isSearchExists)
                {
                    value = BllInstance.Waterbll.GetSet(new string[0]);
                    // If the water set is null, the unfiltered system materials are kept.
                    if (value is object)
                    {
                        var waterTable = value as System.Collections.Generic.List<WaterModel>;
                        var conditionList = new System.Collections.Generic.List<WaterModel>();
                        foreach (var systemModel in this.systemModels)
                            conditionList.AddRange(waterTable.Where(predicate => predicate.SystemID == systemModel.ID));

                        var temp = new System.Collections.Generic.List<TextureModel>();
                        foreach (var textureid in (from list in conditionList
                                                   group list by list.TextureID))
                        {
                            var texture = (from predicate in texturemodels
                                           where predicate.ID == textureid.Key
                                           select predicate).FirstOrDefault();

                            if (texture is object)
                                temp.Add(texture);
                        }
                        texturemodels = temp;
                    }
                }

                // Node keys equal the group keys, so the Nodes[key] lookups below find the nodes
                // just added.
                foreach (var systemgroup in from predicate in texturemodels
                                            group predicate by predicate.systemName)
                {
                    this.treeView1.Nodes.Add(systemgroup.Key, systemgroup.Key);
                    foreach (var typegroup in from predicate in systemgroup
                                              group predicate by predicate.textureType)
                    {
                        this.treeView1.Nodes[systemgroup.Key].Nodes.Add(typegroup.Key, typegroup.Key);
                        foreach (var model in typegroup)
                        {
                            var node = new System.Windows.Forms.TreeNode
                            {
                                Name = model.name,
                                Text = model.name,
                                Tag = model
                            };
                            this.treeView1.Nodes[systemgroup.Key].Nodes[typegroup.Key].Nodes.Add(node);
                        }
                    }

                }
                this.treeView1.NodeMouseClick += this.treeView1_NodeMouseClick;
            }
        }
        /// <summary>
        /// A click on a material leaf keeps its TextureModel and closes the dialog with OK; system
        /// and type nodes carry no Tag and do nothing.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            var model = e.Node.Tag as TextureModel;
            if (model == null) return;
            this.textureModel = model;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Returns SERVERCALL_ISHANDLED (0), so every incoming COM call is accepted.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        /// <summary>
        /// Returns PENDINGMSG_WAITNOPROCESS (1): pending messages are left unprocessed while an
        /// outgoing call waits.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            return 1000;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
