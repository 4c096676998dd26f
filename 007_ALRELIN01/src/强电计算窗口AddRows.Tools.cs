/*
 * Event handlers for this circuit-load form. Each one reads the form's shared state (the selected
 * tree node, txt_Multiple with its Tag, or the selected dgv_data row) and hands it to DBFunction,
 * StaticHelper or a child window. Child windows are reused: a handler first scans OwnedForms or
 * Application.OpenForms and brings an existing instance forward before it creates a new one.
 * Multiplier picks pile up in a dictionary under the key "倍数" on txt_Multiple.Tag, and the detail
 * view reads that dictionary when isScale is set. A grid-cell click rebuilds dgv_Result with the
 * row's start, end or line entry and sets the template combo box from the row's stored location
 * data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CADLocation;


namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form
    {
        #region 方法

        private void bt_tools_Click(object sender, EventArgs e)
        {
            // A node with no Parent is treated as having no distribution board selected, so only
            // child nodes let the toolbox open.
            switch(tree_EleBox.SelectedNode?.Parent)
            {
                case null:
                    SetStripStatus("当前没有选择配电箱，不能使用该功能！", System.Drawing.Color.Red);
                    break;
                default:
                    // Only one toolbox is kept per form: an owned instance that already exists is
                    // raised, and the method returns before a second one is built.
                    foreach (Form item in this.OwnedForms)
                    {
                        if (item is 工具箱)
                        {
                            item.BringToFront();
                            return;
                        }
                    }

                    // The toolbox receives the database file name with its extension removed.
                    var path = new System.IO.FileInfo((SqliteHelper.Instance.path));
                    var c = new 工具箱("电气", System.IO.Path.GetFileNameWithoutExtension(path.Name));
                    // Setting Owner puts the toolbox into OwnedForms, which the reuse check above
                    // depends on.
                    c.Owner = this;
                    c.action = toolsAction;
                    c.Show();
                    break;
            }

        }
        #region 跨层对应点
        private void button5_Click(object sender, EventArgs e)
        {
           // The SetCrossPoint command is sent only when cross-floor points already exist;
           // otherwise the user is offered the floor setup window instead.
           var flag = DBFunction.func_CheckBasicCrossPoint();//检查是否已经设置了跨层对应点
           if(flag==true)
            {
                 DBFunction.func_SendCommand(null, "SetCrossPoint", this, useRoom: true, regen: true, isChildThread: true);
            }
            else
            {
                var dialogResult = NoticeBox.ShowBox("温馨提示", "未设置跨层对应点,是否打开楼层设置界面设置跨层对应点", MessageBoxButtons.YesNo, null);
                if (dialogResult == DialogResult.Yes)
                {
                    
                    // This search covers all open forms, not just owned ones, because the 划分楼层
                    // window created below is shown without an Owner.
                    foreach (var item in Application.OpenForms)
                    {
                        
                        if (item is 划分楼层 lb)
                        {
                            var floor = item as 划分楼层 ;
                            floor.BringToFront();
                            floor.Set设置楼层对应点Color();
                            return;
                        }
                    }
                
                    var subwindow=new 划分楼层();
                    subwindow.Show();
                    // The colour setter runs on both the reused and the new window, so the floor
                    // window ends up in the same state either way.
                    subwindow.Set设置楼层对应点Color();

                }
                
            }

           
        }
        #endregion

        #region 详细数据
        private void button9_Click(object sender, EventArgs e)
        {
            
             
                // With isScale set, the detail view shows the multiplier dictionary stored on
                // txt_Multiple.Tag; otherwise it shows the location data of the selected grid row.
                if (isScale)
                {
                    var TreeeleDicDBResult = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                    if (TreeeleDicDBResult != null)
                    {
                        foreach (Form item in OwnedForms)
                        {
                            // An existing detail window is matched by its Name string rather than
                            // by its type, so the match depends on that Name being set.
                            if (item.Name == "详细数据")
                            {
                            ((详细数据)item).update(1, 1, TreeeleDicDBResult);
                            item.Focus();
                                return;
                            }

                        }

                        // The new window takes the same (1, 1, dictionary) arguments that update
                        // receives in the reuse branch.
                        var f = new 详细数据(1, 1, TreeeleDicDBResult)
                        {
                       
                            Owner = this
                        };


                        f.Show();
                    }
                }
                else
                {
                    if (dgv_data.SelectedCells.Count != 0)
                    {
                        // Only the row of the first selected cell is used; any other selected
                        // cells are ignored.
                        var row = dgv_data.SelectedCells[0].RowIndex;
                        if (row > -1)
                        {
                            var model = dgv_data.Rows[row].Cells["model"].Value as ElectricalModel;
                            if (model != null)
                            {
                             var val = StaticHelper.BinaryDeserialize(model.location);
                                if (val != null)
                                {
                                    var ds = val as object[];

                                    // The location value is used as an object array whose element
                                    // 2 carries the data for the view; when that element is null,
                                    // no window is opened.
                                    if (ds[2] != null)
                                    {
                                        foreach (Form item in OwnedForms)
                                        {
                                            if (item.Name == "详细数据")
                                            {
                                                ((详细数据)item).update(ds);
                                                item.Focus();
                                                return;
                                            }

                                        }

                                        var f = new 详细数据(ds)
                                        {
                       
                                            Owner = this
                                        };

                                        f.Show();
                                    }

                                }
                                
                            }
                        }

                    }
                }

        }
        #endregion

        #region 删除回路描述
        private void btn_deleteLine_Click(object sender, EventArgs e)
        {
            // Nothing happens when no cell is selected; otherwise the row of the first selected
            // cell decides which circuit is deleted.
            int length = dgv_data.SelectedCells.Count;
            if (length > 0)
            {
                var rows = dgv_data.Rows;
                var selectcell = dgv_data.SelectedCells[0];
                var row = rows[selectcell.RowIndex];

                ElectricalModel model;
                model = row.Cells["model"].Value as ElectricalModel;
                if (model == null) return;
                  var search = StaticHelper.BinaryDeserialize(model.location);
                // Only a missing lookup result shows a notice; the failed casts below return
                // without any message.
                if (search == null) { NoticeBox.ShowBox("此回路没有识别的图元,无法进行删除操作",null); return; }

                
                
                object[] attr=search as object[];
                if (attr == null) return;
                // Element 2 of the location array must be a Dictionary<string, List<DBResult>> for
                // deletion to go ahead.
                var ent = attr[2] as Dictionary<string, List<DBResult>>;
                if (ent == null) return;

                DBFunction.Delete(this, dgv_data, ent);
            }
        }
        #endregion

        #region 标记设备

        private void btn_mark(object sender, EventArgs e)
        {
            var entconfig = DefineAttribute.colorattr.dblockColor.GetRGB() ;
            var layer = "CCZA图元标记图层";
            var imgname = "设备";
            // The colour, the layer name and the image name are packed in this order as the
            // arguments for the MarkBlockEnt command.
            object[] obj = new object[] { entconfig, layer, imgname };
            DBFunction.func_SendCommand(null, "MarkBlockEnt", this, true, true, true, obj);

        }
        #endregion

        #region 倍数
        private void 倍数点个数F2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tree_EleBox.SelectedNode.Parent == null)
            {
                var str = "当前没有选择配电箱，不能设置倍数！";
                var color = Color.Red;
                SetStripStatus(str, color);
            }
            else
            {
                // The form stays hidden while the pick runs through func_Click, and it is shown
                // again afterwards whether or not anything was selected.
                this.Hide();
                var result = DBFunction.func_Click(this, tree_EleBox.SelectedNode.Text, "倍数", null, 1, null);
                List<string> strs = new List<string>();
                if (result.state == DBResultState.Select)
                {
                    Dictionary<string, List<DBResult>> dbs = new Dictionary<string, List<DBResult>>();
                    // Existing text comes first and the new result is joined with "+"; for
                    // example, text "2" and a picked result "3" become "2+3".
                    strs.Add(txt_Multiple.Text);
                    // A Tag of some other type becomes null through the cast and is replaced by a
                    // fresh dictionary on the next line.
                    if (txt_Multiple.Tag != null) dbs = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                    if (dbs == null) dbs = new Dictionary<string, List<DBResult>>();

                    // The key is created on the first pick, so later picks append to the same
                    // list.
                    if (!dbs.ContainsKey("倍数")) dbs.Add("倍数", new List<DBResult>());
                    dbs["倍数"].Add(result);
                    strs.Add(result.Result);

                    txt_Multiple.Text = string.Join("+", strs);
                    txt_Multiple.Tag = dbs;

                    StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", null, step);
                    // Moves the caret to the end so the newly appended term is in view.
                    if (txt_Multiple.TextLength != 0) txt_Multiple.SelectionStart = txt_Multiple.TextLength;
                }

                this.Show();
                // Restores focus to this form after it was hidden during the pick.
                SetForegroundWindow(this.Handle);
                this.BringToFront();
            }

        }
        #endregion

        #region 工具箱
        private void 倍数工具箱F6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The F6 menu item reuses the toolbox button, so both paths go through the same board
            // check and window reuse.
            this.bt_tools.PerformClick();
        }

        #endregion

        private void dgv_data_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks are ignored while edit is non-null.
            if (edit != null) return;
            int row = e.RowIndex;
            int col = e.ColumnIndex;
            // The search box is cleared before the header check, so a header click also empties
            // it.
            tx_Search.Text = "";
            if (row == -1 || col == -1) return;
            // Columns whose header contains "计算式" get a bracket check, reported through the status
            // label.
            if (dgv_data.Columns[col].HeaderText.IndexOf("计算式") > -1)
                CheckBracket(dgv_data.Rows[row].Cells[col].Value, toolStripStatusLabel1);

            if (dgv_data.Rows[row].Cells["model"].Value != null)
            {
                // Column 0 fills the search box from the 回路 cell; every other column fills it from
                // the 末端负荷 cell. Both pass through StaticHelper.ToHalfWidth and are trimmed.
                if (e.ColumnIndex == 0)
                    tx_Search.Text = dgv_data.Rows[row].Cells["回路"].Value == null ? "" : StaticHelper.ToHalfWidth(dgv_data.Rows[row].Cells["回路"].Value.ToString()).Trim();
                else
                    tx_Search.Text = dgv_data.Rows[row].Cells["末端负荷"].Value == null ? "" : StaticHelper.ToHalfWidth(dgv_data.Rows[row].Cells["末端负荷"].Value.ToString()).Trim();
                // The start point belongs to the parent board model held on the selected
                // distribution-box node, not to the row.
                ElectricalBasicModel emodelParent = selectedpowerdistributionboxnode.Tag as ElectricalBasicModel;
                //先检查起点终点
                DataTable dic = new DataTable();
                dic.Columns.Add("查找结果");
                dic.Columns.Add("位置");
                dic.Columns.Add("DBResult", typeof(object));
                dgv_Result.DataSource = dic;
                if (dgv_Result.Columns.Contains("DBResult")) dgv_Result.Columns["DBResult"].Visible = false;

                // Both buttons are reset first, so they show Color_Exitst only when this row
                // actually has that entry.
                btn_SetEndEnt.BackColor = Color_Default;
                btn_GetLineEnt.BackColor = Color_Default;

                if (StaticHelper.BinaryDeserialize(emodelParent.startpoint) != null)
                {
                    var row1 = dic.NewRow();
                    row1[0] = "起点";
                    row1[1] = StaticHelper.PointText((StaticHelper.BinaryDeserialize(emodelParent.startpoint) as SearchObject).CenterPt);
                    row1[2] = StaticHelper.BinaryDeserialize(emodelParent.startpoint);
                    dic.Rows.Add(row1);
                }
                var item1 = dgv_data.Rows[row].Cells["model"].Value as ElectricalModel;//查找终点
                var item = item1;
                if (item != null)
                {
                    var val1 = StaticHelper.BinaryDeserialize(item.endpoint);
                    var val2 = StaticHelper.BinaryDeserialize(item1.lines);
                    // An end point takes priority; the line entry is listed only when the row has
                    // no end point.
                    if (val1 != null)
                    {
                        var row1 = dic.NewRow();
                        row1[0] = "终点";
                        row1[1] = StaticHelper.PointText((val1 as SearchObject).CenterPt);
                        row1[2] = val1;
                        dic.Rows.Add(row1);
                        btn_SetEndEnt.BackColor = Color_Exitst;
                    }
                    else if (val2 != null)
                    {
                        var row1 = dic.NewRow();
                        row1[0] = "选线";
                        row1[1] = StaticHelper.PointText((val2 as SearchObject).CenterPt);
                        row1[2] = val2;
                        dic.Rows.Add(row1);

                        btn_GetLineEnt.BackColor = Color_Exitst;
                    }
                }
                dgv_data.Focus();
                // The handler is detached so that setting the selection in code does not run
                // comboBox1_SelectedIndexChanged.
                comboBox1.SelectedIndexChanged -= comboBox1_SelectedIndexChanged;
                // Selecting the placeholder first means a row without a stored template index
                // shows no template.
                comboBox1.SelectedItem = "--请选择模版--";
                if (item != null)
                {
                    var locationData = StaticHelper.BinaryDeserialize(item.location);
                    if (locationData != null)
                    {
                        var r = locationData as object[];
                        if (r != null)
                        {
                            var res = -1;
                            // Element 0 of the location array holds the template index; a null,
                            // unparsable or -1 value leaves the placeholder selected.
                            if (r[0] != null && int.TryParse(r[0].ToString(), out res) && res != -1) comboBox1.SelectedIndex = res;
                        }

                    }
                }

                // The handler is reattached on every path through this branch, so later user
                // changes fire it again.
                comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;

            }

        }

        #endregion
    }
}
