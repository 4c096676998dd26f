/*
 * Shows two grids side by side and lets the user move text between them and the project database.
 * The left grid, dgv_wind, holds rows whose "新规格" column is a new specification and whose
 * "modellist" column carries the Model entries behind it. The right grid, dgv_CAD, is filled
 * through the "ReadCADTable" command and reshaped with context-menu commands that add, delete and
 * merge rows and columns. Text dropped on either grid is appended to the target cell, and every
 * drop sets isSave. On closing without OK, the user is prompted; on an OK answer each Model's new
 * specification is written through UpdateWaterSpecifications, and action is then invoked if a drop
 * set isSave.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace ALRELIN._0._1
{
    public partial class Frm_ReadEquipment : Form, IMessageFilter
    {
        /// <summary>
        /// Registers an OLE message filter for the calling thread and returns the previously
        /// registered filter in the out parameter; HandleInComingCall and RetryRejectedCall below
        /// are the callbacks such a filter answers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter([System.Runtime.InteropServices.In] IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);
        /// <summary>
        /// Callback supplied by the caller; FormClosing invokes it after writing the
        /// specifications, but only when isSave is true, and throws if it is still null at that
        /// point.
        /// </summary>
        public System.Action action;
        string systemID;
        /// <summary>
        /// Loaded once in the constructor from systemID and handed to BasicCADFunc on every click
        /// in dgv_CAD.
        /// </summary>
        SystemModel systemmodel;
        List<Model> datalist;
        /// <summary>
        /// Set to true by a successful drop on either grid and never reset here, so one drop is
        /// enough to make the closing save invoke action.
        /// </summary>
        bool isSave;
        bool iscontrol;
        private delegate void GetTableDelegate(object obj);

        /// <summary>
        /// Chains to the parameterless constructor first, then stores the system ID used by every
        /// UpdateWaterSpecifications call and loads the matching system model.
        /// </summary>
        public Frm_ReadEquipment(string systemID) : this()
        {
            this.systemID = systemID;
            this.systemmodel = BllInstance.Systembll.GetModel(systemID);
        }

        private Frm_ReadEquipment()
        {
            InitializeComponent();
            CoRegisterMessageFilter(this, out IMessageFilter mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
            this.Load += Frm_ReadEquipment_Load;
        }

        /// <summary>
        /// Lists the fans of the system (rows whose material is of type 风机), one grid row per
        /// project, material and specification, with the specification as 新规格 and the rows
        /// behind it in modellist.
        /// </summary>
        private void Frm_ReadEquipment_Load(object sender, EventArgs e)
        {
            var fans = BllInstance.Waterbll.GetSetBySystemID(systemID).Where(predicate => predicate.TextureType == "风机");
            datalist = fans.Select(predicate => new Model(predicate.ID, predicate.ProjectName, predicate.TextureID, predicate.TextureName, predicate.SpecificationsID, predicate.SpecificationsName, predicate.calc)).ToList();
            var dt = new DataTable();
            foreach (var column in "项目,材质,规格,新规格".Split(',')) dt.Columns.Add(column);
            dt.Columns.Add("modellist", typeof(object));
            foreach (var group in datalist.GroupBy(predicate => new { predicate.projectName, predicate.textureName, predicate.oldspecificationsname }))
                dt.Rows.Add(group.Key.projectName, group.Key.textureName, group.Key.oldspecificationsname, group.Key.oldspecificationsname, group.ToList());
            dgv_wind.DataSource = dt;
            dgv_wind.Columns["modellist"].Visible = false;
        }

        /// <summary>
        /// Writes the new specification of every row behind the grid and tells the window when
        /// something was changed.
        /// </summary>
        private void Save()
        {
            DataTable dt = dgv_wind.DataSource as DataTable;
            if (dt == null) return;
            foreach (DataRow item in dt.Rows)
                foreach (Model data in item["modellist"] as List<Model>)
                    BllInstance.Waterbll.UpdateWaterSpecifications(systemID, data.projectName, data.textureID, data.specificationsID, data.newspecificationsname, "读取的设备");
            if (isSave && action != null) action();
        }

        /// <summary>
        /// Shows the table read from the drawing (called back from the CAD side, so it may come
        /// on another thread).
        /// </summary>
        private void GetTable(object obj)
        {
            if (InvokeRequired) { Invoke(new GetTableDelegate(GetTable), obj); return; }
            Show();
            var dt = obj as DataTable;
            if (dt != null) dgv_CAD.DataSource = dt;
        }

        /// <summary>
        /// Only 新规格 can be edited.
        /// </summary>
        private void dgv_wind_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (dgv_wind.Columns[e.ColumnIndex].Name != "新规格") e.Cancel = true;
        }

        /// <summary>
        /// An edited 新规格 goes to every record behind the row, as a drop does.
        /// </summary>
        private void dgv_wind_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataRow dr = (dgv_wind.DataSource as DataTable).Rows[e.RowIndex];
            foreach (var item in dr["modellist"] as List<Model>) item.newspecificationsname = dr["新规格"].ToString();
            isSave = true;
        }

        /// <summary>
        /// A double click on 新规格 opens the large editor over the cell.
        /// </summary>
        private void dgv_wind_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || dgv_wind.Columns[e.ColumnIndex].Name != "新规格") return;
            AddTextBox(dgv_wind, e.ColumnIndex, e.RowIndex, false);
        }

        /// <summary>
        /// The cell editor takes F4 (append text read from the drawing).
        /// </summary>
        private void dgv_wind_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyDown -= datagridviewtextboxeditingcontrol_KeyDown;
            e.Control.KeyDown += datagridviewtextboxeditingcontrol_KeyDown;
        }

        /// <summary>
        /// The large editor writes its text back into its cell when it loses the focus, then goes.
        /// </summary>
        private void textBox_LostFocus(object sender, EventArgs e)
        {
            var txt = sender as TextBox;
            var tag = txt.Tag as object[];
            if (tag == null) return;
            var dgv = tag[0] as DataGridView;
            int columnindex = (int)tag[1], rowindex = (int)tag[2];
            if (!txt.ReadOnly)
            {
                dgv.Rows[rowindex].Cells[columnindex].Value = txt.Text;
                if (dgv == dgv_wind) dgv_wind_CellEndEdit(dgv, new DataGridViewCellEventArgs(columnindex, rowindex));
            }
            txt.Tag = null;
            this.Controls.Remove(txt);
            txt.Dispose();
        }

        /// <summary>
        /// Escape drops the large editor without writing; Ctrl+Enter writes and closes it.
        /// </summary>
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            var txt = sender as TextBox;
            if (e.KeyCode == Keys.Escape) { txt.ReadOnly = true; dgv_wind.Focus(); }
            else if (e.KeyCode == Keys.Enter && e.Control) { e.SuppressKeyPress = true; dgv_wind.Focus(); }
        }

        /// <summary>
        /// Deletes the columns of the selected cells of the table read from the drawing.
        /// </summary>
        private void 删除选中列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dt = dgv_CAD.DataSource as DataTable;
            if (dt == null) return;
            var names = dgv_CAD.SelectedCells.Cast<DataGridViewCell>().Select(cell => dgv_CAD.Columns[cell.ColumnIndex].DataPropertyName).Distinct().ToList();
            foreach (var name in names) if (dt.Columns.Contains(name)) dt.Columns.Remove(name);
        }

        /// <summary>
        /// Joins the selected cells of each row, left to right with spaces, into the leftmost of
        /// them and empties the others.
        /// </summary>
        private void 合并选中单元格ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var row in dgv_CAD.SelectedCells.Cast<DataGridViewCell>().GroupBy(cell => cell.RowIndex))
            {
                var cells = row.OrderBy(cell => cell.ColumnIndex).ToList();
                var texts = cells.Where(cell => cell.Value != null && cell.Value != DBNull.Value && cell.Value.ToString().Length > 0).Select(cell => cell.Value.ToString()).ToList();
                foreach (var cell in cells.Skip(1)) cell.Value = DBNull.Value;
                cells[0].Value = string.Join(" ", texts);
            }
        }

        /// <summary>
        /// Sorts the table read from the drawing by the column of the selected cell.
        /// </summary>
        private void 排序ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_CAD.DataSource == null || dgv_CAD.SelectedCells.Count == 0) return;
            dgv_CAD.Sort(dgv_CAD.Columns[dgv_CAD.SelectedCells[0].ColumnIndex], System.ComponentModel.ListSortDirection.Ascending);
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        /// <summary>
        /// The prompt appears only when dgv_wind is bound to a DataTable with at least one row and
        /// DialogResult is not OK; bt_OK sets OK before closing, so closing through it never
        /// prompts.
        /// </summary>
        private void Frm_ReadEquipment_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dgv_wind.DataSource != null)
            {
                DataTable dt = dgv_wind.DataSource as DataTable;
                if (dt != null && dt.Rows.Count > 0 && this.DialogResult != DialogResult.OK)
                {
                    DialogResult dialogResult = NoticeBox.ShowBox("关闭提示", "是否保存数据？", MessageBoxButtons.YesNoCancel);
                    if (dialogResult == DialogResult.Yes)
                    {
                        foreach (DataRow item in dt.Rows)
                        {
                            // Each row carries its Model objects in the hidden "modellist" column,
                            // so one grid row can update several database records.
                            List<Model> modellist = item["modellist"] as List<Model>;
                            foreach (Model data in modellist)
                            {
                                // Every Model is saved with its current newspecificationsname,
                                // whether or not a drop changed it, so unchanged rows write back
                                // their original name.
                                BllInstance.Waterbll.UpdateWaterSpecifications(systemID, data.projectName, data.textureID, data.specificationsID, data.newspecificationsname, "读取的设备");
                            }
                        }
                        // The action callback runs only after a drop has marked the data as
                        // changed; the database updates above run regardless.
                        if (isSave)
                        {
                            if (action == null) { throw new Exception("当前Action为空。"); }
                            action();
                        }
                    }
                    else
                    {
                        // Cancel sets e.Cancel and keeps the form open; any other answer lets it
                        // close without writing anything.
                        if (dialogResult == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        private void dgv_wind_DragEnter(object sender, DragEventArgs e)
        {
            // Any drag over the grid is accepted as a copy; the dropped payload is only checked in
            // DragDrop.
            e.Effect = DragDropEffects.Copy;
        }

        private void dgv_wind_DragDrop(object sender, DragEventArgs e)
        {
            // The drop point comes in screen coordinates, and the form's location is subtracted
            // before hit-testing the grid.
            DataGridView.HitTestInfo downhitestinfo = dgv_wind.HitTest(e.X - this.Location.X, e.Y - this.Location.Y);
            if (downhitestinfo.RowIndex != -1)
            {
                DataTable dt = dgv_wind.DataSource as DataTable;
                // The hit-tested row index is reduced by one to pick the DataTable row whose
                // specification is extended.
                DataRow dr = dt.Rows[downhitestinfo.RowIndex - 1];
                string newspecificationsname = dr["新规格"].ToString();
                object data = e.Data.GetData(typeof(string));
                // Dropped text is appended directly with no separator, unlike dgv_CAD which
                // inserts a space; a null payload appends nothing.
                newspecificationsname += data;
                dr["新规格"] = newspecificationsname;
                List<Model> modellist = dr["modellist"] as List<Model>;
                // Every Model in the row receives the same extended name, so all records behind
                // the row are saved with one identical specification. Example: "DN50" plus a
                // dropped "-A" gives "DN50-A" for each of them.
                foreach (var item in modellist)
                {
                    item.newspecificationsname = newspecificationsname;
                }
                dr["modellist"] = modellist;
                isSave = true;
            }
        }

        /// <summary>
        /// Pressing F4 in a cell editor hides the form, asks DBFunction.func_GetText for a list of
        /// strings and appends them, joined with no separator, to the editor text.
        /// </summary>
        private void datagridviewtextboxeditingcontrol_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F4:
                    try
                    {
                        // The form stays hidden while func_GetText runs; the finally block shows
                        // it again whether the lookup succeeds, returns null or throws.
                        this.Hide();
                        List<string> list = null;
                        DBFunction.func_GetText(this, EnumCollection.DBSortMode.newSymbol, out list);
                        if (list != null)
                        {
                            var txt = sender as DataGridViewTextBoxEditingControl;
                            string str = txt.Text;
                            int selectionStart = txt.SelectionStart;
                            int selectionLength = txt.SelectionLength;
                            // The joined list always goes at the end of the text, wherever the
                            // caret or selection was.
                            txt.Text = txt.Text + string.Join("",list);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are only logged as warnings and not rethrown, so the form
                        // still returns to view.
                        StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                    }
                    finally
                    {
                        dgv_wind.EditingControlShowing -= dgv_wind_EditingControlShowing;
                        dgv_wind.EditingControlShowing += dgv_wind_EditingControlShowing;
                        Show();
                        // Brings the form's window to the foreground after it has been hidden,
                        // then BringToFront raises it in the z-order.
                        SetForegroundWindow(this.Handle);
                        BringToFront();
                    }
                    break;
                default:
                    break;
            }
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        private void dgv_CAD_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void dgv_CAD_DragDrop(object sender, DragEventArgs e)
        {
            // dgv_CAD sits in the right-hand panel, so the width of the left panel is subtracted
            // along with the form location before hit-testing.
            DataGridView.HitTestInfo downhitestinfo = dgv_CAD.HitTest(e.X - this.Location.X - this.splitContainer1.Panel1.Width, e.Y - this.Location.Y);
            if (downhitestinfo.RowIndex != -1)
            {
                DataTable dt = dgv_CAD.DataSource as DataTable;
                object data = e.Data.GetData(typeof(string));
                if (data != null)
                {
                    if (dt != null)
                    {
                        // The target cell is addressed by the hit-tested column and by the row
                        // index reduced by one.
                        var temp = dt.Rows[downhitestinfo.RowIndex - 1][downhitestinfo.ColumnIndex];
                        if (dt.Rows[downhitestinfo.RowIndex - 1][downhitestinfo.ColumnIndex] != data)
                        {
                            // A null cell takes the dropped text as it is; otherwise the text is
                            // appended after a space. Example: a cell holding "Pump" plus a
                            // dropped "P-101" becomes "Pump P-101".
                            if (temp == null)
                            {
                                var list = dt.Rows[downhitestinfo.RowIndex - 1];
                                list[downhitestinfo.ColumnIndex] = data;
                            }
                            else
                            {
                                var list = dt.Rows[downhitestinfo.RowIndex - 1];
                                list[downhitestinfo.ColumnIndex] = temp + " " + data;
                            }
                            isSave = true;
                        }
                    }
                }
            }
        }

        private void dgv_CAD_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// DialogResult is set before Save and Close so that FormClosing sees OK and skips the save
        /// prompt.
        /// </summary>
        private void bt_OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Save();
            this.Close();
        }

        private void bt_Canel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The bottom-panel buttons call PerformClick on the matching context-menu items, so each
        /// action has a single handler for both entry points.
        /// </summary>
        private void bt_Read_Click(object sender, EventArgs e)
        {
            this.读取设备ToolStripMenuItem.PerformClick();
        }

        private void bt_Join_Click(object sender, EventArgs e)
        {
            this.合并所有列ToolStripMenuItem.PerformClick();
        }

        private void bt_Order_Click(object sender, EventArgs e)
        {
            this.排序ToolStripMenuItem.PerformClick();
        }

        private void 读取设备ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // GetTable is wrapped as the callback that func_SendCommand receives together with the
            // "ReadCADTable" command.
            System.Action<object> usersend = new System.Action<object>(GetTable);
            DBFunction.func_SendCommand(usersend, "ReadCADTable", this, true, true, true, null);
        }

        /// <summary>
        /// A column-name counter shared by append row, insert column and append column; it only
        /// grows, so header names stay unique. Example: appending a row to an empty grid creates
        /// "Column0", and a following append column adds "Column1".
        /// </summary>
        int columnindex = 0;
        private void 追加行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dt = dgv_CAD.DataSource as DataTable;
            // With no bound table, a one-column table with a single empty row is created and
            // bound; later calls add one empty row to the bound table.
            if (dt == null)
            {
                dt = new DataTable();
                DataColumnCollection collection = dt.Columns;
                collection.Add("Column" + columnindex++);
                dt.Rows.Add();
                dgv_CAD.DataSource = dt;
                return;
            }
            dt.Rows.Add();
        }

        private void 删除选中行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dt = dgv_CAD.DataSource as DataTable;
            if (dt == null)
            {
                return;
            }
            DataGridViewSelectedCellCollection tempcells = dgv_CAD.SelectedCells;
            if (dt != null && tempcells != null && tempcells.Count > 0)
            {
                // Distinct row indices are collected first, because a selection holding several
                // cells of one row would otherwise delete that row more than once.
                List<int> RowIndexlist = new List<int>();
                foreach (DataGridViewCell var in tempcells)
                {
                    if (!RowIndexlist.Contains(var.RowIndex))
                        RowIndexlist.Add(var.RowIndex);
                }
                // Rows are removed from the highest index down so earlier removals do not shift
                // the rows still waiting. Example: for rows 1 and 3, row 3 goes first and row 1
                // keeps its index.
                foreach (var item in RowIndexlist.OrderByDescending(predicate => predicate))
                {
                    // An index equal to the row count belongs to the grid's placeholder row for
                    // new entries, which has no DataRow, so it is skipped.
                    if (item < dt.Rows.Count)
                        dt.Rows.RemoveAt(item);
                }
            }
        }

        private void 插入列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedCellCollection tempcells = dgv_CAD.SelectedCells;
            bool TempBool = tempcells != null && tempcells.Count > 0 && dgv_CAD.ColumnCount != 0;
            if (!TempBool) return;
            // Starts at the last column and drops to the leftmost selected column; the new column
            // goes there and pushes the selection right. Example: cells in columns 2 and 4 put the
            // new column at index 2.
            int minindex = dgv_CAD.ColumnCount - 1;
            foreach (DataGridViewCell temp in tempcells)
            {
                if (minindex > temp.ColumnIndex)
                {
                    minindex = temp.ColumnIndex;
                }
            }
            // A new GUID serves as the column name so it cannot clash with an existing column,
            // while the visible header uses the counter; the column is added to the grid only, not
            // to the DataTable.
            var collist = new DataGridViewTextBoxColumn { Name = Guid.NewGuid().ToString(), HeaderText = "Column" + columnindex++ };
            collist.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            collist.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgv_CAD.Columns.Insert(minindex, collist);
        }

        private void 追加列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The counter's current value names the header and is then incremented, the same
            // post-increment used by the other column handlers.
            var tempidex = columnindex;
            columnindex = tempidex + 1;
            dgv_CAD.Columns.Add(Guid.NewGuid().ToString(), "Column" + tempidex);
        }

        private void 合并所有列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_CAD == null || dgv_CAD.DataSource == null) return;
            DataTable dt = new DataTable();
            dt.Columns.Add("合并列");
            // Walks grid rows rather than table rows, so the unbound columns added by the insert
            // and append handlers are included in the merge.
            foreach (DataGridViewRow row in dgv_CAD.Rows)
            {
                List<string> templist = new List<string>();
                var dgvcells = row.Cells;
                foreach (DataGridViewColumn var in dgv_CAD.Columns)
                {
                    var temp = dgvcells[var.Index].Value;
                    // Null cells are skipped, so they leave no extra spaces; a row whose every
                    // cell is null adds no row. Example: "A", null, "B" becomes "A B".
                    if (temp == null)
                    {
                        continue;
                    }
                    templist.Add(temp.ToString());
                }
                var newrow = dt.NewRow();
                newrow["合并列"] = string.Join(" ", templist);
                if (templist.Count != 0)
                    dt.Rows.Add(newrow);
            }
            // Existing columns, including unbound ones, and rows are cleared before the single
            // "合并列" table is bound, so only the merged column remains.
            if (dgv_CAD.ColumnCount > 0)
                dgv_CAD.Columns.Clear();
            if (dgv_CAD.RowCount > 0)
                dgv_CAD.Rows.Clear();
            dgv_CAD.DataSource = dt;
        }

        /// <summary>
        /// 设置新的序号
        /// </summary>
        private void SetDataGridViewRowXh(DataGridViewRowPostPaintEventArgs e, DataGridView dataGridView)
        {
            // Draws the 1-based row number in the row header, offset by 3 and 4 pixels from the
            // row's top-left corner, using the header text colour; the brush is disposed right
            // after. Example: row index 0 shows "1".
            using (var b = new System.Drawing.SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor))
            {
                e.Graphics.DrawString((e.RowIndex + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dataGridView.Font), b, e.RowBounds.Location.X + 3, e.RowBounds.Location.Y + 4);
            }
        }

        /// <summary>
        /// Holds a pair of points as double arrays; the start point can only be set, while the end
        /// point can be read and set.
        /// </summary>
        private class TempLine
        {
            private double[] startpoint;
            public double[] startPoint
            {
                set { startpoint = value; }
            }
            private double[] endpoint;
            public double[] endPoint
            {
                get { return endpoint; }
                set { endpoint = value; }
            }
            public TempLine(double[] start, double[] end)
            {
                startPoint = start;
                endPoint = end;
            }
        }

        /// <summary>
        /// Places a floating multiline text box over a grid cell, sized at three cell widths by
        /// seven row heights and filled with the cell's current value; nothing happens when either
        /// index is -1.
        /// </summary>
        private void AddTextBox(DataGridView dgv, int columnindex, int rowindex, bool isreadonly)
        {
            if (columnindex != -1 && rowindex != -1)
            {
                int x = 0;
                int y = 0;
                Control ctrl = dgv.Parent;
                // Sums the Location of every parent up the chain; the chain ends at the form,
                // whose own Location is removed again just below, leaving coordinates relative to
                // the form.
                while (true)
                {
                    if (ctrl != null)
                    {
                        x += ctrl.Location.X;
                        y += ctrl.Location.Y;
                        ctrl = ctrl.Parent;
                        continue;
                    }
                    break;
                }
                x = x + dgv.GetCellDisplayRectangle(columnindex, rowindex, false).X;
                y = y + dgv.GetCellDisplayRectangle(columnindex, rowindex, false).Y;
                x = x - this.Location.X;
                y = y - this.Location.Y;
                TextBox txt = new TextBox();
                txt.ReadOnly = isreadonly;
                txt.Multiline = true;
                txt.Font = new System.Drawing.Font("宋体", 12.5F);
                txt.BorderStyle = BorderStyle.FixedSingle;
                txt.ScrollBars = ScrollBars.Vertical;
                txt.Size = new System.Drawing.Size(dgv.GetCellDisplayRectangle(columnindex, rowindex, false).Width * 3, dgv.Rows[rowindex].Height * 7);
                // The box is moved left by a quarter of its width and then clamped to the form's
                // edges. Example: a 100-pixel cell gives a 300-pixel-wide box moved 75 pixels
                // left.
                x = x - txt.Size.Width / 4;
                if (x < 0) x = 0;
                if (y < 0) y = 0;
                if (x + txt.Width > this.Width) x = this.Width - txt.Width;
                if (y + txt.Height > this.Height) y = this.Height - txt.Height;
                txt.Location = new System.Drawing.Point(x, y);
                if (dgv.Rows[rowindex].Cells[columnindex].Value != null)
                {
                    txt.Text = dgv.Rows[rowindex].Cells[columnindex].Value.ToString();
                }
                txt.LostFocus += textBox_LostFocus;
                txt.KeyDown += textBox_KeyDown;
                this.Controls.Add(txt);
                txt.BringToFront();
                // The grid and cell indices are stored in Tag so the LostFocus and KeyDown
                // handlers can find the cell the box belongs to.
                txt.Tag = new object[3] { dgv, columnindex, rowindex };
                txt.SelectionStart = txt.Text.Length;
                bool add = txt.Focus();
            }
            return;
        }

        /// <summary>
        /// Returning 0 tells COM that the incoming call is handled.
        /// </summary>
        public int HandleInComingCall(int dwCallType, System.IntPtr hTaskCaller, int dwTickCount, System.IntPtr lpInterfaceInfo)
        {
            int num = 0;

            return num;
        }

        /// <summary>
        /// Under the message-filter contract, a return of 100 or more asks COM to retry the
        /// rejected call after that many milliseconds, here about one second.
        /// </summary>
        public int RetryRejectedCall(System.IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            int num = 1000;
            int num2 = num;

            return num2;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.HWnd == this.dgv_CAD.Handle)
            {
                // Only a Ctrl key press on its own, aimed at dgv_CAD, writes the message id to the
                // console; every key is still passed to the base class.
                if ((keyData == Keys.Control))
                {
                    Console.WriteLine(msg.Msg);
                }
            }
            bool result = base.ProcessCmdKey(ref msg, keyData);
            return result;
        }

        /// <summary>
        /// Each click hands the current system model and dgv_CAD to BasicCADFunc again.
        /// </summary>
        private void dgv_CAD_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            BasicCADFunc.SetData("SystemModel", systemmodel);
            BasicCADFunc.SetControl(dgv_CAD);
        }

        /// <summary>
        /// Each activation registers this form with BasicCADFunc.
        /// </summary>
        private void Frm_ReadEquipment_Activated(object sender, EventArgs e)
        {
            BasicCADFunc.SetForm(this);
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a split container with dgv_wind on the left and dgv_CAD on the right, a bottom
        /// panel with the read, merge and order buttons on the left and OK and cancel on the right,
        /// and the context menu attached to dgv_CAD, then wires every event handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_ReadEquipment));
            this.bt_Canel = new System.Windows.Forms.Button();
            this.bt_OK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.bt_Order = new System.Windows.Forms.Button();
            this.bt_Join = new System.Windows.Forms.Button();
            this.bt_Read = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.读取设备ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.插入行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.追加行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除选中行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.插入列ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.追加列ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除列ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.合并选中单元格ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.合并所有列ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.排序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgv_wind = new System.Windows.Forms.DataGridView();
            this.dgv_CAD = new System.Windows.Forms.DataGridView();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_wind)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_CAD)).BeginInit();
            this.SuspendLayout();
            // 
            // bt_Canel
            // 
            this.bt_Canel.Location = new System.Drawing.Point(190, 6);
            this.bt_Canel.Margin = new System.Windows.Forms.Padding(2);
            this.bt_Canel.Name = "bt_Canel";
            this.bt_Canel.Size = new System.Drawing.Size(72, 24);
            this.bt_Canel.TabIndex = 5;
            this.bt_Canel.Text = "取消";
            this.bt_Canel.UseVisualStyleBackColor = true;
            this.bt_Canel.Click += new System.EventHandler(this.bt_Canel_Click);
            // 
            // bt_OK
            // 
            this.bt_OK.Location = new System.Drawing.Point(40, 8);
            this.bt_OK.Margin = new System.Windows.Forms.Padding(2);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Size = new System.Drawing.Size(72, 24);
            this.bt_OK.TabIndex = 4;
            this.bt_OK.Text = "确定";
            this.bt_OK.UseVisualStyleBackColor = true;
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 454);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(898, 40);
            this.panel2.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.bt_Order);
            this.panel3.Controls.Add(this.bt_Join);
            this.panel3.Controls.Add(this.bt_Read);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(587, 40);
            this.panel3.TabIndex = 7;
            // 
            // bt_Order
            // 
            this.bt_Order.Location = new System.Drawing.Point(215, 14);
            this.bt_Order.Margin = new System.Windows.Forms.Padding(2);
            this.bt_Order.Name = "bt_Order";
            this.bt_Order.Size = new System.Drawing.Size(56, 18);
            this.bt_Order.TabIndex = 2;
            this.bt_Order.Text = "排序";
            this.bt_Order.UseVisualStyleBackColor = true;
            this.bt_Order.Click += new System.EventHandler(this.bt_Order_Click);
            // 
            // bt_Join
            // 
            this.bt_Join.Location = new System.Drawing.Point(113, 14);
            this.bt_Join.Margin = new System.Windows.Forms.Padding(2);
            this.bt_Join.Name = "bt_Join";
            this.bt_Join.Size = new System.Drawing.Size(81, 18);
            this.bt_Join.TabIndex = 1;
            this.bt_Join.Text = "合并所有列";
            this.bt_Join.UseVisualStyleBackColor = true;
            this.bt_Join.Click += new System.EventHandler(this.bt_Join_Click);
            // 
            // bt_Read
            // 
            this.bt_Read.Location = new System.Drawing.Point(21, 14);
            this.bt_Read.Margin = new System.Windows.Forms.Padding(2);
            this.bt_Read.Name = "bt_Read";
            this.bt_Read.Size = new System.Drawing.Size(65, 18);
            this.bt_Read.TabIndex = 0;
            this.bt_Read.Text = "读取设备";
            this.bt_Read.UseVisualStyleBackColor = true;
            this.bt_Read.Click += new System.EventHandler(this.bt_Read_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bt_OK);
            this.panel1.Controls.Add(this.bt_Canel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(587, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(311, 40);
            this.panel1.TabIndex = 6;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.读取设备ToolStripMenuItem,
            this.toolStripMenuItem1,
            this.插入行ToolStripMenuItem,
            this.追加行ToolStripMenuItem,
            this.删除选中行ToolStripMenuItem,
            this.toolStripMenuItem2,
            this.插入列ToolStripMenuItem,
            this.追加列ToolStripMenuItem,
            this.删除列ToolStripMenuItem,
            this.toolStripMenuItem3,
            this.合并选中单元格ToolStripMenuItem,
            this.合并所有列ToolStripMenuItem,
            this.排序ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(161, 242);
            // 
            // 读取设备ToolStripMenuItem
            // 
            this.读取设备ToolStripMenuItem.Name = "读取设备ToolStripMenuItem";
            this.读取设备ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.读取设备ToolStripMenuItem.Text = "读取设备";
            this.读取设备ToolStripMenuItem.Click += new System.EventHandler(this.读取设备ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(157, 6);
            // 
            // 插入行ToolStripMenuItem
            // 
            this.插入行ToolStripMenuItem.Name = "插入行ToolStripMenuItem";
            this.插入行ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.插入行ToolStripMenuItem.Text = "插入行";
            this.插入行ToolStripMenuItem.Click += new System.EventHandler(this.插入一行ToolStripMenuItem_Click);
            // 
            // 追加行ToolStripMenuItem
            // 
            this.追加行ToolStripMenuItem.Name = "追加行ToolStripMenuItem";
            this.追加行ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.追加行ToolStripMenuItem.Text = "追加行";
            this.追加行ToolStripMenuItem.Click += new System.EventHandler(this.追加行ToolStripMenuItem_Click);
            // 
            // 删除选中行ToolStripMenuItem
            // 
            this.删除选中行ToolStripMenuItem.Name = "删除选中行ToolStripMenuItem";
            this.删除选中行ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.删除选中行ToolStripMenuItem.Text = "删除选中行";
            this.删除选中行ToolStripMenuItem.Click += new System.EventHandler(this.删除选中行ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(157, 6);
            // 
            // 插入列ToolStripMenuItem
            // 
            this.插入列ToolStripMenuItem.Name = "插入列ToolStripMenuItem";
            this.插入列ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.插入列ToolStripMenuItem.Text = "插入列";
            this.插入列ToolStripMenuItem.Click += new System.EventHandler(this.插入列ToolStripMenuItem_Click);
            // 
            // 追加列ToolStripMenuItem
            // 
            this.追加列ToolStripMenuItem.Name = "追加列ToolStripMenuItem";
            this.追加列ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.追加列ToolStripMenuItem.Text = "追加列";
            this.追加列ToolStripMenuItem.Click += new System.EventHandler(this.追加列ToolStripMenuItem_Click);
            // 
            // 删除列ToolStripMenuItem
            // 
            this.删除列ToolStripMenuItem.Name = "删除列ToolStripMenuItem";
            this.删除列ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.删除列ToolStripMenuItem.Text = "删除选中列";
            this.删除列ToolStripMenuItem.Click += new System.EventHandler(this.删除选中列ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(157, 6);
            // 
            // 合并选中单元格ToolStripMenuItem
            // 
            this.合并选中单元格ToolStripMenuItem.Name = "合并选中单元格ToolStripMenuItem";
            this.合并选中单元格ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.合并选中单元格ToolStripMenuItem.Text = "合并选中单元格";
            this.合并选中单元格ToolStripMenuItem.Click += new System.EventHandler(this.合并选中单元格ToolStripMenuItem_Click);
            // 
            // 合并所有列ToolStripMenuItem
            // 
            this.合并所有列ToolStripMenuItem.Name = "合并所有列ToolStripMenuItem";
            this.合并所有列ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.合并所有列ToolStripMenuItem.Text = "合并所有列";
            this.合并所有列ToolStripMenuItem.Click += new System.EventHandler(this.合并所有列ToolStripMenuItem_Click);
            // 
            // 排序ToolStripMenuItem
            // 
            this.排序ToolStripMenuItem.Name = "排序ToolStripMenuItem";
            this.排序ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.排序ToolStripMenuItem.Text = "排序";
            this.排序ToolStripMenuItem.Click += new System.EventHandler(this.排序ToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dgv_wind);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgv_CAD);
            this.splitContainer1.Size = new System.Drawing.Size(898, 454);
            this.splitContainer1.SplitterDistance = 409;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 8;
            // 
            // dgv_wind
            // 
            this.dgv_wind.AllowUserToAddRows = false;
            this.dgv_wind.AllowUserToDeleteRows = false;
            this.dgv_wind.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_wind.Location = new System.Drawing.Point(0, 0);
            this.dgv_wind.Margin = new System.Windows.Forms.Padding(2);
            this.dgv_wind.Name = "dgv_wind";
            this.dgv_wind.Size = new System.Drawing.Size(409, 454);
            this.dgv_wind.TabIndex = 1;
            this.dgv_wind.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_wind_CellBeginEdit);
            this.dgv_wind.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_wind_CellDoubleClick);
            this.dgv_wind.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_wind_CellEndEdit);
            this.dgv_wind.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_wind_EditingControlShowing);
            this.dgv_wind.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgv_wind_DragDrop);
            this.dgv_wind.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgv_wind_DragEnter);
            // 
            // dgv_CAD
            // 
            this.dgv_CAD.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_CAD.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv_CAD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_CAD.Location = new System.Drawing.Point(0, 0);
            this.dgv_CAD.Margin = new System.Windows.Forms.Padding(2);
            this.dgv_CAD.Name = "dgv_CAD";
            this.dgv_CAD.RowTemplate.Height = 27;
            this.dgv_CAD.Size = new System.Drawing.Size(486, 454);
            this.dgv_CAD.TabIndex = 8;
            this.dgv_CAD.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CAD_CellClick);
            this.dgv_CAD.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_CAD_CellMouseDown);
            this.dgv_CAD.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgv_CAD_DragDrop);
            this.dgv_CAD.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgv_CAD_DragEnter);
            // 
            // Frm_ReadEquipment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(898, 494);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Frm_ReadEquipment";
            this.Text = "读取设备";
            this.Activated += new System.EventHandler(this.Frm_ReadEquipment_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_ReadEquipment_FormClosing);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_wind)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_CAD)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button bt_Canel;
        private System.Windows.Forms.Button bt_OK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 读取设备ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 合并所有列ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 排序ToolStripMenuItem;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button bt_Order;
        private System.Windows.Forms.Button bt_Join;
        private System.Windows.Forms.Button bt_Read;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Bound to a DataTable whose rows carry "新规格" and "modellist"; users cannot add or delete
        /// rows here.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_wind;
        /// <summary>
        /// Keeps the default row for new entries, which is why the row handlers check indices
        /// against the table's row count.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_CAD;
        private System.Windows.Forms.ToolStripMenuItem 插入行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 追加行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 删除选中行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 插入列ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 追加列ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除列ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem 合并选中单元格ToolStripMenuItem;
        #region 表格数据模型
        /// <summary>
        /// 表格数据模型
        /// </summary>
        private class Model
        {
            /// <summary>
            /// 风机物料表主键，（V2.0.0.1）
            /// </summary>
            private string iD;
            /// <summary>
            /// 风机物料表主键，（V2.0.0.1）
            /// </summary>
            public string ID
            {
                get { return iD; }
                set { iD = value; }
            }
            /// <summary>
            /// Sent together with textureID and specificationsID to UpdateWaterSpecifications for
            /// every Model when the user saves on closing.
            /// </summary>
            private string projectname;
            public string projectName
            {
                get { return projectname; }
                set { projectname = value; }
            }
            private string textureid;
            public string textureID
            {
                get { return textureid; }
                set { textureid = value; }
            }
            private string texturename;
            public string textureName
            {
                get { return texturename; }
                set { texturename = value; }
            }
            private string specificationsid;
            public string specificationsID
            {
                get { return specificationsid; }
                set { specificationsid = value; }
            }
            private string _calc;
            public string calc
            {
                get
                {
                    return _calc;
                }
                set { _calc = value; }
            }
            private string oldspecificationsName;
            public string oldspecificationsname
            {
                get { return oldspecificationsName; }
                set { oldspecificationsName = value; }
            }
            /// <summary>
            /// Starts equal to oldspecificationsname and grows with each drop on the row, while
            /// oldspecificationsname keeps the name given to the constructor.
            /// </summary>
            private string newspecificationsName;
            public string newspecificationsname
            {
                get { return newspecificationsName; }
                set { newspecificationsName = value; }
            }
            /// <summary>
            /// Can only be set; nothing in this class reads it back.
            /// </summary>
            private string multiple;
            public string Multiple
            {
                set { multiple = value; }
            }


            public Model()
            {

            }
            /// <summary>
            /// Copies the given specification name into both the old and the new name, so a Model
            /// that receives no drop saves its original name.
            /// </summary>
            public Model(string ID, string projectName, string textureID, string textureName, string specificationsID, string specificationsName, string calc) : this()
            {
                this.ID = ID;
                this.projectName = projectName;
                this.textureID = textureID;
                this.textureName = textureName;
                this.specificationsID = specificationsID;
                oldspecificationsname = specificationsName;
                this.newspecificationsname = specificationsName;
                this.calc = calc;
            }
        }
        #endregion 表格数据模型

        private void 插入一行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the first cell the selection enumerates is used, and the loop breaks after one
            // insert. Example: with that cell in row 2, a new empty row takes index 2 and the old
            // row 2 moves to 3.
            DataGridViewSelectedCellCollection tempcells = dgv_CAD.SelectedCells;
            if (tempcells == null || tempcells.Count < 1)
            {
                return;
            }
            foreach (DataGridViewCell var in tempcells)
            {
                var dt = dgv_CAD.DataSource as DataTable;
                var dr = dt.NewRow();
                dt.Rows.InsertAt(dr, var.RowIndex);
                break;
            }
        }

    }
}
