/*
 * Handles keyboard work on the dgv_Calc grid of the 通风排烟计算窗口 form. F1 measures a length and F2
 * counts items through DBFunction; the returned value is appended to a formula cell, and the
 * returned DBResult is recorded under the "量取长度" or "统计个数" key of the row's WaterModel location.
 * The same hotkeys work inside the cell editor, whose Tag holds the location dictionary from the
 * start of editing until the editor hides, when it is serialized back into the model. Paste,
 * delete and commits from code all go through dgv_Calc_CellBeginEdit and dgv_Calc_CellEndEdit,
 * with SelectedCell set first, so they follow the same path as a typed edit. UpdateMultiple saves
 * the multiplier text as a project record.
 */
using CADLocation;
using EnumCollection;
using Jalrelio;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Metadata;
using System.Windows.Forms;
using System.Data;
using System.Windows.Forms.VisualStyles;

namespace ALRELIN._0._1
{
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Grid-level hotkeys. While a cell is being typed in, F1 and F2 are handled by
        /// editControl_KeyDown on the editing control instead.
        /// </summary>
        private void dgv_Calc_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {

                case Keys.F1:
                    // Acts only when exactly one cell is selected and it is in the third column,
                    // so the result has a single target cell. Any other selection makes F1 do
                    // nothing.
                    if (dgv_Calc.SelectedCells.Count == 1 && dgv_Calc.SelectedCells[0].ColumnIndex == 2)
                    {
                        try
                        {
                            // The form stays hidden while DBFunction runs the measurement and is
                            // shown again on every path, including the catch block below.
                            Hide();
                            // The row's first-column value is passed along with the project text
                            // and the last selected node's text. Any state other than OK leaves
                            // the grid unchanged.
                            var result = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, lastSelectedNode.Text, dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value);
                            if (result.state == DBResultState.OK)
                            {
                                // An empty or blank cell takes the result as it is; otherwise the
                                // result is joined with a plus sign. For example, a cell holding
                                // 3.2 becomes 3.2+1.5 after a result of 1.5.
                                if (dgv_Calc.SelectedCells[0].Value == null || string.IsNullOrEmpty(dgv_Calc.SelectedCells[0].Value.ToString().Trim()))
                                    dgv_Calc.SelectedCells[0].Value = result.Result;
                                else
                                    dgv_Calc.SelectedCells[0].Value += "+" + result.Result;
                                // Reset before the end-edit call below, which then runs as though
                                // the user had finished typing the new formula.
                                thisselectedSpecificationscalc = null;
                                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(dgv_Calc.SelectedCells[0].ColumnIndex, dgv_Calc.SelectedCells[0].RowIndex));
                                if (dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells["Model"].Value != null)
                                {
                                    // A Model value that is not a WaterModel is replaced by a new
                                    // one built from the current project, system, texture and the
                                    // row's first-column text.
                                    WaterModel model = dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells["Model"].Value as WaterModel;
                                    if (model == null)
                                    {
                                        model = new WaterModel()
                                        {
                                            ID = Guid.NewGuid().ToString(),
                                            ProjectName = com_Enam_Ele.Text.Trim(),
                                            SystemID = (com_St_Ele.SelectedItem as SystemModel).ID,
                                            TextureID = selectedTexture.ID,
                                            TextureName = selectedTexture.name,
                                            SpecificationsName = dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value == null ? string.Empty : dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value.ToString()
                                        };
                                        dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells["model"].Value = model;
                                    }
                                    if (model != null)
                                    {
                                        // location is a serialized Dictionary from key to a list
                                        // of DBResult. Only the string form is kept on the model,
                                        // so it is deserialized, extended and serialized again.
                                        if (model.location == null) model.location = (new Dictionary<string, List<DBResult>>()).Serialize();
                                        Dictionary<string, List<DBResult>> locations = (model.location.DeSerialize()) as Dictionary<string, List<DBResult>>;
                                        if (locations == null) locations = new Dictionary<string, List<DBResult>>();
                                        // Each measurement appends a new entry under "量取长度", so
                                        // repeated F1 presses on one cell add one location per
                                        // measured term.
                                        if (!locations.ContainsKey("量取长度")) locations.Add("量取长度", new List<DBResult>());
                                        locations["量取长度"].Add(result);//更改或添加了新的就向里面插入一条独一无二的
                                        model.location = locations.Serialize();
                                    }
                                }
                                // Row and column are set with empty value slots before the second
                                // end-edit call. Delete and the text box commit fill those slots;
                                // this path does not.
                                SelectedCell = new object[] { dgv_Calc.SelectedCells[0].RowIndex, dgv_Calc.SelectedCells[0].ColumnIndex, null, null };
                                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(dgv_Calc.SelectedCells[0].ColumnIndex, dgv_Calc.SelectedCells[0].RowIndex));
                                // Reopens the cell for typing so the formula can be continued
                                // right after the measurement.
                                dgv_Calc.BeginEdit(false);
                            }
                            Show(); SetForegroundWindow(this.Handle);

                        }
                        catch (Exception em)
                        {
                            // Any failure shows a generic message and restores the form, so this
                            // path never leaves it hidden.
                            StaticHelper.ShowErrorMessage("There is a error in this application");
                            em.Data.Remove(em.Data.Count - 1);
                            Show();
                            SetForegroundWindow(this.Handle);
                        }
                    }
                    break;

                case Keys.F2:
                    // Same single-cell, third-column rule as F1. The 1 and null passed to
                    // func_Click are forwarded as they stand.
                    if (dgv_Calc.SelectedCells.Count == 1 && dgv_Calc.SelectedCells[0].ColumnIndex == 2)
                    {
                        try
                        {
                            Hide();
                            var result = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text, dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells[0].Value, 1, null);
                            if (result.state == DBResultState.OK)
                            {
                                // A count of "0" is neither appended nor recorded, but the
                                // end-edit and BeginEdit steps below still run.
                                if (result.Result != "0")
                                {
                                    if (dgv_Calc.SelectedCells[0].Value == null || string.IsNullOrEmpty(dgv_Calc.SelectedCells[0].Value.ToString().Trim()))
                                        dgv_Calc.SelectedCells[0].Value = result.Result;
                                    else
                                        dgv_Calc.SelectedCells[0].Value += "+" + result.Result;
                                    if (dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells["Model"].Value != null)
                                    {
                                        WaterModel model = dgv_Calc.Rows[dgv_Calc.SelectedCells[0].RowIndex].Cells["Model"].Value as WaterModel;
                                        if (model != null)
                                        {
                                            if (model.location == null) model.location = (new Dictionary<string, List<DBResult>>()).Serialize();
                                            Dictionary<string, List<DBResult>> locations = (model.location.DeSerialize()) as Dictionary<string, List<DBResult>>;
                                            if (locations == null) locations = new Dictionary<string, List<DBResult>>();
                                            // Counts go under "统计个数", kept apart from measured
                                            // lengths in the same location dictionary.
                                            if (!locations.ContainsKey("统计个数")) locations.Add("统计个数", new List<DBResult>());
                                            locations["统计个数"].Add(result);//更改或添加了新的就向里面插入一条独一无二的
                                            model.location = locations.Serialize();
                                        }
                                    }
                                }
                                SelectedCell = new object[] { dgv_Calc.SelectedCells[0].RowIndex, dgv_Calc.SelectedCells[0].ColumnIndex, null, null };
                                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(dgv_Calc.SelectedCells[0].ColumnIndex, dgv_Calc.SelectedCells[0].RowIndex));
                                dgv_Calc.BeginEdit(false);
                            }
                            Show();
                            BringToFront();
                            SetForegroundWindow(this.Handle);

                        }
                        catch (Exception em)
                        {
                            StaticHelper.ShowErrorMessage("There is a error in this application");
                            em.Data.Remove(em.Data.Count - 1);
                            Show();
                            SetForegroundWindow(this.Handle);
                        }
                    }
                    break;
                // F3 and F5 are matched but do nothing.
                case Keys.F3:
                    break;
                case Keys.F4:
                    // ReadSpecifications runs before the selection check, so it is called even
                    // when nothing is selected. Only a true result moves the cursor.
                    bool isRead = ReadSpecifications();
                    if (dgv_Calc.SelectedCells.Count > 0 && isRead)
                    {
                        // Moves the current cell to the third column of the first selected cell's
                        // row and selects only that cell.
                        int selRow = dgv_Calc.SelectedCells[0].RowIndex;
                        dgv_Calc.ClearSelection();
                        dgv_Calc.CurrentCell = dgv_Calc.Rows[selRow].Cells[2];
                        dgv_Calc.Rows[selRow].Cells[2].Selected = true;
                    }
                    break;
                case Keys.F5:
                    break;
                // Ctrl+C copies through StaticHelper. A plain C press reaches break without
                // acting.
                case Keys.C:
                    if (e.Control)
                    {
                        // return and break have the same effect here, since nothing follows the
                        // switch.
                        if (dgv_Calc.SelectedCells.Count == 0) return;
                        StaticHelper.CopySelectedCell(dgv_Calc.SelectedCells);
                    }
                    break;
                case Keys.V:
                    if (e.Control)
                    {
                        // Only string clipboard data is pasted. Any other format gives null and
                        // stops the paste.
                        object obj = Clipboard.GetDataObject().GetData(typeof(string));
                        if (obj == null || dgv_Calc.SelectedCells.Count == 0) return;
                        int rowIndex = dgv_Calc.SelectedCells[0].RowIndex; int columnIndex = dgv_Calc.SelectedCells[0].ColumnIndex;
                        int iRow = rowIndex; int iCol = columnIndex;
                        // Lines split on newline and values on tab, the usual layout of copied
                        // table text. A trailing carriage return left on a line's last value is
                        // removed by the Trim below.
                        string[] strRows = obj.ToString().Split('\n');
                        for (int i = 0; i < strRows.Length; i++)
                        {
                            string strInfo = strRows[i];
                            if (i == strRows.Length - 1 && strInfo.Length == 0) break;
                            if (iRow >= dgv_Calc.Rows.Count) break;
                            // Each line restarts at the column of the first selected cell, so the
                            // pasted block keeps its left edge aligned.
                            iCol = columnIndex;
                            string[] strValues = strInfo.Split('\t');
                            for (int j = 0; j < strValues.Length; j++)
                            {
                                string strValue = strValues[j];
                                // Only the first three columns take pasted text; once iCol reaches
                                // 3 it stops growing, so the rest of that line is skipped. Pasting
                                // the lines "1 tab 2 tab 3" and "5" at row 0, column 1 writes 1
                                // and 2 into row 0 and 5 into column 1 of row 1.
                                if (iCol >= 3) continue;
                                // Each pasted value is wrapped in begin-edit and end-edit calls,
                                // so it is handled as if it had been typed.
                                dgv_Calc_CellBeginEdit(dgv_Calc, new DataGridViewCellCancelEventArgs(iCol, iRow));
                                dgv_Calc.Rows[iRow].Cells[iCol].Value = strValue.Trim();
                                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(iCol, iRow));
                                iCol++;
                            }
                            iRow++;
                        }
                    }
                    break;
                case Keys.Back:
                case Keys.Delete:
                    if (dgv_Calc.SelectedCells.Count == 0) return;
                    foreach (DataGridViewCell cell in dgv_Calc.SelectedCells)
                    {
                        // Backspace and Delete clear every selected cell. The cell's old value and
                        // the row's first-column value are captured in SelectedCell first, so the
                        // edit handlers get the cell's prior state.
                        SelectedCell = new object[] { cell.RowIndex, cell.ColumnIndex, cell.Value, dgv_Calc.Rows[cell.RowIndex].Cells[0].Value };
                        dgv_Calc_CellBeginEdit(dgv_Calc, new DataGridViewCellCancelEventArgs(cell.ColumnIndex, cell.RowIndex));
                        cell.Value = null;
                        dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(cell.ColumnIndex, cell.RowIndex));
                    }
                    break;
                // F6 acts as a click on bt_tools and runs its Click handler.
                case Keys.F6:
                    bt_tools.PerformClick();
                    break;
            }
        }

        /// <summary>
        /// 在编辑时触发窗口的键盘钩子
        /// </summary>
        private void dgv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only columns from index 2 on get the editor hooks and location tracking.
            if (dgv_Calc.CurrentCell.ColumnIndex < 2) return;
            currentrowindex = dgv_Calc.CurrentCell.RowIndex;
            // The editing control is kept in the edit field, which editControl_KeyDown and
            // editControl_VisibleChanged use until the editor hides.
            edit = e.Control as DataGridViewTextBoxEditingControl;
            #region 检测Model中的汉字信息和坐标位置并填入
            // If the row has no WaterModel, a new one is built from the current project, system,
            // texture and the row's 规格 text.
            object modelobj = dgv_Calc.Rows[dgv_Calc.CurrentCell.RowIndex].Cells["Model"].Value;
            WaterModel wmod = modelobj as WaterModel;
            //这里填好modelobj
            if (wmod == null)
            {
                wmod = new WaterModel()
                {
                    ID = Guid.NewGuid().ToString(),
                    ProjectName = com_Enam_Ele.Text.Trim(),
                    SystemID = (com_St_Ele.SelectedItem as SystemModel).ID,
                    TextureID = selectedTexture.ID,
                    TextureName = selectedTexture.name,
                    SpecificationsName = dgv_Calc.Rows[currentrowindex].Cells["规格"].Value == null ? string.Empty : dgv_Calc.Rows[currentrowindex].Cells["规格"].Value.ToString()
                };
                modelobj = wmod;
                dgv_Calc.Rows[currentrowindex].Cells["Model"].Value = wmod;
            }
            // A missing location is seeded with a serialized three-element object array. Whatever
            // deserializes goes into the editor's Tag, and the editor's F1 and F2 paths replace
            // any Tag that is not a dictionary with an empty one.
            if (wmod.location == null) wmod.location = (new object[3]).Serialize();
            edit.Tag = wmod.location.DeSerialize();
            #endregion

            // The three handlers are attached for each edit and detached in
            // editControl_VisibleChanged. The grid can hand back the same editing control for the
            // next edit, so without detaching they would fire more than once.
            edit.KeyPress += editControl_KeyPress;
            edit.KeyDown += editControl_KeyDown;
            edit.VisibleChanged += editControl_VisibleChanged;
        }
        /// <summary>
        /// Each click clears the shared BasicCADFunc data and sets it again for the clicked row, so
        /// later drawing calls see the current system, this form, the grid and a name.
        /// </summary>
        private void dgv_Calc_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            BasicCADFunc.CLearData();
            BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
            BasicCADFunc.SetForm(this);
            BasicCADFunc.SetControl(dgv_Calc);
            string name = selectedTexture.name;
            // The name is the texture name, a colon and the row's 规格 value; texture A and 规格 B
            // give "A:B", and a null 规格 gives "A:".
            name += ":" + dgv_Calc.Rows[e.RowIndex].Cells["规格"].Value;
            BasicCADFunc.SetData("name", name);
        }

        /// <summary>
        /// 清楚窗口的键盘钩子
        /// </summary>
        private void editControl_VisibleChanged(object sender, EventArgs e)
        {
            // Runs when the editor hides at the end of an edit. The handlers are removed first,
            // then Add_BlockToCenter runs, then the Tag is serialized back.
            if (edit != null)
            {
                if (!edit.Visible)
                {
                    edit.KeyPress -= editControl_KeyPress;
                    edit.KeyDown -= editControl_KeyDown;
                    edit.VisibleChanged -= editControl_VisibleChanged;
                    Add_BlockToCenter(edit, true);
                    // Only a row whose Model cell holds a WaterModel receives the editor's
                    // location; otherwise changes made to the Tag are dropped.
                    object obj = dgv_Calc.Rows[edit.EditingControlRowIndex].Cells["Model"].Value;
                    if (obj != null && (obj as WaterModel) != null)
                    {
                        WaterModel wmod = obj as WaterModel;
                        wmod.location = edit.Tag.Serialize();
                    }
                    // Clearing Tag and edit ends the link to this editing control, and the null
                    // check above turns any later visibility event into a no-op.
                    edit.Tag = null;
                    edit = null;
                }
            }
        }
        #region 这里是用文本框的拷贝执行的操作
        /// <summary>
        /// Attached and detached along with the other editor handlers, but takes no action.
        /// </summary>
        private void editControl_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// 键盘状态栏识别
        /// </summary>
        private void editControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Digits and decimal points are tracked in list. Key values 48 to 57 are the top-row
            // digits and 96 to 105 the keypad digits, so 53 and 101 both add "5". Values 110 and
            // 190 add a point, and 8 (Backspace) removes the last entry. Top-row digits pressed
            // with Shift held are not recorded.
            if (e.KeyValue >= 48 && e.KeyValue <= 57)//数字
            {
                if (!e.Shift)
                    list.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                list.Add((e.KeyValue - 96).ToString());
            else if (e.KeyValue == 110 || e.KeyValue == 190)
                list.Add(".");
            else if (e.KeyValue == 8)//回退按钮
            {
                if (list != null && list.Count > 0)
                {
                    list.RemoveAt(list.Count - 1);
                }//删除最后的信息
            }
            else
            {
                // Any other key first calls Add_BlockToCenter on the editor and then checks for F1
                // or F2.
                Add_BlockToCenter(edit, true);
                if (e.KeyCode == Keys.F1)
                {
                    try
                    {
                        Hide();
                        var result = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, lastSelectedNode.Text, dgv_Calc.Rows[dgv_Calc.CurrentCell.RowIndex].Cells[0].Value);
                        if (result.state == DBResultState.OK)
                        {
                            // The selected text is removed and the result is inserted at the
                            // caret; func_InsertResult returns how far the caret moves. With text
                            // 1+2 and the 2 selected, start is 2 and the text becomes 1+ before
                            // the insert.
                            string text2bref = edit.Text;
                            int start = edit.SelectionStart;
                            string temp = edit.SelectedText;
                            text2bref = text2bref.Remove(start, temp.Length);
                            int colnum = PBFunc.func_InsertResult(result.Result, start, ref text2bref);
                            edit.Text = text2bref;
                            edit.SelectionStart = start + colnum;
                            // Locations collect in the editor's Tag, not the model. They reach the
                            // WaterModel when editControl_VisibleChanged serializes the Tag.
                            Dictionary<string, List<DBResult>> locations = edit.Tag as Dictionary<string, List<DBResult>>;
                            if (locations == null) locations = new Dictionary<string, List<DBResult>>();
                            if (!locations.ContainsKey("量取长度")) locations.Add("量取长度", new List<DBResult>());
                            locations["量取长度"].Add(result);//更改或添加了新的就向里面插入一条独一无二的
                            edit.Tag = locations;
                        }
                        Show();
                        SetForegroundWindow(this.Handle);
                    }
                    catch (Exception em)
                    {
                        // Here a failure shows the same message as the grid path. The form is
                        // restored either way.
                        StaticHelper.ShowErrorMessage("There is a error in this application");
                        em.Data.Remove(em.Data.Count - 1);
                        Show();
                        SetForegroundWindow(this.Handle);
                    }
                }
                else if (e.KeyCode == Keys.F2)
                {
                    try
                    {
                        Hide();
                        // Same flow as F1 but through func_Click, recording under 统计个数. Unlike the
                        // grid path, a result of "0" is still inserted.
                        var result = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text, dgv_Calc.Rows[dgv_Calc.CurrentCell.RowIndex].Cells[0].Value, 1, null);
                        if (result.state == DBResultState.OK)
                        {
                            string text2bref = edit.Text;
                            int start = edit.SelectionStart;
                            string temp = edit.SelectedText;
                            text2bref = text2bref.Remove(start, temp.Length);
                            int colnum = PBFunc.func_InsertResult(result.Result, start, ref text2bref);
                            edit.Text = text2bref;
                            edit.SelectionStart = start + colnum;
                            Dictionary<string, List<DBResult>> locations = edit.Tag as Dictionary<string, List<DBResult>>;
                            if (locations == null) locations = new Dictionary<string, List<DBResult>>();
                            if (!locations.ContainsKey("统计个数")) locations.Add("统计个数", new List<DBResult>());
                            locations["统计个数"].Add(result);//更改或添加了新的就向里面插入一条独一无二的
                            edit.Tag = locations;
                        }
                        Show();
                        SetForegroundWindow(this.Handle);
                    }
                    catch (Exception em)
                    {
                        StaticHelper.ShowErrorMessage("There is a error in this application");
                        em.Data.Remove(em.Data.Count - 1);
                        Show();
                        SetForegroundWindow(this.Handle);
                    }
                }
            }
        }

        /// <summary>
        /// Commits a separate TextBox's text into the cell at selectRowIndex and selectCellIndex. A
        /// value of -1 in either index means there is no target cell.
        /// </summary>
        public void textBox_LostFocus(object sender, EventArgs e)
        {
            if (selectRowIndex == -1 || selectCellIndex == -1) return;
            TextBox txtBox = sender as TextBox;
            // The column test uses the grid's current cell, not selectCellIndex, and calls
            // Add_BlockToCenter only for the 计算式 column.
            if (dgv_Calc.Columns[dgv_Calc.CurrentCell.ColumnIndex].Name == "计算式")
            {
                Add_BlockToCenter(txtBox, true);
            }
            // SelectedCell is filled twice: before begin-edit with the old value, and after the
            // write with the new one. Each edit handler therefore sees the cell as it is at that
            // moment.
            SelectedCell = new object[] { selectRowIndex, selectCellIndex, dgv_Calc.Rows[selectRowIndex].Cells[selectCellIndex].Value, dgv_Calc.Rows[selectRowIndex].Cells[0].Value };
            dgv_Calc_CellBeginEdit(dgv_Calc, new DataGridViewCellCancelEventArgs(selectCellIndex, selectRowIndex));
            dgv_Calc.Rows[selectRowIndex].Cells[selectCellIndex].Value = txtBox.Text;
            WaterModel wmod = dgv_Calc.Rows[selectRowIndex].Cells["model"].Value as WaterModel;
            // Replaces the model's location with whatever the text box's Tag holds, serialized.
            if (wmod != null) wmod.location = txtBox.Tag.Serialize();
            SelectedCell = new object[] { selectRowIndex, selectCellIndex, dgv_Calc.Rows[selectRowIndex].Cells[selectCellIndex].Value, dgv_Calc.Rows[selectRowIndex].Cells[0].Value };
            dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(selectCellIndex, selectRowIndex));
            // After its text is committed, the text box is removed from the form's controls.
            this.Controls.Remove(sender as TextBox);
        }
        #endregion

        /// <summary>
        /// Saves the txt_Multiple text as a project record. Nothing happens without project text in
        /// com_Enam_Ele and a selected system.
        /// </summary>
        private void UpdateMultiple()
        {
            if (!string.IsNullOrEmpty(com_Enam_Ele.Text))
            {
                if (com_St_Ele.SelectedItem != null)
                {
                    // A new GUID is made on every call. The fixed 通风排烟 and 倍 strings and
                    // txt_Multiple's Tag are passed as they stand, and Save receives false.
                    projectModel = new ProjectModel(Guid.NewGuid().ToString(), com_Enam_Ele.Text.Trim(), null, (com_St_Ele.SelectedItem as SystemModel).ID, "通风排烟", "倍", txt_Multiple.Text.Trim(), txt_Multiple.Tag);
                    // Text made only of spaces passes the first check, so the save is skipped here
                    // whenever the model's name is blank.
                    if (!string.IsNullOrEmpty(projectModel.name.Trim()))
                        BllInstance.Projectbll.Save(projectModel, false);
                }
            }
        }
    }
}
