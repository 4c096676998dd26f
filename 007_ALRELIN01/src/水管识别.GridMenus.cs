/*
 * Drives the grid and menu handlers of a pipe-recognition panel that shares three pieces of form
 * state: `windicator` (the indicator being shown), `results` (the full recognition tree) and
 * `selectnode` (the chosen diameter node in `treeView1`). The diameter commands read the selected
 * rows of `dgv_WLine` and take the line handle from the row Tag and the indicator guid from a cell
 * Tag. They copy only the matching lines into a new, filtered `WResult`/`WLayers`/`WIndicator`
 * tree and pass that list to a named command through `DBFunction.func_SendCommand`. The locate
 * handlers turn row Tags of several kinds into a handle list for `DBFunction.func_Location`. On
 * closing, the form may save through `toolStripButton7` and then always runs `CloseAction`.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        /// <summary>
        /// Draws the 1-based row number into the row header after each row paints, so numbers stay
        /// correct after sorting or deleting rows.
        /// </summary>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView temdata = (DataGridView)sender;
            // The brush takes the header's fore colour and is disposed in finally, so it is
            // released even if drawing throws.
            SolidBrush rectbrush = new SolidBrush(temdata.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                Graphics g = e.Graphics;
                string rowNumber =
                    Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture);
                Font rowfont = (e.InheritedRowStyle.Font ?? temdata.Font);
                SolidBrush b = rectbrush;
                // Moves the text 3 pixels left for each digit beyond the first, to keep numbers
                // roughly centred. For example, row index 9 gives "10" and x = left + 7, while row
                // index 99 gives "100" and x = left + 4.
                float x = e.RowBounds.Location.X + 10 - (((e.RowIndex + 1).ToString()).Length - 1) * 3;
                DataGridViewRowPostPaintEventArgs me = e;
                g.DrawString(rowNumber, rowfont, b,
                    x, me.RowBounds.Location.Y + 5
                   );
            }
            finally
            {
                if (rectbrush != null) rectbrush.Dispose();
            }
        }
        #region 管路菜单事件
        /// <summary>
        /// 添加标记菜单点击
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The first "DN" followed by digits is taken from the item text, so text containing
            // "DN150" yields "DN150". Text without digits after DN yields an empty match and the
            // click does nothing.
            ToolStripItem item = sender as ToolStripItem;
            Regex regex = new Regex(@"DN\d+");
            string dn = regex.Match(item.Text).Value;

            if (!string.IsNullOrEmpty(dn))
            {
                bool IsPipeType = true;
                // Searches every child of every root node. If any child already has this text, the
                // type counts as existing and the click ends without any message.
                foreach (TreeNode item1 in treeView1.Nodes)
                {
                    foreach (TreeNode item2 in item1.Nodes)
                    {
                        if (item2.Text == dn)
                        {
                            IsPipeType = false;
                            break;
                        }
                    }
                    if (!IsPipeType) break;
                }

                if (IsPipeType)
                {
                    if (windicator != null)
                    {
                        // `windicator.Lines` is keyed by the mark, so a second copy of the same
                        // key is refused with a notice instead of a duplicate-key exception.
                        if (!windicator.Lines.ContainsKey(dn))
                        {
                            // The new type is always placed under the first root node, so
                            // `treeView1` must already have at least one root.
                            var node = treeView1.Nodes[0].Nodes.Add(dn);
                            var templist = new List<WLine>();
                            // Fills the new type with 20 placeholder lines whose detected and
                            // specified marks are both the new DN. No handle is set on them.
                            for (int i = 0; i < 20; i++)
                            {
                                var wline = new WLine();
                                wline.DetectedMark = dn;
                                wline.SpeMark = dn;
                                templist.Add(wline);
                            }
                            windicator.Lines.Add(dn, new LinesCollection());
                            windicator.Lines[dn].Lines_SameMark.AddRange(templist);
                            // Calls the node-click handler directly with a null sender, as if the
                            // new node had been left-clicked, so the grid switches to the new type
                            // at once.
                            treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                        }
                        else
                        {
                            NoticeBox.ShowBox(string.Format("{0}已经存在", dn));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 删除选中的标注
        /// </summary>
        private void toolStripButton12_Click(object sender, EventArgs e)
        {
            // Wraps `DeleteSelectLine` in a delegate and hands it to `func_SendCommand` under the
            // same name. The deletion itself runs inside that command.
            var actDelSelectLine = new Action<object>(DeleteSelectLine);
            bool sent = DBFunction.func_SendCommand(actDelSelectLine, "DeleteSelectLine", this, true, true, true);
        }
        #endregion
        #region 管件菜单事件
        private void dgv_fitting_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header cells report index -1, so double-clicks on headers are ignored, as are rows
            // whose Tag is not a `Fitting`.
            if (windicator != null && e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                DataGridViewRow row = dgv_fitting.Rows[e.RowIndex];
                if (row.Tag != null)
                {
                    Fitting fitting = row.Tag as Fitting;
                    if (fitting != null)
                    {
                        if (fitting.Handles != null)
                            DBFunction.func_Location(fitting.Handles);
                    }
                }
            }
        }
        #endregion
        #region 菜单事件
        /// <summary>
        /// Adopts the annotated diameter for the selected pipe rows. Only rows whose annotated
        /// value is non-empty and differs from the detected one are gathered.
        /// </summary>
        private void 使用标注管径ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectnode != null)
            {
                var mark = selectnode.Text;
                List<int> selectrows = new List<int>();
                // A row can contribute several selected cells, so row indices are collected once
                // each.
                foreach (DataGridViewCell item in dgv_WLine.SelectedCells)
                {
                    if (!selectrows.Contains(item.RowIndex))
                    {
                        selectrows.Add(item.RowIndex);
                    }
                }
                List<WResult> list = new List<WResult>();
                foreach (int item in selectrows)
                {
                    DataGridViewRow dgvr = dgv_WLine.Rows[item];
                    string dn1 = "";
                    string dn2 = "";
                    // Null cells count as empty strings. With detected "DN100" and annotated
                    // "DN150" the row is used; with annotated "DN100" or an empty annotation it is
                    // skipped.
                    if (dgvr.Cells["识别管径"].Value != null)
                    {
                        dn1 = dgvr.Cells["识别管径"].Value.ToString();
                    }
                    if (dgvr.Cells["标注管径"].Value != null)
                    {
                        dn2 = dgvr.Cells["标注管径"].Value.ToString();
                    }

                    if (!string.IsNullOrEmpty(dn2))
                    {
                        if (dn2 != dn1)
                        {
                            // The row Tag holds the line handle and the Line_Windicator cell Tag
                            // holds the indicator guid. Both must be set, or ToString throws.
                            string handle = dgvr.Tag.ToString();
                            string winhandle = dgvr.Cells["Line_Windicator"].Tag.ToString();
                            string dochandle = dgvr.Cells["Line_Layer"].Tag.ToString();
                            // `result` is the filtered copy being built in `list`, and `result1`
                            // is its source in `results`. A copy is created only once per guid, so
                            // rows from the same result share one `WResult`.
                            WResult result = list.Find(n => n.Guid == dochandle);
                            WResult result1 = results.Find(n => n.Guid == dochandle);
                            if (result1 != null)
                            {
                                if (result == null)
                                {
                                    result = new WResult(result1.Name, result1.Guid);
                                    list.Add(result);
                                }
                            }
                            else
                            {
                                // A single row whose guid is missing from `results` aborts the
                                // whole command, and nothing is sent, not even rows already
                                // gathered.
                                NoticeBox.ShowBox("数据为空,请检查");
                                return;
                            }
                            // Every source layer gets a matching copy, found by LayerHandle, even
                            // when it holds no matching line. The copy's last argument is "".
                            foreach (WLayers item1 in result1.Layers)
                            {
                                WLayers docresult = result.Layers.Find(n => n.LayerHandle == item1.LayerHandle);
                                if (docresult == null)
                                {
                                    docresult = new WLayers(item1.LayerName, item1.LayerHandle, item1.Scale, "");
                                    result.Layers.Add(docresult);
                                }
                                var win = item1.windicators.Find(n => n.IndicatorHandle == winhandle);
                                if (win != null)
                                {
                                    // `Lines` is indexed directly, so the matched indicator must
                                    // contain the selected mark as a key.
                                    LinesCollection lc = win.Lines[mark];
                                    var line = lc.Find(handle);
                                    if (line != null)
                                    {
                                        var windicator = docresult.windicators.Find(n => n.IndicatorHandle == winhandle);
                                        if (windicator == null)
                                        {
                                            // The copied indicator carries only its handle; the
                                            // two other constructor arguments are null.
                                            windicator = new WIndicator(null, null, win.IndicatorHandle);
                                            docresult.windicators.Add(windicator);
                                        }
                                        if (!windicator.Lines.ContainsKey(mark))
                                        {
                                            windicator.Lines.Add(mark, new LinesCollection());
                                        }
                                        // Builds a fresh line holding only the handle and mark
                                        // fields and files it under `Lines_DiffMark`. SpeMark is
                                        // copied unchanged here, whereas
                                        // `MarkToolStripMenuItem_Click` overwrites it.
                                        var wline = new WLine();
                                        wline.Handle = line.Handle;
                                        wline.DetectedMarkHandle = line.DetectedMarkHandle;
                                        wline.DetectedMark = line.DetectedMark;
                                        wline.SpeMark = line.SpeMark;
                                        windicator.Lines[mark].Lines_DiffMark.Add(wline);
                                    }
                                }
                            }
                        }
                    }
                }

                // The filtered list goes to `ReplaceSpecific`. It is sent even when empty because
                // no row qualified.
                var actReplaceSpecific = new Action<object>(ReplaceSpecific);
                DBFunction.func_SendCommand(actReplaceSpecific, "ReplaceSpecific", this, false, false, true, list);
            }
            else
            {
                NoticeBox.ShowBox("未选择对应的规格!");
            }
        }

        /// <summary>
        /// Reassigns the selected rows to the diameter given by the clicked item's text. The sender
        /// must be a `ToolStripMenuItem`.
        /// </summary>
        private void MarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the annotation command, nothing is shown when no node is selected.
            if (selectnode != null)
            {
                string mark = selectnode.Text;
                string spemark = (sender as ToolStripMenuItem).Text;
                // Keying by row index both removes duplicate cells and keeps the row for the
                // second pass.
                Dictionary<int, DataGridViewRow> selectrows = new Dictionary<int, DataGridViewRow>();
                foreach (DataGridViewCell item in dgv_WLine.SelectedCells)
                {
                    if (!selectrows.ContainsKey(item.RowIndex))
                    {
                        var row = dgv_WLine.Rows[item.RowIndex];
                        // Rows without a detected diameter, or already at the target, are skipped.
                        // With target "DN200", rows detected as DN150 and DN200 leave only the
                        // DN150 row.
                        if (row.Cells["识别管径"].Value != null)
                        {
                            if (row.Cells["识别管径"].Value.ToString() == spemark) continue;
                        }
                        else
                        {
                            continue;
                        }

                        selectrows.Add(item.RowIndex, row);
                    }

                }
                List<WResult> list = new List<WResult>();
                foreach (var item in selectrows)
                {
                    var row = item.Value;
                    // Uses the same Tag layout and per-guid copy building as the annotation
                    // command above.
                    string handle = row.Tag.ToString();
                    string winhandle = row.Cells["Line_Windicator"].Tag.ToString();
                    string dochandle = row.Cells["Line_Layer"].Tag.ToString();
                    WResult result = list.Find(n => n.Guid == dochandle);
                    WResult result1 = results.Find(n => n.Guid == dochandle);
                    if (result1 != null)
                    {
                        if (result == null)
                        {
                            result = new WResult(result1.Name, result1.Guid);
                            list.Add(result);
                        }
                    }
                    else
                    {
                        NoticeBox.ShowBox("数据为空,请检查");
                        return;
                    }

                    foreach (WLayers item2 in result1.Layers)
                    {
                        WLayers docresult = result.Layers.Find(n => n.LayerHandle == item2.LayerHandle);
                        if (docresult == null)
                        {
                            docresult = new WLayers(item2.LayerName, item2.LayerHandle, item2.Scale, "");
                            result.Layers.Add(docresult);
                        }
                        var win = item2.windicators.Find(n => n.IndicatorHandle == winhandle);
                        // Layers that do not hold this indicator get an empty layer copy and
                        // nothing more.
                        if (win == null) continue;
                        LinesCollection lc = win.Lines[mark];
                        var line = lc.Find(handle);
                        if (line != null)
                        {
                            var windicator = docresult.windicators.Find(n => n.IndicatorHandle == winhandle);
                            if (windicator == null)
                            {
                                windicator = new WIndicator(null, null, win.IndicatorHandle);
                                docresult.windicators.Add(windicator);
                            }
                            if (!windicator.Lines.ContainsKey(mark))
                            {
                                windicator.Lines.Add(mark, new LinesCollection());
                            }
                            var wline = new WLine();
                            wline.DetectedMark = line.DetectedMark;
                            wline.DetectedMarkHandle = line.DetectedMarkHandle;
                            // The target diameter is written into SpeMark, so the receiving
                            // command learns the new mark per line.
                            wline.SpeMark = spemark;
                            wline.Handle = line.Handle;
                            windicator.Lines[mark].Lines_DiffMark.Add(wline);
                        }
                    }
                }
                // The list is handed to `ReplaceSpecificBySelect`, with the same command name
                // string as the annotation command.
                var actReplaceSpecific = new Action<object>(ReplaceSpecificBySelect);
                DBFunction.func_SendCommand(actReplaceSpecific, "ReplaceSpecific", this, false, false, true, list);
            }
        }
        #endregion
        #region 右键定位
        private void 定位到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LocationToCAD(dgv_WLine, "Line");
        }

        private void 定位到CADToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            LocationToCAD(dgv_block, "Block");
        }
        /// <summary>
        /// Gathers CAD handles from the selected rows of the given grid. It acts only when a node
        /// below root level is selected and `results` exists; otherwise it does nothing silently.
        /// </summary>
        private void LocationToCAD(DataGridView dgv, string columnheadname)
        {
            List<int> selectrows = new List<int>();
            foreach (DataGridViewCell item in dgv.SelectedCells)
            {
                if (!selectrows.Contains(item.RowIndex))
                {
                    selectrows.Add(item.RowIndex);
                }
            }
            if (selectnode != null)
            {
                if (selectnode.Level > 0)
                {
                    if (results != null)
                    {
                        string mark = selectnode.Text;
                        List<string> handles = new List<string>();
                        foreach (var item in selectrows)
                        {
                            var row = dgv.Rows[item];
                            if (row.Tag == null) continue;
                            // Row Tags come in three shapes: a string is one handle, a
                            // `WaterBlockCollection` gives each block's Handle, and a `Fitting`
                            // gives all its Handles. Rows with any other Tag are ignored.
                            if (row.Tag is string)
                            {
                                handles.Add(row.Tag.ToString());
                            }
                            else if (row.Tag is WaterBlockCollection)
                            {
                                var obj = row.Tag as WaterBlockCollection;
                                foreach (var item1 in obj.Blocks)
                                {
                                    WaterBlock item2 = item1;
                                    handles.Add(item2.Handle);
                                }
                            }
                            else if (row.Tag is Fitting)
                            {
                                var obj = row.Tag as Fitting;
                                handles.AddRange(obj.Handles);
                            }
                        }
                        // Locating is requested even if no handle was gathered.
                        DBFunction.func_Location(handles);
                    }
                }
            }
        }

        #endregion
        #region 摆放
        /// <summary>
        /// Closing is never cancelled. When `results` exists the user is asked to save with custom
        /// button captions, and Yes runs `toolStripButton7`'s click synchronously before the form
        /// goes on closing.
        /// </summary>
        private void 水管识别_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(results!=null)
            {
                var dic = new Dictionary<DialogResult, string>();
                dic.Add(DialogResult.Yes, "保存");
                dic.Add(DialogResult.No, "放弃");
                var dr = NoticeBox.ShowBox(null, "检测到有数据未保存，是否保存？", MessageBoxButtons.YesNo, dic);
                if (dr == DialogResult.Yes)
                {
                    toolStripButton7.PerformClick();
                }
            }
            // `CloseAction` runs whatever the user chose, and also when there was nothing to save.
            if (CloseAction != null) CloseAction();
        }
        #endregion
    }
}
