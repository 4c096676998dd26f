/*
 * Runs a quantity-calculation window for low-voltage systems. Mouse-downs and clicks in the data
 * grid record the current cell and row, fill the result grid with start, end and line entries, and
 * warn when a formula cell's brackets do not pair up. ReadData waits for the drawing side to leave
 * a serialized list of picked entities in a fixed file, adds each layer's handle count to the
 * matching tagged column of the selected row, deletes the file and then signals the waiting event.
 * CellMouseDown has to run before CellClick, because the click handler's name lookup reads
 * selectRowIndex, which the mouse-down handler sets. The floor-settings and shared-drawing buttons
 * open other windows, and an already open floor-settings window is reused.
 */
using AutoCAD;
using CADLocation;
using Jalrelio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 弱电智能化计算
    /// </summary>
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        private void button6_Click(object sender, EventArgs e)
        {
            // When the basic cross-floor point check passes, the SetCrossPoint command is sent to
            // the drawing. Otherwise the user is offered the floor settings window instead.
            if (DBFunction.func_CheckBasicCrossPoint())
            {
                DBFunction.func_SendCommand(null, "SetCrossPoint", this, true, true, true);
            }
            else
            {
                if (NoticeBox.ShowBox("温馨提示", "未设置跨层对应点,是否打开楼层设置界面设置跨层对应点", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Any already open 划分楼层 window is brought forward and highlighted, and the
                    // method returns so a second instance is not created.
                    foreach (var item in Application.OpenForms)
                    {
                        if (item is 划分楼层)
                        {
                            var form = item as 划分楼层;
                            form.BringToFront();
                            form.Set设置楼层对应点Color();
                            return;
                        }
                    }
                    var newform = new 划分楼层();
                    newform.Show();
                    newform.Set设置楼层对应点Color();
                }
            }
        }
        /// <summary>
        /// 公共图纸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_CommonTexture_Click(object sender, EventArgs e)
        {
            // A red save button marks uncommitted grid edits. Cancel aborts, Yes commits through
            // the save button's own handler, and No goes on while leaving the edits uncommitted.
            if (bt_Save.BackColor == Color.Red)
            {
                var dialogResult = NoticeBox.ShowBox("提示", "为了保证数据的完整性，请提交数据。\n注：选否，则未提交的数据可能会丢失！", MessageBoxButtons.YesNoCancel);
                if (dialogResult == DialogResult.Cancel) return;
                if (dialogResult == DialogResult.Yes) bt_Save.PerformClick();
            }

            Frm_CommonTexture frm_CommonTexture = new Frm_CommonTexture("弱电智能化");
            // The texture tree is rebuilt only when the shared-drawing dialog closes with OK.
            if (frm_CommonTexture.ShowDialog() == DialogResult.OK)
            {
                LoadTexture();
                tree_Texture.ExpandAll();
            }
            frm_CommonTexture.Dispose();
        }

        /// <summary>
        /// The argument must be a ManualResetEvent. Every exit path sets it so that whoever waits
        /// on it is released.
        /// </summary>
        private void ReadData(object manualresetevent)
        {
            string sppath = Application.StartupPath + "\\Interop\\{096CA11C-3A87-4B6E-9C5D-702C2C771D45}";
            // This polls until the exchange file appears. If reaching the active document throws,
            // the method logs a warning, sets the event and returns without reading anything.
            while (true)
            {
                try
                {
                    var doc = DBFunction.app.ActiveDocument;
                }
                catch (Exception ex)
                {
                    StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                    (manualresetevent as ManualResetEvent).Set();
                    return;
                }
                if (File.Exists(sppath)) break;
            }
            try
            {
                var obj = SerializableHelp.Read(sppath);

                if (obj is List<ResultLayer>)
                {
                    var rslst = (obj as List<ResultLayer>);

                    // Counts always go to the row of the first selected cell.
                    var index = dgv_data.SelectedCells[0].RowIndex;

                    foreach (DataGridViewColumn item in dgv_data.Columns)
                    {
                        // Only columns whose Tag is a string take part, and they are matched
                        // against each layer's TaggingThingsString.
                        if (item.Tag != null && item.Tag is string)
                        {

                            //判断列名
                            var rs = rslst.FirstOrDefault(p => p.TaggingThingsString == item.Tag.ToString());
                            if (rs != null && rs.Handles.Count > 0)
                            {
                                //添加到当前行
                                if (dgv_data.Rows[index].Cells[item.Index].Value == null || string.IsNullOrEmpty(dgv_data.Rows[index].Cells[item.Index].Value.ToString())) dgv_data.Rows[index].Cells[item.Index].Value = rs.Handles.Count.ToString();
                                else dgv_data.Rows[index].Cells[item.Index].Value = dgv_data.Rows[index].Cells[item.Index].Value.ToString().Trim() + "+" + rs.Handles.Count.ToString();
                                // The cell Tag holds picks under the "选择图元" key. Each pick adds
                                // one DBResult with its handles, its count and the active
                                // document's name, so the earlier pick entries are kept.
                                if (dgv_data.Rows[index].Cells[item.Index].Tag == null)
                                {
                                    var dic = new Dictionary<string, List<DBResult>>();
                                    if (!(dic != null)) dic = new Dictionary<string, List<DBResult>>();
                                    dic.Add("选择图元", new List<DBResult>() { new DBResult() { Handles = rs.Handles, Result = rs.Handles.Count.ToString(), state = DBResultState.NotTracingBeam, DocumentName = DBFunction.app.ActiveDocument.Name } });
                                    dgv_data.Rows[index].Cells[item.Index].Tag = dic;
                                }
                                else
                                {
                                    var dic = dgv_data.Rows[index].Cells[item.Index].Tag as Dictionary<string, List<DBResult>>;
                                    if (!(dic != null)) dic = new Dictionary<string, List<DBResult>>();
                                    if (!dic.ContainsKey("选择图元")) dic.Add("选择图元", new List<DBResult>());
                                    dic["选择图元"].Add(new DBResult() { Handles = rs.Handles, Result = rs.Handles.Count.ToString(), state = DBResultState.NotTracingBeam, DocumentName = DBFunction.app.ActiveDocument.Name });
                                }


                            }

                        }

                    }
                }

                //删除缓存框选的图元
                File.Delete(sppath);
            }
            catch (Exception e)
            {

                StaticHelper.LogException(e, null, EventLogEntryType.Warning);
                try { File.Delete(sppath); } catch (Exception) { }
            }
            var result = (manualresetevent as ManualResetEvent).Set();
        }

        private void dgv_data_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            var rowindex = e.RowIndex;
            var cellindex = e.ColumnIndex;
            //清空回路并查的表达式
            tx_Search.Text = "";
            if (rowindex == -1 || cellindex == -1) return;
            #region 每次选择都修改data库Statics表中的比例
            // Each click resets the shared BasicCADFunc data and stores the selected system model
            // and the row's name under the current tree node's text. 名称 is preferred over 规格.
            BasicCADFunc.CLearData();
            BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
            SetControl(null);


            var name = "";
            if (dgv_data.Columns.Contains("名称"))
            {
                name = dgv_data.Rows[selectRowIndex].Cells["名称"].Value == null ? "" : dgv_data.Rows[selectRowIndex].Cells["名称"].Value.ToString();
            }
            else if (dgv_data.Columns.Contains("规格"))
            {
                name = dgv_data.Rows[selectRowIndex].Cells["规格"].Value == null ? "" : dgv_data.Rows[selectRowIndex].Cells["规格"].Value.ToString();
            }
            BasicCADFunc.SetData(thisnode.Text, name);
            #endregion

            // Only columns whose header contains "计算式" are checked for matching brackets.
            if (dgv_data.Columns[cellindex].HeaderText.IndexOf("计算式") > -1) CheckBracket(dgv_data.Rows[rowindex].Cells[cellindex].Value, toolStripStatusLabel1);

            var dt = dgv_data.DataSource as DataTable;
            if (dt.Rows[rowindex]["model"] == null) return;

            // The rest needs the current tree node to carry a WeakCurrentBasicModel, because the
            // start point comes from that basic model and not from the row.
            var model = dt.Rows[rowindex]["model"] as WeakCurrentModel;
            if (!(thisnode.Tag is WeakCurrentBasicModel basic)) return;
            var dt_SearchResult = new DataTable();
            dt_SearchResult.Columns.Add("查找结果");
            dt_SearchResult.Columns.Add("位置");
            dt_SearchResult.Columns.Add("DBResult", typeof(object));
            if (StaticHelper.BinaryDeserialize(basic.startpoint) != null)
            {
                var dr = dt_SearchResult.NewRow();
                dr[0] = "起点";
                // The centre point's parts are joined and a trailing zero part is dropped, so
                // {12.5, 3.5, 0} gives "12.5,3.5".
                dr[1] = StaticHelper.PointText((StaticHelper.BinaryDeserialize(basic.startpoint) as SearchObject).CenterPt);
                dr[2] = StaticHelper.BinaryDeserialize(basic.startpoint);
                dt_SearchResult.Rows.Add(dr);
            }
            if (model != null)
            {

                // These button colours show whether the row already has an end point or picked
                // lines.
                btn_SetEndEnt.BackColor = StaticHelper.BinaryDeserialize(model.endpoint) == null ? Color_Default : Color_Exitst;
                btn_GetLineEnt.BackColor = StaticHelper.BinaryDeserialize(model.lines) == null ? Color_Default : Color_Exitst;
                // With neither an end point nor lines, the search text is filled instead. A click
                // in column 0 takes 回路 and any other column takes 楼层.
                if (StaticHelper.BinaryDeserialize(model.endpoint) == null && StaticHelper.BinaryDeserialize(model.lines) == null)
                {
                    if (dgv_data.Columns.Contains("回路") && dgv_data.Columns.Contains("楼层"))
                    {
                        tx_Search.Text = dgv_data.Rows[rowindex].Cells[e.ColumnIndex == 0 ? "回路" : "楼层"].Value == null ? "" : dgv_data.Rows[rowindex].Cells[e.ColumnIndex == 0 ? "回路" : "楼层"].Value.ToString().Trim();
                        tx_Search.Text = StaticHelper.ToHalfWidth(tx_Search.Text);
                    }
                }
                else
                {
                    // An end point takes precedence, so a line row is added only when there is no
                    // end point.
                    if (StaticHelper.BinaryDeserialize(model.endpoint) != null)
                    {
                        var dr = dt_SearchResult.NewRow();
                        dr[0] = "终点";
                        dr[1] = StaticHelper.PointText((StaticHelper.BinaryDeserialize(model.endpoint) as SearchObject).CenterPt);
                        dr[2] = StaticHelper.BinaryDeserialize(model.endpoint);
                        dt_SearchResult.Rows.Add(dr);
                    }
                    else if (StaticHelper.BinaryDeserialize(model.lines) != null)
                    {
                        var dr = dt_SearchResult.NewRow();
                        dr[0] = "选线";
                        dr[1] = StaticHelper.PointText((StaticHelper.BinaryDeserialize(model.lines) as SearchObject).CenterPt);
                        dr[2] = StaticHelper.BinaryDeserialize(model.lines);
                        dt_SearchResult.Rows.Add(dr);

                    }
                }
            }
            else
            {
                if (dgv_data.Columns.Contains("回路") && dgv_data.Columns.Contains("楼层"))
                {
                    tx_Search.Text = dgv_data.Rows[rowindex].Cells["楼层"].Value == null ? "" : StaticHelper.ToHalfWidth(dgv_data.Rows[rowindex].Cells["楼层"].Value.ToString()).Trim();
                }
            }
            dgv_Result.DataSource = dt_SearchResult;
            // The handler is detached so that resetting and restoring the template selection below
            // does not fire it. It is reattached at the end of the method.
            comboBox1.SelectedIndexChanged -= comboBox1_SelectedIndexChanged;
            comboBox1.SelectedItem = "--请选择模版--";

            if (dgv_data.Columns.Contains("规格")) thisselectedSpecificationsname = dgv_data.Rows[rowindex].Cells["规格"].Value == null ? null : dgv_data.Rows[rowindex].Cells["规格"].Value.ToString();
            // The DBResult column holds the result object for later use and is hidden from view.
            foreach (DataGridViewColumn item in dgv_Result.Columns)
            {
                if (item.Name.Equals("DBResult"))
                    dgv_Result.Columns["DBResult"].Visible = false;
            }
            if (model != null)
            {
                var location = StaticHelper.BinaryDeserialize(model.location);
                if (location != null)
                {
                    // The location is read as an object array whose first element parses as the
                    // template index. An index of -1 or an unparsable value leaves the "--请选择模版--"
                    // placeholder.
                    var model_index = location as object[];
                    if (model_index != null)
                    {
                        if (model_index[0] != null)
                        {
                            var index = -1;
                            if (int.TryParse(model_index[0].ToString(), out index))
                            {
                                if (index != -1) comboBox1.SelectedIndex = index;
                            }
                        }
                    }

                }

            }
            comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
        }
        /// <summary>
        /// 判断回路列表达式的括号是否对应
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="lb"></param>
        private void CheckBracket(object obj, ToolStripLabel lb)
        {
            // The label is set only when an unmatched bracket is left over. A balanced or null
            // value leaves the label text unchanged.
            if (obj != null)
            {
                var text = obj.ToString();
                var rightindexs = new List<int>();
                var leftindexs = new List<int>();
                getBrackets(text, rightindexs, leftindexs);
                var isnull = false;
                if (rightindexs.Count > 0 || leftindexs.Count > 0) isnull = true;
                if (isnull) lb.Text = "计算式括号对应异常,请检查！";
            }
        }
        /// <summary>
        /// 分别得到左右括号的索引
        /// </summary>
        /// <param name="text"></param>
        /// <param name="rightindexs"></param>
        /// <param name="leftindexs"></param>
        private void getBrackets(string text, List<int> rightindexs, List<int> leftindexs)
        {
            // rightindexs collects the positions of '(' and leftindexs the positions of ')'.
            int index_l = -1;
            int index_r = -1;
            while (true)
            {
                index_l = text.IndexOf("(", index_l + 1);
                if (index_l > -1)
                {
                    rightindexs.Add(index_l);
                }
                else break;
            }
            while (true)
            {
                index_r = text.IndexOf(")", index_r + 1);
                if (index_r > -1)
                {
                    leftindexs.Add(index_r);
                }
                else break;
            }

            // Working from the last '(' backwards, each one removes the first remaining ')' after
            // it. For "(a+(b)", the '(' at 3 pairs with 5 and the '(' at 0 stays unmatched. For
            // ")(" both stay.
            for (int i = rightindexs.Count - 1; i >= 0; i--)
            {
                var index = leftindexs.FindIndex(p => p > rightindexs[i]);
                if (index > -1)
                {
                    leftindexs.RemoveAt(index);
                    rightindexs.RemoveAt(i);
                }
            }
        }

        private void dgv_data_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks and an empty selection leave the recorded cell state as it was.
            if (dgv_data.SelectedCells.Count == 0 || e.ColumnIndex == -1 || e.RowIndex == -1) return;
            // These indices feed CellClick's name lookup and the drag state. The row's model type
            // is kept in firsttype.
            selectCellIndex = e.ColumnIndex;
            selectRowIndex = e.RowIndex;
            startCell = dgv_data.Rows[selectRowIndex].Cells[selectCellIndex];
            lastRowIndex = e.RowIndex;

            if (e.ColumnIndex != -1 && e.RowIndex != -1)
            {
                var dt = dgv_data.DataSource as DataTable;
                var obj = dt.Rows[e.RowIndex]["model"];
                if (obj != null)
                {
                    var model = obj as WeakCurrentModel;
                    if (model != null)
                        firsttype = model.type;
                }



                DragValue = dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex];


                if (dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag != null && dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag is object[])
                {
                    // For an object[] tag, the drag copy keeps only the first element. It pairs
                    // that element with a fresh empty result dictionary and a true flag, and the
                    // cell's existing results are not carried over.
                    DragTag = new object[3] {(dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as object[])[0],
                        new Dictionary<string,List<DBResult>>(),
                        true};
                }


                if (dgv_data.SelectedCells.Count > 0)
                    thisselectRowIndex = dgv_data.SelectedCells[0].RowIndex;
            }
        }
    }
}
