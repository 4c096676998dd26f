/*
 * Runs the estimating window for the 弱电智能化 system. The private constructor sets up fields, the
 * title, the save-reminder timer and event wiring. The public constructor then binds the system
 * list and the model to locate. Load records the project path and builds the context menus. The
 * messenger handlers and the SqliteHelper callback keep the window tied to that project path: they
 * add systems, jump to a model, close the window, or disable editing when the active database path
 * no longer matches. Tree handlers rename, add and copy textures, writing changes to the database
 * through BllInstance and to the cached specificationsList.
 */
using CADLocation;
using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Only reachable through the public constructor's this() chain, so every instance gets the
        /// same defaults before the system list is bound.
        /// </summary>
        private 弱电智能化计算窗口()
        {
            specificationsList = default;
            weakCurrentBasicList = default;
            thisselectedSpecificationsname = default;
            thisselectedSpecificationscalc = default;
            Color_Selected = Color.Yellow;
            Color_Exitst = Color.FromArgb(63, 218, 109);
            Color_Default = Color.White;
            isControlDown = false;
            DragValue = default;
            DragTag = default;
            // The row and cell indexes use -1 to mean that nothing has been selected yet.
            lastRowIndex = -1;
            tempEleBoxCount = 0;
            pipeLayer = default;
            height = "3";
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            SelectedModel = default;
            isSave = true;
            lastNode = default;
            thisnode = default;
            startCell = default;
            tables = new Dictionary<WeakCurrentBasicModel, DataTable>();
            selectRowIndex = -1;
            thisselectRowIndex = -1;
            selectCellIndex = -1;
            results = default;
            list = new List<string>();
            allpositionindexs = new List<int>();
            step = default;
            copydics = new Dictionary<int, int>();
            lampfrms = new Dictionary<string, 弱电的灯具部分>();
            searchobjctlist = new List<SearchObjctModel>();
            splitContainer2Width = 0;
            alllayers = new Dictionary<string, List<InteropLayer>>();
            components = null;
            thisParentNode = default;
            tempindex = 0;
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);

            IMessageFilter oldFilter;
            // Registers this form as the COM message filter through IMessageFilter, and the filter
            // it replaces is returned in oldFilter.
            CoRegisterMessageFilter(this, out oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
            FileInfo fileInfo = new FileInfo(SqliteHelper.Instance.path);
            // The title shows the database file name with its extension removed, for example a
            // path ending in 项目.db gives "弱电智能化计算窗口 - 项目".
            Text = string.Format("弱电智能化计算窗口 - {0}", Path.GetFileNameWithoutExtension(fileInfo.Name));

            timer = new System.Windows.Forms.Timer();
            timer.Interval = 600000; // 设置时间间隔为600000毫秒(10分钟)，如果停止输入10分钟未保存，则提示保存
            timer.Tick += timer_Tick; // 绑定事件处理器: 在时间间隔结束时, 调用事件处理函数
            timer.Start(); // 默认启动

            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            CheckForIllegalCrossThreadCalls = false;
            // The weak-current specifications are loaded once here and kept in memory; the copy
            // handler appends to this same list, so it must stay mutable.
            specificationsList = BllInstance.Specificationsbll.GetWeakCurrentSet();
            LoadTexture();
            dgv_data.CellDoubleClick += dgv_data_CellDoubleClick;
            tx_Height.GotFocus += tx_Height_GotFocus;
            // Both text boxes share the valueChange handler on losing focus, so leaving either box
            // runs the same update.
            tx_Height.LostFocus += valueChange;
            this.tx_PreData.LostFocus += valueChange;
            FormClosing += 弱电智能化计算窗口_FormClosing;
            RegisterMessage();
            dgv_data.LostFocus += dgv_data_LostFocus;
            dgv_data.GotFocus += dgv_data_GotFocus;
        }

        /// <summary>
        /// Fills the shared BasicCADFunc state (cleared first, then form, system, a "&lt;node
        /// text&gt;:倍数" name and the target control) so that a CAD pick fills tx_Height. It relies
        /// on thisnode having been set by a tree selection before the box gets focus.
        /// </summary>
        private void tx_Height_GotFocus(object sender, EventArgs e)
        {
            BasicCADFunc.CLearData();
            BasicCADFunc.SetForm(this);
            BasicCADFunc.SetData(nameof(SystemModel), com_System.SelectedItem as SystemModel);
            BasicCADFunc.SetData("name", $"{thisnode.Text}:倍数");
            BasicCADFunc.SetControl(tx_Height);
        }

        /// <summary>
        /// 计时器的功能是每隔一定时间提示保存未保存的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the prompt may be open so that a dialog left unanswered
            // does not let further ticks stack more prompts. It restarts afterwards whatever the
            // answer.
            timer.Stop();

            // A red save button serves as the unsaved-data flag here; any other colour skips the
            // prompt.
            if (bt_Save.BackColor == Color.Red)
            {
                // The prompt only appears while the active database is still the one this window
                // was opened on, because saving into another project's file would be wrong.
                if (instancePath == SqliteHelper.Instance.path 
                    && DialogResult.Yes == NoticeBox.ShowBox("弱电数据未保存提示", "您有10分钟没有保存数据，是否保存?", MessageBoxButtons.YesNo, null))
                {
                    bt_Save.PerformClick();
                }
            }

            timer.Start();
        }

        /// <summary>
        /// Binding happens after the private constructor has run InitializeComponent, so the
        /// controls exist. SelectedModel is set here and used later by Load's ToLocationByViewModel
        /// call.
        /// </summary>
        public 弱电智能化计算窗口(SystemModel[] systemArray, object model = null) : this()
        {
            com_System.DataSource = systemArray;
            com_System.DisplayMember = "name";
            com_System.ValueMember = "ID";
            // An empty system array leaves the combo with no selection rather than throwing on
            // SelectedIndex = 0.
            if (com_System.Items.Count > 0)
            {
                com_System.SelectedIndex = 0;
            }

            if (model != null) SelectedModel = model;

        }

        private void 弱电智能化计算窗口_Load(object sender, EventArgs e)
        {
            // The path captured at load time is the reference that the timer, Instance_AgainLoad
            // and the CloseFile message all compare against.
            instancePath = SqliteHelper.Instance.path;
            SqliteHelper.Instance.AgainLoaded += Instance_AgainLoad;
          
        electmodes = SerializableHelp.Read(StaticHelper.ExtensionFilePath(ExtensionEnum.弱电模板)) as List<ElectricType>;
            handle = Handle;
            this.dgv_data.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Records the first panel's initial width so that the layout can be restored to it
            // later.
            splitContainer2Width = splitContainer2.Panel1.Width;

            if (StaticHelper.IsRelease) ck_TopMost.Checked = true;

            //材质树
            var itemExpand = new MenuItem("展开所有节点", ExpandAllMenuItemClick);
            var itemCollapse = new MenuItem("折叠所有节点", CollapseAllMenuItemClick);
            var context = new System.Windows.Forms.ContextMenu();
            context.MenuItems.Add(itemExpand);
            context.MenuItems.Add(itemCollapse);
            this.tree_Texture.ContextMenu = context;

            // Of contextMenuStrip2, only the seven named entries stay visible and get
            // toolStripItemAddClick wiring; every other non-separator item is hidden.
            // Non-separator items are cast as ToolStripMenuItem.
            foreach (var ob in this.contextMenuStrip2.Items)
            {
                if (!(ob is ToolStripSeparator))
                {
                    var toolitem = ob as ToolStripMenuItem;
                    if (toolitem.Text != "只计配管" && toolitem.Text != "取消只计配管" && toolitem.Text != "删除行" && toolitem.Text != "配管形式" && toolitem.Text != "替换模板" && toolitem.Text != "替换计算式" && toolitem.Text != "乘倍数")
                    {
                        toolitem.Visible = false;
                    }
                    else
                    {
                        toolStripItemAddClick(toolitem);
                    }
                }
            }
            // Every sub-item of each top-level item in contextMenuStrip3 shares one add/insert
            // handler, which must tell the items apart through the sender.
            foreach (var toolStripMenuItem in contextMenuStrip3.Items)
            {
                foreach (var item in (toolStripMenuItem as ToolStripMenuItem).DropDownItems)
                {
                    (item as ToolStripMenuItem).Click += toolStripMenuItemAddOrInsert_Click;
                }
            }

            var resultContextMenu = new ContextMenuStrip();
            resultContextMenu.Items.Add("添加到倍数", null, AddToScale);

            //右键定位到CAD画布中对应的图例位置
            resultContextMenu.Items.Add("选中项定位到CAD", null, 选中项定位到CADToolStripMenuItem_Click);

            dgv_Result.ContextMenuStrip = resultContextMenu;

            // Locating runs first, then the per-basic-model DataTable cache is emptied, so the
            // window starts with no cached tables.
            ToLocationByViewModel();
            this.tables.Clear();
        }

        /// <summary>
        /// When the active database path differs from instancePath, the whole splitContainer1 is
        /// disabled and a red status warning is shown. Switching back to the same path re-enables
        /// it and clears the status.
        /// </summary>
        private void Instance_AgainLoad()
        {
            var state = SqliteHelper.Instance.path == instancePath ? true : false;
            splitContainer1.Enabled = state;
            if (state == false) SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", System.Drawing.Color.Red);
            else SetStripStatus(null, null);
        }

        private void CollapseAllMenuItemClick(object sender, EventArgs e)
        {
            tree_Texture.CollapseAll();
        }

        private void RegisterMessage()
        {
            // Only systems whose systemtype is "弱电智能化" and whose ID is not already listed are
            // accepted. The array is rebuilt because a fixed array bound as DataSource cannot
            // grow, and the new system is then selected.
            this.messenger.Register(this, "AddBigSystem", (Message<SystemModel> bigSystem) =>
            {
                var arr = com_System.DataSource as SystemModel[];
                var list = arr.ToList();
                //如果与摆放的页面大系统类型不符则直接跳出
                if (bigSystem.Content.systemtype != "弱电智能化")
                    return;
                if (list.Exists(m => m.ID == bigSystem.Content.ID))
                    return;
                list.Add(bigSystem.Content);
                com_System.DataSource = list.ToArray(); ;
                com_System.SelectedItem = bigSystem.Content;
            }
            );
            this.messenger.Register(this, "GoToLocation", (Message<object> _model) =>
            {
                if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;

                // The message content is tried as WeakCurrentModel first and then as LampsModel;
                // any other type leaves SelectedModel null.
                SelectedModel = _model.Content as WeakCurrentModel;
                if (SelectedModel == null) SelectedModel = _model.Content as LampsModel;
                if (SelectedModel is WeakCurrentModel)
                {
                    var model = SelectedModel as WeakCurrentModel;
                    // Missing SystemID and TextureID values are looked up from basicid, so that
                    // the locate step has the system and texture it needs to find the item.
                    if (string.IsNullOrEmpty(model.SystemID))
                    {
                        var project = BllInstance.Projectbll.GetModelByID(model.basicid);
                        if (project != null)
                            model.SystemID = project.SystemID;
                    }
                    if (string.IsNullOrEmpty(model.TextureID))
                    {
                        var texID = BllInstance.Weakcurrentbasicbll.GetTexutreID(model.basicid);
                        if (!string.IsNullOrEmpty(texID))
                            model.TextureID = texID;
                    }
                    SelectedModel = model;
                }

                this.ToLocationByViewModel();
            }
            );
            // Only the window whose project path matches the closed file closes itself; windows on
            // other projects ignore the message.
            this.messenger.Register(this, "CloseFile", (Message<string> path) =>
            {
                if (instancePath != path.Content)
                    return;

                this.Close();
            }
          );
        }

        private void tree_Texture_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Root nodes cannot be renamed; only texture nodes under a parent can be edited.
            if (e.Node.Parent == null)
            {
                e.CancelEdit = true;
            }
        }

        private void tree_Texture_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // An empty label (the user made no change) leaves everything untouched.
            if (string.IsNullOrEmpty(e.Label) == false)
            {
                var parentNode = e.Node.Parent;
                if (parentNode != null)
                {
                    foreach (TreeNode item in parentNode.Nodes)
                    {
                        // A name that already exists among the siblings cancels the edit and
                        // selects the existing node instead, so names stay unique within a parent.
                        if (item.Text == e.Label)
                        {
                            e.CancelEdit = true;
                            tree_Texture.SelectedNode = item;
                            return;
                        }
                    }
                    var result = NoticeBox.ShowBox("提示", "是否确认修改？\n" + "选择是会导致该栋楼的此材质全部更改！", MessageBoxButtons.YesNo);
                    if (result != DialogResult.Yes)
                    {
                        e.CancelEdit = true;
                        return;
                    }

                    // The rename goes first to the node's model in memory, then to the texture
                    // table by TextureID, and then to the basic table by ID.
                    var basicModel = e.Node.Tag as WeakCurrentBasicModel;
                    basicModel.name = e.Label;
                    BllInstance.Texturebll.UpdateTextureNameByID(basicModel.TextureID, e.Label);
                    foreach (var spec in specificationsList.Where(m => m.TextureID == basicModel.TextureID))
                        spec.texturename = e.Label;
                    BllInstance.Weakcurrentbasicbll.UpdateBasicNameByID(basicModel.ID, e.Label);
                }

            }
        }

        private void tree_Texture_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Enter:
                    // Enter only acts on child nodes. Lamp texture categories send focus to
                    // whichever lamp form grids are visible; others set up BasicCADFunc for
                    // dgv_data and focus that grid.
                    if (this.thisnode?.Parent != null)
                    {
                        var isLampTextureName = StaticHelper.WeakCurrentLampTextures.Contains(this.thisnode.Parent.Text);
                        if (isLampTextureName)
                        {
                            foreach (var kv in this.lampfrms)
                            {
                                if (kv.Value.Visible == true)
                                    kv.Value.FocusDGV();

                            }
                        }
                        else
                        {
                            BasicCADFunc.CLearData();
                            BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
                            BasicCADFunc.SetForm(this);
                            BasicCADFunc.SetControl(dgv_data);
                            BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
                            dgv_data.Focus();
                        }
                    }

                    break;
                default:
                    break;
            }
        }

        private void tree_Texture_DragEnter(object sender, DragEventArgs e)
        {
            // Any drag over the tree is accepted as a move, whatever data it carries.
            e.Effect = DragDropEffects.Move;
        }

        private void 添加ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chostr = string.Empty;
            // The menu item's Tag is either a plain value (adding a building), whose text becomes
            // the type, or a TextureModel, whose textureType is passed on instead.
            if ((sender as MenuItem).Tag as TextureModel == null)
            {
                //添加栋
                var mitm = (sender as MenuItem);
                chostr  = mitm.Tag.ToString();
            }
            else
            {
                //添加大类二级NBM需要根据左侧的一级NBM进行区分
                var mi = (sender as MenuItem).Tag;
                var textureModel = mi as TextureModel;
                chostr= textureModel.textureType;
            }

            var frm = new Frm_AddAndUpdateTexture(chostr, "弱电智能化");
            frm.action_Add = AddAndUpdateTextureAction;
            frm.action_ToLocation = ToLocationAction;
            // The dialog is modal, and it reports its results back through the two action
            // callbacks set just above.
            frm.ShowDialog();
        }

        private void 复制ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var oldmodel = (sender as MenuItem).Tag as WeakCurrentBasicModel;
            if (oldmodel == null)
                return;

            // The copy is a new texture with a fresh GUID. ascriptionID points back to the source
            // texture, and the type comes from the selected node's parent text, so thisnode must
            // be a child node.
            var texture = new TextureModel();
            texture.ID = Guid.NewGuid().ToString();
            texture.ascriptionID = oldmodel.TextureID;
            texture.name = oldmodel.name + " （重命名）";
            texture.textureType = thisnode.Parent.Text;
            texture.systemName = "弱电智能化";
            BllInstance.Texturebll.Save(texture);

            // Specifications are matched to the source by texture name, not by ID, then cloned
            // with new IDs and pointed at the new texture.
            var speclist = specificationsList.Where(m => m.texturename == oldmodel.name);
            var newlist = new List<SpecificationsModel>();
            foreach (var spec in speclist)
            {
                var newspec = spec.CopyNew();
                newspec.ID = Guid.NewGuid().ToString();
                newspec.TextureID = texture.ID;
                newlist.Add(newspec);
            }

            BllInstance.Specificationsbll.BulkCopy(newlist);
            // The clones are also appended to the in-memory list so that later lookups find them
            // without reloading from the database.
            specificationsList.AddRange(newlist);
            var node = new TreeNode();
            node.Text = texture.name;
            node.Tag = new WeakCurrentBasicModel() { TextureID = texture.ID, systemid = texture.systemID };
            SetContextMenu(thisnode.Parent, texture, node);
            node.Checked = true;
            tree_Texture.SelectedNode = node;
            // Editing starts at once so that the user can rename the " （重命名）" copy; the new name
            // then goes through the AfterLabelEdit checks and updates.
            node.BeginEdit();
        }
    }
}
