/*
 * Event handlers for a power-calculation window that save circuits, open helper forms and show the
 * drawing items matched to circuit rows. Saving first folds the current grid into the tables
 * dictionary, which holds one DataTable per circuit awaiting save. For each circuit it writes the
 * circuit, its project record and its rows, then updates the stored system-diagram dictionary from
 * the tree and renumbers the tree boxes. Other buttons reuse or open owned forms, or pass the
 * selected row's recognized items to DBFunction. A cell click rebuilds the result grid with the
 * start, end or line points.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CADLocation;
using Transfer;
namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        #region 自定义事件 
        /// <summary>
        /// 保存所有回路数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Save_Click(object sender, EventArgs e)
        {
            // Stop then Start restarts the timer, so its interval counts from this save even if it
            // was already running.
            if (timer.Enabled) timer.Stop();
            timer.Start();
            // Only a node tagged with an ElectricalBasicModel is a circuit. Its live grid replaces
            // any earlier table for the same ID, so the dictionary keeps one entry per circuit.
            if (thisnode != null && thisnode.Tag is ElectricalBasicModel)
            {
                var electricalbasicmodel = thisnode.Tag as ElectricalBasicModel;//当前回路   
                var t_pair = tables.FirstOrDefault(D => D.Key.ID == electricalbasicmodel.ID);//数据表
                // FirstOrDefault on a dictionary yields a default pair with a null Key when no ID
                // matches, so this test decides whether an old entry exists.
                if (t_pair.Key != null)
                    tables.Remove(t_pair.Key);
                if (dgv_data.DataSource != null)
                    tables.Add(electricalbasicmodel, dgv_data.DataSource as DataTable);  
            }
            // The projects are loaded once, and each circuit finds its project record by sharing
            // the circuit's ID.
            var projs = BllInstance.Projectbll.GetSet();
            foreach (var pair in tables)
            {
                var t_pair = pair;
                var electricalbasicmodel = t_pair.Key;
                var t = t_pair.Value;
                BllInstance.Electricalbasicbll.Save(electricalbasicmodel);
                var proj = projs.FirstOrDefault(D => D.ID == electricalbasicmodel.ID);
                // A circuit with no project record gets a new one with the same ID, tied to the
                // system chosen in com_System, with unit 倍 and type 电气.
                if (proj == null)
                {
                    proj = new ProjectModel()
                    {
                        ID = electricalbasicmodel.ID,
                        name = electricalbasicmodel.name,
                        orderID = electricalbasicmodel.orderID,
                        SystemID = (com_System.SelectedItem as SystemModel).ID,
                        Unit = "倍",
                        systemType = "电气"
                    };
                }
                // Multiple and its location are copied onto both new and existing records, so the
                // saved project carries the circuit's current multiplier.
                proj.Multiple = electricalbasicmodel.Multiple;
                proj.Multiplelocation = electricalbasicmodel.Multiplelocation;
                BllInstance.Projectbll.Save(proj);
                // This counter sets each row's OrderID, so rows get 1.0, 2.0, 3.0 in table order.
                var index = 1;
                #region
                foreach (DataRow dr in t.Rows)
                {
                    var model = dr["model"] as ElectricalModel;
                    // The grid's spare blank rows carry no model and are not circuits: they stay
                    // without one, so ElectricBulk skips them.
                    if (model == null && dr.ItemArray.All(v => string.IsNullOrWhiteSpace(v.ToString()))) continue;
                    // A row added by hand carries no model, so a new one is tied to the circuit
                    // through TextureID.
                    if (model == null)
                    {
                        model = new ElectricalModel { TextureID = electricalbasicmodel.ID };
                    }
                    // The object returned by CloneModel is what gets saved, and it always receives a
                    // fresh Guid, so every save writes all rows with new IDs.
                    var newmodel = model.CloneModel();
                    newmodel.ID = Guid.NewGuid().ToString();
                    // A blank or whitespace-only cell becomes an empty string. 回路, 名称, 导管规格 and
                    // 末端负荷 keep their untrimmed text, while 计算式 and 倍数 are trimmed.
                    newmodel.loop = dr["回路"] == null || string.IsNullOrEmpty(dr["回路"].ToString().Trim()) ? string.Empty : dr["回路"].ToString();
                    newmodel.ExtName = dr["名称"] == null || string.IsNullOrEmpty(dr["名称"].ToString().Trim()) ? string.Empty : dr["名称"].ToString();
                    newmodel.specifications = dr["导管规格"] == null || string.IsNullOrEmpty(dr["导管规格"].ToString().Trim()) ? string.Empty : dr["导管规格"].ToString();
                    newmodel.endload = dr["末端负荷"] == null || string.IsNullOrEmpty(dr["末端负荷"].ToString().Trim()) ? string.Empty : dr["末端负荷"].ToString();
                    newmodel.ExtCalc = dr["计算式"] == null || string.IsNullOrEmpty(dr["计算式"].ToString().Trim()) ? string.Empty : dr["计算式"].ToString().Trim();
                    // An empty multiplier defaults to "1", so a blank 倍数 cell saves as 1.
                    newmodel.Multiple = dr["倍数"] == null || string.IsNullOrEmpty(dr["倍数"].ToString().Trim()) ? "1" : dr["倍数"].ToString().Trim();
                    // An empty 标注 cell defaults to 半开槽. Any other text must name a Sign member,
                    // because Enum.Parse throws on an unknown name.
                    newmodel.sign = dr["标注"] == null || string.IsNullOrEmpty(dr["标注"].ToString().Trim()) ? Sign.半开槽 : (Sign)Enum.Parse(typeof(Sign), dr["标注"].ToString());
                    newmodel.oprationType = OprationType.AutoMatic.ToString();
                    newmodel.OrderID = string.Format("{0}.0", index++);
                    // Writing the new model back into the row means the table handed to
                    // ElectricBulk carries the objects just built.
                    dr["model"] = newmodel;
                }
                #endregion

                //保存回路数据到数据库
                BllInstance.Electricalbll.ElectricBulk(t_pair.Key.ID, t, proj.SystemID);
            }
            #region  保存系统图分布
            // The 强电/系统图分部 entry is read as a nested map: outer key, then inner key, then a list
            // of box models.
            var dictionary = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            var powerpanel = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
            var list = new List<ElectricalBasicModel>();
            var ids = new List<string>();
            // The tree has two levels: top nodes group boxes, and each child's Tag is a box model.
            // The children are gathered in display order.
            foreach (TreeNode treenode in tree_EleBox.Nodes)
            {
                foreach (TreeNode n in treenode.Nodes)
                {
                    var pb = n.Tag as ElectricalBasicModel;
                    list.Add(pb);
                    ids.Add(pb.ID);
                }
            }
            // Every stored box whose ID matches a tree box is updated in place from the tree's
            // model before the map is serialized back. Stored boxes that are not in the tree are
            // left as they were.
            foreach (var pb in list)
            {
                foreach (var systemSections in powerpanel)
                {
                    foreach (var section in systemSections.Value)
                    {
                        foreach (var item in section.Value)
                        {
                            if (pb.ID == item.ID) item.UpdateModel(pb);
                        }
                    }
                }
            }
            dictionary.value = powerpanel.BinarySerialize();
            // The ids are in tree order, so the project order is reset to follow the tree.
            BllInstance.Projectbll.ResetOrderID(ids.ToArray());
            BllInstance.Dictionarybll.Save(dictionary);
            #endregion
            // Numbering starts at the smallest orderID stored for the selected system and counts
            // up through the tree. For example, a minimum of 5 with three boxes gives 5, 6, 7.
            var orderIndex = BllInstance.Projectbll.GetMinOrderidBySystemID((com_System.SelectedItem as SystemModel).ID);
            foreach (TreeNode treenode in tree_EleBox.Nodes)
            {
                foreach (TreeNode n in treenode.Nodes)
                {
                    var pb = n.Tag as ElectricalBasicModel;
                    pb.orderID = orderIndex++;
                    n.Tag = pb;
                }
            }
            // Restoring the button colour and setting isSave mark nothing as pending. Clearing
            // tables drops the saved grids before action is invoked.
            bt_Save.BackColor = Color_Default;
            isSave = true;
            tables.Clear();
            action();
        }
        /// <summary>
        /// 工具箱
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_tools_Click(object sender, EventArgs e)
        {
            // A node with no parent is a group rather than a box, so the toolbox is refused.
            var iEmpty = tree_EleBox.SelectedNode == null || tree_EleBox.SelectedNode.Parent == null;
            if (iEmpty)
            {
                SetStripStatus("当前没有选择配电箱，不能使用该功能！", Color.Red);
                return;
            }
            // An already-owned toolbox is brought forward instead of opening a second one.
            foreach (var item in OwnedForms)
            {
                if (item is 工具箱)
                {
                    (item as 工具箱).BringToFront();
                    return;
                }
            }
            // The toolbox gets the database file name without its extension, so a file named 工程.db
            // passes 工程.
            var file = new System.IO.FileInfo(SqliteHelper.Instance.path);
            var 工具箱图库 = new 工具箱("电气", System.IO.Path.GetFileNameWithoutExtension(file.Name));
            工具箱图库.Owner = this;
            // toolsAction is subscribed so the toolbox can call back into this window.
            工具箱图库.action += toolsAction;
            工具箱图库.Show();
        }
        /// <summary>
        /// 楼层设置界面跨层对应点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button5_Click(object sender, EventArgs e)
        {
            // Without cross points, the user may open floor setup. An open 划分楼层 is reused,
            // otherwise a new one is shown, and in both cases its cross-point control is
            // highlighted. With cross points, SetCrossPoint is sent directly.
            if (!DBFunction.func_CheckBasicCrossPoint())
            {
                var dig = NoticeBox.ShowBox("温馨提示", "未设置跨层对应点,是否打开楼层设置界面设置跨层对应点", MessageBoxButtons.YesNo);
                if (dig == DialogResult.Yes)
                {
                    foreach (var item in System.Windows.Forms.Application.OpenForms)
                    {
                        if (item is 划分楼层)
                        {
                            var frm = item as 划分楼层;
                            frm.BringToFront();
                            frm.Set设置楼层对应点Color();
                            return;
                        }
                    }
                    var frm1 = new 划分楼层();
                    frm1.Show();
                    frm1.Set设置楼层对应点Color();
                }
            }
            else DBFunction.func_SendCommand(null, "SetCrossPoint", this, true, true, true);
        }
        /// <summary>
        /// 图纸上的回路详细数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button9_Click(object sender, EventArgs e)
        {
            // In scale mode the details come from the result dictionary kept in txt_Multiple.Tag.
            // Otherwise they come from the location of the selected row's model.
            if (isScale)//比例尺检查详细数据
            {
                if (txt_Multiple.Tag is Dictionary<string, List<DBResult>> dict_kb)
                {
                    if (dict_kb != null)
                    {
                        // An open form named 详细数据 is refreshed with the new data rather than
                        // duplicated.
                        foreach (var item in OwnedForms)
                        {
                            if (item.Name == "详细数据")
                            {
                                (item as 详细数据).update(new object[] { 1, 1, dict_kb });
                                item.Focus();
                                return;
                            }
                        }
                        // The array has the same three-slot shape as a row's location array, with
                        // the result dictionary in the third slot.
                        var frm = new 详细数据(new object[] { 1, 1, dict_kb });
                        frm.Owner = this;
                        frm.Show();
                    }
                }
            }
            else
            {
                if (dgv_data.SelectedCells.Count != 0)
                {
                    // Only the row of the first selected cell is used.
                    var index = dgv_data.SelectedCells[0].RowIndex;//选择行
                    if (index > -1)//判断是否为表头行
                    {
                        var model = dgv_data.Rows[index].Cells["model"].Value as ElectricalModel;
                        if (model != null)
                        {
                            var location = model.location.BinaryDeserialize();
                            if (location != null)
                            {
                                var location1 = location as object[];
                                // The third slot holds the matched drawing items, and without it
                                // there is nothing to show.
                                if (location1[2] != null)
                                {
                                    foreach (var item in OwnedForms)
                                    {
                                        if (item.Name == "详细数据")
                                        {
                                            (item as 详细数据).update(location1);
                                            item.Focus();
                                            return;
                                        }
                                    }
                                    var frm = new 详细数据(location1);
                                    frm.Owner = this;
                                    frm.Show();
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 补充数据（图纸上）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_replenish_Click(object sender, EventArgs e)
        {
            if (dgv_data.SelectedCells.Count <= 0) return;
            var dgv = dgv_data;
            var type = "ElectricalModel";
            DBFunction.AppendDetected(this, dgv, type);
        }
        /// <summary>
        /// 删除（图纸上）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_deleteLine_Click(object sender, EventArgs e)
        {
            var items = dgv_data.SelectedCells;
            if (items.Count <= 0) return;
            var row = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex];
            var model = row.Cells["model"].Value as ElectricalModel;
            if (model == null) return;
            // Deletion needs the drawing items stored in the third slot of the row model's
            // location. A row with no location gets a notice, while other missing pieces return
            // silently.
            var location = model.location.BinaryDeserialize();
            if (location == null)
            {
                var strtip = "此回路没有识别的图元,无法进行删除操作";
                NoticeBox.ShowBox(strtip);
                return;
            }
            var location1 = location as object[];
            if (location1 == null) return;
            var result = location1[2] as Dictionary<string, List<DBResult>>;
            if (result == null) return;
            DBFunction.Delete(this, dgv_data, result);
        }
        /// <summary>
        /// 选择配电箱，进行标记
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_mark(object sender, EventArgs e)
        {
            // Marking needs a selected node with a Tag. BasicCADFunc is cleared and then loaded
            // with this form, txt_标记, the chosen system and a label built from the node text,
            // before F3 is sent as a keystroke to the active application.
            var bl = thisnode == null ? false : thisnode.Tag != null;
            if (bl)
            {
                BasicCADFunc.CLearData();
                BasicCADFunc.SetForm(this);
                BasicCADFunc.SetControl(txt_标记);
                BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
                BasicCADFunc.SetData("name", string.Format("{0}:标记配电箱", thisnode.Text.Trim()));
                string strcmd = "{F3}";
                SendKeys.Send(strcmd);
            }
            else NoticeBox.ShowBox("没有选择配电箱，不能标记！");
        }
        /// <summary>
        /// 清空右边反查数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 倍数清空反查数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var node = tree_EleBox.SelectedNode;
            var isset = node.Parent == null;
            if (isset)
            {
                SetStripStatus("当前没有选择配电箱，不能清空反查数据！", Color.Red);
                return;
            }
            StaticHelper.DeleteTagEntities(txt_Multiple);
        }
        /// <summary>
        /// 打开工具箱
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 倍数工具箱F6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Going through the button gives the menu item the same checks as bt_tools_Click.
            bt_tools.PerformClick();
        }
        #endregion
        #region 通用函数
        //表格单元格点击事件
        private void dgv_data_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks are ignored while edit is set.
            if (edit != null)
            {
                return;
            }
            var row = e.RowIndex;
            var col = e.ColumnIndex;
            tx_Search.Text = "";
            // A header click (index -1) stops here, after the search box has already been cleared.
            if (row == -1 || col == -1) return;
            SetControl(null);
            // For any column whose header contains 计算式, the formula's brackets are checked and the
            // result is reported in the status bar.
            if (dgv_data.Columns[col].HeaderText.IndexOf("计算式") > -1)
                CheckBracket(dgv_data.Rows[row].Cells[col].Value, toolStripStatusLabel1);
            var dt = dgv_data.DataSource as DataTable;
            var drv = dgv_data.Rows[row].DataBoundItem as DataRowView;
            if (drv == null) return;
            var model = drv.Row["model"];
            if (model == null) return;
            // Column 0 searches by the row's 回路 text, and any other column searches by its 末端负荷
            // text.
            if (e.ColumnIndex == 0)
            {
                tx_Search.Text = dgv_data.Rows[row].Cells["回路"].Value == null ? "" : dgv_data.Rows[row].Cells["回路"].Value.ToString().ToHalfWidth().Trim();
            }
            else
            {
                tx_Search.Text = dgv_data.Rows[row].Cells["末端负荷"].Value == null ? "" : dgv_data.Rows[row].Cells["末端负荷"].Value.ToString().ToHalfWidth().Trim();
            }
            // The start point comes from the selected box node, not from the row, and the result
            // table is rebuilt on every click.
            var pb = selectedpowerdistributionboxnode.Tag as ElectricalBasicModel;
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("查找结果");
            dt1.Columns.Add("位置");
            dt1.Columns.Add("DBResult", typeof(object));
            dgv_Result.DataSource = dt1;

            if (dgv_Result.Columns.Contains("DBResult")) dgv_Result.Columns["DBResult"].Visible = false;
            btn_SetEndEnt.BackColor = Color_Default;
            btn_GetLineEnt.BackColor = Color_Default;
            if (pb.startpoint.BinaryDeserialize() != null)
            {
                var newRow = dt1.NewRow();
                newRow[0] = "起点";
                // The coordinates are joined with commas, then a trailing zero coordinate is
                // dropped, so a joined 12.5,3,0 shows as 12.5,3.
                newRow[1] = StaticHelper.PointText((pb.startpoint.BinaryDeserialize() as SearchObject).CenterPt);
                newRow[2] = pb.startpoint.BinaryDeserialize();
                dt1.Rows.Add(newRow);
            }
            var model1 = drv.Row["model"] as ElectricalModel;

            if (model1 != null)
            {
                var endpoint = model1.endpoint.BinaryDeserialize();
                var lines = model1.lines.BinaryDeserialize();
                // A row shows its end point if it has one, otherwise its chosen line, and the
                // matching button is coloured Color_Exitst.
                if (endpoint != null)
                {
                    var newRow = dt1.NewRow();
                    newRow[0] = "终点";
                    newRow[1] = StaticHelper.PointText((endpoint as SearchObject).CenterPt);
                    newRow[2] = endpoint;
                    dt1.Rows.Add(newRow);
                    btn_SetEndEnt.BackColor = Color_Exitst;
                }
                else if (lines != null)
                {
                    var newRow = dt1.NewRow();
                    newRow[0] = "选线";
                    newRow[1] = StaticHelper.PointText((lines as SearchObject).CenterPt);
                    newRow[2] = lines;
                    dt1.Rows.Add(newRow);
                    btn_GetLineEnt.BackColor = Color_Exitst;
                }
            }
            dgv_data.Focus();
            // The handler is detached while the template box is reset and set from the row, so
            // these changes made in code do not fire comboBox1_SelectedIndexChanged. It is
            // reattached at the end.
            comboBox1.SelectedIndexChanged -= new EventHandler(comboBox1_SelectedIndexChanged);
            comboBox1.SelectedItem = "--请选择模版--";
            if (model1 != null)
            {
                var obj = model1.location.BinaryDeserialize();
                if (obj != null)
                {
                    var temps = obj as object[];
                    if (temps != null)
                    {
                        // If the first slot of the location array parses as an integer other than
                        // -1, it selects the template at that index, so 2 selects the third
                        // template.
                        var index = -1;
                        if (temps[0] != null)
                            if (int.TryParse(temps[0].ToString(), out index))
                                if (index != -1) comboBox1.SelectedIndex = index;
                    }
                }
            }
            comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
        }

        #endregion

    }

}
