/*
 * Backs a Windows Forms grid in which each row is one floor or a run of identical floors. Rows run
 * top to bottom: the highest floor is in row 0 and basements sit below the 首层 row. Load fills the
 * grid from stored DivisionFloorModel records, or from five default rows when there are none, and
 * lays a '…' button over each row's 划分范围 cell. User edits go through dataGridView1_CellEndEdit,
 * which normalises floor names, then lets updateName renumber neighbouring rows and UpdateHeight
 * carry base elevations upward. Row position ties names, elevations and button Tags together, so
 * every insertion needs the matching renumbering and button shift.
 */
using AutoCAD;
using CADLocation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 划分楼层
    /// </summary>
    public partial class 划分楼层 : Form, IMessageFilter
    {
        /// <summary>
        /// Registers a COM message filter for the calling thread; this class implements
        /// IMessageFilter, so it can be the filter passed in.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// Overlay buttons, one per grid row; each button's Tag holds the row index it sits on, and
        /// MoveBtn and RemoveBtn must keep it in step with row inserts and deletes.
        /// </summary>
        private List<Button> btns;

        private List<string> codes;

        private List<string> list;

        /// <summary>
        /// Cell last clicked or edited, shared by CellClick and CellEndEdit; the flag path of
        /// updateName also writes into columnIndex.
        /// </summary>
        private int rowIndex;

        private int columnIndex;

        /// <summary>
        /// Matches either a signed range such as '4~32' or a single signed integer; the range
        /// alternative is tried first, so '4~32' is taken whole rather than as '4'.
        /// </summary>
        private Regex reg_int;

        private Regex reg_double;

        /// <summary>
        /// Finds two numbers joined by '-', '\' or '/', such as '4-6', so CellEndEdit can swap the
        /// separator for '~'.
        /// </summary>
        private Regex reg_Replace;

        /// <summary>
        /// Background colour that marks a cell as locked; dataGridView1_CellClick compares against
        /// it to decide whether the cell may be edited.
        /// </summary>
        private Color clr_Forbid;

        /// <summary>
        /// Floor records loaded in Load; each becomes one grid row whose Tag is the record ID.
        /// </summary>
        private List<DivisionFloorModel> rows;

        private DataGridViewTextBoxEditingControl edit;

        public 划分楼层()
        {
            InitializeComponent();
            CoRegisterMessageFilter(this, out IMessageFilter mf);
            this.clr_Forbid = Color.LightGray;
            this.Load += 划分楼层_Load;
        }

        /// <summary>
        /// Prepares the lists of floor codes and names; nothing reads them yet.
        /// </summary>
        private void InitLayerCode()
        {
            this.codes = new List<string>();
            this.list = new List<string>();
        }

        /// <summary>
        /// The edited column (height, base or count) changes the elevations around the row the
        /// same way.
        /// </summary>
        public void UpdateHeight(int columnIndex, int rowIndex)
        {
            this.UpdateHeight(rowIndex);
        }

        /// <summary>
        /// Writes each floor's data (as the '…' button gives it: name, count, height, base) into
        /// the drawing items of its range, on a worker thread. The floors are read first, here on
        /// the window's thread: the window may close while CAD is written to, and closing empties
        /// its grid.
        /// </summary>
        private void UpdateXdata()
        {
            var floors = new List<ThreadStart>();
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                var handles = row.Cells[0].Tag as List<string>;
                if (handles == null || handles.Count == 0) continue;
                string name = Convert.ToString(row.Cells["楼层名"].Value), count = Convert.ToString(row.Cells["相同层数"].Value),
                    height = Convert.ToString(row.Cells["层高"].Value), bottom = Convert.ToString(row.Cells["层底标高"].Value);
                floors.Add(() => DBFunction.func_UpdateLayerData(name, count, height, bottom, handles));
            }
            new Thread(() => floors.ForEach(floor => floor())).Start();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.TopMost = this.checkBox1.Checked;
        }

        /// <summary>
        /// 删除楼层: the selected floor's row and its '…' button go, the buttons below move up and
        /// the elevations are recalculated from the row now in its place.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.SelectedCells.Count == 0) return;
            int index = this.dataGridView1.SelectedCells[0].RowIndex;
            Button button = this.btns.FirstOrDefault(predicate => (int)predicate.Tag == index);
            if (button != null)
            {
                this.btns.Remove(button);
                this.Controls.Remove(button);
                button.Dispose();
            }
            this.DeleteLayer(index);
            this.RemoveBtn(index);
            if (index < this.dataGridView1.RowCount) this.UpdateHeight(index);
        }

        /// <summary>
        /// 读取楼层: floor names picked from the drawing's texts (such as 5F, 4~32层) that the grid
        /// does not have yet are added in floor order, above the first floor numbered lower, with
        /// that floor's height and the elevations recalculated from it, as InsertLayer adds one.
        /// A pending cell edit is ended first, while its row is still where it was.
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            this.dataGridView1.EndEdit();
            this.Hide();
            List<string> texts = null;
            DBFunction.func_GetText(this, EnumCollection.DBSortMode.none, out texts);
            this.Show();
            if (texts == null) return;
            Regex regex = new Regex("(\\d+~\\d+|\\d+)(F|层|楼)", RegexOptions.IgnoreCase);
            foreach (string text in texts)
            {
                Match match = regex.Match(text);
                if (!match.Success) continue;
                string code = match.Groups[1].Value;
                string name = string.Format("第{0}层", code);
                if (this.dataGridView1.Rows.Cast<DataGridViewRow>().Any(row => Convert.ToString(row.Cells["楼层名"].Value) == name)) continue;
                int low = int.Parse(code.Split('~')[0]);
                int count = code.Contains("~") ? int.Parse(code.Split('~')[1]) - low + 1 : 1;
                int index = 0;
                while (index < this.dataGridView1.RowCount && !this.IsLower(index, low)) index++;
                this.dataGridView1.Rows.Insert(index, 1);
                this.dataGridView1.Rows[index].Cells["楼层名"].Value = name;
                this.dataGridView1.Rows[index].Cells["相同层数"].Value = count;
                this.dataGridView1.Rows[index].Tag = Guid.NewGuid().ToString();
                this.AddBtn(index);
                if (index < this.dataGridView1.RowCount - 1)
                {
                    this.dataGridView1.Rows[index].Cells["层高"].Value = this.dataGridView1.Rows[index + 1].Cells["层高"].Value;
                    this.UpdateHeight(index + 1);
                }
            }
        }

        /// <summary>
        /// Whether the floor in row index lies below floor number low (basements and 首层 always
        /// do).
        /// </summary>
        private bool IsLower(int index, int low)
        {
            string name = Convert.ToString(this.dataGridView1.Rows[index].Cells["楼层名"].Value);
            if (name.Contains("地下") || name.Contains("首层")) return true;
            string code = this.reg_int.Match(name).Value;
            int number;
            return int.TryParse(code.Split('~').Last(), out number) && number < low;
        }

        /// <summary>
        /// 添加楼层对应点: the base point of each floor is picked in the drawing.
        /// </summary>
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            this.toolStripButton8.BackColor = SystemColors.Control;
            DBFunction.func_SendCommand(null, "SetBasicCrossPoint", this, true, true, true, null);
        }

        /// <summary>
        /// 添加跨层点: a cross-floor point is picked on one floor; the others follow from the base
        /// points.
        /// </summary>
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            DBFunction.func_SendCommand(null, "SetCrossPoint", this, true, true, true, null);
        }

        /// <summary>
        /// The floors are stored in the file when the window closes.
        /// </summary>
        private void 划分楼层_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.dataGridView1.EndEdit();
            var floors = new List<DivisionFloorModel>();
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                var handles = row.Cells[0].Tag as List<string>;
                floors.Add(new DivisionFloorModel()
                {
                    ID = Convert.ToString(row.Tag),
                    name = Convert.ToString(row.Cells["楼层名"].Value),
                    layerheight = Convert.ToString(row.Cells["层高"].Value),
                    bottomlevation = Convert.ToString(row.Cells["层底标高"].Value),
                    samenumberoflayers = Convert.ToString(row.Cells["相同层数"].Value),
                    divisionscope = Convert.ToString(row.Cells["划分范围"].Value),
                    areaofibuilding = Convert.ToString(row.Cells["建筑面积"].Value),
                    remark = Convert.ToString(row.Cells["备注"].Value),
                    Handles = handles == null ? null : string.Join("-", handles)
                });
            }
            BllInstance.Divisionfloorbll.BulkCopy(floors);
        }

        private void 划分楼层_Load(object sender, EventArgs e)
        {

            // InitLayerCode runs on its own thread, so Load goes on filling the grid without
            // waiting for it.
            Thread thread = new Thread(InitLayerCode);
            thread.Start();
            // Padding the header by its own width pushes the default header content out of view;
            // dgv_RowPostPaint draws the 1-based row numbers in its place.
            this.dataGridView1.RowHeadersDefaultCellStyle.Padding = new Padding(this.dataGridView1.RowHeadersWidth);
            this.dataGridView1.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Sorting is turned off because meaning depends on row order: elevations are chained
            // from each row to the one above, names are renumbered by position, and button Tags
            // are row indices.
            foreach (DataGridViewColumn dataGridViewColumn in this.dataGridView1.Columns)
            {
                dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // CellEndEdit is the entry point for all recalculation after a user edit.
            this.dataGridView1.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.btns = new List<Button>();
            this.reg_int = new Regex("((-|\\+)?\\d+~\\d+)|((-|\\+)?\\d+)");
            this.reg_double = new Regex("\\d+(\\.\\d+)?");
            this.reg_Replace = new Regex("\\d+(-|\\\\|/)\\d+");
            this.rows = BllInstance.Divisionfloorbll.GetList();
            // The defaults run top to bottom and agree with each other: each base is the base
            // below plus height × count. For example, 第4~32层 gives 8.7 + 2.9 × 29 = 92.8, which is
            // the base of 第33层, and 首层 sits at 0.0.
            if (this.rows.Count == 0)
            {
                DivisionFloorModel divisionFloorModel = new DivisionFloorModel();
                divisionFloorModel.ID = Guid.NewGuid().ToString();
                divisionFloorModel.name = "第33层";
                divisionFloorModel.layerheight = "";
                divisionFloorModel.bottomlevation = "92.8";
                divisionFloorModel.samenumberoflayers = "1";
                this.rows.Add(divisionFloorModel);
                DivisionFloorModel divisionFloorModel2 = new DivisionFloorModel();
                divisionFloorModel2.ID = Guid.NewGuid().ToString();
                divisionFloorModel2.name = "第4~32层";
                divisionFloorModel2.layerheight = "2.9";
                divisionFloorModel2.bottomlevation = "8.7";
                divisionFloorModel2.samenumberoflayers = "29";
                this.rows.Add(divisionFloorModel2);
                DivisionFloorModel divisionFloorModel3 = new DivisionFloorModel();
                divisionFloorModel3.ID = Guid.NewGuid().ToString();
                divisionFloorModel3.name = "第3层";
                divisionFloorModel3.layerheight = "2.9";
                divisionFloorModel3.bottomlevation = "5.8";
                divisionFloorModel3.samenumberoflayers = "1";
                this.rows.Add(divisionFloorModel3);
                DivisionFloorModel divisionFloorModel4 = new DivisionFloorModel();
                divisionFloorModel4.ID = Guid.NewGuid().ToString();
                divisionFloorModel4.name = "第2层";
                divisionFloorModel4.layerheight = "2.9";
                divisionFloorModel4.bottomlevation = "2.9";
                divisionFloorModel4.samenumberoflayers = "1";
                this.rows.Add(divisionFloorModel4);
                DivisionFloorModel divisionFloorModel5 = new DivisionFloorModel();
                divisionFloorModel5.ID = Guid.NewGuid().ToString();
                divisionFloorModel5.name = "首层";
                divisionFloorModel5.layerheight = "2.9";
                divisionFloorModel5.bottomlevation = "0.0";
                divisionFloorModel5.samenumberoflayers = "1";
                this.rows.Add(divisionFloorModel5);
            }
            foreach (DivisionFloorModel divisionFloorModel6 in this.rows)
            {
                // Values are given in column order 楼层名, 层高, 层底标高, 相同层数, 划分范围, 建筑面积, 备注. Rows.Add
                // returns the new row's index, which AddBtn and the Tag below need.
                int index = this.dataGridView1.Rows.Add(new object[]
                {
                    divisionFloorModel6.name,
                    divisionFloorModel6.layerheight,
                    divisionFloorModel6.bottomlevation,
                    divisionFloorModel6.samenumberoflayers,
                    divisionFloorModel6.divisionscope,
                    divisionFloorModel6.areaofibuilding,
                    divisionFloorModel6.remark
                });
                this.AddBtn(index);
                // The row Tag carries the record ID, so a grid row can be matched back to its
                // DivisionFloorModel.
                this.dataGridView1.Rows[index].Tag = divisionFloorModel6.ID;
                // Handles is a '-'-separated list of drawing handles linked to this floor. It is
                // kept as a List<string> on the name cell, where the double-click handler reads it
                // to locate the outline.
                if (divisionFloorModel6.Handles != null)
                {
                    List<string> handles = divisionFloorModel6.Handles.Split(new char[]
                    {
                        '-'
                    }).ToList<string>();
                    if (handles != null && handles.Count > 0)
                    {
                        // Splitting an empty string gives one empty entry, meaning no link.
                        // continue leaves the row unmarked and also bypasses the ground-floor
                        // check below.
                        if (handles.Count == 1 && string.IsNullOrEmpty(handles[0]))
                        {
                            continue;
                        }
                        this.dataGridView1.Rows[index].Cells[0].Tag = handles;
                        // A pink remark cell shows that the floor already has linked geometry.
                        this.dataGridView1.Rows[index].Cells["备注"].Style.BackColor = Color.FromArgb(255, 105, 180);
                    }
                }
                // The ground floor's name and count cells get the locked colour. CellClick still
                // lets the 首层 name cell be edited, because its value contains 首层, but not its
                // count cell.
                if (divisionFloorModel6.name == "首层")
                {
                    this.SetBackColor(index, new string[]
                    {
                        "楼层名",
                        "相同层数"
                    });
                }
            }
        }

         /// <summary>
         /// Turns the 添加楼层对应点 toolbar button red.
         /// </summary>
         public void Set设置楼层对应点Color()
        { this.toolStripButton8.BackColor = Color.Red; }


        /// <summary>
        /// Normalises the edited cell and recalculates the rows that depend on it. Column 0 text is
        /// parsed into a canonical floor name; edits in columns 1 to 3 go to the two-argument
        /// UpdateHeight overload. Afterwards the cell above is selected and UpdateXdata writes the
        /// floors on a worker thread.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Iteration guard for the name-normalising loop; after ten passes the edit is
            // abandoned without renaming, reselecting or starting UpdateXdata.
            int passes = 0;
            this.rowIndex = e.RowIndex;
            this.columnIndex = e.ColumnIndex;
            if (this.rowIndex > -1 && this.columnIndex > -1)
            {
                // Spaces are removed and full-width brackets 【】 are turned into [], so the note
                // check below works for either form.
                string s = (this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Value == null) ? "" : this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Value.ToString().Replace(" ", "");
                string note = string.Empty;
                s = s.Replace('【', '[').Replace('】', ']');
                // A note is kept only when '[' is not the first character and comes before ']';
                // for example, '5【夹层】' yields note '[夹层]'. A note made only of blanks is dropped
                // on the next check.
                if (s.Contains("[") & s.Contains(']') && s.IndexOf('[') > 0 && s.IndexOf('[') < s.IndexOf(']'))
                {
                    note = string.Format("[{0}]", s.Substring(s.IndexOf('[') + 1, s.IndexOf(']') - s.IndexOf('[') - 1));
                }
                if (string.IsNullOrEmpty(note.Replace("[", string.Empty).Replace("]", string.Empty).Trim()))
                {
                    note = string.Empty;
                }
                // An empty cell returns early, so neither renumbering nor UpdateXdata runs.
                if (string.IsNullOrEmpty(s))
                {
                    return;
                }
                switch (this.columnIndex)
                {
                    case 0:
                        // Each pass either accepts s or rewrites it one step closer to a bare
                        // number or range. For example, '4-6' is not a whole reg_int match, so
                        // reg_Replace turns it into '4~6' and the next pass accepts it. 'abc' has
                        // no digits, is cut to '' and is accepted on the next pass as 首层.
                        while (true)
                        {
                            passes++;
                            if (passes > 10)
                            {
                                return;
                            }
                            // Accepted when s equals its first reg_int match, or when a note is
                            // present and removing the note leaves exactly that match.
                            if (!(!(s == this.reg_int.Match(s).Value) && (string.IsNullOrEmpty(note) || !(s.Replace(note, string.Empty) == this.reg_int.Match(s).Value.Replace(note, string.Empty)))))
                            {
                                try
                                {
                                    // The note is taken off before parsing; it is appended again below.
                                    if (!string.IsNullOrEmpty(note)) s = s.Replace(note, string.Empty);
                                    // A single number maps to a name: negative gives 地下n层 without
                                    // the sign, 0 or 1 gives 首层, and larger values give 第n层, with
                                    // any note appended. A value int.Parse cannot read lands in
                                    // the catch and shows the invalid-input message.
                                    if (s.IndexOf("~") == -1)
                                    {
                                        if (string.IsNullOrEmpty(s))
                                        {
                                            this.dataGridView1.Rows[rowIndex].Cells[columnIndex].Value = "首层" + note;
                                        }
                                        else
                                        {
                                            int floor = int.Parse(s);
                                            if (floor < 0)
                                            {
                                                this.dataGridView1.Rows[rowIndex].Cells[columnIndex].Value = string.Format("地下{0}层", s.Replace("-", "")) + note;
                                            }
                                            else if (floor == 0 || floor == 1)
                                            {
                                                this.dataGridView1.Rows[rowIndex].Cells[columnIndex].Value = "首层" + note;
                                            }
                                            else
                                            {
                                                this.dataGridView1.Rows[rowIndex].Cells[columnIndex].Value = string.Format("第{0}层", floor) + note;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Empty pieces from a leading or trailing '~' are removed,
                                        // with i-- so the next element is not skipped; only
                                        // exactly two numbers form a range.
                                        List<string> list = s.Split(new char[]
                                        {
                                            '~'
                                        }).ToList<string>();
                                        for (int i = 0; i < list.Count; i++)
                                        {
                                            if (string.IsNullOrEmpty(list[i]))
                                            {
                                                list.RemoveAt(i--);
                                            }
                                        }
                                        if (list.Count == 2)
                                        {
                                            this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Value = string.Format("第{0}层", s) + note;
                                            int rangeStart = int.Parse(list[0].Replace(" ", ""));
                                            int rangeEnd = int.Parse(list[1].Replace(" ", ""));
                                            // The count is the inclusive span, so '4~32' gives |32
                                            // − 4| + 1 = 29; UpdateHeight then reflows elevations
                                            // from this row.
                                            this.dataGridView1.Rows[this.rowIndex].Cells["相同层数"].Value = Math.Abs(rangeEnd - rangeStart) + 1;
                                            this.UpdateHeight(this.rowIndex);
                                        }
                                    }
                                    // Renumbers the rows on this row's side of 首层 from its new
                                    // name; flag false keeps this row's own name as typed.
                                    this.updateName(this.rowIndex, false);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show("输入的楼层数据不合法,请重新输入!");
                                    ex.Data.Remove(ex.Data.Count - 1);
                                }
                                break;
                            }
                            // Normalising step: a separator pair such as '12/15' becomes '12~15';
                            // otherwise s shrinks to its first number or range, or to '' when it
                            // has none.
                            string value = this.reg_Replace.Match(s).Value;
                            if (!string.IsNullOrEmpty(value))
                            {
                                s = this.reg_Replace.Replace(s, value.Replace("-", "~").Replace("/", "~").Replace("\\", "~"));
                            }
                            else
                            {
                                s = this.reg_int.Match(s).Value;
                            }
                        }
                        break;
                    case 1:
                        // Height, base and count edits are passed on, with the edited column
                        // number, to the two-argument UpdateHeight overload.
                        this.UpdateHeight(1, this.rowIndex);
                        break;
                    case 2:
                        this.UpdateHeight(2, this.rowIndex);
                        break;
                    case 3:
                        this.UpdateHeight(3, this.rowIndex);
                        break;
                }
            }
            // Selection moves to the same column one row up, or stays on the cell in row 0.
            this.dataGridView1.ClearSelection();
            if (this.rowIndex > 0)
            {
                this.dataGridView1.Rows[this.rowIndex - 1].Cells[this.columnIndex].Selected = true;
            }
            else
            {
                this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Selected = true;
            }
            // UpdateXdata writes on a separate thread after every edit that gets this far.
            this.UpdateXdata();
        }

        /// <summary>
        /// Recalculates elevations around rowIndex in two directions, and does nothing unless this
        /// row has height, base and count. Values are parsed with double.Parse and int.Parse under
        /// the current culture. A cell that does not parse throws out of this method, which has no
        /// catch of its own.
        /// </summary>
        public void UpdateHeight(int rowIndex)
        {
            if (this.dataGridView1.Rows[rowIndex].Cells["层高"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[rowIndex].Cells["层高"].Value.ToString()))
            {
                double height = double.Parse(this.dataGridView1.Rows[rowIndex].Cells["层高"].Value.ToString().Trim());
                if (this.dataGridView1.Rows[rowIndex].Cells["层底标高"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[rowIndex].Cells["层底标高"].Value.ToString()))
                {
                    double bottom = double.Parse(this.dataGridView1.Rows[rowIndex].Cells["层底标高"].Value.ToString().Trim());
                    if (this.dataGridView1.Rows[rowIndex].Cells["相同层数"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[rowIndex].Cells["相同层数"].Value.ToString()))
                    {
                        int count = int.Parse(this.dataGridView1.Rows[rowIndex].Cells["相同层数"].Value.ToString());
                        // The row below, if it has base and count, gets its height back-calculated
                        // as (this base − its base) / its count, formatted "0.##". For example,
                        // 第3层 at 5.8 over 第2层 at 2.9 with count 1 gives 2.9.
                        if (rowIndex < this.dataGridView1.RowCount - 1)
                        {
                            if (this.dataGridView1.Rows[rowIndex + 1].Cells["层底标高"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[rowIndex + 1].Cells["层底标高"].Value.ToString()))
                            {
                                double belowBottom = double.Parse(this.dataGridView1.Rows[rowIndex + 1].Cells["层底标高"].Value.ToString().Trim());
                                if (this.dataGridView1.Rows[rowIndex + 1].Cells["相同层数"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[rowIndex + 1].Cells["相同层数"].Value.ToString()))
                                {
                                    this.dataGridView1.Rows[rowIndex + 1].Cells["层高"].Value = ((bottom - belowBottom) / double.Parse(this.dataGridView1.Rows[rowIndex + 1].Cells["相同层数"].Value.ToString())).ToString("0.##");
                                }
                            }
                        }
                        // Walking up towards row 0, each named row gets base = the base of the row
                        // beneath + that row's height × count. Its own height and count are then
                        // read for the next step, and a row missing either ends the walk. With the
                        // defaults, 第4~32层 (base 8.7, height 2.9, count 29) gives row 0 a base of
                        // 92.8.
                        for (int i = rowIndex - 1; i > -1; i--)
                        {
                            if (this.dataGridView1.Rows[i].Cells["楼层名"].Value != null)
                            {
                                bottom += height * count;
                                this.dataGridView1.Rows[i].Cells["层底标高"].Value = bottom;
                                if (this.dataGridView1.Rows[i].Cells["层高"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[i].Cells["层高"].Value.ToString()))
                                {
                                    height = double.Parse(this.dataGridView1.Rows[i].Cells["层高"].Value.ToString().Trim());
                                    if (this.dataGridView1.Rows[i].Cells["相同层数"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[i].Cells["相同层数"].Value.ToString()))
                                    {
                                        count = int.Parse(this.dataGridView1.Rows[i].Cells["相同层数"].Value.ToString());
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the 1-based row number in the header. x moves 3 pixels left per extra digit to
        /// stay roughly centred, so row 9 starts at +10, row 10 at +7 and row 100 at +4.
        /// </summary>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            using (SolidBrush solidBrush = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor))
            {
                string s = Convert.ToString(e.RowIndex + 1, CultureInfo.CurrentUICulture);
                e.Graphics.DrawString(s, (e.InheritedRowStyle.Font ?? dataGridView.Font), solidBrush, (float)e.RowBounds.Location.X + 10f - (float)(((e.RowIndex + 1).ToString().Length - 1) * 3), (float)(e.RowBounds.Location.Y + 5));
            }
        }

        /// <summary>
        /// Only the grid row is removed; the overlay buttons keep their Tags and positions unless
        /// RemoveBtn is run as well.
        /// </summary>
        private void DeleteLayer(int rowIndex)
        {
            this.dataGridView1.Rows.RemoveAt(rowIndex);
        }

        /// <summary>
        /// Adds one floor next to the selected row: above it (lower index) when up is true,
        /// otherwise below. The selected name is parsed into its highest and lowest floor numbers,
        /// high and low, which name the new row. The three-argument updateName then renumbers the
        /// neighbours, and elevations are recalculated. An empty grid instead gets a single locked
        /// ground floor. With rows but no selection nothing happens.
        /// </summary>
        private void InsertLayer(bool up)
        {
            int selectedIndex = -1;
            if (this.dataGridView1.RowCount > 0)
            {
                if (this.dataGridView1.SelectedCells.Count > 0)
                {
                    if (this.dataGridView1.SelectedCells.Count > 0)
                    {
                        selectedIndex = this.dataGridView1.SelectedCells[0].RowIndex;
                        string floorName = this.dataGridView1.Rows[selectedIndex].Cells["楼层名"].Value.ToString();
                        int high = -1;
                        int low = -1;
                        // reg_int drops the 第/层/地下 text, so '第4~32层' gives '4~32' and '地下2层' gives
                        // '2' without a sign.
                        string digits = this.reg_int.Match(floorName).Value.Trim();
                        // 首层 counts as floor 1 going up and 0 going down. A range supplies both ends
                        // (low and high), and a single floor sets both. A name matching none
                        // of 首层, 第 or 地下 keeps −1 for both.
                        if (floorName.Contains("首层"))
                        {
                            high = 1;
                            low = 0;
                        }
                        else
                        {
                            if (floorName.Contains("第"))
                            {
                                if (!string.IsNullOrEmpty(digits))
                                {
                                    if (digits.Contains("~"))
                                    {
                                        string[] array = digits.Split(new char[]
                                        {
                                            '~'
                                        });
                                        low = int.Parse(array[0]);
                                        high = int.Parse(array[1]);
                                    }
                                    else
                                    {
                                        high = int.Parse(digits);
                                        low = high;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                if (floorName.Contains("地下"))
                                {
                                    if (!string.IsNullOrEmpty(digits))
                                    {
                                        high = int.Parse(digits);
                                        low = high;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                        // The new row's height is the selected row's own height; failing that, the
                        // row above's height is copied into the selected row first. When there is
                        // no row above, indexing row −1 throws and the catch writes 3.
                        double height = 3.0;
                        if (this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value.ToString()))
                        {
                            height = double.Parse(this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value.ToString());
                        }
                        else
                        {
                            try
                            {
                                if (this.dataGridView1.Rows[selectedIndex - 1].Cells["层高"].Value != null && !string.IsNullOrEmpty(this.dataGridView1.Rows[selectedIndex - 1].Cells["层高"].Value.ToString()))
                                {
                                    this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value = this.dataGridView1.Rows[selectedIndex - 1].Cells["层高"].Value;
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Data.Remove(ex.Data.Count - 1);
                                this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value = 3;
                            }
                        }
                        height = double.Parse(this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value.ToString());
                        // Rows.Insert at selectedIndex puts the new row there, so the selected row moves to
                        // selectedIndex + 1.
                        if (up)
                        {
                            if (selectedIndex > 0)
                            {
                                this.dataGridView1.Rows.Insert(selectedIndex, 1);
                            }
                            else
                            {
                                this.dataGridView1.Rows.Insert(0, 1);
                            }
                            if (!floorName.Contains("地下"))
                            {
                                // Above ground, for example with 第3层 selected at index 2, the new
                                // row at 2 becomes 第4层 and updateName counts upwards. Row 1 (count
                                // 29) becomes 第5~33层 and row 0 becomes 第34层, and elevations are
                                // recalculated from the shifted selected row.
                                this.dataGridView1.Rows[selectedIndex].Cells["楼层名"].Value = string.Format("第{0}层", high + 1);
                                this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value = height;
                                this.dataGridView1.Rows[selectedIndex].Cells["相同层数"].Value = 1;
                                this.updateName(selectedIndex, high + 1, true);
                                this.UpdateHeight(1, selectedIndex + 1);
                            }
                            else
                            {
                                // In the basement the new row takes the selected number and height
                                // 5. The selected row and everything below are renumbered from
                                // low + 1, so inserting above 地下1层 turns the old row into 地下2层.
                                this.dataGridView1.Rows[selectedIndex].Cells["楼层名"].Value = string.Format("地下{0}层", low);
                                this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value = 5;
                                this.dataGridView1.Rows[selectedIndex].Cells["相同层数"].Value = 1;
                                this.updateName(selectedIndex + 1, low + 1, false);
                                this.UpdateHeight(1, selectedIndex);
                            }
                        }
                        else
                        {
                            // The new row goes directly under the selected one, or is appended
                            // when the selection is the last row.
                            if (selectedIndex < this.dataGridView1.RowCount - 1)
                            {
                                this.dataGridView1.Rows.Insert(++selectedIndex, 1);
                            }
                            else
                            {
                                selectedIndex = this.dataGridView1.Rows.Add();
                            }
                            // Above ground the new row takes the selected row's low number and
                            // everything upward is renumbered, so below 第3层 the new row is 第3层 and
                            // the old one becomes 第4层. Below 首层 or a basement the new row is the
                            // next basement level, 地下(low + 1)层, with height 5. From 首层 (low 0)
                            // that is 地下1层.
                            if (!floorName.Contains("地下") && !floorName.Contains("首层"))
                            {
                                this.dataGridView1.Rows[selectedIndex].Cells["楼层名"].Value = string.Format("第{0}层", low);
                                this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value = height;
                                this.dataGridView1.Rows[selectedIndex].Cells["相同层数"].Value = 1;
                                this.updateName(selectedIndex, low, true);
                                this.UpdateHeight(1, selectedIndex + 1);
                            }
                            else
                            {
                                this.dataGridView1.Rows[selectedIndex].Cells["楼层名"].Value = string.Format("地下{0}层", low + 1);
                                this.dataGridView1.Rows[selectedIndex].Cells["层高"].Value = 5;
                                this.dataGridView1.Rows[selectedIndex].Cells["相同层数"].Value = 1;
                                this.updateName(selectedIndex, low + 1, false);
                                this.UpdateHeight(1, selectedIndex);
                            }
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // With no rows, the first one is a ground floor at 0.0 written by the
                // three-argument SetValue overload. Its name and count cells are locked like the
                // seeded 首层.
                selectedIndex = this.dataGridView1.Rows.Add();
                this.SetValue(selectedIndex, 0, 0.0);
                this.SetBackColor(selectedIndex, new string[]
                {
                    "楼层名",
                    "相同层数"
                });
            }
            // Every inserted row gets a fresh GUID Tag in place of a stored record ID, then its
            // overlay button, which also shifts the buttons at and below this index.
            this.dataGridView1.Rows[selectedIndex].Tag = Guid.NewGuid().ToString();
            this.AddBtn(selectedIndex);
        }

        /// <summary>
        /// Renumbers every floor on one side of rowIndex, starting from the name now in that row.
        /// The first 首层 row decides the side: rows at or above it count upward with 第 names, rows
        /// below count downward with 地下 names. With flag true, the row's own name is first rebuilt
        /// from its low number and count. Any parse failure is swallowed, leaving the remaining
        /// rows as they were.
        /// </summary>
        public void updateName(int rowIndex, bool flag = false)
        {
            try
            {
                // Stays 0 when no row contains 首层, so every row past row 0 is then treated as a
                // basement.
                int index = 0;
                foreach (DataGridViewRow dataGridViewRow in this.dataGridView1.Rows)
                {
                    if (dataGridViewRow.Cells["楼层名"].Value != null && !string.IsNullOrEmpty(dataGridViewRow.Cells["楼层名"].Value.ToString()))
                    {
                        if (dataGridViewRow.Cells["楼层名"].Value.ToString().Contains("首层"))
                        {
                            index = dataGridViewRow.Index;
                            break;
                        }
                    }
                }
                // Rebuilds the name from its first number and 相同层数; for example, '第4层' above
                // ground with count 3 becomes 第4~6层. A count below 1 writes 1 into the cell at
                // columnIndex, the last clicked or edited column.
                if (flag)
                {
                    int count = int.Parse(this.dataGridView1.Rows[rowIndex].Cells[3].Value.ToString());
                    string first = this.reg_int.Match(this.dataGridView1.Rows[rowIndex].Cells[0].Value.ToString()).Value;
                    if (first.IndexOf("~") > -1)
                    {
                        first = int.Parse(first.Split(new char[]
                        {
                            '~'
                        })[0].ToString()).ToString();
                    }
                    if (count > 1)
                    {
                        if (rowIndex < index)
                        {
                            this.dataGridView1.Rows[rowIndex].Cells[0].Value = string.Format("第{0}~{1}层", first, int.Parse(first) + count - 1);
                        }
                        else
                        {
                            this.dataGridView1.Rows[rowIndex].Cells[0].Value = string.Format("地下{0}~{1}层", first, int.Parse(first) + count - 1);
                        }
                    }
                    else
                    {
                        if (count == 1)
                        {
                            if (rowIndex < index)
                            {
                                this.dataGridView1.Rows[rowIndex].Cells[0].Value = string.Format("第{0}层", first);
                            }
                            else
                            {
                                this.dataGridView1.Rows[rowIndex].Cells[0].Value = string.Format("地下{0}层", first);
                            }
                        }
                        else
                        {
                            this.dataGridView1.Rows[rowIndex].Cells[columnIndex].Value = 1;
                            if (rowIndex < index)
                            {
                                this.dataGridView1.Rows[rowIndex].Cells[0].Value = string.Format("第{0}层", first);
                            }
                            else
                            {
                                this.dataGridView1.Rows[rowIndex].Cells[0].Value = string.Format("地下{0}层", first);
                            }
                        }
                    }
                }
                // high ends as the highest number in the name (1 for 首层) and is the counter both
                // loops continue from.
                string floorName = this.dataGridView1.Rows[rowIndex].Cells["楼层名"].Value.ToString();
                int high = -1;
                int low = -1;
                string digits = this.reg_int.Match(floorName).Value.Trim();
                if (floorName.Contains("首层"))
                {
                    high = 1;
                    low = 0;
                }
                else
                {
                    if (string.IsNullOrEmpty(digits))
                    {
                        return;
                    }
                    if (digits.Contains("~"))
                    {
                        string[] array = digits.Split(new char[]
                        {
                            '~'
                        });
                        low = int.Parse(array[0]);
                        high = int.Parse(array[1]);
                    }
                    else
                    {
                        high = int.Parse(digits);
                        low = high;
                    }
                }
                // Below ground, the following rows count on from high. With 地下1层 here, a count-2
                // row beneath becomes 地下2~3层 and the next row 地下4层. Bracket notes are not kept on
                // this side.
                if (rowIndex > index)
                {
                    for (int i = rowIndex + 1; i < this.dataGridView1.RowCount; i++)
                    {
                        if (this.dataGridView1.Rows[i].Cells[0].Value != null)
                        {
                            string text6 = this.dataGridView1.Rows[i].Cells[0].Value.ToString();
                            int count = int.Parse(this.dataGridView1.Rows[i].Cells["相同层数"].Value.ToString());
                            if (count > 1)
                            {
                                this.dataGridView1.Rows[i].Cells["楼层名"].Value = string.Format("地下{0}~{1}层", ++high, count + high - 1);
                                high += count - 1;
                            }
                            else
                            {
                                this.dataGridView1.Rows[i].Cells["楼层名"].Value = string.Format("地下{0}层", ++high);
                            }
                        }
                    }
                    return;
                }
                // Above ground, the rows above count up from high and keep their bracket notes.
                // Format arguments are evaluated left to right, so a range's end uses the already
                // incremented high. From 首层 the defaults come out as 第2层, 第3层, 第4~32层 (++high
                // gives 4, then 29 + 4 − 1 = 32), and 第33层.
                for (int j = rowIndex - 1; j >= 0; j--)
                {
                    if (this.dataGridView1.Rows[j].Cells[0].Value != null)
                    {
                        string text6 = this.dataGridView1.Rows[j].Cells[0].Value.ToString();
                        int count = int.Parse(this.dataGridView1.Rows[j].Cells["相同层数"].Value.ToString());
                        if (count > 1)
                        {
                            string note = string.Empty;
                            string cellName = string.Empty;
                            if (this.dataGridView1.Rows[j].Cells["楼层名"].Value != null && this.dataGridView1.Rows[j].Cells["楼层名"].Value != DBNull.Value)
                            {
                                cellName = this.dataGridView1.Rows[j].Cells["楼层名"].Value.ToString();
                            }
                            if (cellName.Contains("[") & cellName.Contains(']'))
                            {
                                if (cellName.IndexOf('[') > 0 && cellName.IndexOf('[') < cellName.IndexOf(']'))
                                {
                                    note = string.Format("[{0}]", cellName.Substring(cellName.IndexOf('[') + 1, cellName.IndexOf(']') - cellName.IndexOf('[') - 1));
                                }
                            }
                            this.dataGridView1.Rows[j].Cells["楼层名"].Value = string.Format("第{0}~{1}层{2}", ++high, count + high - 1, note);
                            high += count - 1;
                        }
                        else
                        {
                            string note = string.Empty;
                            string cellName = string.Empty;
                            if (this.dataGridView1.Rows[j].Cells["楼层名"].Value != null && this.dataGridView1.Rows[j].Cells["楼层名"].Value != DBNull.Value)
                            {
                                cellName = this.dataGridView1.Rows[j].Cells["楼层名"].Value.ToString();
                            }
                            if (cellName.Contains("[") & cellName.Contains(']'))
                            {
                                if (cellName.IndexOf('[') > 0 && cellName.IndexOf('[') < cellName.IndexOf(']'))
                                {
                                    note = string.Format("[{0}]", cellName.Substring(cellName.IndexOf('[') + 1, cellName.IndexOf(']') - cellName.IndexOf('[') - 1));
                                }
                            }
                            this.dataGridView1.Rows[j].Cells["楼层名"].Value = string.Format("第{0}层{1}", ++high, note);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.Remove(ex.Data.Count - 1);
            }
        }

        /// <summary>
        /// Overwrites names from rowIndex onward with consecutive numbers starting at code. up
        /// walks towards row 0 with 第 names; otherwise the walk goes towards the last row with 地下
        /// names. Ranges follow 相同层数, and bracket notes are not kept. An error such as an empty
        /// count stops the walk silently.
        /// </summary>
        public void updateName(int rowIndex, int code, bool up)
        {
            try
            {
                if (up)
                {
                    for (int i = rowIndex; i >= 0; i--)
                    {
                        if (this.dataGridView1.Rows[i].Cells[0].Value != null)
                        {
                            string text = this.dataGridView1.Rows[i].Cells[0].Value.ToString();
                            int count = int.Parse(this.dataGridView1.Rows[i].Cells["相同层数"].Value.ToString());
                            if (count > 1)
                            {
                                // code++ is evaluated before count + code − 2, so with code 5 and
                                // count 29 the name is 第5~33层, and code then advances to 34.
                                this.dataGridView1.Rows[i].Cells["楼层名"].Value = string.Format("第{0}~{1}层", code++, count + code - 2);
                                code += count - 1;
                            }
                            else
                            {
                                this.dataGridView1.Rows[i].Cells["楼层名"].Value = string.Format("第{0}层", code++);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = rowIndex; i < this.dataGridView1.RowCount; i++)
                    {
                        if (this.dataGridView1.Rows[i].Cells[0].Value != null)
                        {
                            string text = this.dataGridView1.Rows[i].Cells[0].Value.ToString();
                            int count = int.Parse(this.dataGridView1.Rows[i].Cells["相同层数"].Value.ToString());
                            if (count > 1)
                            {
                                // Same counting downward: with code 2 and count 3 the name is
                                // 地下2~4层, and code moves on to 5.
                                this.dataGridView1.Rows[i].Cells["楼层名"].Value = string.Format("地下{0}~{1}层", code++, count + code - 2);
                                code += count - 1;
                            }
                            else
                            {
                                this.dataGridView1.Rows[i].Cells["楼层名"].Value = string.Format("地下{0}层", code++);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.Remove(ex.Data.Count - 1);
            }
        }

        public void UpdateValue(int rowIndex, bool up)
        {
            if (up)
            {
                for (int i = rowIndex; i > -1; i--)
                {
                    string text = this.dataGridView1.Rows[rowIndex].Cells["楼层名"].Value.ToString();
                    int high = -1;
                    int low = -1;
                    string digits = this.reg_int.Match(text).Value.Trim();
                    if (text.Contains("首层"))
                    {
                        high = 1;
                        low = 0;
                    }
                    else
                    {
                        if (!text.Contains("第"))
                        {
                            if (text.Contains("地下"))
                            {
                                if (string.IsNullOrEmpty(digits))
                                {
                                    return;
                                }
                                high = int.Parse(digits);
                                low = high;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(digits))
                            {
                                return;
                            }
                            if (digits.Contains("~"))
                            {
                                string[] array = digits.Split(new char[]
                                {
                                    '~'
                                });
                                low = int.Parse(array[0]);
                                high = int.Parse(array[1]);
                            }
                            else
                            {
                                high = int.Parse(digits);
                                low = high;
                            }
                        }
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Locks cells by colour only; the lock is enforced in dataGridView1_CellClick, which
        /// compares against this colour.
        /// </summary>
        public void SetBackColor(int rowIndex, params string[] columnName)
        {
            string[] array = columnName;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                DataGridViewCellStyle style = this.dataGridView1.Rows[rowIndex].Cells[text].Style;
                style.BackColor = this.clr_Forbid;
            }
        }

        /// <summary>
        /// Writes a whole floor row: positive codes give 第n层, zero gives 首层, and negative codes
        /// give the 地下 form with the number as passed. Height, base and count are written
        /// unchanged.
        /// </summary>
        private void SetValue(int rowIndex, int layerCode, double layerheight, double downlayerheight = 0, int layercount = 1)
        {
            if (layerCode < 0)
            {
                this.dataGridView1.Rows[rowIndex].Cells["楼层名"].Value = string.Format("地下{0}层", layerCode);
            }
            else
            {
                if (layerCode > 0)
                {
                    this.dataGridView1.Rows[rowIndex].Cells["楼层名"].Value = string.Format("第{0}层", layerCode);
                }
                else
                {
                    this.dataGridView1.Rows[rowIndex].Cells["楼层名"].Value = "首层";
                }
            }
            this.dataGridView1.Rows[rowIndex].Cells["层高"].Value = layerheight;
            this.dataGridView1.Rows[rowIndex].Cells["层底标高"].Value = downlayerheight;
            this.dataGridView1.Rows[rowIndex].Cells["相同层数"].Value = layercount;
        }

        private void SetXData(string type, string value, AcadLWPolyline pline)
        {
        }

        /// <summary>
        /// Collects one Layer per distinct floor label found among the texts, such as '3F', '4~6层'
        /// or '-1楼', case-insensitive. Each Layer is anchored at the centre of the first matching
        /// text's bounding box. Every matching text, duplicates included, is removed from the
        /// caller's list, so texts afterwards holds only the other labels.
        /// </summary>
        public List<Layer> GetBasicLayer(List<AcadText> texts, List<AcadMText> mtexts)
        {
            Regex regex = new Regex("(((-|\\+)?\\d+~\\d+)|((-|\\+)?\\d+))(F|层|楼)", RegexOptions.IgnoreCase);
            List<Layer> list = new List<Layer>();
            for (int i = 0; i < texts.Count; i++)
            {
                AcadText text = texts[i];
                string name = regex.Match(text.TextString).Value;
                if (!string.IsNullOrEmpty(name))
                {
                    // GetBoundingBox returns the two corners as object; they are cast to double
                    // arrays with X at [0] and Y at [1].
                    text.GetBoundingBox(out object minPoint, out object maxPoint);
                    Layer layer = list.FirstOrDefault(predicate => predicate.Name == name);
                    if (layer == null)
                    {
                        layer = new Layer();
                        list.Add(layer);
                        layer.Name = name;
                        double[] min = minPoint as double[];
                        double[] max = maxPoint as double[];
                        layer.NPosition = new double[]
                        {
                            (min[0] + max[0]) / 2.0,
                            (min[1] + max[1]) / 2.0
                        };
                    }
                    // i-- keeps the loop on the element that slides into the removed slot.
                    texts.RemoveAt(i--);
                }
            }
            return list;
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            this.InsertLayer(true);
        }

        /// <summary>
        /// Backs the 显示跨层点 button. The dialog is hidden while DBFunction.ShowCross(false) runs, and
        /// any failure is logged as a warning. The dialog is then shown again and brought to the
        /// front either way.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            this.Hide();
            try
            {
                DBFunction.ShowCross(false);
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
            }
            this.Show();
            SetForegroundWindow(this.Handle);
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            this.InsertLayer(false);
        }

        /// <summary>
        /// Backs the 显示所有楼层基点 button, with the same hide, log and restore sequence around
        /// DBFunction.ShowCross(true).
        /// </summary>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            this.Hide();
            try
            {
                DBFunction.ShowCross(true);
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
            }
            this.Show();
            SetForegroundWindow(this.Handle);
        }

        /// <summary>
        /// 单元格单击，设置单元格的编辑方式，并在状态栏显示楼层名称的备注提示
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            this.rowIndex = e.RowIndex;
            this.columnIndex = e.ColumnIndex;
            if (this.rowIndex > -1)
            {
                if (this.columnIndex > -1)
                {
                    Color backColor = this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Style.BackColor;
                    // A cell can be edited by keystroke or F2 unless it has the locked colour (a
                    // cell whose value contains 首层 overrides this) or lies in the 备注 column. Any
                    // other cell can only be changed from code.
                    if ((backColor != this.clr_Forbid || this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Value.ToString().Contains("首层")) && this.dataGridView1.Columns[this.columnIndex].HeaderText != "备注")
                    {
                        this.dataGridView1.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                    }
                    else
                    {
                        this.dataGridView1.EditMode = DataGridViewEditMode.EditProgrammatically;
                    }
                    this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Selected = true;
                    if (this.columnIndex == 0)
                    {
                        object value = this.dataGridView1.Rows[this.rowIndex].Cells[this.columnIndex].Value;
                        if (value != null && value != DBNull.Value && !string.IsNullOrEmpty(value.ToString()))
                        {
                            this.toolStripStatusLabel1.Text = string.Format("如果不同或需要修改楼层名称请在楼层后面加中括号用来备注。如：{0}【夹层/避难层】", value);
                            return;
                        }
                    }
                    this.toolStripStatusLabel1.Text = null;
                    return;
                }
            }
            this.toolStripStatusLabel1.Text = null;
        }


        /// <summary>
        /// 添加选择楼层按钮
        /// </summary>
        /// <param name="rowIndex"></param>
        private void AddBtn(int rowIndex)
        {
            // MoveBtn runs first, so buttons already on this row and below shift down before the
            // new button takes this index.
            this.MoveBtn(rowIndex);
            this.dataGridView1.ClearSelection();
            Button button = new Button();
            button.Name = "GetAeraBtn";
            button.Text = "…";
            button.FlatAppearance.BorderColor = Color.White;
            button.FlatAppearance.BorderSize = 0;
            button.FlatStyle = FlatStyle.Flat;
            button.BackColor = Color.FromArgb(240, 255, 255);
            button.Click += this.btn_Click;
            button.Tag = rowIndex;
            Point location = this.dataGridView1.Location;
            // The button covers column 4 (划分范围) of the row, offset by the grid's Location. Its
            // position is fixed here and recomputed only by MoveBtn and RemoveBtn.
            Rectangle cellDisplayRectangle = this.dataGridView1.GetCellDisplayRectangle(4, rowIndex, true);
            button.Size = new Size(cellDisplayRectangle.Width - 1, cellDisplayRectangle.Height - 1);
            button.Location = new Point(location.X + cellDisplayRectangle.X, location.Y + cellDisplayRectangle.Y);
            this.Controls.Add(button);
            button.BringToFront();
            button.Focus();
            this.btns.Add(button);
            this.dataGridView1.Rows[rowIndex].Cells[2].Selected = true;
        }

        /// <summary>
        /// 将指定行及其后各行的按钮下移一行
        /// </summary>
        private void MoveBtn(int Index)
        {
            if (this.btns != null)
            {
                // Each button is tested before its Tag changes, so every button with Tag >= Index
                // moves exactly once. For example, inserting at 2 with buttons tagged 0–4 moves
                // buttons 2, 3 and 4 to rows 3, 4 and 5.
                IEnumerable<Button> buttons = this.btns.Where(predicate => (int)predicate.Tag >= Index);
                if (buttons != null)
                {
                    int row = -1;
                    foreach (Button button in buttons)
                    {
                        row = (int)button.Tag;
                        button.Location = default(Point);
                        Point location = this.dataGridView1.Location;
                        Rectangle cellDisplayRectangle = this.dataGridView1.GetCellDisplayRectangle(4, ++row, true);
                        button.Size = new Size(cellDisplayRectangle.Width - 1, cellDisplayRectangle.Height - 1);
                        button.Location = new Point(location.X + cellDisplayRectangle.X, location.Y + cellDisplayRectangle.Y);
                        button.Tag = row;
                    }
                }
            }
        }

        /// <summary>
        /// 将指定行之后各行的按钮上移一行
        /// </summary>
        private void RemoveBtn(int index)
        {
            if (this.btns == null)
            {
                return;
            }
            // Buttons after index move up one row and take their Tag minus one, so after deleting
            // row 2 the buttons tagged 3 and 4 become 2 and 3.
            IEnumerable<Button> buttons = this.btns.Where(predicate => (int)predicate.Tag > index);
            if (buttons != null)
            {
                int row = -1;
                foreach (Button button in buttons)
                {
                    row = (int)button.Tag;
                    button.Location = default(Point);
                    Point location = this.dataGridView1.Location;
                    Rectangle cellDisplayRectangle = this.dataGridView1.GetCellDisplayRectangle(4, --row, true);
                    button.Size = new Size(cellDisplayRectangle.Width - 1, cellDisplayRectangle.Height - 1);
                    button.Location = new Point(location.X + cellDisplayRectangle.X, location.Y + cellDisplayRectangle.Y);
                    button.Tag = row;
                }
            }
        }

        /// <summary>
        /// 点击选择楼层自定义按钮
        /// </summary>
        /// <param name="sender">按钮图标</param>
        /// <param name="e"></param>
        private void btn_Click(object sender, EventArgs e)
        {
            // Tag must be the button's current row index, which MoveBtn and RemoveBtn maintain.
            // Missing cell values fall back to 未命名楼层, count 1, height 3 and base 0. The values go
            // to DBFunction.func_AddLayer along with the form, the grid and the button.
            int rowIndex = (int)(sender as Button).Tag;
            DataGridViewRow dataGridViewRow = this.dataGridView1.Rows[rowIndex];
            string floorName = dataGridViewRow.Cells["楼层名"].Value == null ? "未命名楼层" : dataGridViewRow.Cells["楼层名"].Value.ToString();
            string count = (dataGridViewRow.Cells["相同层数"].Value != null) ? dataGridViewRow.Cells["相同层数"].Value.ToString() : "1";
            string height = (dataGridViewRow.Cells["层高"].Value != null) ? dataGridViewRow.Cells["层高"].Value.ToString() : "3";
            string bottom = (dataGridViewRow.Cells["层底标高"].Value != null) ? dataGridViewRow.Cells["层底标高"].Value.ToString() : "0";
            DataGridView dataGridView = this.dataGridView1;
            DBFunction.func_AddLayer(this, dataGridView, sender as Button, floorName, count, height, bottom);
        }

        /// <summary>
        /// These IMessageFilter members take effect once this object is registered through
        /// CoRegisterMessageFilter. Returning 0 (SERVERCALL_ISHANDLED) accepts every incoming call.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        /// <summary>
        /// 1 is PENDINGMSG_WAITNOPROCESS: keep waiting for the outgoing call without dispatching
        /// the pending message.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        /// <summary>
        /// A value of 100 or more tells COM to retry a call rejected as busy after that many
        /// milliseconds, here one second, instead of failing it with RPC_E_CALL_REJECTED.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            return 1000;
        }


        /// <summary>
        /// 双击楼层行，定位该楼层对应的图形
        /// </summary>
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only rows whose name cell holds a handle list can be located; the double-click is
            // ignored for others and for header clicks.
            if (e.RowIndex >= 0)
            {
                DataGridViewRow dataGridViewRow = this.dataGridView1.Rows[e.RowIndex];
                if (dataGridViewRow.Cells[0].Tag != null)
                {
                    List<string> list = dataGridViewRow.Cells[0].Tag as List<string>;
                    if (list != null)
                    {
                        DBFunction.func_Location(list);
                    }
                }
            }
        }




        /// <summary>
        /// Floor label found in drawing text: Name holds the matched label, MinCode and MaxCode the
        /// numeric range parsed from it, and NPosition the label's centre point.
        /// </summary>
        public class Layer
        {
            private string name;

            private string height;

            private int count;

            private int maxCode;

            private int minCode;

            private double[] nPosition;

            private double[] hPosition;

            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    this.name = value;
                    // The setter parses on assignment. With '~', as in '4~6层', the F/f/层/楼 marks
                    // are stripped and the parts give MinCode 4, MaxCode 6 and Count 3. Otherwise,
                    // as in '-1F', MinCode and MaxCode are both −1 and Count is 1. A name without
                    // digits makes int.Parse throw.
                    if (value.Contains("~"))
                    {
                        string[] array = this.name.Replace("F", "").Replace("f", "").Replace("层", "").Replace("楼", "").Split(new char[]
                        {
                            '~'
                        });
                        this.MinCode = int.Parse(array[0]);
                        this.MaxCode = int.Parse(array[1]);
                    }
                    else
                    {
                        string value2 = this.name.Replace("F", "").Replace("f", "").Replace("楼", "");
                        this.MinCode = int.Parse(value2.Replace("层", ""));
                        this.MaxCode = this.MinCode;
                    }
                    this.Count = this.MaxCode - this.MinCode + 1;
                }
            }

            public string Height
            {
                set => height = value;
            }

            public int Count
            {
                set
                {
                    count = value;
                }
            }

            public int MaxCode
            {
                get
                {
                    return maxCode;
                }
                set
                {
                    maxCode = value;
                }
            }

            public int MinCode
            {
                get
                {
                    return minCode;
                }
                set
                {
                    minCode = value;
                }
            }

            public double[] NPosition
            {
                set
                {
                    nPosition = value;
                }
            }

            public double[] HPosition
            {
                get
                {
                    return hPosition;
                }
                set
                {
                    hPosition = value;
                }
            }
        }
    }
}
