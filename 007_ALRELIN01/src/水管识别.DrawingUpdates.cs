/*
 * Applies updates from the drawing side to the pipe results held in results and to the controls
 * that show them. Each handler takes one object and unpacks it itself: either a list of WResult,
 * or an object[] holding a document tag and one or more line handles. Results nest as WResult,
 * then WLayers, then WIndicator, then a Lines dictionary whose values hold three lists:
 * Lines_DiffMark, Lines_NullMark and Lines_SameMark. Every lookup walks that chain. After a
 * change, the views are rebuilt by replaying treeView1_NodeMouseClick on a layer node, so the grid
 * rows, which carry line handles, show the new state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class  水管识别 : Form, IMessageFilter
    {
        /// <summary>
        /// Merges incoming results into the stored ones, but only for lines whose grid rows are
        /// currently selected. A line whose specified and detected marks now agree gets its
        /// detected value written to both the grid and the stored line. Any other matched line has
        /// its two mark cells painted red. If the argument is not a List&lt;WResult&gt;, the method
        /// does nothing.
        /// </summary>
        public void ReplaceSpecificBySelect(object obj)
        {
            List<WResult> newresults = obj as List<WResult>;
            if (newresults == null) return;
            //获取dgv选中行
            Dictionary<int, DataGridViewRow> newrows = new Dictionary<int, DataGridViewRow>();
            // SelectedCells yields one entry per cell, so a row is keyed by its index to count it
            // once. For example, cells (row 3, col 0), (row 3, col 2) and (row 5, col 1) give the
            // keys 3 and 5.
            foreach (DataGridViewCell item in this.dgv_WLine.SelectedCells)
            {
                if (!newrows.ContainsKey(item.RowIndex))
                {
                    DataGridViewRow newrow = this.dgv_WLine.Rows[item.RowIndex];
                    // Rows with an empty detected-diameter cell are left out, so they can never be
                    // updated or painted below.
                    if (newrow.Cells["识别管径"].Value != null)
                    {
                        newrows.Add(item.RowIndex, newrow);
                    }
                    else
                        continue;
                }
            }
            // An incoming item is matched to its stored counterpart level by level: result, then
            // layer, then indicator, then line key. When a level has no match, that branch is
            // skipped silently rather than added.
            foreach (WResult newresult in newresults)
            {
                // Guids are compared here without regard to case. The delete and find handlers
                // instead match results by DocTag with exact comparison.
                WResult oldresult = this.results.Find(p => p.Guid.ToLower() == newresult.Guid.ToLower());
                if (oldresult == null) continue;
                foreach (WLayers newwlayers in newresult.Layers)
                {
                    WLayers oldwlayers = oldresult.Layers.Find(p => p.LayerName == newwlayers.LayerName);
                    if (oldwlayers == null) continue;
                    foreach (WIndicator newwindicator in newwlayers.windicators)
                    {
                        WIndicator oldwindicator = oldwlayers.windicators.Find(p => p.IndicatorHandle == newwindicator.IndicatorHandle);
                        if (oldwindicator == null) continue;
                        foreach (var item in newwindicator.Lines)
                        {
                            if (!oldwindicator.Lines.ContainsKey(item.Key)) continue;
                            LinesCollection oldLines = oldwindicator.Lines[item.Key];
                            // Only the differing-mark list is examined. Lines in the null-mark or
                            // same-mark lists never change the grid here.
                            foreach (var newLine in item.Value.Lines_DiffMark)
                            {
                                // The first cell of a selected row is expected to hold the line
                                // handle, and both sides are lower-cased for the comparison. When
                                // no row matches, FirstOrDefault returns a default pair whose
                                // Value is null, which is what the next check relies on.
                                var oldrow = newrows.FirstOrDefault(dic => dic.Value.Cells[0].Value.ToString().ToLower() == newLine.Handle.ToLower());
                                if (oldrow.Value == null) continue;
                                // Agreement means the specified diameter has been accepted. Cell 1
                                // and the stored line's DetectedMark both take the specified
                                // value, so the grid and the data stay consistent.
                                if (newLine.SpeMark == newLine.DetectedMark)
                                {
                                    oldrow.Value.Cells[1].Value = newLine.SpeMark;
                                    var wline = oldLines.Find(newLine.Handle);
                                    wline.DetectedMark = newLine.SpeMark;
                                }
                                else
                                {
                                    // A remaining mismatch changes only the colour of cells 1 and
                                    // 2. The stored data is left untouched.
                                    oldrow.Value.Cells[1].Style.BackColor = System.Drawing.Color.Red;
                                    oldrow.Value.Cells[2].Style.BackColor = System.Drawing.Color.Red;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reply of the ReplaceSpecific command sent by 使用标注管径: the drawing has rewritten the
        /// detected marks of the differing lines to their annotated diameters, so each stored line
        /// takes the new mark, and the grid of the selected diameter is rebuilt. Anything but a
        /// List&lt;WResult&gt; is ignored.
        /// </summary>
        public void ReplaceSpecific(object obj)
        {
            List<WResult> newresults = obj as List<WResult>;
            if (newresults == null || this.results == null) return;
            foreach (WResult newresult in newresults)
            {
                WResult oldresult = this.results.Find(p => p.Guid.ToLower() == newresult.Guid.ToLower());
                if (oldresult == null) continue;
                foreach (WLayers newwlayers in newresult.Layers)
                {
                    WLayers oldwlayers = oldresult.Layers.Find(p => p.LayerName == newwlayers.LayerName);
                    if (oldwlayers == null) continue;
                    foreach (WIndicator newwindicator in newwlayers.windicators)
                    {
                        WIndicator oldwindicator = oldwlayers.windicators.Find(p => p.IndicatorHandle == newwindicator.IndicatorHandle);
                        if (oldwindicator == null) continue;
                        foreach (var item in newwindicator.Lines)
                        {
                            if (!oldwindicator.Lines.ContainsKey(item.Key)) continue;
                            foreach (var newLine in item.Value.Lines_DiffMark)
                            {
                                WLine wline = oldwindicator.Lines[item.Key].Find(newLine.Handle);
                                if (wline != null) wline.DetectedMark = newLine.DetectedMark;
                            }
                        }
                    }
                }
            }
            if (selectnode != null) treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(selectnode, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));
        }

        /// <summary>
        /// May be called off the UI thread. The work is handed to MarkWindicatorMethod on the
        /// form's thread.
        /// </summary>
        public void MarkWindicator(object obj)
        {
            MarkWindicatorDelegate method = new MarkWindicatorDelegate(MarkWindicatorMethod);
            // BeginInvoke queues the call and returns at once, so the caller never waits for the
            // marking to finish.
            this.BeginInvoke(method, new object[] { obj });
        }

        /// <summary>
        /// Reply of the MarkIndicator command: one ResultLayer per layout with the handles of the
        /// flow indicators marked there. Each handle becomes a row of dataGridView3 (layout name,
        /// handle), with the handle in the row Tag so a double-click locates it. Anything but a
        /// List&lt;ResultLayer&gt; is ignored.
        /// </summary>
        private void MarkWindicatorMethod(object obj)
        {
            List<ResultLayer> resultlayers = obj as List<ResultLayer>;
            if (resultlayers == null) return;
            dataGridView3.Rows.Clear();
            foreach (ResultLayer resultlayer in resultlayers)
            {
                foreach (string handle in resultlayer.Handles)
                {
                    int index = dataGridView3.Rows.Add(resultlayer.Handle, handle);
                    dataGridView3.Rows[index].Tag = handle;
                }
            }
            Show();
            SetForegroundWindow(Handle);
        }
        /// <summary>
        /// Removes every line whose handle appears in the given list from all three mark lists of
        /// the result with the matching DocTag. It then replays a click on the currently selected
        /// tree node so the grid is rebuilt without those lines.
        /// </summary>
        private void DeleteSelectLine(object obj)
        {
            if (obj == null) return;
            object[] objs = obj as object[];
            // The argument must be a two-element object[]: the document tag first, then a
            // List<string> of handles. Any other shape is ignored.
            if (objs == null || objs.Length != 2) return;
            string doctag = objs[0].ToString();
            List<string> handles = objs[1] as List<string>;
            if (this.results == null || handles == null) return;
            WResult result = this.results.Find(p => p.DocTag == doctag);
            if (result != null)
            {
                foreach (WLayers wlayers in result.Layers)
                {
                    foreach (WIndicator windicator in wlayers.windicators)
                    {
                        foreach (var item in windicator.Lines)
                        {
                            // Handles are matched without regard to case. When a line is removed,
                            // i is decremented so the next element, which shifts into slot i, is
                            // still checked. For example, in [A, B, C], removing B at index 1
                            // brings i back to 0, and it then advances to 1, where C now sits.
                            for (int i = 0; i < item.Value.Lines_DiffMark.Count; i++)
                            {
                                WLine line = item.Value.Lines_DiffMark[i];
                                string found = handles.Find(p => String.Compare(p, line.Handle, true) == 0);
                                if (!string.IsNullOrEmpty(found))
                                {
                                    item.Value.Lines_DiffMark.RemoveAt(i--);
                                }
                            }
                            for (int i = 0; i < item.Value.Lines_NullMark.Count; i++)
                            {
                                WLine line = item.Value.Lines_NullMark[i];
                                string found = handles.Find(p => String.Compare(p, line.Handle, true) == 0);
                                if (!string.IsNullOrEmpty(found))
                                {
                                    item.Value.Lines_NullMark.RemoveAt(i--);
                                }
                            }
                            for (int i = 0; i < item.Value.Lines_SameMark.Count; i++)
                            {
                                WLine line = item.Value.Lines_SameMark[i];
                                string found = handles.Find(p => String.Compare(p, line.Handle, true) == 0);
                                if (!string.IsNullOrEmpty(found))
                                {
                                    item.Value.Lines_SameMark.RemoveAt(i--);
                                }
                            }
                        }
                    }
                }
            }
            //重新生成编辑框
            if (selectnode != null) treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(selectnode, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));
        }
        /// <summary>
        /// Locates the layer key and indicator that contain the given line handle, then brings the
        /// matching grid row into view and selects it. How it gets there depends on whether all
        /// layers are shown or only those of one indicator. Handles are compared here with exact,
        /// case-sensitive equality.
        /// </summary>
        private void FindSelectLine(object obj)
        {
            object[] objs = obj as object[];
            if (objs == null || objs.Length != 2) return;
            string doctag = objs[0].ToString();
            string lineHandle = objs[1].ToString();
            WResult result = null;
            WIndicator windicator = null;
            string wlayername = null;
            if (this.results != null)
            {
                result = this.results.Find(p => p.DocTag == doctag);
                if (result != null)
                {
                    foreach (WLayers wlayers in result.Layers)
                    {
                        // Each break leaves only its own loop. These checks stop the outer loops
                        // at their next pass once a match is found, so the first indicator and key
                        // that contain the handle win.
                        if (wlayername != null && windicator != null) break;
                        foreach (WIndicator winindicator in wlayers.windicators)
                        {
                            if (wlayername != null && windicator != null) break;
                            foreach (var item in winindicator.Lines)
                            {
                                if (wlayername != null && windicator != null) break;
                                foreach (WLine line in item.Value.Lines_DiffMark)
                                {
                                    if (line.Handle == lineHandle)
                                    {
                                        windicator = winindicator;
                                        wlayername = item.Key;
                                        break;
                                    }
                                }
                                foreach (WLine line in item.Value.Lines_NullMark)
                                {
                                    if (line.Handle == lineHandle)
                                    {
                                        windicator = winindicator;
                                        wlayername = item.Key;
                                        break;
                                    }
                                }
                                foreach (WLine line in item.Value.Lines_SameMark)
                                {
                                    if (line.Handle == lineHandle)
                                    {
                                        windicator = winindicator;
                                        wlayername = item.Key;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // If the handle is found nowhere, none of the controls change.
            if (wlayername != null && windicator != null)
            {
                // In show-all mode the tree holds every layer directly, so the list view is not
                // consulted. Nothing happens, however, while no tree node is selected.
                if (showAll)
                {
                    if (selectnode != null)
                    {
                        // The tree click is replayed only when a different layer is shown, which
                        // avoids rebuilding a grid that already lists the line.
                        if (selectnode.Text != wlayername)
                        {
                            foreach (TreeNode item in treeView1.Nodes[0].Nodes)
                            {
                                if (item.Text == wlayername)
                                {
                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(item, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));
                                    break;
                                }
                            }
                        }
                        // The first tab is made active before selecting, so the grid row being
                        // scrolled to is the one on display.
                        this.tabControl1.SelectedIndex = 0;
                        dgv_WLine.ClearSelection();
                        foreach (DataGridViewRow rowitem in dgv_WLine.Rows)
                        {
                            if (rowitem.Tag != null)
                            {
                                string handletag = rowitem.Tag.ToString();
                                if (handletag == lineHandle)
                                {
                                    dgv_WLine.FirstDisplayedScrollingRowIndex = rowitem.Index;
                                    rowitem.Selected = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In per-indicator mode, an empty list view means the search result cannot be
                    // shown, and the method ends.
                    if (listView1.Items.Count > 0)
                    {
                        bool flag = true;
                        // Only the first selected list item is checked. If it is already the
                        // owning indicator, the layer is re-clicked and the row selected, and the
                        // list view itself is left as it is.
                        if (listView1.SelectedItems.Count > 0)
                        {
                            ListViewItem liew1 = listView1.SelectedItems[0];
                            if (liew1.Tag != null && listView1.SelectedItems[0].Tag.ToString() == windicator.IndicatorHandle)
                            {
                                foreach (TreeNode item in treeView1.Nodes[0].Nodes)
                                {
                                    if (item.Text == wlayername)
                                    {
                                        treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(item, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));
                                        break;
                                    }
                                }
                                dgv_WLine.ClearSelection();
                                foreach (DataGridViewRow rowitem in dgv_WLine.Rows)
                                {
                                    if (rowitem.Tag != null)
                                    {
                                        string handletag = rowitem.Tag.ToString();
                                        if (handletag == lineHandle)
                                        {
                                            dgv_WLine.FirstDisplayedScrollingRowIndex = rowitem.Index;
                                            rowitem.Selected = true;
                                            break;
                                        }
                                    }
                                }
                                // Clearing the flag skips the branch below, which would otherwise
                                // recolour the list view and select the indicator again.
                                flag = false;
                            }
                        }
                        if (flag)
                        {
                            // Every item is repainted, not just the match. This way exactly one
                            // item, the owning indicator, shows the selected colours, and the
                            // previous one reverts to the unselected colours.
                            foreach (ListViewItem itemlist in listView1.Items)
                            {
                                var isIndicatorItem = itemlist.Tag != null && itemlist.Tag.ToString() == windicator.IndicatorHandle;
                                if (isIndicatorItem)
                                {
                                    itemlist.Selected = true;
                                    // The form-level windicator field takes the found indicator
                                    // before the layer node click is replayed below.
                                    this.windicator = windicator;
                                    itemlist.BackColor = selectcolor;
                                    itemlist.ForeColor = Color.White;
                                }
                                else
                                {
                                    itemlist.BackColor = unselectcolor;
                                    itemlist.ForeColor = Color.Black;
                                }
                            }
                            this.Invoke((Action)delegate
                            {
                            });
                            // Unlike the show-all path, the layer node is clicked here without
                            // comparing it with the current selection, because the indicator has
                            // just changed.
                            foreach (TreeNode item in treeView1.Nodes[0].Nodes)
                            {
                                if (item.Text == wlayername)
                                {
                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(item, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));
                                    break;
                                }
                            }
                            dgv_WLine.ClearSelection();
                            foreach (DataGridViewRow rowitem in dgv_WLine.Rows)
                            {
                                if (rowitem.Tag != null)
                                {
                                    string handletag = rowitem.Tag.ToString();
                                    if (handletag == lineHandle)
                                    {
                                        dgv_WLine.FirstDisplayedScrollingRowIndex = rowitem.Index;
                                        rowitem.Selected = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gathers the handle of every flow indicator, grouped by each result's Guid, and passes
        /// them to the drawing in a single command.
        /// </summary>
        private void 定位全部水流指示器ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Dictionary<string, List<string>> handletag = new Dictionary<string, List<string>>();
            if (this.results != null)
            {
                foreach (WResult result in this.results)
                {
                    // Dictionary.Add throws if two results share a Guid, so each Guid is assumed
                    // to appear once in results.
                    handletag.Add(result.Guid, new List<string>());
                    foreach (WLayers wlayers in result.Layers)
                    {
                        foreach (WIndicator winindicator in wlayers.windicators)
                        {
                            handletag[result.Guid].Add(winindicator.IndicatorHandle);
                        }
                    }
                }
            }
            // When results is null, an empty dictionary is still sent.
            DBFunction.func_SendCommand(null, "选择水流指示器", (Form)this, false, true, true, handletag);
        }
    }
}
