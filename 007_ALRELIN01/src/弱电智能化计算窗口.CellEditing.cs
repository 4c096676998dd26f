/*
 * Runs the low-voltage calculation grid's keyboard-driven editing, in which digit keys are tracked
 * in a shared list while F1 and F2 hide the window, take a length or a count from CAD and insert
 * the result into the formula at the caret. Two editors share this flow: the grid's own editing
 * control, which attaches CAD results to a WeakCurrentModel through SetLocation, and a floating
 * textBox, which stores its results in its Tag until textBox_LostFocus writes the text, the model
 * and the location back into the row. LostFocus is detached while the window is hidden for a pick
 * and reattached afterwards, so the floating box is not committed halfway through. Menu handlers
 * delete the selected rows, or add and remove the "只计配管" mark in the 标注 cell and the 名称 text.
 */
using CADLocation;
using MouseKeyboardActivityMonitor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        #region ============ 表格编辑 ============

        /// <summary>
        /// Only the 计算式 column goes on to key handling and CAD picking. Key presses in the 名称 and
        /// 规格 columns, and in every other column, return straight away.
        /// </summary>
        private void editControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (dgv_data.Columns[dgv_data.CurrentCell.ColumnIndex].Name == "名称" || dgv_data.Columns[dgv_data.CurrentCell.ColumnIndex].Name == "规格")
            {
                return;
            }

            if (dgv_data.Columns[dgv_data.CurrentCell.ColumnIndex].Name == "计算式")
            {
                #region ============ 数字按键 ============
                // Top-row keys 48–57 give a digit by subtracting 48, so KeyValue 53 records "5". A
                // shifted top-row press types a symbol, so nothing is recorded, but the method
                // still returns. Any key that is not a digit, a decimal point or backspace calls
                // Add_BlockToCenter and then falls through to the function-key switch.
                if (e.KeyValue >= 48 && e.KeyValue <= 57)
                {
                    if (!e.Shift)
                        list.Add((e.KeyValue - 48).ToString());
                    return;
                }
                else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                {
                    // Numpad keys 96–105 are offset by 96, so KeyValue 99 records "3".
                    list.Add((e.KeyValue - 96).ToString());
                    return;
                }
                else if (e.KeyValue == 110 || e.KeyValue == 190)
                {
                    // 110 is the numpad decimal key and 190 is the main period key. Both record
                    // ".".
                    list.Add(".");
                    return;
                }
                else if (e.KeyValue == 8)
                {
                    // Backspace drops the last recorded character. An empty list is left as it is.
                    if (list != null && list.Count > 0)
                        list.RemoveAt(list.Count - 1);
                    return;
                }
                else
                    Add_BlockToCenter(edit, true);
                #endregion
            }
            else
                return;

            // The value of this column names the item handed to the CAD pick. 名称 is preferred over
            // 规格, and description stays empty when neither column exists.
            string description = string.Empty;

            if (dgv_data.Columns.Contains("名称"))
                description = "名称";
            else if (dgv_data.Columns.Contains("规格"))
                description = "规格";

            switch (e.KeyCode)
            {
                case Keys.F1: //量取长度
                    try
                    {
                        // The form is hidden so the user can pick in the drawing. The success path
                        // and the exception path both show it again and bring it to the front.
                        this.Hide();
                        DBResult result = DBFunction.func_MesureLength(this, "弱电智能化", thisnode.Text, dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells[description].Value);
                        if (result.state == DBResultState.Successful)
                        {
                            string cell = edit.Text;
                            // By default the result is appended at the end of the editor text.
                            // When the editor is still empty, the cell's stored value is used and
                            // startIndex becomes its length, so for "2+3" the result goes in at
                            // index 3, after the last character.
                            int startIndex = 0;
                            if (cell.Length > 0)
                                startIndex = cell.Length;
                            if (string.IsNullOrEmpty(cell))
                            {
                                // 编辑状态下，文字为空，无法进行插入，需要进行判断
                                object value = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells[dgv_data.SelectedCells[0].ColumnIndex].Value;
                                if (value != null)
                                {
                                    cell = value.ToString();
                                    if (cell.Length > 0)
                                    {
                                        startIndex = cell.Length;
                                    }
                                }
                            }
                            // func_InsertResult writes the result into cell at startIndex and
                            // returns how far the caret moves, so the caret lands just after the
                            // inserted text.
                            int inser = PBFunc.func_InsertResult(result.Result, startIndex, ref cell);
                            edit.Text = cell;
                            edit.SelectionStart = startIndex + inser;

                            // A model is only created or located when the editor carries a Tag. A
                            // Tag that is not a WeakCurrentModel is replaced by a new model with a
                            // fresh GUID, the selected system's ID, the current tree node's
                            // texture ID and the description cell as its specifications, and that
                            // model is stored in the row's "model" cell.
                            if (edit.Tag != null)
                            {
                                WeakCurrentModel m = edit.Tag as WeakCurrentModel;
                                if (m == null)
                                {
                                    m = new WeakCurrentModel()
                                    {
                                        ID = Guid.NewGuid().ToString(),
                                        SystemID = (com_System.SelectedItem as SystemModel).ID,
                                        TextureID = (thisnode.Tag as WeakCurrentBasicModel).TextureID,
                                        specifications = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells[description].Value.ToString(),
                                    };
                                    dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value = m;
                                }
                                // SetLocation records the CAD result against the model under the
                                // operation label "量取长度".
                                SetLocation(result, m, "量取长度");
                            }
                        }

                        this.Show();
                        SetForegroundWindow(handle);
                    }
                    catch (Exception ex)
                    {
                        // On any exception the window is still shown and refocused, so a failed
                        // pick never leaves the form hidden.
                        Console.WriteLine("There is a error in this application");
                        IDictionary dic = ex.Data;
                        dic.Remove(dic.Count - 1);
                        this.Show();
                        SetForegroundWindow(handle);
                        NoticeBox.ShowBox(ex.Message);
                    }
                    break;
                case Keys.F2: //统计个数
                    try
                    {
                        this.Hide();
                        DBResult result = DBFunction.func_Click(this, "弱电智能化", thisnode.Text, dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells[description].Value, 1);
                        if (result.state == DBResultState.Successful)
                        {
                            string cell = edit.Text;
                            // F2 replaces the current selection instead of appending. For example,
                            // in "1+2+3" with "2" selected at index 2, the selection is removed to
                            // give "1++3" and the count is inserted at index 2.
                            int startIndex = edit.SelectionStart;
                            string selectText = edit.SelectedText;
                            cell = cell.Remove(startIndex, selectText.Length);

                            int inser = PBFunc.func_InsertResult(result.Result, startIndex, ref cell);
                            edit.Text = cell;
                            edit.SelectionStart = startIndex + inser;

                            if (edit.Tag != null)
                            {
                                WeakCurrentModel m = edit.Tag as WeakCurrentModel;
                                if (m == null)
                                {
                                    m = new WeakCurrentModel()
                                    {
                                        ID = Guid.NewGuid().ToString(),
                                        SystemID = (com_System.SelectedItem as SystemModel).ID,
                                        TextureID = (thisnode.Tag as WeakCurrentBasicModel).TextureID,
                                        specifications = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells[description].Value.ToString(),
                                    };
                                    dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value = m;
                                }
                                // The count result is located against the model under the label
                                // "统计个数".
                                SetLocation(result, m, "统计个数");
                            }
                        }

                        this.Show();
                        SetForegroundWindow(handle);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("There is a error in this application");
                        IDictionary dic = ex.Data;
                        dic.Remove(dic.Count - 1);
                        this.Show();
                        SetForegroundWindow(handle);
                        NoticeBox.ShowBox(ex.Message);
                    }
                    break;
                // F3, F4 and F5 have no action in the grid editor.
                case Keys.F3: //VisioCAD
                    break;
                case Keys.F4: //清空
                    break;
                case Keys.F5: //显示块
                    break;
            }
        }

        /// <summary>
        /// Commits the floating text box to the grid when it loses focus. Its Tag is object[] whose
        /// [0] is int[]{row, column} and whose [1] is the CAD data collected by F1 and F2. Without
        /// a Tag, the only effect is that the box is removed.
        /// </summary>
        public void textBox_LostFocus(object sender, System.EventArgs e)
        {

            Add_BlockToCenter(sender as TextBox, true);

            object[] paramsObj = (sender as TextBox).Tag as object[];

            //此判定用来保存以往对tag赋值的功能，将表单的序号和结果输出地址分开
            if (paramsObj != null)
            {
                int[] par = paramsObj[0] as int[];
                object[] obj = paramsObj[1] as object[];

                // Column index 4 is converted with StaticHelper.NormalizeExpression, written to the cell and
                // passed to CheckedCalc for that row.
                if (par[1] == 4)
                {
                    string used = StaticHelper.NormalizeExpression((sender as TextBox).Text);
                    dgv_data.Rows[par[0]].Cells[par[1]].Value = used;
                    (sender as TextBox).Text = used;

                    CheckedCalc(used, par[0]);

                }

                // The location is only updated when CAD data was collected. The ElectricalModel is
                // read from the bound DataTable row at the same index.
                if (obj != null)
                {
                    DataRow current_row = (dgv_data.DataSource as DataTable).Rows[par[0]];

                    ElectricalModel info = current_row["model"] as ElectricalModel;

                    // A missing model is built from the row. Blank or whitespace-only cells become
                    // empty strings, an empty 标注 defaults to Sign.分标段1, and the new model is
                    // written back to the "model" cell.
                    if (info == null)
                    {
                        info = new ElectricalModel()
                        {
                            ID = Guid.NewGuid().ToString(),
                            loop = (current_row["回路"] == null || string.IsNullOrEmpty(current_row["回路"].ToString().Trim())) ? string.Empty : current_row["回路"].ToString(),
                            ExtName = (current_row["名称"] == null || string.IsNullOrEmpty(current_row["名称"].ToString().Trim())) ? string.Empty : current_row["名称"].ToString(),
                            specifications = (current_row["导管规格"] == null || string.IsNullOrEmpty(current_row["导管规格"].ToString().Trim())) ? string.Empty : current_row["导管规格"].ToString(),
                            endload = (current_row["末端负荷"] == null || string.IsNullOrEmpty(current_row["末端负荷"].ToString().Trim())) ? string.Empty : current_row["末端负荷"].ToString(),
                            ExtCalc = (current_row["计算式"] == null || string.IsNullOrEmpty(current_row["计算式"].ToString().Trim())) ? string.Empty : current_row["计算式"].ToString(),
                            sign = (current_row["标注"] == null || string.IsNullOrEmpty(current_row["标注"].ToString().Trim()))
                                ? Sign.分标段1 : (Sign)current_row["标注"],
                            oprationType = OprationType.AutoMatic.ToString(),
                        };
                        dgv_data.Rows[par[0]].Cells["model"].Value = info;
                    }
                    // StaticHelper.BinarySerialize turns the collected CAD data into the model's location.
                    info.location = StaticHelper.BinarySerialize(obj);
                }

                // Empty text is stored as DBNull instead of an empty string.
                if (string.IsNullOrEmpty((sender as TextBox).Text))
                {
                    dgv_data.Rows[par[0]].Cells[par[1]].Value = DBNull.Value;
                }
                else
                {
                    dgv_data.Rows[par[0]].Cells[par[1]].Value = (sender as TextBox).Text;
                }
                // The value is assigned in code, so CellEndEdit is raised by hand to run the same
                // post-edit logic as a normal grid edit.
                dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(par[1], par[0]));
            }
            // Removing the box and clearing the field matters because other handlers test textBox
            // for null before using it.
            this.Controls.Remove(sender as TextBox);
            textBox = null;
        }

        private void textBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            #region ============ 数字按键 ============
            // A read-only box accepts only Enter or Escape, which close it, and it ignores every
            // other key, including F1 and F2.
            if ((sender as TextBox).ReadOnly)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                    case Keys.Escape:
                        if (textBox != null)
                        {
                            this.Controls.Remove(textBox);
                            textBox = null;
                        }
                        break;
                }
                return;
            }
            // Digits are tracked the same way as in the grid editor. Here Enter (13) is marked
            // handled and removes the box, and any other key in the 计算式 column calls
            // Add_BlockToCenter.
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift)
                    list.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                list.Add((e.KeyValue - 96).ToString());
            else if (e.KeyValue == 110 || e.KeyValue == 190)
                list.Add(".");
            else if (e.KeyValue == 8)
            {
                if (list != null && list.Count > 0)
                    list.RemoveAt(list.Count - 1);
            }
            else if (e.KeyValue == 13)
            {
                e.Handled = true;
                this.Controls.Remove(textBox);
            }
            else if (dgv_data.Columns[dgv_data.CurrentCell.ColumnIndex].Name == "计算式")
                Add_BlockToCenter(sender as TextBox, true);
            #endregion

            string description = string.Empty;

            if (dgv_data.Columns.Contains("名称"))
                description = "名称";
            else if (dgv_data.Columns.Contains("规格"))
                description = "规格";

            switch (e.KeyCode)
            {
                // Enter also clears the textBox field, so later handlers see no box.
                case Keys.Enter:
                    if (textBox != null)
                    {
                        this.Controls.Remove(textBox);
                        textBox = null;
                    }
                    break;
                case Keys.F1: //量取长度
                    {
                        // A CAD pick needs a 名称 or 规格 column to describe the item.
                        if (string.IsNullOrEmpty(description))
                        {
                            NoticeBox.ShowBox("只能在有名称、规格列的表格中量长度！");
                            return;
                        }
                        // LostFocus is detached before the window hides, because hiding would
                        // otherwise commit and remove the box in the middle of the pick. It is
                        // reattached in the finally block below, after the window is shown again.
                        textBox.LostFocus -= textBox_LostFocus;
                        if (tree_Texture.SelectedNode == null)
                        {
                            NoticeBox.ShowBox("请选择材质！");
                            textBox.LostFocus += textBox_LostFocus;
                            return;
                        }
                        try
                        {
                            this.Hide();

                            string texture = textBox.Text;
                            int start = textBox.SelectionStart;
                            string selectText = textBox.SelectedText;

                            // The row comes from the selectRowIndex field, and the material name comes
                            // from the selected texture tree node.
                            DBResult result = DBFunction.func_MesureLength(this, tree_Texture.SelectedNode.Text, dgv_data.Rows[selectRowIndex].Cells[description].Value, null);
                            if (result.state == DBResultState.Successful)
                            {
                                // The selected text is replaced by the measured result at the caret.
                                texture = texture.Remove(start, selectText.Length);

                                var inser = PBFunc.func_InsertResult(result.Result, start, ref texture);

                                // Results pile up in the Tag: [1] is object[3], and its [2] is a
                                // dictionary from an operation label to a list of DBResult. Each
                                // successful F1 appends to "[手动量取]", so two measurements leave two
                                // entries, which textBox_LostFocus later passes on through
                                // StaticHelper.BinarySerialize.
                                object[] objs = new object[3];

                                if (textBox.Tag != null)
                                    objs = textBox.Tag as object[];

                                if (objs[1] == null)
                                    objs[1] = new object[3];

                                object[] location = objs[1] as object[];

                                if (location[2] == null)
                                    location[2] = new Dictionary<string, List<DBResult>>();

                                Dictionary<string, List<DBResult>> savemesuretag = location[2] as Dictionary<string, List<DBResult>>;

                                if (!savemesuretag.ContainsKey("[手动量取]"))
                                    savemesuretag.Add("[手动量取]", new List<DBResult>());

                                savemesuretag["[手动量取]"].Add(result);
                                location[2] = savemesuretag;

                                objs[1] = location;
                                textBox.Tag = objs;
                                textBox.Text = texture;
                                textBox.SelectionStart = start + inser;
                            }
                        }
                        finally
                        {
                            // The window is shown, focused and brought to the front, and LostFocus is
                            // reattached, whether the pick succeeded, was cancelled or threw.
                            this.Show();
                            this.Focus();
                            SetForegroundWindow(handle);

                            textBox.LostFocus += textBox_LostFocus;
                        }
                    }
                    break;
                case Keys.F2: //统计个数
                    {
                        if (string.IsNullOrEmpty(description))
                        {
                            NoticeBox.ShowBox("只能在有名称、规格列的表格中点个数！");
                            return;
                        }
                        textBox.LostFocus -= textBox_LostFocus;
                        if (tree_Texture.SelectedNode == null)
                        {
                            NoticeBox.ShowBox("请选择材质！");
                            textBox.LostFocus += textBox_LostFocus;
                            return;
                        }
                        this.Hide();

                        string cmb = textBox.Text;
                        int start = textBox.SelectionStart;
                        string selectText = textBox.SelectedText;

                        // Counting works like F1, except that func_Click is used and results are
                        // appended under "[点个数]".
                        DBResult result = DBFunction.func_Click(this, tree_Texture.SelectedNode.Text, dgv_data.Rows[selectRowIndex].Cells[description].Value, null, 1);
                        if (result.state == DBResultState.Successful)
                        {
                            cmb = cmb.Remove(start, selectText.Length);

                            var inser = PBFunc.func_InsertResult(result.Result, start, ref cmb);

                            object[] con = new object[3];

                            if (textBox.Tag != null)
                                con = textBox.Tag as object[];

                            if (con[1] == null)
                            {
                                con[1] = new object[3];
                            }

                            object[] list = con[1] as object[];

                            if (list[2] == null)
                                list[2] = new Dictionary<string, List<DBResult>>();

                            Dictionary<string, List<DBResult>> listOfModel = list[2] as Dictionary<string, List<DBResult>>;

                            if (!listOfModel.ContainsKey("[点个数]"))
                                listOfModel.Add("[点个数]", new List<DBResult>());

                            listOfModel["[点个数]"].Add(result);
                            list[2] = listOfModel;

                            con[1] = list;
                            textBox.Tag = con;
                            textBox.Text = cmb;
                            textBox.SelectionStart = start + inser;
                        }

                        this.Show();
                        this.Focus();
                        SetForegroundWindow(handle);

                        textBox.LostFocus += textBox_LostFocus;
                    }
                    break;
                case Keys.F3: //VisioCAD
                    break;
                case Keys.F4: //清空
                    // F4 only detaches LostFocus, so the box is not committed when it next loses
                    // focus.
                    textBox.LostFocus -= textBox_LostFocus;
                    break;
                case Keys.F5: //显示块
                    break;
            }
        }

        #endregion

        /// <summary>
        /// BeginInvoke queues GetTextMethod_Txt on the form's UI thread and returns without
        /// waiting. The IAsyncResult is never read.
        /// </summary>
        private void GetText_Txt(object obj)
        {
            GetTextDelegate gt = new GetTextDelegate(GetTextMethod_Txt);
            IAsyncResult result = this.BeginInvoke(gt, new object[] { obj });
        }

        private void GetTextMethod_Txt(object obj)
        {
            // LostFocus is reattached before the null check, so it happens even when there is no
            // text to add.
            textBox.LostFocus += new System.EventHandler(textBox_LostFocus);

            if (obj == null) return;
            // obj is expected to be a List<string>. Its pieces are joined without a separator and
            // appended after one space, so text "5" with ["12", "+", "3"] becomes "5 12+3".
            // Exceptions are logged as warnings through StaticHelper.LogException.
            List<String> converter = obj as List<String>;

            try
            {
                string joinedText = string.Join("", converter);
                if (!string.IsNullOrEmpty(joinedText))
                {
                    textBox.Text += " " + joinedText;
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Removes every row that has at least one selected cell. Each row is counted once, however
        /// many of its cells are selected.
        /// </summary>
        private void 删除行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_data != null && dgv_data.SelectedCells.Count > 0)
            {
                List<int> allrow = new List<int>();
                foreach (DataGridViewCell dgv in dgv_data.SelectedCells)
                {
                    if (!(allrow.Contains(dgv.RowIndex)))
                        allrow.Add(dgv.RowIndex);
                }
                // Rows are removed from the highest index down, because removing a row shifts the
                // rows below it. With rows 2 and 5 selected, removing 2 first would move old row 5
                // to index 4, and RemoveAt(5) would then hit the wrong row.
                foreach (int row in allrow.OrderByDescending(predicate => predicate))
                {
                    dgv_data.Rows.RemoveAt(row);
                }
            }
        }

        /// <summary>
        /// Marks the selected rows as "只计配管", but only when the current tree node's parent text is
        /// listed in StaticHelper.WeakCurrentWireStockTextures. Otherwise nothing happens.
        /// </summary>
        private void 只计配管ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (thisnode != null && thisnode.Parent != null && StaticHelper.WeakCurrentWireStockTextures.Contains(thisnode.Parent.Text))
            {
                if (dgv_data.SelectedCells.Count > 0)
                {
                    List<int> selectRowIndex = new List<int>();
                    foreach (DataGridViewCell cell in dgv_data.SelectedCells)
                    {
                        if (!selectRowIndex.Contains(cell.RowIndex))
                            selectRowIndex.Add(cell.RowIndex);
                    }

                    // 对行数INDEX进行排序
                    selectRowIndex = selectRowIndex.OrderBy(predicate => predicate).ToList();

                    foreach (int row in selectRowIndex)
                    {
                        // Rows with no 名称 value are skipped entirely, and their 标注 is left
                        // unchanged.
                        if (dgv_data.Rows[row].Cells["名称"].Value == null) continue;
                        string name = dgv_data.Rows[row].Cells["名称"].Value.ToString().Trim();

                        object sign = dgv_data.Rows[row].Cells["标注"].Value;
                        // An empty 标注 defaults to Sign.分标段1 before the cast. StaticHelper.GetSign then
                        // combines it with Sign.只计配管, and the result is written back.
                        if (sign == null || sign == DBNull.Value) sign = Sign.分标段1;
                        Sign e2 = (Sign)sign;
                        e2 = StaticHelper.GetSign(e2, Sign.只计配管);

                        dgv_data.Rows[row].Cells["标注"].Value = e2;

                        if (!string.IsNullOrEmpty(name))
                        {
                            // Names that contain any of these keywords keep their text but still
                            // get the new sign. Having "只计配管" itself in the list stops the suffix
                            // from being added twice.
                            int collection = name.IndexOf("端子接线");
                            if (collection > -1 || name.IndexOf("电缆头") > -1 || name.IndexOf("电缆附件") > -1 || name.IndexOf("滑触线") > -1
                                || name.IndexOf("母线") > -1 || name.IndexOf("只计配管") > -1)
                                continue;

                            // For example, "网线" becomes "网线 只计配管".
                            dgv_data.Rows[row].Cells["名称"].Value = dgv_data.Rows[row].Cells["名称"].Value + " " + "只计配管";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the mark from the selected rows. Unlike marking, there is no texture check.
        /// </summary>
        private void 取消只计配管ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_data.SelectedCells.Count > 0)
            {
                List<int> selectRowIndex = new List<int>();
                foreach (DataGridViewCell cell in dgv_data.SelectedCells)
                {
                    if (!(selectRowIndex.Contains(cell.RowIndex)))
                        selectRowIndex.Add(cell.RowIndex);
                }
                foreach (int item in selectRowIndex)
                {
                    object sign = dgv_data.Rows[item].Cells["标注"].Value;
                    // An empty 标注 defaults to Sign.分标段1. StaticHelper.GetSign then combines it with
                    // Sign.取消只计配管和配线, and the result is stored.
                    if (sign == null || sign == DBNull.Value) sign = Sign.分标段1;
                    Sign e2 = (Sign)sign;
                    e2 = StaticHelper.GetSign(e2, Sign.取消只计配管和配线);
                    dgv_data.Rows[item].Cells["标注"].Value = e2;

                    if (!(dgv_data.Rows[item].Cells["名称"].Value == null))
                    {
                        // Every "只计配管" in the name is removed and the result is trimmed, so "网线
                        // 只计配管" goes back to "网线".
                        dgv_data.Rows[item].Cells["名称"].Value =
                                    dgv_data.Rows[item].Cells["名称"].Value.ToString().Replace("只计配管", "").Trim();
                    }
                }
            }
        }
    }
}
