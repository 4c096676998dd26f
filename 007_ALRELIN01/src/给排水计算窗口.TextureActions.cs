/*
 * Handles the material tree's actions in the water supply and drainage window: adding or finding a
 * material, jumping to a material and size, moving data between materials, copying a system, and
 * committing the multiplier box. Each material is a child node under a top-level node keyed by its
 * textureType; the node's Tag holds its TextureModel, and its context menu items carry either the
 * model or the node in their own Tag. The materials shown in the tree are kept as a comma-joined
 * ID list under the config key "CommonTextureWater", and adding, locating and transferring all
 * append the material's ID to it when missing. Selection is driven by calling the tree's click and
 * double-click handlers directly with built event args, so those handlers refresh the size grid
 * and data panels.
 */
using Jalrelio.Windows.Messaging;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Transfer;
namespace ALRELIN._0._1
{
    public partial class 给排水计算窗口 : System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// Reuses a stored 给排水 material with the same system and name, or otherwise creates and
        /// saves a new one with default sizes; either way the resulting ID is registered in
        /// CommonTextureWater at the end.
        /// </summary>
        private void AddAndUpdateTextureAction(TextureModel model)
        {
            var textureModel = BllInstance.Texturebll.GetModel(model.systemName, model.name);
            if (textureModel != null && textureModel.systemName == "给排水")
            {
                // Copying the stored ID onto the caller's model makes the config step below
                // register the existing record rather than an unsaved one.
                model.ID = textureModel.ID;
                AddTextureNode(textureModel);
            }
            else
            {
                // A blank or whitespace-only name stops here, before anything is saved and before
                // the config list is changed.
                if (string.IsNullOrEmpty(model.name.Trim())) return;
                // The selected system's materials of the same textureType set the ordering: the
                // new orderID is one past their highest, so orders 1, 2 and 5 give 6, and
                // typeorderid is taken from the first of them.
                var list = BllInstance.Texturebll.GetSet((com_St_Ele.SelectedItem as SystemModel).systemtype);
                if (list == null) throw new NullReferenceException("没有材质");
                var list2 = list.Where(a => a.textureType == model.textureType);
                model.ID = Guid.NewGuid().ToString();
                model.orderID = list2.Max(predicate => predicate.orderID) + 1;
                model.systemName = "给排水";
                var firstOfType = list2.FirstOrDefault();
                if (firstOfType != null) model.typeorderid = firstOfType.typeorderid;

                BllInstance.Texturebll.Save(model);
                // Every newly created material gets these 23 sizes, DN15 to DN1000, each saved
                // with a null order and the default-size remark.
                string[] specifications = new string[]{ "DN15", "DN20", "DN25", "DN32", "DN40", "DN50", "DN65", "DN80",
                    "DN100", "DN125", "DN150", "DN200", "DN250", "DN300", "DN350", "DN400", "DN450", "DN500",
                    "DN600", "DN700", "DN800", "DN900", "DN1000"};

                foreach (string s in specifications)
                {
                    string guid = System.Guid.NewGuid().ToString();
                    string name = s; int? orderID = null;
                    var cmb_Specification = new SpecificationsModel(guid, name, orderID, model.ID, "新材质的默认规格");
                    BllInstance.Specificationsbll.Save(cmb_Specification);
                }
                AddTextureNode(model);
            }
            string oldTextureWaters = BllInstance.Configbll.GetValue("CommonTextureWater");
            // The ID is appended only when absent, so adding the same material twice leaves one
            // entry in the saved list.
            var ids = oldTextureWaters.Split(',').ToList();
            if (!ids.Contains(model.ID)) ids.Add(model.ID);
            BllInstance.Configbll.Save("CommonTextureWater", string.Join(",", ids), "常用材质");
        }

        /// <summary>
        /// Returns silently for an ID not in list_texture. Otherwise it double-clicks the
        /// material's node; if the tree lacks it, the ID is registered in CommonTextureWater, the
        /// tree is reloaded and the search is repeated. Finally the grid row for the given size is
        /// selected and clicked.
        /// </summary>
        private void ToLocationAction(string textureID, string specificationname)
        {
            var texturemodel = list_texture.FirstOrDefault(predicate => predicate.ID == textureID);
            if (texturemodel == null) return;
            bool isadded = false;
            // Only the group whose key is the material's textureType is searched.
            foreach (TreeNode node in treeview_texture.Nodes[texturemodel.textureType].Nodes)
            {
                var nodeTexutreModel = node.Tag as TextureModel;
                if (nodeTexutreModel == null) continue;
                if (nodeTexutreModel.ID == textureID)
                {
                    isadded = true;
                    treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node,
                            MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                }
            }
            // Still false means the material was not among the shown materials, so it must be
            // registered before LoadTexture can show it.
            if (!isadded)
            {
                var saveids = BllInstance.Configbll.GetValue("CommonTextureWater");
                var ids = saveids.Split(',').ToList();
                if (!ids.Contains(textureID)) ids.Add(textureID);
                BllInstance.Configbll.Save("CommonTextureWater", string.Join(",", ids), "给排水的常用材质");
                LoadTexture();
                foreach (TreeNode node in treeview_texture.Nodes[texturemodel.textureType].Nodes)
                {
                    var nodeTexutreModel = node.Tag as TextureModel;
                    if (nodeTexutreModel == null) continue;
                    if (nodeTexutreModel.ID == textureID)
                    {
                        isadded = true;
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node,
                               MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                    }
                }
            }
            // Collapsing everything and then expanding only this group leaves just the material's
            // group open.
            treeview_texture.CollapseAll();
            treeview_texture.Nodes[texturemodel.textureType].Expand();
            foreach (DataGridViewRow specificationRow in dgv_Specific.Rows)
            {
                // Rows with an empty first cell are skipped; the 规格 cell is trimmed but
                // specificationname is not, and the first matching row wins.
                if (specificationRow.Cells[0].Value != null)
                    if (specificationRow.Cells["规格"].Value.ToString().Trim() == specificationname)
                    {
                        dgv_Specific.ClearSelection();
                        specificationRow.Selected = true;
                        // Setting CurrentCell and then calling the click handler with null args
                        // makes the grid load as if the user had clicked that row.
                        dgv_Specific.CurrentCell = specificationRow.Cells[0];
                        dgv_Specific_Click(dgv_Specific, null);
                        break;
                    }
            }
        }


        /// <summary>
        /// Builds a material node with its context menu and adds it to its group, then selects it
        /// and fires the click handler. Name and Text are both the material name, so when the group
        /// already holds a node of that name, no node is added and that existing node is selected.
        /// </summary>
        private void AddTextureNode(TextureModel model)
        {
            TreeNode node = new TreeNode();
            node.Name = model.name;
            node.Text = model.name;
            node.ImageKey = "file1.png";
            node.Tag = model;
            System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();
            MenuItem transferMenuItem = new MenuItem("迁移数据", new EventHandler(TransferMenuItemClick));
            // Transfer, go-to and add/find items carry the model; rename and copy carry the node,
            // so their handlers can act on the tree node itself.
            transferMenuItem.Tag = model;
            MenuItem menu_Rename = new MenuItem("重命名", new EventHandler(RenameItemClick));
            menu_Rename.Tag = node;
            MenuItem locationToMenuItem = new MenuItem("转到大表", new EventHandler(LocationToMenuItemClick));
            locationToMenuItem.Tag = model;
            MenuItem copy = new MenuItem("复制该材质", new EventHandler(CopyMenuItemClick));
            copy.Tag = node;
            MenuItem addTextureMenuItem = new MenuItem("新增、查询材质", new EventHandler(AddTextureMenuItemClick));
            addTextureMenuItem.Tag = model;
            MenuItem expandAllMenu = new MenuItem("展开所有节点", new EventHandler(ExpandAllMenuItemClick));
            MenuItem collapseAllMenu = new MenuItem("折叠所有节点", new EventHandler(CollapseAllMenuItemClick));
            contextMenu.MenuItems.Add(transferMenuItem);
            contextMenu.MenuItems.Add(menu_Rename);
            contextMenu.MenuItems.Add(locationToMenuItem);
            contextMenu.MenuItems.Add(copy);
            contextMenu.MenuItems.Add(addTextureMenuItem);
            contextMenu.MenuItems.Add(expandAllMenu);
            contextMenu.MenuItems.Add(collapseAllMenu);
            node.ContextMenu = contextMenu;
            if (!treeview_texture.Nodes[model.textureType].Nodes.ContainsKey(node.Text)) treeview_texture.Nodes[model.textureType].Nodes.Add(node);
            treeview_texture.Nodes[model.textureType].Expand();
            // selectedTexture and thisNode are shared fields set before the click handler runs;
            // thisNode is found by name, so it is the node already in the tree.
            selectedTexture = model;
            thisNode = treeview_texture.Nodes[model.textureType].Nodes[node.Text];
            treeview_texture.SelectedNode = thisNode;
            treeview_texture_NodeMouseClick(treeview_texture, new TreeNodeMouseClickEventArgs((TreeNode)thisNode, MouseButtons.Left, 1, 0, 0));
        }

        /// <summary>
        /// Opens a material by ID, looking its node up by name inside its type's group.
        /// </summary>
        private void findTextureAction(string textureID)
        {
            var texturemodel = list_texture.FirstOrDefault(predicate => predicate.ID == textureID);
            treeview_texture.CollapseAll();
            treeview_texture.Nodes[texturemodel.textureType].Expand();
            // The double-click is sent only when the material's node exists in its group.
            var targetNode = treeview_texture.Nodes[texturemodel.textureType].Nodes[texturemodel.name];
            if (targetNode != null)
            {
                treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(targetNode,
                        MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
            }
        }

        #region 迁移材质
        /// <summary>
        /// Moves the selected system's data for the current project (com_Enam_Ele.Text) from the
        /// old material to the new one. The user is asked first when the target already has rows.
        /// Afterwards the panels and the allWaterList cache are rebuilt, and the target is opened
        /// in the tree or added to it.
        /// </summary>
        private void TransferTextureAction(TextureModel oldtexturemodel, TextureModel newtexturemodel)
        {
            if (tempTx != null) tempTx.Text = null;
            // allWaterList is loaded lazily when empty; it is used here only to see whether the
            // target material already has rows.
            if (allWaterList.Count == 0) allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            var exist_Water_New = allWaterList.FirstOrDefault(predicate => predicate.TextureID == newtexturemodel.ID);
            if (exist_Water_New != null)
            {
                DialogResult dr = NoticeBox.ShowBox(null, string.Format("检测材质\"{0}\"下有数据，是否继续追加？", newtexturemodel.name), MessageBoxButtons.YesNo);
                if (dr == DialogResult.No) return;
            }
            BllInstance.Waterbll.TransferData((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text, oldtexturemodel.ID, newtexturemodel.ID);

            // A panel is rebuilt for each entry in StaticHelper.waterguids after the move.
            foreach (var item in StaticHelper.waterguids)
            {
                AddPanel(item);
            }
            // Reloaded after the move so the cache matches the stored data.
            allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            bool isContainTextureNode = false;
            // Searches every group and leaves both loops at the first node whose material ID
            // matches the target.
            foreach (TreeNode node in treeview_texture.Nodes)
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    var texturemodel = childNode.Tag as TextureModel;
                    if (texturemodel.ID == newtexturemodel.ID)
                    {
                        isContainTextureNode = true;
                        treeview_texture.CollapseAll();
                        treeview_texture.Nodes[texturemodel.textureType].Expand();
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(treeview_texture.Nodes[texturemodel.textureType].Nodes[texturemodel.name],
                            MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                        break;
                    }
                }
                if (isContainTextureNode) break;
            }
            // When the target is not shown, a node with the file2.png icon and the same menu as
            // AddTextureNode is added and double-clicked, but only if the saved list lacks its ID;
            // the list is saved either way.
            if (!isContainTextureNode)
            {
                string ids = BllInstance.Configbll.GetValue("CommonTextureWater");
                if (ids != null)
                {
                    var lists = ids.Split(',').ToList();
                    if (!lists.Contains(newtexturemodel.ID))
                    {
                        lists.Add(newtexturemodel.ID);
                        var expand = treeview_texture.Nodes[newtexturemodel.textureType];
                        TreeNode node = new TreeNode();
                        node.Name = newtexturemodel.name;
                        node.Text = newtexturemodel.name;
                        node.ImageKey = "file2.png";
                        node.Tag = newtexturemodel;
                        expand.Nodes.Add(node);
                        System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();
                        MenuItem transferMenuItem = new MenuItem("迁移数据", new EventHandler(TransferMenuItemClick));
                        transferMenuItem.Tag = newtexturemodel;
                        MenuItem menu_Rename = new MenuItem("重命名", new EventHandler(RenameItemClick));
                        menu_Rename.Tag = node;
                        MenuItem locationToMenuItem = new MenuItem("转到大表", new EventHandler(LocationToMenuItemClick));
                        locationToMenuItem.Tag = newtexturemodel;
                        MenuItem copy = new MenuItem("复制该材质", new EventHandler(CopyMenuItemClick));
                        copy.Tag = node;
                        MenuItem addTextureMenuItem = new MenuItem("新增、查询材质", new EventHandler(AddTextureMenuItemClick));
                        addTextureMenuItem.Tag = newtexturemodel;
                        MenuItem expandAllMenu = new MenuItem("展开所有节点", new EventHandler(ExpandAllMenuItemClick));
                        MenuItem collapseAllMenu = new MenuItem("折叠所有节点", new EventHandler(CollapseAllMenuItemClick));
                        contextMenu.MenuItems.Add(transferMenuItem);
                        contextMenu.MenuItems.Add(menu_Rename);
                        contextMenu.MenuItems.Add(locationToMenuItem);
                        contextMenu.MenuItems.Add(copy);
                        contextMenu.MenuItems.Add(addTextureMenuItem);
                        contextMenu.MenuItems.Add(expandAllMenu);
                        contextMenu.MenuItems.Add(collapseAllMenu);
                        node.ContextMenu = contextMenu;
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs((TreeNode)node,
                            MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                    }
                    // The list is rejoined even when unchanged, so the save then rewrites the same
                    // value.
                    ids = string.Join(",", lists);
                }
                BllInstance.Configbll.Save("CommonTextureWater", ids, "常用材质");
            }
        }
        #endregion

        #region 文件复制
        /// <summary>
        /// Makes sure the system combo holds the given system (matched by name), adding it and
        /// sending an "AddSystem" message with instancePath and the model when it is new. It then
        /// reloads the selection, picks the named project if one matches and calls ChangeText.
        /// </summary>
        private void CopyAction(string type, SystemModel systemmodel, string newprojectname)
        {
            var source = com_St_Ele.DataSource as SystemModel[];
            var ss = source.ToList();
            var textsystemmodel = ss.FirstOrDefault(sst => sst.name == systemmodel.name);
            string text = com_St_Ele.Text;
            if (textsystemmodel == null)
            {
                // The selection handler is detached while DataSource is swapped and the text
                // restored, so the rebinding does not run it midway; it is reattached afterwards.
                com_St_Ele.SelectedIndexChanged -= new System.EventHandler(com_St_Ele_SelectedIndexChanged);
                com_St_Ele.DataSource = null;
                textsystemmodel = systemmodel;
                ss.Add(textsystemmodel);
                com_St_Ele.DataSource = ss.ToArray();
                com_St_Ele.DisplayMember = "name";
                com_St_Ele.ValueMember = "ID";
                com_St_Ele.Text = text;
                com_St_Ele.SelectedIndexChanged += new System.EventHandler(com_St_Ele_SelectedIndexChanged);
                messenger.Send<Message<object[]>>(new Message<object[]>(new object[]{ instancePath, textsystemmodel }), "AddSystem");
            }
            // Called directly with nulls so the data reloads for the current selection whether or
            // not the combo changed.
            com_St_Ele_SelectedIndexChanged(null, null);
            if (!string.IsNullOrEmpty(newprojectname))
            {
                // Selects the first project entry whose text equals newprojectname; if none
                // matches, the selection is left as it was.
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
        #endregion

        /// <summary>
        /// LostFocus handler for the multiplier box; it does nothing while the box is hidden. An
        /// empty box whose Tag is set asks whether to delete the linked CAD blocks. The text is
        /// then normalised and passed to StaticHelper.AddManualInputMarkers, followed by UpdateMultiple.
        /// </summary>
        private void txt_Multiple_LostFocus(object sender, EventArgs e)
        {
            if (!txt_Multiple.Visible) return;
            // tempTx keeps this box; TransferTextureAction later clears its text.
            tempTx = sender as TextBox;
            if (string.IsNullOrEmpty(tempTx.Text))
            {
                if (tempTx.Tag != null)
                {
                    DialogResult result = NoticeBox.ShowBox(null, "检测到倍数为空，是否删除CAD中关联的图块？", MessageBoxButtons.YesNo);
                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        StaticHelper.DeleteTagEntities(this.tempTx);
                        // After the linked blocks are removed, the box is reset to "1"; answering
                        // No leaves it empty.
                        tempTx.Text = "1";
                    }
                }
            }
            // Full-width brackets become ASCII ones, so "【2】" becomes "[2]" before the value is
            // passed on.
            txt_Multiple.Text = txt_Multiple.Text.Replace('【', '[').Replace('】', ']');
            StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", this.com_St_Ele.Text, this.com_Enam_Ele.Text, "倍数", null, this.step);
            UpdateMultiple();
        }

        /// <summary>
        /// Saves the multiplier box as the project record of the current system and project name;
        /// a blank project name saves nothing.
        /// </summary>
        private void UpdateMultiple()
        {
            projectModel = new ProjectModel(Guid.NewGuid().ToString(), com_Enam_Ele.Text.Trim(), null, (com_St_Ele.SelectedItem as SystemModel).ID, "给排水", "倍", txt_Multiple.Text.Trim(), txt_Multiple.Tag);
            if (!string.IsNullOrEmpty(projectModel.name.Trim())) BllInstance.Projectbll.Save(projectModel, false);
        }

        /// <summary>
        /// Hands the enlarged multiplier box's text and recorded results back to txt_Multiple,
        /// removes the enlarged box and saves the multiplier; nothing happens while the form is
        /// hidden for a pick in the drawing.
        /// </summary>
        public void txt_BigMultiple_LostFocus(object sender, EventArgs e)
        {
            if (!this.Visible) return;
            txt_Multiple.Text = (sender as TextBox).Text;
            txt_Multiple.Tag = (sender as TextBox).Tag;
            StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_St_Ele.Text, com_Enam_Ele.Text, "倍数", null, step);
            pnl_Ele.Controls.Remove(sender as TextBox);
            UpdateMultiple();
        }

        /// <summary>
        /// Rebuilds the material tree: one group per textureType of the 给排水 materials, holding the
        /// materials listed in CommonTextureWater plus those the selected system already uses. An
        /// empty list shows every material. The IDs shown are written back to CommonTextureWater.
        /// The materials are read again, so those added since the window opened are shown too.
        /// </summary>
        private void LoadTexture()
        {
            treeview_texture.Nodes.Clear();
            list_texture = BllInstance.Texturebll.GetSet("给排水");
            string commonTextureIDs = BllInstance.Configbll.GetValue("CommonTextureWater") ?? string.Empty;
            if (com_St_Ele.SelectedItem != null && !string.IsNullOrEmpty(commonTextureIDs.Trim()))
            {
                List<string> ids = commonTextureIDs.Split(',').ToList();
                foreach (var id in BllInstance.Waterbll.GetTextureidsBySystemID((com_St_Ele.SelectedItem as SystemModel).ID))
                {
                    if (!ids.Contains(id)) ids.Add(id);
                }
                commonTextureIDs = string.Join(",", ids);
            }
            List<string> saveTextureIDs = new List<string>();
            foreach (var group in list_texture.Where(predicate => predicate.systemName == "给排水").OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType))
            {
                TreeNode parentNode = treeview_texture.Nodes.Add(group.Key, group.Key);
                parentNode.ImageKey = "dir1.png";
                foreach (TextureModel model in group.OrderBy(predicate => predicate.orderID))
                {
                    if (!string.IsNullOrEmpty(commonTextureIDs.Trim()) && !commonTextureIDs.Split(',').Contains(model.ID)) continue;
                    saveTextureIDs.Add(model.ID);
                    // Materials that already hold records show the "2" icons, as in ChangeButton.
                    bool used = allWaterList != null && allWaterList.Exists(predicate => predicate.TextureID == model.ID);
                    parentNode.Nodes.Add(NewTextureNode(model, used ? "file2.png" : "file1.png"));
                    if (used) parentNode.ImageKey = "dir2.png";
                }
            }
            BllInstance.Configbll.Save("CommonTextureWater", string.Join(",", saveTextureIDs), "常用材质");
        }

        /// <summary>
        /// A material node named after the material, with the same context menu AddTextureNode
        /// gives: transfer, go-to and add carry the model, rename and copy carry the node.
        /// </summary>
        private TreeNode NewTextureNode(TextureModel model, string imageKey)
        {
            TreeNode node = new TreeNode();
            node.Name = model.name;
            node.Text = model.name;
            node.ImageKey = imageKey;
            node.Tag = model;
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.MenuItems.Add(new MenuItem("迁移数据", TransferMenuItemClick) { Tag = model });
            contextMenu.MenuItems.Add(new MenuItem("重命名", RenameItemClick) { Tag = node });
            contextMenu.MenuItems.Add(new MenuItem("转到大表", LocationToMenuItemClick) { Tag = model });
            contextMenu.MenuItems.Add(new MenuItem("复制该材质", CopyMenuItemClick) { Tag = node });
            contextMenu.MenuItems.Add(new MenuItem("新增、查询材质", AddTextureMenuItemClick) { Tag = model });
            contextMenu.MenuItems.Add(new MenuItem("展开所有节点", ExpandAllMenuItemClick));
            contextMenu.MenuItems.Add(new MenuItem("折叠所有节点", CollapseAllMenuItemClick));
            node.ContextMenu = contextMenu;
            return node;
        }
    }
}
