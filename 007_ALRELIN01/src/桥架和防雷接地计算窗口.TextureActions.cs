/*
 * Handles the right-click actions of the material tree, the click handlers of two text boxes, and
 * the form's activation and disposal. Locating and finding both look a material up in list_texture
 * and double-click its node in treeview_texture to load it. If the node is not under its type
 * group, they add its ID to the comma-separated "CommonTextureBridge" config value, rebuild the
 * tree with LoadTexture and search again. Transfer moves Waterbll data from one material to
 * another, reloads the cached allWaterList, and then selects the target node or creates it.
 * toolsAction appends toolbox results to the text box held in tempTx and keeps their DBResult
 * records in its Tag dictionary, while CopyAction adds a system to the combo box and reselects the
 * project. The click and Activated handlers pass the current form, control and SystemModel to
 * BasicCADFunc.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;
using Jalrelio.Windows.Messaging;
using Jalrelio.Windows;

namespace ALRELIN._0._1
{
    public partial class 桥架和防雷接地计算窗口 : Form, IMessageFilter
    {
        #region 常用材质右键事件
        /// <summary>
        /// 定位到材质
        /// </summary>
        /// <param name="textureID"></param>
        private void ToLocationAction(string textureID, string specificationname)
        {
            // If no model has this ID, the loop body never runs and the method does nothing.
            var a = list_texture.FirstOrDefault(x => x.ID == textureID);
            // Every pass ends at the final break, so this loop runs at most once and acts as an if
            // that can be left early.
            while (a != null)
            {
                bool b = false;
                // Only the children of the material's own type group are searched. Every node that
                // matches is double-clicked, and b records that at least one was found.
                foreach (TreeNode node in this.treeview_texture.Nodes[a.textureType].Nodes)
                {
                    var texturemodel = node.Tag as TextureModel;
                    // Nodes without a TextureModel tag are skipped.
                    if (texturemodel == null)
                    {
                        continue;
                    }
                    if (texturemodel.ID == textureID)
                    {
                        b = true;
                        // Builds left-button, two-click event args at the current mouse position,
                        // so the same handler a real double-click runs loads the material's data.
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                    }
                }
                // The material has no node under its group yet, so it is added to the common list
                // before searching again.
                if (!b)
                {
                    //把常用材质后缀添加材质id
                    string value = BllInstance.Configbll.GetValue("CommonTextureBridge");
                    // For example, the stored value "a1,b2" with ID "c3" is saved as "a1,b2,c3".
                    // An ID already present is not added again.
                    List<string> list = value.Split(',').ToList();
                    if (!list.Contains(textureID))
                        list.Add(textureID);//添加id
                    BllInstance.Configbll.Save("CommonTextureBridge", string.Join(",", list), "桥架的常用材质");
                    // The tree is rebuilt so that the newly saved ID gets a node, and the loop
                    // below repeats the search on the new nodes.
                    LoadTexture();//销毁节点的所用材质
                    //展开常用材质
                    foreach (TreeNode node in this.treeview_texture.Nodes[a.textureType].Nodes)
                    {
                        var texturemodel = node.Tag as TextureModel;
                        if (texturemodel == null)
                            continue;
                        if (texturemodel.ID == textureID)
                        {
                            b = true;
                            treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                        }
                    }
                }
                // Collapses every group, then expands only the material's group so the loaded node
                // stays visible.
                this.treeview_texture.CollapseAll();
                this.treeview_texture.Nodes[a.textureType].Expand();
                foreach (DataGridViewRow row in this.dgv_Specific.Rows)
                {
                    // Selects only the first row whose trimmed 规格 cell equals specificationname.
                    // It then calls the click handler with null args, running the same load as a
                    // user click.
                    if (row.Cells[0].Value != null && row.Cells["规格"].Value.ToString().Trim() == specificationname)
                    {
                        this.dgv_Specific.ClearSelection();
                        row.Selected = true;
                        this.dgv_Specific.CurrentCell = row.Cells[0];
                        this.dgv_Specific_Click(this.dgv_Specific, null);
                        break;
                    }
                }
                break;
            }
        }
        /// <summary>
        /// 查找材质
        /// </summary>
        /// <param name="textureID"></param>
        private void findTextureAction(string textureID)
        {
            // Follows the same lookup, load and common-list steps as ToLocationAction, but selects
            // no specification row afterwards.
            TextureModel modelA = list_texture.FirstOrDefault(x => x.ID == textureID);
            while (modelA != null)
            {
                //跳转到定位到材质
                bool b = false;
                foreach (TreeNode node in this.treeview_texture.Nodes[modelA.textureType].Nodes)
                {
                    var texturemodel = node.Tag as TextureModel;
                    if (texturemodel == null)
                        continue;
                    if (texturemodel.ID == textureID)
                    {
                        b = true;
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                    }
                }
                // Reached only when no node under the type group carries this ID.
                if (!b)
                {
                    //把常用材质后缀添加材质id
                    string value = BllInstance.Configbll.GetValue("CommonTextureBridge");
                    List<string> list = value.Split(',').ToList();
                    if (!list.Contains(textureID))
                        list.Add(textureID);//添加id
                    BllInstance.Configbll.Save("CommonTextureBridge", string.Join(",", list), "桥架的常用材质");
                    LoadTexture();//销毁节点的所用材质
                    foreach (TreeNode node in this.treeview_texture.Nodes[modelA.textureType].Nodes)
                    {
                        var texturemodel = node.Tag as TextureModel;
                        if (texturemodel == null)
                            continue;
                        if (texturemodel.ID == textureID)
                        {
                            b = true;
                            treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                        }
                    }
                }
                // Leaves only the material's group expanded.
                this.treeview_texture.CollapseAll();
                this.treeview_texture.Nodes[modelA.textureType].Expand();
                break;
            }
        }

        /// <summary>
        /// Callback of the material editor: a 桥架 material with the same system and name is
        /// reused, otherwise the new one is saved after the materials of its type. Either way it
        /// is listed in CommonTextureBridge and opened in the tree.
        /// </summary>
        private void AddAndUpdateTextureAction(TextureModel model)
        {
            var textureModel = BllInstance.Texturebll.GetModel(model.systemName, model.name);
            if (textureModel != null && textureModel.systemName == "桥架")
                model = textureModel;
            else
            {
                if (string.IsNullOrEmpty(model.name.Trim())) return;
                var sametype = list_texture.Where(predicate => predicate.textureType == model.textureType).ToList();
                model.ID = Guid.NewGuid().ToString();
                model.systemName = "桥架";
                // The new material goes after the others of its type: orders 1, 2 and 5 give 6.
                model.orderID = sametype.Count == 0 ? 1 : sametype.Max(predicate => predicate.orderID) + 1;
                if (sametype.Count > 0) model.typeorderid = sametype[0].typeorderid;
                BllInstance.Texturebll.Save(model);
                list_texture.Add(model);
            }
            findTextureAction(model.ID);
        }
        /// <summary>
        /// 材质迁移
        /// </summary>
        /// <param name="oldtexturemodel">旧的 id材质</param>
        /// <param name="newtexturemodel">新的材质</param>
        /// <returns></returns>
        private void TransferTextureAction(TextureModel oldtexturemodel,  TextureModel newtexturemodel)
        {
            // allWaterList is loaded from the selected system ID and project text only when it is
            // empty. The reload after the transfer runs every time.
            if (allWaterList.Count == 0)
                this.allWaterList = BllInstance.Waterbll.GetSet(new[] { (com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text });
            var model = allWaterList.FirstOrDefault(x => x.TextureID == newtexturemodel.ID);
            // The target already has rows, so the user is asked whether to append. Answering No
            // returns before anything is moved.
            if (model != null)
            {
                //存在就提示是否追加
                var dr = NoticeBox.ShowBox(null, string.Format("检测材质\"{0}\"下有数据，是否继续追加？", newtexturemodel.name), MessageBoxButtons.YesNo);
                if (dr == System.Windows.Forms.DialogResult.No)
                    return;
            }
            // Moves the data from the old material ID to the new one within the current system and
            // project. The cache is then reloaded so that it reflects the move.
            BllInstance.Waterbll.TransferData((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text, oldtexturemodel.ID, newtexturemodel.ID);
            this.allWaterList = BllInstance.Waterbll.GetSet(new[] { (com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text });
            bool isImport = false;
            // Searches every group for the target's node. On a match it collapses the tree,
            // expands that group and double-clicks the node, and isImport ends both loops.
            foreach (TreeNode item in this.treeview_texture.Nodes)
            {
                foreach (TreeNode item2 in item.Nodes)
                {
                    var texturemodelitem2 = item2.Tag as TextureModel;
                    if (texturemodelitem2.ID == newtexturemodel.ID)
                    {
                        isImport = true;
                        treeview_texture.CollapseAll();
                        this.treeview_texture.Nodes[texturemodelitem2.textureType].Expand();
                        // Indexing Nodes by a string looks the node up by its Name, which matches
                        // the model name in nodes built the way the one below is built.
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(treeview_texture.Nodes[texturemodelitem2.textureType].Nodes[texturemodelitem2.name], MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                        break;
                    }
                }
                if (isImport == true)
                    break;
            }
            // The target has no node, so it is added to the common list and a node with its own
            // context menu is built under its type group.
            if (isImport == false)
            {
                //迁移后，查看应该迁移到的所用常用材质不存在，则添加节点并且再次添加这些节点的右键菜单
                string value = BllInstance.Configbll.GetValue("CommonTextureBridge");
                // A null config value means no node is created and nothing is saved.
                if (value != null)
                {
                    var strArr = value.Split(',').ToList();
                    // If the ID is already listed but no node was found, nothing is created.
                    if (!strArr.Contains(newtexturemodel.ID))
                    {
                        strArr.Add(newtexturemodel.ID);
                        var node = treeview_texture.Nodes[newtexturemodel.textureType];
                        TreeNode treenode = new TreeNode();
                        treenode.Name = newtexturemodel.name;
                        treenode.Text = newtexturemodel.name;
                        treenode.ImageKey = "file2.png";
                        // The tag holds the model, so later searches that compare TextureModel.ID
                        // find this node.
                        treenode.Tag = newtexturemodel;
                        node.Nodes.Add(treenode);
                        ContextMenu contextmenu = new ContextMenu();
                        // The rename and copy items are tagged with the tree node, and the
                        // transfer, locate and add items are tagged with the model.
                        MenuItem firstMenuItem = new MenuItem("迁移数据", new EventHandler(TransferMenuItemClick));
                        firstMenuItem.Tag = newtexturemodel;
                        MenuItem treenodecopytouchang = new MenuItem("重命名", new EventHandler(RenameItemClick));
                        treenodecopytouchang.Tag = treenode;
                        MenuItem locationMenuItem = new MenuItem("转到大表", new EventHandler(LocationToMenuItemClick));
                        locationMenuItem.Tag = newtexturemodel;
                        MenuItem copythisTextureItemClick = new MenuItem("复制该材质", new EventHandler(CopyMenuItemClick));
                        copythisTextureItemClick.Tag = treenode;
                        MenuItem addTextureTypeItemClick = new MenuItem("新增、查询材质", new EventHandler(AddTextureMenuItemClick));
                        addTextureTypeItemClick.Tag = newtexturemodel;
                        MenuItem zhankaiItemClick = new MenuItem("展开所有节点", new EventHandler(ExpandAllMenuItemClick));
                        MenuItem zhedieItemClick = new MenuItem("折叠所有节点", new EventHandler(CollapseAllMenuItemClick));
                        contextmenu.MenuItems.Add(firstMenuItem);
                        contextmenu.MenuItems.Add(treenodecopytouchang);
                        contextmenu.MenuItems.Add(locationMenuItem);
                        contextmenu.MenuItems.Add(copythisTextureItemClick);
                        contextmenu.MenuItems.Add(addTextureTypeItemClick);
                        contextmenu.MenuItems.Add(zhankaiItemClick);
                        contextmenu.MenuItems.Add(zhedieItemClick);

                        treenode.ContextMenu = contextmenu;
                        //再次双击该节点，是其右键信息
                        treeview_texture_NodeMouseDoubleClick(this.treeview_texture, new TreeNodeMouseClickEventArgs(treenode, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                        //更改配置刘中常用材质后缀
                        var newvalue = String.Join(",", strArr);
                        // The updated ID list is saved only after the node has been added and
                        // loaded.
                        BllInstance.Configbll.Save("CommonTextureBridge", newvalue, "常用材质");
                    }
                }
            }
        }
        /// <summary>
        /// 追加到公式文本
        /// </summary>
        /// <param name="text"></param>
        /// <param name="dbresultlist"></param>
        private void toolsAction(string text, List<DBResult> dbresultlist)
        {
            // When the active box is txt_Multiple, results go under the key "工具箱". Any other box
            // stores them under "工具箱数据" and is checked for a duplicate term first.
            if (this.tempTx.Name == this.txt_Multiple.Name)
            {
                List<string> l = new List<string>();
                // The pattern tries decimals before integers, so "2+1.5" yields "2" and "1.5"
                // rather than "1" and "5".
                Regex rg = new Regex(@"\d+\.\d+|\d+");
                foreach (Match match in rg.Matches(this.txt_Multiple.Text))
                {
                    l.Add(match.Value);
                }
                // Creates the Tag dictionary when it is missing. Each result goes into the "工具箱"
                // list, which is created on first use.
                var tag = this.txt_Multiple.Tag == null ? new Dictionary<string, List<DBResult>>() : this.txt_Multiple.Tag;
                var b = tag as Dictionary<string, List<DBResult>>;
                foreach (var item in dbresultlist)
                {
                    l.Add(item.Result);
                    if (!b.ContainsKey("工具箱"))
                        b.Add("工具箱", new List<DBResult>());
                    b["工具箱"].Add(item);
                }
                // The new text is the old text and text joined by "+". For example, "3" and "2*4"
                // give "3+2*4", and an empty box gives "+2*4".
                l.Clear();
                l.Add(tempTx.Text);
                l.Add(text);
                this.tempTx.Text = String.Join("+", l);
                this.tempTx.Tag = b;
            }
            else
            {
                var tag = this.tempTx.Tag;
                Dictionary<string, List<DBResult>> tag2 = new Dictionary<string, List<DBResult>>();
                var p = tag2 as Dictionary<string, List<DBResult>>;
                // Splits the formula on "+" and compares each term with the trimmed text. An exact
                // match asks the user, and answering No leaves both Tag and text unchanged.
                if (this.tempTx.Text.Split('+').Contains(text.Trim()))
                {
                    DialogResult checkdialog = NoticeBox.ShowBox(null, string.Format("计算式中存在“{0}”,是否继续追加？", text), MessageBoxButtons.YesNo);
                    if (checkdialog == System.Windows.Forms.DialogResult.No)
                        return;
                }
                // Reuses the existing Tag dictionary so that earlier results are kept. A null
                // dbresultlist adds nothing.
                if (this.tempTx.Tag != null) p = this.tempTx.Tag as Dictionary<string, List<DBResult>>;
                if (dbresultlist != null)
                {
                    if (!p.ContainsKey("工具箱数据"))
                        p.Add("工具箱数据", new List<DBResult>());
                    p["工具箱数据"].AddRange(dbresultlist);
                }
                this.tempTx.Tag = p;
                // Strips "+" from both ends before joining. For example, "1+" and "+2" become
                // "1+2", and an empty box takes text alone.
                if (string.IsNullOrEmpty(this.tempTx.Text.Trim()))
                {
                    this.tempTx.Text = (text).Trim('+');
                }
                else
                {
                    this.tempTx.Text = this.tempTx.Text.Trim('+') + "+" + (text).Trim('+');
                }
                // Returns focus to the box so the user can keep editing the formula.
                this.tempTx.Focus();
            }
        }
        /// <summary>
        /// 复制该材质
        /// </summary>
        /// <param name="type"></param>
        /// <param name="systemmodel"></param>
        /// <param name="newprojectname"></param>
        private void CopyAction(string type, SystemModel systemmodel, string newprojectname)
        {
            //添加sys
            var source = com_St_Ele.DataSource as SystemModel[];
            var list = source.ToList();
            // A system not yet in the combo box is appended and announced. A system already listed
            // only triggers the reselection below.
            var model = list.FirstOrDefault(x => x.ID == systemmodel.ID);
            //获取工程下拉的当前选中项
            var oldProjectName = this.com_St_Ele.SelectedItem as SystemModel;
            if (model == null)
            {
                // The handler is detached while DataSource is cleared and rebound, so rebinding
                // does not run the selection logic partway through. It is attached again
                // afterwards.
                this.com_St_Ele.SelectedIndexChanged -= new EventHandler(this.com_St_Ele_SelectedIndexChanged);
                this.com_St_Ele.DataSource = null;
                model = systemmodel;
                list.Add(model);
                this.com_St_Ele.DataSource = list.ToArray();
                this.com_St_Ele.DisplayMember = "name";
                this.com_St_Ele.ValueMember = "ID";
                if (oldProjectName != null)
                    this.com_St_Ele.SelectedValue = oldProjectName.ID;
                this.com_St_Ele.SelectedIndexChanged += new EventHandler(this.com_St_Ele_SelectedIndexChanged);
                // Sends instancePath and the new model to listeners under the "AddSystem" token.
                messenger.Send(new Jalrelio.Windows.Messaging.Message<object[]>(new object[] { instancePath, model }), "AddSystem");
            }

            // Calls the handler directly to reload the project list for the current system.
            com_St_Ele_SelectedIndexChanged(null, null);
            if (!string.IsNullOrEmpty(newprojectname))
            {
                // Selects the first project whose text equals newprojectname. A null or empty name
                // skips the selection.
                for (int i = 0; i < com_Enam_Ele.Items.Count; i++)
                {
                    if (com_Enam_Ele.Items[i].ToString() == newprojectname)
                    {
                        com_Enam_Ele.SelectedIndex = i;
                        break;
                    }
                }
            }
            // ChangeText runs only after the system and project selections are settled.
            ChangeText();
        }

        /// <summary>
        /// Only colours btn_Frh red, marking that the big table needs 数据同步.
        /// </summary>
        private void ChangeText()
        {
            btn_Frh.BackColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Refills the project names of the selected system (sorted by orderID), selects the first
        /// and rebuilds the material tree.
        /// </summary>
        private void com_St_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            com_Enam_Ele.Items.Clear();
            com_Enam_Ele.Text = string.Empty;
            string systemid = (com_St_Ele.SelectedItem as SystemModel).ID;
            var projectList = BllInstance.Projectbll.GetSet();
            if (projectList != null)
            {
                foreach (var item in projectList.Where(predicate => predicate.SystemID == systemid).OrderBy(predicate => predicate.orderID))
                    com_Enam_Ele.Items.Add(item.name);
            }
            if (com_Enam_Ele.Items.Count > 0)
                com_Enam_Ele.SelectedIndex = 0;
            else
                com_Enam_Ele_SelectedIndexChanged(com_Enam_Ele, null);
        }

        /// <summary>
        /// Takes up the project name in the box: its records, next position number and multiplier
        /// are loaded and the tree is rebuilt.
        /// </summary>
        private void com_Enam_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            string name = com_Enam_Ele.Text.Trim();
            string systemid = (com_St_Ele.SelectedItem as SystemModel).ID;
            if (!string.IsNullOrEmpty(name) && !com_Enam_Ele.Items.Contains(name)) com_Enam_Ele.Items.Add(name);
            allWaterList = BllInstance.Waterbll.GetSet(systemid, name);
            positionIndex = BllInstance.Waterbll.GetMaxID(systemid, name);
            ProjectModel project = BllInstance.Projectbll.GetModel(systemid, name);
            txt_Multiple.Text = project == null ? "1" : project.Multiple.ToString();
            txt_Multiple.Tag = project == null ? null : StaticHelper.BinaryDeserialize(project.Multiplelocation);
            LoadTexture();
        }

        /// <summary>
        /// A typed project name is taken up like a chosen one and its multiplier saved, so a new
        /// name becomes a project.
        /// </summary>
        private void com_Enam_Ele_LostFocus(object sender, EventArgs e)
        {
            com_Enam_Ele_SelectedIndexChanged(sender, e);
            UpdateMultiple();
        }

        /// <summary>
        /// Enables the three input panels only while the shared database is still the file this
        /// window was opened on, and says so in the status strip.
        /// </summary>
        private void Instance_AgainLoad()
        {
            bool state = this.instancePath == SqliteHelper.Instance.path;
            panel5.Enabled = panel6.Enabled = panel7.Enabled = state;
            if (!state)
                SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", System.Drawing.Color.Red);
            else SetStripStatus();
        }

        /// <summary>
        /// Hands the enlarged multiplier box's text and recorded results back to txt_Multiple,
        /// removes the enlarged box and saves the multiplier; nothing happens while the form is
        /// hidden for a pick in the drawing.
        /// </summary>
        private void txt_BigMultiple_LostFocus(object sender, EventArgs e)
        {
            if (!this.Visible) return;
            txt_Multiple.Text = (sender as TextBox).Text;
            txt_Multiple.Tag = (sender as TextBox).Tag;
            StaticHelper.updateformulacell(txt_Multiple, "倍数", com_St_Ele.Text, com_Enam_Ele.Text, "倍数", null, step);
            pnl_Ele.Controls.Remove(sender as TextBox);
            UpdateMultiple();
        }
        #endregion

        #region 文本框事件
        /// <summary>
        /// 清除原先事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_Enam_Ele_MouseClick(object sender, MouseEventArgs e)
        {
            // Clears any data held by BasicCADFunc when the project box is clicked.
            BasicCADFunc.CLearData();
        }

        private void txt_Multiple_MouseClick(object sender, MouseEventArgs e)
        {
            // Resets BasicCADFunc before the form, the clicked box and the current data are
            // registered.
            BasicCADFunc.CLearData();
            BasicCADFunc.CLearData();
            //注意这三个都是调用,客户端获取WinForm 中当前的SystemModel/plateModel/PackSpecifModel数据
            BasicCADFunc.SetForm(this);
            BasicCADFunc.SetControl(sender as TextBox);
            var temp = this.com_St_Ele.SelectedItem;
            var model = temp as SystemModel;
            BasicCADFunc.SetData("SystemModel", model);
            // The name is the project text plus ":倍数", so project "A" gives "A:倍数".
            BasicCADFunc.SetData("name", string.Format("{0}:倍数", this.com_Enam_Ele.Text));
        }
        #endregion

        #region 公共方法，例如加载/关闭 方法
        /// <summary>
        /// 激活时设置自己程序所用参数
        /// </summary>
        private void 桥架和防雷接地计算窗口_Activated(object sender, EventArgs e)
        {
            // Registers this form with BasicCADFunc each time it gains focus, so CAD calls target
            // this window.
            BasicCADFunc.SetForm(this);
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only when disposing is true, then lets the base
            // Form release its own resources. A closed window takes no more messages (its
            // AddBigSystem handler would reload its old file's materials into the current file's
            // common list).
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            messenger.Unregister(this);
            base.Dispose(disposing);
        }
        #endregion
    }
}
