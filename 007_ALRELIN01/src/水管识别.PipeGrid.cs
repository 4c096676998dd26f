/*
 * Fills the pipe grid for the key given by a level-1 tree node's text, either across every stored
 * result, layer and flow indicator or for the one indicator currently selected, and marks rows
 * whose line handles appear in the error data. Each grid row carries hidden handles in its tags:
 * the line handle on the row, the indicator and layer handles on cells, and the block list on the
 * sprinkler-count cell. The delete handler later reads these tags to build a reduced result tree
 * of only the selected lines and sends it as a DeleteIndicator command. The two mode checkboxes
 * switch between the all and single views, and double-clicking a list item locates it in the
 * drawing. Clearing sends the whole result set for deletion and empties the views, and F1 starts
 * length measurement for the selected key.
 */
using CADLocation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        /// <summary>
        /// Only level-1 nodes act as keys into each indicator's Lines dictionary; other levels add
        /// no rows. In the all view, count is passed by reference through every helper call, so
        /// each helper starts at the next grid row index.
        /// </summary>
        public void GetLinesBySelectNode(TreeNode node)
        {
            if (showAll == true)
            {
                if (node.Level == 1)
                {
                    if (results != null && results.Count > 0)
                    {
                        string key = node.Text;
                        int count = 0;
                        foreach (var item in results)
                        {
                            foreach (var layer in item.Layers)
                            {
                                List<WLine> errorlines = null;
                                Dictionary<string, List<WLine>> winsdic = null;
                                //查找错误
                                if (ErrorDatas != null)
                                {
                                    // The error dictionary for this layer comes from the first
                                    // ErrorDatas entry that holds the layer handle; it maps
                                    // indicator handles to their error lines.
                                    foreach (var errordic in ErrorDatas)
                                    {
                                        if (errordic.Value.ContainsKey(layer.LayerHandle))
                                        {
                                            winsdic = errordic.Value[layer.LayerHandle];
                                            break;
                                        }
                                    }
                                }
                                // Three separate passes over the same indicators group the rows by
                                // kind. All diff-mark lists come first, then all null-mark lists,
                                // then all same-mark lists, rather than the three being
                                // interleaved per indicator.
                                foreach (var win in layer.windicators)
                                {
                                    //找key
                                    if (!win.Lines.ContainsKey(key))
                                    {
                                        continue;
                                    }
                                    //执行赋值
                                    LinesCollection lines = win.Lines[key];
                                    errorlines = null;
                                    if (winsdic != null)
                                    {
                                        if (winsdic.ContainsKey(win.IndicatorHandle))
                                        {
                                            errorlines = winsdic[win.IndicatorHandle];
                                        }
                                    }

                                    SetLineValue_DiffMark(win, lines.Lines_DiffMark, errorlines, item.Name, item.Guid, win.Name, ref count);
                                }
                                foreach (var win in layer.windicators)
                                {
                                    //找key
                                    if (!win.Lines.ContainsKey(key))
                                    {
                                        continue;
                                    }
                                    //执行赋值
                                    LinesCollection lines = win.Lines[key];
                                    errorlines = null;
                                    if (winsdic != null)
                                    {
                                        if (winsdic.ContainsKey(win.IndicatorHandle))
                                        {
                                            errorlines = winsdic[win.IndicatorHandle];
                                        }
                                    }

                                    SetLineValue_EmptyMark(win, lines.Lines_NullMark, errorlines, item.Name, item.Guid, win.Name, ref count);//空标
                                }
                                foreach (var win in layer.windicators)
                                {
                                    //找key
                                    if (!win.Lines.ContainsKey(key))
                                    {
                                        continue;
                                    }
                                    //执行赋值
                                    LinesCollection lines = win.Lines[key];
                                    errorlines = null;
                                    if (winsdic != null)
                                    {
                                        if (winsdic.ContainsKey(win.IndicatorHandle))
                                        {
                                            errorlines = winsdic[win.IndicatorHandle];
                                        }
                                    }

                                    SetLineValue_Basic(win, lines.Lines_SameMark, errorlines, item.Name, item.Guid, win.Name, ref count);
                                }
                            }
                        }
                    }
                }
            }
            //单
            else
            {
                // In the single view only the current windicator is listed, and a key it lacks
                // returns without adding rows.
                if (node.Level == 1 && windicator != null && windicator.Lines != null)
                {
                    string key = node.Text;
                    if (!windicator.Lines.ContainsKey(key))
                    {
                        return;
                    }
                    List<WLine> errorlines = null;
                    //查找错误
                    if (ErrorDatas != null)
                    {
                        // Every ErrorDatas entry is searched for the indicator handle across all
                        // its layer dictionaries. The break leaves only the inner loop, so a match
                        // in a later entry replaces an earlier one.
                        foreach (var errordic in ErrorDatas)
                        {
                            foreach (var errordic_win in errordic.Value)
                            {
                                if (errordic_win.Value.ContainsKey(windicator.IndicatorHandle))
                                {
                                    errorlines = errordic_win.Value[windicator.IndicatorHandle];
                                    break;
                                }
                            }
                        }
                    }
                    LinesCollection lines = windicator.Lines[key];
                    int count = 0;

                    // Rows follow the same order as the all view: differing labels, then empty
                    // labels, then matching labels, numbered upward from row index 0 through
                    // count.
                    SetLineValue_DiffMark(windicator, lines.Lines_DiffMark, errorlines, result.Name, result.Guid, windicator.Name, ref count);
                    SetLineValue_EmptyMark(windicator, lines.Lines_NullMark, errorlines, result.Name, result.Guid, windicator.Name, ref count);
                    SetLineValue_Basic(windicator, lines.Lines_SameMark, errorlines, result.Name, result.Guid, windicator.Name, ref count);
                }
            }


        }


        /// <summary>
        /// Adds one row per line whose label differs from the detected diameter, showing SpeMark
        /// as the labelled diameter. Both diameter cells are always coloured: errcolor when the
        /// line's handle is in errorlines, diffcolor otherwise.
        /// </summary>
        public void SetLineValue_DiffMark(WIndicator win, List<WLine> lines, List<WLine> errorlines, string layername, string layerhandle, string winName, ref int rowIndex)
        {
            foreach (var item in lines)//异标
            {
                List<string> count = win.Points.SumBlock(item.EndGuid);
                string texture = string.Empty;
                if (!string.IsNullOrEmpty(item.TextureID))
                {
                    texture = alltexturelist.FirstOrDefault(c => c.ID == item.TextureID).name;
                }
                rowIndex = dgv_WLine.Rows.Add(texture, item.DetectedMark, item.SpeMark, item.Length.ToString("0.###"), count.Count, winName, layername);
                Color color = errorlines != null && errorlines.Exists(c => c.Handle == item.Handle) ? errcolor : diffcolor;
                dgv_WLine.Rows[rowIndex].Cells["识别管径"].Style.BackColor = color;
                dgv_WLine.Rows[rowIndex].Cells["标注管径"].Style.BackColor = color;
                dgv_WLine.Rows[rowIndex].Cells["喷头数量"].Tag = count;
                dgv_WLine.Rows[rowIndex].Cells[5].Tag = win.IndicatorHandle;
                dgv_WLine.Rows[rowIndex].Cells[6].Tag = layerhandle;
                dgv_WLine.Rows[rowIndex].Tag = item.Handle;
                rowIndex++;
            }
        }

        /// <summary>
        /// Adds one row per line with an empty label and leaves the labelled column blank. Both
        /// diameter cells are always coloured: errcolor when the line's handle is in errorlines,
        /// emptyColor otherwise, so empty labels stand out even without errors.
        /// </summary>
        public void SetLineValue_EmptyMark(WIndicator win, List<WLine> lines, List<WLine> errorlines, string layername, string layerhandle, string winName, ref int rowIndex)
        {
            foreach (var item in lines)//空标类型
            {
                //获取喷头数量和管长以及特殊
                List<string> count = win.Points.SumBlock(item.EndGuid);
                //获取纹理
                string texture = string.Empty;
                // The texture name is found in alltexturelist by the line's TextureID; with no
                // TextureID the column stays empty.
                if (!string.IsNullOrEmpty(item.TextureID))
                {
                    texture = alltexturelist.FirstOrDefault(c => c.ID == item.TextureID).name;
                }
                // Rows.Add returns the new row's index, which the style and tag writes below use.
                // The length is shown with up to three decimals, so 12.34567 becomes 12.346 and 5
                // becomes 5.
                rowIndex = dgv_WLine.Rows.Add(texture, item.DetectedMark, "", item.Length.ToString("0.###"), count.Count, winName, layername);
                if (errorlines != null)
                {
                    WLine errline = errorlines.Find(c => c.Handle == item.Handle);
                    if (errline != null)
                    {
                        dgv_WLine.Rows[rowIndex].Cells["识别管径"].Style.BackColor = errcolor;
                        dgv_WLine.Rows[rowIndex].Cells["标注管径"].Style.BackColor = errcolor;
                    }
                    else
                    {
                        dgv_WLine.Rows[rowIndex].Cells["识别管径"].Style.BackColor = emptyColor;
                        dgv_WLine.Rows[rowIndex].Cells["标注管径"].Style.BackColor = emptyColor;
                    }
                }
                else
                {
                    dgv_WLine.Rows[rowIndex].Cells["识别管径"].Style.BackColor = emptyColor;
                    dgv_WLine.Rows[rowIndex].Cells["标注管径"].Style.BackColor = emptyColor;
                }
                dgv_WLine.Rows[rowIndex].Cells["喷头数量"].Tag = count;
                // Cells 5 and 6 show the indicator and layer names and carry the indicator handle
                // and the layerhandle argument (a result Guid) in their tags. The row tag holds
                // the line handle, and the delete handler reads all three back.
                dgv_WLine.Rows[rowIndex].Cells[5].Tag = win.IndicatorHandle;
                dgv_WLine.Rows[rowIndex].Cells[6].Tag = layerhandle;
                dgv_WLine.Rows[rowIndex].Tag = item.Handle;
                // rowIndex ends one past the last added row, which is the value the next helper
                // receives.
                rowIndex++;
            }
        }

        /// <summary>
        /// Works like the empty-label case but shows SpeMark as the labelled diameter. It colours
        /// the diameter cells only for lines found in errorlines and leaves other rows at the
        /// default style.
        /// </summary>
        public void SetLineValue_Basic(WIndicator win, List<WLine> lines, List<WLine> errorlines, string layername, string layerhandle, string winName, ref int rowIndex)
        {
            foreach (var item in lines)//正常
            {
                //获取喷头数量和管长以及特殊
                List<string> count = win.Points.SumBlock(item.EndGuid);
                //获取纹理
                string texture = string.Empty;
                if (!string.IsNullOrEmpty(item.TextureID))
                {
                    texture = alltexturelist.FirstOrDefault(c => c.ID == item.TextureID).name;
                }
                rowIndex = dgv_WLine.Rows.Add(texture, item.DetectedMark, item.SpeMark, item.Length.ToString("0.###"), count.Count, winName, layername);
                if (errorlines != null)
                {
                    WLine errline = errorlines.Find(c => c.Handle == item.Handle);
                    if (errline != null)
                    {
                        dgv_WLine.Rows[rowIndex].Cells["识别管径"].Style.BackColor = errcolor;
                        dgv_WLine.Rows[rowIndex].Cells["标注管径"].Style.BackColor = errcolor;
                    }
                }
                dgv_WLine.Rows[rowIndex].Cells["喷头数量"].Tag = count;
                dgv_WLine.Rows[rowIndex].Cells[5].Tag = win.IndicatorHandle;
                dgv_WLine.Rows[rowIndex].Cells[6].Tag = layerhandle;
                dgv_WLine.Rows[rowIndex].Tag = item.Handle;
                rowIndex++;
            }
        }
        /// <summary>
        /// Acts only when exactly one item is selected and the double-click lands inside that
        /// item's bounds.
        /// </summary>
        private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            System.Drawing.Point location = e.Location;
            //获取item集合区域
            if (listView1.SelectedItems.Count == 1)
            {
                Rectangle rec = listView1.SelectedItems[0].Bounds;
                //判断是否点击在被选中的item上
                System.Drawing.Point loc = rec.Location;
                // The bounds test is inclusive on all edges. For bounds at (10, 20) sized 100 by
                // 17, X from 10 to 110 and Y from 20 to 37 count as hits.
                if (loc.X <= location.X && loc.Y <= location.Y && loc.X + rec.Width >= location.X && loc.Y + rec.Height >= location.Y)
                {
                    if (result != null)
                    {
                        ListViewGroup group = null;
                        ListViewItem item = null;
                        if (listView1.SelectedItems != null)
                        {
                            // Only the first selected item is used. An item with no Tag ends the
                            // handler, because the Tag is the handle passed for location. The
                            // chosen item is highlighted with selectcolor and white text.
                            foreach (ListViewItem groupselectitem in listView1.SelectedItems)
                            {
                                if (groupselectitem.Tag == null)
                                {
                                    return;
                                }
                                group = groupselectitem.Group;
                                item = groupselectitem;
                                item.BackColor = selectcolor;
                                item.ForeColor = System.Drawing.Color.White;
                                break;
                            }
                        }
                        if (group != null && item != null)
                        {
                            // Location runs only when the item's group carries a Tag and a single
                            // indicator is current; the item's handle is sent as a one-element
                            // list.
                            if (group.Tag != null)
                            {
                                if (windicator != null)
                                {
                                    //模态，定位
                                    List<string> geth = new List<string>();
                                    geth.Add(item.Tag.ToString());
                                    DBFunction.func_Location(geth);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the grid rows touched by the selection and sends their lines as one
        /// DeleteIndicator command.
        /// </summary>
        private void 删除ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (selectnode == null) { return; }
            string name = selectnode.Text;
            // Rows are keyed by row index, so a row with several selected cells is collected once.
            Dictionary<int, DataGridViewRow> rows = new Dictionary<int, DataGridViewRow>();
            foreach (DataGridViewCell item in dgv_WLine.SelectedCells)
            {
                if (!rows.ContainsKey(item.RowIndex))
                {
                    DataGridViewRow row = dgv_WLine.Rows[item.RowIndex];
                    rows.Add(item.RowIndex, row);
                }
            }
            // This local list shadows the results field. It is a reduced copy holding only the
            // handles of lines to delete, while this.results stays the source that is searched.
            List<WResult> results = new List<WResult>();
            foreach (var item in rows)
            {
                DataGridViewRow row = item.Value;
                string handle = row.Tag.ToString();
                string winhandle = row.Cells["Line_Windicator"].Tag.ToString();
                string dochandle = row.Cells["Line_Layer"].Tag.ToString();
                //检查results是否已被实例化
                WResult resultCheck = results.Find(c => c.Guid == dochandle);
                WResult resultCache = this.results.Find(c => c.Guid == dochandle);
                if (resultCache != null)
                {
                    if (resultCheck == null)
                    {
                        resultCheck = new WResult(resultCache.Name, resultCache.Guid);
                        results.Add(resultCheck);
                    }
                }
                else
                {
                    // If no stored result matches, a notice is shown and the handler returns
                    // before any command is sent.
                    NoticeBox.ShowBox("数据为空,请检查");
                    return;
                }
                // For each stored layer, the copy gets a layer found by that layer's handle or one
                // created from the stored layer's data. The line is then looked up through the
                // row's indicator handle and the tree key, and stored layers lacking that
                // indicator or line are skipped.
                foreach (var layer in resultCache.Layers)
                {
                    //先检查该图纸是否实例化
                    WLayers winLayer = resultCheck.Layers.Find(c => c.LayerHandle == layer.LayerHandle);
                    if (winLayer == null)
                    {
                        winLayer = new WLayers(layer.LayerName, layer.LayerHandle, layer.Scale, "");
                        resultCheck.Layers.Add(winLayer);
                    }
                    WIndicator win1 = layer.windicators.Find(c => c.IndicatorHandle == winhandle);
                    if (win1 == null)
                    {
                        continue;
                    }
                    LinesCollection lines = win1.Lines[name];
                    WLine line = lines.Find(handle);
                    if (line == null)
                        continue;
                    //检查该指定是否实例化
                    WIndicator winCheck = winLayer.windicators.Find(c => c.IndicatorHandle == win1.IndicatorHandle);
                    if (winCheck == null)
                    {
                        // The copied indicator carries only its handle. Each line to delete goes
                        // into Lines_DiffMark with just its Handle and DetectedMarkHandle,
                        // whichever list it came from.
                        winCheck = new WIndicator(null, null, win1.IndicatorHandle);
                        winLayer.windicators.Add(winCheck);
                    }
                    if (!winCheck.Lines.ContainsKey(name))
                    {
                        winCheck.Lines.Add(name, new LinesCollection());
                    }
                    winCheck.Lines[name].Lines_DiffMark.Add(new WLine() { DetectedMarkHandle = line.DetectedMarkHandle, Handle = line.Handle });
                }
                //任务分发
                dgv_WLine.Rows.Remove(row);
            }
            DBFunction.func_SendCommand(null, "DeleteIndicator", null, false, false, true, results);
        }

        /// <summary>
        /// Sends the whole stored result set for deletion and clears the views only when the
        /// command reports success; otherwise everything stays as it is.
        /// </summary>
        private void 清空全部ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //任务分发
            bool res = DBFunction.func_SendCommand(null, "DeleteIndicator", null, false, false, true, results);
            if (res)
            {
                listView1.Items.Clear();
                listView1.Groups.Clear();
                // Only child nodes are removed, so the top-level tree nodes remain for the next
                // load.
                for (int i = 0; i < treeView1.Nodes.Count; i++)
                {
                    treeView1.Nodes[i].Nodes.Clear();
                }
                dgv_WLine.Rows.Clear();
                dgv_block.Rows.Clear();
                dgv_fitting.Rows.Clear();
                if (results != null)
                {
                    results.Clear();
                }
            }
        }

        /// <summary>
        /// index counts CheckedChanged events, so the list refresh runs once per switch even though
        /// checking one box unchecks the other and fires its handler too.
        /// </summary>
        private void ch_All_CheckedChanged(object sender, EventArgs e)
        {
            index++;
            // Unchecking ch_All on its own does not reset showAll; only checking ch_Single does.
            if (ch_All.Checked)
            {
                showAll = true;
                ch_Single.Checked = false;
                listView1.Enabled = false;
            }
            // Trace with ch_Single checked: checking ch_All raises index to 1. Setting
            // ch_Single.Checked to false then runs that handler, which raises index to 2,
            // refreshes and resets it to 0. The outer handler then sees 0 and does not refresh
            // again.
            if (index == 2)
            {
                listView1_SelectedIndexChanged(null, null);
            }
            if (index >= 2)
                index = 0;
        }

        private void ch_Single_CheckedChanged(object sender, EventArgs e)
        {
            index++;
            if (ch_Single.Checked)
            {
                showAll = false;
                ch_All.Checked = false;
                listView1.Enabled = true;
            }
            // Reselects the remembered list item, so the single view returns to the same
            // indicator.
            if (selectitem != null)
                selectitem.Selected = true;

            if (index == 2)
            {
                listView1_SelectedIndexChanged(null, null);
            }
            if (index >= 2)
                index = 0;

        }

        /// <summary>
        /// F1 starts measurement only in the single view with a node below the top level selected.
        /// The node text is passed as the key, together with this form and MeasureWaterLength.
        /// </summary>
        private void dgv_WLine_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                if (!showAll)
                {
                    if (treeView1.SelectedNode != null && treeView1.SelectedNode.Level > 0)
                    {
                        string key = treeView1.SelectedNode.Text;
                        //任务分发
                        bool res = DBFunction.func_SendCommand(MeasureWaterLength, "MeasureWaterLength", this, true, true, true, key);
                    }
                }
                else
                {
                    // In the all view no single indicator is chosen, so a notice asks the user to
                    // pick a flow indicator first.
                    NoticeBox.ShowBox("请指定水流指示器再执行该操作!");
                }
            }
        }
    }
}
