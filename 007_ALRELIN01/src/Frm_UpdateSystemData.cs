/*
 * Moves the checked projects of one system into another system of the same type, then rebuilds
 * both trees. Load builds a left tree of the current system's projects, each tagged with a
 * ThisClassModel. It also builds a right tree of every other system of that type, whose nodes
 * carry the SystemModel to move into. A click on the right tree stores the target in
 * thatsystemmodel; the transfer button then gathers the checked left-tree tags and branches on
 * systemtype. Water-style types reassign water records after settling name clashes, 电气 reassigns
 * projects and rewrites the stored diagram dictionary, and 弱电智能化 reassigns projects and their
 * basic records; each branch ends by re-raising Load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_UpdateSystemData : Form
    {
        #region 变量
        /// <summary>
        /// The system whose projects are being moved; it must be set before Load runs, since Load
        /// and every transfer read its ID, name and systemtype.
        /// </summary>
        SystemModel systemmodel;
        /// <summary>
        /// Target system, set only by a click on a right-tree node tagged with a SystemModel; it
        /// survives the reload after a transfer, so a second transfer reuses it.
        /// </summary>
        SystemModel thatsystemmodel;
        /// <summary>
        /// All projects, fetched again on every Load; the 电气 and 弱电智能化 branches look selected ids
        /// up here.
        /// </summary>
        List<ProjectModel> projectlist;
        /// <summary>
        /// Water-style records read by Load after GetData(); they are counted per system and per
        /// project name to label tree nodes.
        /// </summary>
        List<WaterModel> waterlist;
        List<WeakCurrentBasicModel> weakcurrentbasiclist;
        List<WeakCurrentModel> weakcurrentlist;
        /// <summary>
        /// Set to OK once a transfer branch has run to the end; a cancel at either confirmation
        /// returns before this line is reached.
        /// </summary>
        DialogResult thisdialogresult;
        #endregion
        #region 前端
        public Frm_UpdateSystemData(SystemModel systemmodel)
        {
            InitializeComponent();
            this.systemmodel = systemmodel;
            this.Text = string.Format("修改 {0} 的数据到其他系统", systemmodel.name);
        }
        /// <summary>
        /// Reads the records the trees count: the water-style records and the low-voltage basic
        /// and detail records.
        /// </summary>
        private void GetData()
        {
            waterlist = BllInstance.Waterbll.GetSet();
            weakcurrentbasiclist = BllInstance.Weakcurrentbasicbll.GetSet();
            weakcurrentlist = BllInstance.Weakcurrentbll.GetSet();
        }
        /// <summary>
        /// The caller refreshes its tree only on OK, which a finished transfer sets.
        /// </summary>
        private void Frm_UpdateSystemData_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.DialogResult = thisdialogresult == DialogResult.OK ? DialogResult.OK : DialogResult.Cancel;
        }
        private void Frm_UpdateSystemData_Load(object sender, EventArgs e)
        {
            tree_thissystem.Nodes.Clear();
            var node = new TreeNode()
            {
                Text=systemmodel.name
            };
            tree_thissystem.Nodes.Add(node);
            GetData();
            projectlist = BllInstance.Projectbll.GetSet();
            // Only projects owned by the source system become checkable children; their tag keeps
            // the id and, for water-style types, the name used later for clash checks.
            foreach (var item in projectlist.Where(predicate => predicate.SystemID == systemmodel.ID))
            {
                var childnode = new TreeNode();
                childnode.Text = item.name;
                childnode.Tag = new ThisClassModel(this.systemmodel.systemtype,item.ID, item.name);
                node.Nodes.Add(childnode);
            }
            switch (systemmodel.systemtype)
            {
                case "给排水":
                case "通风排烟":
                case "桥架":
                case "外墙保温":
                    // Manually entered water records of this system are shown as one summary node,
                    // e.g. five such records give 手写数据(5); with none, no node is added.
                    var lwaterdatas = waterlist.Where(predicate => predicate.SystemID == systemmodel.ID && predicate.oprationType == OprationType.Manual.ToString());
                    if (lwaterdatas.Count() != 0)
                    {
                        TreeNode lchildnode = new TreeNode();
                        lchildnode.Text = string.Format("手写数据({0})", lwaterdatas.Count());
                        lchildnode.Tag = new ThisClassModel();
                        node.Nodes.Add(lchildnode);
                    }
                    break;
                case "电气":
                case "弱电智能化":
                    break;
            }
            // Checking the root raises AfterCheck, which, with the handler below attached, ticks
            // every child, so all projects start selected.
            node.Checked = true;
            tree_thissystem.ExpandAll();
            tree_thatsystem.Nodes.Clear();
            // Only systems of the same systemtype are offered as targets, and the source system
            // itself is skipped.
            List<SystemModel> systemmodels = BllInstance.Systembll.GetSet(systemmodel.systemtype);
            foreach (var systemmodelitem in systemmodels)
            {
                if (systemmodelitem.ID == systemmodel.ID) continue;
                TreeNode tsysmodenode = new TreeNode();
                tsysmodenode.Text = systemmodelitem.name;
                tsysmodenode.Tag = systemmodelitem;
                tree_thatsystem.Nodes.Add(tsysmodenode);
                foreach (var projectmodel in projectlist.Where(predicate => predicate.SystemID == systemmodelitem.ID))
                {
                    TreeNode tprojectnode = new TreeNode();
                    switch (systemmodelitem.systemtype)
                    {
                        case "给排水":
                        case "通风排烟":
                        case "桥架":
                        case "外墙保温":
                            // Records are matched by system ID and project name, so the label
                            // reads e.g. P1(12) for twelve records of P1.
                            var thiswaterlist = waterlist.Where(predicate => predicate.SystemID == systemmodelitem.ID && predicate.ProjectName== projectmodel.name);
                            tprojectnode.Text = string.Format("{0}({1})", projectmodel.name, thiswaterlist.Count());
                            break;
                        case "电气":
                            tprojectnode.Text = projectmodel.name;
                            break;
                        case "弱电智能化":
                            tprojectnode.Text = projectmodel.name;
                            break;
                    }
                    // Project nodes carry their system rather than the project, so clicking a
                    // project picks its system as the target.
                    tprojectnode.Tag = systemmodelitem;
                    tsysmodenode.Nodes.Add(tprojectnode);
                }
                switch (systemmodelitem.systemtype)
                {
                    case "给排水":
                    case "通风排烟":
                    case "桥架":
                    case "外墙保温":

                        var lwaterdatas = waterlist.Where(predicate => predicate.SystemID == systemmodelitem.ID && predicate.oprationType== OprationType.Manual.ToString());
                        if (lwaterdatas.Count() != 0)
                        {
                            TreeNode lchildnode = new TreeNode();
                            lchildnode.Text = string.Format("手写数据({0})", lwaterdatas.Count());
                            // This summary node has no Tag, so clicking it leaves the target
                            // unchanged.
                            tsysmodenode.Nodes.Add(lchildnode);
                        }
                        break;
                    case "电气":
                    case "弱电智能化":
                        break;
                }
            }
        }
        private void tree_thissystem_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting Checked inside the handler raises AfterCheck again; detaching first keeps
            // the cascade one level deep, and the handler is reattached at the end.
            this.tree_thissystem.AfterCheck -= tree_thissystem_AfterCheck;
            if (e.Node.Parent == null)
            {
                // Root toggled: its state is copied to every project node.
                foreach (TreeNode childnode in e.Node.Nodes)
                {
                    childnode.Checked = e.Node.Checked;
                }
            }
            else
            {
                // Child toggled: the root is checked only when all siblings are. For example,
                // unchecking one of three unchecks the root, while the other two stay checked
                // because the handler is detached.
                bool nodechecked = true;
                foreach (TreeNode item in e.Node.Parent.Nodes)
                {
                    if (item.Checked == false)
                    {
                        nodechecked = false;
                        break;
                    }
                }
                e.Node.Parent.Checked = nodechecked;
            }
            this.tree_thissystem.AfterCheck += tree_thissystem_AfterCheck;
        }
        private void tree_thatsystem_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            object tag = e.Node.Tag;
            // Both system and project nodes hold a SystemModel; summary nodes have none and are
            // ignored.
            if (tag is SystemModel)
            {
                thatsystemmodel = tag as SystemModel;
                this.bt_transfer.Text = string.Format("将 {0} 的数据迁移到 {1}", systemmodel.name,thatsystemmodel.name);
            }
        }
        private void tree_thatsystem_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Runs the transfer for whatever target is currently stored in thatsystemmodel.
            this.bt_transfer.PerformClick();
        }
        private void bt_transfer_Click(object sender, EventArgs e)
        {
            // Without a clicked target nothing moves; the notice is shown and the method returns.
            if (thatsystemmodel == null)
            {
                NoticeBox.ShowBox("请选择要目标系统！");
                return;
            }
            List<ThisClassModel> thisclassmodellist = new List<ThisClassModel>();
            // Only children of the single root are read, so checked children are sent even if the
            // root itself is unchecked.
            foreach (TreeNode childnode in tree_thissystem.Nodes[0].Nodes)
            {
                if (childnode.Checked == false) continue;
                thisclassmodellist.Add(childnode.Tag as ThisClassModel);
            }
            if (thisclassmodellist.Count == 0)
            {
                NoticeBox.ShowBox("请至少勾选一个项目！");
                return;
            }
            DialogResult dialogResult = NoticeBox.ShowBox(null, string.Format("确定将勾选的{0}条数据迁移到 {1} 中？", thisclassmodellist.Count, thatsystemmodel.name), MessageBoxButtons.OKCancel);
            // Any answer but OK aborts before data changes.
            if (dialogResult != DialogResult.OK) return;
            switch (systemmodel.systemtype)
            {
                case "给排水":
                case "通风排烟":
                case "桥架":
                case "外墙保温":
                    {
                        var thisclassmodels = thisclassmodellist.Select(thisclassmodel => thisclassmodel);
                        // updateprojectlist holds the project ids that Waterbll will move; the No
                        // answer below removes entries from it.
                        var updateprojectlist = thisclassmodels.Select(thisclassmodel => thisclassmodel.projectid).ToList();
                        List<ProjectModel> thatprojectmodels = BllInstance.Projectbll.GetSet(thatsystemmodel.ID);
                        var thatprojectnames = thatprojectmodels.Select(thatprojectmodel => thatprojectmodel.name);
                        Dictionary<string, string> updateprojectnamedics = new Dictionary<string, string>();
                        #region 提取项目名称重复的数据并添加'
                        // Apostrophes are appended until the name is absent from the target
                        // system's projects, e.g. with A and A' in the target, A becomes A''. Only
                        // changed names go into updateprojectnamedics as id to new name.
                        foreach (var projectmodel in thisclassmodels)
                        {
                            string projectname = projectmodel.projectname;
                            while (true)
                            {
                                string thatprojectnames_firstormodel = thatprojectnames.FirstOrDefault(predicate => predicate == projectname);
                                if (thatprojectnames_firstormodel == null)
                                {
                                    if (projectmodel.projectname != projectname) updateprojectnamedics.Add(projectmodel.projectid, projectname);
                                    break;
                                }
                                projectname += "'";
                            }
                        }
                        if (updateprojectnamedics.Count > 0)
                        {
                            // The prompt lists the original names of the clashing projects.
                            var thisprojectnames = thisclassmodels.Where(projectmodel => updateprojectnamedics.Keys.Contains(projectmodel.projectid)).Select(projectmodel => projectmodel.projectname);
                            DialogResult projectnamedialogresult = NoticeBox.ShowBox(null, string.Format("以下项目名称存在重复项，是否自动加'并导入？\n{0}", string.Join("\n", thisprojectnames)), MessageBoxButtons.YesNoCancel);
                            switch (projectnamedialogresult)
                            {
                                // Cancel aborts the whole transfer, No moves everything except the
                                // clashing projects, and Yes renames them in the project table
                                // before the move.
                                case DialogResult.Cancel: return;
                                case DialogResult.No:
                                    foreach (KeyValuePair<string, string> item in updateprojectnamedics) updateprojectlist.Remove(item.Key);//移除前端可视化疑似重复项目名称项
                                    break;
                                case DialogResult.OK: break;
                                case DialogResult.Retry: break;
                                case DialogResult.Yes: foreach (KeyValuePair<string, string> item in updateprojectnamedics) BllInstance.Projectbll.UpdateNameByID(item.Key, item.Value); break;//更新后端数据表项目名称
                                default: break;
                            }
                        }
                        #endregion
                        // Moves the water records of the listed project ids from the source system
                        // to the target; OnLoad(null) then rebuilds both trees from fresh data.
                        BllInstance.Waterbll.UpdateSystemID(systemmodel.ID, thatsystemmodel.ID, updateprojectlist.ToArray());
                        OnLoad(null);
                    }
                    break;
                case "电气":
                    // panel2 with the progress bar replaces panel1 while projects are reassigned.
                    // The maximum counts every checked entry, but only AutoMatic entries advance
                    // it.
                    panel1.Visible = false;
                    this.panel2.Visible = true;
                    this.progressBar1.Maximum = thisclassmodellist.Count;
                    this.progressBar1.Value = 0;
                    foreach (var thisclassmodel in thisclassmodellist.Where(predicate => predicate.oprationtype == OprationType.AutoMatic))
                    {
                        // The tag holds only the id, so the full project is looked up in the list
                        // loaded by Load.
                        var projectmodel = projectlist.FirstOrDefault(predicate => predicate.ID == thisclassmodel.projectid);
                        BllInstance.Projectbll.UpdateSystemID(projectmodel.ID, thatsystemmodel.ID);
                        this.progressBar1.Value += 1;
                    }
                    // The stored diagram data is a serialized dictionary keyed by system ID and
                    // then by a sheet key, holding ElectricalBasicModel lists.
                    DictionaryModel dictionarymodel = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                    if (dictionarymodel != null)
                    {
                        var dictionaryvalue = StaticHelper.message_advanceddeserialize(dictionarymodel.value);
                        if (dictionaryvalue != null)
                        {
                            var dictionaryitemsource = dictionaryvalue as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                            var dictionaryitemtarget = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();
                            if (dictionaryitemsource != null)
                            {
                                // Builds a new dictionary holding every system's sheets, with the
                                // source system's sheets merged under the target ID, and saves
                                // that in place of the stored value. For example,
                                // {S1:{A:[x,y]}} becomes {T2:{A:[x,y]}}.
                                foreach (var dictionaryitemsourceitem in dictionaryitemsource)
                                {
                                    string targetkey = dictionaryitemsourceitem.Key == systemmodel.ID ? thatsystemmodel.ID : dictionaryitemsourceitem.Key;
                                    if (!dictionaryitemtarget.ContainsKey(targetkey)) dictionaryitemtarget.Add(targetkey, new Dictionary<string, List<ElectricalBasicModel>>());
                                    foreach (var sheettypemodel in dictionaryitemsourceitem.Value)
                                    {
                                        if (!dictionaryitemtarget[targetkey].ContainsKey(sheettypemodel.Key)) dictionaryitemtarget[targetkey].Add(sheettypemodel.Key, new List<ElectricalBasicModel>());
                                        dictionaryitemtarget[targetkey][sheettypemodel.Key].AddRange(sheettypemodel.Value.AsEnumerable());
                                    }
                                }
                            }
                            BllInstance.Dictionarybll.Save("强电", "系统图分部", StaticHelper.message_advancedserialize(dictionaryitemtarget));
                        }
                    }
                    // Restores the normal panel once the loop and dictionary save have finished.
                    panel1.Visible = true;
                    this.panel2.Visible = false;
                    OnLoad(null);
                    break;
                case "弱电智能化":
                    panel1.Visible = false;
                    this.panel2.Visible = true;
                    this.progressBar1.Maximum = thisclassmodellist.Count;
                    this.progressBar1.Value = 0;
                    // Each AutoMatic project is moved both in the project table and in the
                    // weak-current basic table, keyed by project ID.
                    foreach (var thisclassmodel in thisclassmodellist.Where(predicate => predicate.oprationtype == OprationType.AutoMatic))
                    {
                        var projectmodel = projectlist.FirstOrDefault(predicate => predicate.ID == thisclassmodel.projectid);
                        BllInstance.Projectbll.UpdateSystemID(projectmodel.ID, thatsystemmodel.ID);
                        BllInstance.Weakcurrentbasicbll.UpdateSystemID(projectmodel.ID, thatsystemmodel.ID);
                        this.progressBar1.Value += 1;
                    }
                    panel1.Visible = true;
                    this.panel2.Visible = false;
                    OnLoad(null);
                    break;
                default:
                    break;
            }
            this.thisdialogresult = DialogResult.OK;
        }
        #endregion
        #region 子类
        partial class ThisClassModel
        {
            public string projectid { get => this.projectid0; set => this.projectid0 = value; }
            public string projectname { get => this.projectname0; set => this.projectname0 = value; }
            string projectname0;
            string projectid0;
            public OprationType oprationtype { get => this.oprationtype0; set => this.oprationtype0 = value; }
            OprationType oprationtype0;

            /// <summary>
            /// Tag for a left-tree project node. The name is kept only for water-style types, since
            /// only their transfer checks names for clashes; for 电气 and 弱电智能化 it stays null. Every
            /// instance built by this constructor is marked AutoMatic, which the 电气 and 弱电智能化 loops
            /// filter on.
            /// </summary>
            /// <summary>
            /// Tag of the handwritten-data node: it stands for no project and is marked Manual.
            /// </summary>
            public ThisClassModel()
            {
                this.oprationtype = OprationType.Manual;
            }

            public ThisClassModel(string systemtype,string id, string name)
            {
                this.projectid = id;
                switch (systemtype)
                {
                    case "给排水":
                    case "通风排烟":
                    case "桥架":
                    case "外墙保温":
                        this.projectname = name;
                        break;
                    case "电气":
                    case "弱电智能化": break;
                    default: break;
                }
                this.oprationtype = OprationType.AutoMatic;
            }
        }
        #endregion
    }
}
