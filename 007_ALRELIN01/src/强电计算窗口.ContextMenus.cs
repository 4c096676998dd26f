/*
 * Handles the context-menu actions of the power wiring calculation window and one string-parsing
 * helper. Copying a box and replacing formulas each open a single owned child form, after offering
 * to save, and hand it a callback (CopyAction or ReplaceAction) that the child calls later.
 * Marking a box as not counted, or counted again, changes the selected tree node's model and also
 * the matching model inside the stored "强电"/"系统图分部" dictionary record, which is then serialized
 * and saved. Grid actions delete the selected rows or pass a fixed mark string to UpdateMark, and
 * selected tree nodes are painted by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        #region 右键菜单执行事件
        private void 复制配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag is expected to hold the tree node the menu was opened on; its
            // Text is passed to the copy form together with the selected system's ID.
            TreeNode tree = (sender as ToolStripMenuItem).Tag as TreeNode;
            // Unsaved state is signalled either by a red save button or by isSave being false; Yes
            // saves through the button's own click handler, No continues without saving, and
            // Cancel stops the copy.
            if (bt_Save.BackColor == Color.Red || !isSave)
            {
                string caption = "提示";
                string msg = "为了保证数据的完整性，是否提交数据?";
                MessageBoxButtons box = MessageBoxButtons.YesNoCancel;
                Dictionary<DialogResult, string> formatting = null;
                switch (NoticeBox.ShowBox(caption, msg, box, formatting))
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        bt_Save.PerformClick();
                        break;
                    default:
                        break;

                }
            }
            // Only one copy form may be open at a time: an owned form named "增删改_Electrical" is
            // brought to focus instead of creating a second one.
            foreach (Form form in this.OwnedForms)
            {
                if (form.Name == "增删改_Electrical")
                {
                    form.Focus();
                    return;
                }
            }
            增删改_Electrical frm = new 增删改_Electrical((com_System.SelectedItem as SystemModel).ID, tree.Text);
            frm.action =CopyAction;
            frm.Owner = this;
            frm.Show();
        }
        /// <summary>
        /// 不计配电箱
        /// </summary>
        private void 不计配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tree_EleBox.SelectedNode!=null && tree_EleBox.SelectedNode.Tag!=null)
            {
                ElectricalBasicModel model = tree_EleBox.SelectedNode.Tag as ElectricalBasicModel;
                if (model!=null)
                {
                    // GetSign merges the 此项不计 flag into the node's own model so the tree is updated at
                    // once; the stored copy is changed separately below.
                    model.sign =StaticHelper.GetSign( model.sign,Sign.此项不计)  ;
                    var dictionary = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                    if (dictionary!=null)
                    {
                        bool flag=false;
                        // The stored value deserializes to system ID → group key → list of box
                        // models. Only the entry for the selected system is searched, and boxes
                        // are matched by ID because the stored objects are separate instances from
                        // the tree's.
                        var dics = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                        foreach (var item in dics)
                        {
                            if (item.Key==(com_System.SelectedItem as SystemModel).ID)
                            {
                                foreach (var models in item.Value)
                                {
                                    foreach (var list in models.Value)
                                    {
                                        if (list.ID==model.ID)
                                        {
                                            list.sign = StaticHelper.GetSign(list.sign,Sign.此项不计)  ;
                                            // flag lets both outer loops stop at the first
                                            // matching ID, so only one stored model per system is
                                            // changed.
                                            flag = true;
                                            break;
                                        }
                                    }
                                    if (flag) break;
                                }
                                if (flag) break;
                            }                         
                        }
                        // The record is serialized and saved even when no ID matched; in that case
                        // the stored content is written back as it was.
                        dictionary.value =  StaticHelper.BinarySerialize(dics);
                        BllInstance.Dictionarybll.Save(dictionary);
                    }
                }                
            }
        }
        /// <summary>
        /// 取消不计配电箱
        /// </summary>
        private void 取消不计配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tree_EleBox.SelectedNode!=null && tree_EleBox.SelectedNode.Tag!=null)
            {
                ElectricalBasicModel model = tree_EleBox.SelectedNode.Tag as ElectricalBasicModel;
                if (model!=null)
                {
                    // This mirrors the handler above but merges the 取消此项不计 flag, using the same
                    // lookup by system ID and box ID to keep the stored record in step with the
                    // tree.
                    model.sign = StaticHelper.GetSign(model.sign, Sign.取消此项不计);
                    var dictionary = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                    if (dictionary!=null)
                    {
                        bool flag=false;
                        var dics = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                        foreach (var item in dics)
                        {
                            if (item.Key == (com_System.SelectedItem as SystemModel).ID)
                            {
                                foreach (var models in item.Value)
                                {
                                    foreach (var list in models.Value)
                                    {
                                        if (list.ID==model.ID)
                                        {
                                            list.sign = StaticHelper.GetSign(list.sign, Sign.取消此项不计);
                                            flag = true;
                                            break;
                                        }
                                    }
                                    if (flag) break;
                                }
                                if (flag) break;
                            }

                        }
                        dictionary.value = StaticHelper.BinarySerialize(dics);
                        BllInstance.Dictionarybll.Save(dictionary);
                    }
                }
            }
        }
        /// <summary>
        /// 折叠所有操作
        /// </summary>
        private void 折叠所有ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tree_EleBox.CollapseAll();
        }
        private void PipeSet_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewCell cell in this.dgv_data.SelectedCells)
            {
                int CellIndex = cell.ColumnIndex;
                if (dgv_data.Columns[CellIndex].HeaderText == "导管规格")
                {
                    if (cell.Value != null && !string.IsNullOrEmpty(cell.Value.ToString().Trim()))
                    {
                        string str = System.Text.RegularExpressions.Regex.Replace(cell.Value.ToString().Trim(), @"\s*(明配|吊顶内敷设|埋地敷设|钢结构配管|暗配)$", "");
                        str = str + " " + ((ToolStripMenuItem)sender).ToString().Trim();
                        cell.Value = str;
                    }
                }
            }
        }
        /// <summary>
        /// 重绘选中的树节点
        /// </summary>
        private void tree_EleBox_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Filling the node bounds with white first erases any highlight painted earlier on
            // this node.
            e.Graphics.FillRectangle(Brushes.White, e.Node.Bounds);  //DrawDefault = false

            //取消TreeView默认的HotTraking效果
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                // The highlight starts one pixel to the left and is one pixel wider; the text
                // rectangle is five pixels wider, giving the text extra room on the right.
                e.Graphics.FillRectangle(Brushes.DodgerBlue, new Rectangle(e.Node.Bounds.Left - 1, e.Node.Bounds.Top, (e.Node.Bounds.Width + 1), e.Node.Bounds.Height)); 
                string nodeText = e.Node.Text;   //e.Node.Bounds  :用户单击鼠标处节点的矩形大小              
                e.Graphics.DrawString(nodeText, this.tree_EleBox.Font, Brushes.White, new Rectangle(e.Node.Bounds.Left - 1, e.Node.Bounds.Top, (e.Node.Bounds.Width + 5), (e.Node.Bounds.Height - 1)));   //绘制节点文字
            }
            else
            {
                e.DrawDefault = true;
            }
        }
        /// <summary>
        /// 删行操作
        /// </summary>
        private void 删除行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dgv_data == null|| dgv_data.SelectedCells.Count==0)  return;
            //获取需要删除的的行标
            List<int> rowIndexList = new List<int>();
            // Several selected cells in the same row add that row's index only once, so each row
            // is removed a single time.
            foreach (DataGridViewCell item in this.dgv_data.SelectedCells)
            {
                int CellIndex = item.RowIndex;
                if (!rowIndexList.Contains(CellIndex)) rowIndexList.Add(item.RowIndex);
            }
            //根据行号降序排列
            var list = rowIndexList.OrderByDescending(predicate => predicate);
            //从行号最大的开始删除
            foreach (var rowIndex in list)
            {
                // Rows are removed from the highest index down so that the lower indices stay
                // valid. For example, with rows 2 and 5 selected, removing row 2 first would shift
                // the old row 5 to index 4, and row 5 would then no longer refer to it.
                this.dgv_data.Rows.RemoveAt(rowIndex);
            }
        }
        /// <summary>
        /// 只计配管
        /// </summary>
        private void 只计配管ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            {
                // Each tagging item passes its own fixed mark text to UpdateMark.
                const string strSign = "只计配管";
                this.UpdateMark(strSign);
            }
        }
        /// <summary>
        /// 全开槽
        /// </summary>
        private void 全开槽ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            {
                const string strSign = "全开槽";
                this.UpdateMark(strSign);
            }
        }
        /// <summary>
        /// 半开槽
        /// </summary>
        private void 半开槽ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            {
                const string strSign = "半开槽";
                this.UpdateMark(strSign);
            }
        }
        /// <summary>
        /// 取消此项不计算
        /// </summary>
        private void 取消此项不计ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike 取消不计配电箱, which works on the selected tree node, this item passes its mark
            // text to UpdateMark in the same way as the pipe and slotting items.
            const string strSign = "取消此项不计";
            this.UpdateMark(strSign);
        }
        /// <summary>
        /// 替换计算式
        /// </summary>
        private void 替换计算式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The single-instance check runs before the save prompt, so an already open
            // Frm_Replace gets focus without asking to save.
            foreach (Form form in this.OwnedForms)
            {
                if (form.Name == "Frm_Replace")
                {
                    form.Focus();
                    return;
                }
            }
            // Only a red save button triggers the prompt here; isSave is not consulted.
            if (bt_Save.BackColor == Color.Red)
            {
                switch (NoticeBox.ShowBox("关闭提醒", "您有数据没有保存，是否保存后关闭?", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        bt_Save.PerformClick();
                        break;
                    default:
                        break;
                }
            }
            if (!(this.dgv_data.DataSource is DataTable dt)) return;

            //复制dt结构
            DataTable newDt = dt.Copy();
            // Copying the table and then clearing its rows gives an empty table with the same
            // columns, which the selected rows can be added to by value.
            newDt.Rows.Clear();

            #region 获取行不重复的选中的行号
            List<int> rowIndexList = new List<int>();
            // Row indices are collected once per row, in the order the cells appear in
            // SelectedCells, so the rows of newDt follow that order rather than grid order.
            if (dgv_data.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell item in this.dgv_data.SelectedCells)
                {
                    if (rowIndexList.Contains(item.RowIndex)) continue;
                    rowIndexList.Add(item.RowIndex);
                }
            }
            #endregion

            #region 绑定行
            foreach (int id in rowIndexList)
            {
                newDt.Rows.Add(dt.Rows[id].ItemArray);
            }
            #endregion
            // The three extra columns are added after the rows are copied, so they start empty in
            // every row and are filled in the loop below.
            newDt.Columns.Add("ProjectID");//包含modelID
            //存放model的序号
            newDt.Columns.Add("OrderID");
            //存放model
            newDt.Columns.Add("obj", typeof(object[]));     

            #region 将行的数据存在对于的列中
            foreach (DataRow item in newDt.Rows)
            {
                // Every row's model column must hold an ElectricalModel; any other value,
                // including DBNull, shows a message and stops without opening the form.
                var model = item["model"];
                if (model == null)
                {
                    NoticeBox.ShowBox("该行没有数据！");
                    return;
                }
                if (!(model is ElectricalModel emodel))
                {
                    NoticeBox.ShowBox("该行没有数据！");
                    return;
                }
                // ProjectID is the selected tree node's box ID and is the same for every row;
                // OrderID and the type/model pair are taken from each row's own model.
                item["ProjectID"]= (tree_EleBox.SelectedNode.Tag as ElectricalBasicModel).ID;
                item["OrderID"] = emodel.OrderID;
                item["obj"] = new object[] { typeof(ElectricalModel), emodel };
            }
            #endregion
            // Frm_Replace receives a view of the copied table, so the grid's bound table is not
            // changed here; the form calls ReplaceAction later.
            Frm_Replace frm = new Frm_Replace(newDt.DefaultView);
            frm.Owner = this;
            frm.action = ReplaceAction;
            frm.Show();
        }
        /// <summary>
        /// 替换为上翻
        /// </summary>
        private void 替换为上翻ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ChangeModel takes true for 上翻 and false for 下翻.
            ChangeModel(true);
        }
        /// <summary>
        /// 替换为下翻
        /// </summary>
        private void 替换为下翻ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeModel(false);
        }
        #endregion

        #region 其他方法
        /// <summary>
        /// 取得最后的标注和公式的字典集合
        /// </summary>
        /// <param name="strs">数据库数据</param>
        /// <returns></returns>
        private Dictionary<string, string> GetKeyAndValue(string strs)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // BL records whether the [YL] marker is present before "[YL]+" is stripped, so the
            // marker can be put back in front of the 标注 value.
            bool BL = strs.Contains("[YL]");
            strs = strs.Replace("[YL]+", string.Empty);
            string[] strArrays = strs.Split(new char[] { '+' });
            string lastKey = null;
            for (int i = 0; i < strArrays.Length; i++)
            {
                string result = strArrays[i];
                // Only the last bracket pair in a segment counts, and any text before it is
                // dropped. For example, "[标注]A+[公式]B+C" gives 标注=A and 公式=B, and the bracketless
                // "C" is added to the last entry, giving 公式=B+C.
                int first = result.LastIndexOf('[');
                int end = result.LastIndexOf(']');
                if (first != -1 && end != -1)
                {
                    string key = result.Substring(first + 1, end - first - 1);
                    lastKey = key;
                    string value = result.Substring(end + 1, result.Length - end - 1);
                    if (!dic.ContainsKey(key)) dic.Add(key, String.Empty);
                    // A repeated key has its values joined with "+"; trimming '+' removes the
                    // leading separator left by the empty first value, so "" plus "A" becomes "A",
                    // not "+A".
                    dic[key] = (dic[key].Trim(new char[] { '+' }) + "+" + value.Trim(new char[] { '+' })).Trim(new char[] { '+' });
                    if (key == "标注")
                    {
                        // The [YL] prefix is added once, in front of the 标注 value.
                        if (BL && !dic[key].StartsWith("[YL]+")) dic[key] = "[YL]+" + dic[key];
                    }
                }
                else
                {
                    // A segment without brackets is appended to the entry of the most recent
                    // bracketed segment. Segments before the first bracketed one have no entry
                    // to go to and are left out.
                    if (lastKey == null) continue;
                    string value = dic[lastKey];
                    value = value + "+" + result;
                    dic[lastKey] = value;
                }
            }
            return dic;
        }
        #endregion
    }
}
