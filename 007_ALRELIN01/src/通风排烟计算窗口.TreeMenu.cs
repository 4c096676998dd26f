/*
 * These handlers drive a material tree and the grid of specification, step and formula rows for
 * each material. Double-clicking a material first commits any pending cell edit. It then caches
 * the previous material's DataView in tables, keyed by a copy of its model. Next it either
 * restores a cached view or builds a fresh table from allWaterList, filtered by the selected
 * system, the project name and the material ID. The handlers share state through lastSelectedNode,
 * selectedTexture, tables, allWaterList and the two combo boxes. The menu actions let the user
 * migrate a material, copy it with its specifications, add a new one, or send its specification
 * names to the main table.
 */
using CADLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 通风计算界面
    /// </summary>
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        #region 菜单项点击事件

        /// <summary>
        /// 材质节点->迁移数据
        /// </summary>
        private void TransferMenuItemClick(object sender, EventArgs e)
        {
            // When data is unsaved, Yes saves and aborts if saving fails, and Cancel aborts. No
            // falls through and opens the window without saving.
            if (!IsSaved())
            {
                var dict = new Dictionary<DialogResult, string>();
                dict.Add(DialogResult.Yes, "保存");
                dict.Add(DialogResult.No, "丢弃数据");
                dict.Add(DialogResult.Cancel, "我再想想");
                var result = NoticeBox.ShowBox("提示", "为了保证数据的完整性，是否提交数据?", MessageBoxButtons.YesNoCancel, dict);
                switch (result)
                {
                    case DialogResult.Yes:
                        if (!Save()) return;
                        break;
                    case DialogResult.Cancel:
                        return;
                }
            }
            // Only one migration window can be open at a time. If an owned form with that Name
            // already exists, it gets focus and no second one is created.
            var forms = this.OwnedForms;
            foreach (var item in forms)
            {
                if (item.Name == "Frm_Transfer")
                {
                    item.Focus();
                    return;
                }
            }
            //迁移材质
            var textureModel = (sender as MenuItem).Tag as TextureModel;
            var form = new Frm_Transfer(textureModel, "迁移数据");
            // Setting Owner is what puts the new form into OwnedForms, so the duplicate check
            // above can find it next time.
            form.Owner = this;
            form.action = TransferTextureAction;
            form.Show();
        }
        /// <summary>
        /// 材质节点->转到大表
        /// </summary>
        private void LocationToMenuItemClick(object sender, EventArgs e)
        {
            // Collects the IDs of every row that matches the selected system, the project text and
            // the material on this menu item. The IDs are sent after the system ID, so the receiver
            // gets a list shaped like [systemID, id1, id2, …].
            var textures = allWaterList.Where(predicate =>
             {
                 return predicate.SystemID == (com_St_Ele.SelectedItem as SystemModel).ID && predicate.ProjectName == com_Enam_Ele.Text && predicate.TextureID == ((sender as MenuItem).Tag as TextureModel).ID;
             }).Select(predicate => predicate.ID);
            List<string> list = new List<string>();
            list.Add((com_St_Ele.SelectedItem as SystemModel).ID);
            list.AddRange(textures);
            messenger.Send(new Message<List<string>>(list), "TextureToLocation");
        }

        /// <summary>
        /// 材质节点->新建材质
        /// </summary>
        private void AddTextureMenuItemClick(object sender, EventArgs e)
        {
            TextureModel textureModel = (sender as MenuItem).Tag as TextureModel;
            // Nodes.Find searches all tree levels for a node whose Name equals the material ID. If
            // none matches, FirstOrDefault yields null and the current selection is cleared.
            treeview_texture.SelectedNode = treeview_texture.Nodes.Find(textureModel.ID, true).FirstOrDefault();
            var form = new Frm_AddAndUpdateTexture(textureModel.textureType, textureModel.systemName);
            form.action_Add = AddAndUpdateTextureAction;
            form.action_ToLocation = ToLocationAction;
            form.ShowDialog();
        }

        /// <summary>
        /// 材质节点->复制该材质
        /// </summary>
        private void CopyMenuItemClick(Object sender, EventArgs e)
        {
            TreeNode node = (sender as MenuItem).Tag as TreeNode;
            var model = node.Tag as TextureModel;
            //复制材质节点
            TextureModel texture = model.DeepCopy();
            texture.ascriptionID = texture.ID;
            texture.ID = Guid.NewGuid().ToString();
            texture.ascriptionID = model.ID;
            texture.name = string.Format("{0}-(新材质)", model.name);
            //复制树节点
            TreeNode newNode = new TreeNode();
            newNode.Name = texture.name;
            newNode.Text = texture.name;
            newNode.ImageKey = "file1.png";
            newNode.Tag = texture;
            //复制上下文菜单
            ContextMenu cMenu = new ContextMenu();
            MenuItem item1 = new MenuItem("迁移数据", TransferMenuItemClick); item1.Tag = texture;
            MenuItem item2 = new MenuItem("重命名", RenameItemClick); item2.Tag = newNode;
            MenuItem item3 = new MenuItem("转到大表", LocationToMenuItemClick); item3.Tag = texture;
            MenuItem item4 = new MenuItem("复制该材质", CopyMenuItemClick); item4.Tag = newNode;

            cMenu.MenuItems.Add(item1);
            cMenu.MenuItems.Add(item2);
            cMenu.MenuItems.Add(item3);
            cMenu.MenuItems.Add(item4);
            newNode.ContextMenu = cMenu;

            //复制设备数据(材质改变了，设备的textureid也需改变)
            BllInstance.Texturebll.Save(texture);
            var specifications = BllInstance.Specificationsbll.GetSet(new string[] { model.ID });
            if (specifications != null)
            {
                var specification = specifications.ToList();
                foreach (var item in specification)
                {
                    item.ascriptionID = item.ID;
                    item.ID = Guid.NewGuid().ToString();
                    item.TextureID = texture.ID;
                }
                BllInstance.Specificationsbll.BulkCopy(specification);
            }
            // The copy is placed next to the source under the same parent, so the source node must
            // have a parent.
            node.Parent.Nodes.Add(newNode);
            //增加新复制材质到常用材质
            var value = BllInstance.Configbll.GetValue("CommonTextureWind");
            if ((value == null || string.IsNullOrEmpty(value.ToString().Trim())))
                value = texture.ID;
            else
            {
                List<string> list = value.ToString().Split(',').ToList();
                //如果已经存在常用目录了则不添加
                if (!list.Contains(texture.ID)) list.Add(texture.ID);
                value = string.Join(",", list);
            }
            BllInstance.Configbll.Save("CommonTextureWind", value.ToString(), "常用材质");
            // This opens the new node's label for editing right away.
            newNode.BeginEdit();
        }

        /// <summary>
        /// 展开所有节点
        /// </summary>
        private void ExpandAllMenuItemClick(object sender, EventArgs e)
        {

            this.treeview_texture.ExpandAll();
        }

        /// <summary>
        /// 折叠所有节点
        /// </summary>
        private void CollapseAllMenuItemClick(object sender, EventArgs e)
        {
            this.treeview_texture.CollapseAll();
        }

        /// <summary>
        /// 展开所有节点
        /// </summary>
        private void 展开所有节点ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This does the same as ExpandAllMenuItemClick, but for the tool-strip menu item.
            treeview_texture.ExpandAll();
        }
        #endregion

        #region 树节点双击事件
        /// <summary>
        /// Loads the grid for the double-clicked material. It restores a cached view when one
        /// exists for the same material, project and system; otherwise it rebuilds the grid from
        /// allWaterList.
        /// </summary>
        private void treeview_texture_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //判断条件点击的节点不是材质并且节点颜色为选中节点颜色
            if ((e.Node == null || e.Node.Tag == null || treeview_texture.IsDisposed)) return;
            
            // Calls the end-edit handler by hand for the first selected cell before the grid is
            // swapped, so a value still being typed is processed.
            if (dgv_Calc.SelectedCells.Count > 0)
                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(dgv_Calc.SelectedCells[0].ColumnIndex, dgv_Calc.SelectedCells[0].RowIndex));
            //用于转到大表
            ClickTime = DateTime.Now;
            // oldcid is the specification name (first column) of the selected row. It is used
            // below to select the same specification in the newly loaded grid.
            string oldcid = null;
            if (dgv_Calc.SelectedCells.Count != 0)
                oldcid = Convert.ToString(dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value);
            #region 保存旧材质到缓存
            //当前选择项目和上个选择项目共享数据
            if (lastSelectedNode != null && lastSelectedNode != e.Node)
            {
                // The cache key is a copy that carries the current project name. Any existing
                // entry with the same ID and project is removed first, so each material and
                // project keeps a single view. Nothing is cached while the project name is blank.
                var _texturemodel = (lastSelectedNode.Tag as TextureModel).DeepCopy();
                _texturemodel.projectName = com_Enam_Ele.Text.Trim();
                //数据存入cache
                if (dgv_Calc.DataSource != null)
                {
                    //先从内存中清除已有数据
                    var firstObject = tables.Keys.FirstOrDefault(predicate => predicate.ID == _texturemodel.ID && predicate.projectName == com_Enam_Ele.Text.Trim());
                    if (firstObject != null)
                        tables.Remove(firstObject);
                    if (!string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
                        tables.Add(_texturemodel, dgv_Calc.DataSource as DataView);
                }
            }
            //保存上次点击串
            RecordLastSpecifications();
            #endregion
            #region 编辑的是系统树以及初始化
            if (dgv_Calc.DataSource != null)
                dgv_Calc.DataSource = null;
            //上个材质设置为默认，这个匹配要用select执行sql的原因的了
            selectedTexture = e.Node.Tag as TextureModel;
            // selectedTexture is the node's own Tag object, changed in place. Later copies of it
            // as a cache key therefore carry this project and system.
            selectedTexture.projectName = com_Enam_Ele.Text;
            selectedTexture.systemID = (com_St_Ele.SelectedItem as SystemModel).ID;
            // The previous node loses its highlight. Its icon becomes file2.png, and its parent's
            // becomes dir2.png, when allWaterList has rows for that material; otherwise it becomes
            // file1.png.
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
                    else
                        lastSelectedNode.ImageKey = "file1.png";
                }
            }
            e.Node.BackColor = Color_Exitst;
            #endregion
            //通过缓存对象取之前点击的
            if (selectedTexture != null)
            {
                // The cache lookup matches on ID, project and system. A hit that holds data is
                // shown directly, with the hidden model column, and the method returns before any
                // rebuild.
                var firstObject = tables.Keys.FirstOrDefault(predicate => predicate.ID == selectedTexture.ID && predicate.projectName == com_Enam_Ele.Text.Trim() && predicate.systemID == (com_St_Ele.SelectedItem as SystemModel).ID);
                dgv_Calc.DataSource = firstObject == null ? null : tables[firstObject];
                AddAllSpecifications(dgv_Calc);
                if (firstObject != null && tables[firstObject] != null && !tables[firstObject].IsNull())
                {
                    //设置材质ID不可见
                    dgv_Calc.Columns["model"].Visible = false;
                    lastSelectedNode = e.Node;
                    dgv_Calc.ClearSelection();
                    dgv_Calc.Focus();
                    #region 与大表联动，寻找之前点击的位置
                    if (!string.IsNullOrEmpty(oldcid))
                    {
                        // Selects the formula cell (column 2) of the row whose specification
                        // matches oldcid.
                        foreach (DataGridViewRow item in dgv_Calc.Rows)
                        {
                            if (item.Cells[0].Value != null)
                            {
                                var cid = item.Cells[0].Value;
                                if (cid.ToString().Trim() == oldcid.Trim())
                                {
                                    item.Cells[2].Selected = true;
                                    dgv_Calc.CurrentCell = item.Cells[2];
                                    var _treeview = dgv_Calc.DataSource as DataView;
                                    var _table = _treeview.Table;
                                    // On a match, the cached table is topped up so that it ends
                                    // with ten empty rows.
                                    int blankRows = 0;
                                    for (int j = _table.Rows.Count - 1; j >= 0 && _table.Rows[j].ItemArray.All(v => v == DBNull.Value); j--)
                                        blankRows++;
                                    for (int i = blankRows; i < 10; i++)
                                    {
                                        _table.Rows.Add(_table.NewRow());
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (dgv_Calc.RowCount > 0 && dgv_Calc.ColumnCount > 0)
                        {
                            dgv_Calc.Rows[0].Cells[0].Selected = true;
                            dgv_Calc.CurrentCell = dgv_Calc.Rows[0].Cells[0];
                        }
                    }
                    #endregion
                    if (dgv_Calc.CurrentCell != null && !dgv_Calc.CurrentCell.Selected) dgv_Calc.CurrentCell.Selected = true;
                    return;
                }
                else if (dgv_Calc.RowCount > 0 && dgv_Calc.ColumnCount > 0)
                {
                    dgv_Calc.Rows[0].Cells[0].Selected = true;
                    dgv_Calc.CurrentCell = dgv_Calc.Rows[0].Cells[0];
                    dgv_Calc.Focus();
                }
            }
            lastSelectedNode = e.Node;
            // With no project name the grid stays empty, because its data source was cleared
            // above, and only a status warning is shown.
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                SetStripStatus("请输入工程名称！", Color.Red);
                return;
            }


            object findData = null;
            if (SelectedCell != null) findData = SelectedCell[3];
            if (findData == null && dgv_Calc.RowCount != 0 && dgv_Calc.SelectedCells.Count != 0)
                findData = dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value;
            // Data source, columns and rows are all cleared so the new table binds to an empty
            // grid.
            if (dgv_Calc.DataSource != null)
                dgv_Calc.DataSource = null;
            if (dgv_Calc.ColumnCount > 0)
                dgv_Calc.Columns.Clear();
            if (dgv_Calc.RowCount > 0)
                dgv_Calc.Rows.Clear();
            #region 数据表设计
            // Column positions matter. Index 0 is the specification, 1 the step and 2 the formula,
            // and the cell handlers use these indexes. The hidden fourth column holds the
            // WaterModel object for each row.
            DataTable table = new DataTable();
            //注意和水管配置预算文件格式的顺序
            table.Columns.Add("规格");
            table.Columns.Add("步骤");
            table.Columns.Add("计算式");
            //作为一个内部隐藏值来防止重名
            table.Columns.Add("model", typeof(WaterModel));
            #endregion
            #region 数据载入
            // Uses the same filter as the go-to-table action: system ID, the untrimmed project
            // text and the selected material's ID.
            foreach (var item in allWaterList.Where(predicate =>
             {
                 return predicate.SystemID == (com_St_Ele.SelectedItem as SystemModel).ID && predicate.ProjectName == com_Enam_Ele.Text && predicate.TextureID == selectedTexture.ID;
             }))
            {
                var row = table.NewRow();
                row[0] = item.SpecificationsName;
                row[1] = item.name;
                row[2] = item.calc;
                row[3] = item;
                table.Rows.Add(row);
            }
            #endregion
            #region DB=>table
            DataView dt = table.DefaultView;
            ReadSpecification(dt);
            #endregion
            #region 加入10行空白
            // Ten blank rows after the data give space to type new entries.
            for (int i = 0; i < 10; i++)
            {
                table.Rows.Add(table.NewRow());
            }
            #endregion
            dgv_Calc.DataSource = dt;
            //因为数据源是继续沿用上面切换时的材质
            if (dgv_Calc.Columns["model"] != null)
                dgv_Calc.Columns["model"].Visible = false;
            dgv_Calc.ClearSelection();
            // Tries to select the formula cell of the same specification that was selected before
            // the switch; otherwise it selects the first cell.
            if (!string.IsNullOrEmpty(oldcid))
            {
                foreach (DataGridViewRow item in dgv_Calc.Rows)
                {
                    if (item.Cells[0].Value != null && item.Cells[0].Value.ToString() == oldcid)
                    {
                        dgv_Calc.Focus();
                        item.Cells[2].Selected = true;
                        dgv_Calc.CurrentCell = item.Cells[2];
                        break;
                    }
                }
            }
            else if (dgv_Calc.RowCount > 0 && dgv_Calc.ColumnCount > 0)
            {
                dgv_Calc.Rows[0].Cells[0].Selected = true;
                dgv_Calc.CurrentCell = dgv_Calc.Rows[0].Cells[0];
                dgv_Calc.Focus();
            }
            // Sorting is turned off, so the rows keep the order in which they were loaded.
            foreach (DataGridViewColumn item in dgv_Calc.Columns)
                dgv_Calc.Columns[item.Name].SortMode = DataGridViewColumnSortMode.NotSortable;

            //选择
            if (dgv_Calc.CurrentCell != null)
            {
                if (!dgv_Calc.CurrentCell.Selected)
                {
                    dgv_Calc.CurrentCell.Selected = true;
                    dgv_Calc.Focus();
                }
            }
        }

        #endregion

        #region 表格数据
        /// <summary>
        /// 此事件在开始编辑前触发，用来判定当前点击的是否为规格列
        /// </summary>
        private void dgv_Calc_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {

            // Records the cell's value before editing. It also stores the specification name when
            // column 0 is edited and the formula when column 2 is edited. A blank row added
            // through NewRow holds DBNull, whose ToString is an empty string.
            var cur = dgv_Calc.Rows[e.RowIndex];
            lastcellvalue = cur.Cells[e.ColumnIndex].Value;
            var columnIndex = e.ColumnIndex;
            if (columnIndex == 0)
                thisselectedSpecificationsname = dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            if (e.ColumnIndex == 2)
            {
                var chs = dgv_Calc.Rows[e.RowIndex];
                var cell = chs.Cells[e.ColumnIndex];
                thisselectedSpecificationscalc = cell.Value.ToString();
            }
        }

        #endregion

    }
}
