/*
 * Holds the event handlers of the quantity window: material renames, specification grid editing
 * and the per-row formula panels in panel4. Renaming a material node is checked against its
 * siblings, confirmed by the user and saved through Texturebll. Ending a grid edit creates and
 * saves a SpecificationsModel when the row has none. A later click on that cell resets every
 * panel, refills the panels from allWaterList for the selected material and unlocks only the panel
 * named after the row's guid. Picking a combo item rewrites it with a "(Tag)" prefix and saves
 * that panel's calculation text box. The handlers share selectedTexture, selectedSpecifications,
 * projectModel, allWaterList and lastSelectedspecificationsCell, so a click must come before panel
 * input.
 */
using EnumCollection;
using Jalrelio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 桥架和防雷接地计算窗口 : Form, IMessageFilter
    {
        #region SelecteValueChanged事件焦点文本框失去光标时计算并保存


        private void 桥架和防雷接地计算窗口_SelectedValueChanged(object sender, EventArgs e)
        {
            // The sender is a panel combo whose Tag was set from a WaterModel positionindex when
            // the panel was filled, and the sibling Controls[1] is the panel's formula text box.
            ComboBox cmb = sender as ComboBox;
            //焦点文本框的TAG为NULL时不处理
            if (cmb.Tag == null) return;
            // Only the item whose trimmed text equals the combo text is rewritten. An item with
            // "(" after its first character has its bracketed part replaced, while an item
            // starting with "(" fails the IndexOf > 0 test and takes the prefix path below.
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                //判断当前选择的文本和选项一致并且TAG不为NULL
                if (cmb.Tag == null || cmb.Items[i].ToString().Trim() != cmb.Text) continue;
                //匹配到字符包含(
                if (cmb.Items[i].ToString().IndexOf("(") > 0 &&
                    //匹配到了（）描述符
                    cmb.Items[i].ToString().IndexOf(")") > 0)
                {
                    //将描述符中的值替换为Tag的值
                    cmb.Items[i] = cmb.Items[i].ToString().Replace(string.Format("({0})", cmb.Items[i].ToString().Substring(cmb.Items[i].ToString().IndexOf('(') + 1, cmb.Items[i].ToString().IndexOf(')') - cmb.Items[i].ToString().IndexOf('(') - 1)), string.Format("({0})", cmb.Tag));
                    // The bracketed item has been rewritten, so the prefix path is skipped for it.
                    continue;
                }
                // This comparison is untrimmed, unlike the one above, so an item that differs from
                // the text only by spaces goes no further.
                if (cmb.Items[i].ToString() != cmb.Text) continue;
                string str = cmb.Text;
                // Text after the first ")" is kept as the bare name. For "(3)ABC" the ")" is at 2,
                // so startIndex is 3, exitsLocation is 6 - 2 = 4, and Substring(3, 3) gives "ABC".
                int location = cmb.Text.IndexOf(')');
                if (location > -1)
                {
                    //获取cmb.Text包含)之后的字符串值
                    int startIndex = cmb.Text.IndexOf(')') + 1;
                    int Length = cmb.Text.Length;
                    int TxtLocation = cmb.Text.IndexOf(')');
                    int exitsLocation = Length - TxtLocation;
                    str = cmb.Text.Substring(startIndex, exitsLocation - 1);
                }
                //已经是(TAG的值)str时不再处理
                if (cmb.Items[i].ToString() == string.Format("({0}){1}", cmb.Tag, str)) return;
                //str =  (TAG的值)str
                cmb.Items[i] = string.Format("({0}){1}", cmb.Tag, str);
            }
            // Runs after the loop even when no item matched. The early return above skips it when
            // the item already carried the current Tag.
            Save((sender as ComboBox).Parent.Controls[1] as TextBox);
        }

        /// <summary>
        /// Saves the formula of the row holding sender for the current project, material and
        /// size. The record is found by system, material, size and the row's key; an emptied
        /// formula drops it from allWaterList. Returns false when a selection is missing or the
        /// row is locked.
        /// </summary>
        private bool Save(object sender)
        {
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim())) { SetStripStatus("请输入工程名称！", Color.Red); return false; }
            if (selectedTexture == null) { SetStripStatus("请选择材质！", Color.Red); return false; }
            if (selectedSpecifications == null) { SetStripStatus("请输入规格参数！", Color.Red); return false; }
            // AddPanel puts the combo box first and the text box second in every row.
            TextBox textbox = (sender as Control).Parent.Controls[1] as TextBox;
            ComboBox cmb = (sender as Control).Parent.Controls[0] as ComboBox;
            if (textbox.ReadOnly) return false;
            // A typed formula without a position takes the next number, as in ComboBoxOrTextBox_TextChanged.
            if (string.IsNullOrEmpty(cmb.Text) && !string.IsNullOrEmpty(textbox.Text)) cmb.Tag = positionIndex + 1;
            UpdateMultiple();
            if (allWaterList == null) allWaterList = new List<WaterModel>();
            TextBoxWaterFilter filter = new TextBoxWaterFilter() { textbox = textbox, form = this };
            WaterModel model = allWaterList.FirstOrDefault(filter.MatchesTextBox);
            if (model == null)
            {
                byte[] location = textbox.Tag == null ? null : StaticHelper.BinarySerialize(textbox.Tag);
                model = new WaterModel(projectModel.name, (com_St_Ele.SelectedItem as SystemModel).ID, selectedTexture.ID, selectedSpecifications.ID,
                    textbox.Parent.Tag.ToString(), cmb.Text, StaticHelper.NormalizeExpression(textbox.Text), (int?)cmb.Tag, $"{selectedTexture.typeorderid}.{selectedTexture.orderID}.{selectedSpecifications.orderID}.0", location, Sign.分标段1);
            }
            else
            {
                model.name = cmb.Text;
                model.calc = StaticHelper.NormalizeExpression(textbox.Text);
                model.location = textbox.Tag == null ? null : StaticHelper.BinarySerialize(textbox.Tag);
            }
            BllInstance.Waterbll.Save(model);
            filter.waterModel = model;
            WaterModel listed = allWaterList.FirstOrDefault(filter.MatchesId);
            if (string.IsNullOrEmpty(model.calc.Trim()))
            {
                if (listed != null) allWaterList.Remove(listed);
            }
            else if (listed == null) allWaterList.Add(model);
            messenger.Send(new Jalrelio.Windows.Messaging.Message<bool>(true), "ChangeRefreshColor");
            return true;
        }
        #endregion
        #region 材质节点修改事件
        /// <summary>
        /// 材质节点修改事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_texture_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Only nodes tagged with a TextureModel are materials. Any other node refuses the
            // rename.
            TextureModel texture = e.Node.Tag as TextureModel;
            if (texture == null)
            {
                // A null Label means no new text was committed, so nothing is changed.
                e.CancelEdit = true; return;
            }
            if (e.Label != null)
            {
                //父节点
                TreeNode paretNode = e.Node.Parent;
                // The loop also visits the node being edited, so a label equal to that node's own
                // current name is rejected as a duplicate too.
                foreach (TreeNode item in paretNode.Nodes)
                    if ((item.Tag as TextureModel).name == e.Label)
                    {
                        e.CancelEdit = true;
                        NoticeBox.ShowBox("该材质名称已存在，已取消修改！");
                        return;
                    }
                // A non-null result means saved quantity data already uses this material in the
                // current project. Its first and last entries fill the two names in the warning.
                string[] exitsWaters = BllInstance.Waterbll.GetFirstExistsProjectName("桥架", texture.ID, projectModel.name);
                if (exitsWaters != null)
                {
                    // texture.name still holds the old name here, because it is only replaced
                    // after the user agrees.
                    DialogResult result = NoticeBox.ShowBox("修改材质？"
                        , string.Format("【{0}】系统下的【{1}】存在材质【{2}】的数据，是否继续修改？", exitsWaters.FirstOrDefault(), exitsWaters.LastOrDefault(), texture.name)
                        , MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        texture.name = e.Label;
                        BllInstance.Texturebll.Save(texture);
                    }
                    else e.CancelEdit = true;
                }
                else
                {
                    // With no saved data found, the user still has to confirm, since the renamed
                    // material is shared by the whole building.
                    DialogResult result = NoticeBox.ShowBox("提示", "是否确认修改？\n选择是会导致该栋楼的此材质全部更改！", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        texture.name = e.Label;
                        BllInstance.Texturebll.Save(texture);
                    }
                    else e.CancelEdit = true;
                }
            }
        }
        #endregion
        #region 规格DGV的中间常规功能
        #region 编辑规格单元格结束
        /// <summary>
        /// 编辑规格单元格结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Specific_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //最后添加行跳过
            if (e.RowIndex == dgv_Specific.RowCount - 1) return;
            #region 当前选中行如果为空则添加
            if (dgv_Specific.SelectedCells[0].Tag == null &&
                dgv_Specific.SelectedCells[0].Value != null &&
                !string.IsNullOrEmpty(dgv_Specific.SelectedCells[0].Value.ToString()))
                AddSpecification(dgv_Specific.SelectedCells[0]);
            #endregion
            // Every finished edit off the last row clears the status text and appends another grid
            // row.
            SetStripStatus(string.Empty);
            dgv_Specific.Rows.Add();
        }

        /// <summary>
        /// Saves the size typed in the cell as 手动添加的规格 of the selected material.
        /// </summary>
        private void AddSpecification(DataGridViewCell cell)
        {
            // A fresh guid becomes the ID of a specification typed by hand. The model is
            // stored both in the cell's Tag and in selectedSpecifications, which the click
            // handler later reads back from the Tag.
            string guid = Guid.NewGuid().ToString();
            cell.Tag = selectedSpecifications = new SpecificationsModel(
                guid, cell.Value.ToString().Trim(), null, selectedTexture.ID, "手动添加的规格");
            BllInstance.Specificationsbll.Save(selectedSpecifications);
        }
        #endregion   
        #region 单击规格单元格
        /// <summary>
        /// 单击规格单元格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Specific_Click(object sender, EventArgs e)
        {
            // The panels stay hidden until every check below passes, so an early return leaves no
            // stale formulas on screen.
            panel4.Visible = false;
            // When another specification cell is selected, the previous cell is recoloured. It
            // gets Color_Exitst when allWaterList holds a record for its specification in the
            // current project, otherwise Color_Default.
            if (lastSelectedspecificationsCell != null && sender is DataGridView && lastSelectedspecificationsCell.Tag != (sender as DataGridView).SelectedCells[0].Tag && lastSelectedspecificationsCell.Tag != null)
            {
                // projectModel is loaded lazily from the selected system and project name the
                // first time it is needed.
                if (projectModel == null)
                    projectModel = BllInstance.Projectbll.GetModel((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
                //恢复前一个选中项的颜色
                lastSelectedspecificationsCell.Style.BackColor = allWaterList != null && allWaterList.Exists(predicate => predicate.SpecificationsID == (lastSelectedspecificationsCell.Tag as SpecificationsModel).ID && predicate.ProjectName == projectModel.name) ? Color_Exitst : Color_Default;
            }
            SetStripStatus(null, Color.Red);
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim())) { SetStripStatus("请输入工程名称！", Color.Red); return; }
            if (selectedTexture == null) { SetStripStatus("请选择材质！", Color.Red); return; }
            if (dgv_Specific.SelectedCells.Count == 0) return;
            if (allWaterList == null) return;
            // An empty list is reloaded from the database, but a null list ends the click with the
            // panels hidden.
            if (allWaterList.Count == 0) allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            // The material filter is deferred, so it runs when the panels are filled below,
            // against the list as it is then.
            IEnumerable<WaterModel> ret = allWaterList.Where(predicate => predicate.TextureID == selectedTexture.ID);
            // Handlers are detached before the boxes are cleared so that the clearing does not
            // trigger the change and focus handlers. If the method returns before the re-attach
            // loop, the panels stay without handlers until a later click gets that far.
            foreach (Panel item in panel4.Controls)
                foreach (Control control in item.Controls)
                {
                    if (control is TextBox)
                    {
                        (control as TextBox).TextChanged -= ComboBoxOrTextBox_TextChanged;
                        (control as TextBox).LostFocus -= ComboBoxOrTextBox_LostFocus;
                        (control as TextBox).Text = string.Empty;
                        (control as TextBox).Tag = null;
                        (control as TextBox).ReadOnly = false;
                        // Clears the combo's positionindex Tag, which the combo handler needs.
                        item.Controls[0].Tag = null;
                        continue;
                    }
                    if (control is ComboBox)
                    {
                        ComboBox cmb = control as ComboBox;
                        cmb.TextChanged -= ComboBoxOrTextBox_TextChanged;
                        (control as ComboBox).LostFocus -= ComboBoxOrTextBox_LostFocus;
                        (control as ComboBox).Text = string.Empty;
                    }
                }
            if (dgv_Specific.SelectedCells.Count > 0)
                selectedSpecifications = dgv_Specific.SelectedCells[0].Tag as SpecificationsModel;
            if (selectedSpecifications == null || string.IsNullOrEmpty(selectedSpecifications.name.Trim())) { SetStripStatus("请输入规格参数！", Color.Red); return; }
            panel4.Visible = true;
            foreach (Panel item in panel4.Controls)
            {
                // Each panel's Tag is its row key. The first record for this material with that
                // key fills the panel, and panels with no record stay empty.
                WaterModel firstModel = ret.FirstOrDefault(predicate => predicate.guid == item.Tag as string);
                if (firstModel == null) continue;
                item.Controls[0].Tag = firstModel.positionindex;
                item.Controls[0].Text = firstModel.name;
                TextBox txtCalc = item.Controls[1] as TextBox;
                txtCalc.Text = firstModel.calc;
                // Puts the caret after the loaded formula, so typing appends to it.
                if (txtCalc.TextLength != 0) txtCalc.SelectionStart = txtCalc.TextLength;
                txtCalc.Tag = StaticHelper.BinaryDeserialize(firstModel.location);
            }
            int i = dgv_Specific.SelectedCells[0].RowIndex;
            // The bound is fixed when the loop starts, so i - Count + 1 panels are added. With 3
            // guids and row 5 selected, three panels are added, and the lookup below needs
            // bridgeguids to reach i + 1 entries.
            for (int j = StaticHelper.bridgeguids.Count; j <= i; j++)
                this.AddPanel();
            string specificationsGuid = StaticHelper.bridgeguids[i];
            //控制当前panel下的所有控件是否禁用
            foreach (Panel item in panel4.Controls)
            {
                // Handlers are re-attached only after loading, so the values just filled in are
                // not treated as user edits. Every panel is locked first and then only the row's
                // own panel is unlocked.
                item.Controls[0].Enabled = false;
                (item.Controls[1] as TextBox).ReadOnly = true;
                item.Controls[0].TextChanged += new EventHandler(ComboBoxOrTextBox_TextChanged);
                item.Controls[0].LostFocus += new EventHandler(ComboBoxOrTextBox_LostFocus);
                item.Controls[1].TextChanged += new EventHandler(ComboBoxOrTextBox_TextChanged);
                item.Controls[1].LostFocus += new EventHandler(ComboBoxOrTextBox_LostFocus);
            }

            // The editable panel is found by the name "pl_" plus the row's guid.
            Control[] panels = panel4.Controls.Find("pl_" + specificationsGuid, true);
            //当前选中的panel可以输入数据计算公式
            if (panels.Count() == 1)
            {
                //控制可写panel下的元素
                panels[0].Controls[0].Enabled = true;
                (panels[0].Controls[1] as TextBox).ReadOnly = false;
                // These calls register this form, the selected system and the formula box with
                // BasicCADFunc, so that text picked in CAD targets this panel.
                BasicCADFunc.SetForm(this);
                BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                BasicCADFunc.SetControl(panels[0].Controls[1]);
                (panels[0].Controls[1] as TextBox).Focus();
            }
            // The cell is kept so that the next click can restore its colour.
            if (sender is DataGridView && (sender as DataGridView).SelectedCells.Count > 0)
                lastSelectedspecificationsCell = (sender as DataGridView).SelectedCells[0];
        }
        #endregion
        #region 在单格上双击启动RichText编辑器
        /// <summary>
        /// 在单格上双击启动RichText编辑器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Specific_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The overlay box replaces the grid's editor for a larger view of the cell text.
            RichTextBox rich = new RichTextBox();
            rich.LostFocus += new EventHandler(richTextBox_LostFocus);
            int totalLength = dgv_Specific.SelectedCells.Count;
            if (totalLength == 0) return;
            // Switching to programmatic edit mode stops the grid from opening its own editor under
            // the overlay.
            dgv_Specific.EditMode = DataGridViewEditMode.EditProgrammatically;
            DataGridViewCell cls = dgv_Specific.SelectedCells[0];
            int rowIndex = cls.RowIndex;
            int columnLastIndex = cls.ColumnIndex;
            rich.Multiline = true;
            rich.KeyDown += new KeyEventHandler(richTextBox_KeyDown);
            rich.Font = new Font("宋体", 12.5F);
            rich.BorderStyle = BorderStyle.FixedSingle;
            rich.MinimumSize = new Size(100, 200);
            // The width is 1.5 times the cell width, rounded up. The height of 150 is raised to
            // 200 by the minimum size set above.
            rich.Size = new Size(int.Parse(Math.Ceiling(dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Width * 1.5).ToString()), 150);
            // The Tag carries the row and column of the cell, with -1 as its third entry.
            rich.Tag = new int[] { rowIndex, columnLastIndex, -1 };
            panel6.Controls.Add(rich);
            // The box is placed 30 pixels right of the cell and 30 pixels below the top of the
            // next row. On the last row the last row's rectangle is used instead.
            if (dgv_Specific.RowCount > e.RowIndex + 1)
            {
                rich.Location = new Point(dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).X + 30,
                    dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex + 1, false).Y + 30);
            }
            else
            {
                rich.Location = new Point(dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, dgv_Specific.RowCount - 1, false).X + 30,
                   dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, dgv_Specific.RowCount - 1, false).Y + 30);
            }
            rich.BringToFront();
            if (cls.Value != null)
            {
                rich.Text = cls.Value.ToString();
            }
            rich.SelectionStart = rich.Text.Length;
            rich.Focus();
        }

        private void richTextBox_LostFocus(object sender, EventArgs e)
        {
            // Leaving the box hands it to RemoveRichTextBox, so every overlay ends there.
            RemoveRichTextBox(sender);
        }

        /// <summary>
        /// Enter closes the editor over the size grid; F4 fills it with the first text picked in
        /// the drawing, with the form hidden meanwhile.
        /// </summary>
        private void richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            RichTextBox richTextBox = sender as RichTextBox;
            if (e.KeyCode == Keys.Return)
            {
                // Ended here rather than by the focus loss, which Mono raises only once another
                // control takes the focus.
                RemoveRichTextBox(richTextBox);
                return;
            }
            if (e.KeyCode != Keys.F4 || dgv_Specific.SelectedCells.Count <= 0) return;
            richTextBox.LostFocus -= richTextBox_LostFocus;
            this.Hide();
            DBFunction.func_GetText(this, DBSortMode.None, out List<string> texts, true);
            if (texts != null && texts.Count > 0)
            {
                richTextBox.Text = texts[0].Trim();
                richTextBox.SelectionStart = richTextBox.Text.Length;
            }
            this.Visible = true;
            this.Focus();
            SetForegroundWindow(this.Handle);
            richTextBox.LostFocus += richTextBox_LostFocus;
        }

        /// <summary>
        /// Ends the editor laid over the size grid: the box leaves panel6 and its trimmed text
        /// goes into the cell named by its Tag. A size already saved is renamed, and text in a
        /// row without a size is saved as a typed size, as dgv_Specific_CellEndEdit saves it.
        /// </summary>
        private void RemoveRichTextBox(object sender)
        {
            RichTextBox richTextBox = sender as RichTextBox;
            // The box ends once, and the keyboard of a box ended by Enter goes back to the size grid:
            // under Mono a removed box keeps the focus, its keys and a later focus loss.
            richTextBox.LostFocus -= richTextBox_LostFocus;
            richTextBox.KeyDown -= richTextBox_KeyDown;
            if (richTextBox.Focused) dgv_Specific.Focus();
            panel6.Controls.Remove(richTextBox);
            int[] index = richTextBox.Tag as int[];
            if (index == null || index[0] >= dgv_Specific.RowCount) return;
            DataGridViewCell cell = dgv_Specific.Rows[index[0]].Cells[index[1]];
            string text = richTextBox.Text.Trim();
            if (string.IsNullOrEmpty(text) || (cell.Value != null && cell.Value.ToString() == text)) return;
            cell.Value = text;
            SpecificationsModel specification = cell.Tag as SpecificationsModel;
            if (specification == null)
            {
                AddSpecification(cell);
                // The blank row before the grid's new row stays the entry row: a new one follows
                // a size typed there.
                if (index[0] == dgv_Specific.RowCount - 2) dgv_Specific.Rows.Add();
                return;
            }
            BllInstance.Specificationsbll.UpdateSpecificationName(specification.TextureID, specification.name, text);
            specification.name = text;
        }

        #endregion
        #region 键盘事件鼠标单击

        /// <summary>
        /// 键盘事件鼠标单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Specific_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift+F4 picks text from the CAD drawing into the selected cell.
            if (e.KeyCode == Keys.F4 && e.Shift)
            {
                if (dgv_Specific.SelectedCells.Count > 0)
                {
                    // The window is hidden so that the drawing can be reached while picking.
                    this.Hide();
                    DBFunction.func_GetText(this, DBSortMode.最大范围, out List<string> cadtxt);
                    if (cadtxt != null)
                    {
                        int cadLength = cadtxt.Count;
                        if (cadLength > 0)
                        {
                            DataGridViewCell item = dgv_Specific.SelectedCells[0];
                            // Only the first picked string is used.
                            item.Value = cadtxt[0].Trim();
                            // Setting Value in code does not raise CellEndEdit, so the handler is
                            // called directly to create the specification.
                            dgv_Specific_CellEndEdit(dgv_Specific, new DataGridViewCellEventArgs(dgv_Specific.SelectedCells[0].ColumnIndex, dgv_Specific.SelectedCells[0].RowIndex));
                        }
                    }
                    // The window is shown again and brought to the front through the Windows API,
                    // even when nothing was picked.
                    this.Visible = true;
                    this.Focus();
                    SetForegroundWindow(this.Handle);
                }
            }
        }
        #endregion
        #endregion

        private void pic_AddRow_Click(object sender, EventArgs e)
        {
            // Adds one more panel without changing any grid row.
            AddPanel();
        }

        /// <summary>
        /// A row lost focus: typed digits go to the drawing first, then a row text box is saved.
        /// </summary>
        private void ComboBoxOrTextBox_LostFocus(object sender, EventArgs e)
        {
            tempTx = sender as TextBox;
            Add_BlockToCenter(tempTx);
            if (tempTx == null) return;
            Save(sender);
        }

        /// <summary>
        /// Adds a row (a position combo box and a formula text box) 25 pixels below the lowest
        /// row. The row's key is guid, or a new one for null, and is kept in
        /// StaticHelper.bridgeguids, whose order ties rows to size-grid rows; a key already shown
        /// adds nothing.
        /// </summary>
        private void AddPanel(string guid = null)
        {
            int x = 0, y = -20;
            foreach (Control control in panel4.Controls)
            {
                if (!(control is Panel)) continue;
                if (control.Tag != null && control.Tag.ToString() == guid) return;
                if (control.Location.X > x) x = control.Location.X;
                if (control.Location.Y > y) y = control.Location.Y;
            }
            Panel newPanel = new Panel();
            newPanel.Location = new Point(x, y + 25);
            newPanel.Tag = string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString() : guid;
            newPanel.Name = "pl_" + newPanel.Tag.ToString();
            if (!StaticHelper.bridgeguids.Contains(newPanel.Tag.ToString())) StaticHelper.bridgeguids.Add(newPanel.Tag.ToString());
            ComboBox com_Enam = new ComboBox() { Enabled = false, Location = new Point(0, 1), Size = new Size(74, 20) };
            newPanel.Controls.Add(com_Enam);
            TextBox textbox = new TextBox() { ReadOnly = true, Name = "textBox" + (panel4.Controls.Count + 1), Location = new Point(75, 1), Size = new Size(160, 20) };
            newPanel.Controls.Add(textbox);
            newPanel.Size = panel2.Size;
            panel4.Controls.Add(newPanel);
            com_Enam.Items.AddRange(specifications);
            com_Enam.SelectedIndexChanged += 桥架和防雷接地计算窗口_SelectedValueChanged;
            com_Enam.TextChanged += ComboBoxOrTextBox_TextChanged;
            com_Enam.LostFocus += ComboBoxOrTextBox_LostFocus;
            textbox.TextChanged += ComboBoxOrTextBox_TextChanged;
            textbox.LostFocus += ComboBoxOrTextBox_LostFocus;
            textbox.KeyDown += TextBox_KeyDown;
            textbox.DoubleClick += textbox_DoubleClick;
            // A formula box taking the focus starts the marks of typed numbers at the view's centre,
            // as in the other quantity windows.
            textbox.GotFocus += (sender, e) => { var center = DBFunction.GetCenter(); if (center != null) step = new Step(center); };
        }
    }
}
