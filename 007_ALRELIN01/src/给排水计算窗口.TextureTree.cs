/*
 * Drives the material tree and size grid of the water supply and drainage window. Double-clicking
 * a material restores the previous node's colour and icon, loads the material's sizes into the
 * grid, and shades the sizes already recorded for the project. It then reselects the size chosen
 * before and passes that cell to dgv_Specific_Click. Arrow keys in the tree call the node-click
 * handler for the newly selected node, and Enter sends the grid's selected cell to
 * dgv_Specific_Click. The handlers share state through lastSelectedNode,
 * lastSelectedspecificationsCell, selectedTexture and allWaterList.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 给排水计算窗口 : Form, IMessageFilter
    {
        #region 节点单击功能

        ///  <summary>
        /// 材质节点点击
        /// </summary>
        private void treeview_texture_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only nodes tagged with a TextureModel are acted on; nodes without a Tag are ignored.
            if (e.Node != null && e.Node.Tag != null)
            {
                if(lastSelectedNode!=null)
                {
                    lastSelectedNode.BackColor = Color_Default;
                    // The previous node's icon shows whether any recorded entry uses its material,
                    // matched on TextureID against the ID as a string; only a match also sets the
                    // parent's folder icon.
                    if(allWaterList!=null)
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
                ClickTime = DateTime.Now;
                // With no project name, the node is still highlighted and remembered, but the grid
                // keeps its old sizes.
                if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
                {
                    SetStripStatus("请输入工程名称！", Color.Red);
                    lastSelectedNode = e.Node; return;
                }

                if (e.Node.Tag != null)
                {
                    dgv_Specific.Rows.Clear();
                    selectedTexture = e.Node.Tag as TextureModel;
                    var templist = BllInstance.Specificationsbll.GetSet(selectedTexture.ID);
                    for (int i = 0; i < templist.Count; i++)
                    {
                        dgv_Specific.Rows.Add();
                        dgv_Specific.Rows[i].Cells[0].Value = templist[i].name;
                        dgv_Specific.Rows[i].Cells[0].Tag = templist[i];
                    }
                    if (dgv_Specific.Rows.Count > 0)
                        selectedSpecifications = dgv_Specific.Rows[0].Cells[0].Tag as SpecificationsModel;
                    // An empty size list still gets one blank row, so Rows[0] exists for the
                    // selection below.
                    if (dgv_Specific.Rows.Count == 0)
                        dgv_Specific.Rows.Add();
                    dgv_Specific.Rows[0].Selected = true;
                    // A size with the same name as the last chosen cell stays selected when
                    // switching materials; for example, if the previous material had "DN50"
                    // selected and the new one also lists "DN50", that cell is selected.
                    if (lastSelectedspecificationsCell == null)
                        lastSelectedspecificationsCell = dgv_Specific.Rows[0].Cells[0];
                    foreach (DataGridViewRow item in dgv_Specific.Rows)
                    {
                        if (item.Cells[0].Value == null) continue;
                        if (lastSelectedspecificationsCell.Value != null)
                        {
                            if (item.Cells[0].Value.ToString().Trim() == lastSelectedspecificationsCell.Value.ToString().Trim())
                            {
                                dgv_Specific.ClearSelection();
                                item.Cells[0].Selected = true;
                                break;
                            }
                        }
                    }
                    // A trailing blank row follows the sizes; it has no Tag, so the shading loop
                    // gives it the default colour.
                    dgv_Specific.Rows.Add();
                    // The recorded list is reloaded only when it is non-null and holds nothing for
                    // the current project name; a null list is replaced by an empty one below.
                    if (allWaterList != null && !allWaterList.Exists(predicate => predicate.ProjectName == com_Enam_Ele.Text))
                        allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
                    foreach (DataGridViewRow item in dgv_Specific.Rows)
                    {
                        var model = item.Cells[0].Tag as SpecificationsModel;
                        if (model == null)
                        {
                            item.Cells[0].Style.BackColor = Color_Default; continue;
                        }
                        if (allWaterList == null)
                            allWaterList = new List<WaterModel>();
                        // A size is shaded only when an entry matches both its ID and the selected
                        // material's ID.
                        var bl = allWaterList.Exists(x => x.SpecificationsID == model.ID && x.TextureID == selectedTexture.ID);
                        item.Cells[0].Style.BackColor = bl ? Color_Exitst : Color_Default;
                    }
                    // The first selected cell is remembered and made current, so grid navigation
                    // starts from it; it is then passed as the sender, with null event args, to
                    // dgv_Specific_Click.
                    lastSelectedspecificationsCell = dgv_Specific.SelectedCells[0];
                    dgv_Specific.ClearSelection();
                    dgv_Specific.Rows[lastSelectedspecificationsCell.RowIndex].Cells[0].Selected = true;
                    dgv_Specific.CurrentCell = dgv_Specific.Rows[lastSelectedspecificationsCell.RowIndex].Cells[0];
                    dgv_Specific_Click(lastSelectedspecificationsCell, null);
                    lastSelectedNode = e.Node;
                    thisNode = e.Node;
                    dgv_Specific.EditMode = DataGridViewEditMode.EditProgrammatically;//键盘事件需要的赋值
                }
            }
            return;
        }

        /// <summary>
        /// A left click on a material loads it as a double-click does; a click on a group only
        /// selects it. The arrow keys and AddTextureNode reach this handler too.
        /// </summary>
        private void treeview_texture_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.Node == null) return;
            treeview_texture.SelectedNode = e.Node;
            if (e.Node.Parent == null)
            {
                thisParentNode = e.Node;
                return;
            }
            thisNode = e.Node;
            thisParentNode = null;
            treeview_texture_NodeMouseDoubleClick(treeview_texture, e);
        }
        #endregion
        #region 键盘事件

        private void treeview_texture_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Arrows do nothing on KeyDown; KeyUp handles them once the tree has moved its
                // selection.
                case Keys.Up:
                    break;
                case Keys.Down:
                    break;
                case Keys.Left:
                    break;
                case Keys.Right:
                    break;
                case Keys.Return:
                    if (dgv_Specific.SelectedCells.Count > 0)
                    {
                        lastSelectedspecificationsCell = dgv_Specific.SelectedCells[0];

                        dgv_Specific_Click(lastSelectedspecificationsCell, null);
                    }
                    break;
                default:
                    break;
            }
        }

        private void treeview_texture_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    // By KeyUp the tree has already moved SelectedNode, so the click is raised
                    // with a left button and one click for the new node.
                    thisNode = treeview_texture.SelectedNode;
                    treeview_texture_NodeMouseClick(thisNode, new TreeNodeMouseClickEventArgs(thisNode, MouseButtons.Left, 1, 0, 0));
                    break;
                default:
                    break;
            }
        }

        private void treeview_texture_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is marked handled here, so the tree does not process the character further;
            // its work is done in KeyDown.
            if (e.KeyChar == 13)
            {
                e.Handled = true;
            }
        }

        #endregion
        #region 树节点名称修改
        /// <summary>
        /// 修改材质名称
        /// </summary>
        private void treeview_texture_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
           
            TextureModel m = e.Node.Tag as TextureModel;
            // Nodes without a TextureModel cannot be renamed.
            if (m == null)
            {
                e.CancelEdit = true;
                return;
            }
            // A null label means the edit ended without a change, so nothing is checked or saved.
            if (e.Label != null)
            {
                // Every sibling is compared, including this node, so keeping the current name is
                // also rejected; the comparison is exact and case-sensitive.
                foreach (var item in e.Node.Parent.Nodes)
                {
                    var m1 = (item as TreeNode).Tag;
                    var m2 = m1 as TextureModel;
                    if (m2.name == e.Label)
                    {

                        NoticeBox.ShowBox("该材质名称已存在，不能修改！");
                        e.CancelEdit = true;
                        return;
                    }
                }
                // When projectModel is null, no confirmation or save happens and the edit is
                // cancelled.
                if (projectModel != null)
                {
                    // The first and last elements of the returned collection fill the system and
                    // building placeholders of the warning.
                    var str = BllInstance.Waterbll.GetFirstExistsProjectName("给排水", m.ID, projectModel.name);
                    if (str != null)
                    {
                        var question = "【{0}】系统下的【{1}】存在材质【{2}】的数据，是否继续修改？";
                        var result = NoticeBox.ShowBox("修改材质？",
                            string.Format(question, str.FirstOrDefault(), str.LastOrDefault(), m.name), MessageBoxButtons.YesNo);
                        if (result == DialogResult.Yes)
                        {
                            // Accepting keeps the new label on the node and saves the renamed
                            // model.
                            m.name = e.Label;
                            BllInstance.Texturebll.Save(m);
                        }
                        else
                            e.CancelEdit = true;
                    }
                    else
                    {
                        // With no recorded data found, the rename still needs confirmation because
                        // it changes the material throughout the building.
                        var result = NoticeBox.ShowBox("提示", "是否确认修改？\n选择是会导致该栋楼的此材质全部更改！", MessageBoxButtons.YesNo);
                        if (result != DialogResult.Yes)
                            e.CancelEdit = true;
                        else
                        {
                            m.name = e.Label;
                            BllInstance.Texturebll.Save(m);
                        }
                    }

                }
                else
                    e.CancelEdit = true;

            }
        }
        #endregion
    }
}
