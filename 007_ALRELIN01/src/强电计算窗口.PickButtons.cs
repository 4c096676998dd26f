/*
 * Handlers for the form's tree, grids and pick buttons. Renaming a section node re-keys its box
 * list inside one stored dictionary record, filed under the selected system's ID. The pick buttons
 * set a command key and hand a callback to DBFunction.func_SendCommand, which returns the picked
 * result to that callback. Template assignment writes a calculation into selected rows of
 * dgv_data's DataTable and updates each row's model. Shared state is thisnode, whose Tag holds the
 * current ElectricalBasicModel, together with the grid's DataTable and the com_System selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using AutoCAD;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Data;
using System.Data.SQLite;
namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        #region//图块切换
        /// <summary>
        /// Nodes whose Tag string marks them as sections are renamed here and persisted; any other
        /// node is passed to RefreshEleboxName unless the edit ended without a change (a null label).
        /// </summary>
        private void tree_EleBox_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Tag.ToString()=="系统图分部")
            {
                // A null label means the edit ended without a change; a blank label or one equal
                // to the old text after trimming cancels the edit.
                if (e.Label != null && !string.IsNullOrEmpty(e.Label.Trim())&& e.Label.Trim() != e.Node.Text.Trim())
                {
                    // Only root nodes are compared, exactly and without trimming, so section names
                    // must be unique among the roots.
                    foreach (TreeNode item in tree_EleBox.Nodes)
                    {
                        if (item != e.Node && item.Text == e.Label)
                        {
                            NoticeBox.ShowBox(string.Format("已存在相同的系统图分部！"));
                            e.CancelEdit = true;
                            return;
                        }
                    }

                    // The record holds, for each system ID, a map from section name to that
                    // section's box list.
                    string id = (com_System.SelectedItem as SystemModel).ID;
                    DictionaryModel model = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                    if (model == null)
                    {
                        model = new DictionaryModel();
                        model.type = "强电";
                        model.key = "系统图分部";
                        model.remark = "配电箱树的分部结构。";
                    }
                    // If BinaryDeserialize does not yield this nested dictionary, an empty one is used instead.
                    Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> dic = StaticHelper.BinaryDeserialize(model.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                    if (dic == null) dic = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();
                    if (!dic.ContainsKey(id)) dic.Add(id, new Dictionary<string, List<ElectricalBasicModel>>());
                    // The box list under the old name is added under the new label before the old
                    // key is removed. For example, renaming section A to B leaves dic[id]["B"]
                    // holding A's list and drops "A".
                    dic[id].Add(e.Label, dic[id][e.Node.Text]);
                    dic[id].Remove(e.Node.Text);
                    model.value = StaticHelper.BinarySerialize(dic);
                    // The record is saved at once, so the rename persists without any other save
                    // step.
                    BllInstance.Dictionarybll.Save(model);
                }
                else
                {
                    e.CancelEdit = true;
                }
            }
            else if (e.Label != null)
            {
                RefreshEleboxName(e.Label, e.Node);
            }
        }
        #endregion
        #region//其他方便功能
        private void tree_EleBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                // Enter (char 13) is marked handled, so the tree does not process it further.
                e.Handled = true;
            }
        }
        private ToolTip tx_SearchToolTip;
        private void tx_Search_MouseHover(object sender, EventArgs e)
        {
            if (tx_Search.Text.Trim().Length > 0)
            {
                int charcount = tx_Search.Text.Length;
                int displen = 5;//一个字符暂时定义为5个像素
                // Integer division estimates the pixels per character. For example, a width of 100
                // with 25 characters gives 4, which is below 5, so the full text is shown as a
                // tooltip. charcount is never zero here, because the trimmed text is not empty.
                if (tx_Search.Width / charcount < displen)
                {
                    if (tx_SearchToolTip == null) tx_SearchToolTip = new ToolTip();
                    ToolTip toolTip = tx_SearchToolTip;
                    toolTip.AutoPopDelay = 5000;
                    toolTip.InitialDelay = 1000;
                    toolTip.ReshowDelay = 500;
                    toolTip.ShowAlways = true;
                    toolTip.SetToolTip(tx_Search, tx_Search.Text);
                }
            }
        }
        #endregion
        private void button1_Click(object sender, EventArgs e)
        {
            string function = "HandleData";
            bool Isleave = false;
            DBFunction.func_SendCommand(function, Isleave, true);
        }
        private void btn_PickSame_Click(object sender, EventArgs e)
        {   
        }
        #region//设置起点
        private void btn_SetStartEnt_Click(object sender, EventArgs e)
        {
            // The command key is set before thisnode is checked, so it changes even when no node
            // is selected.
            SetCADCommandkey(enum_CADCommandKey.CLICKSTARTPOINT);
            if (thisnode != null)
            {
                ElectricalBasicModel model = thisnode.Tag as ElectricalBasicModel;
                if (model == null)
                {
                    return;
                }
                // If the stored start point's first handle still resolves to an entity in the
                // active document, the user must confirm overwriting it. Any answer but Yes stops
                // here. If the lookup throws, picking goes ahead.
                object o = StaticHelper.BinaryDeserialize(model.startpoint);
                if (o != null)
                {
                    CADLocation.SearchObject obj = o as CADLocation.SearchObject;
                    if (obj != null)
                    {
                        if (obj.handles != null && obj.handles.Count > 0)
                        {
                            try
                            {
                                AcadEntity m_obj = DBFunction.app.ActiveDocument.HandleToObject(obj.handles[0]) as AcadEntity;
                                if (m_obj != null)
                                {
                                    if (NoticeBox.ShowBox("提示", "该数据已经设置起点，\n是否重新设置？", MessageBoxButtons.YesNo, null) != System.Windows.Forms.DialogResult.Yes) return;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                System.Collections.IDictionary si = ex.Data;
                                si.Remove(si.Count - 1);
                            }
                        }
                    }
                }
                // GetStartPoint receives the picked result as the callback.
                DBFunction.func_SendCommand(GetStartPoint, "GetStartPoint", this, true, true, true);
            }
        }
        #endregion
        private void btn_SetEndEnt_Click(object sender, EventArgs e)
        {
            // SetEndEnt(true) is used for the end entity, and the line-entity button below passes
            // false.
            SetEndEnt(true);
        }

        private void btn_GetLineEnt_Click(object sender, EventArgs e)
        {
            SetEndEnt(false);
        }
        private void dgv_Result_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            SolidBrush drawBrush = new SolidBrush(grid.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                // 根据序号的位数设置序号的位置
                int digits = (e.RowIndex + 1).ToString().Length;
                e.Graphics.DrawString(Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? grid.Font), drawBrush, e.RowBounds.Location.X + 10 - (digits - 1) * 3, e.RowBounds.Location.Y + 5);
            }
            finally
            {
                // The brush is disposed even if drawing throws.
                drawBrush.Dispose();
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox1.SelectedItem == null || string.IsNullOrEmpty(comboBox1.SelectedItem.ToString()))
                return;
            string calcu = "";
            string type = "";
            bool find = false;
            // The mode whose code equals the combo's selected index is used, so the combo order
            // must match the mode codes. The first match ends both loops.
            foreach (ElectricType elec in electmodes)
            {
                foreach (ElectricMode mode in elec.modes)
                {
                    if (mode.code == comboBox1.SelectedIndex)
                    {
                        calcu = ReplaceLayerHeightAndPreValue(mode.Model);
                        type = mode.type;
                        find = true;
                        break;
                    }
                }
                if (find)
                    break;
            }

            List<int> selectrows = new List<int>();
            // Only selected cells in column 4 count, and each row is taken once. Selections in
            // other columns change nothing.
            foreach (DataGridViewCell cell in dgv_data.SelectedCells)
            {
                if (cell.ColumnIndex != 4) continue;
                if (selectrows.Contains(cell.RowIndex)) continue;
                selectrows.Add(cell.RowIndex);
            }
            DataTable dt = dgv_data.DataSource as DataTable; 
            foreach (int s in selectrows)
            {
                dt.Rows[s]["计算式"] = calcu;
                // The red background marks the calculation cells this assignment changed.
                dgv_data.Rows[s].Cells["计算式"].Style.BackColor = Color.Red;
                ElectricalModel em = dt.Rows[s]["model"] as ElectricalModel;
                // A row without a model gets a new ElectricalModel with a fresh GUID, linked
                // through TextureID to the current node's model ID.
                if (em == null)
                {
                    em = new ElectricalModel();
                    em.ID = Guid.NewGuid().ToString();
                    em.TextureID = (thisnode.Tag as ElectricalBasicModel).ID;
                    dt.Rows[s]["model"] = em;
                }
                em.type = type;
                em.ExtCalc = calcu;
                // The location is replaced by the selected index, a null and an empty result
                // dictionary, which discards any earlier location data.
                em.location = StaticHelper.BinarySerialize(new object[] { comboBox1.SelectedIndex, null, new Dictionary<string, List<CADLocation.DBResult>>() });
            }
        }

        private void btn_AddRow_Click(object sender, EventArgs e)
        {
            this.InsertRows(1);
        }

        private void btn_GetEleName_Click(object sender, EventArgs e)
        {
            // Picking a box name needs at least one section root in the tree.
            if (tree_EleBox.Nodes.Count == 0)
            {
                DialogResult dr = NoticeBox.ShowBox("请先添加系统图分部！");
                return;
            }
            Action<object> action = new Action<object>(this.GetEleBoxName);
            // This passes the text color RGB, true and 256 to GetText. The loop-name pick below
            // differs only in passing 1.
            DBFunction.func_SendCommand(action, "GetText", this, true, true, true, new object[] { CADLocation.DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
        }
        //得到回路名称
        private void btn_GetLoopName_Click(object sender, EventArgs e)
        {
            // The command key is set before the selection is validated.
            SetCADCommandkey(enum_CADCommandKey.READ_CIRCUIT);
            if (dgv_data.SelectedCells.Count == 0)
            {
                string message = "请选择有效数据！";
                DialogResult dr = NoticeBox.ShowBox(message);
                return;
            }
            // Only the first selected cell decides the row and the column, and that column must be
            // 0, 1 or 3.
            int row1 = dgv_data.SelectedCells[0].RowIndex;
            int col = dgv_data.SelectedCells[0].ColumnIndex;
            if (!(col == 1 || col == 3 || col == 0))
            {
                NoticeBox.ShowBox("只能在回路、名称和末端负荷列上读取回路!");
                return;
            }
            Action<object> action = new Action<object>(this.GetLoopName);
            DBFunction.func_SendCommand(action, "GetText", this, true, true, true, new object[] { CADLocation.DefineAttribute.colorattr.textColor.GetRGB(), true, 1 });
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // An already open form with this Name is focused instead of opening a second one.
            foreach (Form item in Application.OpenForms)
            {
                if (item.Name == "回路识别设置")
                {
                    item.Focus();
                    return;
                }
            }
            回路识别设置 sz = new 回路识别设置();
            // TopMost keeps the settings form above the other windows.
            sz.TopMost = true;
            sz.Show();
        }
    }
}
