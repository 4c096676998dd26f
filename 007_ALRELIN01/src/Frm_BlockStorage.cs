/*
 * Builds an import dialog that loads a second estimate file, shows its projects as a checkable
 * tree, and gathers the checked items so they can be copied into the current file. Choosing a file
 * runs LoadThatfile, which points the shared SqliteHelper data source at that file, rejects it if
 * its quota type differs, offers an upgrade if its version differs, and fills the tree. Checking a
 * node cascades to its children, and GetSelectedNodes walks the tree to collect the checked
 * projects. Clicking the copy button starts ThreadCopy on a background thread. The form also
 * registers itself as an OLE message filter for incoming COM calls.
 */
namespace ALRELIN._0._1
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Jalrelio;
    using Jalrelio.ServiceLocation;
    using Jalrelio.Windows.Messaging;
    using System.Windows.Forms.Design;
    public partial class Frm_BlockStorage : Form, IMessageFilter
    {
        /// <summary>
        /// Path of the open estimate. Its file name and full path are shown on load.
        /// </summary>
        private string thispath;
        /// <summary>
        /// Path of the file to import from. It stays null or empty until a different file is
        /// chosen, and the copy button refuses to start in that state.
        /// </summary>
        private string thatpath;
        /// <summary>
        /// Holds only the most recent copy thread, because each click of the copy button replaces
        /// it.
        /// </summary>
        private Thread thread = null;
        private readonly IMessenger messenger = null;
        private Label progressbarstatelabel = new Label();
        /// <summary>
        /// Quota type of the current file. LoadThatfile compares it as a string with the quota type
        /// read from the other file, and both default to the same value when nothing is stored.
        /// </summary>
        private string thisfilequotatype = "13";



        #region 设计器
        private IContainer components = null;
        private ProgressBarEx progressBar1;
        private SplitContainer splitContainer1;
        private Panel panel2;
        private Panel panel1;
        private Panel panel4;
        private Panel panel3;
        private LinkLabel linkLabel_thatfile;
        private Label lb_thatfilepath;
        private Label lb_thisfilepath;
        private Label lb_thisfile;
        private Button bt_Copy;
        private TreeView treeview_that;
        private Panel panel5;
        private SplitContainer splitContainer2;
        private TreeView treeview_this;
        private GroupBox groupBox1;
        private RichTextBox rich_output;

        [DllImport("ole32.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);
        #endregion

        private Frm_BlockStorage()
        {
            this.messenger = ServiceLocator.Default.GetService<IMessenger>();
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            IMessageFilter messageFilter;
            // Registers this form with ole32 so that HandleInComingCall and MessagePending answer
            // incoming COM calls. The filter it replaces is put back when the form closes.
            CoRegisterMessageFilter(this, out messageFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(messageFilter, out _);
            Load += Frm_BlockStorage_Load;
            if (StaticHelper.IsRelease)
                TopMost = true;
            // Making the label a child of the progress bar and giving it the bar's size lets its
            // red bold text sit on top of the bar, and the transparent back colour keeps the bar
            // visible behind it.
            progressbarstatelabel.Parent = progressBar1;
            progressbarstatelabel.BackColor = Color.Transparent;

            #region 设置进度看板样式
            var defaultLabel = progressbarstatelabel;
            var labelLocation = defaultLabel.Location;
            var pgLocation = defaultLabel.Location;

            progressbarstatelabel.Location = new Point(pgLocation.X, labelLocation.Y);
            progressbarstatelabel.Size = progressBar1.Size;
            progressbarstatelabel.Font = new Font("微软雅黑", 10, FontStyle.Bold);
            progressbarstatelabel.ForeColor = Color.Red;
            progressbarstatelabel.Text = "窗体加载完毕";
            #endregion

        }

        /// <summary>
        /// path is the open file, the one data is imported into.
        /// </summary>
        public Frm_BlockStorage(string path) : this()
        {
            this.thispath = path;
        }

        private void Frm_BlockStorage_Load(object sender, EventArgs e)
        {
            var fileinfo = new FileInfo(thispath);
            lb_thisfile.Text = "当前文件：" + fileinfo.Name;
            lb_thisfilepath.Text = "当前文件路径：" + fileinfo.FullName;
            // Strips the extension for the title, so "a.ccza" becomes "数据导入 - a".
            this.Text = string.Format("数据导入 - {0}", System.IO.Path.GetFileNameWithoutExtension(fileinfo.Name));
            Loadthisfile();
            // The check handler is attached after the current file is loaded, so building that
            // tree does not trigger the cascade.
            treeview_that.AfterCheck += treeview_that_AfterCheck;
            rich_output.ScrollBars = RichTextBoxScrollBars.ForcedVertical;
            rich_output.WordWrap = true;
            this.FormClosing += Frm_BlockStorage_FormClosing;

        }

        private void treeview_that_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting Checked on each child raises AfterCheck again for that child, so one click
            // cascades through every descendant, not only direct children.
            foreach (TreeNode node in e.Node.Nodes)
            {
                node.Checked = e.Node.Checked;
            }
        }



        private void linkLabel_thatfile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var openDialog = new OpenFileDialog();
            openDialog.Filter = "*.ccza|*.ccza";
            var ds = openDialog.ShowDialog();
            if (ds == DialogResult.OK)
            {
                thatpath = openDialog.FileName;
                // Only an exact string match of the two paths is rejected. The path is then
                // cleared so the copy button keeps asking for a file.
                if (thatpath == thispath)
                {
                    thatpath = string.Empty;
                    string detail = "不能选择当前文件";
                    NoticeBox.ShowBox(detail);
                    return;
                }
                var file = new FileInfo(thatpath);
                linkLabel_thatfile.Text = "目标文件：" + file.Name;
                lb_thatfilepath.Text = "目标文件路径：" + thatpath;
                LoadThatfile();

            }

        }

        private void bt_Copy_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(thatpath))
            {
                string message = "文件导入";
                string detail = "请选择目标文件！";
                NoticeBox.ShowBox(message, detail);
                return;
            }
            // A new thread is started on every click, and the field keeps only the newest one.
            this.thread = new Thread(ThreadCopy);
            thread.Start();
        }

        /// <summary>
        /// 得到选中子节点的集合
        /// </summary>
        /// <param name="treeNode">父节点</param>
        /// <returns>选中其子节点的集合</returns>
        private List<ProjectModel> GetSelectedNodes(TreeNode treeNode)
        {
            List<ProjectModel> list = new List<ProjectModel>();

            foreach (TreeNode tn in treeNode.Nodes)
            {
                // Nodes whose Tag is not a ProjectModel are either the handwritten-data marker
                // node or a system group node whose Tag is the IGrouping set in AddAllNodes.
                if (tn.Tag as ProjectModel == null)
                {

                    #region 手写数据判断是否含有子节点，如果父节点被选中也是选中添加到集合中
                    // A grouping's ToString never equals the marker string, so only handwritten
                    // nodes reach this branch.
                    if (tn.Tag.ToString() == "手写数据")
                    {
                        if (tn.Checked)
                        {
                            // A checked handwritten node becomes a placeholder ProjectModel
                            // carrying only the parent system's name plus the SystemID and
                            // systemType of the group's first item. The grouping is never empty,
                            // so FirstOrDefault returns an item here.
                            string sytemName = tn.Parent.Name;
                            string systemID = (tn.Parent.Tag as IEnumerable<ProjectModel>).FirstOrDefault().SystemID;
                            string systemType = (tn.Parent.Tag as IEnumerable<ProjectModel>).FirstOrDefault().systemType;
                            list.Add(new ProjectModel() { SystemID = systemID, SystemName = sytemName, systemType = systemType });
                        }

                    }
                    else
                    {
                        var group = tn.Tag as IGrouping<string, ProjectModel>;
                        bool Selected = false;
                        foreach (var item in group)
                        {
                            // Only lamp-type items are taken straight from a checked group. For
                            // example, a checked lamp group holding A and B adds both, and the
                            // group's children are then skipped so A and B are not added twice.
                            if (item.systemType != "灯具")
                                continue;

                            if (tn.Checked)
                            {
                                Selected = true;
                                list.Add(item);
                            }
                        }
                        // For other system types Selected stays false, and the loop recurses into
                        // the children, which the check cascade has already marked.
                        if (Selected) continue;
                    }

                    #endregion
                }
                // 判断是项目节点且被选中
                if (tn.Checked && ((tn.Tag as ProjectModel) != null))
                {
                    // Checked project nodes add a deep clone rather than the object stored in the
                    // Tag, and their children are not visited.
                    list.Add(((ProjectModel)tn.Tag).DeepClone());
                    continue;
                }
                // Unchecked nodes, group nodes and handwritten nodes all fall through to here. For
                // leaf nodes the recursion returns an empty list.
                list.AddRange(GetSelectedNodes(tn));//非父节点且未选中则递归寻找其子节点
            }
            return list;
        }


        /// <summary>
        /// 加载其他文件
        /// </summary>
        private void LoadThatfile()
        {
            OutPut("开始加载其他文件：");
            // From here on, every Bll call reads the other file, because they share the
            // SqliteHelper data source.
            SqliteHelper.Instance.SetDataSourcePath(thatpath);
            #region 判断定额类型是否相同

            var textTemp = "13";
            var dictionaryModel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionaryModel != null)
            {
                var value = StaticHelper.BinaryDeserialize(dictionaryModel.value);
                if (value != null)
                    textTemp = value.ToString();
            }
            // On a mismatch the data source is pointed back at the current file and the
            // source-file labels and tree are reset, so no data from the rejected file stays on
            // screen.
            if (thisfilequotatype != textTemp)
            {
                string formatTip = "当前文件是 {0}定额，被导入的文件是 {1}定额，不能导入数据";
                NoticeBox.ShowBox(string.Format(formatTip, this.thisfilequotatype, textTemp));

                SqliteHelper.Instance.SetDataSourcePath(thispath);
                linkLabel_thatfile.Text = "其他文件：点击此处选择文件";
                lb_thatfilepath.Text = "其他文件路径：请先选择文件";
                treeview_that.Nodes.Clear();
                return;
            }
            #endregion


            var fileinfomode = BllInstance.Fileinfobll.GetMode();
            // An upgrade is offered when no file info is stored or when the stored version differs
            // in any way from the running application's version.
            var isupgrade = true;
            if (fileinfomode != null)
                if (fileinfomode.versionnum == Application.ProductVersion)
                    isupgrade = false;

            if (isupgrade)
            {
                var dic = new Dictionary<DialogResult, string>();
                dic.Add(DialogResult.Yes, "升级");
                dic.Add(DialogResult.No, "忽略");

                DialogResult ds = NoticeBox.ShowBox(null, "检测到文件的版本过低，需要升级（不升级可能引发异常）？", MessageBoxButtons.YesNo, dic);
                if (ds == DialogResult.Yes)
                {
                    var uh = new UpgradeFileHelper();
                    uh.UpgradeFile(this.thatpath);
                }
            }

            AddAllNodes(treeview_that);
            OutPut("其他文件加载完毕！");

        }

        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            if (tool == null) return;
            var obj = tool.Tag;
            // The Tag array is built in AddAllNodes in the order systemType, systemName, systemID,
            // and the indexes below depend on that order.
            if (!(obj is string[] array)) return;
            string systemType = array[0];
            string systemName = array[1];
            string systemID = array[2];
            switch (systemType)
            {
                case "给排水":
                case "通风排烟":
                case "桥架":
                case "外墙保温":
                    var list = BllInstance.Waterbll.GetManualList(systemID);
                    var newtext = new Frm_BlockStorageSource(systemID, systemName, systemType);
                    // Opens the data-source dialog modally, so the import dialog stays blocked
                    // until it closes.
                    newtext.ShowDialog();
                    break;
                case "电气":
                    break;
                case "灯具":
                    break;
            }
        }


        /// <summary>
        /// 添加树节点
        /// </summary>
        /// <param name="treeview"></param>
        private void AddAllNodes(TreeView treeview, string systemtype, IEnumerable<ProjectModel> projects)
        {
            // GroupBy keeps the order in which keys first appear, so groups follow their lowest
            // systemorderid and items within each group stay sorted.
            var dataDic = projects.OrderBy(predicate=>predicate.systemorderid).GroupBy(predicate=>predicate.SystemName);
            foreach (var groupbySystemID in dataDic)
            {
                var groupsystemNode = new TreeNode();
                groupsystemNode.Name = groupbySystemID.Key;
                groupsystemNode.Text = groupbySystemID.Key;
                groupsystemNode.Tag = groupbySystemID;
                // Each group is added under the root node whose Name equals systemtype, so that
                // root must already exist in the tree.
                treeview.Nodes[systemtype].Nodes.Add(groupsystemNode);
                foreach (var item in groupbySystemID)
                {
                    var node = new TreeNode();
                    node.Text = item.name;
                    node.Tag = item;
                    // Items are left out when their group key is blank or their own name is empty,
                    // but the group node is still added.
                    if (!string.IsNullOrEmpty(groupbySystemID.Key.Trim()) && !string.IsNullOrEmpty(item.name))
                        groupsystemNode.Nodes.Add(node);
                }
                var project = groupbySystemID.FirstOrDefault();
                var handwrittenNode = new TreeNode();
                handwrittenNode.Name = "手写数据";
                handwrittenNode.Tag = "手写数据";
                // A group always has at least one item, so project is not null here.
                switch (project.systemType)
                {
                    case "给排水":
                    case "通风排烟":
                    case "桥架":
                    case "外墙保温":
                        var aa = BllInstance.Waterbll.GetManualCount(project.SystemID);
                        handwrittenNode.Text = string.Format("手写数据({0})", aa);
                        var cms = new ContextMenuStrip();
                        var txt = new ToolStripMenuItem();
                        txt.Text = "查看数据源";
                        txt.Tag = new string[] { project.systemType, project.SystemName, project.SystemID };
                        txt.Click += toolStripMenuItem_Click;
                        cms.Items.Add(txt);
                        handwrittenNode.ContextMenuStrip = cms;
                        // For the four listed types, the handwritten node is attached only when
                        // the other file holds at least one manual record for the system. For the
                        // other types it is never attached.
                        if (aa > 0)
                            groupsystemNode.Nodes.Add(handwrittenNode);
                        break;
                    case "电气":
                        break;
                    case "灯具":
                       handwrittenNode.Text = new NotImplementedException().Message;
                        break;
                }
            }
        }
        /// <summary>
        /// The trades whose data (projects and their rows of tb_Water with materials and
        /// specifications) can be imported.
        /// </summary>
        private static readonly string[] importtypes = new string[] { "给排水", "通风排烟", "桥架", "外墙保温" };

        /// <summary>
        /// Shows the projects of the current data source under one root node per importable trade.
        /// </summary>
        private void AddAllNodes(TreeView treeview)
        {
            treeview.Nodes.Clear();
            var projects = BllInstance.Projectbll.GetSet();
            foreach (var systemtype in importtypes)
            {
                var typeprojects = projects.Where(predicate => predicate.systemType == systemtype).ToList();
                if (typeprojects.Count == 0) continue;
                treeview.Nodes.Add(systemtype, systemtype);
                AddAllNodes(treeview, systemtype, typeprojects);
            }
        }

        /// <summary>
        /// 加载当前文件
        /// </summary>
        private void Loadthisfile()
        {
            OutPut("开始加载当前文件：");
            SqliteHelper.Instance.SetDataSourcePath(thispath);
            var dictionaryModel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionaryModel != null)
            {
                var value = StaticHelper.BinaryDeserialize(dictionaryModel.value);
                if (value != null) thisfilequotatype = value.ToString();
            }
            AddAllNodes(treeview_this);
            treeview_this.ExpandAll();
            OutPut("当前文件加载完毕！");
        }

        /// <summary>
        /// Adds a timed line to the output box (from any thread).
        /// </summary>
        private void OutPut(string msg)
        {
            if (rich_output.InvokeRequired) { rich_output.Invoke(new Action<string>(OutPut), msg); return; }
            rich_output.AppendText(string.Format("{0:HH:mm:ss} {1}\n", DateTime.Now, msg));
            rich_output.ScrollToCaret();
        }

        private void SetProgress(int value, int maximum, string state)
        {
            if (progressBar1.InvokeRequired) { progressBar1.Invoke(new Action<int, int, string>(SetProgress), value, maximum, state); return; }
            progressBar1.Maximum = maximum;
            progressBar1.Value = value;
            progressbarstatelabel.Text = state;
        }

        /// <summary>
        /// Copies the checked projects of the other file into this one (on the copy thread): the
        /// systems (matched by name and trade, else added), the projects (added when this file has
        /// none of that name in the system) and their rows, whose materials and specifications are
        /// matched by name or added. A checked 手写数据 node copies the system's handwritten rows.
        /// </summary>
        private void ThreadCopy()
        {
            var projects = new List<ProjectModel>();
            Invoke(new Action(() => { foreach (TreeNode node in treeview_that.Nodes) projects.AddRange(GetSelectedNodes(node)); }));
            if (projects.Count == 0) { OutPut("请勾选要导入的项目！"); return; }
            OutPut("开始导入数据：");

            SqliteHelper.Instance.SetDataSourcePath(thatpath);
            var thatsystems = BllInstance.Systembll.GetSet();
            var thattextures = BllInstance.Texturebll.GetSet(null) as List<TextureModel>;
            var thatspecifications = BllInstance.Specificationsbll.GetSet() as List<SpecificationsModel>;
            var thatwaters = BllInstance.Waterbll.GetSet();
            var copies = new List<Tuple<ProjectModel, List<WaterModel>>>();
            foreach (var project in projects)
            {
                var waters = project.ID == null
                    ? thatwaters.Where(predicate => predicate.SystemID == project.SystemID && predicate.oprationType == OprationType.Manual.ToString()).ToList()
                    : thatwaters.Where(predicate => predicate.SystemID == project.SystemID && predicate.ProjectName == project.name).ToList();
                copies.Add(Tuple.Create(project, waters));
            }

            SqliteHelper.Instance.SetDataSourcePath(thispath);
            var thissystems = BllInstance.Systembll.GetSet();
            var textureids = new Dictionary<string, string>();
            var specificationids = new Dictionary<string, string>();
            for (int i = 0; i < copies.Count; i++)
            {
                var project = copies[i].Item1;
                SetProgress(i, copies.Count, string.Format("正在导入：{0}", project.name ?? "手写数据"));
                var thatsystem = thatsystems.First(predicate => predicate.ID == project.SystemID);
                var system = thissystems.FirstOrDefault(predicate => predicate.name == thatsystem.name && predicate.systemtype == thatsystem.systemtype);
                if (system == null)
                {
                    system = thatsystem;
                    system.ID = Guid.NewGuid().ToString();
                    BllInstance.Systembll.Save(system);
                    thissystems.Add(system);
                    OutPut(string.Format("新建系统：{0}", system.name));
                }
                if (project.ID != null && !BllInstance.Projectbll.Exists(system.ID, project.name))
                {
                    project.ID = Guid.NewGuid().ToString();
                    project.SystemID = system.ID;
                    BllInstance.Projectbll.Insert(project);
                }
                foreach (var water in copies[i].Item2)
                {
                    water.TextureID = MapTexture(water.TextureID, thattextures, textureids);
                    water.SpecificationsID = MapSpecification(water.SpecificationsID, water.TextureID, thatspecifications, specificationids);
                    water.ID = Guid.NewGuid().ToString();
                    water.SystemID = system.ID;
                    BllInstance.Waterbll.Insert(water);
                }
                OutPut(string.Format("已导入：{0}/{1}（{2}条）", system.name, project.name ?? "手写数据", copies[i].Item2.Count));
            }
            SetProgress(copies.Count, copies.Count, "导入完毕");
            OutPut("导入完毕！");
            messenger.Send(new Message<bool>(true), "ChangeRefreshColor");
            Invoke(new Action(Loadthisfile));
        }

        /// <summary>
        /// The ID in this file of the other file's material thatid, added when missing.
        /// </summary>
        private string MapTexture(string thatid, List<TextureModel> thattextures, Dictionary<string, string> ids)
        {
            if (thatid == null || ids.ContainsKey(thatid)) return thatid == null ? null : ids[thatid];
            var texture = thattextures.FirstOrDefault(predicate => predicate.ID == thatid);
            if (texture == null) return thatid;
            var thistexture = BllInstance.Texturebll.GetModel(texture.systemName, texture.textureType, texture.name);
            if (thistexture == null)
            {
                texture.ID = Guid.NewGuid().ToString();
                BllInstance.Texturebll.Save(texture);
                thistexture = texture;
            }
            ids.Add(thatid, thistexture.ID);
            return thistexture.ID;
        }

        /// <summary>
        /// The ID in this file of the other file's specification thatid, under the material
        /// textureid of this file; added when missing.
        /// </summary>
        private string MapSpecification(string thatid, string textureid, List<SpecificationsModel> thatspecifications, Dictionary<string, string> ids)
        {
            if (thatid == null || ids.ContainsKey(thatid)) return thatid == null ? null : ids[thatid];
            var specification = thatspecifications.FirstOrDefault(predicate => predicate.ID == thatid);
            if (specification == null) return thatid;
            var thisspecification = BllInstance.Specificationsbll.GetModel(specification.name, textureid);
            if (thisspecification == null)
            {
                specification.ID = Guid.NewGuid().ToString();
                specification.TextureID = textureid;
                BllInstance.Specificationsbll.Save(specification);
                thisspecification = specification;
            }
            ids.Add(thatid, thisspecification.ID);
            return thisspecification.ID;
        }

        /// <summary>
        /// Closing while the copy runs is refused; the data source goes back to the current file.
        /// </summary>
        private void Frm_BlockStorage_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (thread != null && thread.IsAlive)
            {
                NoticeBox.ShowBox("正在导入数据，请稍候！");
                e.Cancel = true;
                return;
            }
            SqliteHelper.Instance.SetDataSourcePath(thispath);
        }

        #region DLL



        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // Returns 0 for every incoming COM call, which under the OLE message-filter contract
            // marks the call as handled.
            int num = 0;
            return num;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
            => 1;

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            return 1000;
        }
        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is created only when the designer adds components that need disposing, so
            // it can be null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
