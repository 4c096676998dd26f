/*
 * Handles in-place editing and checking of the wiring grid on this form. AddTextBox lays a
 * multiline TextBox over the selected dgv_data cell, fills it from the edit control or the cell,
 * and checks it with getBrackets, which both CheckBracket overloads share; CheckedCalc turns the
 * 计算式 cell red when Calculator rejects a non-blank formula. MatchCableHead fills the loop-name and
 * laying-method columns of a DataRow from its wiring code and keeps the row's ElectricalModel in
 * step with 倍数 and 标注. GetStartPoint reads the start point stored on the tree node in thisnode,
 * ReplaceLayerHeightAndPreValue substitutes height tokens, and Add_BlockToCenter places a block
 * and records the result in the pop-up box's Tag, using the array layout AddTextBox creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using System.Text.RegularExpressions;

using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Builds the pop-up editor for the selected cell (selectRowIndex, selectCellIndex); a
        /// second call does nothing while the field textBox is still set, so only one editor exists
        /// at a time.
        /// </summary>
        void AddTextBox()
        {
            
            if (textBox == null)
            {
                textBox = new TextBox();
                textBox.Name = "TempTextbox";
                SetControl(null);
                // Every edited row must carry an ElectricalModel in its hidden "model" cell, so
                // one is created and stored when the cell is empty.
                var model = dgv_data.Rows[selectRowIndex].Cells["model"].Value as ElectricalModel;
                if (model == null)
                {
                    model = new ElectricalModel();
                    dgv_data.Rows[selectRowIndex].Cells["model"].Value = model;
                }
                if (edit != null)
                    model.location = StaticHelper.BinarySerialize(edit.Tag as object[]);

                // Tag layout relied on by Add_BlockToCenter: element 0 is {row, column} of the
                // current cell, element 1 is a three-slot object[] (empty when the model has no
                // location), whose slot 2 later holds the dictionary of placed blocks.
                textBox.Tag = new object[] { new int[] { dgv_data.CurrentCell.RowIndex, dgv_data.CurrentCell.ColumnIndex }, model.location == null ? new object[3] : StaticHelper.BinaryDeserialize(model.location) };
                textBox.Multiline = true;//按回车换行
                textBox.Font = new Font("宋体", 12.5f);
                textBox.BorderStyle = BorderStyle.FixedSingle;
                textBox.ScrollBars = ScrollBars.Vertical;
                //如果该单元格是标注
                textBox.ReadOnly = dgv_data.Columns[selectCellIndex].HeaderText == "标注" ? true : false;

                //获取宽度 
                var width = 0;
                // The box is widened by the 导管规格 and 末端负荷 column widths when those columns exist,
                // and it is made five rows tall, so long formulas stay readable.
                if (dgv_data.Columns.Contains("导管规格"))
                {
                    width += dgv_data.Columns["导管规格"].Width;
                }
                if (dgv_data.Columns.Contains("末端负荷"))
                    width += dgv_data.Columns["末端负荷"].Width;
                textBox.Size = new Size(dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).Width + width,
                                        dgv_data.Rows[selectRowIndex].Height * 5);

                var thisplace = this.Width;

                // X is shifted left by the same extra width so the widened box grows leftward from
                // the cell; Y adds the grid and panel7 offsets because the box is a child of the
                // form, not of the grid.
                textBox.Location = new Point(splitContainer1.Panel1.Width + dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).X - width,
                    (dgv_data.Location.Y + dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).Y)
                   + panel7.Location.Y);
                // If the box would run past the form's right or bottom edge it is pulled back by
                // the form size minus the box size.
                if (textBox.Location.X + textBox.Width > this.ClientSize.Width)
                    textBox.Location = new Point(textBox.Location.X - (this.ClientSize.Width - textBox.Width), textBox.Location.Y);

                if (textBox.Location.Y + textBox.Height > this.ClientSize.Height)
                    textBox.Location = new Point(textBox.Location.X, textBox.Location.Y - (this.ClientSize.Height - textBox.Height));
                //设置点击外面可以退出
                textBox.LostFocus += new EventHandler(textBox_LostFocus);
                textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
                textBox.MouseCaptureChanged += new EventHandler(textBox_MouseCaptureChanged);
                textBox.KeyUp += textBox_KeyUp;
                // The box must be added to the form and brought to the front, or it would sit
                // behind the grid and never show.
                this.Controls.Add(textBox);
                textBox.BringToFront();

                //添加edit中的值
                if (edit != null)
                    textBox.Text = edit.Text;
                else
                {
                    // DBNull.Value is not null, so an empty 标注 cell still enters this branch and
                    // is shown as the GetSign default; any other 标注 value is parsed by name into Sign
                    // and shown as that name.
                    var v1 = dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value;
                    if (v1 != null)
                    {
                        if (dgv_data.Columns[selectCellIndex].HeaderText == "标注")
                        {
                            if (dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value == DBNull.Value)
                            {
                                textBox.Text = StaticHelper.GetSign(Sign.Default, Sign.Default).ToString();
                            }
                            else
                                textBox.Text = ((Sign)Enum.Parse(typeof(Sign), dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value.ToString())).ToString();
                        }
                        else
                            textBox.Text = dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value.ToString();
                    }
                }
                
                //设置距离尾部的距离
                if (textBox.Text.Length != 0)
                    textBox.SelectionStart = textBox.Text.Length + 1;
                // Focus comes before the check so that CheckBracket can leave the first unmatched
                // bracket selected in the visible box.
                textBox.Focus();
                CheckBracket(textBox, toolStripStatusLabel1);
            }
        }

        /// <summary>
        /// Selects the first unmatched '(' and then, if there is one, the first unmatched ')', so a
        /// ')' selection overrides a '(' one; the label gets the warning only on a mismatch and is
        /// never cleared here.
        /// </summary>
        private void CheckBracket(TextBox tx, ToolStripLabel lb)
        {

            string text = tx.Text;
            //实例化列表,记录左右括号位置
            List<int> rightIndexs = new List<int>();
            List<int> leftIndexs = new List<int>();

            // After this call rightIndexs holds positions of unmatched '(' and leftIndexs
            // positions of unmatched ')', both ascending.
            getBrackets(text, rightIndexs, leftIndexs);

            bool mark = false;//标记有无不匹配的情况
            //如果还有多余的位置,选中并提示
            if (rightIndexs.Count > 0)
            {
                tx.SelectionStart = rightIndexs[0];
                tx.SelectionLength = 1;
                mark = true;
            }

            if (leftIndexs.Count > 0)
            {
                tx.SelectionStart = leftIndexs[0];
                tx.SelectionLength = 1;
                mark = true;
            }
            if (mark)
                lb.Text = "计算式括号对应异常,请检查！";
        }
        #region 判断括号是否匹配
        /// <summary>
        /// 找出所有括号位置，剔除能够对应的括号
        /// </summary>
        /// <param name="text">字符串</param>
        /// <param name="rightindex">(括号位置</param>
        /// <param name="leftindex">)括号位置</param>
        private void getBrackets(string text, List<int> rightindexs, List<int> leftindexs)
        {
            //左括号位置
            var lindex = -1;
            //右括号位置
            var rindex = -1;
            // Collects every '(' position in ascending order; IndexOf from lindex + 1 moves past
            // each hit, and -1 ends the loop.
            while (true)
            {
                lindex = text.IndexOf("(", lindex + 1);
                if (lindex > -1)
                {
                    //如果位置有效
                    rightindexs.Add(lindex);
                }
                else
                    break;
            }

            // Same scan for ')' positions.
            while (true)
            {

                rindex = text.IndexOf(")", rindex + 1);
                if (rindex > -1)//如果位置有效
                {
                    leftindexs.Add(rindex);
                }
                else
                    break;
            }
            //从最后一个左括号开始,判断是否有对应的右括号,有则都剔除

            for (int i = rightindexs.Count - 1; i >= 0; i--)
            {
                // Walking from the last '(' backwards, each one is paired with the first ')' still
                // unpaired after it, so inner pairs are removed before outer ones. Example
                // "(a))(": '(' at 0,4 and ')' at 2,3; '(' 4 finds nothing, '(' 0 takes 2, leaving
                // '(' 4 and ')' 3 unmatched.
                var index1 = leftindexs.FindIndex(c => c > rightindexs[i]);
                if (index1 > -1)//如果右括号找到对应,删除左右括号
                {

                    // Removing index i is safe during a backward loop, and removing from
                    // leftindexs stops one ')' closing two '('.
                    rightindexs.RemoveAt(i);
                    leftindexs.RemoveAt(index1);
                }
            }
        }
        #endregion

        /// <summary>
        /// 检测括号是否对应,如果不对应,提示
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="lb"></param>
        private void CheckBracket(object obj, ToolStripLabel lb)
        {
            // Same check as the TextBox overload, but only sets the warning label and selects
            // nothing; a null value is treated as matching.
            if (obj != null)
            {
                string text = obj.ToString();
                List<int> rightIndexs = new List<int>();
                List<int> leftIndexs = new List<int>();

                getBrackets(text, rightIndexs, leftIndexs);

                bool mark = false;
                int count = rightIndexs.Count;
                if (count > 0)
                    mark = true;
                if (leftIndexs.Count > 0)
                    mark = true;

                if (mark)
                    lb.Text = "计算式括号对应异常,请检查！";
            }
        }
        /// <summary>
        /// 检测当前计算是否正确,不正确用红底
        /// </summary>
        /// <param name="calc"></param>
        /// <param name="rowindex"></param>
        private void CheckedCalc(string calc, int rowindex)
        {
            bool state = false;
            // state comes back true when Calculator could evaluate the formula; the computed value
            // is not used here.
            var value = Calculator.Calculator.GetCalc(calc, ref state);
            var crow1 = dgv_data.Rows[rowindex];
            var style1 = crow1.Cells["计算式"].Style;
            // A blank or whitespace-only formula never counts as an error and keeps the default
            // colour.
            if (calc != null && !string.IsNullOrEmpty(calc.Trim()))
            {
                if (state)
                {
                    style1.BackColor = Color_Default;
                }
                else
                    style1.BackColor = Color.Red;
            }
            else
            {
                style1.BackColor = Color_Default;
            }
        }

        /// <summary>
        /// 同步位置
        /// </summary>
        /// <param name="row"></param>
        /// <param name="index"></param>
        /// <param name="iscalcloopname">是否计算回路编号</param>
        private void MatchCableHead(DataRow row, int index = -1, bool iscalcloopname = false)
        {
            //找css样式
            string cssreg = "(" + CableType.PipeCodes + ")" + @"\s?[0-9]{2,4}";
            // Both patterns need a code from CableType followed by an optional space and 2 to 4
            // digits; r finds the pipe spec and rr the loop code.
            string cssregcss = "(" + CableType.LoopCodes + ")" + @"\s?[0-9]{2,4}";
            Regex r = new Regex(cssreg, RegexOptions.IgnoreCase);
            Regex rr = new Regex(cssregcss, RegexOptions.IgnoreCase);
            // Columns are read by position: 0 is the loop name, 1 the wiring code and 2 the pipe
            // spec with laying method. With no wiring code the method returns before touching the
            // model.
            object wireStyle = row[1];
            var strcss = string.Empty;
            if (wireStyle != null && !string.IsNullOrEmpty(wireStyle.ToString()))
            {
                //取样式作为回路名称
                if (iscalcloopname && index != -1)
                {
                    // Only an empty loop name is filled: with the loop-code match when there is
                    // one, otherwise "W" plus index, e.g. index 3 gives "W3".
                    if (row[0] == null || string.IsNullOrEmpty(row[0].ToString().Trim()))
                        row[0] = string.IsNullOrEmpty(rr.Match(wireStyle.ToString()).Value) ? "W" + index : rr.Match(wireStyle.ToString()).Value;
                }

                // An existing pipe spec in column 2 is kept; only an empty one is derived from the
                // wiring code.
                if (row[2] == null || string.IsNullOrEmpty(row[2].ToString().Trim()))
                {
                    List<object[]> templist = new List<object[]>();

                    //得到匹配的cssstyle
                    strcss = r.Match(wireStyle.ToString()).Value;
                    //得到敷设方式匹配模板
                    Dictionary<string, string> templates = new Dictionary<string, string>()
                     {
                         {"明配","("+CableType.Pipe_Bright+")" },
                         {"吊顶内敷设","("+CableType.Pipe_Layingceiling+")" },
                         {"埋地敷设","("+CableType.Pipe_Burying+")" },
                         {"钢结构配管","("+CableType.Pipe_Steelstructurepiping+")" },
                         {"暗配","("+CableType.Pipe_Dark+")" }
                     };
                    //匹配每个敷设方式
                    foreach (var v in templates)
                    {
                        //匹配成功之后
                        var tempr = new Regex(v.Value, RegexOptions.IgnoreCase);
                        // Each template entry stores {laying-method key, matched text, position of
                        // that text in the wiring code}.
                        var result1 = tempr.Match(wireStyle.ToString()).Value;
                        if (!string.IsNullOrEmpty(result1))
                        {
                            templist.Add(new object[] { v.Key, result1, wireStyle.ToString().IndexOf(result1) });
                        }
                    }
                    if (templist != null)
                    {//如果得到结果,根据位置选取
                        // The key of the first template whose matched text equals the pipe match
                        // exactly is appended, e.g. "<match> 明配"; with no such template " 暗配" is
                        // appended. With no pipe match column 2 becomes an empty string.
                        if (!string.IsNullOrEmpty(strcss.Trim()))
                        {
                            var first = templist.FirstOrDefault(c => c[1].ToString() == strcss);
                            if (first != null)
                            {
                                // FirstOrDefault on the object[] returns element 0, the
                                // laying-method key.
                                strcss = strcss + " " + first.FirstOrDefault();
                            }
                            else
                                strcss = strcss + " 暗配";
                        }
                    }

                    row[2] = strcss;
                }
            }
            else
                return;
            //同步设置Model中的数据
            if (row["model"] == DBNull.Value)
            {
                var tempmodel = new ElectricalModel();
                // A new model takes its TextureID from the selected tree node, so tree_EleBox must
                // have a selected node holding an ElectricalBasicModel when the row has no model
                // yet.
                tempmodel.TextureID = (tree_EleBox.SelectedNode.Tag as ElectricalBasicModel).ID;
                row["model"] = tempmodel;
            }
            //设置row中的模型
            var model = row["model"] as ElectricalModel;
            
            // An empty multiple defaults to 1 in both the row and the model; an existing value is
            // not copied into the model here.
            var tempData2 = row["倍数"];
            if (tempData2 == DBNull.Value)
            {
                row["倍数"] = 1;
                model.Multiple = "1";
            }
            
            // An empty 标注 gets the GetSign default; otherwise the stored Sign is used. Both the model
            // and the row receive the result so they agree.
            var tempSign = row["标注"];
            var emnSign = StaticHelper.GetSign(Sign.Default, Sign.半开槽);
            if (tempSign != DBNull.Value)
                emnSign = (Sign)tempSign;
            model.sign = emnSign;
            row["标注"] = model.sign;
        }

        /// <summary>
        /// Returns the start point saved on thisnode's ElectricalBasicModel as a SearchObject, or
        /// null when there is no node, model or start point, or the stored value is not a
        /// SearchObject.
        /// </summary>
        SearchObject GetThisNodeStartPoint()
        {
            if (thisnode != null)
            {
                var m = thisnode;
                var eletrical = m.Tag as ElectricalBasicModel;
                if (eletrical != null)
                {
                    var searchO = StaticHelper.BinaryDeserialize(eletrical.startpoint);
                    if (searchO != null)
                    {
                        return searchO as SearchObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fills the search box from the node text, resets the three entity buttons, then either
        /// marks the start button and shows the saved start point in row 0 of dgv_Result, or clears
        /// the results. The loop body runs at most once because both branches break.
        /// </summary>
        private void GetStartPoint()
        {
            var model = thisnode.Tag as ElectricalBasicModel;
            while (model != null)
            {
                tx_Search.Text = StaticHelper.ToHalfWidth(thisnode.Text).Trim();
                btn_SetStartEnt.BackColor = SystemColors.Control;
                btn_SetEndEnt.BackColor = SystemColors.Control;
                btn_GetLineEnt.BackColor = SystemColors.Control;
                if (model.startpoint != null)
                {
                    btn_SetStartEnt.BackColor = Color_Exitst;
                    // The SearchObject gets the current search text as keyword and "起点" as result
                    // word before it is stored as row 0's Tag.
                    var vv = StaticHelper.BinaryDeserialize(model.startpoint) as CADLocation.SearchObject;
                    vv.SearchKeyWord = tx_Search.Text;
                    vv.SearchResultWord = "起点";
                    if (dgv_Result.ColumnCount != 0)
                    {
                        // Row 0 is reused when it exists, so the start point always sits in the
                        // first result row.
                        var count = dgv_Result.RowCount == 0 ? 0 : 1;
                        if (count == 0)
                            dgv_Result.Rows.Add();
                        dgv_Result.Rows[0].Cells[0].Value = "起点";
                        // The centre coordinates are joined with commas and a trailing zero
                        // coordinate is dropped, e.g. "1.5,2.5,0" is shown as
                        // "1.5,2.5".
                        dgv_Result.Rows[0].Cells[1].Value = vv.CenterPt == null ? "" : StaticHelper.PointText(vv.CenterPt);
                        dgv_Result.Rows[0].Tag = vv;
                    }
                    break;
                }
                else
                {
                    btn_SetStartEnt.BackColor = Color_Default;
                    dgv_Result.Rows.Clear();
                    break;
                }
            }
        }
        /// <summary>
        /// 替换层高和预留空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string ReplaceLayerHeightAndPreValue(string str)
        {
            string strValue = "";
            // Substitution happens only when both height and reserve boxes hold non-empty, non-"0"
            // text; otherwise an empty string is returned, not the input. Non-numeric height text
            // makes double.Parse throw.
            if (tx_Height.Text.Length > 0 && tx_Height.Text != "0" && tx_PreData.Text.Length > 0 && tx_PreData.Text != "0")
            {
                {
                    double fdHeight = double.Parse(tx_Height.Text.Trim());
                    // CH becomes the height itself, PH is always 1.5, DGYX always 0.8 and [YL] the
                    // reserve text; only TH depends on the height band: up to 3.5 gives 0.4, then
                    // 0.6 up to 4, 0.8 up to 5, 1.1 up to 6, 1.5 up to 7, and 2 above 7. Example:
                    // height 4.5, reserve 0.3, "CH-TH+[YL]" gives "4.5-0.8+0.3".
                    if (fdHeight <= 3.5)
                    {
                        string strResult = str.Replace("CH", fdHeight.ToString()).Replace("TH", "0.4").Replace("PH", "1.5").Replace("DGYX", "0.8");
                        strValue = strResult.Replace("[YL]", tx_PreData.Text);
                    }
                    else if (fdHeight <= 4 && fdHeight > 3.5)
                    {
                        strValue = str.Replace("CH", fdHeight.ToString()).Replace("TH", "0.6").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                    }
                    else if (fdHeight <= 5 && fdHeight > 4)
                    {
                        strValue = str.Replace("CH", fdHeight.ToString()).Replace("TH", "0.8").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                    }
                    else if (fdHeight <= 6 && fdHeight > 5)
                    {
                        strValue = str.Replace("CH", fdHeight.ToString()).Replace("TH", "1.1").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                    }
                    else if (fdHeight <= 7 && fdHeight > 6)
                    {
                        strValue = str.Replace("CH", fdHeight.ToString()).Replace("TH", "1.5").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                    }
                    else if (fdHeight > 7)
                    {
                        strValue = str.Replace("CH", fdHeight.ToString()).Replace("TH", "2").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                    }
                }
            }
            return strValue;
        }
        /// <summary>
        /// 检索提示
        /// </summary>
        /// <param name="pontLayer"></param>
        /// <param name="row"></param>
        /// <param name="endSearch"></param>
        private void Detected(string pontLayer, DataGridViewRow row, SearchObject endSearch)
        {

        }

        /// <summary>
        /// 显示前提为父节点的数组都有数据
        /// </summary>
        /// <param name="textbox"></param>
        private void Add_BlockToCenter(TextBox textbox)
        {
            // Joins the collected keydownlist entries with no separator into the text placed in
            // the drawing, and empties the list before anything else, so the entries are used up
            // even when no cell is selected.
            if (keydownlist != null)
            {
                if (keydownlist.Count > 0)
                {
                    var name = string.Join("", keydownlist);
                    keydownlist.Clear();
                    //添加块,获取数据
                    if (dgv_data.SelectedCells.Count != 0)
                    {
                        var data = dgv_data.SelectedCells[0];
                        if (data != null)
                        {
                            var name1 = dgv_data.Rows[data.RowIndex].Cells["名称"].Value;
                            // The block is placed on the "CCZA界面输入专用图层" layer, with the node text,
                            // the row's 名称 value (or "") and the typed text; step is passed
                            // through.
                            var f = DBFunction.func_AddBlockToCenter(thisnode.Text, null, name1 == null ? "" : name1.ToString(), name, "CCZA界面输入专用图层", step);

                            // Only a successful result is recorded; on failure the Tag is left
                            // unchanged.
                            if (f != null && f.state == CADLocation.DBResultState.Suess)
                            {
                                if (textbox.Tag == null)
                                {
                                    textbox.Tag = new object[3];
                                }
                                // Rebuilds any missing level of the Tag layout that AddTextBox
                                // creates: slot 1 as object[3], and its slot 2 as a dictionary of
                                // placement results keyed by source.
                                var temparray = textbox.Tag as object[];
                                if (temparray == null)
                                    temparray = new object[3];
                                if (temparray[1] == null)
                                    temparray[1] = new object[3];
                                var data2 = temparray[1] as object[];
                                if (data2[2] == null)
                                    data2[2] = new Dictionary<string, List<DBResult>>();
                                var dic = data2[2] as Dictionary<string, List<DBResult>>;
                                if (dic == null)
                                {
                                    dic = new Dictionary<string, List<DBResult>>();
                                }
                                // Results placed here go under the "手动输入" key, and every
                                // successful placement adds another entry to the list.
                                if (!dic.ContainsKey("手动输入"))
                                {
                                    dic.Add("手动输入", new List<DBResult>());
                                }
                                dic["手动输入"].Add(f);
                                // Each level is written back so newly created arrays or a new
                                // dictionary end up attached to the TextBox's Tag.
                                data2[2] = dic;
                                temparray[1] = data2;
                                textbox.Tag = temparray;
                            }
                        }
                    }
                }
            }
        }
    }
}
