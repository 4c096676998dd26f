/*
 * Handles the grid's keyboard commands and selection buttons, and sends mounting heights to the
 * drawing. Ctrl+C and Ctrl+X store the selected cells, values and Tags, as a List<CopyModel> under
 * a custom "Template" clipboard format. Ctrl+V uses that format when present and otherwise parses
 * plain tab- and newline-separated text; both paste paths start at the selection's top-left cell
 * and add rows to the bound DataTable when needed. Cell Tags carry drawing results (DBResult
 * lists), so they travel with copy and paste and are later gathered by the height button. The
 * height button hands a height-to-handles map to DBFunction.func_SendCommand, whose callback
 * ChangeBlockHeight updates the status bar.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ALRELIN._0._1
{
    public partial class 灯具计算窗口 : Form, IMessageFilter
    {

        #region "DataGridView编辑状态"

        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Stored on every key press, so the field always reflects the Ctrl state of the most
            // recent key.
            isControlDown = e.Control;
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                // Flags unsaved changes and turns the update button red as a visible
                // pending-change marker before the cells are cleared.
                isChange = true;
                btn_update.BackColor = Color.Red;
                ClearTextOfSelectCell();
            }
            else if (e.Control && e.KeyCode == Keys.X)//复制删除
            {
                // Marks the key as handled so the grid does not also run its own Ctrl+X behaviour
                // on the same selection.
                e.Handled = true;
                // Lets pending window messages be processed before the selection is read.
                Application.DoEvents();
                if (dataGridView1.SelectedCells == null || dataGridView1.SelectedCells.Count == 0)
                {
                    NoticeBox.ShowBox("请选择要复制的内容！");
                    return;
                }
                List<CopyModel> copymodels = new List<CopyModel>();
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    CopyModel copymodel = new CopyModel(cell);
                    // SelectedCells can list a cell more than once, so cells are deduplicated by
                    // row and column index before counting.
                    if (!copymodels.Exists(predicate => predicate.rowindex == copymodel.rowindex && predicate.columnindex == copymodel.columnindex))
                        copymodels.Add(copymodel);
                }
                // Counts of distinct rows and columns in the selection. These define the rectangle
                // the selection must fill exactly.
                int count_row = copymodels.GroupBy(predicate => predicate.rowindex).Count();
                int count_col = copymodels.GroupBy(predicate => predicate.columnindex).Count();

                foreach (var item in copymodels)
                {
                    int count1 = copymodels.Count(predicate => predicate.rowindex == item.rowindex);

                    // Every row must contain one cell per distinct column, and every column one
                    // cell per distinct row. Example: cells (0,0), (0,1) and (1,0) give 2 rows and
                    // 2 columns, but row 1 holds only 1 cell, so the cut is refused.
                    if (count1 != count_col)
                    {
                        NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                        return;
                    }

                    int count2 = copymodels.Count(predicate => predicate.columnindex == item.columnindex);
                    if (count2 != count_row)
                    {
                        NoticeBox.ShowBox(null, "不能对多重选定区域使用此命令。");
                        return;
                    }
                }

                // The clipboard is filled before the cells are cleared, so a later Ctrl+V restores
                // both the values and the Tags.
                Clipboard.SetData("Template", copymodels);
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    cell.Value = null;
                    cell.Tag = null;
                }
            }
            else if (e.Control && e.KeyCode == Keys.C)//复制
            {
                Application.DoEvents();
                if (dataGridView1.SelectedCells == null || dataGridView1.SelectedCells.Count == 0)
                {
                    NoticeBox.ShowBox("请选择要复制的内容！");
                    return;
                }
                List<CopyModel> copymodels = new List<CopyModel>();
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    CopyModel copymodel = new CopyModel(cell);
                    if (!copymodels.Exists(predicate => predicate.rowindex == copymodel.rowindex && predicate.columnindex == copymodel.columnindex))
                        copymodels.Add(copymodel);
                }
                // Unlike cut, copy has no rectangle check; any selection shape is stored.
                Clipboard.SetData("Template", copymodels);
            }
            else if (e.Control && e.KeyCode == Keys.V)//粘贴
            {
                try
                {
                    Application.DoEvents();
                    // Null here means the clipboard holds no "Template" data, so the clipboard
                    // text (for example from a spreadsheet) is used instead.
                    object data = Clipboard.GetData("Template");

                    if (data == null)
                    {
                        string text = Clipboard.GetText();
                        // The paste anchor is the smallest row index and the smallest column index
                        // found in the selection, whatever order SelectedCells lists the cells in.
                        int rowIndex = dataGridView1.SelectedCells[0].RowIndex;
                        int columnIndex = dataGridView1.SelectedCells[0].ColumnIndex;
                        foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                        {
                            if (rowIndex > cell.RowIndex)
                                rowIndex = cell.RowIndex;
                            if (columnIndex > cell.ColumnIndex)
                                columnIndex = cell.ColumnIndex;
                        }
                        int copyColumnIndex = columnIndex;
                        // Lines become rows and tab-separated fields become columns, starting at
                        // the anchor. Each value is trimmed, which also strips the '\r' left by
                        // Windows line endings; the newline ending copied table text starts no row.
                        foreach (string line in text.TrimEnd('\n').Split('\n'))
                        {
                            copyColumnIndex = columnIndex;
                            foreach (string s in line.Split('\t'))
                            {
                                // Fields past the last grid column are dropped, and pasting moves
                                // on to the next line.
                                if (copyColumnIndex >= dataGridView1.ColumnCount)
                                {
                                    copyColumnIndex = columnIndex;
                                    break;
                                }

                                // When the paste reaches one past the last row, a new row is added
                                // to the bound DataTable. This needs the grid's DataSource to be a
                                // DataTable.
                                if (rowIndex == dataGridView1.RowCount)
                                {
                                    DataTable dt = dataGridView1.DataSource as DataTable;
                                    dt.Rows.Add(dt.NewRow());
                                }
                                dataGridView1.Rows[rowIndex].Cells[copyColumnIndex].Value = s.Trim();
                                copyColumnIndex++;
                            }
                            rowIndex++;
                        }
                    }
                    else
                    {
                        List<CopyModel> copymodels = data as List<CopyModel>;

                        int rowIndex = dataGridView1.SelectedCells[0].RowIndex;
                        int columnIndex = dataGridView1.SelectedCells[0].ColumnIndex;
                        foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                        {
                            if (rowIndex > cell.RowIndex)
                                rowIndex = cell.RowIndex;
                            if (columnIndex > cell.ColumnIndex)
                                columnIndex = cell.ColumnIndex;
                        }
                        List<CopyModel> paste = new List<CopyModel>();

                        // Source cells are grouped by row in ascending row order. Each group goes
                        // into consecutive target rows and columns, so gaps are closed up: cells
                        // copied from rows 2 and 5 land in rows r and r+1.
                        foreach (var copymodelsGroup in copymodels.OrderBy(predicate => predicate.rowindex).GroupBy(predicate => predicate.rowindex))
                        {
                            int start = columnIndex;
                            int i = 0;
                            foreach (CopyModel copymodel in copymodelsGroup.OrderBy(predicate => predicate.columnindex))
                            {
                                // Builds a copy of the stored cell with new target coordinates;
                                // the group's cells are laid out left to right from the anchor
                                // column in ascending column order.
                                CopyModel cm = new CopyModel(copymodel, rowIndex, start + i++);
                                paste.Add(cm);
                            }
                            rowIndex++;
                        }

                        // Rows are written in ascending order, so the row index reaches RowCount
                        // one step at a time and a new DataTable row is added just when it is
                        // needed.
                        foreach (CopyModel copymodel in paste.OrderBy(predicate => predicate.rowindex))
                        {
                            if (copymodel.rowindex == dataGridView1.RowCount)
                            {
                                DataTable dt = dataGridView1.DataSource as DataTable;
                                dt.Rows.Add(dt.NewRow());
                            }
                            dataGridView1.Rows[copymodel.rowindex].Cells[copymodel.columnindex].Value = copymodel.cellvalue;
                            dataGridView1.Rows[copymodel.rowindex].Cells[copymodel.columnindex].Tag = copymodel.celltag;
                        }
                    }

                }
                catch (Exception)
                {
                    // Any failure during paste, such as a column index beyond the grid, ends up
                    // here. The message reports a row/column mismatch whatever the actual cause.
                    NoticeBox.ShowBox("粘贴区域单元格行列数量不一致");
                }
            }
            else if (e.KeyCode == Keys.F1)//按照灯具长度排序
            {
                e.Handled = true;
                Func_Length(dataGridView1.CurrentCell);
            }
            else if (e.KeyCode == Keys.F2)//根据灯具互相关系排序
            {
                e.Handled = true;
                Func_Click(dataGridView1.CurrentCell);
            }
            else if (e.KeyCode == Keys.F4)
            {
                // F4 and F5 end the handler without setting Handled, so the grid still processes
                // them normally.
                return;
            }
            else if (e.KeyCode == Keys.F5)
            {
                return;
            }
        }

        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dataGridView1.CurrentCell.ColumnIndex > -1)
            {
                // Keeps the current editing control and copies the cell's Tag onto it, so the
                // editing handlers can reach the cell's attached data while the user types.
                editControl = e.Control as DataGridViewTextBoxEditingControl;
                editControl.Tag = dataGridView1.CurrentCell.Tag;
                editControl.KeyPress += new KeyPressEventHandler(editControl_KeyPress);
                editControl.KeyDown += new KeyEventHandler(editControl_KeyDown);
                editControl.VisibleChanged += new EventHandler(editControl_VisibleChanged);
            }
        }
        #endregion

        #region "选定区域操作"

        private void btn_MergeCol_Click(object sender, EventArgs e)
        {
            // Collects the distinct column indices touched by the selection; merging needs at
            // least two.
            List<int> ColumnIndexList = new List<int>();
            if (dataGridView1.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    if (!ColumnIndexList.Contains(cell.ColumnIndex))
                        ColumnIndexList.Add(cell.ColumnIndex);
                }

                if (ColumnIndexList.Count > 1)
                {
                    // Sorting puts the leftmost column first; that column receives the merged
                    // text.
                    ColumnIndexList = ColumnIndexList.OrderBy(predicate => predicate).ToList<int>();


                    foreach (DataGridViewRow row in this.dataGridView1.Rows)
                    {
                        string value = "";
                        foreach (int i in ColumnIndexList)
                        {
                            // Each non-blank value is joined with a two-space prefix, and blank or
                            // null values are skipped. Example: "A", "" and "B" build "  A  B",
                            // which trims to "A  B".
                            value += dataGridView1.Rows[row.Index].Cells[i].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[row.Index].Cells[i].Value.ToString().Trim()) ? "" : "  " + dataGridView1.Rows[row.Index].Cells[i].Value.ToString();
                        }
                        dataGridView1.Rows[row.Index].Cells[ColumnIndexList[0]].Value = value.Trim(' ');
                    }
                    // Columns are removed from the highest index down, so the indices still to be
                    // removed do not shift. Example: for [2,5,7], column 7 goes before column 5,
                    // and column 2 stays.
                    for (int i = ColumnIndexList.Count - 1; i > 0; i--)
                    {
                        dataGridView1.Columns.RemoveAt(ColumnIndexList[i]);
                    }
                    dataGridView1.ClearSelection();
                    // Leaves the merged column selected as the only selection.
                    dataGridView1.Columns[ColumnIndexList[0]].Selected = true;
                }
            }
        }

        private void btn_AddLayer_Click(object sender, EventArgs e)
        {
            // The height column is found by its trimmed header text "距地高度", not by position; the
            // first match is used. Without such a column the button does nothing.
            int ColumnIndex = -1;
            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                if (col.HeaderText.Trim() == "距地高度")
                {
                    ColumnIndex = col.Index;
                    break;
                }
            }
            if (ColumnIndex > -1)
            {
                // Nothing is sent unless DBFunction.app is set.
                if (DBFunction.app != null)
                {
                    // Maps each trimmed height value to all the handles found in rows with that
                    // height. Rows sharing a height merge into one entry; for example, two rows of
                    // "2.5" and one of "3" give two keys.
                    Dictionary<string, List<string>> ToWriteData = new Dictionary<string, List<string>>();
                    List<string> handels = new List<string>();

                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        // A new list for each row, so a row's handles are added to its own height
                        // key only.
                        handels = new List<string>();
                        try
                        {
                            object header = row.Cells[ColumnIndex].Value;

                            // Rows with a null height cell are skipped entirely, even when their
                            // cells carry handles.
                            if (header != null)
                            {
                                string key = header.ToString().Trim();
                                if (!ToWriteData.Keys.Contains(key))
                                    ToWriteData.Add(key, new List<string>());

                                // Every cell in the row is scanned, not only the height column. A
                                // Tag may be a list of DBResult or a dictionary of such lists, and
                                // both forms add their results' Handles.
                                foreach (DataGridViewColumn col in dataGridView1.Columns)
                                {
                                    if (row.Cells[col.Index].Tag != null)
                                    {
                                        if (row.Cells[col.Index].Tag is List<DBResult>)
                                        {
                                            List<DBResult> res = row.Cells[col.Index].Tag as List<DBResult>;
                                            if (res != null)
                                            {
                                                foreach (DBResult dbres in res)
                                                {
                                                    if (dbres != null && dbres.Handles != null)
                                                    {
                                                        handels.AddRange(dbres.Handles);
                                                    }
                                                }
                                            }
                                        }
                                        else if (row.Cells[col.Index].Tag is Dictionary<string, List<DBResult>>)
                                        {
                                            var dic = row.Cells[col.Index].Tag as Dictionary<string, List<DBResult>>;
                                            if (dic != null)
                                            {
                                                foreach (var dics in dic)
                                                {
                                                    if (dics.Value != null)
                                                    {
                                                        foreach (var dbres in dics.Value)
                                                        {
                                                            if (dbres != null)
                                                            {
                                                                if (dbres.Handles != null)
                                                                {
                                                                    handels.AddRange(dbres.Handles);
                                                                }

                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                        }

                                    }
                                }
                                ToWriteData[key].AddRange(handels);
                            }

                        }
                        catch (Exception ex)
                        {
                            ex.Data.Remove(ex.Data.Count - 1);
                        }

                    }
                    if (ToWriteData.Count > 0)
                    {
                        // Sends the grouped height-to-handles data under the command name
                        // "ChangeBlockHeight", with ChangeBlockHeight passed as the callback.
                        DBFunction.func_SendCommand(ChangeBlockHeight, "ChangeBlockHeight", this, false, false, true, ToWriteData);

                    }
                }
            }
        }

        void ChangeBlockHeight(object obj)
        {
            // Only a result of true updates the status bar; null or false leaves it unchanged.
            if (obj == null || !(bool)obj)
                return;
            toolStripStatusLabel1.Text = "灯具高度修改成功";
        }
        #endregion

        #region 获取数据

        private void btn_GetBasicBlock_Click(object sender, EventArgs e)
        {
            // Both fetch buttons run the same selection routine, SetSelectMessage.
            SetSelectMessage();
        }

        private void btn_GetUnFormatBlock_Click(object sender, EventArgs e)
        {
            SetSelectMessage();
        }
        #endregion
        #region DataGridView   Condition  Tip

        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Paints a 1-based row number in each row header after the row is drawn.
            DataGridView dataGridView = (DataGridView)sender;
            // A brush in the header text colour, released in the finally block even if drawing
            // fails.
            SolidBrush b = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                // The x position moves 3 px left for each extra digit to keep numbers roughly
                // aligned: row 9 draws at x+10, row 10 at x+7 and row 100 at x+4.
                e.Graphics.DrawString(Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dataGridView.Font), b, e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
            finally
            {
                ((IDisposable)(b)).Dispose();
            }
        }
        #endregion
    }
}
