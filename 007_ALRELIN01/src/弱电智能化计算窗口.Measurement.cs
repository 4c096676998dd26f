/*
 * Handles the calculation grid of the low-voltage form: it checks and expands quantity formulas,
 * paints row numbers, starts CAD length measurements, opens a floating cell editor, records placed
 * blocks against row models and produces the next circuit number. Most methods depend on shared
 * form state: thisnode (the selected tree node, whose Tag should be a WeakCurrentBasicModel),
 * dgv_data and its selected row, the floating textBox, the edit control and the pending block-name
 * list. Measurement runs in a fixed order: SetEndEnt sends the CAD command with SetValue as
 * callback, SetValue posts the result to the UI thread, and SetDetectedValue writes it into the
 * selected row and then selects the next row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Drawing;
using System.Text.RegularExpressions;
using CADLocation;
using Calculator;
using Transfer;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        private void CheckedCalc(string calc, int rowindex)
        {
            bool err = false;
            // calc is reassigned to the string GetCalc returns, so the colour check below looks at
            // that result, not at the text the user typed.
            calc = Calculator.Calculator.GetCalc(calc, ref err);
            DataGridViewRow datarow = dgv_data.Rows[rowindex];
            // The cell turns red only when the returned string is non-blank and err is still
            // false; a null or blank result, or err set to true, keeps Color_Default.
            datarow.Cells["计算式"].Style.BackColor = calc != null && !string.IsNullOrEmpty(calc.Trim()) ? err ? Color_Default : Color.Red : Color_Default; ;
        }

        /// <summary>
        ///  替换计算式中的层高和余量
        /// </summary>
        /// <param name="str"></param>
        public string ReplaceLayerHeightAndPreValue(string str)
        {
            string m_text = ""; //返回的数据
            // Only "0" is rejected literally, so text such as "0.0" passes this check; when either
            // box is empty or "0" the method returns an empty string instead of the formula.
            if (tx_Height.Text.Length > 0 &&//先判断是否为空
                tx_Height.Text != "0" && tx_PreData.Text.Length > 0 &&//再判断是否等于0
                tx_PreData.Text != "0")
            {
                // double.Parse throws on non-numeric height text. A parsed NaN matches none of the
                // bands below, so the result stays empty.
                double layerhigh = double.Parse(tx_Height.Text.Trim());
                // Only TH depends on the height band (0.4, 0.6, 0.8, 1.1, 1.5, 2 for ≤3.5, ≤4, ≤5,
                // ≤6, ≤7, >7). PH is always 1.5, DGYX is always 0.8, and [YL] becomes the
                // allowance text. Example: height 4.5 with formula "CH+TH+[YL]" and allowance 1
                // gives "4.5+0.8+1".
                if (layerhigh <= 3.5)//小于等于3.5
                {
                    m_text = str.Replace("CH", layerhigh.ToString()).Replace("TH", "0.4").Replace("PH", "1.5").Replace("DGYX", "0.8")
                        .Replace("[YL]", tx_PreData.Text);
                }
                else if (3.5 < layerhigh && layerhigh <= 4)//大于3.5 小等于4
                {
                    m_text = str.Replace("CH", layerhigh.ToString()).Replace("TH", "0.6").Replace("PH", "1.5").Replace("DGYX", "0.8")
                        .Replace("[YL]", tx_PreData.Text);
                }
                else if (4 < layerhigh && layerhigh <= 5)//大于4 小于等于5
                {
                    m_text = str.Replace("CH", layerhigh.ToString()).Replace("TH", "0.8").Replace("PH", "1.5").Replace("DGYX", "0.8")
                        .Replace("[YL]", tx_PreData.Text);
                }
                else if (5 < layerhigh && layerhigh <= 6)//大于 5 小于等于6
                {
                    m_text = str.Replace("CH", layerhigh.ToString()).Replace("TH", "1.1").Replace("PH", "1.5").Replace("DGYX", "0.8")
                        .Replace("[YL]", tx_PreData.Text);
                }
                else if (6 < layerhigh && layerhigh <= 7)//大于 6 小于等于7
                {
                    m_text = str.Replace("CH", layerhigh.ToString()).Replace("TH", "1.5").Replace("PH", "1.5").Replace("DGYX", "0.8")
                        .Replace("[YL]", tx_PreData.Text);
                }
                else if (7 < layerhigh)//大于 7
                {
                    m_text = str.Replace("CH", layerhigh.ToString()).Replace("TH", "2").Replace("PH", "1.5").Replace("DGYX", "0.8")
                        .Replace("[YL]", tx_PreData.Text);
                }
            }
            return m_text;
        }


        #region 行列显示
        /// <summary>
        /// 显示表格的行序号，将序号绘制到指定单元格区域内，模拟RowHeader
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the 1-based row number. The X position moves left 3 pixels for each extra
            // digit to keep the number roughly centred: row index 9 draws "10" at X+7, row index
            // 99 draws "100" at X+4.
            DataGridView view = (DataGridView)sender;
            SolidBrush fildBrush = new SolidBrush(view.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                e.Graphics.DrawString(System.Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? view.Font), fildBrush, e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
            finally
            {
                // The brush is created for each painted row, so it is disposed in finally even if
                // DrawString throws.
                if (fildBrush != null) { fildBrush.Dispose(); }
            }
        }
        #endregion

        #region 长度
        /// <summary>
        /// Cad设置查量长度的方法
        /// </summary>
        /// <param name="isPoint">true为查量尽头是点 false为线</param>
        private void SetEndEnt(bool isPoint)
        {
            // Three preconditions are checked in turn: a distribution box node is selected, its
            // start point has been set, and a grid cell is selected. Each failure shows a notice
            // and stops.
            if (thisnode == null)
            {
                NoticeBox.ShowBox("电气计算窗口", "当前没有选择配电箱!");
                return;
            }

            SearchObject startobj = GetThisNodeStartPoint();
            if (startobj == null)
            {
                NoticeBox.ShowBox("请先设置起点！");
                return;
            }

            if (dgv_data.SelectedCells.Count == 0)
            {
                NoticeBox.ShowBox("电气计算窗口", "请选择要设置终点或选线的数据！");
                return;
            }
            int rowIndex = dgv_data.SelectedCells[0].RowIndex;
            if (rowIndex > -1 && thisnode.Tag != null)
            {
                // A node whose Tag is not a WeakCurrentBasicModel ends the method silently.
                if ((this.thisnode.Tag as WeakCurrentBasicModel) == null)
                {
                    return;
                }
            }

            // Measurement geometry is drawn on the dedicated measuring layer, in the configured
            // line colour and scale.
            DfAttr attr = new DfAttr("CCZA量取长度专用图层", DefineAttribute.colorattr.lineColor.GetRGB(), CADLocation.DefineAttribute.dfattr.Scale);
            DfAttr modelattr = null;
            DescribeData describeData = new DescribeData(attr, modelattr); //创建私有数据类型
            // The selected row's formula text travels with the command in Str_Other, and the start
            // point in Obj_Other, together with the precision setting.
            if (dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value != null)
                describeData.Str_Other = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString();

            describeData.Obj_Other = startobj;
            describeData.Dou_Other = DefineAttribute.dfattr.Precision;
            string commandkey = isPoint == true ? "GetEndPoint" : "GetEndLine";
            // The allowance is held in static state for the result handler, and falls back to
            // "1.5" when the allowance box is blank; YLB takes it too, the allowance at the far box.
            SetDetectedResult.YLA = tx_PreData.Text.Trim();
            if (SetDetectedResult.YLA.Length == 0)
                SetDetectedResult.YLA = "1.5";
            SetDetectedResult.YLB = SetDetectedResult.YLA;

            // SetValue is registered as the callback, so measurement results come back through
            // SetValue and then SetDetectedValue.
            DBFunction.func_SendCommand(SetValue, commandkey, this, true, true, true, describeData);
        }

        /// <summary>
        /// 几何测量回调：普通线长测量,选择电缆进行测量
        /// </summary>
        public void SetDetectedValue(object obj)
        {
            // Any callback object that is not a FinalResult is ignored.
            CADLocation.FinalResult result = obj as CADLocation.FinalResult;
            if (result == null)
            {
                return;
            }

            // Writes the measured result into the row that is selected at callback time. Nothing
            // is written when no cell is selected.
            if (dgv_data.SelectedCells.Count == 0)
                return;
            SetDetectedResult.SetCalc(result, "WeakCurrentModel", dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex], false, result.Docname);
            int index = this.dgv_data.SelectedCells[0].RowIndex;
            this.dgv_data.ClearSelection(); ;
            // Moving the selection to the next row lets repeated measurements fill consecutive
            // rows. After the last row nothing stays selected.
            if (index + 1 < this.dgv_data.Rows.Count)
                this.dgv_data.Rows[index + 1].Selected = true;

            this.dgv_data.Focus();

        }

        /// <summary>
        /// BeginInvoke queues SetDetectedValue to run on the form's UI thread without blocking the
        /// caller, so grid updates happen on the thread that owns the controls.
        /// </summary>
        public void SetValue(object obj)
        {
            SetDetectedValueDelegate detect = new SetDetectedValueDelegate(SetDetectedValue);
            object[] parms = new object[1];
            parms[0] = obj;
            this.BeginInvoke(detect, parms);
        }

        #endregion

        /// <summary>
        /// 获取当前配电箱的起点
        /// </summary>
        /// <returns></returns>
        private SearchObject GetThisNodeStartPoint()
        {
            if (thisnode != null)
            {
                WeakCurrentBasicModel model = thisnode.Tag as WeakCurrentBasicModel;
                if (model == null)
                {
                    return null;
                }

                // The model's stored startpoint goes through StaticHelper.BinaryDeserialize. Only a SearchObject
                // counts as a start point; any other result, like a missing model, gives null.
                object obj = StaticHelper.BinaryDeserialize(model.startpoint);
                if (obj == null)
                {
                    return null;
                }
                return obj as SearchObject;
            }
            return null;
        }

        private void SetCADCommandkey(enum_CADCommandKey enum_cadcommandkey)
        {
            this.lastCADCommandkey = enum_cadcommandkey;
        }

        /// <summary>
        /// 添加编辑框
        /// </summary>
        private void AddTextBox()
        {
            // Only one floating editor exists at a time; while textBox is set, further calls do
            // nothing.
            if (textBox == null)
            {
                #region 添加编辑框
                textBox = new TextBox();
                textBox.Name = "TempTextbox";
                string _name = "";
                SetControl(null);

                // A row without a model gets an empty WeakCurrentModel stored in its "model" cell,
                // so later steps can always attach data to it.
                WeakCurrentModel wmodel = dgv_data.Rows[selectRowIndex].Cells["model"].Value as WeakCurrentModel;
                if (wmodel == null)
                {
                    wmodel = new WeakCurrentModel();
                    dgv_data.Rows[selectRowIndex].Cells["model"].Value = wmodel;
                }
                // Tag layout: slot 0 holds the current cell's row and column, slot 1 holds either
                // a fresh three-slot array or the row's location passed through BinaryDeserialize.
                // Add_BlockToCenter later reads slot 1 as an object array whose slot 2 is the
                // location dictionary.
                textBox.Tag = new object[] { new int[] { dgv_data.CurrentCell.RowIndex, dgv_data.CurrentCell.ColumnIndex }, wmodel.location == null ? new object[3] : (object)StaticHelper.BinaryDeserialize(wmodel.location) };

                textBox.Multiline = true;
                textBox.Font = new Font("宋体", 12.5f);
                textBox.BorderStyle = BorderStyle.FixedSingle;
                textBox.ScrollBars = ScrollBars.Vertical;
                // Cells in the 标注 column are shown read-only in the editor.
                textBox.ReadOnly = dgv_data.Columns[selectCellIndex].HeaderText == "标注" ? true : false;  //标注列时，只读

                #region 设置编辑框大小及位置
                // widths adds up the optional 导管规格, 楼层 and 步骤 columns. The editor is widened by
                // that total and shifted left by the same amount, so its right edge stays at the
                // cell's right edge. Example: a 200-pixel cell with widths 150 gives a 350-pixel
                // editor starting 150 pixels left of the cell.
                int widths = 0;
                if (dgv_data.Columns.Contains("导管规格")) widths += dgv_data.Columns["导管规格"].Width;
                if (dgv_data.Columns.Contains("楼层")) widths += dgv_data.Columns["楼层"].Width;
                if (dgv_data.Columns.Contains("步骤")) widths += dgv_data.Columns["步骤"].Width;
                if (dgv_data.Columns.Contains("名称"))
                {
                    // The row's name comes from 名称 when that column exists, otherwise from 规格, and
                    // is empty when the cell has no value.
                    _name = dgv_data.Rows[selectRowIndex].Cells["名称"].Value == null ? "" : dgv_data.Rows[selectRowIndex].Cells["名称"].Value.ToString();
                }
                else if (dgv_data.Columns.Contains("规格"))
                {
                    if (dgv_data.Rows[selectRowIndex].Cells["规格"].Value != null)
                    {
                        _name = dgv_data.Rows[selectRowIndex].Cells["规格"].Value.ToString();
                    }
                    else
                    {
                        _name = "";
                    }

                }
                BasicCADFunc.SetData(thisnode.Text, _name);
                // The editor is five row heights tall.
                textBox.Size = new Size(dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).Width + widths, dgv_data.Rows[selectRowIndex].Height * 5);

                // The horizontal position adds the split container's left panel width; the
                // vertical position adds the grid's and panel7's offsets.
                textBox.Location = new Point(this.splitContainer1.Panel1.Width + dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).X - widths, dgv_data.Location.Y + dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).Y + panel7.Location.Y);

                //设置textBox的位置
                if (textBox.Location.X + textBox.Width > this.Location.X + this.Width)
                {
                    textBox.Location = new Point(textBox.Location.X - (this.Width - textBox.Width), textBox.Location.Y);
                }

                if (textBox.Location.Y + textBox.Height > this.Location.Y + this.Height)
                    textBox.Location = new Point(textBox.Location.X, textBox.Location.Y - (this.Height - textBox.Height));
                #endregion

                textBox.LostFocus += new EventHandler(textBox_LostFocus);  //失去焦点事件
                textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);  //按键事件
                this.Controls.Add(textBox);
                textBox.BringToFront();
                #endregion

                #region 设置单元格中的值
                // Text already in the edit control takes precedence over the cell value.
                if (edit != null)
                {
                    textBox.Text = edit.Text;
                }
                else
                {
                    if (dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value != System.DBNull.Value)
                    {
                        // Values in the 标注 column are stored as Sign and shown through their
                        // ToString.
                        if (dgv_data.Columns[selectCellIndex].HeaderText == "标注")
                            textBox.Text = ((Sign)dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value).ToString();
                        else
                            textBox.Text = dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value.ToString();
                    }
                }

                if (this.textBox.Text.Length != 0)
                {
                    // Puts the caret at the end of the loaded text so typing appends.
                    this.textBox.SelectionStart = textBox.Text.Length + 1;
                }

                textBox.Focus();

                #endregion
            }
        }

        private void Detected(string pontLayer, DataGridViewRow row, SearchObject endSearch)
        {

        }

        /// <summary>
        /// 将输入的图块数据添加至CAD图中
        /// </summary>
        /// <param name="text"></param>
        private void Add_BlockToCenter(TextBox text, bool flag = true)
        {
            // list holds the pending block-name pieces. Nothing happens when it is null or empty,
            // or when flag is false.
            if (list != null && list.Count > 0)
            {
                if (flag)
                {
                    string key = string.Empty;
                    // When both columns exist, 规格 overrides 名称 as the key.
                    if (dgv_data.Columns.Contains("名称")) key = "名称";
                    if (dgv_data.Columns.Contains("规格")) key = "规格";

                    if (dgv_data.SelectedCells == null || dgv_data.SelectedCells.Count == 0) return;
                    // The row comes from thisselectRowIndex, not from the current selection that
                    // is checked just above.
                    DataGridViewRow row = dgv_data.Rows[thisselectRowIndex];
                    string cad = row.Cells[key].Value == null ? "" : row.Cells[key].Value.ToString().Trim();
                    // The pieces are joined into one block name and list is cleared before
                    // placing, so the next input starts empty even if the placement fails.
                    string blockName = string.Join("", list);
                    list.Clear();
                    DBResult result = DBFunction.func_AddBlockToCenter((this.com_System.SelectedItem as SystemModel).name, thisnode.Text, cad, blockName, "CCZA界面输入专用图层", step);
                    if (result != null && result.state == DBResultState.Success)
                    {
                        // The block is already placed at this point; with neither key column
                        // present, nothing is recorded on any model.
                        if (string.IsNullOrEmpty(key)) return;
                        if (edit != null && edit.Tag != null)
                        {
                            // When the edit control has no model yet, a new one is created with a
                            // fresh GUID, the selected system's ID, the node's TextureID and the
                            // row's key value as specifications.
                            WeakCurrentModel wmodel = edit.Tag as WeakCurrentModel;
                            if (wmodel == null)
                            {
                                wmodel = new WeakCurrentModel();
                                wmodel.ID = Guid.NewGuid().ToString();
                                wmodel.SystemID = (this.com_System.SelectedItem as SystemModel).ID;
                                wmodel.TextureID = (thisnode.Tag as WeakCurrentBasicModel).TextureID;
                                wmodel.specifications = this.dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells[key].Value.ToString();
                                edit.Tag = wmodel;
                            }

                            if (wmodel != null)
                            {
                                // Placement results from this path are filed under the "手动输入" key.
                                SetLocation(result, wmodel, "手动输入");
                            }

                            row.Cells["model"].Value = wmodel;
                        }
                        else
                        {
                            // Without an edit-side model, the result goes into the floating
                            // editor's Tag. Any missing Tag array, location array or dictionary is
                            // created first, keeping the same slot layout that AddTextBox builds.
                            if (textBox != null)
                            {
                                if (textBox.Tag == null)
                                    textBox.Tag = new object[3];
                                object[] obj = textBox.Tag as object[];
                                if (obj == null) obj = new object[3];
                                if (obj[1] == null) obj[1] = new object[3];
                                object[] locationobj = obj[1] as object[];
                                if (locationobj[2] == null) locationobj[2] = new Dictionary<string, List<DBResult>>();
                                Dictionary<string, List<DBResult>> location = locationobj[2] as Dictionary<string, List<DBResult>>;
                                if (location==null)
                                {
                                    location = new Dictionary<string, List<DBResult>>();
                                }
                                if (!location.ContainsKey("手动输入"))
                                    location.Add("手动输入", new List<DBResult>());

                                location["手动输入"].Add(result);
                                locationobj[2] = location;
                                obj[1] = locationobj;
                                textBox.Tag = obj;
                            }
                        }
                    }
                }
            }
        }

        public void SetLocation(DBResult result, WeakCurrentModel model, string key)
        {
            // model.location is stored encoded: it is decoded with BinaryDeserialize into a three-slot array,
            // slot 2 is taken as the dictionary, and the array is encoded again with BinarySerialize. Slots 0
            // and 1 keep whatever the decoded array held.
            object[] objarr = model.location == null ? null : StaticHelper.BinaryDeserialize(model.location) as object[];
            if (objarr == null) objarr = new object[3];
            Dictionary<string, List<DBResult>> location = objarr[2] as Dictionary<string, List<DBResult>>;
            if (location == null)
            {
                location = new Dictionary<string, List<DBResult>>();
            }

            // Results are grouped by source key and appended, so repeated placements under one key
            // add up and never replace earlier ones.
            if (!location.ContainsKey(key))
                location.Add(key, new List<DBResult>());
            location[key].Add(result);
            objarr[2] = location;
            model.location = StaticHelper.BinarySerialize(objarr);
        }

        public void delete()
        {
        }

        /// <summary>
        /// 设置状态栏窗口
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="color">背景颜色</param>
        private void SetStripStatus(string msg, Color? color)
        {
            // Text is always black. A null colour falls back to the form's own background.
            this.toolStripStatusLabel1.Text = msg;
            this.toolStripStatusLabel1.ForeColor = Color.Black;
            this.toolStripStatusLabel1.BackColor = color == null ? this.BackColor : (Color)color;

        }

        /// <summary>
        /// 获取下一个编号
        /// </summary>
        /// <param name="loopobj"></param>
        /// <returns></returns>
        private string GetNextLoopStr(object loopobj)
        {
            // Only a run of digits that ends the string is incremented. Example: "WL09" splits
            // into "WL" and "09", 9 becomes 10, and the result is "WL10".
            string loopstr = loopobj == null ? "" : loopobj.ToString();

            string rVStr = @"\d+";
            Regex r = new Regex(rVStr);
            MatchCollection mc = r.Matches(loopstr);
            string newstr = loopstr;
            int num = -1;
            int numlen = 0;
            foreach (var item in mc)
            {
                // A match is skipped unless its own position reaches the string's end. Example:
                // in "1A1" the match "1" at index 2 ends the string, so the prefix is "1A" and the
                // result is "1A2".
                if (loopstr.Length != (((Match)item).Index + item.ToString().Length))
                    continue;

                newstr = newstr.Substring(0, ((Match)item).Index);
                numlen = item.ToString().Length;
                // When the digit run is too long for int, TryParse leaves num at 0, so the number
                // restarts at 1 padded to the old width.
                int.TryParse(item.ToString(), out num);
                break;
            }

            if (numlen != 0)
            {
                num++;
                int constringlen = num.ToString().Length;
                // Left-pads with zeros to keep the original digit width: "W009" gives "W010". A
                // wider number simply grows: "W99" gives "W100".
                for (int i = constringlen; i < numlen; i++)
                {
                    newstr = newstr + "0";
                }
                newstr = newstr + num;
                return newstr;
            }
            else
            {
                // With no trailing digits, the text is returned trimmed and unchanged ("W1 " stays
                // "W1" because the space ends the string). Null or blank input starts numbering at
                // "W1".
                return string.IsNullOrEmpty(loopstr.Trim()) == true ? "W1" : loopstr.Trim();
            }
        }
    }
}
