/*
 * The members of the ventilation and smoke-exhaust window that its designer part and its other
 * parts call: start-up (specification state, messages, reminder timer), the material tree, saving
 * the parked grids (one DataView per material, project and system in tables) through
 * WaterBll.WindBulk, the floating cell editor, the multiplier box and the CAD helpers (toolbox,
 * reverse lookup, text search). A red btn_Frh marks unsaved grids; Save resets it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoCAD;
using CADLocation;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        #region 初始化与消息

        /// <summary>
        /// 加载规格
        /// </summary>
        private void LoadSpecifications()
        {
            // The catalog of ventilation specifications and the empty stores that
            // RecordLastSpecifications and ReadSpecification keep typed formulas in.
            specificationslist = BllInstance.Specificationsbll.GetSpecificationBySystemName("通风排烟");
            AllReserveSpecifications = new List<string>();
            ReserveSpecificationDics = new Dictionary<string, Dictionary<string, List<Specifications>>>();
        }

        private void RegisterMessage()
        {
            messenger.Register<Message<SystemModel>>(this, "AddBigSystem", OnBigSystemAdded);
            messenger.Register<Message<object>>(this, "GoToLocation", OnLocateSelectedModel);
            messenger.Register<Message<object>>(this, "GoToLocationSmallTable", OnLocateFromSmallTable);
            messenger.Register<Message<string>>(this, "CloseFile", SelectMarkTableAction);
        }

        private void 通风排烟计算窗口_Disposed(object sender, EventArgs e)
        {
            timer.Stop();
            SqliteHelper.Instance.AgainLoad -= Instance_AgainLoad;
            messenger.Unregister(this);
        }

        /// <summary>
        /// 每十分钟提示保存
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Unsaved grids of this window's own project file are offered for saving; the timer is
            // stopped while the question is open.
            timer.Stop();
            if (!IsSaved() && instancePath == SqliteHelper.Instance.path
                && NoticeBox.ShowBox("通风排烟数据未保存提示", "您有10分钟没有保存数据，是否保存?", MessageBoxButtons.YesNo, null) == DialogResult.Yes)
                Save();
            timer.Start();
        }

        private void Instance_AgainLoad()
        {
            // Another project file is open: the window is locked until its own file is back.
            bool state = SqliteHelper.Instance.path == instancePath;
            pnl_Ele.Enabled = state;
            if (state) SetStripStatus(null);
            else SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", Color.Red);
        }

        private void SetStripStatus(string msg, Color? color = null)
        {
            toolStripStatusLabel1.Text = msg;
            toolStripStatusLabel1.ForeColor = Color.Black;
            toolStripStatusLabel1.BackColor = string.IsNullOrEmpty(msg) ? Color.White : color ?? Color.White;
        }

        private void ReadEquipmentAction()
        {
            // The equipment window renamed specifications in the database: the parked grids are
            // dropped and the shown material is read again.
            tables.Clear();
            dgv_Calc.DataSource = null;
            ShowThisNode();
        }

        private void ck_fixed_CheckedChanged(object sender, EventArgs e)
        {
            TopMost = ck_fixed.Checked;
        }
        #endregion

        #region 材质树

        /// <summary>
        /// 加载材质树
        /// </summary>
        private void LoadTexture()
        {
            // One root per texture type, named after it. A texture is shown when it is a common
            // texture (config "CommonTextureWind"; all when empty) or already has rows in the
            // selected system; its icon is file2.png when the project has rows for it.
            treeview_texture.Nodes.Clear();
            List<string> commontexts = (BllInstance.Configbll.GetValue("CommonTextureWind") ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (commontexts.Count > 0 && com_St_Ele.SelectedItem != null)
                commontexts.AddRange(BllInstance.Waterbll.GetTextureidsBySystemID((com_St_Ele.SelectedItem as SystemModel).ID));
            foreach (var group in list_texture.Where(predicate => predicate.systemName == "通风排烟").OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType))
            {
                TreeNode parentNode = new TreeNode(group.Key);
                parentNode.Name = group.Key;
                parentNode.ImageKey = "dir1.png";
                treeview_texture.Nodes.Add(parentNode);
                foreach (TextureModel model in group.OrderBy(predicate => predicate.orderID))
                {
                    if (commontexts.Count > 0 && !commontexts.Contains(model.ID)) continue;
                    TreeNode childNode = new TreeNode(model.name);
                    childNode.Name = model.ID;
                    childNode.Tag = model;
                    childNode.ImageKey = "file1.png";
                    childNode.ContextMenu = GetContextMenu(model, childNode);
                    parentNode.Nodes.Add(childNode);
                    if (allWaterList != null && allWaterList.Exists(predicate => predicate.TextureID == model.ID))
                    {
                        childNode.ImageKey = "file2.png";
                        parentNode.ImageKey = "dir2.png";
                    }
                }
            }
        }

        /// <summary>
        /// Shows the selected material again, built afresh for the current project.
        /// </summary>
        private void ShowThisNode()
        {
            if (thisNode == null || !(thisNode.Tag is TextureModel) || thisNode.TreeView == null) return;
            lastSelectedNode = null;
            treeview_texture_NodeMouseClick(treeview_texture, new TreeNodeMouseClickEventArgs(thisNode, MouseButtons.Left, 1, 0, 0));
        }

        private void RenameItemClick(object sender, EventArgs e)
        {
            // The menu item's Tag holds the node; treeview_texture_AfterLabelEdit does the renaming.
            TreeNode node = (sender as MenuItem).Tag as TreeNode;
            node.BeginEdit();
        }

        private void treeview_texture_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Only materials are renamed, to a name no sibling has, and after confirmation, since
            // the material is shared by the whole building.
            TextureModel texture = e.Node.Tag as TextureModel;
            if (texture == null)
            {
                e.CancelEdit = true;
                return;
            }
            if (string.IsNullOrEmpty(e.Label)) return;
            foreach (TreeNode item in e.Node.Parent.Nodes)
            {
                if ((item.Tag as TextureModel).name == e.Label)
                {
                    e.CancelEdit = true;
                    NoticeBox.ShowBox("该材质名称已存在，已取消修改！");
                    return;
                }
            }
            if (NoticeBox.ShowBox("提示", "是否确认修改？\n选择是会导致该栋楼的此材质全部更改！", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                e.CancelEdit = true;
                return;
            }
            texture.name = e.Label;
            BllInstance.Texturebll.Save(texture);
        }

        private void 收起所有节点ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeview_texture.CollapseAll();
        }
        #endregion

        #region 工程与保存

        private void com_Enam_Ele_GotFocus(object sender, EventArgs e)
        {
            // The shown grid is parked under the project it belongs to before the project changes.
            AddThisTable();
        }

        private void com_Enam_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The project's multiplier, rows and tree icons are read, and the selected material is
            // shown for this project (from its parked grid when there is one).
            if (com_St_Ele.SelectedItem == null) return;
            ChangeButton(true);
            ShowThisNode();
        }

        private void com_Enam_Ele_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 takes the project name from a text picked in the drawing.
            if (e.KeyCode != Keys.F4) return;
            e.Handled = true;
            List<string> stringList;
            Hide();
            DBFunction.func_GetText(this, GetDBSortMode(com_Enam_Ele), out stringList, true);
            Show();
            Focus();
            SetForegroundWindow(Handle);
            if (stringList != null && stringList.Count > 0)
            {
                com_Enam_Ele.Text = stringList[0].Trim();
                com_Enam_Ele.SelectionStart = com_Enam_Ele.Text.Length;
                com_Enam_Ele_LostFocus(com_Enam_Ele, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns>false when no project name is given.</returns>
        private bool Save()
        {
            // The shown grid is parked first. Every parked grid then replaces the stored rows of
            // its material, project and system (WaterBll.WindBulk, which keeps rows with a
            // formula), each row's WaterModel taking the row's 规格, 步骤 and 计算式. The multiplier
            // is saved with the project, and the rows and tree icons are read again.
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                SetStripStatus("请输入工程名称！", Color.Red);
                return false;
            }
            AddThisTable();
            foreach (var pair in tables)
            {
                foreach (DataRow row in pair.Value.Table.Rows)
                {
                    var model = row["model"] as WaterModel;
                    if (model == null) continue;
                    if (string.IsNullOrEmpty(model.ID)) model.ID = Guid.NewGuid().ToString();
                    model.ProjectName = pair.Key.projectName;
                    model.SystemID = pair.Key.systemID;
                    model.TextureID = pair.Key.ID;
                    model.SpecificationsName = row["规格"].ToString().Trim();
                    model.name = row["步骤"].ToString();
                    model.calc = row["计算式"].ToString().Trim();
                    if (string.IsNullOrEmpty(model.oprationType)) model.oprationType = OprationType.AutoMatic.ToString();
                }
                BllInstance.Waterbll.WindBulk(pair.Key.ID, pair.Key.projectName, pair.Key.systemID, pair.Value.Table);
            }
            UpdateMultiple();
            ChangeButton(true);
            btn_Frh.BackColor = BackColor;
            SetStripStatus(null);
            return true;
        }

        private void btn_Frh_Click(object sender, EventArgs e)
        {
            // 数据同步: saves and lets the main window refresh its tables.
            if (Save()) action();
        }
        #endregion

        #region 表格

        private void dgv_Calc_DataSourceChanged(object sender, EventArgs e)
        {
            // The model column carries the row's WaterModel and is never shown.
            if (dgv_Calc.Columns.Contains("model")) dgv_Calc.Columns["model"].Visible = false;
        }

        private void dgv_Calc_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedCell follows the selection; Add_BlockToCenter reads its row.
            DataViewControlPropertySelectedCellValueChanged(sender, e);
        }

        private void dgv_Calc_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right click selects the cell under the mouse, so the menu acts on it.
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            dgv_Calc.ClearSelection();
            dgv_Calc.CurrentCell = dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex];
            dgv_Calc.CurrentCell.Selected = true;
        }

        /// <summary>
        /// 将编辑值改为保存值
        /// </summary>
        public void EditToSaveValue(int rowIndex, int columnIndex)
        {
            // Values written into the grid from the drawing take the normal end-of-edit path.
            SelectedCell = new object[] { rowIndex, columnIndex, dgv_Calc.Rows[rowIndex].Cells[columnIndex].Value, dgv_Calc.Rows[rowIndex].Cells[0].Value };
            dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(columnIndex, rowIndex));
        }

        /// <summary>
        /// The WaterModel of a grid row that has none yet, for the current project, system and
        /// material and the row's 规格.
        /// </summary>
        public WaterModel CreateModel(int rowIndex)
        {
            var specification = dgv_Calc.Rows[rowIndex].Cells["规格"].Value;
            return new WaterModel
            {
                ID = Guid.NewGuid().ToString(),
                ProjectName = com_Enam_Ele.Text.Trim(),
                SystemID = (com_St_Ele.SelectedItem as SystemModel).ID,
                TextureID = selectedTexture.ID,
                TextureName = selectedTexture.name,
                SpecificationsName = specification == null ? string.Empty : specification.ToString()
            };
        }

        /// <summary>
        /// 添加规格
        /// </summary>
        private void AddAllSpecifications(DataGridView dgv)
        {
            // A restored grid gets the rows of specifications added since it was parked.
            if (dgv.DataSource is DataView view && selectedTexture != null) ReadSpecification(view);
        }

        /// <summary>
        /// 添加编辑框
        /// </summary>
        private void AddTextBox(DataGridView dgv)
        {
            // A multiline editor over the selected cell, three cells wide. Its Tag starts as the
            // row model's location dictionary, which textBox_LostFocus writes back with the text.
            if (textBox != null) Controls.Remove(textBox);
            Rectangle rect = dgv.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false);
            textBox = new TextBox();
            textBox.Multiline = true;
            textBox.Font = new Font("宋体", 12.5f);
            textBox.BorderStyle = BorderStyle.FixedSingle;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.Size = new Size(Math.Max(rect.Width, 60) * 3, Math.Max(rect.Height, 20) * 3);
            textBox.Location = PointToClient(dgv.PointToScreen(rect.Location));
            object value = dgv.Rows[selectRowIndex].Cells[selectCellIndex].Value;
            textBox.Text = value == null ? string.Empty : value.ToString();
            var model = dgv.Rows[selectRowIndex].Cells["model"].Value as WaterModel;
            textBox.Tag = model == null || model.location == null ? new Dictionary<string, List<DBResult>>() : model.location.DeSerialize();
            textBox.LostFocus += textBox_LostFocus;
            textBox.KeyDown += textBox_KeyDown;
            Controls.Add(textBox);
            textBox.BringToFront();
            textBox.Focus();
            textBox.SelectionStart = textBox.Text.Length;
        }

        /// <summary>
        /// 添加消声器、静压箱规格
        /// </summary>
        private void AddPlenum(DataGridView dgv)
        {
            // Silencers and plenum boxes are sized length*width*height: the editor opens as
            // AddTextBox, and the size marks ×, X and x typed into it become "*".
            AddTextBox(dgv);
            textBox.TextChanged += (sender, e) =>
            {
                var box = sender as TextBox;
                int start = box.SelectionStart;
                box.Text = box.Text.Replace("×", "*").Replace("X", "*").Replace("x", "*");
                box.SelectionStart = start;
            };
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the editor (through textBox_LostFocus) and Escape drops it. Typed
            // digits are kept in list, and any other key places them in the drawing first.
            var box = sender as TextBox;
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.SuppressKeyPress = true;
                    dgv_Calc.Focus();
                    return;
                case Keys.Escape:
                    box.LostFocus -= textBox_LostFocus;
                    Controls.Remove(box);
                    textBox = null;
                    dgv_Calc.Focus();
                    return;
            }
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift) list.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105) list.Add((e.KeyValue - 96).ToString());
            else if (e.KeyValue == 110 || e.KeyValue == 190) list.Add(".");
            else if (e.KeyValue == 8)
            {
                if (list.Count > 0) list.RemoveAt(list.Count - 1);
            }
            else Add_BlockToCenter(box, true);
        }
        #endregion

        #region 倍数

        private void txt_Multiple_MouseClick(object sender, MouseEventArgs e)
        {
            // Drawing picks now go to the multiplier, named "<project>:倍数".
            BasicCADFunc.CLearData();
            BasicCADFunc.SetForm(this);
            BasicCADFunc.SetControl(sender as TextBox);
            BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
            BasicCADFunc.SetData("name", string.Format("{0}:倍数", com_Enam_Ele.Text));
        }

        private void txt_Multiple_KeyDown(object sender, KeyEventArgs e)
        {
            // F1, F2 and F6 do what the multiplier menu's items do.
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
            }
        }

        private void txt_Multiple_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A larger multiline editor with the same text and Tag is placed over the multiplier;
            // txt_BigMultiple_LostFocus writes it back.
            TextBox txt_BigMultiple = new TextBox();
            txt_BigMultiple.Tag = txt_Multiple.Tag;
            txt_BigMultiple.Multiline = true;
            txt_BigMultiple.ScrollBars = ScrollBars.Vertical;
            txt_BigMultiple.Font = new Font("宋体", 9F);
            txt_BigMultiple.BorderStyle = BorderStyle.FixedSingle;
            txt_BigMultiple.MinimumSize = new Size(50, 50);
            txt_BigMultiple.Size = new Size(txt_Multiple.Width * 2, txt_Multiple.Height * 3);
            txt_BigMultiple.LostFocus += txt_BigMultiple_LostFocus;
            txt_BigMultiple.KeyDown += txt_BigMultiple_KeyDown;
            pnl_Ele.Controls.Add(txt_BigMultiple);
            txt_BigMultiple.Location = pnl_Ele.PointToClient(txt_Multiple.Parent.PointToScreen(txt_Multiple.Location));
            txt_BigMultiple.BringToFront();
            txt_BigMultiple.Focus();
            txt_BigMultiple.Text = txt_Multiple.Text;
            txt_BigMultiple.SelectionStart = txt_BigMultiple.Text.Length;
        }

        private void 倍数清空反查数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The drawing blocks linked to the multiplier are removed and the change is saved with
            // the project.
            StaticHelper.DeleteTagEntities(txt_Multiple);
            UpdateMultiple();
        }

        private void 倍数工具箱F6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The toolbox's result is added to the multiplier, its drawing items kept in the
            // multiplier's Tag under "工具箱".
            ShowTools((text, dbresultlist) =>
            {
                var tag = txt_Multiple.Tag as Dictionary<string, List<DBResult>> ?? new Dictionary<string, List<DBResult>>();
                if (!tag.ContainsKey("工具箱")) tag.Add("工具箱", new List<DBResult>());
                if (dbresultlist != null) tag["工具箱"].AddRange(dbresultlist);
                txt_Multiple.Tag = tag;
                txt_Multiple.Text = string.IsNullOrEmpty(txt_Multiple.Text.Trim()) ? text.Trim('+') : txt_Multiple.Text.Trim('+') + "+" + text.Trim('+');
                UpdateMultiple();
            });
        }
        #endregion

        #region CAD

        private void bt_tools_Click(object sender, EventArgs e)
        {
            // The toolbox's result is added to the 计算式 of the selected row, through the normal
            // edit path, and its drawing items are kept in the row's location under "工具箱".
            ShowTools((text, dbresultlist) =>
            {
                if (dgv_Calc.SelectedCells.Count == 0 || selectedTexture == null) return;
                int rowIndex = dgv_Calc.SelectedCells[0].RowIndex;
                var cell = dgv_Calc.Rows[rowIndex].Cells["计算式"];
                string calc = cell.Value == null ? string.Empty : cell.Value.ToString().Trim('+');
                if (calc.Split('+').Contains(text.Trim()) && NoticeBox.ShowBox(null, string.Format("计算式中存在“{0}”,是否继续追加？", text), MessageBoxButtons.YesNo) == DialogResult.No) return;
                SelectedCell = new object[] { rowIndex, cell.ColumnIndex, cell.Value, dgv_Calc.Rows[rowIndex].Cells[0].Value };
                dgv_Calc_CellBeginEdit(dgv_Calc, new DataGridViewCellCancelEventArgs(cell.ColumnIndex, rowIndex));
                cell.Value = string.IsNullOrEmpty(calc) ? text.Trim('+') : calc + "+" + text.Trim('+');
                var model = dgv_Calc.Rows[rowIndex].Cells["model"].Value as WaterModel;
                if (model == null)
                {
                    model = CreateModel(rowIndex);
                    dgv_Calc.Rows[rowIndex].Cells["model"].Value = model;
                }
                var location = model.location == null ? null : model.location.DeSerialize() as Dictionary<string, List<DBResult>>;
                if (location == null) location = new Dictionary<string, List<DBResult>>();
                if (!location.ContainsKey("工具箱")) location.Add("工具箱", new List<DBResult>());
                if (dbresultlist != null) location["工具箱"].AddRange(dbresultlist);
                model.location = location.Serialize();
                SelectedCell = new object[] { rowIndex, cell.ColumnIndex, cell.Value, dgv_Calc.Rows[rowIndex].Cells[0].Value };
                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(cell.ColumnIndex, rowIndex));
            });
        }

        /// <summary>
        /// Opens this window's toolbox, or brings an open one forward; a toolbox of another
        /// window has to be closed first.
        /// </summary>
        private void ShowTools(Action<string, List<DBResult>> toolsAction)
        {
            foreach (Form frm in OwnedForms)
            {
                if (frm is 工具箱)
                {
                    if ((frm as 工具箱).frmname != "通风排烟")
                        NoticeBox.ShowBox(string.Format("当前工具箱属于“{0}”，请关闭后重新打开!", (frm as 工具箱).frmname));
                    else (frm as 工具箱).action = toolsAction;
                    frm.BringToFront();
                    frm.Focus();
                    return;
                }
            }
            FileInfo file = new FileInfo(SqliteHelper.Instance.path);
            工具箱 tool = new 工具箱("通风排烟", Path.GetFileNameWithoutExtension(file.Name));
            tool.action = toolsAction;
            tool.Owner = this;
            tool.Show();
        }

        private void btn_GetSpecific_Click(object sender, EventArgs e)
        {
            // 读规格: specifications picked in the drawing fill the 规格 column from the selected
            // cell down.
            ReadSpecifications();
        }

        private void btn_Location_Click(object sender, EventArgs e)
        {
            // 反查: the drawing items recorded for the selected row are listed in 详细数据.
            if (dgv_Calc.SelectedCells.Count == 0) return;
            var model = dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells["model"].Value as WaterModel;
            var dic = model == null || model.location == null ? null : model.location.DeSerialize() as Dictionary<string, List<DBResult>>;
            if (dic == null)
            {
                NoticeBox.ShowBox("该行没有反查数据！");
                return;
            }
            foreach (Form f in OwnedForms)
            {
                if (f.Name == "详细数据")
                {
                    (f as 详细数据).update(0, 0, dic);
                    f.Focus();
                    return;
                }
            }
            详细数据 form = new 详细数据(0, 0, dic);
            form.Owner = this;
            form.Show();
        }

        private void btn_Loc_Click(object sender, EventArgs e)
        {
            // The project name is looked for among the drawing's texts.
            List<AcadEntity> acadEntities = DBFunction.func_FindText(com_Enam_Ele.Text, DBMatchMode.ModeLike, null, false);
            if (acadEntities == null || acadEntities.Count == 0)
            {
                NoticeBox.ShowBox("没有查询到结果！");
                return;
            }
            foreach (Form item in OwnedForms)
            {
                if (item is Frm_SearchToCAD)
                {
                    item.Close();
                    break;
                }
            }
            Frm_SearchToCAD frm = new Frm_SearchToCAD(acadEntities);
            frm.Owner = this;
            frm.Show();
        }
        #endregion
    }
}
