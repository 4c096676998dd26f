/*
 * Adds the context-menu handlers and helpers that connect the electrical calculation window's
 * result grid, data grid and distribution-box tree to the drawing. Rows in the result grid keep
 * drawing entities in a hidden object column, and their handles are passed to
 * DBFunction.func_Location so the drawing selects those entities; text search fills that same
 * grid. ToLocationByViewModel uses SelectedModel to choose the system combo entry, selects the
 * matching box node and sends it Enter, and only then scans dgv_data for the matching row, so the
 * tree step has to come before the row search. Renaming and copying a box write through the
 * BllInstance business objects and the stored system-part dictionary. SetEndEnt passes the
 * selected row's formula to a drawing command whose result comes back through SetValue.
 */
using AutoCAD;
using CADLocation;
using EnumCollection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form, IMessageFilter
    {
        /// <summary>
        /// Several selected cells can sit in one row, so row indices are collected without
        /// duplicates; selecting cells in rows 4, 4 and 7 gives [4, 7] and reads two handles.
        /// </summary>
        private void 选中项定位到CADToolStripMenuItem_Click(object sender, EventArgs e)//把表格中得选中单元格的图元定位到CAD
        {
            if (dgv_Result.SelectedCells.Count != 0)
            {
                List<int> index = new List<int>();
                foreach (DataGridViewCell item in dgv_Result.SelectedCells)
                {
                    if (!index.Contains(item.RowIndex))//统计所有选中单元格对应的行的索引(以便根据索引读取相应的句柄)
                        index.Add(item.RowIndex);
                }
                List<string> handles = new List<string>();
                foreach (int i in index)//根据行的索引读取对应行的图元的句柄
                {
                    // Column 2 holds the drawing entity stored by the search below; isnull2 is
                    // true when that value is an AcadEntity, so only entity rows add a handle and
                    // get their first cell coloured.
                    bool isnull1 = dgv_Result.Rows[i].Cells[2].Value == null;
                    bool isnull2 = dgv_Result.Rows[i].Cells[2].Value is AutoCAD.AcadEntity;
                    if (!isnull1 && isnull2)
                    {
                        handles.Add(((AutoCAD.AcadEntity)dgv_Result.Rows[i].Cells[2].Value).Handle);
                        dgv_Result.Rows[i].Cells[0].Style.BackColor = Color.FromArgb(255, 55, 149, 90);//给选中的单元格赋值填充颜色
                    }
                }
                // func_Location runs only when at least one handle was read, so a selection
                // without entities leaves the drawing selection as it was.
                if (handles.Count != 0)
                    DBFunction.func_Location(handles);//根据句柄批量选中CAD中的图元
            }
        }

        private void 全图查询ToolStripMenuItem_Click(object sender, EventArgs e)//根据txt_Search中的文本在CAD中寻找
        {
            string text = tx_Search.Text.Trim();
            // Matches are requested in like mode; only AcadText and AcadMText results become rows,
            // and any other entity type is skipped by continue and left out of findcount.
            List<AcadEntity> _result = DBFunction.func_FindText(text, DBMatchMode.ModeLike);
            DataTable temp_table = new DataTable();
            temp_table.Columns.Add("查找结果");
            temp_table.Columns.Add("位置");
            // This object column holds the entity itself and is hidden after binding; the locate
            // handler above reads it back as column 2.
            temp_table.Columns.Add("DBResult", typeof(object));
            int findcount = 0;
            if (_result != null && _result.Count > 0)
            {
                List<string> handles = new List<string>();
                for (int i = 0; i < _result.Count; i++)
                {
                    DataRow row = temp_table.NewRow();
                    if (_result[i] is AcadText)
                    {
                        double[] point = (_result[i] as AcadText).InsertionPoint as double[];
                        row[0] = (_result[i] as AcadText).TextString;
                        // The position is shown as X,Y with two decimals, so an insertion point
                        // (1234.5678, 20, 0) becomes "1234.57,20.00"; Z is dropped.
                        row[1] = string.Format("{0},{1}", point[0].ToString("0.00"), point[1].ToString("0.00"));
                        handles.Add((_result[i] as AcadText).Handle);
                    }
                    else
                    {
                        if (_result[i] is AcadMText)
                        {
                            double[] point = (_result[i] as AcadMText).InsertionPoint as double[];
                            row[0] = (_result[i] as AcadMText).TextString;
                            row[1] = string.Format("{0},{1}", point[0].ToString("0.00"), point[1].ToString("0.00"));
                            handles.Add((_result[i] as AcadMText).Handle);
                        }
                        else
                            continue;
                    }
                    findcount++;
                    temp_table.Rows.Add(row);
                    // The row is already in the table when its entity is assigned, so the value
                    // lands in the displayed row.
                    row[2] = _result[i];
                }

                if (handles.Count > 0) DBFunction.func_Location(handles);
                if ((findcount != 0))
                {
                    // The header carries the match count, e.g. three texts give "查找结果(3)"; it is
                    // renamed on every search because a new table is built each time.
                    temp_table.Columns[0].ColumnName = string.Format("查找结果({0})", findcount);
                }
                else
                {
                    // Results that contain no text entities end the same way as an empty result:
                    // one placeholder row instead of an empty grid.
                    DataRow row = temp_table.NewRow();
                    row[0] = "查询结果为空";
                    temp_table.Rows.Add(row);
                }
            }
            else
            {
                DataRow row = temp_table.NewRow();
                row[0] = "查询结果为空";
                temp_table.Rows.Add(row);
            }
            dgv_Result.DataSource = temp_table;
            if (dgv_Result.Columns.Contains("DBResult"))
                dgv_Result.Columns["DBResult"].Visible = false;
            // Brings this form back to the foreground after the drawing has been used to show the
            // matches.
            SetForegroundWindow(this.Handle);
        }



        public void ToLocationByViewModel()//楼层编号改变后对应的数据表格定位到对应的数据所在位置
        {
            {
                // With no selected model, focus moves to the first row's second cell; that needs a
                // bound source with at least one row.
                bool isnull = SelectedModel == null;
                if (isnull)
                {
                    this.dgv_data.Focus();
                    this.dgv_data.ClearSelection();
                    isnull = dgv_data.DataSource != null;
                    if (isnull)
                    {
                        dgv_data.CurrentCell = dgv_data.Rows[0].Cells[1];
                        dgv_data.CurrentCell.Selected = true;
                    }
                }
                else
                {
                    // The grid is unbound first, so whatever rows the row search below finds come
                    // from the box loaded through the tree step.
                    dgv_data.DataSource = null;
                    List<ProjectModel> projects = BllInstance.Projectbll.GetSet();
                    isnull = projects != null;
                    if (isnull)
                    {
                        // The project whose ID equals SelectedModel.TextureID decides which system
                        // and which box are shown.
                        ProjectModel project_itembase = projects.FirstOrDefault(predicate => predicate.ID == SelectedModel.TextureID);
                        isnull = project_itembase != null;
                        if (isnull)
                        {
                            // Combo items are SystemModel objects compared by name with the
                            // trimmed SystemName; the index is assigned only when it differs from
                            // the current one.
                            for (int i = 0; i < com_System.Items.Count; i++)
                            {
                                if (project_itembase.SystemName.Trim() == (com_System.Items[i] as SystemModel).name)
                                {
                                    if (com_System.SelectedIndex != i)
                                        com_System.SelectedIndex = i;
                                    break;
                                }
                            }

                            // The tree has two levels: top nodes group boxes, and child tags are
                            // ElectricalBasicModel objects whose ID matches the project ID. The
                            // break leaves only the inner loop, so the other groups are still
                            // scanned.
                            foreach (TreeNode item in tree_EleBox.Nodes)
                            {
                                foreach (TreeNode boxNode in item.Nodes)//寻找配电箱
                                {
                                    isnull = (boxNode.Tag as ElectricalBasicModel).ID == project_itembase.ID;
                                    if (isnull)
                                    {
                                        thisnode = boxNode;
                                        selectedpowerdistributionboxnode = boxNode;
                                        tree_EleBox.SelectedNode = thisnode;
                                        // Simulating Enter sends the node through the tree's own
                                        // key handler, the same path as a user pressing Enter on
                                        // it.
                                        tree_EleBox_KeyDown(tree_EleBox, new KeyEventArgs(Keys.Enter));
                                        break;
                                    }
                                }
                            }

                            // Rows are matched by OrderID through the model object kept in the
                            // "model" column; rows with an empty or different value are skipped.
                            foreach (DataGridViewRow item in dgv_data.Rows)//寻找显示数据
                            {
                                object value = item.Cells["model"].Value;
                                isnull = value == null;
                                if (isnull)
                                {
                                    continue;
                                }
                                ElectricalModel gg = value as ElectricalModel;
                                isnull = gg == null;
                                if (isnull)
                                    continue;
                                isnull = gg.OrderID != SelectedModel.OrderID;
                                if (isnull)
                                    continue;
                                dgv_data.ClearSelection();

                                // Rows under index 10 scroll to the top and later rows leave five
                                // rows above them, e.g. index 23 gives first displayed row 18 and
                                // index 7 gives 0.
                                dgv_data.FirstDisplayedScrollingRowIndex = item.Index;//定位到行
                                if (item.Index < 10)
                                    dgv_data.FirstDisplayedScrollingRowIndex = 0;
                                else
                                    dgv_data.FirstDisplayedScrollingRowIndex = item.Index - 5;
                                if (item.Index != -1)
                                {
                                    dgv_data.Rows[item.Index].Selected = true;
                                }
                                break;//找到后跳出循环
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts count empty rows at the row of the first selected cell, pushing that row down;
        /// an empty grid is left alone, and otherwise a selected cell is needed.
        /// </summary>
        private void InsertRows(int count)//向数据表格中插入空行
        {
            int rowcount = dgv_data.Rows.Count;
            int selectedcount = 0;
            if (rowcount != selectedcount)
            {
                DataGridViewCell item;
                item = dgv_data.SelectedCells[0];
                int index = item.RowIndex;
                dgv_data.Rows.Insert(index, count);
            }
        }

        /// <summary>
        /// Renames a box in four places: the project record, the stored 强电/系统图分部 dictionary, the
        /// node's model and the node text. The old item.name is used to find the dictionary entry,
        /// so the model is renamed only after that search.
        /// </summary>
        private void RefreshEleboxName(string newName, TreeNode node)
        {
            ElectricalBasicModel item = node.Tag as ElectricalBasicModel;
            if (item != null)
            {
                TreeNode systemnode = null;
                if (node.Tag.ToString() == "系统图分部")
                    systemnode = node;
                else
                    systemnode = node.Parent;

                BllInstance.Projectbll.Update(item.ID, newName);

                DictionaryModel datamodel = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                if (datamodel != null)
                {
                    bool isok = false;
                    // The stored value is read into a nested dictionary by StaticHelper.BinaryDeserialize:
                    // system ID, then system-part name (the part node's text), then the list of
                    // boxes in that part.
                    Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> resultdic = StaticHelper.BinaryDeserialize(datamodel.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;

                    // Only the currently selected system and the part named by systemnode are
                    // searched, and the first box with the old name is renamed; isok ends all
                    // three loops.
                    foreach (var varframe in resultdic)
                    {
                        if (varframe.Key == (com_System.SelectedItem as SystemModel).ID)
                        {
                            foreach (var varsystem in varframe.Value)
                            {
                                if (varsystem.Key == systemnode.Text)
                                {
                                    foreach (var children in varsystem.Value)
                                    {
                                        if (item.name == children.name)
                                        {
                                            children.name = newName;
                                            isok = true;
                                            break;
                                        }
                                    }
                                }

                                if (isok)
                                    break;
                            }
                        }

                        if (isok)
                            break;
                    }

                    // The dictionary is written back with StaticHelper.BinarySerialize and saved even when no
                    // entry matched, in which case the stored content is unchanged.
                    datamodel.value = StaticHelper.BinarySerialize(resultdic);
                    BllInstance.Dictionarybll.Save(datamodel);
                }

                if (item != null)
                    item.name = newName;
                node.Text = newName;
            }
        }

        /// <summary>
        /// 复制节点对应的配电箱及其数据
        /// </summary>
        private ElectricalBasicModel CopyEle(TreeNode node)
        {
            // Returns null for a node without a tag; otherwise the box is cloned through
            // StaticHelper.CloneModel and given a new GUID ID and the project's name.
            if (node.Tag == null)
                return null;
            ElectricalBasicModel source = node.Tag as ElectricalBasicModel;
            List<ProjectModel> projects = BllInstance.Projectbll.GetSet();
            ProjectModel project = projects.FirstOrDefault(predicate => predicate.ID == source.ID);
            List<ElectricalModel> models = BllInstance.Electricalbll.GetList(project.ID);
            ElectricalBasicModel copy = StaticHelper.CloneModel(source);
            copy.ID = Guid.NewGuid().ToString();
            copy.name = project.name;
            // The project record and every electrical row read for the box are repointed to the
            // copy's ID and saved, so after this they belong to the copy.
            project.ID = copy.ID;
            BllInstance.Electricalbasicbll.Save(copy);
            BllInstance.Projectbll.Save(project);
            foreach (ElectricalModel model in models)
            {
                model.ID = copy.ID;
                BllInstance.Electricalbll.Save(model);
            }
            return copy;
        }

        /// <summary>
        /// 获取选中节点的配电箱的选线数据，并设置到数据表相应的单元格
        /// </summary>
        private void SetEndEnt(bool isPoint)
        {
            // Three preconditions are checked in order, each with its own notice: a box is
            // selected, that box has a start point, and at least one data cell is selected.
            if (thisnode == null)
            {
                NoticeBox.ShowBox("电气计算窗口", "当前没有选择配电箱!");
                return;
            }
            SearchObject start = GetThisNodeStartPoint();
            if (start == null)
            {
                NoticeBox.ShowBox("请先设置起点！");
                return;
            }
            int count = dgv_data.SelectedCells.Count;
            int red = 0;
            if (count == red)
            {
                NoticeBox.ShowBox("电气计算窗口", "请选择要设置终点或选线的数据！");
                return;
            }
            else
            {
                // The measuring layer attribute goes in as the line attribute; the start point,
                // drawing precision and the formula text of the first selected cell's row travel
                // in the Other fields.
                DfAttr lineAttr = new DfAttr("CCZA量取长度专用图层", CADLocation.DefineAttribute.colorattr.lineColor.GetRGB(), CADLocation.DefineAttribute.dfattr.Scale);
                DfAttr pipeAttr = null;
                DfAttr otherAttr = null;
                string downPipeType = null;
                string pipeType = null;
                DescribeData des = new DescribeData(lineAttr, pipeAttr, otherAttr, downPipeType, pipeType, null, null);
                {
                    des.Obj_Other = start;
                    des.Dou_Other = CADLocation.DefineAttribute.dfattr.Precision;
                    int getnum = dgv_data.SelectedCells[0].RowIndex;
                    {
                        if (dgv_data.Rows[getnum].Cells["计算式"].Value != null)
                            des.Str_Other = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString();
                    }
                    // isPoint chooses between picking an end point and picking a line; SetValue is
                    // handed over as the callback for the command's result.
                    string command = isPoint ? "GetEndPoint" : "GetEndLine";
                    bool jsoncmdresult = DBFunction.func_SendCommand(SetValue, command, this, true, true, true, des);
                }
            }
        }
        /// <summary>
        /// 按照设定的列宽显示数据表格
        /// </summary>
        private void RefreshColumnSize()//按照设定的列宽显示数据表格
        {
            // Every column is made unsortable, so the row order stays as loaded; only the listed
            // columns get fixed widths, and "model" and any others keep theirs.
            for (int i = 0; i < dgv_data.Columns.Count; i++)
            {
                dgv_data.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;//设置表头不可排序
                DataGridViewColumn item = dgv_data.Columns[i];
                switch (item.Name)
                {
                    case "回路":
                        dgv_data.Columns[i].Width = 50;
                        break;
                    case "名称":
                        dgv_data.Columns[i].Width = 130;
                        break;
                    case "导管规格":
                    case "末端负荷":
                        dgv_data.Columns[i].Width = 75;
                        break;
                    case "计算式":
                        dgv_data.Columns[i].Width = 282;
                        break;
                    case "model":
                        break;
                }
            }
            dgv_data.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        #region 导管规格输入框对括号匹配进行检查

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Shift with Left or Right changes the text selection from the keyboard, so the
            // highlight is refreshed the same way as after a mouse selection.
            if (e.Shift && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))//用shift+方向键进行文本选取
            {
                TextBox _t = sender as TextBox;
                HighLight(_t);
            }
        }

        private void textBox_MouseCaptureChanged(object sender, EventArgs e)
        {
            // Fires when mouse capture ends, e.g. after a drag selection, and refreshes the
            // highlight for that box.
            TextBox _t = sender as TextBox;
            HighLight(_t);
        }

        /// <summary>
        /// getBrackets fills both index lists; if either has an entry, one character is selected
        /// and the label shows the bracket warning. If both have entries, the zindex selection is
        /// set last and is the one left on screen.
        /// </summary>
        private void CheckBracket(TextBox tx, ToolStripLabel lb)
        {
            string str = tx.Text;
            List<int> yindex = new List<int>();//用于存储左括号下标
            List<int> zindex = new List<int>();//用于存储右括号下标
            getBrackets(str, yindex, zindex);//扫描左右括号下标到yindex 、zindex中
            bool ishighlight = false;
            if (yindex.Count > 0)
            {
                tx.SelectionStart = yindex[0];
                tx.SelectionLength = 1;
                ishighlight = true;
            }

            if (zindex.Count > 0)
            {
                tx.SelectionStart = zindex[0];
                tx.SelectionLength = 1;
                ishighlight = true;
            }

            if (ishighlight)
                lb.Text = "计算式括号对应异常,请检查！";
        }
        #endregion
    }
}
