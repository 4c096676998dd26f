/*
 * Part of a lighting calculation form whose grid rows hold fixtures, with a name column and value
 * columns. ExtendData rebuilds a single switch box or junction box summary row from the other
 * rows, and uses GetLastRowIndex to place it just above the trailing empty rows. The mouse
 * handlers let a drag copy one cell down a column. BlockExtract moves block recognition results
 * onto the UI thread and appends matched counts to cells whose column is tied to the same CAD
 * layer. DefWndProc answers custom window messages by sending length, count or text requests for
 * the active grid, and button4 hands off to the floor-by-system form, which calls back
 * ShowFormAction to return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CADLocation;
using System.Data.SQLite;

namespace ALRELIN._0._1
{
    public partial class 灯具计算窗口 : System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// Builds one summary row from the grid and replaces any earlier row of the same kind. With
        /// kaiguan true it is a 开关盒 row whose cells join the selected rows' values; otherwise it is
        /// a 接线盒 row that joins the unselected rows' values.
        /// </summary>
        public void ExtendData(bool kaiguan)
        {
            // Indexes of the value columns to be joined: every column except the name column and
            // those whose header contains 设备, 规格 or 高度.
            List<int> valueColumns = new List<int>();
            // Stays -1 when no header contains 名称, which ends the method before anything is
            // changed; with several matching headers the last one wins.
            int name = -1;
            foreach (DataGridViewColumn i in dataGridView1.Columns)
            {
                if (i.HeaderText.Contains("名称"))
                {
                    name = i.Index;
                    continue;
                }
                if (i.HeaderText.Contains("设备") ||
                    i.HeaderText.Contains("规格") ||
                    i.HeaderText.Contains("高度"))
                {
                    continue;
                }
                valueColumns.Add(i.Index);
            }
            if (name == -1)
            {
                return;
            }
            List<int> selectlist = new List<int>();
            List<int> unselectlist = new List<int>();
            // Walks upward so that RemoveAt does not shift rows not yet visited. Only rows of the
            // kind being rebuilt are removed, and a name containing both words counts as 开关盒.
            for (int i = dataGridView1.Rows.Count-1; i >=0 ; i--)
            {
                object value = dataGridView1.Rows[i].Cells[name].Value;
                if (value == null)
                    continue;
                string comment = value.ToString().Trim();
                if (string.IsNullOrEmpty(comment))
                    continue;
                if (comment.Contains("开关盒"))
                {
                    if (kaiguan)
                        dataGridView1.Rows.RemoveAt(i);
                    continue;
                }
                if (comment.Contains("接线盒"))
                {
                    if (!kaiguan)
                        dataGridView1.Rows.RemoveAt(i);
                    continue;
                }
            }
            // The selection is read after the removals, so its row indexes match the current rows.
            // Each selected row is tinted light green and recorded once, even when several of its
            // cells are selected.
            foreach (DataGridViewCell item in dataGridView1.SelectedCells)
            {
                if (!selectlist.Contains(item.RowIndex))
                {
                    dataGridView1.Rows[item.RowIndex].DefaultCellStyle.BackColor = Color.FromArgb(128, 255, 128);
                    selectlist.Add(item.RowIndex);
                }
            }
            // Every other row becomes a junction box source, in ascending order. Blank rows land
            // here too but add nothing, because empty cells are skipped below.
            foreach (DataGridViewRow item in dataGridView1.Rows)
            {
                if (!selectlist.Contains(item.Index))
                    unselectlist.Add(item.Index);
            }
            // Sorting keeps the joined values in top-to-bottom order, whatever order the cells
            // were selected in.
            selectlist = selectlist.OrderBy(pre => pre).ToList();
            Dictionary<int, List<string>> selectvalues = new Dictionary<int, List<string>>();
            Dictionary<int, List<string>> unselectvalues = new Dictionary<int, List<string>>();
            // For each value column, collects the trimmed non-empty texts of the selected rows and
            // of the unselected rows separately. Example: selected rows holding 2, nothing and 4
            // in one column give the list 2, 4.
            foreach (int valueColumnIndex in valueColumns)
            {
                List<string> slvalue = new List<string>();
                foreach (int pre in selectlist)
                {
                    object value = dataGridView1.Rows[pre].Cells[valueColumnIndex].Value;
                    if (value == null)
                        continue;
                    string comment = value.ToString().Trim();
                    if (string.IsNullOrEmpty(comment))
                        continue;
                    slvalue.Add(comment);
                }
                selectvalues.Add(valueColumnIndex, slvalue);

                List<string> unslvalues = new List<string>();
                foreach (int pre in unselectlist)
                {
                    object value = dataGridView1.Rows[pre].Cells[valueColumnIndex].Value;
                    if (value == null)
                        continue;
                    string comment = value.ToString().Trim();
                    if (string.IsNullOrEmpty(comment))
                        continue;
                    unslvalues.Add(comment);
                }
                unselectvalues.Add(valueColumnIndex, unslvalues);
            }
            // Returns -1 only for a grid with no rows, in which case no summary row is added.
            int lastindex = GetLastRowIndex();
            if (lastindex == -1)
                return;
            if (kaiguan)
            {
                // A blank row is inserted at that index, which pushes the trailing empty rows
                // down, and is then filled. A column with no values stays blank. Example: the list
                // 2, 4 becomes the text 2+4.
                dataGridView1.Rows.Insert(lastindex, new object[] { });
                dataGridView1.Rows[lastindex].Cells[name].Value = "开关盒";
                foreach (KeyValuePair<int, List<string>> item in selectvalues)
                {
                    if (item.Value != null && item.Value.Count > 0)
                        dataGridView1.Rows[lastindex].Cells[item.Key].Value = string.Join("+", item.Value);
                }
            }
            else
            {
                dataGridView1.Rows.Insert(lastindex, new object[] { });
                dataGridView1.Rows[lastindex].Cells[name].Value = "接线盒";
                foreach (KeyValuePair<int, List<string>> item in unselectvalues)
                {
                    if (item.Value != null && item.Value.Count > 0)
                        dataGridView1.Rows[lastindex].Cells[item.Key].Value = string.Join("+", item.Value);
                }
            }
        }

        /// <summary>
        /// Gives the index of the first row in the block of empty rows at the bottom of the grid; a
        /// row is empty when every cell is null or whitespace. Example: rows 0–4 with only rows 0–2
        /// filled return 3, all rows empty return 0, and no rows return -1.
        /// </summary>
        public int GetLastRowIndex()
        {
            int last = dataGridView1.Rows.Count == 0 ? -1 : dataGridView1.Rows.Count;
            bool breakout = false;
            for (int row = dataGridView1.Rows.Count - 1; row >= 0; row--)
            {
                foreach (DataGridViewColumn col in dataGridView1.Columns)
                {
                    // One non-blank cell marks the row as content and stops the upward search.
                    if (dataGridView1.Rows[row].Cells[col.Index].Value != null
                        && !string.IsNullOrEmpty(dataGridView1.Rows[row].Cells[col.Index].Value.ToString().Trim()))
                    {
                        breakout = true;
                        break;
                    }
                }
                if (breakout)
                    break;
                else
                {
                    last = row;
                    continue;
                }
            }
            return last;
        }

        #region 表格
        /// <summary>
        /// Remembers where the mouse went down, so the mouse-up handler knows the source cell of a
        /// fill.
        /// </summary>
        private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            selectRowIndex = e.RowIndex;
            selectCellIndex = e.ColumnIndex;
        }

        /// <summary>
        /// Fills down: when the button is released on a lower row while isControlDown is set, the
        /// pressed cell's value is copied into the same column of each row after the pressed one,
        /// through the released one. Example: pressing row 2 and releasing on row 5 copies row 2's
        /// value into rows 3, 4 and 5.
        /// </summary>
        private void dataGridView1_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Pressing or releasing on a header, or releasing on the starting row, cancels the fill
            // and clears the flag, so a later plain drag does not fill.
            if (e.RowIndex == -1)
            {
                isControlDown = false;
                return;
            }
            if (e.ColumnIndex == -1)
            {
                isControlDown = false;
                return;
            }
            if (selectRowIndex == e.RowIndex || selectRowIndex < 0 || selectCellIndex < 0)
            {
                isControlDown = false;
                return;
            }
            // Without isControlDown the drag is an ordinary selection.
            if (!isControlDown)
            {
                return;
            }
            DataGridViewRow source = dataGridView1.Rows[selectRowIndex];
            // The loop runs only downward; releasing above the pressed row copies nothing but
            // still clears the flag.
            for (int i = (selectRowIndex + 1); i <= e.RowIndex; i++)
            {
                DataGridViewRow target = dataGridView1.Rows[i];
                target.Cells[selectCellIndex].Value = source.Cells[selectCellIndex].Value;
            }
            isControlDown = false;
        }
        #endregion

        #region 顶部按钮
        /// <summary>
        /// BeginInvoke queues BlockExtractMethod on the form's UI thread and returns at once, so
        /// the caller need not be on that thread and the grid is only touched there.
        /// </summary>
        private void BlockExtract(object obj)
        {
            BlockExtractDelegate blockExtract = new BlockExtractDelegate(BlockExtractMethod);
            object[] paramarr = new object[] { obj };
            this.BeginInvoke(blockExtract, paramarr);
        }

        /// <summary>
        /// Expects a non-empty Dictionary&lt;string, ResultLayer&gt;; any other object is ignored.
        /// </summary>
        private void BlockExtractMethod(object obj)
        {
            if (obj == null)
            {
                return;
            }
            Dictionary<string, ResultLayer> dicLayers = obj as Dictionary<string, ResultLayer>;
            if (dicLayers == null || dicLayers.Count <= 0)
            {
                return;
            }
            #region 图块识别
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                if (item.Tag == null || !(item.Tag is InteropLayer))
                    continue;
                InteropLayer interop = item.Tag as InteropLayer;
                // Only the dictionary's first entry is compared with the column's layer tag; its
                // DocTag and Handle must equal the tag's DocGuid and Handle.
                ResultLayer firstresult = dicLayers.Select(pre => pre.Value).FirstOrDefault();
                if (firstresult.DocTag != interop.DocGuid
                       || firstresult.Handle != interop.Handle)
                {
                    continue;
                }
                Dictionary<int, List<string>> deletedhandle = new Dictionary<int, List<string>>();
                foreach (DataGridViewRow item1 in dataGridView1.Rows)
                {
                    deletedhandle.Add(item1.Index, new List<string>());
                    if (item1.Cells[item.Index].Tag == null)
                        continue;
                    // A cell takes part only if its Tag is a dictionary with a 图块识别 list of
                    // DBResult entries.
                    var value = item1.Cells[item.Index].Tag as Dictionary<string, List<DBResult>>;
                    if (value == null)
                        continue;
                    if (!value.ContainsKey("图块识别"))
                        continue;
                    var blockResults = value["图块识别"];
                    string comment = "";
                    if (item1.Cells[item.Index].Value != null)
                    {
                        comment = item1.Cells[item.Index].Value.ToString().Trim();
                    }
                    foreach (DBResult item2 in blockResults)
                    {
                        //图块实体
                        if (item2.Handles == null)
                            continue;
                        foreach (var layer in dicLayers)
                        {
                            int count = 0;
                            // Each of the layer's handles found in the result is removed from that
                            // result's Handles. This changes the stored Tag, so the same handle is
                            // not counted again on a later call.
                            foreach (var item3 in layer.Value.Handles)
                            {
                                string value1 = item2.Handles.Find(pre => pre == item3);
                                if (!string.IsNullOrEmpty(value1))
                                {
                                    deletedhandle[item1.Index].Add(value1);
                                    item2.Handles.Remove(value1);
                                    count++;
                                }
                            }
                            // Each layer with at least one match appends -count to the cell text.
                            // Example: text 5 with two layers matching 3 and 1 handles becomes
                            // 5-3-1.
                            if (count > 0)
                                comment = string.Format("{0}-{1}", comment, count).Trim();
                        }
                    }
                    item1.Cells[item.Index].Value = comment;
                }
                // Only the first column whose tag matches is processed.
                break;
            }
            #endregion
        }

        /// <summary>
        /// Saves the grid and hides this form before switching. An already open floor-by-system
        /// form is only focused, so only one is created; creating a new one needs a SystemModel
        /// selected in com_System.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            SaveDataGridView();
            this.Hide();
            foreach (Form item in Application.OpenForms)
            {
                if (item is Frm_FloorToOtherSystems)
                {
                    item.Focus();
                    return;
                }
            }
            Frm_FloorToOtherSystems floorForm = new Frm_FloorToOtherSystems((this.com_System.SelectedItem as SystemModel).ID, this.com_System.Text.Trim());
            // The callback lets the other form bring this hidden form back through ShowFormAction.
            floorForm.action = new Action(ShowFormAction);
            floorForm.TopMost = true;
            floorForm.Show();
        }

        private void ShowFormAction()
        {
            this.Show();
            this.Focus();
            // Besides Focus, SetForegroundWindow asks Windows to bring this window's handle to the
            // foreground.
            SetForegroundWindow((IntPtr)this.Handle);
        }
        #endregion

        #region 底层窗口处理
        /// <summary>
        /// Handles message 96 before the default processing: WParam chooses the request and LParam
        /// must equal RightMenu.Enable. Each request checks that the grid or its cell editor is the
        /// active control, passes that control to BasicCADFunc and sends a named command through
        /// DBFunction.func_SendCommand. When the check fails, IPCServer.isLeisure is set true and
        /// no command is sent.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            Control control;
            int currentline;
            string floor = "";
            int floorrow;
            if (m.Msg == 96)
            {
                switch ((int)m.WParam) //如果是pinvoke的话一定要这样子强制转换
                {
                    case (int)Type_ActiveForm.选择长度:
                        if ((int)m.LParam == ((int)RightMenu.Enable))
                        {
                            control = this.ActiveControl;
                            if (control is DataGridViewTextBoxEditingControl
                                || control is DataGridView)
                            {
                                // The selected SystemModel is stored under the SystemModel key
                                // before the command is sent; GetLength gets four null arguments.
                                BasicCADFunc.SetData("SystemModel", (this.com_System.SelectedItem as SystemModel));
                                BasicCADFunc.SetControl(control);
                                DBFunction.func_SendCommand(BasicCADFunc.action, "GetLength", this, true, true, true, new object[4]);
                            }
                            else
                            {
                                IPCServer.isLeisure = true; break;
                            }
                        }
                        break;
                    case (int)Type_ActiveForm.选择数量:
                        if ((int)m.LParam == ((int)RightMenu.Enable))
                        {
                            control = this.ActiveControl;
                            if (control is DataGridViewTextBoxEditingControl
                                || control is DataGridView)
                            {
                                // floor stays empty unless a cell is selected, a column named 距地高度
                                // exists and that row's cell has a value. Example: a cell holding
                                // " 2.5 " is passed as 2.5.
                                if (dataGridView1.SelectedCells.Count > 0)
                                {
                                    currentline = dataGridView1.SelectedCells[0].RowIndex;
                                    if (currentline > -1)
                                    {
                                        if (this.dataGridView1.Columns.Contains("距地高度"))
                                        {
                                            floorrow = this.dataGridView1.Columns["距地高度"].Index;
                                            if (floorrow > -1)
                                            {
                                                floor = this.dataGridView1.Rows[currentline].Cells[floorrow].Value == null ? "" : this.dataGridView1.Rows[currentline].Cells[floorrow].Value.ToString().Trim();
                                            }
                                        }
                                    }
                                }
                                BasicCADFunc.SetData("SystemModel", (this.com_System.SelectedItem as SystemModel));
                                BasicCADFunc.SetControl(control);
                                // The height goes as the fourth argument of GetCount; the first
                                // three are null.
                                DBFunction.func_SendCommand(BasicCADFunc.action, "GetCount", this, true, true, true, new object[] { null, null, null, floor });
                            }
                            else
                            {
                                IPCServer.isLeisure = true; break;
                            }
                        }
                        break;
                    case (int)Type_ActiveForm.被激活:
                        break;
                    case (int)Type_ActiveForm.获得文字:
                        if ((int)m.LParam == ((int)RightMenu.Enable))
                        {
                            control = this.ActiveControl;
                            // Text requests use the same active control check but set no
                            // SystemModel; GetText gets the text colour's RGB, true and 256.
                            if (!(control is DataGridViewTextBoxEditingControl)
                                && !(control is DataGridView))
                            {
                                IPCServer.isLeisure = true; break;
                            }
                            BasicCADFunc.SetControl(control);
                            DBFunction.func_SendCommand(BasicCADFunc.action, "GetText", this, true, true, true, new object[] { CADLocation.DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
                        }
                        break;
                    default:
                        break;
                }
            }
            // Every message, handled or not, still reaches the base default processing.
            base.DefWndProc(ref m);
        }
        #endregion

        /// <summary>
        /// Hands this form to BasicCADFunc each time it is activated, so the form set there is
        /// always the most recently activated one.
        /// </summary>
        private void 灯具计算窗口_Activated(object sender, EventArgs e)
        {
            BasicCADFunc.SetForm(this);
        }
    }
}
