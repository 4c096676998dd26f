/*
 * Measures lengths in the CAD drawing and records each result in a text box, picks the tray layer
 * a measurement belongs on, rebuilds the tray material tree, and moves the window's selections to
 * match SelectedModel. Measurements build up in a box as a "+"-joined expression, while the
 * DBResult objects go into the box's Tag in a dictionary under "量取长度", in the same order as the
 * terms. LoadTexture filters the tree by a comma-separated ID list read from config and writes
 * back the IDs it showed, so each load changes the filter used by the next one.
 * ToLocationByViewModel sets the system combo, then the project combo, then the tree, then the
 * spec grid, calling the existing double-click and click handlers to reload each level. SetValue
 * and UpdateMultiple handle writes made by code: SetValue fills controls without firing their
 * change handlers, and UpdateMultiple saves the multiplier as a project row.
 */
using System.Linq;

namespace ALRELIN._0._1
{
    using CADLocation;
    using Jalrelio;
    using Microsoft.VisualBasic.FileIO;
    using NPOI.HSSF.Util;
    using NPOI.SS.UserModel;
    using NPOI.XSSF.UserModel;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows.Forms;
    using Timer = System.Windows.Forms.Timer;

    public partial class 桥架和防雷接地计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// 倍数清空反查数据
        /// </summary>
        private void 倍数清空反查数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This menu item clears only txt_Multiple, and the work is done by
            // StaticHelper.ClearTextBoxBasic.
            TextBox textBox_TextBoxbase = this.txt_Multiple;
            StaticHelper.ClearTextBoxBasic(textBox_TextBoxbase);
        }

        /// <summary>
        /// Writes value into con without firing its change handlers. con must be a ComboBox or a
        /// TextBox, because any other control makes the `as TextBox` cast return null.
        /// </summary>
        private void SetValue(Control con, string value)
        {
            string str;
            // The handler is removed before the write so that setting Text does not run
            // ComboBoxOrTextBox_TextChanged. It is added back at the end, so exactly one
            // subscription remains afterwards, even if none existed before, because removing a
            // handler that is not attached does nothing.
            con.TextChanged -= new EventHandler(  new EventHandler(ComboBoxOrTextBox_TextChanged));
            if (!(con is ComboBox))
            {
                TextBox tx = con as TextBox;
                tx.Text = value;
                if (tx.TextLength > 0)
                {
                    // Puts the caret after the last character so typing continues the value. For
                    // example, with "12+3.5" the caret lands after the 5.
                    tx.SelectionStart = tx.TextLength;
                }
            }
            else
            {
                (con as ComboBox).SelectedIndexChanged -= new EventHandler(桥架和防雷接地计算窗口_SelectedValueChanged);
                Control control = con;
                str = value;
                // Setting Text on a combo can change its selected index. The index handler was
                // detached just before this, so it does not run, and the next lines attach it
                // again.
                control.Text = str;
                ComboBox comboBox = con as ComboBox;
                EventHandler selectedValueChanged = new EventHandler(new EventHandler(桥架和防雷接地计算窗口_SelectedValueChanged));
                comboBox.SelectedIndexChanged += selectedValueChanged;
            }
            con.TextChanged += new  EventHandler( new EventHandler(ComboBoxOrTextBox_TextChanged));
        }

        /// <summary>
        /// Hides the form while the user picks in the drawing, then runs one of three branches
        /// chosen by textureType. A null or unlisted textureType measures nothing and only brings
        /// the form back. The trench and grounding branches append the result here, while the tray
        /// branch passes tx to DBFunction to be filled there.
        /// </summary>
        private void GetLength(TextBox tx, string textureType)
        {
            Dictionary<string, List<DBResult>> dict;
            Exception ex;
            DBResult returnResult;
            Exception fex;
            // The form is hidden so the drawing can be reached while measuring. Every path ends
            // with Show, Focus and SetForegroundWindow, so the window always comes back in front.
            base.Hide();
            string str = textureType;
            if (str != null)
            {
                if (str == "电缆沟")
                {
                    try
                    {
                        // The trench branch passes the trench layer name as the last argument.
                        // Only a result whose state is 正常提取 is recorded, and any other state
                        // leaves both the text and the Tag unchanged.
                        returnResult = DBFunction.func_MesureLength(this, this.com_Enam_Ele.Text.ToString(), (this.lastSelectedNode == null) ? null : this.lastSelectedNode.Text, (this.lastSelectedspecificationsCell == null) ? null : this.lastSelectedspecificationsCell.Value, "CCZA电缆沟图层");
                        if (returnResult.state == DBResultState.正常提取)
                        {
                            if (string.IsNullOrEmpty(tx.Text))
                            {
                                // The first measurement replaces the text and gives the box a new
                                // dictionary, which discards anything left in its Tag from before.
                                tx.Text = returnResult.Result;
                                dict = null;
                                dict = new Dictionary<string, List<DBResult>>();
                                if (!dict.ContainsKey("量取长度"))
                                {
                                    dict.Add("量取长度", new List<DBResult>());
                                }
                                dict["量取长度"].Add(returnResult);
                                tx.Tag = dict;
                            }
                            else
                            {
                                string text = tx.Text;
                                // Inserting at Text.Length is an append. For example, "10.2" plus
                                // a result of "4" gives "10.2+4".
                                text = text.Insert(tx.Text.Length, "+" + returnResult.Result);
                                tx.Text = text;
                                dict = null;
                                if (tx.Tag == null)
                                {
                                    dict = new Dictionary<string, List<DBResult>>();
                                }
                                else
                                {
                                    // The existing dictionary is reused, so the list under "量取长度"
                                    // grows in the same order as the "+" terms. With two
                                    // measurements, the list holds two DBResults.
                                    dict = tx.Tag as Dictionary<string, List<DBResult>>;
                                }
                                if (!dict.ContainsKey("量取长度"))
                                {
                                    dict.Add("量取长度", new List<DBResult>());
                                }
                                dict["量取长度"].Add(returnResult);
                                tx.Tag = dict;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        ex = exception;
                        // A failed measurement is caught here and nothing is recorded. Control
                        // then falls through to the Show calls at the end of the method, so the
                        // form still returns.
                        ex.Data.Remove(ex.Data.Count - 1);
                    }
                }
                else if (str == "防雷接地")
                {
                    try
                    {
                        // Grounding uses the same recording steps as the trench branch, but calls
                        // the overload without a layer name.
                        returnResult = DBFunction.func_MesureLength(this, this.com_Enam_Ele.Text.ToString(), (this.lastSelectedNode == null) ? null : this.lastSelectedNode.Text, (this.lastSelectedspecificationsCell == null) ? null : this.lastSelectedspecificationsCell.Value);
                        if (returnResult.state == DBResultState.正常提取)
                        {
                            if (string.IsNullOrEmpty(tx.Text))
                            {
                                tx.Text = returnResult.Result;
                                dict = null;
                                dict = new Dictionary<string, List<DBResult>>();
                                if (!dict.ContainsKey("量取长度"))
                                {
                                    dict.Add("量取长度", new List<DBResult>());
                                }
                                dict["量取长度"].Add(returnResult);
                                tx.Tag = dict;
                            }
                            else
                            {
                                string text = tx.Text;
                                text = text.Insert(tx.Text.Length, "+" + returnResult.Result);
                                tx.Text = text;
                                dict = null;
                                if (tx.Tag == null)
                                {
                                    dict = new Dictionary<string, List<DBResult>>();
                                }
                                else
                                {
                                    dict = tx.Tag as Dictionary<string, List<DBResult>>;
                                }
                                if (!dict.ContainsKey("量取长度"))
                                {
                                    dict.Add("量取长度", new List<DBResult>());
                                }
                                dict["量取长度"].Add(returnResult);
                                tx.Tag = dict;
                            }
                        }
                    }
                    catch (Exception exception2)
                    {
                        ex = exception2;
                        ex.Data.Remove(ex.Data.Count - 1);
                    }
                }
                else if (str == "桥架类型")
                {
                    try
                    {
                        // This overload gets the text box and the trimmed height and fills tx
                        // itself. The tray layer comes from GetLayer, using the system combo text
                        // and the selected tree node's text, and the marker layer name is passed
                        // last.
                        DBFunction.func_MesureLength(this, tx, this.txt_Height.Text.Trim(), this.com_Enam_Ele.Text.ToString(), (this.lastSelectedNode == null) ? null : this.lastSelectedNode.Text, (this.lastSelectedspecificationsCell == null) ? null : this.lastSelectedspecificationsCell.Value, GetLayer(this.com_St_Ele.Text.Trim(), (this.lastSelectedNode == null) ? null : this.lastSelectedNode.Text), "CCZA图元标记图层");

                        // This branch returns early, so it shows and focuses the form itself in
                        // both the try and the catch.
                        base.Show();
                        this.Focus();
                        桥架和防雷接地计算窗口.SetForegroundWindow(this.Handle);
                    }
                    catch (Exception exception3)
                    {
                        fex = exception3;
                        fex.Data.Remove(fex.Data.Count - 1);
                        base.Show();
                        this.Focus();
                        桥架和防雷接地计算窗口.SetForegroundWindow(this.Handle);
                    }
                    return;
                }
            }

            base.Show();
            this.Focus();
            桥架和防雷接地计算窗口.SetForegroundWindow(this.Handle);
        }

        /// <summary>
        /// Starts from the ordinary tray layer. Only a material whose name contains 桥架 or 金属线槽 gets
        /// a layer chosen by system, and any system not listed keeps the ordinary layer. Within
        /// each group of systems, a keyword in the material name can override the group's layer.
        /// </summary>
        private string GetLayer(string systemName, string textureName)
        {
            string defaultLayer = "CCZA普通桥架图层";
            if ((!string.IsNullOrEmpty(textureName)) && (textureName.IndexOf("桥架") > -1 || textureName.IndexOf("金属线槽") > -1))
            {
                if (systemName != null)
                {
                    switch (systemName)
                    {
                        case "低压部分桥架":
                        case "普通动力桥架":
                        case "照明桥架":
                        case "高压部分桥架":
                        {
                            defaultLayer = "CCZA普通桥架图层";
                            // Ordinary-system group: the layer switches to the fire layer when the
                            // material name contains 消防. For example, system 照明桥架 with material
                            // "消防桥架200×100" gives CCZA消防桥架图层.
                            bool isExit = textureName.IndexOf("消防") > -1;
                            if (isExit)
                            {
                                defaultLayer = "CCZA消防桥架图层";
                            }
                            break;
                        }
                        case "消防动力桥架":
                        case "应急照明桥架":
                        case "消防桥架":
                        {
                            defaultLayer = "CCZA消防桥架图层";
                            // Fire-system group: a material name containing 普通 sends the tray back
                            // to the ordinary layer.
                            int index = textureName.IndexOf("普通");
                            if (index != -1)
                            {
                                defaultLayer = "CCZA普通桥架图层";
                            }
                            break;
                        }
                        case "弱电桥架":
                        case "安防桥架":
                        case "智能系统桥架":
                        {
                            defaultLayer = "CCZA弱电桥架图层";
                            // Weak-current group: 普通 is checked first, then 消防. For example,
                            // system 弱电桥架 with material "普通金属线槽" gives the ordinary layer, and
                            // "消防金属线槽" gives the fire layer.
                            bool isExit = textureName.IndexOf("普通") > -1;
                            if (isExit)
                            {
                                defaultLayer = "CCZA普通桥架图层";
                            }
                            else
                            {
                                bool isFireExit = textureName.IndexOf("消防") > -1;
                                if (isFireExit)
                                {
                                    defaultLayer = "CCZA消防桥架图层";
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return defaultLayer;
        }

        private void ToLocationByViewModel()
        {

            // 将左边选中的信息定位到右边表格
            if (SelectedModel == null) return;
            // Only entries whose system type is 桥架 are located, and any other system stops here.
            SystemModel mode = BllInstance.Systembll.GetModel(SelectedModel.SystemID);
            if (SelectedModel == null || mode.systemtype != WaterSystemType.桥架.ToString())
            {
                return;
            }
            // Matches by the trimmed SystemName, and no match leaves the current selection alone.
            // Setting SelectedIndex raises the combo's index-changed event, so its handlers run
            // before the tree search below.
            for (int i = 0; i < com_St_Ele.Items.Count; i++)
            {
                if ((SelectedModel.SystemName.Trim() == (com_St_Ele.Items[i] as SystemModel).name))
                {
                    com_St_Ele.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < com_Enam_Ele.Items.Count; i++)
            {
                if (SelectedModel.ProjectName.Trim() == com_Enam_Ele.Items[i].ToString().Trim())
                {
                    com_Enam_Ele.SelectedIndex = i;
                    break;
                }
            }
            // Collapses the tree and then expands only the group that holds the match. The
            // double-click handler is called with a click count of 2 to load that material. The
            // break leaves only the inner loop, so the remaining groups are still scanned.
            this.treeview_texture.CollapseAll();
            foreach (TreeNode node in treeview_texture.Nodes)
            {
                foreach (TreeNode chind in node.Nodes)
                {
                    // Every child node's Tag is expected to be a TextureModel, which is how
                    // LoadTexture builds the nodes.
                    TextureModel model = chind.Tag as TextureModel;
                    if ((model.ID.Trim() == SelectedModel.TextureID.Trim()))
                    {
                        node.ExpandAll();
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(chind, MouseButtons.Left, 2, 0, 0));
                        break;
                    }
                }
            }
            // The grid row is matched on the trimmed text of its first column. After selecting
            // that row and making its first cell current, the click handler is called with null
            // EventArgs, so that handler must not depend on its arguments.
            foreach (DataGridViewRow dgvr in dgv_Specific.Rows)
            {
                if (dgvr.Cells[0].Value != null && dgvr.Cells[0].Value.ToString().Trim() == SelectedModel.SpecificationsName.Trim())
                {
                    this.dgv_Specific.ClearSelection();
                    dgvr.Selected = true;
                    this.dgv_Specific.CurrentCell = dgvr.Cells[0];
                    dgv_Specific_Click(dgv_Specific, null);
                    break;
                }
            }
        }

        /// <summary>
        /// 更新倍数
        /// </summary>
        private void UpdateMultiple()
        {
            // A new Guid is made on every call, so each save carries a new ID. The multiplier text
            // and its Tag are passed together, and com_St_Ele must have a SystemModel selected or
            // the cast fails.
            this.projectModel = new ProjectModel(Guid.NewGuid().ToString(), com_Enam_Ele.Text.Trim(), null, (com_St_Ele.SelectedItem as SystemModel).ID, WaterSystemType.桥架.ToString(), "根", txt_Multiple.Text.Trim(), txt_Multiple.Tag);
            string pname = projectModel.name.Trim();
            // Nothing is saved when the project combo text is empty.
            if (!string.IsNullOrEmpty(pname)) BllInstance.Projectbll.Save(projectModel, false);
        }

        /// <summary>
        /// The text colour is always black. The background takes the given colour only when msg is
        /// non-empty, and falls back to white when msg is empty or no colour is given.
        /// </summary>
        private void SetStripStatus(string msg = null, Color? color = null)
        {
            toolStripStatusLabel1.Text = msg;
            toolStripStatusLabel1.ForeColor = Color.Black;
            if (!string.IsNullOrEmpty(msg))
            {
                toolStripStatusLabel1.BackColor = color ?? Color.White;
            }
            else
            {
                toolStripStatusLabel1.BackColor = Color.White;
            }
        }

        private void LoadTexture()
        {
            treeview_texture.Nodes.Clear();
            // The config value is a comma-separated list of material IDs, and an empty value turns
            // the filter off. The code later calls Trim on this value, so the setting must exist.
            string commonTextureIDs = BllInstance.Configbll.GetValue("CommonTextureBridge");
            if (com_St_Ele.SelectedItem != null)
            {
                SystemModel mode = com_St_Ele.SelectedItem as SystemModel;

                #region 加载每个系统下 有几个材质及常用材料

                // IDs of materials already used in the selected system are merged into the common
                // list, so they appear in the tree even if they were not marked as common. When
                // the list is empty, the merge is skipped and the filter stays off.
                List<string> textureids = BllInstance.Waterbll.GetTextureidsBySystemID(mode.ID);
                if (commonTextureIDs != null && !string.IsNullOrEmpty(commonTextureIDs.ToString().Trim()))
                {
                    List<string> currentCommonTextureids = commonTextureIDs.ToString().Split(',').ToList();
                    foreach (var id in textureids)
                    {
                        if (!currentCommonTextureids.Contains(id)) currentCommonTextureids.Add(id);
                    }
                    commonTextureIDs = string.Join(",", currentCommonTextureids);
                }

                #endregion
            }
            List<string> saveTextureIDs = new List<string>();
            // Takes only tray materials, ordered by typeorderid and grouped by textureType, so
            // each group becomes one parent node, added in that order.
            foreach (IGrouping<string, TextureModel> group in from predicate in this.list_texture
                                                              where predicate.systemName == "桥架"
                                                              orderby predicate.typeorderid
                                                              group predicate by predicate.textureType)
            {
                TreeNode parentNode = new TreeNode();
                parentNode.Name = group.Key;
                parentNode.Text = group.Key;
                this.treeview_texture.Nodes.Add(parentNode);
                parentNode.ImageKey = "dir1.png";


                // The group key must be the name of a TextureType member, or Enum.Parse throws and
                // the tree stops loading.
                object enu = Enum.Parse(typeof(TextureType), group.Key);
                FieldInfo fieldInfo = enu.GetType().GetField(enu.ToString());
                string strCon = enu.ToString();

                foreach (TextureModel model in group.OrderBy(predicate => predicate.orderID))
                {
                    TreeNode childNode = new TreeNode();
                    childNode.Name = model.name;
                    childNode.Text = model.name;
                    childNode.ImageKey = "file1.png";
                    childNode.Tag = model;
                    // A node whose ID is not in a non-empty filter is skipped before it is added
                    // to the tree or to saveTextureIDs.
                    if (!string.IsNullOrEmpty(commonTextureIDs.Trim()) && !commonTextureIDs.Split(',').Contains(model.ID))
                    {
                        continue;
                    }
                    saveTextureIDs.Add(model.ID);
                    parentNode.Nodes.Add(childNode);
                    // Each visible material gets its own context menu. Item Tags carry either the
                    // TextureModel or the TreeNode, depending on what each handler needs.
                    ContextMenu context = new ContextMenu();
                    MenuItem transferItem = new MenuItem("迁移数据", new System.EventHandler(this.TransferMenuItemClick));
                    transferItem.Tag = model;
                    MenuItem renameItem = new MenuItem("重命名", new System.EventHandler(RenameItemClick));
                    renameItem.Tag = childNode;
                    MenuItem locationItem = new MenuItem("转到大表", new System.EventHandler(LocationToMenuItemClick));
                    locationItem.Tag = model;
                    MenuItem copyItem = new MenuItem("复制该材质", new System.EventHandler(CopyMenuItemClick));
                    copyItem.Tag = childNode;
                    MenuItem addTextureItem = new MenuItem("新增、查询材质", new System.EventHandler(AddTextureMenuItemClick));
                    addTextureItem.Tag = model;
                    MenuItem expandAllItem = new MenuItem("展开所有节点", new System.EventHandler(ExpandAllMenuItemClick));
                    MenuItem collapseAllItem = new MenuItem("折叠所有节点", new System.EventHandler(CollapseAllMenuItemClick));
                    context.MenuItems.Add(transferItem);
                    context.MenuItems.Add(renameItem);
                    context.MenuItems.Add(locationItem);
                    context.MenuItems.Add(copyItem);
                    context.MenuItems.Add(addTextureItem);
                    context.MenuItems.Add(expandAllItem);
                    context.MenuItems.Add(collapseAllItem);
                    childNode.ContextMenu = context;
                }
                #region 查询子节点，如果在表里存在，更换图片
                // Looking up the parent by group.Key works because the parent node's Name was set
                // to that key.
                foreach (TreeNode item2 in this.treeview_texture.Nodes[group.Key].Nodes)
                {
                    #region -->已存在时添加图片
                    桥架和防雷接地计算窗口.NodeWaterMatcher class1 = new 桥架和防雷接地计算窗口.NodeWaterMatcher();
                    class1.treenode = (TreeNode)item2;
                    if (this.allWaterList != null)
                    {
                        // A child whose node NodeWaterMatcher.IsMatch accepts for some entry in
                        // allWaterList gets the "file2" image, and so does its parent folder.
                        // Nothing is marked when allWaterList is null.
                        if (this.allWaterList.Exists(new Predicate<WaterModel>(class1.IsMatch)))
                        {
                            class1.treenode.ImageKey = "file2.png";
                            class1.treenode.Parent.ImageKey = "dir2.png";
                        }
                    }
                    #endregion
                }

                #endregion
            }
            // Writes back exactly the IDs that were shown, including the merged system IDs. If the
            // filter started empty, every tray material is saved, so the filter is on from the
            // next load.
            BllInstance.Configbll.Save("CommonTextureBridge", string.Join(",", saveTextureIDs), "常用材质");
        }
    }
}
