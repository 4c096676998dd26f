/*
 * Drives a Windows Forms grid that edits fixture data and talks to a running CAD session through
 * DBFunction.app. Editing, merging, adding and inserting all set isChange and paint btn_update
 * red, and the close handler reads isChange to decide whether to prompt. CellBeginEdit stores the
 * cell's old text in value, and CellEndEdit compares the new text against it. The grid and the
 * drawing are linked through cell Tags that hold lists of DBResult: edits to the height column
 * send a command to CAD, and the area reset clears every tagged cell. Selecting cells in columns
 * whose header contains 层 shows a sum and an average in the status bar.
 */
using AutoCAD;

using CADLocation;

using global::NPOI.HSSF.UserModel;

using global::NPOI.SS.UserModel;

using global::NPOI.SS.Util;






using System;

using System.Collections.Generic;


using System.Diagnostics;

using System.IO;

using System.Runtime.InteropServices;

using System.Drawing;


using System.Linq;

using System.Text;




using System.Windows.Forms;

using Jalrelio.ServiceLocation;

using Jalrelio.Windows.Messaging;


using static ALRELIN._0._1.DBFunction;

using Control = System.Windows.Forms.Control;

using DataTable = System.Data.DataTable;

using Object = System.Object;



namespace ALRELIN._0._1

{
    public partial class 灯具计算窗口 : Form, IMessageFilter

    {

        /// <summary>
        /// Set to true by any edit, merge, add or insert, and read when the form closes to decide
        /// whether to warn; btn_update turns red at the same moments.
        /// </summary>
        private bool isChange;

        /// <summary>
        /// Compared with SqliteHelper.Instance.path on close; only when they match is saving
        /// offered.
        /// </summary>
        private string instancePath;



        /// <summary>
        /// Counter for the "column" header text of added columns; adding columns advances it once
        /// per column.
        /// </summary>
        int index;

        /// <summary>
        /// Text of the cell as it was when editing began, or null if that cell was empty;
        /// CellBeginEdit fills it and CellEndEdit reads it.
        /// </summary>
        public string value;

        /// <summary>
        /// Run at the end of every save; the main window passes the refresh of its tree.
        /// </summary>
        public Action action;

        readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();

        /// <summary>
        /// The record the window was opened for; Load shows its system.
        /// </summary>
        LampsModel selectedmodel;

        /// <summary>
        /// Text box of the cell being edited, set by EditingControlShowing and cleared when it
        /// hides; Func_Length() and Func_Click() append to it.
        /// </summary>
        DataGridViewTextBoxEditingControl editControl;

        /// <summary>
        /// Header combo box and 距地高度 combo box laid over the grid; each exists only while shown.
        /// </summary>
        ComboBox cmb;
        ComboBox cmb_height;

        /// <summary>
        /// Ctrl state of the last key on the grid; a drag with it set fills the column downward.
        /// </summary>
        bool isControlDown;

        /// <summary>
        /// Cell where the mouse went down, the source of a fill.
        /// </summary>
        int selectRowIndex;
        int selectCellIndex;

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        private 灯具计算窗口()
        {
            InitializeComponent();
            IMessageFilter oldFilter;
            CoRegisterMessageFilter(this, out oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
            var fi = new FileInfo(SqliteHelper.Instance.path);
            this.Text = string.Format("灯具计算窗口 - {0}", Path.GetFileNameWithoutExtension(fi.Name));
        }

        /// <summary>
        /// Binding the systems selects the first one, whose table com_System_SelectedIndexChanged
        /// loads.
        /// </summary>
        public 灯具计算窗口(SystemModel[] systemlist, LampsModel selectedmodel = null) : this()
        {
            this.selectedmodel = selectedmodel;
            com_System.DataSource = systemlist.ToList();
            com_System.DisplayMember = "name";
            com_System.ValueMember = "ID";
        }

        private void 灯具计算窗口_Load(object sender, EventArgs e)
        {
            instancePath = SqliteHelper.Instance.path;
            if (StaticHelper.IsRelease) checkBox1.Checked = true;
            if (selectedmodel != null) ToLocationBySystemID(selectedmodel.SystemID);
        }

        /// <summary>
        /// Selects the system with the given ID, which loads its table.
        /// </summary>
        public void ToLocationBySystemID(string systemid)
        {
            for (int i = 0; i < com_System.Items.Count; i++)
            {
                if ((com_System.Items[i] as SystemModel).ID == systemid)
                {
                    com_System.SelectedIndex = i;
                    break;
                }
            }
        }

        private void com_System_SelectedIndexChanged(object sender, EventArgs e)
        {
            var system = com_System.SelectedItem as SystemModel;
            if (system != null) ShowLamps(system.ID);
        }

        /// <summary>
        /// Rebuilds the grid from the table SaveDataGridView stored for the system: columns in
        /// columnIndex order, named and headed by columnName, then the rows, then each cell by its
        /// row and column. Tags and 图例 images come back through StaticHelper.BinaryDeserialize.
        /// </summary>
        private void ShowLamps(string systemid)
        {
            dataGridView1.Columns.Clear();
            var lamps = BllInstance.Lampsbll.GetSetBySystemID(systemid);
            if (lamps != null)
            {
                foreach (var column in lamps.Where(p => p.modeltype == CULAMPSMODELTYPE.column).OrderBy(p => p.columnIndex))
                {
                    DataGridViewColumn col = column.columnType == "image" ? (DataGridViewColumn)new DataGridViewImageColumn() : new DataGridViewTextBoxColumn();
                    col.Name = column.columnName;
                    col.HeaderText = column.columnName;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.Tag = StaticHelper.BinaryDeserialize(column.columnTag);
                    dataGridView1.Columns.Add(col);
                }
                if (dataGridView1.ColumnCount > 0)
                {
                    foreach (var row in lamps.Where(p => p.modeltype == CULAMPSMODELTYPE.row).OrderBy(p => p.rowindex))
                        dataGridView1.Rows[dataGridView1.Rows.Add()].Tag = StaticHelper.BinaryDeserialize(row.rowtag);
                    foreach (var cell in lamps.Where(p => p.modeltype == CULAMPSMODELTYPE.cell))
                    {
                        var c = dataGridView1.Rows[cell.rowindex].Cells[cell.columnIndex];
                        c.Value = dataGridView1.Columns[cell.columnIndex].HeaderText == "图例" ? StaticHelper.BinaryDeserialize(cell.cellImage) : cell.cellValue;
                        c.Tag = StaticHelper.BinaryDeserialize(cell.cellTag);
                    }
                }
            }
            isChange = false;
            btn_update.BackColor = this.BackColor;
        }

        private void btn_update_Click(object sender, EventArgs e)
        {
            SaveDataGridView();
        }

        private void btn_RefreshCAD_Click(object sender, EventArgs e)
        {
            // The block counts come back through BlockExtract, which takes them off the cells of
            // the matching layer column.
            DBFunction.func_SendCommand(BlockExtract, "提取图块", this, true, true, true, null);
        }

        private void 读取表单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DBFunction.func_SendCommand(GetTable, "ReadCADTable", this, true, true, true, null);
        }

        /// <summary>
        /// The table read from the drawing comes back off the UI thread; GetTableMethod fills the
        /// grid on it.
        /// </summary>
        private void GetTable(object obj)
        {
            this.BeginInvoke(new GetTableDelegate(GetTableMethod), new object[] { obj });
        }

        /// <summary>
        /// Asks the drawing for a count pick into the grid for the selected system, passing the
        /// selected row's 距地高度 as the height, as the 选择数量 message in DefWndProc does.
        /// </summary>
        private void SetSelectMessage()
        {
            string floor = "";
            if (dataGridView1.SelectedCells.Count > 0 && dataGridView1.Columns.Contains("距地高度"))
            {
                var height = dataGridView1.Rows[dataGridView1.SelectedCells[0].RowIndex].Cells["距地高度"].Value;
                floor = height == null ? "" : height.ToString().Trim();
            }
            BasicCADFunc.SetData("SystemModel", (this.com_System.SelectedItem as SystemModel));
            BasicCADFunc.SetControl(dataGridView1);
            DBFunction.func_SendCommand(BasicCADFunc.action, "GetCount", this, true, true, true, new object[] { null, null, null, floor });
        }

        /// <summary>
        /// Attached and detached with the other editor handlers; it takes no action.
        /// </summary>
        private void editControl_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// While a cell is edited, F1 measures a length and F2 picks entities into the editor.
        /// </summary>
        private void editControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                e.Handled = true;
                Func_Length();
            }
            else if (e.KeyCode == Keys.F2)
            {
                e.Handled = true;
                Func_Click();
            }
        }

        /// <summary>
        /// Enter writes the chosen height into the cell, as losing focus does.
        /// </summary>
        private void cmb_height_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) removeCombobox_Height();
        }

        /// <summary>
        /// Returns 0 (SERVERCALL_ISHANDLED): every incoming call is accepted.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }



        /// <summary>
        /// Returns 1 for every pending message, whatever its type.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)

        {

            return 1;

        }



        /// <summary>
        /// Returns 1000, so a call that the COM server rejects is retried after 1000 milliseconds
        /// instead of failing.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)

        {

            return 1000;

        }



        private void 合并列ToolStripMenuItem_Click(object sender, EventArgs e)

        {

            // Keyed by display position, so several selected cells in one column count once and
            // the merge follows the on-screen order rather than the collection order.
            Dictionary<int, DataGridViewColumn> dic = new Dictionary<int, DataGridViewColumn>();

            if (dataGridView1.SelectedCells.Count > 0)

            {

                foreach (DataGridViewCell item in dataGridView1.SelectedCells)

                {

                    if (dic.ContainsKey(dataGridView1.Columns[item.ColumnIndex].DisplayIndex)) continue;

                    dic.Add(dataGridView1.Columns[item.ColumnIndex].DisplayIndex, dataGridView1.Columns[item.ColumnIndex]);

                }



                // Merging needs at least two distinct columns; one column or no selection leaves
                // the grid unchanged.
                if (dic.Count > 1)

                {

                    List<KeyValuePair<int, DataGridViewColumn>> listDic = dic.OrderBy(s => s.Key).ToList();

                    ///查找出可合并的每一行进行字符串拼接



                    /////先拼接每行字符串

                    foreach (var item in dataGridView1.Rows)

                    {

                        DataGridViewRow r = (DataGridViewRow)item;

                        StringBuilder sd = new StringBuilder();

                        foreach (var item1 in listDic)

                        {

                            // Blank cells add nothing, and every other value gets two leading
                            // spaces, so row values "A", "" and "B" build "  A  B".
                            sd.Append(dataGridView1.Rows[r.Index].Cells[item1.Value.Index].Value == null || string.IsNullOrEmpty(dataGridView1.Rows[r.Index].Cells[item1.Value.Index].Value.ToString().Trim()) ? "" : "  " + dataGridView1.Rows[r.Index].Cells[item1.Value.Index].Value.ToString());

                        }

                        var cells = dataGridView1.Rows[r.Index].Cells;

                        DataGridViewCell t = cells[listDic[0].Value.Index];

                        // Only spaces are trimmed from the ends, so "  A  B" becomes "A  B" in the
                        // leftmost displayed column, and inner spacing is kept.
                        t.Value = sd.ToString().Trim(new char[] { ' ' });

                    }



                    ////循环删除大于1的列

                    for (int i = listDic.Count - 1; i > 0; i--)

                    {

                        // Stops before index 0, so the leftmost column that now holds the merged
                        // text survives; columns are removed by reference, so shifting indexes do
                        // not matter.
                        dataGridView1.Columns.Remove(listDic[i].Value);

                    }



                    dataGridView1.ClearSelection();

                    isChange = true;

                    btn_update.BackColor = System.Drawing.Color.Red;

                }

            }

        }



        private void toolStripMenuItemOne_Click(object sender, EventArgs e)

        {

            var item = sender as ToolStripMenuItem;

            if (true)

            {

                // The parent menu item's Tag selects the operation, and this item's text gives the
                // count.
                AddOrInsert_RowOrColumn(item.OwnerItem, item.Text);

            }

        }



        private void toolStripMenuItemFive_Click(object sender, EventArgs e)

        {

            var item = sender as ToolStripMenuItem;

            if (true)

            {

                AddOrInsert_RowOrColumn(item.OwnerItem, item.Text);

            }

        }



        private void toolStripTextBoxnum_KeyDown(object sender, KeyEventArgs e)

        {

            ToolStripTextBox item = sender as ToolStripTextBox;

            if (e.KeyCode == Keys.Enter)

            {

                // Runs only when Enter is pressed, and uses whatever text the box holds at
                // that moment as the count.
                AddOrInsert_RowOrColumn(item.OwnerItem, item.Text);

            }

        }



        /// <summary>

        /// 新增或插入行或列

        /// </summary>

        /// <param name="toolstripitem"></param>

        /// <param name="numstr"></param>

        private void AddOrInsert_RowOrColumn(ToolStripItem toolstripitem, string numstr)

        {

            int count = -1;

            // Text that is not a whole number, or a count below 1, does nothing and leaves the
            // change flag alone.
            if (int.TryParse(numstr, out count))

            {

                if (count >= 1)

                {

                    // The first selected cell is the insert anchor; with no selection, adds still
                    // work but inserts return early.
                    DataGridViewCell item = null;

                    if (this.dataGridView1.SelectedCells != null && this.dataGridView1.SelectedCells.Count != 0)

                        item = this.dataGridView1.SelectedCells[0];



                    // Tag is matched by substring, so one tag such as "AddRow" sets both the
                    // operation and the target.
                    bool isadd = toolstripitem.Tag.ToString().Contains("Add"); //要执行的类型是新增还是插入

                    if (isadd)

                    {

                        bool isrow = toolstripitem.Tag.ToString().Contains("Row");//要执行的类型是行“True”还是列“False”

                        if (isrow)

                        {

                            // Appends count blank rows after the last row.
                            var ic = dataGridView1.Rows.Add(count);

                        }

                        else

                        {

                            for (int i = 0; i < count; i++)

                            {

                                // A GUID column name keeps names unique even when header texts
                                // repeat; the header shows "column" plus the counter.
                                var dt = Guid.NewGuid().ToString();

                                this.dataGridView1.Columns.Add(dt, "column" + (index++));

                                // New columns cannot be sorted, so clicking a header does not
                                // reorder rows.
                                dataGridView1.Columns[dt].SortMode = DataGridViewColumnSortMode.NotSortable;

                            }

                        }

                    }

                    else

                    {

                        bool isrow = toolstripitem.Tag.ToString().Contains("Row");

                        if (isrow)

                        {

                            if (item == null) return;

                            var insetrow = item.RowIndex;

                            for (int i = 0; i < count; i++)

                            {

                                if (dataGridView1.RowCount == 0) return;

                                // Each insert uses the same index, so the new rows stack at the
                                // anchor and push the anchor row down by count.
                                dataGridView1.Rows.Insert(insetrow);

                            }

                        }

                        else

                        {

                            if (item == null) return;

                            var insetcol = item.ColumnIndex;

                            for (int i = 0; i < count; i++)

                            {

                                // Increments the position after each call, so count columns go in
                                // side by side, starting at the selected column.
                                AddColumn(insetcol++, "column" + index, null);

                            }

                        }

                    }

                    isChange = true;

                    btn_update.BackColor = System.Drawing.Color.Red;

                }

            }





        }



        private void btn_ReadAera_Click(object sender, EventArgs e)

        {

            // Only cells with a Tag, meaning cells linked to drawing results, lose their Tag and
            // value; plain typed cells stay.
            foreach (DataGridViewRow r in this.dataGridView1.Rows)

            {

                for (int i = 0; i < dataGridView1.Columns.Count; i++)

                {

                    if (r.Cells[i].Tag != null)

                    {

                        r.Cells[i].Tag = null;

                        r.Cells[i].Value = null;

                    }

                }

            }

            // The grid is cleared even when no CAD session is attached; only the drawing command
            // is skipped.
            if (DBFunction.app == null)

                return;



            try

            {

                // The trailing space ends the command line, as Enter would.
                DBFunction.app.ActiveDocument.SendCommand("ClearAll ");

            }

            catch (Exception ex)

            {

                // A failed send goes to StaticHelper.LogException as a warning instead of stopping the
                // form.
                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);

            }

        }

        private void btn_Show_Click(object sender, EventArgs e)

        {

            DBFunction.func_ShowLayer();

        }



        private void checkBox1_CheckedChanged(object sender, EventArgs e)

        {

            var ctrl = sender as CheckBox;

            // Keeps the window above others while the box is checked.
            this.TopMost = ctrl.Checked;

        }



        private void 图块识别_FormClosing(object sender, FormClosingEventArgs e)

        {

            // Closing without any tracked change never prompts.
            if (isChange)

            {

                if (instancePath == SqliteHelper.Instance.path)

                {

                    // Yes saves and then closes, No closes without saving, and Cancel keeps the
                    // form open.
                    var res = NoticeBox.ShowBox("提示", "您有数据没有保存，是否保存后关闭?", MessageBoxButtons.YesNoCancel);

                    if (res == DialogResult.Cancel)

                    {

                        e.Cancel = true;

                    }

                    else if (res == DialogResult.Yes)

                    {

                        SaveDataGridView();

                    }

                }

                else

                {



                    // When the paths differ, saving is not offered; the user can only stay or
                    // leave without saving.
                    if (NoticeBox.ShowBox("关闭提醒", "检测到该文件的数据没有保存，关闭可能丢失数据，是否继续退出？", MessageBoxButtons.YesNo) == DialogResult.No)

                    {

                        e.Cancel = true;

                    }

                }



            }

        }



        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)

        {

            // Continues only if the cell had text before editing or has non-empty text now, so an
            // empty cell left empty changes nothing.
            if (value != null || (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString())))

            {

                if (value != null)

                {

                    ///修改距地高度后，对关联图块执行高度修改命令

                    if (dataGridView1.Columns[e.ColumnIndex].HeaderText == "距地高度")

                    {

                        try

                        {

                            if (DBFunction.app != null)

                            {

                                var text = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

                                if (text != null)

                                {

                                    var s = new List<string>();

                                    // Gathers the drawing handles from every cell in the edited
                                    // row whose Tag is a list of DBResult or, as the picks keep
                                    // them, a dictionary of such lists, across all columns.
                                    foreach (DataGridViewColumn col in dataGridView1.Columns)

                                    {

                                        DataGridViewCell item = dataGridView1.Rows[e.RowIndex].Cells[col.Index];

                                        if (item.Tag != null)

                                        {

                                            if (dataGridView1.Rows[e.RowIndex].Cells[col.Index].Tag is List<DBResult>)

                                            {

                                                var dbres = dataGridView1.Rows[e.RowIndex].Cells[col.Index].Tag as List<DBResult>;

                                                if (dbres != null)

                                                    foreach (var dbResult in dbres)

                                                    {

                                                        if (dbResult != null && dbResult.Handles != null)

                                                            s.AddRange(dbResult.Handles);

                                                    }

                                            }

                                            else if (item.Tag is Dictionary<string, List<DBResult>>)

                                                foreach (var dbres in (item.Tag as Dictionary<string, List<DBResult>>).Values)

                                                    s.AddRange(dbres.Where(dbResult => dbResult != null && dbResult.Handles != null).SelectMany(dbResult => dbResult.Handles));

                                        }

                                    }

                                    // The height command goes to CAD only when the row is linked
                                    // to at least one handle.
                                    if (s.Count > 0)

                                    {

                                        var bitmap = text.ToString();

                                        DBFunction.func_SendCommand(ChangeBlockHeight, "ChangeBlockHeight", this, false, false, true, new Dictionary<string, List<string>> { { bitmap, s } });

                                    }

                                }

                            }

                        }

                        catch (Exception ex)

                        {

                            StaticHelper.LogException(ex, null, EventLogEntryType.Warning);

                            SetStripStatus("距地高度未能同步到图纸", System.Drawing.Color.Red);

                        }



                    }

                    if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))

                    {

                        // Text identical to the value saved at edit start ends the handler without
                        // setting the change flag.
                        if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == value)

                        {

                            return;

                        }

                    }

                }

                isChange = true;

                btn_update.BackColor = System.Drawing.Color.Red;

                // Reads the row's 设备名称 value only when that column exists, and null otherwise.
                object device = dataGridView1.Columns.Contains("设备名称") ? dataGridView1.Rows[e.RowIndex].Cells["设备名称"].Value : null;

                ///改层号前后缀

                if (dataGridView1.Columns[e.ColumnIndex].HeaderText.Contains("层"))

                {

                    var value = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

                    // In any column whose header contains 层, non-empty text is replaced by the
                    // result of NormalizeExpression().
                    if (value != null && !string.IsNullOrEmpty(value.ToString()))

                        dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = value.ToString().NormalizeExpression();

                }



            }

        }



        private void dataGridView1_SelectionChanged(object sender, EventArgs e)

        {

            var cells = dataGridView1.SelectedCells;

            double sum = 0;

            bool b = false;

            string t;

            int v = 0;

            foreach (DataGridViewCell item in cells)

            {

                // Only columns whose header contains 层 count toward the totals, and other selected
                // cells are skipped.
                if (!dataGridView1.Columns[item.ColumnIndex].HeaderText.Contains('层')) continue;

                if (item.Value == null) continue;

                // GetCalc reports success through b, and cells it cannot handle are skipped.
                t = Calculator.Calculator.GetCalc(item.Value.ToString(), ref b);

                if (b == false) continue;

                try

                {

                    // A result that double.Parse rejects under the current culture is also
                    // skipped, so v counts only the cells added into sum.
                    sum += double.Parse(t);

                    v++;

                }

                catch (Exception)

                {

                }

            }

            // Values that give "5" and "4" show a sum of 9, 2 valid cells and an average of 4.5.
            toolStripStatusLabel1.Text = string.Format("合计：{0}，有效单元格：{1}，平均值：{2}", sum, v, v == 0 ? 0 : sum / v);



        }



        void SetStripStatus(string msg, Color? color)

        {

            this.toolStripStatusLabel1.Text = msg;

            // Text is always set to black, and a null colour restores the default control
            // background.
            toolStripStatusLabel1.ForeColor = System.Drawing.Color.Black;

            toolStripStatusLabel1.BackColor = color == null ? Control.DefaultBackColor : color.Value;

        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)

        {

            var cells = this.dataGridView1.Rows[e.RowIndex].Cells;

            DataGridViewCell item = cells[e.ColumnIndex];

            if (item.Value != null)

            {

                // Stores the text, not the object, so CellEndEdit can compare strings.
                value = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

            }

            else

            {

                value = null;

            }

        }



        private void 查看列范围ToolStripMenuItem_Click(object sender, EventArgs e)

        {

            int c = dataGridView1.CurrentCell == null ? -1 : dataGridView1.CurrentCell.ColumnIndex;

            // A negative index means no usable current column.
            if (c <= -1) return;

            if (dataGridView1.Columns[c].Tag != null)

            {

                // A column range is stored in the Tag as two parts joined by '&', and both must be
                // non-empty.
                string[] range = dataGridView1.Columns[c].Tag.ToString().Split('&');

                if (range.Length == 2)

                {

                    var r1 = range[0];

                    var r2 = range[1];

                    if (!string.IsNullOrEmpty(r1) && !string.IsNullOrEmpty(r2))

                    {

                        // Only the second part of the range is sent to the locate command.
                        var list = new List<string> { r2 };

                        DBFunction.func_SendCommand(null, "LocationMethod", this, autoselect: false, closeform: true, diatance: true, infos: list);

                    }

                }

            }

        }



        private void 生成开关盒ToolStripMenuItem_Click(object sender, EventArgs e)

        {

            // Passes true here and false in the 接线盒 item, which is the only difference between the
            // two menu items.
            ExtendData(true);

        }



        private void 生成接线盒ToolStripMenuItem_Click(object sender, EventArgs e)

        {

            ExtendData(false);

        }

    }

}
