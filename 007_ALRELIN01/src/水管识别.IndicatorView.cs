/*
 * Shows water flow indicator results as a list, a tree of line keys and grids of heads and
 * fittings. Choosing a list item calls Getindicator, which finds the matching result and
 * indicator, keeps them in the shared result and windicator fields and fills the tree and grids.
 * Getindicator then clicks the first tree node so dgv_WLine is filled too. In show-all mode every
 * indicator's rows are merged instead. Only the head length column can be edited: keystrokes are
 * filtered to a positive decimal number, and when the edit control hides, the value is written
 * back to the model object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        #region 事件
        /// <summary>
        /// In single-indicator mode this repaints every item as unselected, highlights only the
        /// first selected item and records it in selectitem, then passes its group and item to
        /// Getindicator. In show-all mode both stay null, so Getindicator takes its aggregate
        /// branch.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListViewGroup group = null;
            ListViewItem lvi = null;
            if (!showAll)
            {
                // Clearing selectnode stops the tree click handler from repainting a node that
                // belongs to the previous indicator.
                selectnode = null;
                foreach (ListViewItem subitem in listView1.Items)
                {
                    subitem.BackColor = unselectcolor;
                    subitem.ForeColor = Color.Black;
                }
                // The selected item is used only when result already holds a value; otherwise
                // group and lvi stay null and Getindicator returns at once in single mode.
                if (result != null && listView1.SelectedItems != null)
                {
                    foreach (ListViewItem subitem in listView1.SelectedItems)
                    {
                        // An item without a Tag carries no indicator handle, so the handler
                        // returns before Getindicator and the grids keep their previous contents.
                        if (subitem.Tag == null)
                        {
                            return;
                        }
                        group = subitem.Group;
                        lvi = subitem;
                        lvi.BackColor = selectcolor;
                        lvi.ForeColor = Color.White;

                        selectitem = lvi;
                        break;
                    }
                }
            }

            Getindicator(group, lvi);
        }

        /// <summary>
        /// Restores the colours of the previously highlighted node, clears dgv_WLine and passes the
        /// new node to GetLinesBySelectNode. Getindicator also calls this directly with a null
        /// sender and built event arguments.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //恢复选中前的背景颜色
            if (selectnode != null)
            {
                selectnode.BackColor = Color.White;
                selectnode.ForeColor = Color.Black;
            }
            this.dgv_WLine.Rows.Clear();
            selectnode = e.Node;
            selectnode.BackColor = selectcolor;
            selectnode.ForeColor = Color.White;
            GetLinesBySelectNode(selectnode);
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the window above other windows while the box is checked.
            if (checkBox1.Checked == true)
                this.TopMost = true;
            else this.TopMost = false;
        }

        private void dgv_block_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 3 holds the head length, the fourth value of each row Getindicator adds, and
            // it is the only column the keyboard may edit; every other column can be changed only
            // by code.
            if (e.ColumnIndex == 3)
            {
                dgv_block.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            }
            else
            {
                dgv_block.EditMode = DataGridViewEditMode.EditProgrammatically;
            }
        }

        /// <summary>
        /// Hooks the edit control of the riser-length column, so the keys typed into it are
        /// filtered by edit_KeyPress and its value is written back by editControl_VisibleChanged.
        /// </summary>
        private void dgv_block_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            edit = e.Control as DataGridViewTextBoxEditingControl;
            if (edit == null) return;
            RowIndex = dgv_block.CurrentCell.RowIndex;
            ColumnIndex = dgv_block.CurrentCell.ColumnIndex;
            isLengthColumn = ColumnIndex == 3;
            edit.KeyPress += new KeyPressEventHandler(edit_KeyPress);
            edit.VisibleChanged += new EventHandler(editControl_VisibleChanged);
        }

        /// <summary>
        /// Runs when the cell edit control hides, which ends an edit. A non-empty value goes to the
        /// cell and to the matching WaterBlockCollection's Length, while an empty value turns the
        /// cell red. Both handlers are detached so the same control is not handled again.
        /// </summary>
        void editControl_VisibleChanged(object sender, EventArgs e)
        {
            if (edit.Visible == false)
            {
                edit.KeyPress -= new KeyPressEventHandler(edit_KeyPress);
                edit.VisibleChanged -= new EventHandler(editControl_VisibleChanged);
                if (edit.Text.Trim().Length > 0)
                {
                    // Dots and spaces are trimmed from both ends, e.g. "12." becomes "12" and "
                    // 3.5 " becomes "3.5".
                    edit.Text = edit.Text.Trim(new char[] { '.', ' ' });
                    dgv_block.Rows[RowIndex].Cells[ColumnIndex].Style.BackColor = System.Drawing.Color.White;
                    dgv_block.Rows[RowIndex].Cells[ColumnIndex].Value = edit.Text;

                    if (dgv_block.Rows[RowIndex].Cells[4].Tag != null)
                    {
                        // Getindicator stored the indicator handle in Cells[4].Tag; together with
                        // the name in column 0, it is the only link from the row back to the
                        // model.
                        string windicatorhendle = dgv_block.Rows[RowIndex].Cells[4].Tag.ToString();
                        WaterBlockCollection ln = null;
                        if (results != null && results.Count > 0)
                        {
                            foreach (var subitem in results)
                            {
                                if (subitem.Layers == null)
                                {
                                    continue;
                                }
                                foreach (WLayers layers in subitem.Layers)
                                {
                                    if (layers.windicators == null)
                                    {
                                        continue;
                                    }
                                    // The break below leaves only this innermost loop, so scanning
                                    // goes on through the remaining layers and results.
                                    foreach (var windicator in layers.windicators)
                                    {
                                        if (windicator.IndicatorHandle == windicatorhendle)
                                        {
                                            if (dgv_block.Rows[RowIndex].Cells[0].Value != null)
                                            {
                                                ln = windicator.Blocks.Find(pre => pre.Name == dgv_block.Rows[RowIndex].Cells[0].Value.ToString());
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (ln != null)
                        {
                            // Because the model object itself is updated, later Getindicator calls
                            // show the edited length.
                            ln.Length = edit.Text.Trim();
                        }
                    }
                    else
                    {
                        NoticeBox.ShowBox("喷头数据异常,定位不到对应的水流指示器!");
                    }
                }
                else
                {
                    // Red marks a cell that was left empty; the model's Length keeps its old
                    // value.
                    dgv_block.Rows[RowIndex].Cells[ColumnIndex].Style.BackColor = System.Drawing.Color.Red;
                }
                edit.KeyPress -= new KeyPressEventHandler(edit_KeyPress);
                edit.VisibleChanged -= new EventHandler(editControl_VisibleChanged);
                edit = null;
            }
        }

        private void dgv_block_KeyDown(object sender, KeyEventArgs e)
        {
            // The arrow key moves the selection by one column, so the target column sets the edit
            // mode before the move. Pressing Left in column 4 targets 3 and enables editing;
            // pressing Right in column 3 targets 4 and disables it. The first selected cell is
            // read.
            if (e.KeyCode == Keys.Left)
            {
                if (this.dgv_block.SelectedCells[0].ColumnIndex - 1 == 3)
                {
                    dgv_block.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                }
                else
                {
                    dgv_block.EditMode = DataGridViewEditMode.EditProgrammatically;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (this.dgv_block.SelectedCells[0].ColumnIndex + 1 == 3)
                {
                    dgv_block.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                }
                else
                {
                    dgv_block.EditMode = DataGridViewEditMode.EditProgrammatically;
                }
            }
        }

        private void edit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // While isLengthColumn is false every key is swallowed, so nothing can be typed.
            if (!isLengthColumn)
            {
                e.Handled = true;
            }
            else
            {
                if (e.KeyChar == ' ')
                {
                    e.Handled = true;
                }
                else
                {
                    // Digits 48–57 and backspace 8 pass straight through; a dot (46) is checked
                    // below, and every other character is rejected.
                    int asciiCode = (int)e.KeyChar;
                    if ((asciiCode < 48 || asciiCode > 57) && asciiCode != 8)
                    {
                        if (asciiCode == 46)
                        {
                            // A dot that replaced the whole selected text would leave a lone ".",
                            // so it is rejected. With empty text both lengths are 0, which is
                            // rejected here as well.
                            if (edit.Text.Length == edit.SelectionLength)
                            {
                                e.Handled = true;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(edit.Text))
                                {
                                    e.Handled = true;
                                }
                                else
                                {
                                    // At most one dot is allowed: "12" accepts '.', giving "12.",
                                    // while "1.5" rejects another.
                                    var count = Enumerable.Count(edit.Text, c => c == '.');
                                    bool show = count > 0;
                                    if (show)
                                    {
                                        e.Handled = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region 数据处理
        /// <summary>
        /// Orders the fittings of one Index group by name, then by specification.
        /// </summary>
        private int Sort(Fitting x, Fitting y)
        {
            int result = string.Compare(x.Name, y.Name, StringComparison.Ordinal);
            return result != 0 ? result : string.Compare(x.Specific, y.Specific, StringComparison.Ordinal);
        }

        /// <summary>
        /// 根据选中的图层组获取图层，再获取指示器，再从指示器获取数据。填充到DataGridView中。
        /// </summary>
        /// <param name="lvg">选中的图层组。</param>
        /// <param name="lvi">选中的ListView中的项。</param>
        public void Getindicator(ListViewGroup lvg, ListViewItem lvi)
        {
            // In single mode this finds the chosen indicator, lists its line keys, heads and
            // fittings, then clicks the first tree node. In show-all mode it merges every
            // indicator's rows and adds the indicator and layer names as extra columns.
            if (!showAll)
            {
                if (lvg == null || lvi == null)
                {
                    return;
                }
                if (results != null)
                {
                    // Every result is scanned, and the last one with the group's layer (the handle
                    // in the group's Tag) wins. result and windicator are not cleared first, so
                    // when nothing matches they keep the values from the previous selection.
                    foreach (WResult subitem in results)
                    {
                        WLayers layer = subitem.Layers.Find(fsv => fsv.LayerHandle == lvg.Tag.ToString());
                        if (layer != null)
                        {
                            result = subitem;

                            windicator = layer.windicators.Find(fsw => fsw.IndicatorHandle == lvi.Tag.ToString());
                        }
                    }
                }
                if (windicator != null && result != null)
                {
                    if (windicator.Lines != null)
                    {
                        treeView1.Nodes[0].Nodes.Clear();

                        // Keys sort by the integer after their first two characters: "AB25" gives
                        // 25 and comes before "AB100" (100), which text order would put first.
                        // Every key needs an integer there, or int.Parse throws.
                        foreach (var subitem in windicator.Lines.OrderBy(pre => int.Parse(pre.Key.Remove(0, 2))))
                        {
                            TreeNode node = treeView1.Nodes[0].Nodes.Add(subitem.Key);
                        }
                        treeView1.Nodes[0].ExpandAll();
                    }

                    if (windicator.Blocks != null)
                    {
                        dgv_block.Rows.Clear();
                        foreach (var subitem in windicator.Blocks)
                        {
                            int key = dgv_block.Rows.Add(subitem.Name, subitem.SpecificationName, subitem.Blocks.Count,
                                subitem.Length, subitem.textureid,
                                subitem.texturename, subitem.specificationid, subitem.specificationname);
                            dgv_block.Rows[key].Tag = subitem;
                            // editControl_VisibleChanged uses the handle in Cells[4].Tag to find
                            // the indicator when a length is edited; Cells[5].Tag keeps the owning
                            // result's Guid.
                            dgv_block.Rows[key].Cells[4].Tag = windicator.IndicatorHandle;
                            dgv_block.Rows[key].Cells[5].Tag = result.Guid;
                        }
                    }

                    //添加管件统计数据                

                    if (windicator.Fits != null)
                    {
                        dgv_fitting.Rows.Clear();

                        // Fittings appear in groups of ascending Index, and each group is ordered
                        // by the Sort comparison.
                        var ss = windicator.Fits.GroupBy(pre => pre.Index).OrderBy(pre => pre.Key);
                        foreach (var subitem in ss)
                        {
                            List<Fitting> fits = subitem.ToList();
                            fits.Sort(Sort);
                            foreach (var group in fits)
                            {
                                int key = dgv_fitting.Rows.Add(group.Name, group.Specific, group.Handles.Count);
                                dgv_fitting.Rows[key].Tag = group;
                                dgv_fitting.Rows[key].Cells[3].Tag = windicator.IndicatorHandle;
                                dgv_fitting.Rows[key].Cells[4].Tag = result.Guid;
                            }
                        }
                    }
                    // A simulated left click on the first child node fills dgv_WLine for it; an
                    // indicator without line keys has no node to click and no pipe rows.
                    if (treeView1.Nodes[0].Nodes.Count > 0)
                        treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(treeView1.Nodes[0].Nodes[0], MouseButtons.Left, 1, 0, 0));
                    else dgv_WLine.Rows.Clear();
                }
                else NoticeBox.ShowBox("未获取到对应的水流指示器");
            }
            else
            {
                if (results != null)
                {
                    treeView1.Nodes[0].Nodes.Clear();
                    dgv_block.Rows.Clear();
                    dgv_fitting.Rows.Clear();
                    // Line keys from all indicators are collected only once each, so the tree
                    // shows their union: two indicators that both have "AB25" produce one node.
                    List<string> lineKeys = new List<string>();
                    foreach (WResult subitem in results)
                    {
                        if (subitem.Layers == null) continue;

                        foreach (WLayers layer in subitem.Layers)
                        {
                            foreach (WIndicator indicator in layer.windicators)
                            {
                                if (indicator.Lines != null)
                                {
                                    foreach (var sublines in indicator.Lines)
                                    {
                                        if (!lineKeys.Contains(sublines.Key)) lineKeys.Add(sublines.Key);
                                    }
                                }
                                if (indicator.Blocks != null)
                                {
                                    foreach (var subitem1 in indicator.Blocks)
                                    {
                                        // The columns match single mode, plus the indicator name
                                        // and layer name as the ninth and tenth values.
                                        // Cells[4].Tag still lets a length edit find the right
                                        // indicator.
                                        int key = dgv_block.Rows.Add(subitem1.Name, subitem1.SpecificationName, subitem1.Blocks.Count, subitem1.Length, subitem1.textureid,
                                            subitem1.texturename, subitem1.specificationid, subitem1.specificationname, indicator.Name, layer.Name);
                                        dgv_block.Rows[key].Tag = subitem1;
                                        dgv_block.Rows[key].Cells[4].Tag = indicator.IndicatorHandle;
                                        dgv_block.Rows[key].Cells[5].Tag = subitem.Guid;
                                    }
                                }
                                if (indicator.Fits != null)
                                {
                                    var fitGroups = indicator.Fits.GroupBy(pre => pre.Index).OrderBy(pre => pre.Key);
                                    foreach (var fit in fitGroups)
                                    {
                                        List<Fitting> fitss = fit.ToList();
                                        fitss.Sort(Sort);
                                        foreach (Fitting fitss1 in fitss)
                                        {
                                            int key1 = dgv_fitting.Rows.Add(fitss1.Name, fitss1.Specific, fitss1.Handles.Count, indicator.Name, layer.Name);
                                            dgv_fitting.Rows[key1].Tag = fitss1;
                                            dgv_fitting.Rows[key1].Cells[3].Tag = indicator.IndicatorHandle;
                                            dgv_fitting.Rows[key1].Cells[4].Tag = subitem.Guid;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The keys use the same numeric order, but unlike single mode no node is
                    // clicked, so dgv_WLine is not refreshed.
                    foreach (var key in lineKeys.OrderBy(pre => int.Parse(pre.Remove(0, 2))))
                    {
                        TreeNode node = treeView1.Nodes[0].Nodes.Add(key);
                    }
                }
            }
        }

        #endregion
    }
}
