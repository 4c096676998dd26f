/*
 * Handles selection in the material tree of the ventilation and smoke-exhaust form. When a
 * different material node is clicked, the grid rows of the previous node are saved through
 * Specificationsbll.Save, its view is cached in tables under its material ID, project name and
 * system ID, and its icon is updated by whether any formula is filled. The form then either
 * restores the cached view for the new material or builds a new table from allWaterList,
 * ReadSpecification and ten blank rows. Arrow-key releases replay the click for the node now
 * selected, and Enter passes the form, system, grid and chosen specification to BasicCADFunc.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        private readonly ToolTip statusStripTip = new ToolTip();

        /// <summary>
        /// Runs for left clicks and for the synthetic clicks replayed by KeyUp. The order is:
        /// toggle-only cases, committing the current cell, caching the previous material, updating
        /// the previous node's icon, then restoring or rebuilding the grid for the new material.
        /// Both the restore path and the rebuild path end by sending Enter, which goes to the
        /// control holding focus (normally the grid after its Focus calls).
        /// </summary>
        private void treeview_texture_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Right and middle clicks leave the selection and the grid untouched.
            if (e.Button != MouseButtons.Left) return;
            treeview_texture.SelectedNode = e.Node;
            thisNode = e.Node;
            // A group node clears the grid below: the rows shown of the last material are parked
            // first, as a change of project parks them.
            if (thisNode.Tag == null) AddThisTable();
            // Nodes whose Tag is not a TextureModel leave selectedTexture null here.
            selectedTexture = thisNode.Tag as TextureModel;
            //判断点击的材料材料是否为当前选中的材料，标题重复或标签为空，材质节点折叠或展开
            if (thisNode != null && lastSelectedNode != null && thisNode.Text == lastSelectedNode.Text && thisNode.Parent == null)
            {
                // Clicking the root node that was last chosen again only toggles it and clears the
                // grid (parked above), and lastSelectedNode stays as it was.
                if (thisNode.IsExpanded)
                    thisNode.Collapse();
                else
                    thisNode.Expand();
                dgv_Calc.DataSource = null;
                return;
            }

            if (thisNode == null)
                return;

            // Untagged nodes are grouping folders: they toggle open or closed and clear the grid
            // (parked above).
            if (thisNode.Tag == null)
            {
                if (thisNode.IsExpanded)
                    thisNode.Collapse();
                else
                    thisNode.Expand();
                dgv_Calc.DataSource = null;
                return;
            }

            // _rows is a scratch variable reused for the hint lookup, for building rows and in the
            // 风机/空调器 pass.
            DataRow _rows = null;
            var _dtv = dgv_Calc.DataSource as DataView;
            //清空上一次产生的材质数据
            if (dgv_Calc.SelectedCells.Count > 0)
            {
                // Both selected-specification fields are set to these fixed values before the
                // grid's begin-edit and end-edit handlers are replayed on the first selected cell.
                // This runs before the grid's view is read for caching below.
                thisselectedSpecificationsname = "6517592B-130C-490C-8EA0-FC7F51FCA5C1";
                thisselectedSpecificationscalc = "DFED4A13-D43E-4D4C-A560-0CCC9D8B2B46";
                dgv_Calc_CellBeginEdit(dgv_Calc, new DataGridViewCellCancelEventArgs(dgv_Calc.SelectedCells[0].ColumnIndex, dgv_Calc.SelectedCells[0].RowIndex));
                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(dgv_Calc.SelectedCells[0].ColumnIndex, dgv_Calc.SelectedCells[0].RowIndex));

            }
            ClickTime = DateTime.Now;
            // Remembers the 规格 value (column 0) of the selected row so the same specification can
            // be reselected after the grid is restored or rebuilt.
            string numberstr = null;
            if (dgv_Calc.SelectedCells.Count != 0)
                numberstr = Convert.ToString(dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value);
            //判断当前点击的节点是否和上一次点击的节点一致，如果不一致，缓存上一次材料表格数据,加载保存当前
            if (lastSelectedNode != null && lastSelectedNode == thisNode)
            {
                // Same material clicked again while the grid has rows: nothing to reload. If the
                // grid is empty, control falls through and the table is built.
                if (dgv_Calc.Rows.Count != 0) //判断材料是否和等于空
                    return;
            }
            else if (lastSelectedNode != null && lastSelectedNode != thisNode)
            {
                // The cache key comes from the previous node's material through StaticHelper.CloneModel
                // and is stamped with the current project name.
                TextureModel _texturemodel = StaticHelper.CloneModel(lastSelectedNode.Tag as TextureModel);
                #region 判断是否显示单据和代码规范在应缓存中，如果有删除
                _texturemodel.projectName = com_Enam_Ele.Text.Trim();
                if (dgv_Calc.DataSource != null)
                {
                    // Lookups match keys on ID, projectName and systemID, not on reference.
                    // Removing the old entry first leaves one cached view per triple for the
                    // FirstOrDefault searches below.
                    TextureModel _textureRemove = tables.Keys.FirstOrDefault(predicate => predicate.ID == _texturemodel.ID && predicate.projectName == _texturemodel.projectName && predicate.systemID == _texturemodel.systemID);
                    ///删除上次的单据信息
                    if (_textureRemove != null)
                        tables.Remove(_textureRemove);
                    #endregion
                    // Without a project name, nothing is saved or cached for the previous
                    // material.
                    if (!string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
                    {
                        DataView dataView = dgv_Calc.DataSource as DataView;
                        if (dataView != null)
                        {
                            // ids holds the trimmed, non-empty 规格 values from every row, so the
                            // blank padding rows are left out.
                            var ids = from row in dataView.Table.AsEnumerable()
                                      where row[0] != null && !string.IsNullOrEmpty(row[0].ToString())
                                      select row[0].ToString().Trim();
                            // Each row's WaterModel takes the ID of the first saved specification
                            // with the same 步骤 and trimmed 规格, and that specification is added to
                            // specificationslist. Rows without a model, such as the padding rows,
                            // are skipped.
                            List<SpecificationsModel> ls = BllInstance.Specificationsbll.Save((lastSelectedNode.Tag as TextureModel).ID, ids.ToArray());
                            foreach (DataRow row in dataView.Table.Rows)
                            {
                                WaterModel windmodel = row["model"] as WaterModel;
                                var query = ls.Where(r => r.name == row["步骤"].ToString() && r.SpecificationsName.Trim() ==
                                row["规格"].ToString().Trim());
                                if (query == null)
                                    continue;
                                if (query.FirstOrDefault() == null)
                                    continue;
                                if (windmodel == null)
                                    continue;
                                windmodel.SpecificationsID = query.FirstOrDefault().ID;
                                specificationslist.Add(query.FirstOrDefault());
                            }
                        }
                        // The grid's view is cached as it stands, keyed by the previous material,
                        // the current project name and the systemID carried by the CloneModel result.
                        tables.Add(_texturemodel, dataView);
                    }
                }
            }

            //清空上次材料数据
            RecordLastSpecifications();
            if (dgv_Calc.DataSource != null)
                dgv_Calc.DataSource = null;

            // Stamping the project and system onto the new material makes it comparable with the
            // cache keys used below.
            selectedTexture = thisNode.Tag as TextureModel; //获取当前节点材质
            selectedTexture.projectName = com_Enam_Ele.Text;
            selectedTexture.systemID = (com_St_Ele.SelectedItem as SystemModel).ID;
            if (lastSelectedNode != null)
            {
                // Removes the highlight from the previous node. The new node gets Color_Exitst a
                // few lines later.
                lastSelectedNode.BackColor = this.Color_Default;

                // Icon rule for the previous node: file1.png when no cached view exists or every
                // 计算式 is blank; file2.png, and dir2.png on its parent, when at least one formula
                // is filled. Example: formulas "", " ", "2*3" give kong = false and therefore
                // file2.png. This branch covers materials that have entries in allWaterList; the
                // else branch applies the same test to the others.
                if (allWaterList != null)
                {
                    if (allWaterList.Exists(predicate => predicate.TextureID == (lastSelectedNode.Tag as TextureModel).ID.ToString()))
                    {
                        // Searches with the current system and project. When nothing matches,
                        // FirstOrDefault on the dictionary returns a default pair whose Key is
                        // null.
                        var TooltipStr = tables.FirstOrDefault(predicate => predicate.Key.systemID == selectedTexture.systemID && predicate.Key.projectName == com_Enam_Ele.Text.Trim() && predicate.Key.ID == (lastSelectedNode.Tag as TextureModel).ID);
                        if (TooltipStr.Key == null)
                            lastSelectedNode.ImageKey = "file1.png";
                        else
                        {
                            // kong stays true until the first row with a non-blank 计算式.
                            bool kong = true;
                            foreach (DataRow row in TooltipStr.Value.Table.Rows)
                            {
                                object obj = row["计算式"];
                                if (obj == null || obj == DBNull.Value || string.IsNullOrEmpty(obj.ToString().Trim()))
                                    continue;
                                else
                                {
                                    kong = false;
                                    break;
                                }
                            }
                            //判断是否单据或计算式为空
                            if (kong)
                                lastSelectedNode.ImageKey = "file1.png";
                            else
                            {
                                lastSelectedNode.ImageKey = "file2.png";
                                // The parent folder icon is only ever set to dir2.png here and is
                                // not turned back.
                                lastSelectedNode.Parent.ImageKey = @"dir2.png";
                            }
                        }

                    }
                    else
                    {
                        // Same formula test for a material with no stored entries in allWaterList:
                        // it is judged only by its cached view.
                        var dgv = tables.FirstOrDefault(predicate => predicate.Key.systemID == selectedTexture.systemID && predicate.Key.projectName == com_Enam_Ele.Text.Trim() && predicate.Key.ID == (lastSelectedNode.Tag as TextureModel).ID);
                        bool kong = true;
                        if (dgv.Key != null)
                            foreach (DataRow row in dgv.Value.Table.Rows)
                            {
                                object obj = row["计算式"];
                                if (obj == null || obj == DBNull.Value || string.IsNullOrEmpty(obj.ToString().Trim()))
                                    continue;
                                else
                                {
                                    kong = false;
                                    break;
                                }
                            }
                        //判断是否单据或计算式为空
                        if (kong)
                            lastSelectedNode.ImageKey = "file1.png";
                        else
                        {
                            lastSelectedNode.ImageKey = "file2.png";
                            lastSelectedNode.Parent.ImageKey = @"dir2.png";
                        }
                    }
                }
            }


            //判断当前材料如果有相同的将数据集赋值到表格中
            thisNode.BackColor = this.Color_Exitst;

            Console.WriteLine(string.Format("thisNode.Text：{0},thisNode.ImageKey：{1}", thisNode.Text, thisNode.ImageKey));
            if (selectedTexture != null)
            {
                // Restore path: if a view is cached for this material, project and system, it is
                // bound directly. Otherwise the grid is unbound.
                var key = tables.Keys.FirstOrDefault(predicate => predicate.ID == selectedTexture.ID && predicate.projectName == com_Enam_Ele.Text.Trim() && predicate.systemID == (com_St_Ele.SelectedItem as SystemModel).ID);
                dgv_Calc.DataSource = key == null ? null : tables[key];
                foreach (DataGridViewColumn dataGrid in this.dgv_Calc.Columns)
                {
                    // Sorting is turned off on every column so rows keep the order in which they
                    // were built.
                    dgv_Calc.Columns[dataGrid.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                AddAllSpecifications(dgv_Calc);
                // The cached view is used only when it exists and StaticHelper.IsEmptyModel returns false
                // for it. This branch returns early, so the rebuild below is skipped.
                if (key != null && tables[key] != null && !StaticHelper.IsEmptyModel(tables[key]))
                {
                    dgv_Calc.Columns["model"].Visible = false;
                    lastSelectedNode = thisNode;
                    dgv_Calc.ClearSelection();
                    dgv_Calc.Focus();
                    // Reselects the row whose trimmed 规格 equals the remembered one and puts the
                    // cursor on column 2, the 计算式 column.
                    if (!string.IsNullOrEmpty(numberstr))
                    {
                        foreach (DataGridViewRow item in dgv_Calc.Rows)
                        {
                            if (item.Cells[0].Value != null && item.Cells[0].Value.ToString().Trim() == numberstr.Trim())
                            {
                                item.Cells[2].Selected = true;
                                dgv_Calc.CurrentCell = item.Cells[2];
                                DataView _dataView = dgv_Calc.DataSource as DataView;
                                DataTable dt = _dataView.Table;
                                break;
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
                    if (dgv_Calc.CurrentCell != null && !dgv_Calc.CurrentCell.Selected)
                        dgv_Calc.CurrentCell.Selected = true;

                    //如果有此代码则显示
                    _rows = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault(predicate => predicate["材质ID"].ToString() == selectedTexture.ID);
                    if (_rows != null)
                    {
                        SetStripStatus(_rows["信息提示"].ToString());
                        statusStripTip.SetToolTip(statusStrip1, _rows["信息提示"].ToString());
                    }
                    else SetStripStatus(null);
                    //选择当前脚标
                    SendKeys.Send("{Enter}");
                    return;
                }
                else
                {
                    // No usable cache: focus the first cell of whatever AddAllSpecifications left,
                    // then fall through and rebuild.
                    if (dgv_Calc.RowCount > 0 && dgv_Calc.ColumnCount > 0)
                    {
                        dgv_Calc.Rows[0].Cells[0].Selected = true;
                        dgv_Calc.CurrentCell = dgv_Calc.Rows[0].Cells[0];
                        dgv_Calc.Focus();
                    }
                }
            }
            // Set before the project-name check, so the next click treats this node as the
            // previous one even when no table is built.
            lastSelectedNode = thisNode;
            // With no project name the grid is not rebuilt, and the user is prompted in red.
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                SetStripStatus("请输入工程名称！", System.Drawing.Color.Red);
                return;
            }
            // obj_modeltypestr is filled from SelectedCell[3] or the selected row's column 0. The
            // 风机/空调器 pass below overwrites it as a scratch variable.
            object obj_modeltypestr = null;
            if (SelectedCell != null)
                obj_modeltypestr = SelectedCell[3];
            if (obj_modeltypestr == null && dgv_Calc.RowCount != 0 && dgv_Calc.SelectedCells.Count != 0)
                obj_modeltypestr = dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value;
            //清空表格
            if (dgv_Calc.DataSource != null)
                dgv_Calc.DataSource = null;
            // Columns are cleared too, so they are generated again from the new table's schema.
            if (dgv_Calc.ColumnCount > 0)
                dgv_Calc.Columns.Clear();
            if (dgv_Calc.RowCount > 0)
                dgv_Calc.Rows.Clear();
            // Grid schema: 规格, 步骤 and 计算式 are shown; model holds the WaterModel behind each row
            // and is hidden later.
            DataTable dataTableRepeater = new DataTable();
            dataTableRepeater.Columns.Add("规格");
            dataTableRepeater.Columns.Add("步骤");
            dataTableRepeater.Columns.Add("计算式");
            dataTableRepeater.Columns.Add("model", typeof(WaterModel));

            // Stored entries are filtered by system ID, untrimmed project name and material ID.
            foreach (var item in allWaterList.Where(predicate => predicate.SystemID == (com_St_Ele.SelectedItem as SystemModel).ID && predicate.ProjectName == com_Enam_Ele.Text && predicate.TextureID == selectedTexture.ID))
            {
                //添加类型
                _rows = dataTableRepeater.NewRow();
                _rows[0] = item.SpecificationsName;
                _rows[1] = item.name;
                _rows[2] = item.calc;
                _rows[3] = item;
                dataTableRepeater.Rows.Add(_rows);

            }

            DataView dataTableRing = dataTableRepeater.DefaultView;
            // Copy followed by Clear gives an empty table with the same four columns.
            // ReadSpecification receives the view over it, and the merge below works on whatever
            // rows that table then holds.
            DataTable modelDataRepeater = dataTableRepeater.Copy();
            modelDataRepeater.Clear();
            DataView modelDataView = modelDataRepeater.DefaultView;
            ReadSpecification(modelDataView);

            // Merge: a stored entry replaces the row with the same 步骤 and trimmed 规格 in
            // modelDataRepeater, or is appended when no row matches. Example: stored (规格 "A", 步骤
            // "安装", 计算式 "2*3") overwrites an existing A/安装 row, so its formula becomes "2*3".
            for (int i = 0; i < dataTableRepeater.Rows.Count; i++)
            {
                _rows = dataTableRepeater.Rows[i];
                if (dataTableRepeater.Columns.Contains(@"model"))
                {
                    var obj = _rows["model"];
                    if (obj != null)
                    {
                        WaterModel windmodel = obj as WaterModel;
                        if (windmodel != null)
                        {
                            var cellExit = modelDataRepeater.AsEnumerable().FirstOrDefault(predicate => predicate["步骤"].ToString() == windmodel.name && predicate["规格"].ToString().Trim() == windmodel.SpecificationsName.Trim());

                            if (cellExit != null)
                                modelDataRepeater.Rows[modelDataRepeater.Rows.IndexOf(cellExit)].ItemArray = _rows.ItemArray;
                            else
                            {
                                DataRow row = modelDataRepeater.NewRow();
                                row["规格"] = windmodel.SpecificationsName;
                                row["步骤"] = windmodel.name;
                                row["计算式"] = windmodel.calc;
                                row["model"] = windmodel;
                                modelDataRepeater.Rows.Add(row);
                            }
                        }
                    }
                }
            }
            // Ten empty rows are added below the data so the user has room to enter new
            // specifications.
            for (int i = 0; i < 10; i++)
                modelDataRepeater.Rows.Add(modelDataRepeater.NewRow());
            // For 风机 and 空调器, a row that has a 规格 but an empty formula marks "带直通座" for removal if
            // specificationslist holds a 带直通座 entry with that 规格. Each entry in deletes then
            // removes the first row whose 步骤 is 带直通座.
            if (selectedTexture.name == "风机" || selectedTexture.name == "空调器")
            {
                List<string> deletes = new List<string>();
                foreach (DataRow row in modelDataRepeater.Rows)
                {
                    _rows = row;
                    obj_modeltypestr = _rows["规格"];
                    if (obj_modeltypestr != null && obj_modeltypestr != DBNull.Value && !string.IsNullOrEmpty(obj_modeltypestr.ToString().Trim()))
                    {
                        string specificationname = obj_modeltypestr.ToString();
                        obj_modeltypestr = _rows["计算式"];
                        if (obj_modeltypestr == null || obj_modeltypestr == DBNull.Value || string.IsNullOrEmpty(obj_modeltypestr.ToString().Trim()))
                        {
                            var ss = specificationslist.FirstOrDefault(predicate => predicate.SpecificationsName.Trim() == specificationname.Trim() && predicate.name == "带直通座");
                            if (ss == null)
                                continue;
                            deletes.Add(ss.name); //删除都为“带直通座”那列
                        }
                    }
                }
                foreach (var item in deletes)
                {
                    var deletespecificationname = modelDataRepeater.AsEnumerable().FirstOrDefault(predicate => predicate.Field<string>("步骤") != null && predicate.Field<string>("步骤").Trim() == item);
                    if (deletespecificationname != null)
                        modelDataRepeater.Rows.Remove(deletespecificationname);
                }
            }

            // The grid is bound to a copy, so later edits change the copy, which is what gets
            // cached on the next material switch.
            dgv_Calc.DataSource = modelDataView.Table.Copy().DefaultView;
            if (dgv_Calc.Columns["model"] != null)
                dgv_Calc.Columns["model"].Visible = false;
            dgv_Calc.ClearSelection();
            // Unlike the restore path, this match compares 规格 untrimmed.
            if (!string.IsNullOrEmpty(numberstr))
            {
                foreach (DataGridViewRow item in dgv_Calc.Rows)
                {
                    if (item.Cells[0].Value != null && item.Cells[0].Value.ToString() == numberstr)
                    {
                        dgv_Calc.Focus();
                        item.Cells[2].Selected = true;
                        dgv_Calc.CurrentCell = item.Cells[2];
                        break;
                    }
                }
            }
            else
            {
                if (dgv_Calc.RowCount > 0 && dgv_Calc.ColumnCount > 0)
                {
                    dgv_Calc.Rows[0].Cells[0].Selected = true;
                    dgv_Calc.CurrentCell = dgv_Calc.Rows[0].Cells[0];
                    dgv_Calc.Focus();
                }
            }
            foreach (DataGridViewColumn dataGrid in this.dgv_Calc.Columns)
            {
                dgv_Calc.Columns[dataGrid.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            if (dgv_Calc.CurrentCell != null)
                if (!dgv_Calc.CurrentCell.Selected)
                {
                    dgv_Calc.CurrentCell.Selected = true;
                    dgv_Calc.Focus();
                }

            // The status strip shows the CodeMsgDics message for this material, or is cleared when
            // there is none.
            if (StaticHelper.CommunalTabledics[quotatype].CodeMsgDics.ContainsKey(selectedTexture.ID))
            {
                SetStripStatus(StaticHelper.CommunalTabledics[quotatype].CodeMsgDics[selectedTexture.ID]);
                statusStripTip.SetToolTip(statusStrip1, StaticHelper.CommunalTabledics[quotatype].CodeMsgDics[selectedTexture.ID]);
            }
            else
                SetStripStatus(null);
            //选择当前脚标
            SendKeys.Send("{Enter}");
        }

        /// <summary>
        /// Marks the Enter key press as handled; the Enter work itself is done in KeyDown.
        /// </summary>
        private void treeview_texture_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\r')
                return;
            e.Handled = true;
        }

        /// <summary>
        /// Enter hands the current state to BasicCADFunc: its data is cleared first, then it
        /// receives the form, the selected system, the grid, and a "name" of the form
        /// "material:规格". Example: material 风机 with 规格 "X1" gives "风机:X1". This needs a selected
        /// grid cell and a non-null selectedTexture.
        /// </summary>
        private void treeview_texture_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter: //设置数据
                    通风排烟计算窗口 form = this;
                    BasicCADFunc.CLearData();
                    BasicCADFunc.SetForm(form);
                    BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                    BasicCADFunc.SetControl(form.dgv_Calc);
                    dgv_Calc.Focus();
                    if (selectedTexture != null && dgv_Calc.SelectedCells.Count != 0)
                        BasicCADFunc.SetData("name", string.Format("{0}:{1}", selectedTexture.name, dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[@"规格"].Value));
                    break;
            }
        }

        /// <summary>
        /// By the time an arrow key is released the tree has already moved its selection. The
        /// handler takes that node and replays a left click on it, so the grid follows keyboard
        /// navigation.
        /// </summary>
        private void treeview_texture_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Left:
                    通风排烟计算窗口 form = this;
                    form.thisNode = form.treeview_texture.SelectedNode;       //获取原来的所有选中节点 
                    if (thisNode == null || thisNode.Tag == null)
                    {
                        AddThisTable();
                        selectedTexture = null;
                        dgv_Calc.DataSource = null;
                        break;
                    }
                    treeview_texture_NodeMouseClick(thisNode, new TreeNodeMouseClickEventArgs(thisNode, MouseButtons.Left, 1, 0, 0));
                    break;
            }
        }


    }
}
