/*
 * Handles keyboard, painting and focus events for the dgv_data grid. F1 and F2 hide the window and
 * run a CAD length measurement or point pick through DBFunction. On confirm, the result is
 * inserted into the row's "计算式" text, and the DBResult is appended to the row's ElectricalModel
 * location, a Base64-serialized object[] whose slot 2 holds a dictionary keyed by measurement
 * kind. Delete clears cells through the grid's own begin/end edit handlers. Ctrl+C and Ctrl+X
 * place a rectangular list of CopyModel, always including each row's "model" cell, on the
 * clipboard under the "Template" format; Ctrl+V pastes that list or plain tab/newline text, adding
 * DataTable rows as needed. F4 sends a CAD GetText command whose callback fills the selected cell
 * on the UI thread and moves down a row.
 */
using Calculator;
using CADLocation;
using Jalrelio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Returns the ID of the ElectricalBasicModel held in thisnode's Tag, or null when thisnode
        /// or its Tag is null; F1 and F2 read the same Tag to stamp TextureID on new row models.
        /// </summary>
        public string GetEleBoxId()
        {
            if (thisnode == null)
                return null;
            else if(thisnode.Tag==null)
                return null;
            object tag = thisnode.Tag;
            ElectricalBasicModel EBM = tag as ElectricalBasicModel;
            return EBM.ID;
        }

        /// <summary>
        /// isControlDown is updated on every key before the selection check, so it tracks Ctrl even
        /// when nothing is selected; every other branch requires at least one selected cell, and
        /// SelectedCells[0] is the anchor for F1 and F2.
        /// </summary>
        private void dgv_data_KeyDown(object sender, KeyEventArgs e)
        {
            isControlDown = e.Control;
            if (dgv_data.SelectedCells == null || dgv_data.SelectedCells.Count == 0) return;
            DataGridViewCell SelectCell = dgv_data.SelectedCells[0];
            if (SelectCell == null) return;
            #region 量取
            if (e.KeyCode == Keys.F1)
            {
                // The CAD command key is recorded before the column check, so F1 on a cell outside
                // "计算式" still sets it but does nothing else.
                SetCADCommandkey(enum_CADCommandKey.F1);
                if (dgv_data.Columns[SelectCell.ColumnIndex].HeaderText != "计算式") return;
                try
                {
                    // The window is hidden while the user picks on the drawing; the finally block
                    // always shows it again and brings it to the front, even if the measurement
                    // throws or is cancelled.
                    this.Hide();
                    string name = string.Empty;
                    // A null formula cell gives an empty string, so the result is inserted at
                    // index 0.
                    if (dgv_data.Rows[SelectCell.RowIndex].Cells["计算式"].Value != null)
                        name = dgv_data.Rows[SelectCell.RowIndex].Cells["计算式"].Value.ToString().Trim();
                    DBResult dbst = DBFunction.func_MesureLength(this, tree_EleBox.SelectedNode.Text, dgv_data.Rows[SelectCell.RowIndex].Cells["名称"].Value);
                    if (dbst.state == DBResultState.confirm)
                    {
                        // The insert index is name.Length, the end of the current text; for "2*"
                        // that is index 2, and the combined text comes back through ref name.
                        PBFunc.func_InsertResult(dbst.Result, name.Length, ref name);
                        // A row without a model gets a new ElectricalModel with a fresh GUID and
                        // the current node's TextureID, stored in the "model" cell so later picks
                        // on the row attach to the same object.
                        ElectricalModel EM = dgv_data.Rows[SelectCell.RowIndex].Cells["model"].Value as ElectricalModel;
                        if (EM == null)
                        {
                            EM = new ElectricalModel();
                            EM.ID = Guid.NewGuid().ToString();
                            EM.TextureID = (thisnode.Tag as ElectricalBasicModel).ID;
                            dgv_data.Rows[SelectCell.RowIndex].Cells["model"].Value = EM;
                        }
                        // Default layout is object[3] with an empty dictionary in slot 2; an
                        // existing location replaces it after deserialization, and a missing slot
                        // 2 gets a new dictionary so the Add below always has a target.
                        object[] loc = new object[3];
                        loc[2] = new Dictionary<string, List<DBResult>>();
                        if (EM.location != null)
                            loc = StaticHelper.GetObjectFromBase64(EM.location) as object[];
                        Dictionary<string, List<DBResult>> location = loc[2] as Dictionary<string, List<DBResult>>;
                        if (location == null)
                        {
                            location = new Dictionary<string, List<DBResult>>();
                            loc[2] = location;
                        }
                        // Picks accumulate per key: two F1 measurements on one row leave a list of
                        // two DBResults under "[量取长度]".
                        if (!location.ContainsKey("[量取长度]"))
                            location.Add("[量取长度]", new List<DBResult>());
                        location["[量取长度]"].Add(dbst);
                        // Both the formula text and the model are written only on confirm, so a
                        // cancelled pick leaves the row unchanged.
                        dgv_data.Rows[SelectCell.RowIndex].Cells["计算式"].Value = name;
                        // location is a serialized snapshot, so the changed dictionary must be
                        // re-encoded or the new pick is lost.
                        EM.location = StaticHelper.GetBase64FromObject(loc);
                    }
                }
                finally
                {
                    this.Show();
                    强电计算窗口.SetForegroundWindow(this.Handle);
                    this.BringToFront();
                }
            }
            else if (e.KeyCode == Keys.F2)
            {
                // F2 follows the F1 path but calls DBFunction.func_Click and files each result
                // under "[点个数]".
                SetCADCommandkey(enum_CADCommandKey.F2);
                if (dgv_data.Columns[SelectCell.ColumnIndex].HeaderText != "计算式") return;
                try
                {
                    this.Hide();
                    string name = string.Empty;
                    if (dgv_data.Rows[SelectCell.RowIndex].Cells["计算式"].Value != null)
                        name = dgv_data.Rows[SelectCell.RowIndex].Cells["计算式"].Value.ToString().Trim();
                    DBResult dbst = DBFunction.func_Click(this, tree_EleBox.SelectedNode.Text, dgv_data.Rows[SelectCell.RowIndex].Cells["名称"].Value, null, 1, null);
                    if (dbst.state == DBResultState.confirm)
                    {
                        PBFunc.func_InsertResult(dbst.Result, name.Length, ref name);
                        ElectricalModel EM = dgv_data.Rows[SelectCell.RowIndex].Cells["model"].Value as ElectricalModel;
                        if (EM == null)
                        {
                            EM = new ElectricalModel();
                            EM.TextureID = (thisnode.Tag as ElectricalBasicModel).ID;
                            EM.ID = Guid.NewGuid().ToString();
                            dgv_data.Rows[SelectCell.RowIndex].Cells["model"].Value = EM;
                        }
                        object[] loc = new object[3];
                        loc[2] = new Dictionary<string, List<DBResult>>();
                        if (EM.location != null)
                            loc = StaticHelper.GetObjectFromBase64(EM.location) as object[];
                        Dictionary<string, List<DBResult>> location = loc[2] as Dictionary<string, List<DBResult>>;
                        if (location == null)
                        {
                            location = new Dictionary<string, List<DBResult>>();
                            loc[2] = location;
                        }
                        if (!location.ContainsKey("[点个数]"))
                            location.Add("[点个数]", new List<DBResult>());
                        location["[点个数]"].Add(dbst);
                        dgv_data.Rows[SelectCell.RowIndex].Cells["计算式"].Value = name;
                        EM.location = StaticHelper.GetBase64FromObject(loc);
                    }
                }
                finally
                {
                    this.Show();
                    强电计算窗口.SetForegroundWindow(this.Handle);
                    this.BringToFront();
                }
            }
            #endregion
            else if (e.KeyCode == Keys.F6)
                bt_tools.PerformClick();
            else if (e.KeyCode == Keys.F5)
            {return; }
            //选区删除
            else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                // Delete/Back does nothing while edit is set, leaving the key to the open editor
                // instead of clearing cells.
                if (edit != null) return;
                List<int> rowIndex = new List<int>();
                foreach (DataGridViewCell item in dgv_data.SelectedCells)
                {
                    if (!rowIndex.Contains(item.RowIndex)) rowIndex.Add(item.RowIndex);
                    // Each selected cell is cleared to DBNull and its background reset.
                    item.Value = DBNull.Value;
                    item.Style.BackColor = Color.White;
                    // When columns 0 to 4 of the row are all DBNull, the row Tag is dropped and
                    // the first cell's colour reset; a row with any of them filled keeps its Tag.
                    if (dgv_data.Rows[item.RowIndex].Cells[0].Value == DBNull.Value && dgv_data.Rows[item.RowIndex].Cells[1].Value == DBNull.Value
                        && dgv_data.Rows[item.RowIndex].Cells[2].Value == DBNull.Value && dgv_data.Rows[item.RowIndex].Cells[3].Value == DBNull.Value
                        && dgv_data.Rows[item.RowIndex].Cells[4].Value == DBNull.Value)
                    {
                        dgv_data.Rows[item.RowIndex].Tag = null;
                        dgv_data.Rows[item.RowIndex].Cells[0].Style.BackColor = Color.White;
                    }
                    // Clearing a "计算式" cell also nulls the model's location and clears comboBox1's
                    // selection, so the next F1/F2 on this row starts from a fresh location array.
                    if (dgv_data.Columns[item.ColumnIndex].Name == "计算式")
                    {
                        object model = dgv_data.Rows[item.RowIndex].Cells["model"].Value;
                        if (model != null)
                        {
                            ElectricalModel EM = model as ElectricalModel;
                            if (EM != null)
                            {
                                comboBox1.SelectedItem = null;
                                EM.location = null;
                            }
                        }
                    }
                    // A red save button signals unsaved changes.
                    bt_Save.BackColor = Color.Red;
                    // The clear is wrapped in a synthetic begin/end edit pair so the grid's own
                    // edit handlers run as if the user had edited the cell; the value is assigned
                    // again between them so the end handler sees an empty cell.
                    dgv_data_CellBeginEdit(dgv_data, new DataGridViewCellCancelEventArgs(item.ColumnIndex, item.RowIndex));
                    item.Value = DBNull.Value;
                    dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(item.ColumnIndex, item.RowIndex));
                }
            }
            //键盘复制
            else if (e.Control && e.KeyCode == Keys.C)
            {
                // Marking the key handled stops the grid's built-in copy; DoEvents processes
                // pending messages before the selection is read.
                e.Handled = true;
                Application.DoEvents();
                if (dgv_data.SelectedCells == null || dgv_data.SelectedCells.Count == 0)
                {
                    NoticeBox.ShowBox("请选择要复制的内容！");
                    return;
                }
                // Each selected cell and the "model" cell of its row are added once, deduplicated
                // through CopyModel.Equals, so a pasted row carries its ElectricalModel along.
                List<CopyModel> copymodels = new List<CopyModel>();
                foreach (DataGridViewCell item in dgv_data.SelectedCells)
                {
                    CopyModel copymodel = new CopyModel(item);
                    if (!copymodels.Exists(predicate => predicate.Equals(copymodel)))
                        copymodels.Add(copymodel);
                    DataGridViewCell selectedmodelcell = dgv_data.Rows[item.RowIndex].Cells["model"];
                    if (!copymodels.Exists(predicate => predicate.Equals(new CopyModel(selectedmodelcell))))
                        copymodels.Add(new CopyModel(selectedmodelcell));
                }
                // Rectangle check: each row needs one entry per distinct column, and each column
                // one per distinct row. For example, selecting B1, B2 and C1 gives columns B, C
                // and model; row 1 has 3 entries but row 2 has 2, so the notice is shown and
                // nothing is copied.
                int countind = copymodels.GroupBy(predicate => predicate.rowindex).Count();
                int countcol = copymodels.GroupBy(predicate => predicate.columnindex).Count();
                foreach (var item in copymodels)
                {
                    int co = copymodels.Count(predicate => predicate.rowindex == item.rowindex);
                    if (co != countcol)
                    {
                        NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                        return;
                    }
                    int ro = copymodels.Count(predicate => predicate.columnindex == item.columnindex);
                    if (ro != countind)
                    {
                        NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                        return;
                    }
                }
                // The custom "Template" format is what Ctrl+V looks for before falling back to
                // plain text.
                Clipboard.SetData("Template", copymodels);
            }
            //剪切
            else if (e.Control && e.KeyCode == Keys.X)
            {
                // Cut repeats the copy checks, and cells are cleared only after the list is on the
                // clipboard, so a rejected selection leaves the grid untouched.
                e.Handled = true;
                Application.DoEvents();
                if (dgv_data.SelectedCells == null || dgv_data.SelectedCells.Count == 0)
                {
                    NoticeBox.ShowBox("请选择要复制的内容！");
                    return;
                }
                List<CopyModel> copymodels = new List<CopyModel>();
                foreach (DataGridViewCell item in dgv_data.SelectedCells)
                {
                    CopyModel copymodel = new CopyModel(item);
                    if (!copymodels.Exists(predicate => predicate.Equals(copymodel)))
                        copymodels.Add(copymodel);
                    DataGridViewCell selectedmodelcell = dgv_data.Rows[item.RowIndex].Cells["model"];
                    if (!copymodels.Exists(predicate => predicate.Equals(new CopyModel(selectedmodelcell))))
                        copymodels.Add(new CopyModel(selectedmodelcell));
                }
                int countind = copymodels.GroupBy(predicate => predicate.rowindex).Count();
                int countcol = copymodels.GroupBy(predicate => predicate.columnindex).Count();
                foreach (var item in copymodels)
                {
                    int co = copymodels.Count(predicate => predicate.rowindex == item.rowindex);
                    if (co != countcol)
                    {
                        NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                        return;
                    }
                    int ro = copymodels.Count(predicate => predicate.columnindex == item.columnindex);
                    if (ro != countind)
                    {
                        NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                        return;
                    }
                }
                Clipboard.SetData("Template", copymodels);
                foreach (DataGridViewCell item in dgv_data.SelectedCells)
                {
                    // Only selected cells are cleared; the model cells added to the list are
                    // cleared only if they are themselves selected.
                    item.Value = null;
                    item.Tag = null;
                }
            }
            //键盘粘贴
            else if (e.Control && e.KeyCode == Keys.V)
            {
                try
                {
                    // The whole paste runs inside the try, so any exception shows the same notice
                    // and leaves cells already written as they are.
                    e.Handled = true;
                    Application.DoEvents();
                    object obj = Clipboard.GetData("Template");
                    // With no "Template" data, clipboard text is pasted with the top-left selected
                    // cell as its origin.
                    if (obj == null)
                    {
                        string str = Clipboard.GetText();
                        int rowindex = dgv_data.SelectedCells[0].RowIndex;
                        int colindix = dgv_data.SelectedCells[0].ColumnIndex;
                        foreach (DataGridViewCell item in dgv_data.SelectedCells)
                        {
                            // Finds the smallest row and column in the selection as the anchor.
                            if (rowindex > item.RowIndex) rowindex = item.RowIndex;
                            if (colindix > item.ColumnIndex) colindix = item.ColumnIndex;
                        }
                        int indextemp = colindix;
                        // Lines split on '\n' and fields on '\t', with each value trimmed, which
                        // strips a '\r' line end. For example, "a\tb\r\nc" pasted at (3,1) writes
                        // a to (3,1), b to (3,2) and c to (4,1); a trailing newline starts no
                        // row.
                        foreach (var item in str.TrimEnd('\n').Split('\n'))
                        {
                            indextemp = colindix;
                            foreach (var col in item.Split('\t'))
                            {
                                // Fields beyond the last column are dropped for that line.
                                if (indextemp >= dgv_data.ColumnCount)
                                {
                                    indextemp = colindix;
                                    break;
                                }
                                // A row is added to the bound DataTable only when the target
                                // equals RowCount; rowindex grows by one, so at most one row is
                                // needed per step.
                                if (rowindex == dgv_data.RowCount)
                                {
                                    DataTable dtable = dgv_data.DataSource as DataTable;
                                    dtable.Rows.Add(dtable.NewRow());
                                }
                                dgv_data.Rows[rowindex].Cells[indextemp].Value = col.Trim();
                                indextemp++;
                            }
                            rowindex++;
                        }
                    }
                    else
                    {
                        // Template entries keep their column, while their rows are renumbered
                        // consecutively from the top selected row in ascending source order; rows
                        // 5 and 7 pasted at row 2 land at 2 and 3.
                        List<CopyModel> copyobj = obj as List<CopyModel>;
                        int rowindex = dgv_data.SelectedCells[0].RowIndex;
                        foreach (DataGridViewCell item in dgv_data.SelectedCells)
                        {
                            if (rowindex > item.RowIndex) rowindex = item.RowIndex;
                        }
                        List<CopyModel> copylist = new List<CopyModel>();
                        foreach (var item in copyobj.OrderBy(predicate => predicate.rowindex).GroupBy(predicate => predicate.rowindex))
                        {
                            foreach (var copeitem in item)
                            {
                                CopyModel copymodel = new CopyModel(copeitem, rowindex);
                                // A pasted ElectricalModel is deep-cloned with a new GUID, so
                                // source and copy rows share neither object nor ID; slot 2 of its
                                // location is set to null so recorded picks are not duplicated,
                                // while slots 0 and 1 are kept.
                                if (copymodel.cellvalue is ElectricalModel)
                                {
                                    ElectricalModel EM = StaticHelper.JsonDeepClone(copymodel.cellvalue as ElectricalModel);
                                    EM.ID = Guid.NewGuid().ToString();
                                    obj = StaticHelper.GetObjectFromBase64(EM.location);
                                    if (obj != null)
                                    {
                                        object[] loc = obj as object[];
                                        loc[2] = null;
                                        EM.location = StaticHelper.GetBase64FromObject(loc);
                                    }
                                    copymodel.cellvalue = EM;
                                }
                                copylist.Add(copymodel);
                            }
                            rowindex++;
                        }
                        // record collects each row that received data, for the defaults pass
                        // below.
                        List<int> record = new List<int>();
                        foreach (var item in copylist.OrderBy(predicate => predicate.rowindex))
                        {
                            CopyModel temp = item;
                            // Entries are written in ascending row order, so a target one past the
                            // end gets a new DataTable row before its cells are set.
                            if (temp.rowindex == dgv_data.RowCount)
                            {
                                DataTable dtable = dgv_data.DataSource as DataTable;
                                dtable.Rows.Add(dtable.NewRow());
                            }
                            dgv_data.Rows[temp.rowindex].Cells[temp.columnindex].Value = temp.cellvalue;
                            dgv_data.Rows[temp.rowindex].Cells[temp.columnindex].Tag = temp.celltag;
                            if (!record.Contains(temp.rowindex))
                                record.Add(temp.rowindex);
                        }
                        // Each pasted row with a model gets defaults for empty cells: "倍数" becomes
                        // "1", also set as the model's Multiple, and "标注" gets Sign.半开槽, written
                        // back as its name.
                        foreach (var item in record)
                        {
                            object model = dgv_data.Rows[item].Cells["model"].Value;
                            if (model != null)
                            {
                                ElectricalModel ele_model = model as ElectricalModel;
                                if (ele_model != null)
                                {
                                    object multivalue = dgv_data.Rows[item].Cells["倍数"].Value;
                                    if (multivalue == null || multivalue == DBNull.Value)
                                    {
                                        dgv_data.Rows[item].Cells["倍数"].Value = "1";
                                        dgv_data.Rows[item].Cells["倍数"].Value = "1";
                                        ele_model.Multiple = "1";
                                    }
                                    object signvaslue = dgv_data.Rows[item].Cells["标注"].Value;
                                    if (signvaslue == null || signvaslue == DBNull.Value)
                                    {
                                        ele_model.sign = Sign.半开槽;
                                        dgv_data.Rows[item].Cells["标注"].Value = ele_model.sign.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    NoticeBox.ShowBox("粘贴区域单元格行列数量不一致");
                    return;
                }
            }
            //表格计算参数获取
            else if (e.KeyCode == Keys.F4)
            {
                // With a cell selected, sends the CAD "GetText" command with GetText_Dgv as the
                // callback and the text colour RGB, true and 256 as parameters.
                SetCADCommandkey(enum_CADCommandKey.F4);
                if (dgv_data.SelectedCells.Count > 0)
                {
                    DBFunction.func_SendCommand(GetText_Dgv, "GetText", this, SpaceBar: true, isShowMessage: true, isSetLayer: true,
                        param: new object[] { DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues GetTextMethod_Dgv on the window's UI thread and returns at once to
        /// the caller.
        /// </summary>
        private void GetText_Dgv(object obj)
        {
            GetTextDelegate_Dgv met = new GetTextDelegate_Dgv(GetTextMethod_Dgv);
            this.BeginInvoke(met, new object[] { obj });
        }
        /// <summary>
        /// Writes the first returned string into the first selected cell and runs MatchCableHead on
        /// that row's DataRow. It then moves the selection one row down, so repeated picks fill a
        /// column top to bottom. Errors are logged as warnings rather than shown.
        /// </summary>
        public void GetTextMethod_Dgv(object obj)
        {
            try
            {
                List<string> res = obj as List<string>;
                if (res == null || res.Count < 1) return;
                dgv_data.SelectedCells[0].Value = res[0];
                强电计算窗口.SetForegroundWindow(this.Handle);
                DataTable dtable = dgv_data.DataSource as DataTable;
                int rowindex = dgv_data.SelectedCells[0].RowIndex;
                int cellindex = dgv_data.SelectedCells[0].ColumnIndex;
                // The DataTable row is taken by grid row index, so this relies on grid and table
                // rows being in the same order.
                DataRow dr = dtable.Rows[dgv_data.SelectedCells[0].RowIndex];
                MatchCableHead(dr, -1, false);
                dgv_data.ClearSelection();
                if (dtable.Rows.Count <= rowindex + 1)
                    dtable.Rows.Add(dtable.NewRow());
                this.dgv_data.Rows[rowindex + 1].Cells[cellindex].Selected = true;
                dgv_data.CurrentCell = dgv_data.Rows[rowindex + 1].Cells[cellindex];
            }
            catch (Exception ex)
            {
                StaticHelper.WriteLog(ex, null, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Marks the key handled when the character is 3 (Ctrl+C) or when edit is non-null; any
        /// other key with no editor open is processed by the grid normally.
        /// </summary>
        private void dgv_data_KeyPress(object sender, KeyPressEventArgs e)
        {
            bool isNoKey = e.KeyChar != (char)3 && edit == null;
            if (!isNoKey) e.Handled = true;
        }

        /// <summary>
        /// Draws the 1-based row number in the row header with the header fore colour, shifting
        /// left 3 pixels per extra digit: row 9 at X+10, row 10 at X+7, row 100 at X+4.
        /// </summary>
        private void dgv_Data_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            SolidBrush b = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                e.Graphics.DrawString((e.RowIndex + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dataGridView.Font), b, e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
            finally
            {
                // The brush is disposed in finally on every paint, so a failed DrawString does not
                // leak it.
                bool flag = b != null;
                if (flag)
                {
                    b.Dispose();
                }
            }
        }

        /// <summary>
        /// On focus, a new Step is built from DBFunction.GetCenter(); a null centre keeps the
        /// previous step, and any exception is logged as a warning.
        /// </summary>
        private void dgv_data_GotFocus(object sender, EventArgs e)
        {
            try
            {
                double[] sp = DBFunction.GetCenter();
                if (sp == null) return;
                this.step = new Step(sp);
            }
            catch (Exception ex)
            {
                StaticHelper.WriteLog(ex, null, EventLogEntryType.Warning);
            }
        }
    }
}
