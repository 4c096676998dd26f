/*
 * Records exterior wall insulation quantities: each row in panel4 (a position combo box plus a
 * formula text box, keyed by a GUID in the panel's Tag) holds one WaterModel for the selected
 * system, project and material. Picking a material clears the rows and refills them from the
 * cached allWaterList, and leaving a row calls Save, which writes through Waterbll and updates
 * that cache. Function keys hide the window so lengths or counts can be taken in the drawing,
 * append the result to the formula and keep it in the text box's Tag dictionary. IsThisPath guards
 * every write, and messenger channels let other windows drive navigation.
 */
using AutoCAD;
using CADLocation;
using EnumCollection;
using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Services;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 外墙保温计算窗口 : Form, IMessageFilter
    {

        #region 变量
        /// <summary>
        /// Callback run at the end of btn_Frh_Click after the project list has been pruned; it is
        /// invoked without a null check, so whoever creates the window must assign it before the
        /// refresh button can be used.
        /// </summary>
        public Action action;
        /// <summary>
        /// Next number to put in front of a row's position text as "(n)". ChangeButton reloads it
        /// from Waterbll.GetMaxID for the current system and project, ComboBoxOrTextBox_TextChanged
        /// moves it up when a row takes the current number, and moves it back by one when the row
        /// that took the last number is emptied.
        /// </summary>
        private int positionIndex = 1;
        //工程名
        ProjectModel projectModel = null;
        //材质
        TextureModel selectedTexture = null;

        //系统
        WaterModel.WaterViewModel SelectedModel = null;

        /// <summary>
        /// Cache of the stored records for the selected system and project. Node icons, row refills
        /// and Save all read it, and Save adds, updates or removes entries so the cache matches
        /// what was written without reloading it from the database.
        /// </summary>
        List<WaterModel> allWaterList = null;



        //材质
        List<TextureModel> list_texture = null;
        //上次选中的节点
        TreeNode lastSelectedNode = null;
        //选中背景色
        Color Color_Selected = Color.Yellow;
        //背景色
        Color Color_Exitst = Color.FromArgb(63, 218, 109);
        //默认颜色
        Color Color_Default = Color.White;

        /// <summary>
        /// Fetched once from the service locator; RegisterMessage subscribes to it, and Save,
        /// LocationToMenuItemClick and CopyAction send notifications through it.
        /// </summary>
        readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();
        /// <summary>
        /// Database path captured when the window loads. IsThisPath compares it with every open
        /// FormParent and writes it back into the shared SqliteHelper instance, so this window
        /// always saves into the file it was opened for.
        /// </summary>
        private string instancePath;
        private string[] OneForOnetexturetypes = { "阀门", "洁具", "设备", "消防水", "附件" };
        /// <summary>
        /// Last text box that lost focus; btn_Location_Click shows the drawing results stored in
        /// its Tag. It becomes null when a row combo box loses focus, because the cast to TextBox
        /// fails.
        /// </summary>
        TextBox tempTx = null;
        #endregion
        /// <summary>
        /// Position names loaded into every row's combo box. AddPanel preselects the entry whose
        /// index equals the row GUID's index in StaticHelper.waterguids, so the first stored GUID
        /// gets the first position, the second GUID the second, and so on.
        /// </summary>
        string[] positions = new string[] { "大面墙面"
              ,"扣减窗"
              , "扣减门"
              , "扣减交界面"
              , "门侧边"
              , "窗侧边"
              , "阳台墙面外侧"
              , "阳台墙面内侧"
              , "阳台梁外侧"
              , "阳台梁内侧"
              , "阳台梁踢角处"
              , "阳台天棚"
              , "百叶空调板外侧"
              , "百叶空调板内侧"
              , "百叶空调板天棚"
              , "百叶空调板楼面"
              , "栏杆空调板天棚"
              , "栏杆空调板地面"
              , "栏杆空调板立面"
              , "连廊梁外侧"
              , "连廊梁内侧"
              , "连廊天棚"
              , "屋面女儿墙外侧"
              , "屋面女儿墙内侧"
              , "屋面女儿墙顶面"
              ,"屋面楼梯间"
              ,"屋面电梯间"
              ,"线条部位增加"
              ,"屋面构架"
              ,"屋面烟道设备基础"
              ,"梁内侧"
              , "梁外侧"
              ,"梁底面" };

        /// <summary>
        /// Digits and decimal points typed into a formula box since the last other key.
        /// Add_BlockToCenter joins and clears them; for example the keys 1, 2, period, 5 give
        /// "12.5".
        /// </summary>
        List<string> keydownlist = new List<string>();
        /// <summary>
        /// Row text box whose enlarged editor is open; txt_KeyDown does nothing while it is null.
        /// </summary>
        TextBox selectText = null;
        DateTime ClickTime = DateTime.Now;
        //step
        Step step = null;
        /// <summary>
        /// Node taken from the last left click. The click handler sends an Enter key so that
        /// treeview_texture_KeyDown does the actual work, and this pair tells it whether a child
        /// node or a top-level node was clicked.
        /// </summary>
        TreeNode thisNode = null;
        TreeNode thisParentNode = null;
        int tempindex = 1;
        /// <summary>
        /// Set by a mouse wheel on a row combo box. While it is set, any text change raised by a
        /// combo box writes oldspecification back into that combo box and stops, so scrolling over
        /// a row cannot renumber or save it.
        /// </summary>
        bool isWheel = false;
        string oldspecification = null;

        #region form事件
        private 外墙保温计算窗口()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            IMessageFilter oldFilterHold = null;
            // Registers this form as the thread's COM message filter, so the answers given by
            // HandleInComingCall and MessagePending apply while calls into AutoCAD are in
            // progress; the filter that was registered before is put back when the form closes.
            CoRegisterMessageFilter(this, out oldFilterHold);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilterHold, out _);

            var fi = new FileInfo(SqliteHelper.Instance.path);
            // Puts the database file name without its extension into the title; for example a file
            // "tower.db" gives "外墙保温计算窗口 - tower".
            this.Text = string.Format("外墙保温计算窗口 - {0}", Path.GetFileNameWithoutExtension(fi.Name));
            RegisterMessage();

            // The pin box keeps the window above other windows while it is checked.
            ck_fixed.CheckedChanged += (sender, e) => TopMost = ck_fixed.Checked;
            // Makes the multiplier box the target of the location button once it loses focus, the
            // same way row text boxes become tempTx in ComboBoxOrTextBox_LostFocus.
            txt_Multiple.LostFocus += (sen, args) => tempTx = txt_Multiple as TextBox;
            // Materials of the "外墙保温" set; findTextureAction and ToLocationAction look materials
            // up by ID in this list.
            list_texture = BllInstance.Texturebll.GetSet("外墙保温");
            // Setting the maximum and minimum size to the current size stops the user from
            // resizing the window.
            this.MaximumSize = this.MinimumSize = this.Size;


            this.Disposed += 外墙保温计算窗口_Disposed;
            // Enter is handled in two places: KeyPress swallows the character, KeyDown runs the
            // selection logic that mouse clicks also reach through SendKeys.
            treeview_texture.KeyDown += treeview_texture_KeyDown;
            treeview_texture.KeyPress += treeview_texture_KeyPress;
            treeview_texture.NodeMouseClick += treeview_texture_NodeMouseClick;
            treeview_texture.ImageList = imageList_Color;
            treeview_texture.BeforeLabelEdit += treeview_texture_BeforeLabelEdit;
            treeview_texture.AfterLabelEdit += treeview_texture_AfterLabelEdit;
            // Lets nodes be renamed in place; treeview_texture_AfterLabelEdit checks and saves the
            // new name.
            treeview_texture.LabelEdit = true;
        }

        /// <summary>
        /// Marks the Enter character (13) as handled, so only treeview_texture_KeyDown reacts to
        /// Enter on the tree.
        /// </summary>
        private void treeview_texture_KeyPress(object sender, KeyPressEventArgs e)
        {
            var key = e.KeyChar;
            if (key == 13)
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Mouse selection and keyboard selection share one path: a left click stores the node and
        /// then sends Enter to the focused tree. A child node clears thisParentNode; a top-level
        /// node sets thisParentNode and leaves thisNode as it was.
        /// </summary>
        private void treeview_texture_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                if (e.Node.Parent != null)
                {
                    thisNode = e.Node;
                    thisParentNode = null;
                }
                else thisParentNode = e.Node;

                SendKeys.Send("{Enter}");
            }
        }

        /// <summary>
        /// On Enter, toggles top-level groups, expands groups without a material, or loads the
        /// chosen material into the rows. Loading means clearing every row, then refilling each row
        /// from allWaterList by the material ID and the row's GUID.
        /// </summary>
        private void treeview_texture_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // A top-level node without a Tag is a group. Everything collapses and the
                    // group expands again only if it was closed, so Enter on an open group closes
                    // it and Enter on a closed group opens it alone.
                    if (thisParentNode != null && thisParentNode.Tag == null)
                    {
                        var flag = thisParentNode.IsExpanded;
                        treeview_texture.CollapseAll();
                        if (!flag) thisParentNode.Expand();
                        return;
                    }
                    // Nothing is loaded without a clicked child node or when the database file of
                    // this window no longer matches the open project.
                    if (thisNode == null || !IsThisPath()) { return; }

                    // A child without a Tag is a subgroup: the tree collapses and only that
                    // subtree is expanded.
                    if (thisNode.Tag == null)
                    {
                        treeview_texture.CollapseAll();
                        thisNode.ExpandAll();
                        return;
                    }
                    // Restores the previous node's look: default background, and the "file2.png"
                    // icon (with "dir2.png" on its parent) when the cache holds data for that
                    // material, otherwise "file1.png".
                    if (lastSelectedNode != null)
                    {
                        lastSelectedNode.BackColor = Color_Default;

                        if (allWaterList != null)
                        {
                            if (allWaterList.Exists(predicate => predicate.TextureID == (lastSelectedNode.Tag as TextureModel).ID.ToString()))
                            {
                                lastSelectedNode.ImageKey = "file2.png";
                                lastSelectedNode.Parent.ImageKey = "dir2.png";
                            }
                            else lastSelectedNode.ImageKey = "file1.png";
                        }
                    }
                    //双击选中材质的节点,赋值给全局变量selectedTexture
                    thisNode.BackColor = Color_Exitst;
                    ClickTime = DateTime.Now;
                    // Without a project name the node is only marked as the last selection;
                    // selectedTexture and the rows stay as they were, and the status bar asks for
                    // a project name.
                    if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
                    {
                        SetStripStatus("请输入工程名称！", Color.Red);
                        lastSelectedNode = thisNode;
                        return;
                    }
                    if (thisNode.Tag == null) return;
                    selectedTexture = thisNode.Tag as TextureModel;

                    // First pass: clears every row. The TextChanged handlers are removed first so
                    // that emptying the boxes triggers no renumbering, then attached again at the
                    // end of the same row, which leaves exactly one subscription per control.
                    int index = 0;
                    foreach (System.Windows.Forms.Control cons in panel4.Controls)
                    {
                        if (cons is Panel)
                        {
                            foreach (System.Windows.Forms.Control con in (cons as Panel).Controls)
                            {
                                if (con is System.Windows.Forms.TextBox)
                                {
                                    var tx = con as System.Windows.Forms.TextBox;
                                    tx.LostFocus -= new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);

                                    tx.TextChanged -= new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                    (cons as Panel).Controls[0].TextChanged -= new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);

                                    // The text box Tag holds the drawing results collected for the
                                    // previous material; it is reset so results are never carried
                                    // over to another material.
                                    tx.Text = string.Empty;
                                    tx.Tag = null;
                                    // New rows start read-only from AddPanel; making them writable
                                    // here means a row can only be edited after a material has
                                    // been chosen, and Save skips read-only rows.
                                    tx.ReadOnly = false;
                                    var cmb = (cons as Panel).Controls[0] as ComboBox;
                                    cmb.Enabled = true;
                                    cmb.Tag = null;
                                    if (cmb.Items.Count < index)
                                        cmb.SelectedIndex = index++;

                                    cmb.TextChanged += new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                    con.TextChanged += new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                }
                            }
                        }
                    }

                    // Second pass: fills each row whose GUID has a stored record for the selected
                    // material. The handlers are attached again at this point, so filling the
                    // controls raises ComboBoxOrTextBox_TextChanged for the restored values.
                    bool focused = false;
                    foreach (System.Windows.Forms.Control cons in panel4.Controls)
                    {
                        if (cons is Panel)
                        {
                            foreach (System.Windows.Forms.Control con in (cons as Panel).Controls)
                            {
                                if (con is System.Windows.Forms.TextBox)
                                {
                                    var tx = con as System.Windows.Forms.TextBox;

                                    // The row GUID comes from the panel Tag set in AddPanel;
                                    // allWaterList has to be loaded before this point, which
                                    // happens in the Load handler and in ChangeButton.
                                    var water = allWaterList.FirstOrDefault(predicate => predicate.TextureID == selectedTexture.ID && predicate.guid == ((System.Windows.Forms.Panel)cons).Tag.ToString());

                                    if (water != null)
                                    {
                                        var cmb = tx.Parent.Controls[0] as ComboBox;
                                        if (cmb != null)
                                        {
                                            // The combo box Tag carries the stored position
                                            // number; ComboBoxOrTextBox_TextChanged keeps the
                                            // "(n)" prefix in step with it.
                                            cmb.Tag = water.positionindex;
                                            cmb.Text = water.name;
                                        }
                                        tx.Text = water.calc;
                                        // The stored location bytes are turned back into the Tag
                                        // through StaticHelper.BinaryDeserialize, so btn_Location_Click can show
                                        // the results again.
                                        tx.Tag = StaticHelper.BinaryDeserialize(water.location);
                                    }
                                    // Only the first text box found takes the focus, so typing can
                                    // start in the top row right after selecting.
                                    if (!focused)
                                    {
                                        focused = true;
                                        tx.Focus();
                                    }
                                }
                            }
                        }
                    }

                    // Remembered so the next selection can restore this node's colour and icon,
                    // and so the measuring keys can pass the material name to the drawing
                    // functions.
                    lastSelectedNode = thisNode;
                    break;
            }
        }

        /// <summary>
        /// Same loading path as Enter in treeview_texture_KeyDown, but driven by a node passed in
        /// the event arguments. findTextureAction, TransferTextureAction, ToLocationAction and
        /// ToLocationByViewModel call it with made-up arguments. Unlike the Enter path it does not
        /// move the focus.
        /// </summary>
        private void treeview_texture_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null)
            {
                if (IsThisPath())
                {

                    // Gives the previously selected node back its normal background and the icon
                    // that shows whether it has data.
                    if (lastSelectedNode != null)
                    {
                        lastSelectedNode.BackColor = Color_Default;

                        if (allWaterList != null)
                        {
                            if (allWaterList.Exists(predicate => predicate.TextureID == (lastSelectedNode.Tag as TextureModel).ID.ToString()))
                            {
                                lastSelectedNode.ImageKey = "file2.png";
                                lastSelectedNode.Parent.ImageKey = "dir2.png";
                            }
                            else lastSelectedNode.ImageKey = "file1.png";
                        }
                    }
                    //双击选中材质的节点,赋值给全局变量selectedTexture
                    e.Node.BackColor = Color_Exitst;
                    ClickTime = DateTime.Now;
                    if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
                    {
                        SetStripStatus("请输入工程名称！", Color.Red);
                        lastSelectedNode = e.Node;
                        return;
                    }
                    if (e.Node.Tag == null) return;

                    // thisNode is updated here as well, so a later Enter acts on the node chosen
                    // through navigation.
                    thisNode = e.Node;
                    selectedTexture = thisNode.Tag as TextureModel;

                    // Clears every row with its handlers removed, then attaches them again, as in
                    // the Enter path.
                    int index = 0;
                    foreach (System.Windows.Forms.Control cons in panel4.Controls)
                    {
                        if (cons is Panel)
                        {
                            foreach (System.Windows.Forms.Control con in (cons as Panel).Controls)
                            {
                                if (con is System.Windows.Forms.TextBox)
                                {
                                    var tx = con as System.Windows.Forms.TextBox;
                                    tx.LostFocus -= new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                    tx.TextChanged -= new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                    (cons as Panel).Controls[0].TextChanged -= new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                    tx.Text = string.Empty;
                                    tx.Tag = null;
                                    tx.ReadOnly = false;
                                    var cmb = (cons as Panel).Controls[0] as ComboBox;
                                    cmb.Enabled = true;
                                    cmb.Tag = null;
                                    if (cmb.Items.Count < index)
                                        cmb.SelectedIndex = index++;

                                    cmb.TextChanged += new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                    con.TextChanged += new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
                                }
                            }
                        }
                    }

                    // Refills rows from the cache by material ID and row GUID, and loads the stored
                    // drawing results into the Tag.
                    foreach (System.Windows.Forms.Control cons in panel4.Controls)
                    {
                        if (cons is Panel)
                        {
                            foreach (System.Windows.Forms.Control con in (cons as Panel).Controls)
                            {
                                if (con is System.Windows.Forms.TextBox)
                                {
                                    var tx = con as System.Windows.Forms.TextBox;

                                    var water = allWaterList.FirstOrDefault(predicate => predicate.TextureID == selectedTexture.ID && predicate.guid == ((System.Windows.Forms.Panel)cons).Tag.ToString());

                                    if (water != null)
                                    {
                                        var cmb = tx.Parent.Controls[0] as ComboBox;
                                        if (cmb != null)
                                        {
                                            cmb.Tag = water.positionindex;
                                            cmb.Text = water.name;
                                        }
                                        tx.Text = water.calc;
                                        tx.Tag = StaticHelper.BinaryDeserialize(water.location);
                                    }
                                }
                            }
                        }
                    }

                    // The node becomes the reference for the next selection and for the measuring
                    // keys.
                    lastSelectedNode = thisNode;
                }
            }


        }

        /// <summary>
        /// Accepts a new name only for material nodes, only when no sibling already carries it, and
        /// only after the user confirms. The sibling loop includes the edited node itself, so
        /// entering its current name again is also refused.
        /// </summary>
        private void treeview_texture_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (!(e.Node.Tag is TextureModel))
            {
                e.CancelEdit = true;
                return;
            }
            // A null label means the edit ended without a new text, so nothing is saved.
            if (e.Label == null) return;
            foreach (TreeNode item in e.Node.Parent.Nodes)
            {
                TextureModel tx = item.Tag as TextureModel;

                if (tx.name == e.Label)
                {
                    NoticeBox.ShowBox("该材质名称已存在，不能修改！");
                    e.CancelEdit = true;
                    return;
                }
            }

            // Returns names of a system and a project that already hold data for this material;
            // the first and last entries are shown in the prompt.
            var fnarr = BllInstance.Waterbll.GetFirstExistsProjectName("外墙保温", (e.Node.Tag as TextureModel).ID, projectModel.name);
            if (fnarr != null)
            {
                // Renaming a material that already has data needs an extra confirmation; the name
                // is saved on the shared TextureModel, so every row and project that uses the
                // material shows the new name.
                var dr = NoticeBox.ShowBox("修改材质？", string.Format("【{0}】系统下的【{1}】存在材质【{2}】的数据，是否继续修改？", fnarr.FirstOrDefault(), fnarr.LastOrDefault(), (e.Node.Tag as TextureModel).name), MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    (e.Node.Tag as TextureModel).name = e.Label;
                    BllInstance.Texturebll.Save(e.Node.Tag as TextureModel);
                }
                else
                {
                    e.CancelEdit = true;
                }
                return;
            }
            // Even without stored data the change applies to the whole building, so a confirmation
            // is still required.
            var dia = NoticeBox.ShowBox("提示", "是否确认修改？\n选择是会导致该栋楼的此材质全部更改！", MessageBoxButtons.YesNo);
            if (dia == DialogResult.Yes)
            {
                (e.Node.Tag as TextureModel).name = e.Label;
                BllInstance.Texturebll.Save(e.Node.Tag as TextureModel);
            }
            else e.CancelEdit = true;
        }

        /// <summary>
        /// Runs the private constructor first, so the controls and tree events exist before rows
        /// are built and the system list is bound.
        /// </summary>
        public 外墙保温计算窗口(SystemModel[] systemlist, WaterModel.WaterViewModel model = null) : this()
        {
            // The optional model is only kept when StaticHelper.IsEmptyModel rejects it as empty; the Load
            // handler then navigates to it.
            if (!StaticHelper.IsEmptyModel(model)) SelectedModel = model;

            // GUIDs stored in the database are merged into the static StaticHelper.waterguids
            // list, which is shared by every instance; a GUID is added only when no entry with the
            // same text is present.
            var givenGuids = BllInstance.Waterbll.GetGuids("外墙保温");
            if (givenGuids != null)
            {
                foreach (var _guid in givenGuids)
                {
                    var reg = StaticHelper.waterguids.FirstOrDefault(predicate => predicate.ToString() == _guid.ToString());
                    if (reg == null) StaticHelper.waterguids.Add(_guid);
                }
            }


            int count = panel4.Controls.Count;
            // One row is built for every non-empty GUID in the shared list, so rows written by
            // earlier sessions show up again.
            foreach (string guid in StaticHelper.waterguids)
            {
                if (!string.IsNullOrEmpty(guid)) AddPanel(guid);
            }

            com_Enam_Ele.LostFocus += new System.EventHandler(com_Enam_Ele_LostFocus);

            // Binding the system list raises com_St_Ele_SelectedIndexChanged, which fills the
            // project names for the selected system.
            com_St_Ele.DataSource = systemlist.ToList();
            com_St_Ele.DisplayMember = "name";
            com_St_Ele.ValueMember = "ID";

            // With an empty system list nothing is selected and the project combo box stays empty.
            if (systemlist.Length > 0)
                com_St_Ele.SelectedIndex = 0;
        }
        #endregion


        #region 自定义函数
        /// <summary>
        /// Callback for a material editor. An existing "外墙保温" material with the same system and
        /// name is reused with its ID; otherwise a new material is created, saved, given default
        /// specifications and added to the tree. In both cases its ID ends up in the
        /// "CommonTextureWater" setting.
        /// </summary>
        private void AddAndUpdateTextureAction(TextureModel model)
        {
            var texture = BllInstance.Texturebll.GetModel(model.systemName, model.name);
            if (texture != null && texture.systemName == "外墙保温")
            {
                model.ID = texture.ID;
                AddTextureNode(texture);
            }
            else
            {
                // Blank names create nothing, and the setting is not touched either.
                if (string.IsNullOrEmpty(model.name.Trim())) return;

                var textures = BllInstance.Texturebll.GetSet((com_St_Ele.SelectedItem as SystemModel).systemtype);
                if (textures == null) throw new NullReferenceException("没有材质");

                // The new order number and typeorderid are taken from the existing materials of the
                // same textureType; with none, the model keeps its own typeorderid.
                var sameTypeTextures = textures.Where(predicate => predicate.textureType == model.textureType);
                model.ID = System.Guid.NewGuid().ToString();
                // Places the new material after the others of its type; for order numbers 3, 5 and
                // 7 it gets 8.
                model.orderID = sameTypeTextures.Max(predicate => predicate.orderID) + 1;
                model.systemName = "外墙保温";
                model.typeorderid = sameTypeTextures.Select(predicate => predicate.typeorderid).DefaultIfEmpty(model.typeorderid).First();
                BllInstance.Texturebll.Save(model);

                // Every new material gets the same 23 default specifications, each saved as a
                // separate SpecificationsModel with its own GUID and linked to the new ID.
                string[] specifications = { "DN15", "DN20", "DN25", "DN32", "DN40", "DN50", "DN65", "DN80", "DN100", "DN125", "DN150", "DN200", "DN250", "DN300", "DN350", "DN400", "DN450", "DN500", "DN600", "DN700", "DN800", "DN900", "DN1000" };
                foreach (var specification in specifications)
                {
                    var specificationModel = new SpecificationsModel(System.Guid.NewGuid().ToString(), specification, null, model.ID, "新材质的默认规格");
                    BllInstance.Specificationsbll.Save(specificationModel);
                }
                AddTextureNode(model);
            }

            // The setting is a comma-separated list of IDs; the ID is appended only when it is not
            // already in the list, so repeated calls do not duplicate it.
            var config = Helper.ReadConfig("CommonTextureWater");
            var ids = config.Split(',').ToList();
            if (!ids.Contains(model.ID)) ids.Add(model.ID);
            Helper.UpdateConfig("CommonTextureWater", string.Join(",", ids));
        }

        /// <summary>
        /// Callback for Frm_FindTexture: looks the material up by ID, expands its type node and
        /// opens it through the double-click path. Tree nodes have to be named after their
        /// textureType and material name, because both are looked up by key.
        /// </summary>
        private void findTextureAction(string textureID)
        {
            var texture = list_texture.FirstOrDefault(predicate => predicate.ID == textureID);
            treeview_texture.CollapseAll();
            treeview_texture.Nodes[texture.textureType].Expand();
            if (treeview_texture.Nodes[0].Nodes.Count <= 0) return;

            // The synthesized arguments use a click count of 2 and the current cursor position;
            // the handler reads only the node.
            treeview_texture_NodeMouseDoubleClick(
                treeview_texture,
                new TreeNodeMouseClickEventArgs(treeview_texture.Nodes[texture.textureType].Nodes[texture.name], MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
        }

        /// <summary>
        /// Callback for Frm_Transfer: moves every record of the old material in the current system
        /// and project to the new material, then reloads the cache and opens the new material. The
        /// move is refused when the new material already has data there, so records of two
        /// materials are never merged.
        /// </summary>
        private void TransferTextureAction(TextureModel oldtexturemodel, TextureModel newtexturemodel)
        {
            // An empty cache is reloaded first, so the check and the move work on the current
            // database contents.
            if (allWaterList.Count == 0)
                allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);

            var existing = allWaterList.FirstOrDefault(predicate => predicate.SystemID == (com_St_Ele.SelectedItem as SystemModel).ID && predicate.TextureID == newtexturemodel.ID && predicate.ProjectName == com_Enam_Ele.Text);
            if (existing != null)
            {
                NoticeBox.ShowBox(string.Format("材质\"{0}\"下有数据，不能迁移", newtexturemodel.name));
                return;
            }

            // The database update is keyed by both material IDs, project and system, so every
            // matching record moves together; the cached entries are retagged in the same loop so
            // the cache follows the database.
            foreach (var water in allWaterList.Where(predicate => predicate.SystemID == (com_St_Ele.SelectedItem as SystemModel).ID && predicate.TextureID == oldtexturemodel.ID && predicate.ProjectName == com_Enam_Ele.Text))
            {
                BllInstance.Waterbll.UpdateTexture(newtexturemodel.ID, oldtexturemodel.ID, water.ProjectName, water.SystemID);
                water.TextureID = newtexturemodel.ID;
            }

            // Searches the tree for the new material's node, then reloads the cache and opens that
            // node so the moved rows are shown.
            foreach (TreeNode treenode in treeview_texture.Nodes)
            {
                foreach (TreeNode child in treenode.Nodes)
                {
                    var texture = child.Tag as TextureModel;
                    if (texture.ID == newtexturemodel.ID)
                    {
                        allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
                        treeview_texture.CollapseAll();
                        treeview_texture.Nodes[texture.textureType].Expand();
                        treeview_texture_NodeMouseDoubleClick(
                            treeview_texture,
                            new TreeNodeMouseClickEventArgs(treeview_texture.Nodes[texture.textureType].Nodes[texture.name], MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the material with the given ID in the tree, the same way findTextureAction does.
        /// </summary>
        private void ToLocationAction(string textureID, string specificationname)
        {
            var texture = list_texture.FirstOrDefault(predicate => predicate.ID == textureID);
            treeview_texture.CollapseAll();
            treeview_texture.Nodes[texture.textureType].Expand();
            if (!(treeview_texture.Nodes[0].Nodes.Count > 0)) return;

            treeview_texture_NodeMouseDoubleClick(
                treeview_texture,
                new TreeNodeMouseClickEventArgs(treeview_texture.Nodes[texture.textureType].Nodes[texture.name], MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
        }

        #endregion


        #region 控件事件
        /// <summary>
        /// Refresh: deletes empty projects of the selected system, drops project names that no
        /// longer exist in the database, keeps the text that was typed, clears the red marker set
        /// by text changes and runs the caller's callback.
        /// </summary>
        private void btn_Frh_Click(object sender, EventArgs e)
        {
            //把空白工程删除
            BllInstance.Waterbll.DeleteProjectByWaterList((com_St_Ele.SelectedItem as SystemModel).ID);


            // Only projects of type "外墙保温" for this system count as existing; any other name is
            // removed from the combo box.
            var projectsInSystem = BllInstance.Projectbll.GetSetByType((com_St_Ele.SelectedItem as SystemModel).ID, "外墙保温");
            if (projectsInSystem != null)
            {
                var selecttext = com_Enam_Ele.Text;
                var list = new List<string>();

                // Names are collected first and removed afterwards, because the Items collection
                // cannot change while it is being enumerated.
                foreach (var name in com_Enam_Ele.Items)
                {
                    if (projectsInSystem.FirstOrDefault(predicate => predicate.name == name.ToString()) == null) list.Add(name.ToString());
                }

                foreach (var item in list)
                {
                    com_Enam_Ele.Items.Remove(item);
                }

                // Removing items can change the combo box text, so the earlier text is put back
                // and the focus returns to it.
                if (com_Enam_Ele.Text != selecttext)
                {
                    com_Enam_Ele.Text = selecttext;
                    com_Enam_Ele.Focus();
                }

                btn_Frh.BackColor = Color_Default;

                // Runs only when the project query returned a list; with a null result the list,
                // the marker and the callback are left as they were.
                action.Invoke();
            }

        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 外墙保温计算窗口_Load(object sender, EventArgs e)
        {

            // When StaticHelper.IsRelease is set the pin box starts checked, which through the
            // constructor's handler makes the window stay on top.
            if (StaticHelper.IsRelease) ck_fixed.Checked = true;

            // From here on IsThisPath treats this path as the window's own database file.
            instancePath = SqliteHelper.Instance.path;
            //默认选中第一条数据
            if (com_Enam_Ele.Items.Count > 0)
                com_Enam_Ele.SelectedIndex = 0;

            // Loads the cache for the first project of the selected system, so node icons and rows
            // can be filled right away.
            if (com_Enam_Ele.SelectedItem != null)
            {
                allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            }

            // The tree's context menu offers expand all, collapse all and going back to the
            // current material.
            MenuItem ex_all = new MenuItem("展开所有节点", ExpandAllMenuItemClick);
            MenuItem ex_all1 = new MenuItem("折叠所有节点", CollapseAllMenuItemClick);

            MenuItem ex_this = new MenuItem("转到当前选择材质", ToThisTextureMenuItemClick);

            ContextMenu TreeMenu = new ContextMenu();
            TreeMenu.MenuItems.Add(ex_all);
            TreeMenu.MenuItems.Add(ex_all1);
            TreeMenu.MenuItems.Add(ex_this);

            treeview_texture.ContextMenu = TreeMenu;

            AddTexture();

            txt_Multiple.LostFocus += new System.EventHandler(txt_Multiple_LostFocus);
            if (com_Enam_Ele.SelectedItem == null)
            {
                return;
            }
            // When the window was opened for a specific record, it goes straight to that record's
            // system, project and material.
            if (SelectedModel == null) return;
            ToLocationByViewModel();
        }

        /// <summary>
        /// When a row combo box gets a new selection, rewrites the matching item so it carries the
        /// row's number in brackets, then saves the row. Example: Tag 3 and text "(2)扣减窗" turn the
        /// item into "(3)扣减窗"; an item already in that form returns early without saving.
        /// </summary>
        private void 外墙保温计算窗口_SelectedValueChanged(object sender, EventArgs e)
        {
            var _this = sender as ComboBox;
            // Rows without a number in Tag are not rewritten or saved here.
            if (_this.Tag == null) return;

            for (int i = 0; i < _this.Items.Count; i++)
            {
                if (_this.Tag != null && _this.Items[i].ToString().Trim() == _this.Text)
                {

                    // Items with a bracket after their first character get the bracketed part
                    // replaced by the row number, and the loop moves on to the next item.
                    if (_this.Items[i].ToString().IndexOf("(") > 0)
                    {
                        var max = _this.Items[i].ToString();
                        //找到下标
                        var maxIndex = max.IndexOf(")");

                        if (maxIndex > 0)
                        {
                            _this.Items[i] = _this.Items[i].ToString().Replace(string.Format("({0})", _this.Items[i].ToString().Substring(_this.Items[i].ToString().IndexOf('(') + 1, _this.Items[i].ToString().IndexOf(')') - _this.Items[i].ToString().IndexOf('(') - 1)), string.Format("({0})", _this.Tag));
                            continue;
                        }
                    }

                    if (_this.Items[i].ToString() == _this.Text)
                    {
                        var lastend = _this.Text;
                        // Removes an existing "(n)" prefix, so only the position name is kept
                        // before the new number is put in front.
                        if (lastend.IndexOf(')') > -1) lastend = _this.Text.Substring(_this.Text.IndexOf(')') + 1, _this.Text.Length - _this.Text.IndexOf(')') - 1);

                        if (_this.Items[i].ToString() == string.Format("({0}){1}", _this.Tag, lastend)) return;

                        _this.Items[i] = string.Format("({0}){1}", _this.Tag, lastend);
                    }
                }
            }


            var innumber = (sender as ComboBox).Parent.Controls;

            // Controls[1] is the row's text box, so a new position name is saved together with the
            // row's formula.
            Save(innumber[1] as System.Windows.Forms.TextBox);


        }
        //相当于oncombobox选中改变
        private void com_St_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The project list is rebuilt from all projects whose SystemID matches the selected
            // system, sorted by orderID.
            com_Enam_Ele.Items.Clear();
            //获取去工程对应的系统类型
            com_Enam_Ele.Text = string.Empty;
            string systemid = (com_St_Ele.SelectedItem as SystemModel).ID;
            var prjAll = BllInstance.Projectbll.GetSet();
            if (prjAll == null || prjAll.Count == 0) return;

            var curSystemPrjName = prjAll.Where(predicate => predicate.SystemID == systemid);
            if (curSystemPrjName == null) return;

            foreach (var prjname in curSystemPrjName.OrderBy(predicate => predicate.orderID))
            {
                com_Enam_Ele.Items.Add(prjname.name);
            }

            // Selecting the first name raises the project change handler; when the system has no
            // projects that handler is called directly so it still runs once.
            if (com_Enam_Ele.Items.Count > 0)
            {
                com_Enam_Ele.SelectedIndex = 0;
            }
            else com_Enam_Ele_SelectedIndexChanged(com_Enam_Ele, null);


        }

        /// <summary>
        /// When a row loses focus, the buffered digits are sent to the drawing first, so their
        /// result is already in the text box Tag when Save serializes it.
        /// </summary>
        private void ComboBoxOrTextBox_LostFocus(object sender, EventArgs e)
        {
            tempTx = sender as TextBox;
            Add_BlockToCenter(tempTx);

            var status = Save(sender);
            return;
        }

        /// <summary>
        /// Keeps the "(n)" prefix of a row's position text in step with the row number in the combo
        /// box Tag, and advances or steps back positionIndex. Any change turns the refresh button
        /// red to show that the list needs refreshing.
        /// </summary>
        private void ComboBoxOrTextBox_TextChanged(object sender, EventArgs e)
        {

            //1、如果滚轮修改了，textbox的内容里面引用了序号，则scrool为true,同时sender为combobox
            //2、如果combobox修改了内容，textbox的内容里面引用了序号，则scrool为true。

            if (isWheel)
            {
                if (sender is ComboBox)
                {
                    (sender as ComboBox).Text = oldspecification;
                    return;
                }
            }

            TextBox txt = null;
            ComboBox cmb = null;

            // The handler serves both controls of a row: Controls[0] of the panel is the combo box
            // and Controls[1] the text box.
            if (sender is System.Windows.Forms.TextBox)
            {
                txt = sender as System.Windows.Forms.TextBox;
                cmb = (txt.Parent as Panel).Controls[0] as System.Windows.Forms.ComboBox;
            }
            else
            {
                cmb = sender as ComboBox;
                txt = (cmb.Parent as Panel).Controls[1] as TextBox;
            }


            // A row without a number takes the current positionIndex, so every later branch sees a
            // number.
            if (cmb.Tag == null || string.IsNullOrEmpty(cmb.Tag.ToString())) cmb.Tag = positionIndex;

            // An empty formula removes "(n)" from the position text. When the row held the last
            // number handed out, that number is freed: with positionIndex 5 and a row numbered 4,
            // positionIndex goes back to 4.
            if (txt.TextLength == 0)
            {
                if (cmb.Text.Length == 0 || cmb.Tag == null) return;
                SetValue(cmb, cmb.Text.Replace("(" + cmb.Tag.ToString() + ")", string.Empty));
                if ((positionIndex - 1).ToString() == cmb.Tag.ToString()) positionIndex--;
            }
            else if (cmb.Tag == null && (cmb.Text.IndexOf("(" + positionIndex + ")") < 0))
            {
                cmb.Text = "(" + positionIndex + ")" + cmb.Text;
                cmb.Tag = positionIndex;
                positionIndex++;
            }
            else if (cmb.Tag != null && cmb.Text.IndexOf("(" + cmb.Tag.ToString() + ")") < 0)
            {
                // A row with a number but without its "(n)" in the text gets a prefix: any "("
                // means everything up to the first ")" is replaced, for example row 3 with
                // "(7)窗侧边" becomes "(3)窗侧边"; text without a bracket gets the prefix added, "窗侧边"
                // becomes "(3)窗侧边".
                var lastindex = (cmb.Text.IndexOf('('));
                var maxindex = (-1);
                if (lastindex > maxindex)
                {
                    cmb.Text = string.Format("({0}){1}", cmb.Tag, cmb.Text.Substring(cmb.Text.IndexOf(')') + 1, cmb.Text.Length - cmb.Text.IndexOf(')') - 1));
                }
                else
                {
                    // After adding the prefix the caret goes to the end, so typing continues after
                    // the name.
                    cmb.Text = "(" + cmb.Tag.ToString() + ")" + cmb.Text;
                    cmb.SelectionStart = cmb.Text.Length;
                }

                // Only a text that is one of the items is selected, as Windows does; Mono would clear a
                // text that is not.
                if (cmb.Items.Contains(cmb.Text)) cmb.SelectedItem = cmb.Text;


            }

            // Once a row holds the current number, the counter moves on, so the next row gets a
            // new one; for example a row that took 5 moves positionIndex to 6.
            if (cmb.Tag != null && !string.IsNullOrEmpty(cmb.Tag.ToString()) && positionIndex == (int)cmb.Tag) positionIndex++;
            btn_Frh.BackColor = Color.Red;



        } // 文本框改变；


        /// <summary>
        /// Keys in a row text box: digits (top row without Shift, or number pad) and decimal points
        /// are buffered, Backspace drops the last buffered character, and any other key sends the
        /// buffer to the drawing and then runs the function-key actions.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Key values 48 to 57 are the top-row digits and 96 to 105 the number-pad digits;
            // subtracting 48 or 96 gives the digit, for example 53 gives "5".
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift)
                    keydownlist.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                keydownlist.Add((e.KeyValue - 96).ToString());
            else if (e.KeyValue == 110 || e.KeyValue == 190)
                keydownlist.Add(".");
            else if (e.KeyValue == 8)
            {
                // Backspace removes only the last buffered character; an empty buffer stays empty.
                if (keydownlist != null)
                    if (keydownlist.Count > 0) keydownlist.RemoveRange(keydownlist.Count - 1, 1);
            }
            else
            {
                // Flushing happens before the function keys run, so typed digits are placed in the
                // drawing before a measurement starts.
                Add_BlockToCenter(sender as TextBox);
                {//当前选中需要查询到的数量,并相加到文本框的末尾.
                    if (e.KeyCode == Keys.F1)
                    {
                        // F1 measures a length and adds it to the formula with "+", F3 with "*",
                        // F4 with "/".
                        MesureLength(sender as System.Windows.Forms.TextBox, "+");
                    }
                    else if (e.KeyCode == Keys.F2)
                    {
                        //点个数
                        if (lastSelectedNode == null) return;
                        this.Hide();
                        // F2 counts clicked items. The window is hidden while the user picks in
                        // the drawing and then shown and brought to the front again whether the
                        // pick succeeded or not.
                        CADLocation.DBResult res = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text, null, 1);
                        if (res.state == DBResultState.Success)
                        {
                            var senderBox = sender as System.Windows.Forms.TextBox;
                            if (senderBox.Text.Length > 0)
                                senderBox.Text = senderBox.Text + "+" + res.Result;
                            else
                                senderBox.Text = res.Result;
                            // The Tag dictionary groups drawing results by how they were taken;
                            // the "统计个数" list gets a new entry for every successful count, and the
                            // list is created the first time it is needed.
                            Dictionary<string, List<DBResult>> valuePairs = null;
                            if (senderBox.Tag == null)
                            {
                                valuePairs = new Dictionary<string, List<DBResult>>();
                            }
                            else
                            {
                                valuePairs = senderBox.Tag as Dictionary<string, List<DBResult>>;
                            }
                            if (!valuePairs.ContainsKey("统计个数"))
                                valuePairs.Add("统计个数", new List<DBResult>());

                            valuePairs["统计个数"].Add(res);
                            senderBox.Tag = valuePairs;
                            senderBox.SelectionStart = senderBox.Text.Length;
                        }

                        base.Show();
                        SetForegroundWindow(this.Handle);
                    }
                    else if (e.KeyCode == Keys.F3)
                    {
                        MesureLength(sender as System.Windows.Forms.TextBox, "*");
                    }
                    else if (e.KeyCode == Keys.F4)
                    {
                        MesureLength(sender as System.Windows.Forms.TextBox, "/");
                    }
                    else if (e.KeyCode == Keys.F5)
                    {
                        if (lastSelectedNode == null) return;
                        // F5 counts like F2, but only when a material is selected, and a result of
                        // "0" is not written into an empty box.
                        this.Hide();
                        CADLocation.DBResult res = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text, null, 1);
                        if (res.state == DBResultState.Success)
                        {
                            var senderBox = sender as System.Windows.Forms.TextBox;
                            if (senderBox.Text.Length > 0)
                                senderBox.Text = senderBox.Text + "+" + res.Result;
                            else if (res.Result != "0")
                                senderBox.Text = res.Result;

                            Dictionary<string, List<DBResult>> valuePairs = null;
                            if (senderBox.Tag == null)
                            {
                                valuePairs = new Dictionary<string, List<DBResult>>();
                            }
                            else
                            {
                                valuePairs = senderBox.Tag as Dictionary<string, List<DBResult>>;
                            }
                            if (!valuePairs.ContainsKey("统计个数"))
                                valuePairs.Add("统计个数", new List<DBResult>());

                            valuePairs["统计个数"].Add(res);
                            senderBox.Tag = valuePairs;
                            senderBox.SelectionStart = senderBox.Text.Length;
                        }

                        base.Show();
                        SetForegroundWindow(this.Handle);

                    }
                    else if (e.KeyCode == Keys.F6)
                    {

                        // F6 opens the toolbox through the same button the user would click.
                        bt_tools.PerformClick();
                    }
                }
            }

        }//按键监控
        /// <summary>
        /// Adds a measured length to a formula box with the given operator; for example text "3.2",
        /// operator "*" and result "1.5" give "3.2*1.5". An empty box takes the result alone.
        /// Nothing happens without a selected material.
        /// </summary>
        private void MesureLength(System.Windows.Forms.TextBox textbox, string symbol)
        {
            if (lastSelectedNode != null)
            {
                this.Hide();
                CADLocation.DBResult res = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, lastSelectedNode.Text, null);
                if (res.state == DBResultState.Success)
                {
                    if (textbox.Text.Length > 0)
                        textbox.Text = textbox.Text + symbol + res.Result;
                    else
                        textbox.Text = res.Result;


                    Dictionary<string, List<DBResult>> valuePairs = null;
                    if (textbox.Tag == null)
                    {
                        valuePairs = new Dictionary<string, List<DBResult>>();
                    }
                    else
                    {
                        valuePairs = textbox.Tag as Dictionary<string, List<DBResult>>;
                    }
                    // Every successful measurement is also kept under "量取长度", so the details
                    // window can show where each length came from.
                    if (!valuePairs.ContainsKey("量取长度"))
                        valuePairs.Add("量取长度", new List<DBResult>());

                    valuePairs["量取长度"].Add(res);
                    textbox.Tag = valuePairs;
                    textbox.SelectionStart = textbox.Text.Length;
                }
                // The window comes back even when the measurement failed or was cancelled.
                base.Show();
                SetForegroundWindow(this.Handle);
            }
        }
        /// <summary>
        /// Sends the typed number to the drawing as a block through func_AddBlockToCenter and
        /// records the result under "手動输入" in the text box Tag. The call gets the project name, the
        /// material name (empty without a selection), a fixed layer name and the position kept in
        /// step.
        /// </summary>
        private void Add_BlockToCenter(System.Windows.Forms.TextBox textbox)
        {
            // An empty buffer means nothing was typed since the last flush, so no block is placed.
            if (keydownlist == null || !(keydownlist.Count > 0)) return;
            var val = string.Join("", keydownlist);
            // The buffer is cleared before the drawing call, so a failed placement is not sent
            // again with the next key.
            keydownlist.Clear();
            CADLocation.DBResult res = DBFunction.func_AddBlockToCenter(com_Enam_Ele.Text, lastSelectedNode == null ? "" : lastSelectedNode.Text, null, val,"CCZA界面输入专用图层",this.step);
            if (res == null || res.state != DBResultState.Success)
                return;

            // A null text box, for example when a combo box lost focus, still places the block but
            // records no result.
            if (textbox != null)
            {
                Dictionary<string, List<DBResult>> valuePairs = null;
                if (textbox.Tag == null)
                {
                    valuePairs = new Dictionary<string, List<DBResult>>();
                }
                else
                {
                    valuePairs = textbox.Tag as Dictionary<string, List<DBResult>>;
                }
                if (!valuePairs.ContainsKey("手动输入"))
                    valuePairs.Add("手动输入", new List<DBResult>());

                valuePairs["手动输入"].Add(res);
                textbox.Tag = valuePairs;
            }
        }

        /// <summary>
        /// Double-clicking a row text box opens a multi-line editor three times its height over the
        /// row, holding the same text, ReadOnly state and Tag object. When the Tag already holds a
        /// dictionary, results added in the editor go into that same dictionary.
        /// </summary>
        private void 外墙保温计算窗口_DoubleClick(object sender, EventArgs e)
        {
            //赋值全局textbox
            selectText = sender as System.Windows.Forms.TextBox;


            System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();
            txt.Tag = selectText.Tag;
            txt.ReadOnly = selectText.ReadOnly;
            txt.Multiline = true;
            txt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txt.Font = new Font("宋体", 9);
            txt.BorderStyle = BorderStyle.FixedSingle;
            txt.MinimumSize = new System.Drawing.Size(50, 50);
            txt.Size = new System.Drawing.Size(selectText.Width, selectText.Height * 3);
            txt.LostFocus += new System.EventHandler(this.txt_LostFocus);
            txt.KeyDown += txt_KeyDown;
            this.panel4.Controls.Add(txt);

            // The editor uses the text box's X and the row panel's Y, because it is added to
            // panel4, which is also the row's parent.
            txt.Location = new System.Drawing.Point(selectText.Location.X, selectText.Parent.Location.Y);
            txt.BringToFront();
            txt.Focus();
            txt.Text = selectText.Text;
            txt.SelectionStart = txt.Text.Length;
        }

        /// <summary>
        /// Keys in the enlarged editor: the same digit buffer as the rows, F1 to measure, F2 to
        /// count, F3 to recognize blocks, and Enter to close through txt_LostFocus. During each
        /// drawing pick the LostFocus handler is detached, so hiding the window does not close the
        /// editor halfway.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {

            // Keys are ignored when no row is linked to the editor.
            if (selectText == null) return;
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift)
                    keydownlist.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                keydownlist.Add((e.KeyValue - 96).ToString());
            else if (e.KeyValue == 110 || e.KeyValue == 190)
                keydownlist.Add(".");
            else if (e.KeyValue == 8)
            {
                if (keydownlist != null)
                    if (keydownlist.Count > 0)
                    {
                        keydownlist.RemoveRange(keydownlist.Count - 1, 1);
                    }
            }
            else
            {
                // The buffer is flushed into this editor's Tag before the function-key actions
                // below run.
                Add_BlockToCenter(sender as System.Windows.Forms.TextBox);
            }

            // The LostFocus handler is detached for the measurement and attached again afterwards
            // whether a material was selected or not.
            if (e.KeyCode == Keys.F1)
            {
                (sender as System.Windows.Forms.TextBox).LostFocus -= new System.EventHandler(this.txt_LostFocus);
                if (lastSelectedNode != null)
                {
                    this.Hide();
                    CADLocation.DBResult res = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, lastSelectedNode.Text, null);
                    if (res.state == DBResultState.Success)
                    {
                        var senderBox = sender as System.Windows.Forms.TextBox;
                        if (senderBox.Text.Length > 0)
                            senderBox.Text = senderBox.Text + "+" + res.Result;
                        else
                            senderBox.Text = res.Result;

                        Dictionary<string, List<DBResult>> valuePairs = null;
                        if (senderBox.Tag == null)
                        {
                            valuePairs = new Dictionary<string, List<DBResult>>();
                        }
                        else
                        {
                            valuePairs = senderBox.Tag as Dictionary<string, List<DBResult>>;
                        }
                        if (!valuePairs.ContainsKey("量取长度"))
                            valuePairs.Add("量取长度", new List<DBResult>());

                        valuePairs["量取长度"].Add(res);
                        senderBox.Tag = valuePairs;
                        senderBox.SelectionStart = senderBox.Text.Length;
                    }
                    base.Show();
                    SetForegroundWindow(this.Handle);
                }
                (sender as System.Windows.Forms.TextBox).LostFocus += new System.EventHandler(this.txt_LostFocus);
            }
            else if (e.KeyCode == Keys.F2)
            {
                (sender as System.Windows.Forms.TextBox).LostFocus -= new System.EventHandler(this.txt_LostFocus);
                if (lastSelectedNode != null)//点个数
                {
                    this.Hide();
                    CADLocation.DBResult res = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text, null, 1);
                    if (res.state == DBResultState.Success)
                    {
                        var senderBox = sender as System.Windows.Forms.TextBox;
                        if (senderBox.Text.Length > 0)
                            senderBox.Text = senderBox.Text + "+" + res.Result;
                        else
                            senderBox.Text = res.Result;
                        Dictionary<string, List<DBResult>> valuePairs = null;
                        if (senderBox.Tag == null)
                        {
                            valuePairs = new Dictionary<string, List<DBResult>>();
                        }
                        else
                        {
                            valuePairs = senderBox.Tag as Dictionary<string, List<DBResult>>;
                        }
                        if (!valuePairs.ContainsKey("统计个数"))
                            valuePairs.Add("统计个数", new List<DBResult>());

                        valuePairs["统计个数"].Add(res);
                        senderBox.Tag = valuePairs;
                        senderBox.SelectionStart = senderBox.Text.Length;
                    }
                    base.Show();
                    SetForegroundWindow(this.Handle);
                }
                (sender as System.Windows.Forms.TextBox).LostFocus += new System.EventHandler(this.txt_LostFocus);
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // Enter commits through the same handler as losing the focus and stops here.
                txt_LostFocus(sender, null);
                return;
            }
            else if (e.KeyCode == Keys.F3)
            {
                (sender as System.Windows.Forms.TextBox).LostFocus -= new System.EventHandler(this.txt_LostFocus);
                // F3 adds the result of DBFunction.func_RecognizeBlock with "+" and records it under "图块识别"; this
                // path does not hide the window, it only takes the focus back afterwards.
                CADLocation.DBResult res = DBFunction.func_RecognizeBlock();
                if (res.state == DBResultState.Success)
                {
                    var senderBox = sender as System.Windows.Forms.TextBox;
                    if (senderBox.Text.Length > 0)
                        senderBox.Text = senderBox.Text + "+" + res.Result;
                    else
                        senderBox.Text = res.Result;

                    Dictionary<string, List<DBResult>> valuePairs = null;
                    if (senderBox.Tag == null)
                    {
                        valuePairs = new Dictionary<string, List<DBResult>>();
                    }
                    else
                    {
                        valuePairs = senderBox.Tag as Dictionary<string, List<DBResult>>;
                    }
                    if (!valuePairs.ContainsKey("图块识别"))
                        valuePairs.Add("图块识别", new List<DBResult>());

                    valuePairs["图块识别"].Add(res);
                    senderBox.Tag = valuePairs;
                    senderBox.SelectionStart = senderBox.Text.Length;
                }
                this.Focus();
                SetForegroundWindow(this.Handle);
                (sender as System.Windows.Forms.TextBox).LostFocus += new System.EventHandler(this.txt_LostFocus);
            }
        }

        /// <summary>
        /// 数据规格发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void num_Scale_ValueChanged(object sender, EventArgs e)
        {
            // Any change of the scale saves the project's multiplier again.
            UpdateMultiple();
        }

        /// <summary>
        /// Opens the copy and delete window for the current system and project, or focuses the open
        /// one when it has not been disposed. CopyAction runs when that window reports a copy.
        /// </summary>
        private void btn_Cop_Del_Click(object sender, EventArgs e)
        {

            var ownedForms = OwnedForms;
            foreach (var item in ownedForms)
            {
                if (item.Name == "增删改_Water")
                {
                    if (!item.IsDisposed)
                    {
                        item.Focus();
                        return;
                    }
                }
            }
            // The owner is set so that the OwnedForms check finds this window the next time.
            增删改_Water frm = new 增删改_Water((com_St_Ele.SelectedItem as SystemModel).ID, this.com_Enam_Ele.Text);
            frm.action = CopyAction;
            frm.Owner = this;
            frm.Show();

        }

        /// <summary>
        /// Enter removes the rich text box from panel6 and so closes it.
        /// </summary>
        private void richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var keycode = e.KeyCode;
            switch (keycode)
            {
                case Keys.Enter:
                    panel6.Controls.Remove(sender as System.Windows.Forms.RichTextBox);
                    break;
                case Keys.F4:
                    break;
                default:
                    break;
            }
        }

        private void richTextBox_LostFocus(object sender, EventArgs e)
        {
        }

        private void com_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateMultiple();
        }

        /// <summary>
        /// Focuses an owned Frm_FindTexture when there is one; otherwise opens a new one with the
        /// loaded material list and findTextureAction as its callback.
        /// </summary>
        private void bt_FindTexture_Click(object sender, EventArgs e)
        {
            Form[] forms = this.OwnedForms;
            for (int i = 0; i < forms.Length; i++)
            {
                if (forms[i] is Frm_FindTexture)
                {
                    forms[i].Focus();
                    return;
                }
            }
            {
                Frm_FindTexture frm = new Frm_FindTexture(list_texture);
                frm.action = findTextureAction;
                frm.Owner = this;
                frm.Show();
            }
        }

        /// <summary>
        /// Only one toolbox is used per window. An owned toolbox of another form type is only
        /// brought to the front with a message asking to close it; one of this type is focused;
        /// otherwise a new one is opened for "外墙保温" and this database file.
        /// </summary>
        private void bt_tools_Click(object sender, EventArgs e)
        {
            var fi = new FileInfo(SqliteHelper.Instance.path);

            foreach (var item in OwnedForms)
            {
                if (item is 工具箱)
                {
                    if ((item as 工具箱).frmname != "外墙保温")
                    {
                        var dialogResult = NoticeBox.ShowBox(string.Format("当前工具箱属于“{0}”，请关闭后重新打开!", (item as 工具箱).frmname));
                        item.BringToFront();
                        item.Focus();
                        return;
                    }
                    item.BringToFront();
                    item.Focus();
                    return;
                }


            }
            var frm = new 工具箱("外墙保温", Path.GetFileNameWithoutExtension(fi.Name));
            frm.action = new Action<string, List<DBResult>>(toolsAction);
            frm.Owner = this;
            frm.Show();
        }

        /// <summary>
        /// F4 in the project box hides the window, lets the user pick text in the drawing and uses
        /// the first trimmed result as the project name, with the caret at its end.
        /// </summary>
        private void com_Enam_Ele_KeyDown(object sender, KeyEventArgs e)
        {
            var keycode = e.KeyCode;
            switch (keycode)
            {
                case Keys.F4:
                    e.Handled = true;
                    List<string> list = new List<string>();
                    this.Hide();
                    // The window comes back right after the pick, before the result is checked.
                    DBFunction.func_GetText(this, DBSortMode.FilterAndSort, out list, true);
                    base.Show();
                    if (list != null && list.Count > 0)
                    {
                        (sender as System.Windows.Forms.ComboBox).Text = list[0].Trim();
                        (sender as System.Windows.Forms.ComboBox).SelectionStart = list[0].Length;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the drawing results kept in the last focused text box in the 详细数据 window, reusing
        /// an open window by name and updating it with the same argument array. Nothing happens
        /// when that box has no results.
        /// </summary>
        private void btn_Location_Click(object sender, EventArgs e)
        {
            TextBox box = tempTx;
            if (tempTx != null)
            {
                Dictionary<string, List<CADLocation.DBResult>> dic = null;
                bool flag = tempTx.Tag != null ? true : false;
                if (flag)
                {
                    dic = tempTx.Tag as Dictionary<string, List<CADLocation.DBResult>>;
                    if (dic != null)
                    {
                        foreach (Form item in this.OwnedForms)
                        {
                            if (item.Name == "详细数据")
                            {
                                详细数据 data = item as 详细数据;
                                data.update(new object[] { 1, 1, dic });
                                item.Focus();
                                return;
                            }
                        }
                        详细数据 frm = new 详细数据(new object[] { 1, 1, dic });
                        frm.Owner = this;
                        frm.Show();
                    }
                }

            }
        }

        /// <summary>
        /// Adds an empty row with a new GUID.
        /// </summary>
        private void pic_AddRow_Click(object sender, EventArgs e)
        {
            AddPanel();
        }

        /// <summary>
        /// Searches the drawing for text similar to the project name. Results open in a new search
        /// window with the same TopMost setting; an owned search window that is already open is
        /// closed first, so only one shows results.
        /// </summary>
        private void btn_Loc_Click(object sender, EventArgs e)
        {
            List<AcadEntity> list = DBFunction.func_FindText(com_Enam_Ele.Text, DBMatchMode.ModeLike);

            if (list.Count == 0) //当没有查询到结果时提示
            {
                var dialogResult = NoticeBox.ShowBox("没有查询到结果！");
            }
            else
            {
                Form[] forms = this.OwnedForms;
                for (var i = 0; i < forms.Length; i++)
                {
                    Form frm = forms[i];

                    if (frm is Frm_SearchToCAD)
                    {
                        (frm as Frm_SearchToCAD).Close();
                        break;
                    }
                }
                Frm_SearchToCAD frm_SearchToCAD = new Frm_SearchToCAD(list);
                frm_SearchToCAD.TopMost = this.TopMost;
                frm_SearchToCAD.Owner = this;
                frm_SearchToCAD.Show();
            }
        }

        /// <summary>
        /// The button only shows a not-implemented message.
        /// </summary>
        private void bt_Commonposition_Click(object sender, EventArgs e)
        {
            NotImplementedException exception = new NotImplementedException("该功能尚未实现。");
            
            var dialogResult = NoticeBox.ShowBox(exception.Message);
        }

        /// <summary>
        /// COM message filter answer for incoming calls: 0 is SERVERCALL_ISHANDLED, so every
        /// incoming call is accepted.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        /// <summary>
        /// While an outgoing COM call waits, PENDINGMSG_WAITNOPROCESS keeps waiting without
        /// dispatching the pending message.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            const int PENDINGMSG_WAITNOPROCESS = 1;
            return PENDINGMSG_WAITNOPROCESS;
        }

        /// <summary>
        /// 文本框文本改变修正为正整数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Scale_TextChanged(object sender, EventArgs e)
        {
            // Keeps the multiplier a positive whole number: an empty box becomes 1, otherwise only
            // digit runs that do not start with 0 are kept and joined.
            if (string.IsNullOrEmpty(txt_Multiple.Text.Trim()))
            {
                txt_Multiple.Text = 1.ToString();
            }
            else
            {
                // The matches are joined: "2.5" gives "25", "10a3" gives "103", and "0" gives no
                // match and so becomes 1.
                Regex rx = new Regex("[1-9][0-9]+|[1-9]+");
                StringBuilder sb = new StringBuilder();
                foreach (Match item in rx.Matches(txt_Multiple.Text))
                {

                    sb.Append(item.Value);

                }
                if (string.IsNullOrEmpty(sb.ToString().Trim()))
                {
                    txt_Multiple.Text = 1.ToString();
                }
                else
                {
                    //2、调用int.TryParse方法，将string转换为int型。
                   
                    int num = -1;
                    // A number too large for int fails to parse and the box falls back to 1.
                    if (int.TryParse(sb.ToString().Trim(), out num))
                    {
                        //3、根据返回的bool值判断对业务进行下一步操作。

                        bool flag = num < 1;
                        // Writing the cleaned text raises this handler again; the second pass
                        // finds nothing to change, so the rewrites come to an end.
                        if (flag) txt_Multiple.Text = 1.ToString();
                        else if (txt_Multiple.Text.Trim() != sb.ToString().Trim()) txt_Multiple.Text = sb.ToString().Trim();
                    }
                    else
                    {
                        txt_Multiple.Text = 1.ToString();

                    }
                }
            }


            // Every pass saves the project with the current multiplier.
            UpdateMultiple();
        }

        /// <summary>
        /// F1, F2 and F6 in the multiplier box run the matching menu items, so the keys and the
        /// menu share one implementation.
        /// </summary>
        private void txt_Multiple_KeyDown(object sender, KeyEventArgs e)
        {

            switch (e.KeyCode)
            {
                case Keys.F1:
                    倍数量长度F1ToolStripMenuItem.PerformClick();
                    break;
                case Keys.F2:
                    倍数点个数F2ToolStripMenuItem.PerformClick();
                    break;
                case Keys.F6:
                    倍数工具箱F6ToolStripMenuItem.PerformClick();
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Double-clicking the multiplier opens an editor twice as wide and three times as tall at
        /// the same place, with the same text and Tag.
        /// </summary>
        private void txt_Multiple_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TextBox txt = new TextBox();
            txt.Tag = txt_Multiple.Tag;
            txt.Multiline = true;
            txt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txt.Font = new Font("宋体", 9);
            txt.BorderStyle = BorderStyle.FixedSingle;
            txt.MinimumSize = new System.Drawing.Size(50, 50);
            txt.Size = new System.Drawing.Size(txt_Multiple.Width * 2, txt_Multiple.Height * 3);
            txt.LostFocus += new System.EventHandler(this.txt_BigMultiple_LostFocus);
            txt.KeyDown += txt_BigMultiple_KeyDown;
            this.pnl_Ele.Controls.Add(txt);

            txt.Location = txt_Multiple.Location;
            txt.BringToFront();
            txt.Focus();
            txt.Text = txt_Multiple.Text;
            txt.SelectionStart = txt.Text.Length;
        }

        /// <summary>
        /// The value is only taken back while the window is visible: during a drawing pick the
        /// window is hidden and the editor stays open.
        /// </summary>
        private void txt_BigMultiple_LostFocus(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                txt_Multiple.Text = (sender as System.Windows.Forms.TextBox).Text;
                txt_Multiple.Tag = (sender as System.Windows.Forms.TextBox).Tag;
                // After copying the text and results back, StaticHelper.AddManualInputMarkers is called with the
                // multiplier box and the current system, project and position, then the editor is
                // removed.
                StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", this.com_St_Ele.Text, this.com_Enam_Ele.Text, "倍数", null, this.step);
                pnl_Ele.Controls.Remove(sender as System.Windows.Forms.TextBox);
            }
        }

        /// <summary>
        /// F1 and F2 in the multiplier editor measure or count in the drawing and append the result
        /// with "+". Here the system and project names are passed to the drawing functions, and
        /// LostFocus is detached while the window is hidden.
        /// </summary>
        private void txt_BigMultiple_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    (sender as System.Windows.Forms.TextBox).LostFocus -= new System.EventHandler(this.txt_BigMultiple_LostFocus);
                    this.Hide();
                    CADLocation.DBResult res = DBFunction.func_MesureLength(this, com_St_Ele.Text, com_Enam_Ele.Text, null);
                    if (res.state == DBResultState.Success)
                    {
                        var senderBox = sender as System.Windows.Forms.TextBox;
                        if (senderBox.Text.Length > 0)
                            senderBox.Text = senderBox.Text + "+" + res.Result;
                        else
                            senderBox.Text = res.Result;

                        Dictionary<string, List<DBResult>> valuePairs = null;
                        if (senderBox.Tag == null)
                        {
                            valuePairs = new Dictionary<string, List<DBResult>>();
                        }
                        else
                        {
                            valuePairs = senderBox.Tag as Dictionary<string, List<DBResult>>;
                        }
                        if (!valuePairs.ContainsKey("量取长度"))
                            valuePairs.Add("量取长度", new List<DBResult>());

                        valuePairs["量取长度"].Add(res);
                        senderBox.Tag = valuePairs;
                        senderBox.SelectionStart = senderBox.Text.Length;
                    }
                    base.Show();
                    (sender as System.Windows.Forms.TextBox).LostFocus += new System.EventHandler(this.txt_BigMultiple_LostFocus);
                    SetForegroundWindow(this.Handle);
                    break;
                // F2 reuses res declared in the F1 branch, because both cases share the same
                // switch scope.
                case Keys.F2:
                    (sender as System.Windows.Forms.TextBox).LostFocus -= new System.EventHandler(this.txt_BigMultiple_LostFocus);
                    this.Hide();
                    //点个数
                    res = DBFunction.func_Click(this, com_St_Ele.Text, com_Enam_Ele.Text, "倍数", 1);
                    if (res.state == DBResultState.Success)
                    {
                        var senderBox = sender as System.Windows.Forms.TextBox;
                        if (senderBox.Text.Length > 0)
                            senderBox.Text = senderBox.Text + "+" + res.Result;
                        else
                            senderBox.Text = res.Result;

                        Dictionary<string, List<DBResult>> valuePairs = null;
                        if (senderBox.Tag == null)
                        {
                            valuePairs = new Dictionary<string, List<DBResult>>();
                        }
                        else
                        {
                            valuePairs = senderBox.Tag as Dictionary<string, List<DBResult>>;
                        }
                        if (!valuePairs.ContainsKey("统计个数"))
                            valuePairs.Add("统计个数", new List<DBResult>());

                        valuePairs["统计个数"].Add(res);
                        senderBox.Tag = valuePairs;
                        senderBox.SelectionStart = senderBox.Text.Length;
                    }
                    base.Show();
                    (sender as System.Windows.Forms.TextBox).LostFocus += new System.EventHandler(this.txt_BigMultiple_LostFocus);
                    SetForegroundWindow(this.Handle);
                    break;
                default:
                    break;
            }

        }


        /// <summary>
        /// Wndows 窗口置顶API
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// 获取当前桌面活动窗体的句柄
        /// </summary>
        /// <returns></returns>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        #region COM组件消息过滤器
        /// <summary>
        /// Windows call that installs the COM message filter for the current thread and returns the
        /// filter that was registered before; the constructor uses it.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(
        IMessageFilter lpMessageFilter,
        out IMessageFilter lplpMessageFilter);

        #endregion

        #endregion

        private void 外墙保温计算窗口_Activated(object sender, EventArgs e)
        {
            BasicCADFunc.SetForm(this);
        }


        /// <summary>
        /// Moves to the record in SelectedModel: selects its system and project by name, then opens
        /// the material node with the same ID through the double-click path. Only systems of type
        /// "外墙保温" are handled.
        /// </summary>
        private void ToLocationByViewModel()
        {
            if (SelectedModel == null) return;
            var systemModelcurrent = BllInstance.Systembll.GetModel(SelectedModel.SystemID);
            // Selecting the system refills the project list, so the project is searched only after
            // that.
            if (SelectedModel != null && systemModelcurrent.systemtype == "外墙保温")
            {
                //工程：默认选中
                for (int i = 0; i < com_St_Ele.Items.Count; i++)
                {
                    if (SelectedModel.SystemName.Trim() == (com_St_Ele.Items[i] as SystemModel).name)
                    {
                        com_St_Ele.SelectedIndex = i;
                        break;
                    }
                }
                //工程名称：默认选中
                for (int i = 0; i < com_Enam_Ele.Items.Count; i++)
                {
                    if (SelectedModel.ProjectName.Trim() == com_Enam_Ele.Items[i].ToString().Trim())
                    {
                        com_Enam_Ele.SelectedIndex = i;
                        break;
                    }
                }
                treeview_texture.CollapseAll();
                foreach (TreeNode nd in treeview_texture.Nodes)
                {
                    foreach (TreeNode child in nd.Nodes)
                    {
                        if ((child.Tag as TextureModel).ID.Trim() == SelectedModel.TextureID.Trim())
                        {
                            nd.ExpandAll();
                            treeview_texture_NodeMouseDoubleClick(
                                treeview_texture,
                                new TreeNodeMouseClickEventArgs(child, MouseButtons.Left, 2, 0, 0));
                            // break leaves only the inner loop, so the remaining type nodes are
                            // still scanned.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current project with its multiplier text, its results and the unit "倍". The
        /// new ProjectModel also becomes the projectModel field, whose name Save uses for new
        /// records, so Save calls this method first.
        /// </summary>
        private void UpdateMultiple()
        {
            if (IsThisPath(true))
            {
                // Each call builds the model with a new GUID; Save(projectModel, false) gets it
                // together with the system ID and the type "外墙保温".
                projectModel = new ProjectModel(
                    Guid.NewGuid().ToString(),
                    com_Enam_Ele.Text.Trim(),
                    null,
                    (com_St_Ele.SelectedItem as SystemModel).ID,
                    "外墙保温",
                    "倍",
                    txt_Multiple.Text,
                    txt_Multiple.Tag);
                // A blank project name is not saved.
                if (!string.IsNullOrEmpty(projectModel.name.Trim())) BllInstance.Projectbll.Save(projectModel,false);
            }


        }

        /// <summary>
        /// Returns false and clears the project name when any open FormParent points at a database
        /// file other than instancePath. Otherwise it points the shared SqliteHelper at this
        /// window's file, so the writes that follow land there. The flag only decides whether the
        /// reason appears in the status bar.
        /// </summary>
        private bool IsThisPath(bool flag = true)
        {
            SetStripStatus(null, null);

            // instancePath is filled the first time it is needed, when this runs before the Load
            // handler.
            if (instancePath == null) { instancePath = SqliteHelper.Instance.path; };

            foreach (var _frm in Application.OpenForms)
            {
                if (_frm is FormParent && instancePath != ((_frm as FormParent).GetThisPath()))
                {
                    if (flag) SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", Color.Red);
                    com_Enam_Ele.Text = string.Empty;
                    com_Enam_Ele.Focus();
                    return false;
                }
            }


            if (SqliteHelper.Instance.path != instancePath)
            {
                SqliteHelper.Instance.path = instancePath;
            }

            return true;
        }

        /// <summary>
        /// Loads the state for the project typed or chosen: the next position number, the
        /// multiplier with its results, the cache and the node icons. Returns false for a changed
        /// database file or the reserved name "涂料抹灰面积", and clears the project name in both cases.
        /// </summary>
        private bool ChangeButton(bool flag = true)
        {
            if (!IsThisPath(true))
            {
                projectModel = BllInstance.Projectbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text.Trim()).FirstOrDefault();
                com_Enam_Ele.Text = string.Empty;
                return false;
            }

            if (com_Enam_Ele.Text.Trim() == "涂料抹灰面积")
            {
                var dialogResult = NoticeBox.ShowBox("提示", "不能新建此项目！");
                com_Enam_Ele.Text = string.Empty;
                return false;
            }

            // Position numbers continue after the highest one already stored for this system and
            // project.
            positionIndex = BllInstance.Waterbll.GetMaxID((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text.Trim());

            List<ProjectModel> projects = BllInstance.Projectbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text.Trim());
            if (projects == null) throw new NullReferenceException("系统为空!");

            // A project without a stored entry starts with multiplier 1 and no recorded results.
            txt_Multiple.Text = projects.Count > 0 ? projects.FirstOrDefault().Multiple.ToString() : 1.ToString();
            txt_Multiple.Tag = projects.Count > 0 ? StaticHelper.BinaryDeserialize(projects.FirstOrDefault().Multiplelocation) : null;



            allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);

            // A new, non-blank project name is added to the list so it can be selected again
            // later.
            string text = com_Enam_Ele.Text;
            //存储选择的工程
            if (!(com_Enam_Ele.Items.Contains(com_Enam_Ele.Text.Trim()) || string.IsNullOrEmpty(text.Trim()))) com_Enam_Ele.Items.Add(text);

            // With flag set, every icon is recomputed from the new cache: a material with data
            // gets "file2.png" and its group "dir2.png", everything else "file1.png" and
            // "dir1.png".
            if (flag)
            {
                foreach (TreeNode treenode in treeview_texture.Nodes)
                {
                    treenode.ImageKey = "dir1.png";
                    foreach (TreeNode child in treenode.Nodes)
                    {
                        child.ImageKey = "file1.png";
                        var model = child.Tag as TextureModel;
                        if (allWaterList != null)
                        {
                            if (allWaterList.Exists(predicate => predicate.TextureID == model.ID.ToString()))
                            {
                                child.ImageKey = "file2.png";
                                treenode.ImageKey = "dir2.png";
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Shows a status message; a null colour leaves the default fore colour as the background,
        /// and the text colour is always black.
        /// </summary>
        private void SetStripStatus(string msg, Color? color)
        {
            //display stripStatus
            toolStripStatusLabel1.Text = msg;
            toolStripStatusLabel1.ForeColor = Color.Black;
            toolStripStatusLabel1.BackColor = color ?? Control.DefaultForeColor;
        }

        /// <summary>
        /// Opens Frm_Transfer to move the data of the material stored in the menu item's Tag; a
        /// window with that name that is already open is only focused.
        /// </summary>
        private void TransferMenuItemClick(object sender, EventArgs e)
        {
            var ownedForms = OwnedForms;
            foreach (var item in ownedForms)
            {
                if (item.Name == "Frm_Transfer")
                {
                    item.Focus();
                    item.BringToFront();
                    return;
                }
            }
            var texturemodel = (sender as MenuItem).Tag as TextureModel;
            Frm_Transfer frm = new Frm_Transfer(texturemodel, "迁移数据");

            frm.Owner = this;
            frm.TopMost = TopMost;
            frm.action = TransferTextureAction;
            frm.Show();
        }

        /// <summary>
        /// Same window, in copy mode, with CopyTextureAction as callback; it shares the single
        /// Frm_Transfer with the transfer menu.
        /// </summary>
        private void CopyMenuItemClick(object sender, EventArgs e)
        {
            var ownedForms = OwnedForms;
            foreach (var item in ownedForms)
            {
                if (item.Name == "Frm_Transfer")
                {
                    item.Focus();
                    item.BringToFront();
                    return;
                }
            }
            var texturemodel = (sender as MenuItem).Tag as TextureModel;
            Frm_Transfer frm = new Frm_Transfer(texturemodel, "复制数据");
            frm.Owner = this;
            frm.TopMost = TopMost;
            frm.action = CopyTextureAction;
            frm.Show();
        }
        /// <summary>
        /// Sends the selected system ID followed by the IDs of all cached records of this material
        /// on "TextureToLocation", so the list window can show them.
        /// </summary>
        private void LocationToMenuItemClick(object sender, EventArgs e)
        {
            var ComplicatedObject = allWaterList.Where(model => (model.TextureID == ((sender as MenuItem).Tag as TextureModel).ID));

            IEnumerable<string> value = ComplicatedObject.Select(model => model.ID);

            List<string> msg = new List<string>();
            msg.Add((com_St_Ele.SelectedItem as SystemModel).ID);
            msg.AddRange(value);
            messenger.Send<Message<List<string>>>(new Message<List<string>>(msg), "TextureToLocation");
        }

        /// <summary>
        /// Copies a material: the copy gets a new ID, keeps the source ID in ascriptionID and is
        /// named "&lt;name&gt;-(新材质)". It receives its own context menu, copies of all source
        /// specifications, an entry in "CommonTextureWater", and its node starts in rename mode.
        /// </summary>
        private void CopyTextureMenuItemClick(object sender, EventArgs e)
        {
            var treenode = (sender as MenuItem).Tag as TreeNode;

            var texturemodel = treenode.Tag as TextureModel;

            // The copy comes from StaticHelper.CloneModel; only ascriptionID, ID and name are changed on
            // it below.
            var newtexture = StaticHelper.CloneModel(texturemodel);

            // ascriptionID has to be set before ID is replaced, otherwise the link to the source
            // would be lost.
            newtexture.ascriptionID = newtexture.ID;
            newtexture.ID = System.Guid.NewGuid().ToString();
            newtexture.name = string.Format("{0}-(新材质)", texturemodel.name);



            TreeNode node = new TreeNode();
            node.Name = (newtexture as TextureModel).name;
            node.Text = (newtexture as TextureModel).name;
            node.ImageKey = "file1.png";
            node.Tag = newtexture;

            // The same menu items are built for every material node; items that work on the
            // material carry the model in Tag, rename and copy carry the node.
            ContextMenu TreeMenu = new ContextMenu();
            MenuItem transferAdd = new MenuItem("迁移数据", TransferMenuItemClick);
            transferAdd.Tag = newtexture;
            MenuItem CopyAdd = new MenuItem("复制数据", CopyMenuItemClick);
            CopyAdd.Tag = newtexture;
            MenuItem edit = new MenuItem("重命名", RenameItemClick);
            edit.Tag = node;

            MenuItem toThis = new MenuItem("转到大表", LocationToMenuItemClick);
            toThis.Tag = newtexture;

            MenuItem CopyThisTexture = new MenuItem("复制该材质", CopyTextureMenuItemClick);
            CopyThisTexture.Tag = node;

            MenuItem ExpandAll = new MenuItem("展开所有节点", ExpandAllMenuItemClick);
            MenuItem CollapseAll = new MenuItem("折叠所有节点", CollapseAllMenuItemClick);

            TreeMenu.MenuItems.Add(transferAdd);
            TreeMenu.MenuItems.Add(CopyAdd);
            TreeMenu.MenuItems.Add(edit);
            TreeMenu.MenuItems.Add(toThis);
            TreeMenu.MenuItems.Add(CopyThisTexture);
            TreeMenu.MenuItems.Add(ExpandAll);
            TreeMenu.MenuItems.Add(CollapseAll);

            node.ContextMenu = TreeMenu;


            #region 创建数据库文件

            BllInstance.Texturebll.Save(newtexture);
            var texturelist = BllInstance.Specificationsbll.GetSet(new string[] { texturemodel.ID });
            if (texturelist != null)
            {
                foreach (var item in texturelist)
                {
                    // Each specification keeps its source ID in ascriptionID, gets a new ID and
                    // the copy's material ID, and all of them are written in one bulk copy.
                    item.ascriptionID = item.ID;
                    item.ID = System.Guid.NewGuid().ToString();
                    item.TextureID = newtexture.ID;
                }
                BllInstance.Specificationsbll.BulkCopy(texturelist);
            }
            #endregion

            // Here the ID list is read and saved through Configbll, and the ID is appended without
            // a duplicate check.
            var ConfigSource = BllInstance.Configbll.GetValue("CommonTextureWater");
            var strlist = ConfigSource.Split(',').ToList();
            strlist.Add(newtexture.ID);
            BllInstance.Configbll.Save("CommonTextureWater", string.Join(",", strlist), "常用材质");
            // The node joins the same group as the source, and BeginEdit lets the user rename it
            // right away; the rename goes through treeview_texture_AfterLabelEdit.
            treenode.Parent.Nodes.Add(node);

            node.BeginEdit();

        }

        private void CollapseAllMenuItemClick(object sender, EventArgs e)
        {
            treeview_texture.CollapseAll();
        }

        /// <summary>
        /// 保存方法
        /// </summary>
        /// <param name="sender"></param>
        private bool Save(object sender)
        {
            // Clears the status bar before the checks, so only the latest message remains.
            string mes = null;
            Color? color = Color.Green;
            SetStripStatus(mes, color);

            // Save stops without writing on a changed database file, a missing project name, or no
            // selected material.
            if (!IsThisPath(true)) return false;

            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                SetStripStatus("请输入工程名称！", Color.Red);
                return false;
            }
            if (selectedTexture == null)
            {
                SetStripStatus("请选择材质！", Color.Red);
                return false;
            }

            // The sender may be either control of a row; the panel's first control is the combo
            // box and the second the text box.
            var sc = sender as Control;
            ComboBox cmb = sc.Parent.Controls[0] as ComboBox;
            TextBox ctl_TEXT = sc.Parent.Controls[1] as TextBox;


            if (cmb == null || ctl_TEXT == null) throw new KeyNotFoundException("未找到控件。");
            // A formula without a position name gets the number after the current counter.
            if (string.IsNullOrEmpty(cmb.Text) && !string.IsNullOrEmpty(ctl_TEXT.Text))
            {
                cmb.Tag = positionIndex + 1;
            }

            // Read-only rows have not been opened by choosing a material and are never saved.
            if (ctl_TEXT.ReadOnly) return false;


            // Saves the project first, so projectModel holds the current name when a new record is
            // built below.
            UpdateMultiple();

            // A row is identified by system, material and the row's GUID, so each row holds at
            // most one record per material.
            WaterModel wm = allWaterList.FirstOrDefault(predicate => predicate.SystemID == (com_St_Ele.SelectedItem as SystemModel).ID && predicate.TextureID == selectedTexture.ID && predicate.guid == ctl_TEXT.Parent.Tag.ToString());

            WaterModel waterModel = null;
            // For an existing record the name, the formula through StaticHelper.NormalizeExpression and the
            // serialized Tag are updated in place.
            if (wm != null)
            {
                //修改的情况
                waterModel = wm;
                waterModel.name = cmb.Text;
                waterModel.calc = StaticHelper.NormalizeExpression(ctl_TEXT.Text);
                waterModel.location = ByteReFormatte.Object2Bytes(ctl_TEXT.Tag);

            }
            else
            {
                //新增的情况
                byte[] value = null;
                if (ctl_TEXT.Tag != null) value = StaticHelper.BinarySerialize(ctl_TEXT.Tag);
                waterModel = new WaterModel(projectModel.name, (com_St_Ele.SelectedItem as SystemModel).ID, selectedTexture.ID, null, ctl_TEXT.Parent.Tag.ToString(), cmb.Text, (ctl_TEXT.Text = StaticHelper.NormalizeExpression(ctl_TEXT.Text)), cmb.Tag as int?, string.Format("{0}.{1}.{2}.{3}", selectedTexture.typeorderid, selectedTexture.orderID, 0, 0), value, Sign.分标段1);

            }

            // A record without a project name is not written.
            if (string.IsNullOrEmpty(waterModel.ProjectName.Trim())) return false;

            BllInstance.Waterbll.Save(waterModel);

            if (allWaterList == null) allWaterList = new List<WaterModel>();

            // The cache is updated to match: an existing entry is removed when its formula became
            // empty or updated otherwise, and the method returns without the refresh message.
            var paramet = allWaterList.Exists(predicate => predicate.ProjectName == waterModel.ProjectName && predicate.TextureID == waterModel.TextureID && predicate.guid == waterModel.guid);

            if (paramet)
            {
                WaterModel water = allWaterList.FirstOrDefault(predicate => predicate.ID == waterModel.ID && predicate.TextureID == waterModel.TextureID && predicate.guid == waterModel.guid);
                if (string.IsNullOrEmpty(waterModel.calc.Trim()))
                {
                    //空白就删掉
                    allWaterList.Remove(water);
                }
                else
                {
                    water.name = waterModel.name;
                    water.calc = (ctl_TEXT.Text = waterModel.calc);
                }

                return true;
            }
            else
            {
                // New records enter the cache only when their formula is not empty.
                bool rf = string.IsNullOrEmpty(waterModel.calc);
                if (!rf) allWaterList.Add(waterModel);
            }
            
            // Only this path tells the other windows through "ChangeRefreshColor" that their data
            // changed.
            messenger.Send<Jalrelio.Windows.Messaging.Message<bool>>(new Jalrelio.Windows.Messaging.Message<bool>(true), "ChangeRefreshColor");

            return true;
        }

        /// <summary>
        /// 在信使进行注册
        /// </summary>
        private void RegisterMessage()
        {
            // "AddBigSystem" adds a system to the system combo box when it is new, of type "外墙保温"
            // and this window still matches its database file. The list is copied and bound again,
            // because changing the bound list does not refresh the combo box.
            messenger
                .Register<Message<SystemModel>>(this, "AddBigSystem",
                                                bigSystem =>
                                                {

                                                    var allsystems = (com_St_Ele.DataSource as List<SystemModel>).ToList();

                                                    // Contains compares using the model's equality, so a
                                                    // system that is already listed is not added twice.
                                                    if (allsystems.Contains(bigSystem.Content))
                                                        return;
                                                    if (bigSystem.Content.systemtype != "外墙保温") return;
                                                    if (!IsThisPath(false)) return;
                                                    allsystems.Add(bigSystem.Content);

                                                    com_St_Ele.DataSource = allsystems;
                                                });
            //转到当前位置
            messenger
                .Register<Message<object>>(
                this,
                "GoToLocation",
                _model =>
                {

                    // "GoToLocation" restores a minimized window and moves to the record sent.
                    if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
                    SelectedModel = _model.Content as WaterModel.WaterViewModel;
                    ToLocationByViewModel();
                });

            // "GoToLocationSmallTable" does exactly the same as "GoToLocation"; both channels lead
            // to ToLocationByViewModel.
            messenger.Register<Message<object>>(
                this,
                "GoToLocationSmallTable",
                _model =>
                {

                    if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
                    SelectedModel = _model.Content as WaterModel.WaterViewModel;
                    ToLocationByViewModel();
                });

            // "CloseFile" closes this window only when the closed file is the one this window was
            // opened on.
            messenger.Register<Message<string>>(this, "CloseFile", path =>
             {
                 if (instancePath != path.Content) return;
                 this.Close();
             });


        }

        /// <summary>
        /// Callback for the copy window: when the target system is not in the combo box it is added
        /// and announced on "AddSystem", then the project list is rebuilt, the new project is
        /// selected when listed, and ChangeText runs.
        /// </summary>
        private void CopyAction(string type, SystemModel systemmodel, string newprojectname)
        {

            IEnumerable<SystemModel> allsystems = com_St_Ele.DataSource as IEnumerable<SystemModel>;

            var allsystem = allsystems.ToList();

            var system = allsystem.FirstOrDefault(predicate => predicate.ID == systemmodel.ID);

            var textchange = com_St_Ele.SelectedIndex;

            if (system == null)
            {
                // The handler is detached while the data source is replaced, so clearing and
                // binding again do not rebuild the project list halfway; it is attached again
                // afterwards.
                com_St_Ele.SelectedIndexChanged -= new System.EventHandler(this.com_St_Ele_SelectedIndexChanged);
                com_St_Ele.DataSource = null;
                system = systemmodel;
                allsystem.Add(system);
                com_St_Ele.DataSource = allsystem;
                com_St_Ele.DisplayMember = "name";
                com_St_Ele.ValueMember = "ID";
                com_St_Ele.SelectedIndex = textchange;
                com_St_Ele.SelectedIndexChanged += new System.EventHandler(this.com_St_Ele_SelectedIndexChanged);

                // The message carries this window's database path, so listeners can tell which
                // file the new system belongs to.
                messenger.Send<Message<object[]>>(new Message<object[]>(new object[] { this.instancePath, system }), "AddSystem");
            }

            // Called directly once, so the project list reflects the copied project whether the
            // system was new or not.
            com_St_Ele_SelectedIndexChanged(null, null);

            if (!string.IsNullOrEmpty(newprojectname))
            {
                for (int i = 0; i < com_Enam_Ele.Items.Count; i++)
                {
                    if (com_Enam_Ele.Items[i].ToString() == newprojectname)
                    {
                        com_Enam_Ele.SelectedIndex = i;
                        break;
                    }
                }
            }

            ChangeText();
        }

        /// <summary>
        /// Adds one row to panel4: a panel with a position combo box and a formula text box, tagged
        /// with the given GUID or a new one. The GUID is also added to the shared
        /// StaticHelper.waterguids, and the row starts read-only until a material is chosen.
        /// </summary>
        private void AddPanel(string guid = null)
        {
            // The new row goes 25 pixels below the lowest existing row, at the largest X found;
            // with no rows it lands at (10, 5).
            int c = 10, e = -20;
            Panel panel2 = new Panel();

            //得到最大的x和y
            foreach (System.Windows.Forms.Control cons in panel4.Controls)
            {
                if (cons is Panel)
                {
                    //point大于下一个的时候才赋值
                    if (cons.Location.X > c) c = cons.Location.X;
                    if (cons.Location.Y > e) e = cons.Location.Y;
                }
            }

            panel2.Location = new System.Drawing.Point(c, e + 25);
            // The panel Tag is the key Save and the refills use to match a row with its stored
            // record.
            panel2.Tag = string.IsNullOrEmpty(guid) ? System.Guid.NewGuid().ToString() : guid;
            panel2.Name = "pl_" + panel2.Tag.ToString();
            if (!StaticHelper.waterguids.Contains(panel2.Tag.ToString())) StaticHelper.waterguids.Add(panel2.Tag.ToString());



            var m_pnl_ComboxBox = new System.Windows.Forms.ComboBox();
            {
                m_pnl_ComboxBox.Location = new System.Drawing.Point(0, 1);
                m_pnl_ComboxBox.Size = new System.Drawing.Size(120, 20);
            }
            panel2.Controls.Add(m_pnl_ComboxBox);

            System.Windows.Forms.TextBox m_pnl_Text = new System.Windows.Forms.TextBox();
            {
                m_pnl_Text.ReadOnly = true;
                m_pnl_Text.Name = "textBox" + (panel4.Controls.Count + 1);
                m_pnl_Text.Location = new System.Drawing.Point(122, 1);
                m_pnl_Text.Size = new System.Drawing.Size(210, 20);
            }
            panel2.Controls.Add(m_pnl_Text);
            // The size comes from the designer's panel2 field, not from the local variable with
            // the same name.
            panel2.Size = this.panel2.Size;
            panel4.Controls.Add(panel2);

            m_pnl_ComboxBox.Items.AddRange(positions);
            // The selected position is the GUID's index in the shared list; a new row passes null,
            // which gives -1 and so no selection.
            var guidIndex = StaticHelper.waterguids.IndexOf(guid);
            m_pnl_ComboxBox.SelectedIndex = guidIndex < positions.Length ? guidIndex : -1;
            // Handlers are attached only after the initial selection, so building a row does not
            // renumber or save anything.
            m_pnl_ComboxBox.SelectedIndexChanged += new System.EventHandler(外墙保温计算窗口_SelectedValueChanged);
            m_pnl_ComboxBox.TextChanged += new System.EventHandler(this.ComboBoxOrTextBox_TextChanged);
            m_pnl_ComboxBox.LostFocus += new System.EventHandler(ComboBoxOrTextBox_LostFocus);
            m_pnl_ComboxBox.MouseDown += combobox_MouseDown;
            m_pnl_ComboxBox.MouseWheel += combobox_MouseWheel;

            m_pnl_Text.LostFocus += new System.EventHandler(ComboBoxOrTextBox_LostFocus);
            m_pnl_Text.TextChanged += new EventHandler(ComboBoxOrTextBox_TextChanged);
            m_pnl_Text.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            m_pnl_Text.DoubleClick += 外墙保温计算窗口_DoubleClick;
            m_pnl_Text.GotFocus += textbox_GotFocus;
        }

        /// <summary>
        /// When a row text box gets the focus, the drawing's current center is wrapped in a Step
        /// for Add_BlockToCenter. When there is no center the previous Step is kept; errors are
        /// passed to StaticHelper.LogException as warnings instead of stopping the focus change.
        /// </summary>
        private void textbox_GotFocus(object sender, EventArgs e)
        {
            try
            {
                var center = DBFunction.GetCenter();
                if (center == null)
                {
                    return;
                }
                step = new Step(center);
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
            }

        }

        /// <summary>
        /// Marks that the wheel was used on a combo box; the text change handler then restores
        /// oldspecification.
        /// </summary>
        private void combobox_MouseWheel(object sender, MouseEventArgs e)
        {
            isWheel = true;
        }


        /// <summary>
        /// Selects the system with the given ID by a linear search; the selection raises
        /// com_St_Ele_SelectedIndexChanged. An unknown ID changes nothing.
        /// </summary>
        public void ToLocationBySystemID(string systemid)
        {

            int index = 0;
            while (index < com_St_Ele.Items.Count)
            {
                string val = (com_St_Ele.Items[index] as SystemModel).ID;

                if (val == systemid)
                {
                    com_St_Ele.SelectedIndex = index;
                    break;
                }
                else index += 1;

            }
        }



        /// <summary>
        /// Multiplier menu F1: measures a length with "倍数" as the material name and appends it to
        /// the multiplier with "+". For example "2" and a result of "3.5" give "2+3.5". The result
        /// is added to the "倍数" list in the Tag and StaticHelper.AddManualInputMarkers is called.
        /// </summary>
        private void 倍数量长度F1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Hide();
            CADLocation.DBResult res = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, "倍数", null);


            Dictionary<string, List<DBResult>> valuePairs = null;
            List<string> values = new List<string>();

            if (res.state == DBResultState.Success)
            {
                valuePairs = new Dictionary<string, List<DBResult>>();
                values = new List<string>();

                values.Add(txt_Multiple.Text);
                // Existing results in the Tag are kept; a Tag that is not such a dictionary is
                // replaced by an empty one.
                if (txt_Multiple.Tag != null) valuePairs = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                if (valuePairs == null)
                {
                    valuePairs = new Dictionary<string, List<DBResult>>();
                }

                if (!valuePairs.ContainsKey("倍数"))
                    valuePairs.Add("倍数", new List<DBResult>());

                valuePairs["倍数"].Add(res);
                values.Add(res.Result);
                txt_Multiple.Text = string.Join("+", values);
                txt_Multiple.Tag = valuePairs;

                StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", this.com_St_Ele.Text, this.com_Enam_Ele.Text, "倍数", null, this.step);
            }
            // The window comes back and to the front even when the measurement failed.
            base.Show();
            SetForegroundWindow(this.Handle);
            this.BringToFront();
        }

        /// <summary>
        /// Multiplier menu F2: counts clicked items and adds the count to the multiplier in the
        /// same way as the length entry.
        /// </summary>
        private void 倍数点个数F2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Hide();

            CADLocation.DBResult res = DBFunction.func_Click(this, com_Enam_Ele.Text, "倍数", null, 1);

            Dictionary<string, List<DBResult>> valuePairs = null;
            List<string> values = new List<string>();



            if (res.state == DBResultState.Success)
            {
                valuePairs = new Dictionary<string, List<DBResult>>();
                values = new List<string>();
                values.Add(txt_Multiple.Text);
                if (txt_Multiple.Tag != null) valuePairs = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;

                if (valuePairs == null) valuePairs = new Dictionary<string, List<DBResult>>();

                if (!valuePairs.ContainsKey("倍数"))
                    valuePairs.Add("倍数", new List<DBResult>());

                valuePairs["倍数"].Add(res);
                values.Add(res.Result);
                // The old multiplier text and the new count are joined with "+", so the multiplier
                // grows as a sum.
                txt_Multiple.Text = string.Join("+", values);
                txt_Multiple.Tag = valuePairs;

                StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", this.com_St_Ele.Text, this.com_Enam_Ele.Text, "倍数", null, this.step);
            }


            base.Show();
            SetForegroundWindow(this.Handle);
            this.BringToFront();
        }

        private void 倍数工具箱F6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bt_tools.PerformClick();
        }

        /// <summary>
        /// A value of 100 or more asks COM to retry a rejected call after that many milliseconds.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            return 1000;
        }

        private void 外墙保温计算窗口_Disposed(object sender, EventArgs e)
        {
            messenger.Unregister(this);
        }

        /// <summary>
        /// Only material nodes can be renamed; group nodes keep their names.
        /// </summary>
        private void treeview_texture_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (!(e.Node.Tag is TextureModel)) e.CancelEdit = true;
        }

        /// <summary>
        /// A project name that ChangeButton refuses is cleared; an accepted one stores the
        /// multiplier with it.
        /// </summary>
        private void com_Enam_Ele_LostFocus(object sender, EventArgs e)
        {
            if (!ChangeButton(true))
            {
                this.com_Enam_Ele.SelectedIndexChanged -= com_Enam_Ele_SelectedIndexChanged;
                this.com_Enam_Ele.Text = string.Empty;
                this.com_Enam_Ele.SelectedIndexChanged += com_Enam_Ele_SelectedIndexChanged;
                return;
            }
            UpdateMultiple();
        }

        /// <summary>
        /// A new project loads its records, multiplier and node icons through ChangeButton, and the
        /// material that was open is opened again for it.
        /// </summary>
        private void com_Enam_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ChangeButton(true)) return;
            if (lastSelectedNode != null && lastSelectedNode.Tag != null)
                treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(lastSelectedNode, MouseButtons.Left, 2, 0, 0));
        }

        /// <summary>
        /// Fills the tree from list_texture: one group node per textureType, named after it, and
        /// under it one node per material, named after the material, in type and order number
        /// order. Materials with records in allWaterList get the "file2.png" icon and their group
        /// "dir2.png", as ChangeButton gives them.
        /// </summary>
        private void AddTexture()
        {
            treeview_texture.Nodes.Clear();
            if (list_texture == null) return;
            foreach (var texture in list_texture.OrderBy(predicate => predicate.typeorderid).ThenBy(predicate => predicate.orderID))
            {
                if (!treeview_texture.Nodes.ContainsKey(texture.textureType))
                    treeview_texture.Nodes.Add(texture.textureType, texture.textureType, "dir1.png");
                var node = NewTextureNode(texture);
                treeview_texture.Nodes[texture.textureType].Nodes.Add(node);
                if (allWaterList != null && allWaterList.Exists(predicate => predicate.TextureID == texture.ID))
                {
                    node.ImageKey = "file2.png";
                    node.Parent.ImageKey = "dir2.png";
                }
            }
        }

        /// <summary>
        /// A material node with the same context menu CopyTextureMenuItemClick gives a copied
        /// material.
        /// </summary>
        private TreeNode NewTextureNode(TextureModel model)
        {
            TreeNode node = new TreeNode();
            node.Name = model.name;
            node.Text = model.name;
            node.ImageKey = "file1.png";
            node.Tag = model;
            ContextMenu TreeMenu = new ContextMenu();
            TreeMenu.MenuItems.Add(new MenuItem("迁移数据", TransferMenuItemClick) { Tag = model });
            TreeMenu.MenuItems.Add(new MenuItem("复制数据", CopyMenuItemClick) { Tag = model });
            TreeMenu.MenuItems.Add(new MenuItem("重命名", RenameItemClick) { Tag = node });
            TreeMenu.MenuItems.Add(new MenuItem("转到大表", LocationToMenuItemClick) { Tag = model });
            TreeMenu.MenuItems.Add(new MenuItem("复制该材质", CopyTextureMenuItemClick) { Tag = node });
            TreeMenu.MenuItems.Add(new MenuItem("展开所有节点", ExpandAllMenuItemClick));
            TreeMenu.MenuItems.Add(new MenuItem("折叠所有节点", CollapseAllMenuItemClick));
            node.ContextMenu = TreeMenu;
            return node;
        }

        /// <summary>
        /// Adds the material to its group, unless a node of that name is there, and opens it.
        /// </summary>
        private void AddTextureNode(TextureModel model)
        {
            if (!treeview_texture.Nodes.ContainsKey(model.textureType))
                treeview_texture.Nodes.Add(model.textureType, model.textureType, "dir1.png");
            var group = treeview_texture.Nodes[model.textureType];
            if (!group.Nodes.ContainsKey(model.name)) group.Nodes.Add(NewTextureNode(model));
            group.Expand();
            treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(group.Nodes[model.name], MouseButtons.Left, 2, 0, 0));
        }

        private void ExpandAllMenuItemClick(object sender, EventArgs e)
        {
            treeview_texture.ExpandAll();
        }

        /// <summary>
        /// Shows the material that is open, with only its branch expanded.
        /// </summary>
        private void ToThisTextureMenuItemClick(object sender, EventArgs e)
        {
            if (lastSelectedNode == null || lastSelectedNode.Parent == null) return;
            treeview_texture.CollapseAll();
            lastSelectedNode.Parent.ExpandAll();
            treeview_texture.SelectedNode = lastSelectedNode;
        }

        private void RenameItemClick(object sender, EventArgs e)
        {
            ((sender as MenuItem).Tag as TreeNode).BeginEdit();
        }

        /// <summary>
        /// The refresh button turns red: the project list needs refreshing.
        /// </summary>
        private void ChangeText()
        {
            btn_Frh.BackColor = Color.Red;
        }

        /// <summary>
        /// Full-width brackets become ASCII ones and the multiplier is passed to StaticHelper.AddManualInputMarkers
        /// and stored with the project.
        /// </summary>
        private void txt_Multiple_LostFocus(object sender, EventArgs e)
        {
            if (!txt_Multiple.Visible) return;
            txt_Multiple.Text = txt_Multiple.Text.Replace("【", "[").Replace("】", "]").Replace("（", "(").Replace("）", ")");
            StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", this.com_St_Ele.Text, this.com_Enam_Ele.Text, "倍数", null, this.step);
            UpdateMultiple();
        }

        /// <summary>
        /// Writes value into a row's combo box or text box with its change handlers detached, so
        /// the write neither renumbers nor saves the row.
        /// </summary>
        private void SetValue(Control con, string value)
        {
            con.TextChanged -= new EventHandler(ComboBoxOrTextBox_TextChanged);
            if (con is ComboBox)
            {
                (con as ComboBox).SelectedIndexChanged -= new EventHandler(外墙保温计算窗口_SelectedValueChanged);
                con.Text = value;
                (con as ComboBox).SelectedIndexChanged += new EventHandler(外墙保温计算窗口_SelectedValueChanged);
            }
            else
            {
                var tx = con as TextBox;
                tx.Text = value;
                if (tx.TextLength > 0) tx.SelectionStart = tx.TextLength;
            }
            con.TextChanged += new EventHandler(ComboBoxOrTextBox_TextChanged);
        }

        /// <summary>
        /// The enlarged editor opened by a double click hands its text and drawing results back to
        /// the row text box, is removed, and the row is saved.
        /// </summary>
        private void txt_LostFocus(object sender, EventArgs e)
        {
            if (selectText == null) return;
            var editor = sender as TextBox;
            Add_BlockToCenter(editor);
            selectText.Tag = editor.Tag;
            selectText.Text = editor.Text.Trim();
            panel4.Controls.Remove(editor);
            Save(selectText);
            Font editorFont = editor.Font;
            BeginInvoke(new Action(() => { editor.Dispose(); editorFont.Dispose(); }));
            selectText = null;
        }

        /// <summary>
        /// A click on a row combo box ends wheel mode and remembers its text, which a later wheel
        /// turn puts back.
        /// </summary>
        private void combobox_MouseDown(object sender, MouseEventArgs e)
        {
            isWheel = false;
            oldspecification = (sender as ComboBox).Text;
        }

        /// <summary>
        /// Callback of the toolbox: its text is added with "+" to the last text box left, a row
        /// formula or the multiplier, its results go under "工具箱" in that box's Tag, and the value
        /// is saved.
        /// </summary>
        private void toolsAction(string text, List<DBResult> dbresultlist)
        {
            if (tempTx == null) return;
            var valuePairs = tempTx.Tag as Dictionary<string, List<DBResult>> ?? new Dictionary<string, List<DBResult>>();
            if (!valuePairs.ContainsKey("工具箱")) valuePairs.Add("工具箱", new List<DBResult>());
            if (dbresultlist != null) valuePairs["工具箱"].AddRange(dbresultlist);
            tempTx.Text = tempTx.TextLength > 0 ? tempTx.Text + "+" + text : text;
            tempTx.Tag = valuePairs;
            if (tempTx == txt_Multiple) UpdateMultiple();
            else Save(tempTx);
        }

        /// <summary>
        /// Callback for Frm_Transfer in copy mode: every record of the old material in the current
        /// system and project is saved again under the new material, which is then opened. As with
        /// the move, it is refused when the new material already has data there.
        /// </summary>
        private void CopyTextureAction(TextureModel oldtexturemodel, TextureModel newtexturemodel)
        {
            var systemid = (com_St_Ele.SelectedItem as SystemModel).ID;
            if (allWaterList.Exists(predicate => predicate.SystemID == systemid && predicate.TextureID == newtexturemodel.ID && predicate.ProjectName == com_Enam_Ele.Text))
            {
                NoticeBox.ShowBox(string.Format("材质\"{0}\"下有数据，不能复制", newtexturemodel.name));
                return;
            }
            foreach (var water in allWaterList.Where(predicate => predicate.SystemID == systemid && predicate.TextureID == oldtexturemodel.ID && predicate.ProjectName == com_Enam_Ele.Text).ToList())
            {
                BllInstance.Waterbll.Save(new WaterModel(water.ProjectName, water.SystemID, newtexturemodel.ID, water.SpecificationsID, water.guid, water.name, water.calc, water.positionindex, water.OrderID, water.location, Sign.分标段1));
            }
            allWaterList = BllInstance.Waterbll.GetSet(systemid, com_Enam_Ele.Text);
            foreach (TreeNode treenode in treeview_texture.Nodes)
            {
                foreach (TreeNode child in treenode.Nodes)
                {
                    if ((child.Tag as TextureModel).ID == newtexturemodel.ID)
                    {
                        treeview_texture.CollapseAll();
                        treenode.Expand();
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(child, MouseButtons.Left, 2, 0, 0));
                        return;
                    }
                }
            }
        }

    }

}
