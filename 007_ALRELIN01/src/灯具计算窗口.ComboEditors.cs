/*
 * Puts temporary drop-down editors over a lighting-fixture grid and manages its rows. A ComboBox
 * is created over a cell or column header, and the fields cmb and cmb_height hold it. It is only
 * created when that field is null. It is committed and removed on Enter or loss of focus, then the
 * field is nulled so the next one can be made. Other handlers load a DataTable into the grid,
 * merge the selected rows into one, and clear the selected cells after a confirmation. Loading and
 * merging set isChange and turn btn_update red.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using ALRELIN._0._1;
using EnumCollection;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 灯具计算窗口
    /// </summary>
    public partial class 灯具计算窗口 : Form, IMessageFilter
    {
        void editControl_VisibleChanged(object sender, EventArgs e)
        {
            if (editControl != null)
            {
                if (!editControl.Visible)
                {
                    // When the cell editor hides, its handlers are detached and its VisibleChanged
                    // handler is unhooked as well. This stops the handler from running again on
                    // the same control.
                    editControl.KeyPress -= new KeyPressEventHandler(editControl_KeyPress);
                    editControl.KeyDown -= new KeyEventHandler(editControl_KeyDown);
                    this.editControl.VisibleChanged -= new EventHandler(editControl_VisibleChanged);
                    // The editor's Tag is copied to the current cell before the reference is
                    // dropped; doing it after nulling editControl would lose the value.
                    dataGridView1.CurrentCell.Tag = editControl.Tag;
                    editControl.Tag = null;
                    editControl = null;
                }
            }
        }
        /// <summary>
        /// 表格列头左键单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            // A header click reports RowIndex -1, which GetCellDisplayRectangle treats as the
            // header cell, so the box below is laid over the heading. Because header is a string,
            // the string overload that edits column headings is the one chosen.
            string header = dataGridView1.Columns[e.ColumnIndex].HeaderText;
            int rowIndex = e.RowIndex;
            int columnIndex = e.ColumnIndex;

            AddComBobox(rowIndex, columnIndex, header);

        }
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicks on header cells report -1 for the row or column and are skipped.
            if (e.ColumnIndex != -1 && e.RowIndex != -1)
            {
                DataGridViewColumnCollection columns = dataGridView1.Columns;
                var column = columns[e.ColumnIndex];
                if (column.HeaderText.IndexOf("距地高度") > -1)
                {
                    return;
                }
            }
        }
        private void cmb_LostFocus(object sender, EventArgs e)
        {
            RemoveComBoBox();
        }

        private void cmb_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the typed heading through RemoveComBoBox's default path.
            if (e.KeyCode == Keys.Return)
            {
                if (cmb != null)
                {
                    RemoveComBoBox();
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (cmb != null)
                {
                    // Tag holds the column index set when the box was created.
                    var columnIndex = (int)cmb.Tag;
                    string headerText = dataGridView1.Columns[columnIndex].HeaderText;
                    // The text is put back to the current heading, so the box holds the unchanged
                    // heading when it is discarded.
                    cmb.Text = headerText;
                    RemoveComBoBox(false);
                }
            }
        }

        private void AddComBobox(int rowIndex, int columnIndex, object text)
        {

            // Only one height box can exist at a time; a second call does nothing until
            // removeCombobox_Height has cleared the field.
            if (cmb_height == null)
            {
                cmb_height = new ComboBox();//下拉选项框
                cmb_height.FlatStyle = FlatStyle.Popup;//设置下拉选项下拉框为扁平效果
                cmb_height.Name = "cmb_height";//下拉选项框名称
                // The row and column are stored so removeCombobox_Height knows which cell receives
                // the chosen text.
                cmb_height.Tag = new int[] { rowIndex, columnIndex };//下拉选项框的一个标记
                cmb_height.Font = new Font("宋体", 11, FontStyle.Regular);
                cmb_height.Items.AddRange("层顶标高2.2m,层顶标高2.0m,层顶标高1.8m,层顶标高1.5m,层顶标高1.3m,层底标高1.3m,层底标高1.5m,层底标高1.8m".Split(','));//填充选项
                // The box is sized to the target cell's visible rectangle.
                cmb_height.Size = new Size(dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Width, dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Height);    //设置下拉框宽高   
                Point point = dataGridView1.Location;        //获取表格位置
                //所选单元格左上角坐标
                cmb_height.Location = new Point(point.X + dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).X, dataGridView1.Location.Y +
                                                    dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Y
                                                    );
                // Null or blank text falls back to the first option, so the box never opens empty.
                if (text != null && !string.IsNullOrEmpty(text.ToString().Trim()))
                {
                    cmb_height.Text = text.ToString();
                }
                else cmb_height.SelectedIndex = 0;
                cmb_height.KeyDown += new KeyEventHandler(cmb_height_KeyDown);
                cmb_height.LostFocus += new EventHandler(cmb_height_LostFocus);
                this.Controls.Add(cmb_height);
                cmb_height.BringToFront();
                // Focus is needed so that leaving the box raises LostFocus, which writes the value
                // back.
                cmb_height.Focus();
            }
        }
        /// <summary>
        /// 距地高度丢失焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cmb_height_LostFocus(object sender, EventArgs e)
        {
            removeCombobox_Height();
        }
        /// <summary>
        /// 移除高度 编辑框
        /// </summary>
        void removeCombobox_Height()
        {
            if (this.cmb_height != null)
            {
                //更新当前编辑单元格的文本
                var rowandbumnindex = this.cmb_height.Tag as int[];
                // Whatever the box shows is written to the cell, including text typed in that is
                // not in the list.
                dataGridView1.Rows[rowandbumnindex[0]].Cells[rowandbumnindex[1]].Value = this.cmb_height.Text;
                this.Controls.Remove(this.cmb_height);
                Font font = this.cmb_height.Font;
                this.cmb_height.Dispose();
                font.Dispose();
                // Clearing the field lets AddComBobox create a new box next time.
                this.cmb_height = null;
            }
        }

        private DataGridViewColumn AddColumn(int columnindex, string handle, string headertext)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            // A GUID is used when no handle is given, so column names stay unique in the
            // collection.
            column.Name = string.IsNullOrEmpty(handle) ? Guid.NewGuid().ToString() : handle;
            // Default headings come from the shared index counter, which is bumped on each use,
            // giving column0, column1 and so on.
            column.HeaderText = string.IsNullOrEmpty(headertext) ? "column" + index++ : headertext;
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            // With no columns yet, the column is only built and returned, and the caller must add
            // it. Otherwise it is inserted at columnindex, which must lie between 0 and
            // ColumnCount.
            if (dataGridView1.ColumnCount == 0)
            {
                return column;
            }
            else
            {
                dataGridView1.Columns.Insert(columnindex, column);
                dataGridView1.Columns[column.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
                return column;
            }
        }

        /// <summary>
        /// 编辑框发生变更时，光标离开时，根据设置选中的单位格的列来添加ComboBox
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        private void AddComBobox(int rowIndex, int columnIndex, string name)
        {
            if (cmb == null)
            {
                cmb = new ComboBox();
                cmb.Name = "cmb";
                // The column index is read back by RemoveComBoBox and by the Escape key handler.
                cmb.Tag = columnIndex;//用于判断列名
                cmb.Items.AddRange("设备名称,型号规格,距地高度,地下二层,地下一层,一层,二层,三层,2~18层,2~32层,十八层".Split(','));
                cmb.Size = new Size(dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Width, dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Height);
                cmb.Location = new Point(dataGridView1.Location.X + dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).X,
                  dataGridView1.Location.Y + dataGridView1.GetCellDisplayRectangle(columnIndex, rowIndex, false).Y
                  );
                // Text is set directly, so a heading not in the list still shows as it is.
                cmb.Text = name;
                cmb.KeyDown += new KeyEventHandler(cmb_KeyDown);
                cmb.LostFocus += new EventHandler(cmb_LostFocus);
                this.Controls.Add(cmb);
                cmb.BringToFront();
                cmb.Focus();
            }
        }

        private void RemoveComBoBox(bool flag = true)
        {
            if (cmb != null)
            {
                var columnIndex = (int)cmb.Tag;
                if (flag)
                {
                    // Full-width brackets and parentheses are turned into ASCII ones before the
                    // heading is stored; for example 一层（照明） becomes 一层(照明).
                    dataGridView1.Columns[columnIndex].HeaderText = cmb.Text.Replace("【", "[").Replace("】", "]").Replace("（", "(").Replace("）", ")");
                }
                // Under Mono a removed box keeps the focus, its keys and a later focus loss, which
                // removed the next header's box: the handlers go, and the keyboard goes back to the grid.
                cmb.LostFocus -= cmb_LostFocus;
                cmb.KeyDown -= cmb_KeyDown;
                if (cmb.Focused) dataGridView1.Focus();
                this.Controls.Remove(cmb);
                cmb.Dispose();
                // Nulling cmb lets the next header click build a new box, and it makes a repeated
                // call do nothing.
                cmb = null;
            }
        }

        #region 清空表格的行
        private void ClearTextOfSelectCell()
        {
            if (dataGridView1.SelectedCells.Count == 0) return;
            // Collects each row once in which a selected cell lies in a column named 图例 or 设备名称.
            // Only these rows are checked for data before clearing.
            List<int> rowIndexList = new List<int>();
            foreach (DataGridViewCell item in dataGridView1.SelectedCells)
            {
                string[] names = new string[] { "图例", "设备名称" };
                foreach (var name in names)
                {
                    if (dataGridView1.Columns[item.ColumnIndex].Name == name)
                    {
                        if (!rowIndexList.Contains(item.RowIndex))
                            rowIndexList.Add(item.RowIndex);
                    }
                }
            }
            List<string> hasData = new List<string>();
            foreach (var rowIndex in rowIndexList)
            {
                string equiptName = string.Empty;
                // Scans the row's other columns and stops at the first non-empty value. A row with
                // content is reported by its 图例 value, or by 设备名称 if 图例 is blank.
                for (int i = 0; i < dataGridView1.ColumnCount; i++)
                {
                    //设备不判断
                    if (dataGridView1.Columns[i].Name == "图例" || dataGridView1.Columns[i].Name == "设备名称") continue;
                    if (dataGridView1.Rows[rowIndex].Cells[i].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[rowIndex].Cells[i].Value.ToString()))
                    {
                        continue;
                    }
                    else
                    {
                        string[] names = new string[] { "图例", "设备名称" };
                        foreach (var name in names)
                        {
                            // Columns.Contains guards the name indexer, which needs the column to
                            // exist.
                            if (dataGridView1.Columns.Contains(name))
                            {
                                if (dataGridView1.Rows[rowIndex].Cells[name].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[rowIndex].Cells[name].Value.ToString()))
                                {
                                    continue;
                                }
                                else
                                {
                                    equiptName = dataGridView1.Rows[rowIndex].Cells[name].Value.ToString();
                                    break;
                                }
                            }
                        }
                        break;
                    }

                }
                // A row with data but blank name cells adds nothing, so it does not trigger the
                // prompt. For example, a row with 设备名称 "筒灯" and 4 in 一层 is listed as 筒灯.
                if (!string.IsNullOrEmpty(equiptName))
                    hasData.Add(equiptName);
            }
            if (hasData.Count > 0)
            {
                DialogResult result = NoticeBox.ShowBox("以下名称有数据，是否继续删除？", string.Join(",\n", hasData), MessageBoxButtons.YesNo, null);
                // Answering No leaves every selected cell untouched.
                if (result == DialogResult.No) return;
            }

            if (dataGridView1.SelectedCells.Count > 0)
            {

                foreach (DataGridViewCell item in dataGridView1.SelectedCells)
                {
                    // All selected cells are cleared, not only the name cells; DBNull is stored
                    // and the Tag is reset along with the value.
                    item.Value = System.DBNull.Value;
                    item.Tag = null;
                }
            }
        }
        #endregion
        private void GetTableMethod(object obj)
        {
            DataTable table = obj as DataTable;
            // Only a non-empty DataTable replaces the grid; a null or empty one leaves the current
            // columns and rows in place.
            if (table != null)
            {
                int count = table.Rows.Count;
                if (count > 0)
                {
                    // Columns are cleared before rows, since clearing the columns also removes the
                    // rows that use them.
                    if (dataGridView1.ColumnCount > 0) dataGridView1.Columns.Clear();//必须清空行和列
                    if (dataGridView1.RowCount > 0) dataGridView1.Rows.Clear();
                    foreach (DataColumn c in table.Columns)
                    {
                        DataGridViewTextBoxColumn tb = new DataGridViewTextBoxColumn();
                        tb.Name = Guid.NewGuid().ToString();
                        // The header shows the DataColumn name, while the grid column gets a fresh
                        // GUID as its name.
                        tb.HeaderText = c.ColumnName;
                        int index = dataGridView1.Columns.Add(tb);
                    }
                    foreach (DataRow dr in table.Rows)
                    {
                        dataGridView1.Rows.Add();
                        for (int i = 0; i < table.Columns.Count; i++)
                            dataGridView1.Rows[dataGridView1.RowCount - 1].Cells[i].Value = dr[i];
                    }
                }
            }
            // The change flag and the red button are set even when nothing was loaded.
            isChange = true;
            btn_update.BackColor = Color.Red;
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                // Sorting is turned off for every column so that row order, which merging depends
                // on, stays as loaded.
                dataGridView1.Columns[item.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

        }


        private void 追加读取ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string msg = "该功能尚未实现！";
            // Only shows the notice and returns; the grid is not changed.
            DialogResult result = NoticeBox.ShowBox(msg);
            return;
        }

        private void 合并行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<int> selectedrow = new List<int>();
            foreach (DataGridViewCell item in dataGridView1.SelectedCells)
            {
                if (!selectedrow.Contains(item.RowIndex))
                    selectedrow.Add(item.RowIndex);
            }
            // The rows are sorted so that selectedrow[0] is the topmost row, which keeps the
            // merged result.
            if (selectedrow.Count == 0) return;
            selectedrow = selectedrow.OrderBy(c => c).ToList();//要排序一下按行升序
            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                string rowtext = "";
                foreach (int row in selectedrow)
                {
                    // Non-blank values are joined with two leading spaces each. For example, rows
                    // holding "筒灯" and "吸顶灯" give "  筒灯  吸顶灯", and Trim(' ') below removes the
                    // leading spaces.
                    rowtext += dataGridView1.Rows[row].Cells[col.Index].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[row].Cells[col.Index].Value.ToString().Trim()) ? "" : "  " + dataGridView1.Rows[row].Cells[col.Index].Value.ToString();
                }
                dataGridView1.Rows[selectedrow[0]].Cells[col.Index].Value = rowtext.Trim(' ');
            }

            // Rows are removed from the highest index down, so each removal leaves the indexes
            // still to be removed unchanged. The loop stops before index 0 to keep the merged row.
            for (int i = selectedrow.Count - 1; i > 0; i--)
            {
                dataGridView1.Rows.RemoveAt(selectedrow[i]);
            }
            dataGridView1.ClearSelection();
            // After the merge, the single merged row is left selected.
            dataGridView1.Rows[selectedrow[0]].Selected = true;
            isChange = true;
            btn_update.BackColor = Color.Red;
        }
    }

}
