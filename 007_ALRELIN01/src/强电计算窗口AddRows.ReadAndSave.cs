/*
 * Handles the grid and tree actions of the heavy-current calculation window: applying a formula to
 * rows, reading box and circuit text from the drawing, and saving. Box reads append a new box to
 * the nested dictionary stored under 强电 and "系统图分部" and add a matching tree node. Circuit reads
 * fill grid rows, whose "model" column carries an ElectricalModel per row. Save collects the
 * current box's rows into tables, writes every entry of tables along with project settings, syncs
 * the stored dictionary with the tree, renumbers orders, then clears tables. The handlers share
 * thisnode, tables, dgv_data and com_System, so a box node must be selected before reading
 * circuits or saving rows.
 */
using CADLocation;
using EnumCollection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Transfer;
using MouseKeyboardActivityMonitor;
namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form, IMessageFilter
    {
        /// <summary>
        /// 计算式下拉列表变化事件
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty or missing selection leaves the rows untouched.
            if (comboBox1.SelectedItem == null || string.IsNullOrEmpty(comboBox1.SelectedItem.ToString())) return;
            string formu = "";
            string type = "";
            bool isfind = false;
            foreach (ElectricType d in electmodes)
            {
                foreach (ElectricMode d1 in d.modes)
                {
                    // Modes are matched by code against the combo's index, so codes must follow
                    // the order of items in the combo; with no match, formu and type stay empty
                    // and the rows get blank values.
                    if (d1.code == comboBox1.SelectedIndex)
                    {
                        formu = ReplaceLayerHeightAndPreValue(d1.Model);
                        type = d1.type;
                        isfind = true;
                        break;
                    }
                }
                if (isfind) break;
            }
            var lst = new List<int>();
            //收集选中行
            foreach (DataGridViewCell cll in dgv_data.SelectedCells)
            {
                // Only cells in the formula column count, and each row is taken once even if
                // several of its cells are selected.
                if (cll.ColumnIndex != 4) continue;
                if (lst.Contains(cll.RowIndex)) continue;
                lst.Add(cll.RowIndex);
            }
            var dt = dgv_data.DataSource as System.Data.DataTable;
            //批量设置当前行列计算公式
            foreach (var item in lst)
            {
                // The grid row index is used directly as the table row index.
                dt.Rows[item]["计算式"] = formu;
                // Red marks the formula cell as changed.
                dgv_data.Rows[item].Cells["计算式"].Style.BackColor = Color.Red;
                // A row without a model gets a new one, so the formula is never lost on save.
                var eml = dt.Rows[item]["model"] as ElectricalModel;
                if (eml == null)
                {
                    eml = new ElectricalModel();
                    dt.Rows[item]["model"] = eml;
                }
                eml.type = type;
                eml.ExtCalc = formu;
                // The selected index is kept in location so the chosen mode travels with the row.
                eml.location = StaticHelper.BinarySerialize(new object[] { comboBox1.SelectedIndex, null, new Dictionary<string, List<DBResult>>() });
            }
        }

        /// <summary>
        /// 是否窗口置顶
        /// </summary>
        private void ck_TopMost_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = ck_TopMost;
            TopMost = checkbox.Checked;
        }

        /// <summary>
        /// 添加一行
        /// </summary>
        private void btn_AddRow_Click(object sender, EventArgs e)
        {
            InsertRows(1);
        }

        /// <summary>
        /// 打开回路识别设置
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            // Only one settings window is kept open; an existing one is focused instead of a
            // second being created.
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name == "回路识别设置")
                {
                    form.Focus();
                    return;
                }
            }
            回路识别设置 sz = new 回路识别设置();
            sz.TopMost = true;
            sz.Show();
        }

        /// <summary>
        /// 读取配电箱
        /// </summary>
        private void btn_GetEleName_Click(object sender, EventArgs e)
        {
            // A system-diagram section node must exist to receive the new box.
            if (tree_EleBox.Nodes.Count == 0)
            {
                NoticeBox.ShowBox("请先添加系统图分部！");
                return;
            }
            List<string> res = null;
            // The form is hidden while the user picks text in the drawing and shown again
            // afterwards.
            this.Hide();
            DBFunction.func_GetText(this, DBSortMode.PLC, out res, true);
            SetCADCommandkey(enum_CADCommandKey.READ_POWER_DISTRIBUTION_BOX);
            Show();
            try
            {
                if (res != null && res.Count > 0)
                {
                    // "系统图" is removed before "系统"; in the other order "AL1系统图" would become
                    // "AL1图" rather than "AL1".
                    string first = res.FirstOrDefault().Replace("系统图", string.Empty).Replace("系统", string.Empty);
                    //开始判断选中节点
                    TreeNode node = null;
                    //有选中节点
                    if (thisnode.Tag.ToString() == "系统图分部")
                        node = thisnode;
                    else node = thisnode.Parent;
                    // On a duplicate name, Yes continues adding and No returns; the finally block
                    // still restores focus.
                    foreach (TreeNode item in node.Nodes)
                    {
                        if (item.Text == first)
                        {
                            if (NoticeBox.ShowBox("提示", "已存在相同名称的配电箱，是否继续添加？", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                break;
                            else return;
                        }
                    }
                    //执行数据添加操作
                    string sid = (com_System.SelectedItem as SystemModel).ID;
                    // The stored value is a nested dictionary: system ID, then section name, then
                    // that section's box list.
                    DictionaryModel dictionary = BllInstance.Dictionarybll.GetModel(SystemType.强电.ToString(), "系统图分部");
                    var odic = StaticHelper.BinaryDeserialize(dictionary.value);
                    var lst = odic as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                    // These exceptions are rethrown to the caller, with focus restored first by
                    // finally.
                    if (lst == null || !lst.ContainsKey(sid)) throw new NullReferenceException("没有获取到系统，不能读取配电箱！");
                    if (!lst[sid].ContainsKey(node.Text)) throw new NullReferenceException("没有获取到系统图分布数据，不能读取配电箱！");
                    ElectricalBasicModel model = new ElectricalBasicModel();
                    model.ID = Guid.NewGuid().ToString();
                    model.name = first;
                    model.Multiple = "1";
                    // The new box's order counts every stored box plus two; with three boxes
                    // stored, orderID becomes 4 in the loop and 5 after the increment.
                    var orderID = 1;
                    foreach (var item in lst)
                    {
                        foreach (var dic in item.Value)
                        {
                            foreach (var mdel in dic.Value)
                            {
                                orderID = orderID + 1;
                            }
                        }
                    }
                    model.orderID = orderID += 1;
                    // Blank height or reserve fields fall back to 3 and 1.5.
                    model.layerHeight = string.IsNullOrEmpty(tx_Height.Text.Trim()) ? "3" : tx_Height.Text.Trim();
                    model.Retain = string.IsNullOrEmpty(tx_PreData.Text.Trim()) ? "1.5" : tx_PreData.Text.Trim();
                    // The box is appended and the dictionary saved before the tree node is made,
                    // so the tree shows only what was stored.
                    lst[sid][node.Text].Add(model);
                    dictionary.value = StaticHelper.BinarySerialize(lst);
                    BllInstance.Dictionarybll.Save(dictionary);
                    TreeNode newnode = new TreeNode();
                    newnode.Name = string.Format("node_{0}", model.ID);
                    newnode.Text = first;
                    newnode.Tag = model;
                    node.Nodes.Add(newnode);
                    newnode.ContextMenuStrip = contextMenuStrip_配电箱;
                    newnode.Checked = true;
                    // The new node becomes the current box, so the following Enter handling and
                    // later saves apply to it.
                    thisnode = newnode;
                    tree_EleBox.SelectedNode = newnode;
                    tree_EleBox.ExpandAll();
                    // The tree's KeyDown handler is invoked with Enter for the new node, as if the
                    // user had pressed it.
                    tree_EleBox_KeyDown(tree_EleBox, new KeyEventArgs(Keys.Enter));
                    // The red save button marks unsaved changes.
                    bt_Save.BackColor = Color.Red;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // After the drawing pick, the window is brought back to the foreground.
                Focus();
                SetForegroundWindow(this.Handle);
            }
        }

        /// <summary>
        /// 读取回路
        /// </summary>
        private void btn_GetLoopName_Click(object sender, EventArgs e)
        {
            SetCADCommandkey(enum_CADCommandKey.READ_CIRCUIT);
            if (dgv_data.SelectedCells.Count == 0)
            {
                NoticeBox.ShowBox("请选择有效数据！");
                return;
            }
            var rowIndex = dgv_data.SelectedCells[0].RowIndex;
            var columnIndex = dgv_data.SelectedCells[0].ColumnIndex;
            // Circuits can only be read into columns 0, 1 and 3.
            if (columnIndex != 0 && columnIndex != 1 && columnIndex != 3)
            {
                NoticeBox.ShowBox("只能在回路、名称和末端负荷列上读取回路!");
                return;
            }
            // The selected tree node must be a box; its ID is stamped on every row model created
            // below.
            var model = thisnode.Tag as ElectricalBasicModel;
            List<string> res = null;
            string pat = @"\b[\d+(\.\d+)(\*|×|x)+]+\b";
            string number = @"\d+(\.\d+)?";
            string patKV = @"\d+(\.\d+)?KV";
            var regKV = new Regex(patKV, RegexOptions.IgnoreCase);
            var reg = new Regex(pat, RegexOptions.IgnoreCase);
            var regnum = new Regex(number);
            this.Hide();
            DBFunction.func_GetText(this, DBSortMode.COMPONENTS, out res, true);
            Show();
            if (res != null && res.Count > 0)
            {
                if (dgv_data.SelectedCells.Count == 0) return;
                var dt = dgv_data.DataSource as System.Data.DataTable;
                var sindex = -1;
                // A header selection gives -1 and skips the direct fill, so the summary rows then
                // start at row 0.
                if (rowIndex > -1)
                {
                    for (int i = 0; i < res.Count; i++)
                    {
                        sindex = rowIndex + i;
                        if (sindex >= dt.Rows.Count) dt.Rows.Add(dt.NewRow());
                        DataRow dr = dt.Rows[rowIndex + i];
                        // In column 1, each text goes into a new row inserted at that position,
                        // pushing existing rows down; in columns 0 and 3, existing rows are
                        // overwritten. With row 2 selected and three texts, rows 2 to 4 are filled
                        // either way.
                        if (columnIndex == 1)
                        {
                            dr = dt.NewRow();
                            dt.Rows.InsertAt(dr, sindex);
                        }
                        dr[columnIndex] = res[i];
                        if (columnIndex == 1) MatchCableHead(dr, sindex + 1);
                        if (dr.IsNull("model")) dr["model"] = new ElectricalModel() { ID = model.ID, orderID = rowIndex + i };
                    }
                }
                // After names are read, selection moves to column 3 of the first new row, ready
                // for the next read.
                if (columnIndex == 1)
                {
                    dgv_data.ClearSelection();
                    dgv_data.Rows[rowIndex].Cells[3].Selected = true;
                    dgv_data.CurrentCell = dgv_data.Rows[rowIndex].Cells[3];
                }
                try
                {
                    // GetSum works on the picked texts with the number pattern; its pairs, sorted
                    // by their first element, go into columns 1 and 4 of the rows after the last
                    // one filled, and rows are appended when the table ends.
                    var lst = GetSum(res.ToArray(), regnum);
                    foreach (var sum in lst.OrderBy(predicate => predicate[0]))
                    {
                        sindex++;
                        DataRow dr = null;
                        if (sindex >= dt.Rows.Count)
                        {
                            var ndr = dt.NewRow();
                            dt.Rows.Add(ndr);
                        }
                        dr = dt.Rows[sindex];
                        dr[1] = sum[0];
                        dr[4] = sum[1];
                        if (dr.IsNull("model")) dr["model"] = new ElectricalModel() { ID = model.ID, orderID = sindex };
                    }
                }
                catch (Exception ex)
                {
                    // Errors in the summary step go to StaticHelper.DebugPrint with their message, and
                    // the rows already filled above stay.
                    StaticHelper.DebugPrint(ex.Message);
                }
                var rows = dt.Rows;
                // A blank row is added only when the last row has a model, so the grid keeps one
                // empty row for entry.
                if (!string.IsNullOrEmpty(rows[dt.Rows.Count - 1]["model"].ToString())) dt.Rows.Add(); dgv_data.DataSource = dt;//添加空行
            }
            Focus();
            SetForegroundWindow(Handle);
        }

        /// <summary>
        /// 保存所有新建的内容
        /// </summary>
        private void bt_Save_Click(object sender, EventArgs e)
        {
            // The timer restarts from zero on every save.
            if (timer.Enabled) timer.Stop(); timer.Start();
            // The current box's grid rows replace any earlier entry for the same ID in tables.
            if (thisnode != null && thisnode.Tag is ElectricalBasicModel)
            {
                //说明当前保存的是新增的配电箱
                //先保存当前数据集合
                var newmodel = thisnode.Tag as ElectricalBasicModel;
                var tablePair = tables.FirstOrDefault(predicate => predicate.Key.ID == newmodel.ID);
                // FirstOrDefault on a dictionary returns a pair with a null Key when nothing
                // matches, which is what this checks.
                if (tablePair.Key != null) tables.Remove(tablePair.Key);
                if (dgv_data.RowCount > 0)
                {
                    List<ElectricalModel> lst = new List<ElectricalModel>();
                    //获取保存的数据行
                    foreach (DataGridViewRow dgvr in dgv_data.Rows)
                    {
                        var obj = dgvr.Cells["model"].Value;
                        // Rows without a model, such as the trailing blank row, are not saved.
                        if (obj is ElectricalModel)
                        {
                            var model = obj as ElectricalModel;
                            lst.Add(model);
                        }
                    }
                    tables.Add(newmodel, lst.ToArray());
                }
            }
            var smdls = BllInstance.Projectbll.GetSet();
            foreach (var item in tables)
            {
                var model = item.Key;
                var mdls = item.Value;
                //保存配电箱
                BllInstance.Electricalbasicbll.Save(model);
                //保存子集
                //1、首先保存工程配置信息
                var pmd = smdls.FirstOrDefault(preidcate => preidcate.ID == model.ID);
                // Boxes without a project record get one with the unit 倍, the type 电气 and the
                // system selected in com_System.
                if (pmd == null)
                {
                    pmd = new ProjectModel();
                    pmd.ID = model.ID;
                    pmd.name = model.name;
                    pmd.SystemID = (com_System.SelectedItem as SystemModel).ID;
                    pmd.Unit = "倍";
                    pmd.systemType = "电气";
                    pmd.orderID = model.orderID;
                }
                // The multiplier and its location are copied on every save, for new and existing
                // records alike.
                pmd.Multiple = model.Multiple;
                pmd.Multiplelocation = model.Multiplelocation;
                BllInstance.Projectbll.Save(pmd);
                //保存回路
                BllInstance.Electricalbll.SaveBoxLoops(item.Key.ID, mdls.ToList(), pmd.SystemID);
            }
            //树结构子集箱体配置信息集合
            var dictionary = BllInstance.Dictionarybll.GetModel(SystemType.强电.ToString(), "系统图分部");
            var all = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
            var models = new List<ElectricalBasicModel>();
            var sortIds = new List<string>();
            //获取所有的电气配电箱信息
            foreach (TreeNode childNode in tree_EleBox.Nodes)
            {
                foreach (TreeNode node in childNode.Nodes)
                {
                    var model = node.Tag as ElectricalBasicModel;
                    models.Add(model);
                    sortIds.Add(model.ID);
                }
            }
            //更改所有系统中的配电箱信息
            foreach (var item in models)
            {
                // Every stored copy with a matching ID is updated, in whatever system or section
                // it sits.
                foreach (var systemSections in all)
                {
                    foreach (var section in systemSections.Value)
                    {
                        foreach (var box in section.Value)
                        {
                            if (item.ID != box.ID) continue;
                            box.UpdateModel(item);
                        }
                    }
                }
            }
            dictionary.value = StaticHelper.BinarySerialize(all);
            BllInstance.Projectbll.ResetOrderID(sortIds.ToArray());
            BllInstance.Dictionarybll.Save(dictionary);
            var orders = BllInstance.Projectbll.GetMinOrderidBySystemID((com_System.SelectedItem as SystemModel).ID);
            // Only the first section's nodes are renumbered, counting on from the system's minimum
            // order; with a minimum of 10 and three boxes they get 10, 11 and 12.
            foreach (TreeNode childNode in tree_EleBox.Nodes[0].Nodes)
            {
                var tag = childNode.Tag as ElectricalBasicModel;
                tag.orderID = orders++;
                childNode.Tag = tag;
            }
            bt_Save.BackColor = Color_Default;
            isSave = true;
            // tables is cleared only after everything is written, so a failed save keeps its
            // pending entries.
            tables.Clear();
            action();
        }
    }
}
