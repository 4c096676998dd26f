/*
 * Lets the user pick a cable-tray or grounding material from the tree, fills dgv_Specific with
 * that material's specifications, and highlights the nodes and rows that already have recorded
 * entries in allWaterList for the current project. Mouse clicks, arrow keys and double-clicks all
 * end in the same node-handling path, and the specification picked earlier is carried over by
 * matching its trimmed text. Shared fields (thisNode, thisParentNode, lastSelectedNode,
 * lastSelectedspecificationsCell, selectedTexture, allWaterList) keep state between handlers. The
 * buttons open helper dialogs, most of them one at a time by checking OwnedForms, and can clear
 * stale entries before recalculating.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 桥架和防雷接地计算窗口 : Form, IMessageFilter
    {
        private ToolTip stripToolTip;
        /// <summary>
        /// 开始计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Frh_Click(object sender, EventArgs e)
        {
            // The returned array is not used here; the call is made for its effect of clearing the
            // selected system's entries before the recalculation check below.
            string[] deleteProject = BllInstance.Waterbll.DeleteProjectByWaterList((com_St_Ele.SelectedItem as SystemModel).ID);
            // action is invoked and the button colour is reset only when a set of type "给排水"
            // exists for the selected system; otherwise the click only performs the deletion
            // above.
            if (BllInstance.Projectbll.GetSetByType((com_St_Ele.SelectedItem as SystemModel).ID, "给排水") != null)
            {
                btn_Frh.BackColor = Color_Default;
                action();
            }
        }

        /// <summary>
        /// 新建系统和编辑系统按钮；Copy专业
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Cop_Del_Click(object sender, EventArgs e)
        {
            // Only one editor may be open at a time; an existing one is found by comparing its
            // Name with the class name of 增删改_Water.
            foreach (Form frm in this.OwnedForms)
            {
                if (frm.Name == typeof(增删改_Water).Name)
                {
                    if (!frm.IsDisposed)
                        frm.Focus();
                    // Returns even when the match is disposed, so no second editor is opened in
                    // that case.
                    return;
                }
            }
            增删改_Water frm1 = new 增删改_Water((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            // CopyAction is the callback the editor invokes; Owner is set so the OwnedForms check
            // above can find this dialog next time.
            frm1.action = CopyAction;
            frm1.Owner = this;
            frm1.Show();
        }

        /// <summary>
        /// 工具箱
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_tools_Click(object sender, EventArgs e)
        {
            // The database file name without its extension is passed to the toolbox, e.g. "a.db"
            // becomes "a".
            FileInfo currFile = new FileInfo(SqliteHelper.Instance.path);
            foreach (Form frm in this.OwnedForms)
            {
                if (frm is 工具箱)
                {
                    // Only one toolbox is allowed; if the open one belongs to another module
                    // (frmname not "桥架"), the user is told to close it, and it is still brought to
                    // the front.
                    if ((frm as 工具箱).frmname != "桥架")
                    {
                        DialogResult result = NoticeBox.ShowBox(string.Format("当前工具箱属于“{0}”，请关闭后重新打开!", (frm as 工具箱).frmname));
                    }
                    frm.BringToFront();
                    frm.Focus();
                    return;
                }
            }

            工具箱 box = new 工具箱("桥架", Path.GetFileNameWithoutExtension(currFile.Name));
            box.action = toolsAction;
            box.Owner = this;
            box.Show();
        }

        private void btn_Location_Click(object sender, EventArgs e)
        {
            // tempTx.Tag must hold a List<DBResult>; if it holds anything else, the as-cast yields
            // null and nothing opens.
            if (tempTx != null && tempTx.Tag != null)
            {
                List<DBResult> list = tempTx.Tag as List<DBResult>;
                if (list != null)
                {
                    foreach (Form frm in this.OwnedForms)
                    {
                        // An open 详细数据 window is refreshed in place with the relevance message for
                        // tempTx.Name and the list, instead of opening a second one.
                        if (frm.Name == "详细数据")
                        {
                            (frm as 详细数据).update(new RelevanceBll().GetRelevanceMsg(tempTx.Name), 1, list);
                            frm.Focus();
                            return;
                        }
                    }
                    详细数据 dataform = new 详细数据(new RelevanceBll().GetRelevanceMsg(tempTx.Name), 1, list);
                    dataform.Owner = this;
                    dataform.Show();
                }
            }
        }

        private void bt_CommonTexture_Click(object sender, EventArgs e)
        {
            Frm_CommonTexture frm = new Frm_CommonTexture("桥架");
            // The dialog is modal; the tree is rebuilt only when it closes with OK, and expanding
            // is skipped when the rebuilt tree has no nodes.
            DialogResult result = frm.ShowDialog();
            frm.Dispose();
            if (result == DialogResult.OK)
            {
                LoadTexture();
                if (treeview_texture.Nodes.Count == 0)
                    return;
                treeview_texture.ExpandAll();
            }
        }

        /// <summary>
        /// 水平识别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Level_Recognition_Click(object sender, EventArgs e)
        {
            Frm_LevelRecognition frm;
            // Recognition needs a project name; a blank or whitespace-only name stops here with a
            // notice.
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                NoticeBox.ShowBox("水平识别", "没有工程名称，无法识别！");
                return;
            }
            else
                frm = new Frm_LevelRecognition((com_St_Ele.SelectedItem as SystemModel).name, com_Enam_Ele.Text.Trim(), selectedTexture, specifications);
            frm.ShowDialog();
        }

        private void bt_FindTexture_Click(object sender, EventArgs e)
        {
            foreach (Form frm1 in this.OwnedForms)
            {
                if (frm1 is Frm_FindTexture)
                {
                    frm1.Focus();
                    return;
                }
            }
            // The search dialog receives the full material list and reports its choice through
            // findTextureAction.
            Frm_FindTexture frm = new Frm_FindTexture(list_texture);
            frm.action = findTextureAction;
            frm.Owner = this;
            frm.Show();
        }


        /// <summary>
        /// 按回车键时选中当前规格；
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_texture_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Enter commits the first selected specification cell by passing that cell as
                    // the sender to dgv_Specific_Click; the Enter sent at the end of the
                    // node-click handler arrives here when the tree has focus.
                    if (this.dgv_Specific.SelectedCells.Count > 0)
                    {
                        this.lastSelectedspecificationsCell = this.dgv_Specific.SelectedCells[0];
                        this.dgv_Specific_Click(this.lastSelectedspecificationsCell, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// 改变集结的颜色；
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_texture_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                treeview_texture.SelectedNode = e.Node;
                var parent = e.Node.Parent;
                // A child node becomes thisNode and clears thisParentNode; a root node sets
                // thisParentNode and leaves thisNode holding the previously clicked child.
                if (parent != null)
                {
                    thisNode = e.Node;
                    thisParentNode = null;
                }
                else
                    thisParentNode = e.Node;
                if (thisParentNode != null)
                {
                    // A root without a Tag is a group header: all nodes collapse and it reopens
                    // only if it was closed, so at most one group stays expanded.
                    if (thisParentNode.Tag == null)
                    {
                        //打开/折叠状态
                        bool isOpen = thisParentNode.IsExpanded;
                        treeview_texture.CollapseAll();
                        if (!isOpen)
                            thisParentNode.Expand();
                        return;
                    }
                }
                if (thisNode == null)
                    return;

                #region 用来控制节点颜色
                // The previously highlighted node loses its highlight, and its icon is reset by
                // whether allWaterList has an entry for its TextureID: file2 (and dir2 on its
                // parent) if so, file1 if not.
                if (lastSelectedNode != null)
                {
                    lastSelectedNode.BackColor = Color_Default;
                    if (allWaterList != null)
                    {
                        if (allWaterList.Exists(predicate => predicate.TextureID == (lastSelectedNode.Tag as TextureModel).ID.ToString()))
                        {
                            lastSelectedNode.ImageKey = "file2.png";
                            lastSelectedNode.Parent.ImageKey = "dir2.png";
                        }
                        else
                            lastSelectedNode.ImageKey = "file1.png";
                    }
                }
                thisNode.BackColor = Color_Exitst;
                #endregion

                ClickTime = DateTime.Now;
                // Without a project name no specifications are loaded, but lastSelectedNode is
                // still updated so the highlight can be reset on the next click.
                if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
                {
                    SetStripStatus("请输入工程名称！", Color.Red);
                    lastSelectedNode = thisNode;
                    return;
                }
                if (thisNode.Tag == null)
                    return;
                dgv_Specific.Rows.Clear();
                selectedTexture = thisNode.Tag as TextureModel;
                List<SpecificationsModel> specList = BllInstance.Specificationsbll.GetSet(selectedTexture.ID);
                // Row i shows the specification name and keeps the SpecificationsModel in the cell
                // Tag, which the colouring loop below reads; e.g. three specifications fill rows 0
                // to 2.
                for (int i = 0; i < specList.Count; i++)
                {
                    dgv_Specific.Rows.Add();
                    dgv_Specific.Rows[i].Cells[0].Value = specList[i].name;//resiMater
                    dgv_Specific.Rows[i].Cells[0].Tag = specList[i];
                }
                if (dgv_Specific.Rows.Count > 0)
                    selectedSpecifications = dgv_Specific.Rows[0].Cells[0].Tag as SpecificationsModel;
                if (dgv_Specific.Rows.Count > 0)
                    dgv_Specific.Rows[0].Selected = true;
                if (lastSelectedspecificationsCell == null && dgv_Specific.Rows.Count > 0)
                    lastSelectedspecificationsCell = dgv_Specific.Rows[0].Cells[0];
                // Keeps the user's earlier specification choice across materials: the first row
                // whose trimmed text equals the last selected cell's text becomes the only
                // selected cell.
                foreach (DataGridViewRow item in dgv_Specific.Rows)//标记不同型号
                {
                    if (item.Cells[0].Value == null) continue;
                    if (lastSelectedspecificationsCell.Value == null) break;
                    if (item.Cells[0].Value.ToString().Trim() == lastSelectedspecificationsCell.Value.ToString().Trim())
                    {
                        dgv_Specific.ClearSelection();
                        item.Cells[0].Selected = true;
                        break;
                    }
                }


                // A blank row is appended after the specifications; it has no Tag, so the
                // colouring loop gives it the default colour.
                dgv_Specific.Rows.Add();
                // allWaterList is reloaded when it has no entry for the project name in
                // com_Enam_Ele; if it is null it is not loaded here and becomes an empty list
                // inside the loop.
                if (allWaterList != null && !allWaterList.Exists(predicate => predicate.ProjectName == com_Enam_Ele.Text))
                {
                    this.allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
                }
                foreach (DataGridViewRow item in dgv_Specific.Rows)
                {
                    var SpecificationsModel = item.Cells[0].Tag as SpecificationsModel;
                    if (SpecificationsModel == null)
                    {
                        item.Cells[0].Style.BackColor = Color_Default;
                        continue;
                    }
                    if (allWaterList == null) allWaterList = new List<WaterModel>();
                    // Rows whose specification ID appears in allWaterList get Color_Exitst,
                    // marking specifications already recorded for this project.
                    bool isExisted = allWaterList.Exists(predicate => predicate.SpecificationsID == (item.Cells[0].Tag as SpecificationsModel).ID.ToString());
                    item.Cells[0].Style.BackColor = isExisted ? Color_Exitst : Color_Default;
                }
                lastSelectedNode = thisNode;
                dgv_Specific.EditMode = DataGridViewEditMode.EditProgrammatically;
                #region BOM特性
                // When the shared table for quotatype holds a message for this material ID, it is
                // shown in the status strip and as a tooltip on it; otherwise the strip is reset.
                if (StaticHelper.CommunalTabledics[quotatype].CodeMsgDics.ContainsKey(selectedTexture.ID))
                {
                    SetStripStatus(StaticHelper.CommunalTabledics[quotatype].CodeMsgDics[selectedTexture.ID]);
                    if (stripToolTip == null)
                        stripToolTip = new ToolTip();
                    stripToolTip.SetToolTip(this.statusStrip1, StaticHelper.CommunalTabledics[quotatype].CodeMsgDics[selectedTexture.ID]);
                }
                #endregion
                else
                    SetStripStatus();
                // Posts an Enter keystroke to the focused control so that, when the tree has
                // focus, treeview_texture_KeyDown commits the selected specification.
                SendKeys.Send("{Enter}");
            }
        }

        /// <summary>
        /// 方向键切换tree树型菜单，选择管材；
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_texture_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Left:
                case Keys.Down:
                case Keys.Right:
                    // Arrow keys move the tree selection; the selected node is then passed through
                    // the left-click handler so keyboard navigation loads specifications the same
                    // way a click does.
                    thisNode = this.treeview_texture.SelectedNode;
                    if ((e.KeyCode == Keys.Left || e.KeyCode == Keys.Right) && thisNode != null && thisNode.Tag == null)
                        break;
                    this.treeview_texture_NodeMouseClick(thisNode, new TreeNodeMouseClickEventArgs(this.thisNode, MouseButtons.Left, 1, 0, 0));
                    break;
            }
        }
        private void treeview_texture_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node == null) return;
            // Nodes without a Tag (group headers) are ignored on double-click.
            if (e.Node.Tag == null) return;
            #region 用来控制节点颜色
            if (lastSelectedNode != null)
            {
                lastSelectedNode.BackColor = Color_Default;
                if (allWaterList != null)
                {
                    if (allWaterList.Exists(predicate => predicate.TextureID == (lastSelectedNode.Tag as TextureModel).ID.ToString()))
                    {
                        lastSelectedNode.ImageKey = "file2.png";
                        lastSelectedNode.Parent.ImageKey = "dir2.png";
                    }
                    else
                        lastSelectedNode.ImageKey = "file1.png";
                }
            }
            e.Node.BackColor = Color_Exitst;
            #endregion

            ClickTime = DateTime.Now;
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                SetStripStatus("请输入工程名称！", Color.Red);
                lastSelectedNode = e.Node;
            }
            else
            {
                // From here the steps mirror the single-click path, with two differences: a row is
                // added when the material has no specifications so Rows[0] exists, and the
                // selection is committed directly rather than through a sent Enter key.
                if (e.Node.Tag == null)
                    return;
                dgv_Specific.Rows.Clear();
                selectedTexture = e.Node.Tag as TextureModel;
                List<SpecificationsModel> specList = BllInstance.Specificationsbll.GetSet(selectedTexture.ID);
                for (int i = 0; i < specList.Count; i++)
                {
                    dgv_Specific.Rows.Add();
                    dgv_Specific.Rows[i].Cells[0].Value = specList[i].name;//resiMater
                    dgv_Specific.Rows[i].Cells[0].Tag = specList[i];
                }
                if (dgv_Specific.Rows.Count > 0)
                    selectedSpecifications = dgv_Specific.Rows[0].Cells[0].Tag as SpecificationsModel;
                if (dgv_Specific.Rows.Count == 0)
                    dgv_Specific.Rows.Add();
                dgv_Specific.Rows[0].Selected = true;
                if (lastSelectedspecificationsCell == null)
                    lastSelectedspecificationsCell = dgv_Specific.Rows[0].Cells[0];
                foreach (DataGridViewRow item in dgv_Specific.Rows)//标记不同型号
                {
                    if (item.Cells[0].Value == null) continue;
                    if (lastSelectedspecificationsCell.Value == null) break;
                    if (item.Cells[0].Value.ToString().Trim() == lastSelectedspecificationsCell.Value.ToString().Trim())
                    {
                        dgv_Specific.ClearSelection();
                        item.Cells[0].Selected = true;
                        break;
                    }
                }

                dgv_Specific.Rows.Add();
                if (allWaterList != null && !allWaterList.Exists(predicate => predicate.ProjectName == com_Enam_Ele.Text))
                {
                    this.allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
                }
                foreach (DataGridViewRow item in dgv_Specific.Rows)
                {
                    var SpecificationsModel = item.Cells[0].Tag as SpecificationsModel;
                    if (SpecificationsModel == null)
                    {
                        item.Cells[0].Style.BackColor = Color_Default;
                        continue;
                    }
                    if (allWaterList == null) allWaterList = new List<WaterModel>();
                    bool isExisted = allWaterList.Exists(predicate => predicate.SpecificationsID == (item.Cells[0].Tag as SpecificationsModel).ID.ToString());
                    item.Cells[0].Style.BackColor = isExisted ? Color_Exitst : Color_Default;
                }
                // The cell left selected by the matching loop (or row 0) becomes
                // lastSelectedspecificationsCell and is made the current cell, so the grid's focus
                // rectangle and the applied specification agree.
                lastSelectedspecificationsCell = dgv_Specific.SelectedCells[0];
                dgv_Specific.ClearSelection();
                dgv_Specific.Rows[lastSelectedspecificationsCell.RowIndex].Cells[0].Selected = true;
                dgv_Specific.CurrentCell = dgv_Specific.Rows[lastSelectedspecificationsCell.RowIndex].Cells[0];
                // The cell is passed as the sender, the same way the Enter-key handler commits a
                // specification.
                dgv_Specific_Click(lastSelectedspecificationsCell, null);
                lastSelectedNode = e.Node;
                // Both fields point to the double-clicked node so the next click or arrow key
                // resets its highlight and icon.
                thisNode = e.Node;
                dgv_Specific.EditMode = DataGridViewEditMode.EditProgrammatically;
            }
        }
    }
}
