/*
 * Handles keyboard input for the item grid dgv_data and opens its cell text editor on
 * double-click. F1 and F2 hide the window, let the user measure a length or pick points in the
 * drawing, append the result to the row's 计算式 formula, and record the measurement in the
 * ElectricalModel kept in the row's hidden "model" cell. Delete and Backspace clear cells and run
 * the normal edit handlers. Ctrl+X and Ctrl+C put a rectangular block of cells on the clipboard
 * under the "Template" format, and Ctrl+V pastes either that block or plain tab-separated text.
 * KeyPress swallows typed characters unless the editor field edit is open, and a row paint handler
 * draws row numbers.
 */
using Jalrelio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// Every branch works from SelectedCells[0], the first entry of the selection collection,
        /// which need not be the cell the user clicked last.
        /// </summary>
        private void dgv_data_KeyDown(object sender, KeyEventArgs e)
        {
            // Records whether Ctrl was held for this key, before any early return.
            isControlDown = e.Control;
            if (dgv_data.SelectedCells == null || dgv_data.SelectedCells.Count == 0)
                return;
            var cell = dgv_data.SelectedCells[0];
            if (cell == null)
                return;
            {
                // F1 only acts in the 计算式 column, but it sets the CAD command key before that
                // check, so the key is set even when nothing is measured.
                if (e.KeyCode == Keys.F1)
                {
                    SetCADCommandkey(enum_CADCommandKey.F1);
                    if (dgv_data.Columns[cell.ColumnIndex].HeaderText != "计算式")
                        return;
                    // The try/finally makes sure the window is shown again and brought forward
                    // even if measuring throws or is cancelled.
                    try
                    {
                        //隐藏窗口
                        this.Hide();
                        // The existing formula is trimmed. Its length is passed as the insert
                        // position, so the new value is added at the end. For example, "2*3" gives
                        // position 3.
                        string strRes = string.Empty;
                        if (dgv_data.Rows[cell.RowIndex].Cells["计算式"].Value != null)
                            strRes = dgv_data.Rows[cell.RowIndex].Cells["计算式"].Value.ToString().Trim();
                        // The item name comes from the row of the selected cell.
                        CADLocation.DBResult dbResult = DBFunction.func_MesureLength(this,
                            tree_EleBox.SelectedNode.Text,
                            dgv_data.Rows[cell.RowIndex].Cells["名称"].Value
                            );
                        // On any state other than Succ, the formula and the model are left
                        // untouched.
                        if (dbResult.state == CADLocation.DBResultState.Succ)
                        {
                            PBFunc.func_InsertResult(dbResult.Result, strRes.Length, ref strRes);
                            var celmodel = dgv_data.Rows[cell.RowIndex].Cells["model"].Value as ElectricalModel;
                            // A row without a model gets a new ElectricalModel whose ID comes from
                            // the ElectricalBasicModel in thisnode.Tag, so thisnode must be set
                            // with that tag type.
                            if (celmodel == null)
                            {
                                celmodel = new ElectricalModel();
                                celmodel.ID = (thisnode.Tag as ElectricalBasicModel).ID;
                                dgv_data.Rows[cell.RowIndex].Cells["model"].Value = celmodel;
                            }
                            // The location is treated as a three-slot object array, and slot 2
                            // holds the measurement sources keyed by kind. This default is used
                            // when the model has no stored location yet.
                            object[] locmodel = new object[] { null, null, new Dictionary<string, List<CADLocation.DBResult>>() };
                            if (celmodel.location != null)
                                locmodel = StaticHelper.BinaryDeserialize(celmodel.location) as object[];
                            // Slot 2 may be empty in a stored location, so the dictionary is
                            // created and put back into the array before use.
                            var dic = locmodel[2] as Dictionary<string, List<CADLocation.DBResult>>;
                            if (dic == null)
                            {
                                dic = new Dictionary<string, List<CADLocation.DBResult>>();
                                locmodel[2] = dic;
                            }
                            // Each F1 measurement is appended to the "[量取长度]" list, so several
                            // measurements on one formula are all kept.
                            if (!dic.ContainsKey("[量取长度]"))
                                dic.Add("[量取长度]", new List<CADLocation.DBResult>());
                            dic["[量取长度]"].Add(dbResult);
                            // The formula cell is written before the location is stored back
                            // through StaticHelper.BinarySerialize, and the location assignment is the last
                            // step.
                            dgv_data.Rows[cell.RowIndex].Cells["计算式"].Value = strRes;
                            celmodel.location = StaticHelper.BinarySerialize(locmodel);
                        }
                    }
                    finally
                    {
                        // The window is restored and given foreground focus in both the success
                        // path and the failure path.
                        this.Show();
                        SetForegroundWindow(this.Handle);
                        this.BringToFront();
                    }
                }
                else if (e.KeyCode == Keys.F2)
                {
                    // F2 follows the same steps as F1, but it uses a multiple-point pick and
                    // stores results under "[点个数]" instead of "[量取长度]".
                    SetCADCommandkey(enum_CADCommandKey.F2);
                    if (dgv_data.Columns[cell.ColumnIndex].HeaderText != "计算式")
                        return;
                    try
                    {
                        //隐藏窗口
                        this.Hide();
                        string strRes = string.Empty;
                        if (dgv_data.Rows[cell.RowIndex].Cells["计算式"].Value != null)
                            strRes = dgv_data.Rows[cell.RowIndex].Cells["计算式"].Value.ToString().Trim();
                        // The null argument and PickType.MultiplePoints are passed straight to
                        // DBFunction.func_Click. The name value is again read from the
                        // selected cell's row.
                        CADLocation.DBResult dbResult = DBFunction.func_Click(this,
                            tree_EleBox.SelectedNode.Text,
                            dgv_data.Rows[cell.RowIndex].Cells["名称"].Value,
                            null,
                            (int)PickType.MultiplePoints
                            );
                        if (dbResult.state == CADLocation.DBResultState.Succ)
                        {
                            PBFunc.func_InsertResult(dbResult.Result, strRes.Length, ref strRes);
                            var celmodel = dgv_data.Rows[cell.RowIndex].Cells["model"].Value as ElectricalModel;
                            if (celmodel == null)
                            {
                                celmodel = new ElectricalModel();
                                celmodel.ID = (thisnode.Tag as ElectricalBasicModel).ID;
                                dgv_data.Rows[cell.RowIndex].Cells["model"].Value = celmodel;
                            }
                            object[] locmodel = new object[] { null, null, new Dictionary<string, List<CADLocation.DBResult>>() };
                            if (celmodel.location != null)
                                locmodel = StaticHelper.BinaryDeserialize(celmodel.location) as object[];
                            var dic = locmodel[2] as Dictionary<string, List<CADLocation.DBResult>>;
                            if (dic == null)
                            {
                                dic = new Dictionary<string, List<CADLocation.DBResult>>();
                                locmodel[2] = dic;
                            }
                            // Point-pick results go into their own list, separate from the length
                            // measurements held in the same dictionary.
                            if (!dic.ContainsKey("[点个数]"))
                                dic.Add("[点个数]", new List<CADLocation.DBResult>());
                            dic["[点个数]"].Add(dbResult);
                            dgv_data.Rows[cell.RowIndex].Cells["计算式"].Value = strRes;
                            celmodel.location = StaticHelper.BinarySerialize(locmodel);
                        }
                    }
                    finally
                    {
                        this.Show();
                        SetForegroundWindow(this.Handle);
                        this.BringToFront();
                    }
                }
                else if (e.KeyCode == Keys.F6)
                {
                    // F6 runs whatever the bt_tools button does.
                    bt_tools.PerformClick();
                }
                else if (e.KeyCode == Keys.F5)
                {
                    // F5 ends handling with no action.
                    return;
                }
                else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    // While the editor field edit is open, Delete and Backspace are left to it, so
                    // text is edited instead of whole cells being cleared.
                    if (edit != null)
                        return;
                    // lisrow collects the distinct rows touched, but nothing later reads it.
                    List<int> lisrow = new List<int>();
                    foreach (DataGridViewCell cell1 in this.dgv_data.SelectedCells)
                    {
                        if (!lisrow.Contains(cell1.RowIndex))
                            lisrow.Add(cell1.RowIndex);
                        cell1.Value = DBNull.Value;
                        cell1.Style.BackColor = Color.White;
                        // When the first five columns of a row are all DBNull, the row's Tag is
                        // dropped and its first cell is repainted white, which resets the row's
                        // marker.
                        if (dgv_data.Rows[cell1.RowIndex].Cells[0].Value == DBNull.Value
                            && dgv_data.Rows[cell1.RowIndex].Cells[1].Value == DBNull.Value
                            && dgv_data.Rows[cell1.RowIndex].Cells[2].Value == DBNull.Value
                            && dgv_data.Rows[cell1.RowIndex].Cells[3].Value == DBNull.Value
                            && dgv_data.Rows[cell1.RowIndex].Cells[4].Value == DBNull.Value
                        )
                        {
                            dgv_data.Rows[cell1.RowIndex].Tag = null;
                            dgv_data.Rows[cell1.RowIndex].Cells[0].Style.BackColor = Color.White;
                        }
                        // Clearing a formula also drops the model's measurement location and
                        // clears comboBox1's selection, so no stale sources stay attached to an
                        // empty formula.
                        if (dgv_data.Columns[cell1.ColumnIndex].Name == "计算式")
                        {
                            var celmodel = dgv_data.Rows[cell1.RowIndex].Cells["model"].Value;
                            if (celmodel != null)
                            {
                                var elemodel = celmodel as ElectricalModel;
                                if (elemodel != null)
                                {
                                    comboBox1.SelectedItem = null;
                                    elemodel.location = null;
                                }
                            }
                        }
                        // Any deletion turns bt_Save red.
                        bt_Save.BackColor = Color.Red;
                        // The cell is cleared again between calls to the grid's own begin-edit and
                        // end-edit handlers, so deletion goes through the same logic as a manual
                        // edit.
                        this.dgv_data_CellBeginEdit(this.dgv_data, new DataGridViewCellCancelEventArgs(cell1.ColumnIndex, cell1.RowIndex));
                        cell1.Value = DBNull.Value;
                        this.dgv_data_CellEndEdit(this.dgv_data, new DataGridViewCellEventArgs(cell1.ColumnIndex, cell1.RowIndex));
                    }
                }
                else if (e.Control && e.KeyCode == Keys.X)
                {
                    // The key is marked handled so the grid does not run its own Ctrl+X.
                    e.Handled = true;
                    System.Windows.Forms.Application.DoEvents();
                    if (dgv_data.SelectedCells == null || dgv_data.SelectedCells.Count == 0)
                    {
                        NoticeBox.ShowBox("请选择要复制的内容！");
                        return;
                    }
                    // The list holds each selected cell plus the "model" cell of every selected
                    // row, so hidden models travel with the visible values.
                    List<CopyModel> lis = new List<CopyModel>();
                    foreach (DataGridViewCell cell2 in this.dgv_data.SelectedCells)
                    {
                        CopyModel copymodel = new CopyModel(cell2);
                        if (!lis.Exists(p => p.Equals(copymodel)))
                            lis.Add(copymodel);
                        // The model cell is added only once per row. Rows that already have an
                        // entry in the model column are skipped.
                        var selectedmodelcell = dgv_data.Rows[cell2.RowIndex].Cells["model"];
                        if (!lis.Exists(p => p.rowindex == copymodel.rowindex && p.columnindex == selectedmodelcell.ColumnIndex))
                            lis.Add(new CopyModel(selectedmodelcell));
                    }
                    // rowc counts the distinct rows and colec counts the distinct columns in the
                    // list.
                    var rowc = lis.GroupBy(predicate => predicate.rowindex).Count();
                    var colec = lis.GroupBy(predicate => predicate.columnindex).Count();

                    // The block is accepted only if every row has exactly colec entries and every
                    // column has exactly rowc entries, so the selection must be a full rectangle.
                    // For example, picking column A in row 0 and column B in row 1 adds the model
                    // cell to each row, which gives three columns. Row 0 then has only 2 entries,
                    // so the block is rejected.
                    foreach (var item in lis)
                    {
                        int r_c = lis.Count(predicate => predicate.rowindex == item.rowindex);
                        if (r_c != colec)
                        {
                            NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                            return;
                        }
                        int c_c = lis.Count(predicate => predicate.columnindex == item.columnindex);
                        if (c_c != rowc)
                        {
                            NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                            return;
                        }
                    }
                    // The values are stored on the clipboard before the cells are cleared, so a
                    // rejected selection clears nothing.
                    System.Windows.Forms.Clipboard.SetData("Template", lis);
                    // Only the selected cells are cleared. The model cells added to the list keep
                    // their values.
                    foreach (var selected in this.dgv_data.SelectedCells)
                    {
                        var dataGridViewCell = (DataGridViewCell)selected;
                        dataGridViewCell.Value = null;
                        dataGridViewCell.Tag = null;
                    }
                    return;
                }
                else if (e.Control && e.KeyCode == Keys.C)
                {
                    // Ctrl+C builds and checks the block the same way as Ctrl+X but leaves the
                    // grid unchanged.
                    e.Handled = true;
                    System.Windows.Forms.Application.DoEvents();
                    if (dgv_data.SelectedCells == null || dgv_data.SelectedCells.Count == 0)
                    {
                        NoticeBox.ShowBox("请选择要复制的内容！");
                        return;
                    }
                    List<CopyModel> lis = new List<CopyModel>();
                    foreach (var item in this.dgv_data.SelectedCells)
                    {
                        var cell2 = (DataGridViewCell)item;
                        CopyModel copymodel = new CopyModel(cell2);
                        if (!lis.Exists(p => p.Equals(copymodel)))
                            lis.Add(copymodel);
                        var selectedmodelcell = dgv_data.Rows[cell2.RowIndex].Cells["model"];
                        if (!lis.Exists(p => p.rowindex == copymodel.rowindex && p.columnindex == selectedmodelcell.ColumnIndex))
                            lis.Add(new CopyModel(selectedmodelcell));
                    }
                    var rowc = lis.GroupBy(predicate => predicate.rowindex).Count();
                    var colec = lis.GroupBy(predicate => predicate.columnindex).Count();

                    foreach (var item in lis)
                    {
                        int r_c = lis.Count(predicate => predicate.rowindex == item.rowindex);
                        if (r_c != colec)
                        {
                            NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                            return;
                        }
                        int c_c = lis.Count(predicate => predicate.columnindex == item.columnindex);
                        if (c_c != rowc)
                        {
                            NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                            return;
                        }
                    }
                    System.Windows.Forms.Clipboard.SetData("Template", lis);
                }
                else if (e.Control && e.KeyCode == Keys.V)
                {
                    try
                    {
                        e.Handled = true;
                        System.Windows.Forms.Application.DoEvents();
                        // Without "Template" data the clipboard is read as plain text, for example
                        // text copied from a spreadsheet.
                        var objdata = System.Windows.Forms.Clipboard.GetData("Template");
                        if (objdata == null)
                        {
                            // Pasting starts at the top-left corner of the selection, found from
                            // the smallest row index and the smallest column index.
                            string clipboardText = System.Windows.Forms.Clipboard.GetText();
                            int rowt = this.dgv_data.SelectedCells[0].RowIndex;
                            int colet = this.dgv_data.SelectedCells[0].ColumnIndex;
                            foreach (var item in this.dgv_data.SelectedCells)
                            {
                                DataGridViewCell celle = (DataGridViewCell)item;
                                if (rowt > celle.RowIndex)
                                    rowt = celle.RowIndex;
                                if (colet > celle.ColumnIndex)
                                    colet = celle.ColumnIndex;
                            }
                            // Lines split on '\n' become rows and '\t' splits each line into
                            // columns. Trim also removes the '\r' left by Windows line endings,
                            // and a trailing newline starts no row.
                            int i = colet;
                            foreach (string str in clipboardText.TrimEnd('\n').Split('\n'))
                            {
                                i = colet;
                                foreach (string str2 in str.Split('\t'))
                                {
                                    // Values past the last column are dropped for that line, and
                                    // the next line starts again at the corner column.
                                    if (i >= this.dgv_data.ColumnCount)
                                    {
                                        i = colet;
                                        break;
                                    }

                                    // 根据粘贴目的地的宽度进行调整
                                    if (rowt == this.dgv_data.RowCount)
                                    {
                                        // Reaching the row count adds one new row, which requires
                                        // the grid's DataSource to be a DataTable.
                                        DataTable dtc = this.dgv_data.DataSource as DataTable;
                                        dtc.Rows.Add(dtc.NewRow());
                                    }
                                    this.dgv_data.Rows[rowt].Cells[i].Value = str2.Trim();
                                    i++;
                                }
                                ++rowt;
                            }
                        }
                        else
                        {
                            // Template data keeps its original columns. Only the rows are moved,
                            // so that the topmost copied row lands on the topmost selected row.
                            var copies = objdata as List<CopyModel>;
                            int rowt = this.dgv_data.SelectedCells[0].RowIndex;
                            foreach (var item in this.dgv_data.SelectedCells)
                            {
                                DataGridViewCell celle = (DataGridViewCell)item;
                                if (rowt > celle.RowIndex)
                                    rowt = celle.RowIndex;
                            }
                            List<CopyModel> pasteModels = new List<CopyModel>();
                            // Copied rows are taken in ascending order and placed on consecutive
                            // target rows, so gaps are closed up. For example, rows 2 and 5 pasted
                            // at row 7 become rows 7 and 8.
                            foreach (var item in copies.OrderBy(predicate => predicate.rowindex).GroupBy(predicate => predicate.rowindex))
                            {
                                foreach (var copy in item)
                                {
                                    // From this point on, the new CopyModel's rowindex is read as
                                    // the target row.
                                    CopyModel dic = new CopyModel(copy, rowt);
                                    if (dic.cellvalue is ElectricalModel)
                                    {
                                        // A pasted model is passed through StaticHelper.CloneModel and
                                        // given a fresh Guid ID, so the source row and the pasted
                                        // row never share an ID.
                                        ElectricalModel model = StaticHelper.CloneModel(dic.cellvalue as ElectricalModel);
                                        model.ID = (Guid.NewGuid()).ToString();
                                        object locmodel = StaticHelper.BinaryDeserialize(model.location);
                                        if (locmodel != null)
                                        {
                                            var lm = locmodel as object[];
                                            // Slot 2 is cleared, so the pasted model carries no
                                            // measurement sources from the copied row.
                                            lm[2] = null;
                                            model.location = StaticHelper.BinarySerialize(lm);
                                        }
                                        dic.cellvalue = model;
                                    }
                                    pasteModels.Add(dic);
                                }
                                rowt++;
                            }
                            // Writing in row order lets the add-row step grow the table one row at
                            // a time as the paste moves past the end.
                            foreach (var item in pasteModels.OrderBy(predicate => predicate.rowindex))
                            {
                                // 根据粘贴目的地的宽度进行调整
                                if (item.rowindex == this.dgv_data.RowCount)
                                {
                                    DataTable dtc = this.dgv_data.DataSource as DataTable;
                                    dtc.Rows.Add(dtc.NewRow());
                                }
                                // Both the value and the Tag are restored, so the row markers and
                                // the hidden models come back with the data.
                                this.dgv_data.Rows[item.rowindex].Cells[item.columnindex].Value = item.cellvalue;
                                this.dgv_data.Rows[item.rowindex].Cells[item.columnindex].Tag = item.celltag;
                            }
                        }
                    }
                    catch
                    {
                        // Any exception during pasting ends here and is reported with a single row
                        // and column count message, whatever its cause.
                        NoticeBox.ShowBox("粘贴区域单元格行列数量不一致");
                        return;
                    }
                }
                else if (e.KeyCode == Keys.F4)
                {
                    // F4 starts the "GetText" command with GetText_Dgv as its handler, passing the
                    // text colour's RGB value and 256 through unchanged.
                    SetCADCommandkey(enum_CADCommandKey.F4);
                    DBFunction.func_SendCommand(GetText_Dgv, "GetText", this, true, true, true, CADLocation.DefineAttribute.colorattr.textColor.GetRGB(), true , 256);
                }
            }
        }

        /// <summary>
        /// Typed characters are swallowed so the grid does not start its own editing. Only Ctrl+C,
        /// which arrives as '\x03', passes, and everything passes while edit is open.
        /// </summary>
        private void dgv_data_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\x03' || edit != null) //允许Ctrl+C
            {
            }
            else e.Handled = true;
        }
        /// <summary>
        /// Draws a 1-based row number on each row header.
        /// </summary>
        private void dgv_Data_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView rowsc = (DataGridView)sender;
            using (SolidBrush b = new SolidBrush(rowsc.RowHeadersDefaultCellStyle.ForeColor))
            {
                // The x position shifts left by 3 pixels for each extra digit. For example, row 9
                // is drawn at offset 10, row 10 at offset 7, and row 100 at offset 4, which keeps
                // longer numbers roughly centred.
                e.Graphics.DrawString((e.RowIndex + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? rowsc.Font), b, e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
        }

        /// <summary>
        /// The row and column are remembered for AddTextBox and for the F1 and F2 name lookup.
        /// </summary>
        private void dgv_data_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 means the header row or header column was double-clicked, and those clicks
            // are ignored.
            if (!(e.RowIndex==-1 || e.ColumnIndex == -1))
            {
                selectRowIndex = e.RowIndex;
                selectCellIndex = e.ColumnIndex;
                AddTextBox();
            }
        }
    }
}
