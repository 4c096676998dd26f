/*
 * Handles the size grid of the takeoff window. A click on a size checks the chosen project,
 * material and size, then rebuilds the entry rows in panel4 from saved water entries and the
 * shared unsaved row keys in StaticHelper.waterguids. It hands the active entry box and its
 * project, material and size names to BasicCADFunc for drawing picks. The last clicked cell is
 * kept in lastSelectedspecificationsCell so its colour can be reset on the next click. A double
 * click or the rename menu lays a rich text box over a cell for renaming, and Shift+F4 fills the
 * selected cell from DBFunction.func_GetText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 给排水计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Rebuilds panel4 for the clicked size. Materials whose type is in OneForOnetexturetypes
        /// show rows for the whole material, and only the row picked by the grid row index is
        /// editable. Other materials show the rows saved for that exact size followed by the
        /// unsaved keys, all editable. Each failed check returns with panel4 hidden and a red
        /// status message.
        /// </summary>
        private void dgv_Specific_Click(object sender, EventArgs e)
        {
            // Hidden first so that any early return below leaves no stale rows showing.
            panel4.Visible = false;

            if (projectModel == null)
            {
                // The project is looked up once, from the selected system's ID and the typed
                // project name, and is then reused on later clicks.
                projectModel = BllInstance.Projectbll.GetSet(new string[] { (com_St_Ele.SelectedItem as SystemModel).ID, this.com_Enam_Ele.Text.Trim() }).FirstOrDefault();
            }
            else//修改已经存在的材质规格的颜色未已经存在
            {
                if (lastSelectedspecificationsCell != null && sender as DataGridView != null)
                {
                    // Only a previous cell whose Tag holds a size different from the newly
                    // selected cell is recoloured; the new cell keeps its selection look.
                    if (lastSelectedspecificationsCell.Tag != (sender as DataGridView).SelectedCells[0].Tag && lastSelectedspecificationsCell.Tag != null)
                    {
                        if (allWaterList == null)
                        {
                            lastSelectedspecificationsCell.Style.BackColor = Color_Default;
                        }
                        else
                        {
                            // A size counts as holding data when any loaded entry has its size ID
                            // under the cached project's name; for example, a saved entry for size
                            // ID 7 in that project turns the cell for size 7 to Color_Exitst.
                            bool exitst = allWaterList.Exists(predicate => predicate.SpecificationsID == (lastSelectedspecificationsCell.Tag as SpecificationsModel).ID && predicate.ProjectName == projectModel.name);
                            if (exitst)
                                lastSelectedspecificationsCell.Style.BackColor = Color_Exitst;
                            else
                                lastSelectedspecificationsCell.Style.BackColor = Color_Default;
                        }
                    }
                }
            }

            // Clears any earlier message before the checks below.
            SetStripStatus(null, Color.Red);
            if (string.IsNullOrEmpty(this.com_Enam_Ele.Text.Trim()))
            {
                SetStripStatus("请输入工程名称！", Color.Red);
                return;
            }

            if (selectedTexture == null)
            {
                SetStripStatus("请选择材质！", Color.Red);
                return;
            }


            // The size comes from the Tag of the first selected cell; with no selection the
            // previous selectedSpecifications is kept.
            if (dgv_Specific.SelectedCells.Count > 0)
                this.selectedSpecifications = dgv_Specific.SelectedCells[0].Tag as SpecificationsModel;

            if (selectedSpecifications == null)
            {
                SetStripStatus("请选择规格！", Color.Red);
                return;
            }


            panel4.Visible = true;
            //清空控件
            foreach (Control item in panel4.Controls)
            {
                if (item is Panel)
                {
                    Panel ps = item as Panel;
                    foreach (Control _item in ps.Controls)
                    {
                        if (_item is TextBox)
                        {
                            TextBox txt = _item as TextBox;
                            // Handlers are detached from every old entry box before the rows are
                            // cleared, so removing a focused box or its text cannot run the entry
                            // handlers on rows that are being thrown away.
                            txt.LostFocus -= new EventHandler(ComboBoxOrTextBox_LostFocus);
                            txt.TextChanged -= new EventHandler(ComboBoxOrTextBox_TextChanged);
                            txt.KeyDown -= new KeyEventHandler(TextBox_KeyDown);
                            txt.DoubleClick -= new EventHandler(this.textbox_DoubleClick);
                            txt.GotFocus -= new EventHandler(textbox_GotFocus);
                        }
                        else
                        {
                            if (_item is ComboBox)
                            {
                                ComboBox txt = _item as ComboBox;
                                txt.SelectedIndexChanged -= new EventHandler(给排水计算窗口_SelectedValueChanged);
                                txt.TextChanged -= new EventHandler(ComboBoxOrTextBox_TextChanged);
                                txt.LostFocus -= new EventHandler(ComboBoxOrTextBox_LostFocus);
                            }
                        }
                    }
                }
            }

            // Layout stays suspended while rows are added and is resumed at the end of the method,
            // so panel4 is laid out once.
            panel4.SuspendLayout();
            var oldControls = panel4.Controls.Cast<Control>().ToArray();
            panel4.Controls.Clear();
            foreach (var oldControl in oldControls)
                oldControl.Dispose();

            if (OneForOnetexturetypes.Contains(selectedTexture.textureType))
            {
                #region 当材质门业类型为1vs1，且已经存在
                // Entries are matched by project and material only, not by size, because in this
                // mode the rows belong to the whole material.
                var groupWaterExist = allWaterList.Where(predicate => predicate.ProjectName == this.com_Enam_Ele.Text.Trim() && predicate.TextureID == selectedTexture.ID);
                // Unsaved keys come first, then any saved key not among them, so there is a row
                // for every key in either list.
                foreach (var guid in StaticHelper.waterguids)
                {
                    AddPanel(guid);
                }

                foreach (var item in groupWaterExist.GroupBy(predicate => predicate.guid))
                {
                    var unsaved = StaticHelper.waterguids.FirstOrDefault(gsl => gsl == item.Key);
                    if (unsaved != null)
                        continue;
                    AddPanel(item.Key);
                }

                foreach (var item in panel4.Controls)
                {
                    // Panels are matched to saved entries by the key in their Tag; a panel with no
                    // saved entry keeps the values AddPanel gave it.
                    WaterModel item1 = groupWaterExist.FirstOrDefault(gsm => gsm.guid == (item as Panel).Tag.ToString());
                    if (item1 == null)
                        continue;

                    var ps = item as Panel;
                    foreach (var _item in ps.Controls)
                    {
                        if (_item is ComboBox)
                        {
                            ComboBox txt = _item as ComboBox;
                            InitValue(txt, item1);
                        }
                        else
                        {
                            if (_item is TextBox)
                            {
                                TextBox txt = _item as TextBox;
                                InitValue(txt, item1);
                            }
                        }
                    }
                }

                // The grid row index picks the key at the same position in
                // StaticHelper.waterguids; for example, clicking the third size (index 2) makes
                // waterguids[2] the active row. When the index equals the key count, a new row is
                // added first.
                int index = dgv_Specific.SelectedCells[0].RowIndex;
                if (index > StaticHelper.waterguids.Count)
                    StaticHelper.waterguids.Add(Guid.NewGuid().ToString());

                if (StaticHelper.waterguids.Count == index)
                    AddPanel(null);

                panel4_SizeChanged(panel4, null);

                var currenguid = StaticHelper.waterguids[index];

                // Every row is locked, and then only the active row's combo box (Controls[0]) and
                // text box (Controls[1]) are unlocked below. This relies on AddPanel's control
                // order and on each panel being named "pl_" plus its key.
                foreach (Panel item in panel4.Controls)
                {
                    item.Controls[0].Enabled = false;
                    (item.Controls[1] as TextBox).ReadOnly = true;
                }
                var f = panel4.Controls.Find("pl_" + currenguid, true);
                if (f.Count() == 1)
                {
                    f[0].Controls[0].Enabled = true;
                    var currentTextbox = f[0].Controls[1] as TextBox;
                    currentTextbox.ReadOnly = false;
                    // The GotFocus handler is detached around the programmatic Focus call and
                    // attached again afterwards, so giving focus here does not run
                    // textbox_GotFocus.
                    currentTextbox.GotFocus -= new EventHandler(this.textbox_GotFocus);
                    currentTextbox.Focus();

                    // The drawing-pick link is reset and pointed at the active box. It gets the
                    // selected system, the project, material and size names, and a "material:size"
                    // label.
                    BasicCADFunc.CLearData();
                    BasicCADFunc.SetControl(currentTextbox);
                    BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                    BasicCADFunc.SetData(this.com_Enam_Ele.Text.Trim(), selectedTexture.name, selectedSpecifications.name);
                    BasicCADFunc.SetData("name", string.Format("{0}:{1}", selectedTexture.name, selectedSpecifications.name));

                    currentTextbox.GotFocus += new EventHandler(this.textbox_GotFocus);
                    // Puts the caret after any existing text so typing continues from the end.
                    if (currentTextbox.TextLength > 0)
                        currentTextbox.SelectionStart = currentTextbox.TextLength;
                }
                #endregion
            }
            else
            {
                #region 非1对1
                //规格为空直接返回
                if (selectedSpecifications == null)
                    return;

                #region 创建Controls
                // In this mode rows belong to one size, so entries must match project, material
                // and size.
                var groupWaterExist = allWaterList.Where(predicate => predicate.ProjectName == this.com_Enam_Ele.Text.Trim() && predicate.TextureID == selectedTexture.ID && predicate.SpecificationsID == selectedSpecifications.ID);
                int count = groupWaterExist.Count();
                var list_GUID = new List<string>();
                // Several entries can share one key. list_GUID keeps one panel per key in
                // first-seen order, and later tells saved keys apart from unsaved ones.
                foreach (var item in groupWaterExist)
                {
                    if (list_GUID.Exists(predicate => predicate == item.guid))
                        continue;

                    AddPanel(item.guid);
                    list_GUID.Add(item.guid);
                }

                // At this point panel4 holds only panels built from saved keys, so each must find
                // its entry; a missing one throws NullReferenceException.
                foreach (Panel item in panel4.Controls)
                {
                    var item1 = groupWaterExist.FirstOrDefault(predicate => predicate.guid == item.Tag.ToString());
                    if (item1 == null)
                        throw new NullReferenceException();

                    foreach (var _item in item.Controls)
                    {
                        if (_item is ComboBox)
                            InitValue(_item as ComboBox, item1);
                        else
                        {
                            if (_item is TextBox)
                                InitValue(_item as TextBox, item1);
                        }
                    }
                }
                #endregion

                //将未保存的table层添加到窗体上，因为上循环已经绘制了已经保存的
                foreach (var item in StaticHelper.waterguids)
                {
                    var shown = list_GUID.FirstOrDefault(gsp => gsp == item);
                    if (shown != null)
                        continue;

                    AddPanel(item);
                }
                panel4_SizeChanged(panel4, null);

                int index = 0;
                // Unlike the one-for-one mode, every row is editable here. Combo boxes that are
                // still blank get a running number from InitValue that counts only blank boxes, so
                // the first blank gets 0 and the next gets 1.
                foreach (var item in panel4.Controls)
                {
                    var panel = item as Panel;
                    if (panel == null)
                        continue;

                    foreach (var _item in panel.Controls)
                    {
                        if (_item is ComboBox)
                        {
                            var txt = _item as ComboBox;
                            if (string.IsNullOrEmpty(txt.Text))
                                InitValue(txt, index++);

                            txt.Enabled = true;
                        }
                        else
                        {
                            if (_item is TextBox)
                            {
                                var txt = _item as TextBox;
                                txt.ReadOnly = false;
                            }
                        }
                    }
                }

                // Gives focus to the first editable text box of the first panel (Controls[0]) and
                // makes it the drawing-pick target with the same data as in the one-for-one mode.
                for (int i = 0; i < panel4.Controls.Count; i++)
                {
                    var panel = panel4.Controls[0] as Panel;
                    if (panel == null)
                        continue;

                    foreach (var item in panel.Controls)
                    {
                        if (item is TextBox)
                        {
                            var txt = item as TextBox;
                            if (txt.ReadOnly == true) continue;
                            txt.Focus();
                            BasicCADFunc.CLearData();
                            BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                            BasicCADFunc.SetData(this.com_Enam_Ele.Text.Trim(), selectedTexture.name, selectedSpecifications.name);
                            BasicCADFunc.SetData("name", string.Format("{0}:{1}", selectedTexture.name, selectedSpecifications.name));
                            BasicCADFunc.SetControl(txt);
                            txt.SelectionLength = 0;
                            txt.SelectionStart = txt.TextLength;
                            break;
                        }
                    }
                }
                #endregion
            }

            panel4.ResumeLayout();

            // Stored only when the event came from the grid, so a call with another sender skips
            // both this step and the colour reset at the top.
            if (sender as DataGridView != null)
                lastSelectedspecificationsCell = (sender as DataGridView).SelectedCells[0];
        }


        /// <summary>
        /// Renaming works only when exactly one cell is selected, and reuses the double-click
        /// editor at that cell's position.
        /// </summary>
        private void 重命名ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_Specific.SelectedCells.Count == 1)
            {
                dgv_Specific_CellDoubleClick(dgv_Specific, new DataGridViewCellEventArgs(dgv_Specific.SelectedCells[0].ColumnIndex, dgv_Specific.SelectedCells[0].RowIndex));
            }
        }

        /// <summary>
        /// Lays a multi-line rich text box over the grid in place of the grid's own editor. Its key
        /// and focus-loss handlers finish the edit, and its Tag carries the row index, the column
        /// index and -1.
        /// </summary>
        private void dgv_Specific_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            RichTextBox txt1 = new RichTextBox();
            txt1.LostFocus += new EventHandler(richTextBox_LostFocus);
            if (dgv_Specific.SelectedCells.Count > 0)
            {
                // Switching to programmatic editing stops the grid from opening its own cell
                // editor on the double click.
                dgv_Specific.EditMode = DataGridViewEditMode.EditProgrammatically;
                DataGridViewCell cell = dgv_Specific.SelectedCells[0];
                int row_index = cell.RowIndex, cell_index = cell.ColumnIndex;
                txt1.Multiline = true;
                txt1.KeyDown += new KeyEventHandler(richTextBox_KeyDown);
                txt1.Font = new Font("宋体", 12.5f);
                txt1.BorderStyle = BorderStyle.FixedSingle;
                txt1.MinimumSize = new Size(100, 200);
                // The width is 1.5 times the cell's shown width, rounded up, so an 81 px cell
                // gives 122. MinimumSize then raises any width under 100, and lifts the 150 height
                // to 200.
                txt1.Size = new System.Drawing.Size(int.Parse(Math.Ceiling(this.dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Width * 1.5) + ""), 150);
                txt1.Tag = new int[] { row_index, cell_index, -1 };
                this.panel6.Controls.Add(txt1);


                // The box is placed at the cell's left edge and at the top of the next row, just
                // under the cell. On the last row there is no next row, so it opens at the top of
                // that row.
                if (this.dgv_Specific.RowCount > e.RowIndex + 1)
                    txt1.Location = new Point(this.dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).X,
                    this.dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex + 1, false).Y);
                else
                    txt1.Location = new Point(this.dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, this.dgv_Specific.RowCount - 1, false).X,
                    this.dgv_Specific.GetCellDisplayRectangle(e.ColumnIndex, this.dgv_Specific.RowCount - 1, false).Y);

                // The box sits in panel6 and is brought to the front so it draws over the grid.
                txt1.BringToFront();

                if (cell.Value != null)
                    txt1.Text = cell.Value.ToString();

                txt1.SelectionStart = txt1.Text.Length;
                txt1.Focus();
            }
        }

        /// <summary>
        /// Only Shift+F4 with a selected cell is handled here; other keys do nothing in this
        /// handler.
        /// </summary>
        private void dgv_Specific_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            switch (key)
            {
                case Keys.F4:
                    {
                        if (e.Shift)
                            if (this.dgv_Specific.SelectedCells.Count > 0)
                            {
                                // The window stays hidden during the func_GetText call. Afterwards
                                // it is always shown, focused and brought to the foreground with
                                // SetForegroundWindow, even when no text comes back.
                                this.Hide();
                                List<string> result = new List<string>();
                                DBFunction.func_GetText(this, EnumCollection.DBSortMode.Equipment, out result, clearInfo: true);
                                if (result != null)
                                    if (result.Count > 0)
                                    {
                                        // The first returned string, trimmed, replaces the cell
                                        // value. dgv_Specific_CellEndEdit is then called so the
                                        // value gets the same handling as a typed edit.
                                        this.dgv_Specific.SelectedCells[0].Value = result[0].Trim();
                                        dgv_Specific_CellEndEdit(this.dgv_Specific, new DataGridViewCellEventArgs(this.dgv_Specific.SelectedCells[0].ColumnIndex, this.dgv_Specific.SelectedCells[0].RowIndex));
                                    }
                                this.Visible = true;
                                this.Focus();
                                SetForegroundWindow(this.Handle);
                            }
                        break;
                    }
            }
        }
    }
}
