/*
 * Supports a formula-entry form. It checks and highlights parentheses in formula text, colours
 * formula cells that cannot be evaluated, and reads and writes serialized start-point and location
 * data held on tree nodes and models. It also records hand-placed blocks, applies height-based
 * values to formulas, and parses cable sizes and multipliers. Several methods share form state:
 * thisnode picks the current model, dgv_data supplies the selected row, dgv_Result shows the start
 * point, and keydownlist is consumed by Add_BlockToCenter. Location data always sits as a
 * Dictionary<string, List<DBResult>> in slot 2 of an object[3].
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calculator;
using CADLocation;

namespace ALRELIN._0._1 {
    public partial class 强电计算窗口AddRows : Form, IMessageFilter {

        /// <summary>
        /// Despite the names, rightindexs collects "(" positions and leftindexs collects ")"
        /// positions, both ascending. On return only the unmatched ones are left, so both lists
        /// empty means balanced.
        /// </summary>
        private void getBrackets(string text, List<int> rightindexs, List<int> leftindexs) {
            int rightindex = -1, leftindex = -1;
            while (true) {
                rightindex = text.IndexOf("(", rightindex + 1);
                if (rightindex > -1)
                    rightindexs.Add(rightindex);
                else
                    break;
            }

            while (true) {
                leftindex = text.IndexOf(")", leftindex + 1);
                if (leftindex > -1)
                    leftindexs.Add(leftindex);
                else {
                    // Openings are paired from last to first, each with the earliest closing after
                    // it, so nesting pairs correctly: "((a))" pairs 1 with 3, then 0 with 4. For
                    // "(a)(b" the "(" at 3 finds no ")" after it and stays, while 0 pairs with 2.
                    for (int i = rightindexs.Count - 1; i >= 0; i--) {
                        int index = leftindexs.FindIndex(v => v > rightindexs[i]);
                        if (index > -1) {
                            rightindexs.RemoveAt(i);
                            leftindexs.RemoveAt(index);
                        }
                    }
                    return;
                }
            }
        }//获得计算式中括号的键值位置
        /// <summary>
        /// Writes the warning only when an unmatched bracket remains. A balanced formula or a null
        /// value leaves the label text as it was.
        /// </summary>
        private void CheckBracket(object obj, ToolStripLabel lb) {
            if (obj != null) {
                var str = obj.ToString();
                List<int> rightindexs = new List<int>(), leftindexs = new List<int>();
                getBrackets(str, rightindexs, leftindexs);
                bool check = false;
                if (rightindexs.Count > 0) check = true;
                if (leftindexs.Count > 0) check = true;
                if (check) lb.Text = ("计算式括号对应异常,请检查！");
            }
        }

        /// <summary>
        /// When the selection is exactly one bracket, this widens it to cover the bracket's
        /// partner, so the user can see the bracketed span.
        /// </summary>
        public void HighLight(TextBox tx) {
            var text = tx.SelectedText;
            if (!string.IsNullOrEmpty(text)) {
                if (text == "(") {
                    var index = tx.SelectionStart;
                    int newindex = index;
                    if (index + 1 < tx.Text.Length) {
                        int previndex = index, indentify2 = index;


                        // Each ")" found is checked against the next "(" after the last one used.
                        // If that "(" comes before the ")", it is nested and needs one more ")".
                        // In "(a(b)c)" the ")" at 4 is offset by the "(" at 2, and the ")" at 6
                        // closes, giving a selection from 0 of length 7.
                        while (true) {
                            var tempindex = tx.Text.IndexOf(")", previndex + 1);
                            var index1 = tempindex;
                            if (index1 > -1) {
                                previndex = tempindex;
                                indentify2 = tx.Text.IndexOf("(", indentify2 + 1);
                                var index2 = indentify2;
                                var all = (index2 > -1) && (indentify2 < previndex);
                                if (!all) {
                                    newindex = previndex;
                                    break;
                                } else
                                    continue;

                            } else {
                                // With no further ")", the selection ends at the last ")" found,
                                // or at the "(" itself if there was none.
                                newindex = previndex;
                                break;
                            }
                        }
                        tx.SelectionStart = index;
                        tx.SelectionLength = newindex - index + 1;
                    }
                } else if (text == ")") {
                    // For ")", all "(" before it are collected, then walked from nearest to
                    // farthest. num counts the inner pairs whose "(" must be skipped before the
                    // matching one is reached.
                    var endindex = tx.SelectionStart;
                    int startindex = endindex;
                    List<int> idlist = new List<int>();
                    int rightindex = -1;
                    var eindex = endindex;
                    while (true) {
                        rightindex = tx.Text.IndexOf("(", rightindex + 1);
                        if (rightindex > -1 && rightindex < endindex)
                            idlist.Add(rightindex);
                        else
                            break;
                    }
                    var num = 0;
                    for (int i = idlist.Count - 1; i >= 0; i--) {
                        startindex = idlist[i];

                        if (num > 0) {
                            --num;
                            continue;
                        } else {
                            // The walk stops at the first "(" whose first following ")" is not
                            // earlier than any seen so far. That "(" is the match. For "(a)(b)"
                            // with the ")" at 5 selected, the "(" at 3 gives ")" 5, which is not
                            // below 5, so the selection starts at 3.
                            var tempindex = tx.Text.IndexOf(")", startindex);
                            if (tempindex >= 0 && tempindex < eindex)
                                eindex = tempindex;
                            else
                                break;
                            // Every further ")" before the selected one means another nested pair,
                            // so one more "(" to skip. The loop ends because the selected ")"
                            // itself is reached.
                            while (true) {
                                tempindex = tx.Text.IndexOf(")", tempindex + 1);
                                if (tempindex < endindex) {
                                    ++num;
                                } else {
                                    break;
                                }
                            }
                        }
                    }

                    // If no "(" precedes the selected one, startindex is still endindex and only
                    // the ")" stays selected.
                    tx.SelectionStart = startindex;
                    tx.SelectionLength = endindex - startindex + 1;

                }
            }
        }

        /// <summary>
        /// The flag set by GetCalc tells whether the formula can be evaluated. Only a non-blank
        /// formula that fails is coloured red, and blank or valid ones return to Color_Default.
        /// </summary>
        private void CheckedCalc(string calc, int rowindex) {
            bool flag = false;
            Calculator.Calculator.GetCalc(calc, ref flag);
            var colls = dgv_data.Rows[rowindex].Cells;
            var style = colls["计算式"].Style;
            if (calc != null && !string.IsNullOrEmpty(calc.Trim())) {
                if (!flag)
                    style.BackColor = Color.Red;
                else
                    style.BackColor = this.Color_Default;
            } else
                style.BackColor = this.Color_Default;
        }//判断，设置单元格是否格式(红色)，以表示其能否计算,

        /// <summary>
        /// Loads the current node's stored start point into the search box, the buttons and the
        /// first result row. A model without a start point resets the button and empties the result
        /// grid.
        /// </summary>
        private void GetStartPoint() {
            #region 获取点信息到列表
            ElectricalBasicModel model = thisnode.Tag as ElectricalBasicModel;
            if (model != null) {
                tx_Search.Text = thisnode.Text.ElementNameMatching().Trim();
                btn_SetStartEnt.BackColor = Control.DefaultBackColor;
                btn_SetEndEnt.BackColor = Control.DefaultBackColor;
                btn_GetLineEnt.BackColor = Control.DefaultBackColor;
                if (model.startpoint != null) {
                    btn_SetStartEnt.BackColor = Color_Exitst;
                    // startpoint holds serialized bytes. The deserialized SearchObject is labelled
                    // and kept in the row Tag so the row carries the object itself and not just
                    // its text.
                    SearchObject ent = model.startpoint.StaticHelperReadObjFromStream() as SearchObject;
                    ent.SearchKeyWord = tx_Search.Text;
                    ent.SearchResultWord = "起点";
                    if (dgv_Result.ColumnCount != 0) {
                        var rowcount = dgv_Result.RowCount;
                        if (rowcount == 0) dgv_Result.Rows.Add();
                        dgv_Result.Rows[0].Cells[0].Value = "起点";
                        // The centre coordinates are joined with commas, and a zero last coordinate
                        // is dropped.
                        dgv_Result.Rows[0].Cells[1].Value = ent.CenterPt == null ? "" : StaticHelper.PointText(ent.CenterPt);
                        dgv_Result.Rows[0].Tag = ent;
                    }
                } else {
                    btn_SetStartEnt.BackColor = Color_Default;
                    dgv_Result.Rows.Clear();
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns null when there is no current node, when its Tag is not an ElectricalBasicModel,
        /// or when deserialization yields nothing. Otherwise it returns the stored start point as a
        /// SearchObject.
        /// </summary>
        private CADLocation.SearchObject GetThisNodeStartPoint() {
            ElectricalBasicModel model = thisnode == null ? null : thisnode.Tag as ElectricalBasicModel;
            SearchObject result;
            if (model == null) {
                result = null;
            } else {
                var startpoint = model.startpoint.StaticHelperReadObjFromStream();
                if (startpoint == null) {
                    result = null;
                } else
                    result = startpoint as SearchObject;
            }
            return result;
        }


        #region 单元格起点终点区域点选

        /// <summary>
        /// Places a block named after the selected row's 名称 value with the typed key on the fixed
        /// input layer. On success it appends the result to the text box's Tag under "手动输入".
        /// </summary>
        private void Add_BlockToCenter(TextBox textbox) {
            if (keydownlist != null && keydownlist.Count > 0) {
                // The typed characters are joined into one key and cleared at once, so they are
                // used up even when no cell is selected or the placement fails.
                var key = string.Join("", this.keydownlist);
                keydownlist.Clear();
                if (dgv_data.SelectedCells.Count != 0) {
                    var cell = dgv_data.SelectedCells[0];
                    if (cell != null) {
                        var name = dgv_data.Rows[cell.RowIndex].Cells["名称"].Value;
                        var pt = DBFunction.func_AddBlockToCenter(thisnode.Text, null, name == null ? "" : name.ToString(), key, "CCZA界面输入专用图层", step);
                        if (pt != null && pt.state == DBResultState.成功) {
                            // Tag layout is object[3], slot 1 an object[3], and its slot 2 the
                            // dictionary. Each level is created only if missing, so earlier
                            // results stay. A Tag of another type is replaced by a new array.
                            if (textbox.Tag == null) textbox.Tag = new object[3];
                            var rs = textbox.Tag as object[];
                            if (rs == null) rs = new object[3];
                            if (rs[1] == null) rs[1] = new object[3];
                            object[] ents = rs[1] as object[];
                            if (ents[2] == null) ents[2] = new Dictionary<string, List<DBResult>>();
                            var dic = ents[2] as Dictionary<string, List<DBResult>>;
                            if (dic == null) {
                                dic = new Dictionary<string, List<DBResult>>();
                            }
                            if (!dic.ContainsKey("手动输入")) dic.Add("手动输入", new List<DBResult>());
                            dic["手动输入"].Add(pt);
                            ents[2] = dic;
                            rs[1] = ents;
                            textbox.Tag = rs;
                            return;
                        }
                    }
                }
            }
        }//图块到中心点

        /// <summary>
        /// tx.Tag must hold a boxed int, the index of a child under the first root node. When flag
        /// is set, the node takes the trimmed text and RefreshEleboxName runs. An index past the
        /// child count ends the method with nothing renamed or removed.
        /// </summary>
        public void RemoveText(TextBox tx, bool flag = true) {
            if (flag && !tree_EleBox.IsDisposed) {
                int num = (int)tx.Tag;
                if (num >= tree_EleBox.Nodes[0].Nodes.Count)
                    return;
                var node = tree_EleBox.Nodes[0].Nodes;
                var endnode = node[num];
                endnode.Text = tx.Text.Trim();
                this.RefreshEleboxName(endnode.Text, endnode);
            }
            tree_EleBox.Controls.Remove(tx);
            tx = null;
        }//移除文本框，命令取消时移除，完成时替换

        #region 点选

        private void Detected(string pontLayer, DataGridViewRow row, CADLocation.SearchObject endSearch) {

        }
        #endregion
        #endregion

        /// <summary>
        /// The model keeps location as serialized bytes, so the data is read, changed and written
        /// back. Without the final write the added result would be lost. Results for the same key
        /// build up in one list.
        /// </summary>
        private void SetLocation(DBResult result, ElectricalModel model, string key) {
            object[] location = model.location.StaticHelperReadObjFromStream() as object[];
            if (location == null) location = new object[3];
            var dic = location[2] as Dictionary<string, List<DBResult>>;
            if (dic == null) dic = new Dictionary<string, List<DBResult>>();
            if (!dic.ContainsKey(key)) dic.Add(key, new List<DBResult>());
            dic[key].Add(result);
            location[2] = dic;
            model.location = location.StaticHelperWriteObjToStream();
        }

        /// <summary>
        /// Selects the first system whose ID matches. With no match the current selection stays.
        /// </summary>
        public void ToLocationBySystemID(string systemid) {
            for (int i = 0; i < com_System.Items.Count; i++) {
                if ((com_System.Items[i] as SystemModel).ID == systemid) {
                    com_System.SelectedIndex = i;
                    return;
                }
            }
        }

        private void SetCADCommandkey(enum_CADCommandKey enum_cadcommandkey) {
            lastCADCommandkey = enum_cadcommandkey;
        }

        /// <summary>
        /// A null message clears the label, and a missing colour falls back to black.
        /// </summary>
        private void SetStripStatus(string msg = null, Color? color = null) {
            toolStripStatusLabel1.Text = msg;
            toolStripStatusLabel1.ForeColor = color.HasValue ? color.GetValueOrDefault() : Color.Black;
            toolStripStatusLabel1.BackColor = Control.DefaultBackColor;
        }

        /// <summary>
        /// Returns 1 unless the pattern matches at least twice. With a pattern matching numbers,
        /// "3*BV-2.5" starts with "3*" and gives 3.
        /// </summary>
        private int GetScale(Regex reg, string value) {
            int scale = 1;
            var matches = reg.Matches(value);
            if (matches.Count <= 1)
                return scale;
            var match = matches[0];
            if (value.IndexOf(match.Value + "*") == 0 && match.Value.IndexOf(".") == -1) {
                scale = int.Parse(match.Value);
                return scale;
            }
            // Otherwise the last match is used if it ends the string as "*N", an earlier "*"
            // exists and N has no decimal point. For "BV-3*2.5*4", "*4" sits at 8, 8+1 equals
            // 10-1, and the first "*" is at 4, so the scale is 4.
            match = matches[matches.Count - 1];
            int index = match.Index - 1;
            while (index <= value.Length) {
                index = value.IndexOf("*" + match.Value, index);
                if (index <= -1)
                    break;
                if (index + match.Length == value.Length - 1) {
                    if (value.IndexOf("*") < match.Index - 1) {
                        if (match.Value.IndexOf(".") == -1)
                            scale = int.Parse(match.Value);
                    }
                }
                index = index + 1;
            }
            return scale;
        }

        /// <summary>
        /// The patterns are tried in order from startIndex, and the first non-empty match is
        /// returned. startIndex moves past it so the caller can keep scanning. With no match the
        /// result is "" and startIndex is unchanged.
        /// </summary>
        private string GetSpecific(Regex[] reg_Specifices, Regex reg_scale, ref int startIndex, string value, ref int innerscale) {
            string rs = "";
            foreach (var reg in reg_Specifices) {
                var match = reg.Match(value, startIndex);
                var specific = match.Value;
                if (string.IsNullOrEmpty(specific))
                    continue;
                startIndex = match.Index + specific.Length;
                var scale = reg_scale.Match(specific).Value;
                if (!string.IsNullOrEmpty(scale)) {
                    // When the scale pattern hits and the text has "(...)", the part outside the
                    // parentheses becomes innerscale and the inner text becomes the result.
                    // "2*(4x25)" gives innerscale 2 and "4x25".
                    var leftindex = specific.IndexOf("(");
                    if (leftindex > -1) {
                        var rightindex = specific.IndexOf(")");
                        if (rightindex > leftindex) {
                            scale = specific.Remove(leftindex, rightindex - leftindex + 1);
                            innerscale = int.Parse(scale.Trim('*', ' '));
                            specific = specific.Substring(leftindex + 1, rightindex - leftindex - 1).Trim('(', ')');
                        }
                    }
                }
                return specific;
            }
            return rs;
        }

        #region 起点终点对应系统
        /// <summary>
        /// Returns "" unless both the height and the preset value are non-empty and not "0". A
        /// non-numeric height makes double.Parse throw a FormatException.
        /// </summary>
        public string ReplaceLayerHeightAndPreValue(string str) {
            string rs = "";
            if (tx_Height.Text.Length > 0 && tx_Height.Text != "0" && tx_PreData.Text.Length > 0 && tx_PreData.Text != "0") {
                double height = double.Parse(tx_Height.Text.Trim());
                // CH takes the height itself and TH a tiered value: up to 3.5 gives 0.4, up to 4
                // gives 0.6, up to 5 gives 0.8, up to 6 gives 1.1, up to 7 gives 1.5, and above
                // that 2. PH, DGYX and [YL] are fixed or come from tx_PreData. With height 4.5,
                // "CH-TH" becomes "4.5-0.8".
                if (height <= 3.5) {
                    rs = str.Replace("CH", height.ToString()).Replace("TH", "0.4").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                } else if (4 >= height) {
                    rs = str.Replace("CH", height.ToString()).Replace("TH", "0.6").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                } else if (height <= 5 && height > 4) {
                    rs = str.Replace("CH", height.ToString()).Replace("TH", "0.8").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                } else if (height <= 6) {
                    var m = height > 5;
                    if (m)
                        rs = str.Replace("CH", height.ToString()).Replace("TH", "1.1").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                } else {
                    if (height > 6 && height <= 7)
                        rs = str.Replace("CH", height.ToString()).Replace("TH", "1.5").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                    else if (height > 7)
                        rs = str.Replace("CH", height.ToString()).Replace("TH", "2").Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", tx_PreData.Text);
                }
            }
            return rs;
        }
        #endregion



    }

}
