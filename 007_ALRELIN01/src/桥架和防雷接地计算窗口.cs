/*
 * Runs a window for taking off bridge (cable tray) quantities: the user picks a system and a
 * project name, marks distribution boxes, searches CAD text, and builds a multiplier from lengths
 * and point counts measured in AutoCAD. The constructor merges bridge GUIDs from the database into
 * a shared static list and adds a panel for each one. Load then reads the quota type, loads the
 * water list for the chosen system and project, and jumps to a preselected model if one was given.
 * The multiplier box writes its formula back when it loses focus, and a larger editor built on
 * double-click records each CAD measurement in a dictionary kept in the Tag. Messenger
 * subscriptions let other windows add systems, request a jump to a location, or close this window
 * when its database file closes.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using Calculator;
using AutoCAD;
using EnumCollection;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 桥架和防雷接地计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Handed to BasicCADFunc.SetControl when marking distribution boxes, so the CAD side has a
        /// target control for the marking session.
        /// </summary>
        TextBox txt_标记配电箱;

        #region 接口
        /// <summary>
        /// 回到桥架计算窗口
        /// </summary>
        public Action action;

        #endregion 接口


        #region 字段
        /// <summary>
        /// 构件位置标识
        /// </summary>
        int positionIndex;

        /// <summary>
        /// 构件层高
        /// </summary>
        double height;

        /// <summary>
        /// 所选的项目型号
        /// </summary>
        ProjectModel projectModel;

        /// <summary>
        /// 所选图元材质以及相应的编码
        /// </summary>
        TextureModel selectedTexture;

        /// <summary>
        /// Set by the constructor or by the GoToLocation messages, and read by
        /// ToLocationByViewModel to position the window on that record.
        /// </summary>
        WaterModel.WaterViewModel SelectedModel;

        /// <summary>
        /// 所选规格型号实体
        /// </summary>    
        SpecificationsModel selectedSpecifications;

        /// <summary>
        /// Filled in Load from Waterbll.GetSet using the selected system's ID and the project name.
        /// Stays null when no project item is selected.
        /// </summary>
        List<WaterModel> allWaterList;
        private List<TextureModel> list_texture;

        /// <summary>
        /// 树节点选中事件中保留上一个选中节点数据
        /// </summary>
        TreeNode lastSelectedNode;

        /// <summary>
        /// 规格型号选定事件中保留上一个选中单元格数据
        /// </summary>
        DataGridViewCell lastSelectedspecificationsCell;

        Color Color_Selected = Color.Magenta;
        Color Color_Exitst = Color.FromArgb(204, 255, 204);
        Color Color_Default = Color.White;
        /// <summary>
        /// Starts as "13" in Load and is replaced by the dictionary entry 文件/定额类型 when that entry
        /// exists and its text is non-null.
        /// </summary>
        string quotatype;
        readonly IMessenger messenger;
        /// <summary>
        /// Captured in Load from the SQLite helper, so a CloseFile message closes only the window
        /// bound to that database path.
        /// </summary>
        string instancePath;
        #endregion

        #region 属性




        /// <summary>
        /// 注册消息过滤器
        /// </summary>
        /// <param name="lpMessageFilter"></param>
        /// <param name="lplpMessageFilter"></param>
        /// <returns></returns>
        [DllImport(@"ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Replaced by the sender in txt_Multiple_LostFocus, and then passed to
        /// StaticHelper.updateratio.
        /// </summary>
        TextBox tempTx = new TextBox();
        /// <summary>
        /// Position names offered in every row's combo box, also handed to 水平识别.
        /// </summary>
        string[] specifications = { "水平", "垂直" };
        /// <summary>
        /// Assigned only in Load, and only when a model to locate was supplied.
        /// </summary>
        public IntPtr handle;
        /// <summary>
        /// SetForegroundWindow is used after CAD interactions to bring this window back in front of
        /// AutoCAD.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Auto)]//获取C#窗口句柄  
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        List<string> keydownlist = new List<string>();
        TextBox selectText;
        DateTime ClickTime;
        TreeNode thisNode;
        TreeNode thisParentNode;
        Step step;

        #endregion 属性

        #region 构造函数
        /// <summary>
        /// Builds the controls, registers the form as the COM message filter and for its messages,
        /// and reads the tray materials once; only the public constructor chains to it.
        /// </summary>
        private 桥架和防雷接地计算窗口()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            CoRegisterMessageFilter(this, out IMessageFilter oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            // The title carries the file name without its extension, e.g. "桥架和防雷接地计算窗口 - 工程A".
            var fi = new System.IO.FileInfo(SqliteHelper.Instance.path);
            this.Text = string.Format("桥架和防雷接地计算窗口 - {0}", System.IO.Path.GetFileNameWithoutExtension(fi.Name));
            RegisterMessage();
            list_texture = BllInstance.Texturebll.GetSet("桥架");
            // The pin box keeps the window above the drawing while it is checked.
            ck_fixed.CheckedChanged += (sender, e) => TopMost = ck_fixed.Checked;
        }

        /// <summary>
        /// Selects the system with the given ID; an unknown ID leaves the selection as it is.
        /// </summary>
        public void ToLocationBySystemID(string systemid)
        {
            for (int i = 0; i < com_St_Ele.Items.Count; i++)
            {
                if ((com_St_Ele.Items[i] as SystemModel).ID == systemid)
                {
                    com_St_Ele.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// COM message-filter answers, as in the other calculation windows: incoming calls are
        /// handled, pending messages wait, and a rejected call is retried after a second.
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

        /// <summary>
        /// Chains to this() first, so the designer-created controls exist before panels, handlers
        /// and data sources are set.
        /// </summary>
        public 桥架和防雷接地计算窗口(SystemModel[] systemarray, WaterModel.WaterViewModel model = null) : this()
        {
            if (!model.IsEmpty()) SelectedModel = model;

            // bridgeguids is static, so GUIDs gathered by earlier windows persist. Each database
            // GUID is added only if absent. For example, a database result [a,b] merged into a
            // static list [b] gives [b,a].
            var guids = BllInstance.Waterbll.GetGuids("桥架");
            if (guids != null)
            {
                foreach (var item in guids)
                {
                    string has = StaticHelper.bridgeguids.FirstOrDefault(t => t.Equals(item));
                    if (has == null) StaticHelper.bridgeguids.Add(item);
                }
            }
            int length = panel4.Controls.Count;
            // A panel is added for every GUID in the shared list, including ones that came from
            // earlier windows and not from this query.
            foreach (var id in StaticHelper.bridgeguids)
            {
                this.AddPanel(id);
            }
            // Handlers are wired before the system list is bound, so any events raised by the
            // binding already reach them.
            this.dgv_Specific.Click += new System.EventHandler(this.dgv_Specific_Click);
            this.dgv_Specific.CellEndEdit += new DataGridViewCellEventHandler(this.dgv_Specific_CellEndEdit);
            com_Enam_Ele.LostFocus += com_Enam_Ele_LostFocus;
            com_St_Ele.DataSource = systemarray;
            com_St_Ele.DisplayMember = "name";
            com_St_Ele.ValueMember = "ID";
            // SelectedIndex is set only for a non-empty array. With no systems, the combo is left
            // with no selection.
            if (systemarray.Length > 0)
                com_St_Ele.SelectedIndex = 0;
        }
        #endregion 构造函数

        #region 事件方法

        private void 桥架和防雷接地计算窗口_Load(object sender, EventArgs e)
        {
            // Default quota type, used whenever the dictionary lookup below finds nothing.
            quotatype = "13";
            DictionaryModel dictionaryModel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionaryModel != null)
            {
                object data = StaticHelper.GetText(dictionaryModel.value);
                if (data != null) quotatype = data.ToString();
            }
            if (StaticHelper.fixedChecked) ck_fixed.Checked = true;
            instancePath = SqliteHelper.Instance.path;
            // Subscribes to the helper's AgainLoad event so Instance_AgainLoad runs when the
            // database is reloaded.
            SqliteHelper.Instance.AgainLoad += Instance_AgainLoad;
            if (com_Enam_Ele.Items.Count > 0)
            {
                com_Enam_Ele.SelectedIndex = 0;
            }
            // The water list is fetched only when a project item is selected, because the project
            // name is part of the query.
            if (com_Enam_Ele.SelectedItem != null)
                allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            #region 树菜单右键事件
            // The tree context menu offers expand all, collapse all, and jump to the currently
            // selected texture.
            var expandAllMenuItem = new System.Windows.Forms.MenuItem("展开所有节点", this.ExpandAllMenuItemClick);
            var collapseAllMenuItem = new System.Windows.Forms.MenuItem("折叠所有节点", this.CollapseAllMenuItemClick);
            var toThisTextureMenuItem = new System.Windows.Forms.MenuItem("转到当前选择材质", this.ToThisTextureMenuItemClick);
            System.Windows.Forms.ContextMenu contextMenu = new ContextMenu();
            contextMenu.MenuItems.Add(expandAllMenuItem);
            contextMenu.MenuItems.Add(collapseAllMenuItem);
            contextMenu.MenuItems.Add(toThisTextureMenuItem);

            this.treeview_texture.ContextMenu = contextMenu;
            #endregion
            LoadTexture();
            #region 倍数输入框事件
            txt_Multiple.LostFocus += txt_Multiple_LostFocus;
            #endregion
            // Positioning on a supplied model needs both a selected project item and a
            // SelectedModel. The form handle is captured only in that case.
            if (com_Enam_Ele.SelectedItem != null)
            {
                if (SelectedModel != null)
                {
                    ToLocationByViewModel();
                    handle = this.Handle;
                }
            }

        }

        /// <summary>
        /// 倍数输入框失去焦点事件
        /// </summary>
        private void txt_Multiple_LostFocus(object sender, EventArgs e)
        {

            // Acts only while the box is visible, so focus changes on a hidden box do nothing.
            if (this.txt_Multiple.Visible == true)
            {
                tempTx = sender as TextBox;
                if (string.IsNullOrEmpty(tempTx.Text))
                {
                    // An empty box that still holds linked CAD data in its Tag asks whether to
                    // delete the linked blocks. On Yes, updateratio runs first and the text is
                    // then reset to "1". On No, the box stays empty and nothing is saved.
                    if (this.txt_Multiple.Tag != null)
                    {
                        DialogResult dialogResult = NoticeBox.ShowBox(null, "检测到倍数为空，是否删除CAD中关联的图块？", MessageBoxButtons.YesNo);
                        if (dialogResult == DialogResult.Yes)
                        {
                            StaticHelper.updateratio(tempTx);
                            tempTx.Text = "1";
                        }
                    }
                }
                else
                {
                    // Full-width brackets are turned into ASCII ones before saving. For example,
                    // "2*【a】" becomes "2*[a]".
                    this.txt_Multiple.Text = this.txt_Multiple.Text.Replace("【", "[").Replace("】", "]");
                    // The formula is stored under the 倍数 labels for the current system, project
                    // and step, and the displayed multiplier is then recomputed.
                    StaticHelper.updateformulacell(this.txt_Multiple, "倍数", com_St_Ele.Text, com_Enam_Ele.Text, "倍数", null, this.step);
                    UpdateMultiple();
                }

            }
        }

        /// <summary>
        /// 注册消息事件
        /// </summary>
        private void RegisterMessage()
        {
            // A new system is ignored if it is already listed or if its systemtype is not 桥架.
            // Otherwise the array is rebuilt and reassigned, because the bound source is a
            // fixed-length array, and the new item is selected.
            messenger.Register<Message<ALRELIN._0._1.SystemModel>>(this, "AddBigSystem", bigSystem =>
            {
                List<SystemModel> models = (this.com_St_Ele.DataSource as ALRELIN._0._1.SystemModel[]).ToList();
                if (models.Contains(bigSystem.Content) || bigSystem.Content.systemtype != "桥架") return;
                models.Add(bigSystem.Content);
                this.com_St_Ele.DataSource = models.ToArray();
                this.com_St_Ele.SelectedItem = bigSystem.Content;
            });
            // Restores a minimized window before jumping. The content is cast with as, so a
            // payload that is not a WaterViewModel leaves SelectedModel null.
            messenger.Register<Message<object>>(this, "GoToLocation", _model =>
            {
                if(WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal; 
                SelectedModel = _model.Content as WaterModel.WaterViewModel;
                this.ToLocationByViewModel();
            });
            // The small-table variant of the message is handled the same way as GoToLocation.
            messenger.Register<Message<object>>(this, "GoToLocationSmallTable", _model =>
            {
                if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal; 
                SelectedModel = _model.Content as WaterModel.WaterViewModel;
                this.ToLocationByViewModel();
            });
            // Closes this window only when the closing file matches the database path captured at
            // load.
            messenger.Register<Message<string>>(this, "CloseFile", path =>{
                if (this.instancePath != path.Content) return;
                this.Close();
            
            });
        }


        /// <summary>
        /// “标记配电箱”按钮单击事件
        /// </summary>
        private void btn_MarkEle_Click(object sender, EventArgs e)
        {
            // Marking needs a non-blank, trimmed project name, because that name labels the marked
            // box.
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                NoticeBox.ShowBox("没有项目名称，不能标记配电箱！");
            }
            else
            {
                // Clears the previous session's data first, so keys from an earlier marking don't
                // carry over into this one.
                BasicCADFunc.CLearData();
                BasicCADFunc.SetForm(this);
                BasicCADFunc.SetControl(this.txt_标记配电箱);
                // The label combines the project name and the action. For example, project "1#楼"
                // gives "1#楼:标记配电箱".
                BasicCADFunc.SetData("name", string.Format("{0}:标记配电箱", com_Enam_Ele.Text.Trim()));
                // A fresh GUID is generated on every click, so each marking session gets its own
                // identifier.
                BasicCADFunc.SetData("桥架标记配电箱", Guid.NewGuid());
                BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                // The F3 keystroke is sent only after the form, control and data are staged, so
                // whatever handles it reads this click's values.
                SendKeys.Send("{F3}");
            }
        }

        /// <summary>
        /// 组合框回车事件
        /// </summary>
        private void com_Enam_Ele_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 is marked handled so the ComboBox's built-in F4 drop-down toggle does not also
            // fire.
            if (e.KeyCode == Keys.F4)
            {
                e.Handled = true;
                List<String> stringList = new List<String>();
                // The form is hidden while the user picks text in CAD, then shown and forced to
                // the foreground.
                this.Hide();
                DBFunction.func_GetText(this, EnumCollection.DBSortMode.楼栋_管理编号, out stringList, true);
                this.Show();
                this.Focus();
                SetForegroundWindow(this.Handle);
                // Only the first picked string is used, trimmed. The lost-focus handler is then
                // called directly with null arguments, so the same update runs as when leaving the
                // combo.
                if (stringList != null && stringList.Count > 0)
                {
                    (sender as ComboBox).Text = stringList[0].Trim();

                    (sender as ComboBox).SelectionStart = stringList[0].Length;
                    com_Enam_Ele_LostFocus(sender, null);
                }
            }
        }

        /// <summary>
        /// “查询”按钮单击事件
        /// </summary>
        private void btn_Loc_Click(object sender, EventArgs e)
        {
            // Uses a like-match on the project name across the drawing's text.
            List<AcadEntity> acadEntities = DBFunction.func_FindText(com_Enam_Ele.Text, DBMatchMode.ModeLike, null, false);
            if (acadEntities.Count != 0)
            {
                // At most one existing owned search form is closed, namely the first one found,
                // before a new one is shown.
                foreach (Form item in this.OwnedForms)
                {
                    if (item is Frm_SearchToCAD)
                    {
                        (item as Frm_SearchToCAD).Close();
                        break;
                    }
                }
                Frm_SearchToCAD frm = new Frm_SearchToCAD(acadEntities);
                frm.Show(this);
            }
            else
                NoticeBox.ShowBox("没有查询到结果！");
        }

        #region 倍数方面的
        private void txt_Multiple_KeyDown(object sender, KeyEventArgs e)
        {
            // F1, F2 and F6 trigger the multiplier context menu items, so the keyboard and the
            // menu share one handler.
            switch (e.KeyCode)
            {
                //按F1键执行量取长度
                case Keys.F1:
                    倍数量长度F1ToolStripMenuItem.PerformClick();
                    break;
                //【统计点个数】按钮
                case Keys.F2:
                    倍数点个数F2ToolStripMenuItem.PerformClick();
                    break;

                case Keys.F6:
                    倍数工具箱F6ToolStripMenuItem.PerformClick();
                    break;


            }
        }

        /// <summary>
        /// txt_Multiple双击编辑
        /// </summary>
        private void txt_Multiple_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Builds a larger multiline editor on top of the multiplier box for longer formulas.
            TextBox txt_BigMultiple = new TextBox();
            // The Tag object is shared, so measurements recorded in the big editor go into the
            // same dictionary when the original Tag is non-null.
            txt_BigMultiple.Tag = txt_Multiple.Tag;
            txt_BigMultiple.Multiline = true;
            txt_BigMultiple.ScrollBars = ScrollBars.Vertical;
            txt_BigMultiple.Font = new Font("宋体", 9F);
            txt_BigMultiple.BorderStyle = BorderStyle.FixedSingle;
            txt_BigMultiple.MinimumSize = new Size(50, 50);
            // Twice as wide and three times as tall as the source box. For example, a 100×21 box
            // gives 200×63, and the size never drops below 50×50.
            txt_BigMultiple.Size = new Size(txt_Multiple.Width * 2, txt_Multiple.Height * 3);
            txt_BigMultiple.LostFocus += txt_BigMultiple_LostFocus;
            txt_BigMultiple.KeyDown += txt_BigMultiple_KeyDown;
            this.pnl_Ele.Controls.Add(txt_BigMultiple);
            txt_BigMultiple.Location = txt_Multiple.Location;
            txt_BigMultiple.BringToFront();
            txt_BigMultiple.Focus();
            // The text is copied after focusing, and the caret is placed at its end.
            txt_BigMultiple.Text = txt_Multiple.Text;
            txt_BigMultiple.SelectionStart = txt_BigMultiple.Text.Length;
        }

        /// <summary>
        /// txt_BigMultiple键盘事件
        /// </summary>
        private void txt_BigMultiple_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // LostFocus is detached before hiding the form, so the hide and the CAD
                // measurement do not trigger txt_BigMultiple_LostFocus mid-operation. It is
                // reattached after the form is shown again.
                case Keys.F1:
                    (sender as TextBox).LostFocus -= txt_BigMultiple_LostFocus;
                    this.Hide();
                    DBResult dBResult = DBFunction.func_MesureLength(this, com_St_Ele.Text, com_Enam_Ele.Text, null);
                    if (dBResult.state == DBResultState.成功)
                    {
                        TextBox txt_BM = sender as TextBox;
                        // Each result is appended as a new term. For example, "3.5" followed by a
                        // measured 2.1 gives "3.5+2.1".
                        if (txt_BM.Text.Length > 0)
                            txt_BM.Text += "+" + dBResult.Result;
                        else
                            txt_BM.Text = dBResult.Result;
                        Dictionary<string, List<DBResult>> dictionary_DBResult;
                        // A dictionary is created only when the Tag is empty. Entries are keyed by
                        // measurement kind, and each measurement adds one DBResult, so the list
                        // matches the appended terms.
                        if (txt_BM.Tag == null)
                            dictionary_DBResult = new Dictionary<string, List<DBResult>>();
                        else
                            dictionary_DBResult = txt_BM.Tag as Dictionary<string, List<DBResult>>;
                        if (!dictionary_DBResult.ContainsKey("量取长度"))
                            dictionary_DBResult.Add("量取长度", new List<DBResult>());
                        dictionary_DBResult["量取长度"].Add(dBResult);
                        txt_BM.Tag = dictionary_DBResult;
                        txt_BM.SelectionStart = txt_BM.Text.Length;
                    }
                    // The form is shown again whether or not the measurement succeeded. On
                    // failure, the text and the Tag stay unchanged.
                    this.Show();
                    (sender as TextBox).LostFocus += txt_BigMultiple_LostFocus;
                    SetForegroundWindow(this.Handle);
                    break;
                // Same flow as F1, but it counts clicked points for 倍数 and records the result
                // under 统计个数.
                case Keys.F2:
                    (sender as TextBox).LostFocus -= txt_BigMultiple_LostFocus;
                    this.Hide();
                    DBResult clickResult = DBFunction.func_Click(this, com_St_Ele.Text, com_Enam_Ele.Text, "倍数", 1, null);
                    if (clickResult.state == DBResultState.成功)
                    {
                        TextBox txt_BM = sender as TextBox;
                        if (txt_BM.Text.Length > 0)
                            txt_BM.Text += "+" + clickResult.Result;
                        else
                            txt_BM.Text = clickResult.Result;
                        Dictionary<string, List<DBResult>> dictionary_DBResult;
                        if (txt_BM.Tag == null)
                            dictionary_DBResult = new Dictionary<string, List<DBResult>>();
                        else
                            dictionary_DBResult = txt_BM.Tag as Dictionary<string, List<DBResult>>;
                        if (!dictionary_DBResult.ContainsKey("统计个数"))
                            dictionary_DBResult.Add("统计个数", new List<DBResult>());
                        dictionary_DBResult["统计个数"].Add(clickResult);
                        txt_BM.Tag = dictionary_DBResult;
                        txt_BM.SelectionStart = txt_BM.Text.Length;
                    }
                    this.Show();
                    (sender as TextBox).LostFocus += txt_BigMultiple_LostFocus;
                    SetForegroundWindow(this.Handle);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Changing the unit recomputes the displayed multiplier.
        /// </summary>
        private void com_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateMultiple();
        }
        #endregion

        #region 材质方面的



        #endregion 材质方面的

        #region 规格方面的


        #endregion 事件方法 
        #endregion

        #region 控件
        /// <summary>
        /// Controls created by the designer part of the class.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox com_Enam_Ele;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox com_St_Ele;
        private System.Windows.Forms.Button btn_Frh;
        private System.Windows.Forms.TextBox txt_Multiple;
        private System.Windows.Forms.Button btn_Loc;
        private System.Windows.Forms.Button btn_Cop_Del;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgv_Specific;
        private System.Windows.Forms.DataGridViewTextBoxColumn 规格;
        private System.Windows.Forms.Panel pnl_Ele;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox ck_fixed;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 量长度ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 点个数ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 读取文字ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清空ToolStripMenuItem;
        private System.Windows.Forms.Button btn_Location;
        private System.Windows.Forms.Button bt_Level_Recognition;
        private System.Windows.Forms.TreeView treeview_texture;
        private System.Windows.Forms.ImageList imageList_Color;
        private System.Windows.Forms.Button bt_CommonTexture;
        private System.Windows.Forms.Button bt_tools;
        private System.Windows.Forms.PictureBox pic_AddRow;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button btn_MarkEle;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txt_Height;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Multiple;
        /// <summary>
        /// These multiplier menu items are the targets of the F1, F2 and F6 shortcuts in
        /// txt_Multiple_KeyDown.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem 倍数量长度F1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数点个数F2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数清空反查数据ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数工具箱F6ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 重命名ToolStripMenuItem;
        #endregion 控件

    }
}
