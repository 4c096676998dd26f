/*
 * Handles the user actions of the weak-current calculation window. Tree and grid events edit
 * WeakCurrentBasicModel objects held in node tags and WeakCurrentModel objects held in the grid's
 * "model" column. Drawing picks go through DBFunction.func_SendCommand with callbacks such as
 * GetStartPoint and GetLoopName. Shared state includes thisnode (the selected tree node),
 * lastCADCommandkey (the pick in progress) and a red bt_Save, which marks unsaved edits. Each row
 * keeps a three-slot array in model.location: slot 0 is the chosen formula index and slot 2 is a
 * dictionary of DBResult lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using AutoCAD;
using CADLocation;
using System.Data.SQLite;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        private void 添加配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = "请输入配电箱名";
            // Scans the children of the first root node for names containing the prefix and raises
            // tempEleBoxCount to the largest integer that follows it. For example, nodes ending in
            // 2 and 7 leave it at 7 if it was lower. Text after the prefix that is not an integer
            // is ignored.
            foreach (TreeNode node in tree_Texture.Nodes[0].Nodes)
            {
                if (node.Text.IndexOf(text) > -1)
                {
                    int num = 1;
                    if (int.TryParse(node.Text.Substring(text.Length, node.Text.Length - text.Length),
                        out num))
                    {
                        if (num > tempEleBoxCount) tempEleBoxCount = num;
                    }
                }
            }
        }

        private void 复制配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void btn_Search_Click(object sender, EventArgs e)
        {
            Search(tx_Search.Text);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            var methodName = "HandleData";
            var isCommand = false;
            var isStart = true;
            DBFunction.func_SendCommand(methodName, isCommand, isStart);
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }


        private void button4_Click(object sender, EventArgs e)
        {
            // Only one switch sizing window may exist. If one is already open it is brought
            // forward and the method returns before the save prompt.
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is Frm_弱电交换机计算窗口)
                {
                    frm.BringToFront();
                    frm.Focus();
                    return;
                }
            }
            // valueChange turns bt_Save red. Yes saves through the button's own click handler, No
            // goes on without saving, and Cancel or closing the box stops the window from opening.
            if (bt_Save.BackColor == Color.Red)
            {
                switch (NoticeBox.ShowBox(null, "是否保存数据？", MessageBoxButtons.YesNoCancel, null))
                {
                    case DialogResult.Yes:
                        bt_Save.PerformClick();
                        break;
                    case DialogResult.No:
                        break;
                    default:
                        return;
                }
            }

            // The new window receives the selected system and calls switchboardAction when it
            // saves. This form hides rather than closes, so its state stays in memory.
            Frm_弱电交换机计算窗口 form = new Frm_弱电交换机计算窗口(com_System.SelectedItem as SystemModel);
            form.SavedAction = new Action(switchboardAction);

            form.Owner = this;
            form.Show();
            Hide();
        }

        private void btn_SetStartEnt_Click(object sender, EventArgs e)
        {
            // The command key is recorded before the early returns, so it changes even when no
            // node or model is selected.
            lastCADCommandkey = enum_CADCommandKey.CLICKSTARTPOINT;
            if (thisnode == null) return;
            WeakCurrentBasicModel wKMode = thisnode.Tag as WeakCurrentBasicModel;
            if (wKMode == null) return;
            // If the model already stores a start point whose first handle still resolves in the
            // active drawing, the user must confirm before it is replaced. If HandleToObject
            // throws, the catch lets the pick go ahead without asking.
            CADLocation.SearchObject sobj = StaticHelper.BinaryDeserialize(wKMode.startpoint) as CADLocation.SearchObject;
            if (sobj != null)
            {
                if (sobj.handles != null && (sobj.handles.Count > 0))
                {
                    try
                    {
                        AcadEntity ent = DBFunction.app.ActiveDocument.HandleToObject(sobj.handles.ElementAt(0));
                        if (ent != null)
                        {
                            if (NoticeBox.ShowBox("提示", "该数据已经设置起点，" + "\n" + "是否重新设置？",
                                MessageBoxButtons.YesNo, null) != DialogResult.Yes) return;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Data.Remove(ex.Data.Count - 1);
                    }
                }
            }
            DBFunction.func_SendCommand(GetStartPoint, "GetStartPoint", this, true, true, true, null);
        }

        private void btn_SetEndEnt_Click(object sender, EventArgs e)
        {
            // The end-entity and line-entity buttons share SetEndEnt and differ only in this flag.
            SetEndEnt(true);
        }

        private void btn_GetLineEnt_Click(object sender, EventArgs e)
        {
            SetEndEnt(false);
        }

        private void button3_Click(object sender, EventArgs e)
        {
        }

        private void dgv_Result_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the column header row or the row header give an index of -1 and are
            // ignored.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                var dt = dgv_Result.DataSource as DataTable;
                // Only a SearchObject with handles, stored in the row's DBResult column, is passed
                // on to DBFunction.func_Location.
                if ((dt != null) && (dt.Rows.Count > e.RowIndex))
                {
                    var obj = dt.Rows[e.RowIndex]["DBResult"];
                    if ((obj != null) && obj is CADLocation.SearchObject)
                    {
                        var objss = obj as CADLocation.SearchObject;
                        if ((objss != null) && (objss.handles != null))
                        {
                            DBFunction.func_Location(objss.handles);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 名称改变后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void valueChange(object sender, EventArgs e)
        {
            if (thisnode != null && thisnode.Tag != null)
            {
                WeakCurrentBasicModel model = thisnode.Tag as WeakCurrentBasicModel;

                // The name is overwritten only when the model already has one. A model with an
                // empty name keeps it empty even after the node is renamed.
                var name = model.name;
                if (!string.IsNullOrEmpty(name))
                {
                    model.name = thisnode.Text;
                }
                // Multiple is reset to "1" on every edit, whatever value it held before.
                model.Multiple = "1";
                model.layerHeight = tx_Height.Text.Trim();
                model.Retain = tx_PreData.Text.Trim();
                // Removing and re-adding the same reference moves the model to the end of
                // weakCurrentBasicList. If it was absent, FirstOrDefault yields null and the model
                // is still appended.
                weakCurrentBasicList.Remove(weakCurrentBasicList.FirstOrDefault(item => item == model));
                weakCurrentBasicList.Add(model);
                KeyValuePair<WeakCurrentBasicModel, DataTable> keyValue =
                    tables.FirstOrDefault(item => item.Key == model);
                if (keyValue.Key == null)
                    keyValue = new KeyValuePair<WeakCurrentBasicModel, DataTable>(model, keyValue.Value);
                // button4_Click checks for this red colour before opening the switch sizing
                // window.
                bt_Save.BackColor = Color.Red;
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty or missing selection leaves the grid unchanged.
            string selectRegion = comboBox1.SelectedItem==null?string.Empty: comboBox1.SelectedItem.ToString();
            if(string.IsNullOrEmpty(selectRegion)) return;
            string calcRule = "";
            var finish = false;
            // Finds the first formula in any electmodes group whose code equals the combo's
            // SelectedIndex, then passes its Model text through ReplaceLayerHeightAndPreValue. If
            // nothing matches, calcRule stays empty and the selected rows get an empty formula.
            foreach (var item in electmodes)
            {
                foreach (var item1 in item.modes)
                {
                    if (item1.code == comboBox1.SelectedIndex)
                    {
                        calcRule = ReplaceLayerHeightAndPreValue(item1.Model);
                        finish = true;
                        break;
                    }
                }

                if (finish)
                {
                    break;
                }
            }

            // Only selected cells in the 计算式 column count. For example, selecting 计算式 in rows 2
            // and 5 plus a name cell in row 3 updates rows 2 and 5 only.
            List<int> rowList = new List<int>();
            foreach (DataGridViewCell cell in dgv_data.SelectedCells)
            {
                if (dgv_data.Columns[cell.ColumnIndex].HeaderText == "计算式")
                {
                    if (!rowList.Contains(cell.RowIndex))
                        rowList.Add(cell.RowIndex);
                }
            }

            DataTable dt = dgv_data.DataSource as DataTable;
            string type = "";
            foreach (int item in rowList)     //选择的回路行数赋计算式和代码属性
            {
                dt.Rows[item]["计算式"] = calcRule;
                dgv_data.Rows[item].Cells["计算式"].Style.BackColor = Color.Red;
                var model = dt.Rows[item]["model"] as WeakCurrentModel;
                // A row without a model gets a new WeakCurrentModel so the formula and location
                // have somewhere to be stored.
                if (model == null)
                {
                    model = new WeakCurrentModel();
                    dt.Rows[item]["model"] = model;
                }

                model.type = type;
                model.ExtCalc = calcRule;
                // The location array is rebuilt from scratch: slot 0 holds the formula index, slot
                // 1 stays null and slot 2 is a new empty dictionary. Any drawing items previously
                // stored for the row are dropped.
                object[] locations = new object[3];
                locations[0] = comboBox1.SelectedIndex;
                locations[2] = new Dictionary<string, List<DBResult>>();
                model.location = StaticHelper.BinarySerialize(locations);
            }
        }

        private void btn_AddRow_Click(object sender, EventArgs e)
        {
            InsertRows(1);
        }

        private void btn_GetLoopName_Click(object sender, EventArgs e)
        {
            // As with the start point, the command key is set before validation.
            lastCADCommandkey = enum_CADCommandKey.READ_CIRCUIT;
            if (dgv_data.SelectedCells.Count == 0)
            {
                DialogResult dr = NoticeBox.ShowBox("请选择有效数据！");
            }
            else
            {
                // Reading is allowed only when the selected node's parent text is in
                // StaticHelper.WeakCurrentWireStockTextures. A missing node or parent gets the
                // same message.
                if (thisnode == null || thisnode.Parent == null ||
                    !StaticHelper.WeakCurrentWireStockTextures.Contains(thisnode.Parent.Text))
                {
                    NoticeBox.ShowBox("只能在“报警”和“弱电”中读取回路!");
                    return;
                }
                int index = dgv_data.SelectedCells[0].RowIndex;
                // Only the first selected cell is checked, and its column index must be 0, 1 or 3.
                if (dgv_data.Columns[dgv_data.SelectedCells[0].ColumnIndex].Index != 0 &&
                    dgv_data.Columns[dgv_data.SelectedCells[0].ColumnIndex].Index != 1 &&
                    dgv_data.Columns[dgv_data.SelectedCells[0].ColumnIndex].Index != 3)
                {
                    NoticeBox.ShowBox("只能在名称列上读取回路!");
                    return;
                }
                // The GetText command receives the text colour's RGB value, true and 1, with
                // GetLoopName as the callback.
                DBFunction.func_SendCommand(GetLoopName,
                    "GetText", this, true, true, true,
                    new object[] { CADLocation.DefineAttribute.colorattr.textColor.GetRGB(), true, 1 });
            }
        }


        private void bt_tools_Click(object sender, EventArgs e)
        {
            // The toolbox opens only when exactly one cell is selected and it lies in the 计算式
            // column.
            if (dgv_data.SelectedCells.Count == 1 &&
                dgv_data.Columns[dgv_data.SelectedCells[0].ColumnIndex].HeaderText == "计算式")
            {
                // An owned toolbox that is already open is reused. If its frmname is not 弱电智能化,
                // the user is told to close it and no new toolbox is created.
                foreach (Form item in OwnedForms)
                {
                    if (item is 工具箱)
                    {
                        if ((item as 工具箱).frmname != "弱电智能化")
                        {
                            NoticeBox.ShowBox(string.Format("当前工具箱属于“{0}”，请关闭后重新打开!", (item as 工具箱).frmname));
                            item.BringToFront();
                            item.Focus();
                            return;
                        }

                        item.BringToFront();
                        item.Focus();
                        return;
                    }
                }

                // The toolbox gets the SQLite file name without its extension, so a path ending in
                // abc.db gives abc. It reports back through toolsAction.
                FileInfo file = new FileInfo(SqliteHelper.Instance.path);

                工具箱 tool = new 工具箱("弱电智能化", Path.GetFileNameWithoutExtension(file.Name));
                tool.Owner = this;
                tool.action = toolsAction;
                tool.Show();
            }
        }

        /// <summary>
        /// 详细数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button9_Click(object sender, EventArgs e)
        {
            // Shows the recognised items of the single selected row. The location is converted
            // back with StaticHelper.BinaryDeserialize, and slot 2 must hold the DBResult dictionary.
            if (dgv_data.SelectedCells.Count == 1)
            {
                var model = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value;
                if (model != null)
                {
                    var elm = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value as WeakCurrentModel;
                    if (elm != null)
                    {
                        if (elm.location != null)
                        {
                            object[] result = StaticHelper.BinaryDeserialize(elm.location) as object[];
                            if ((result != null) && (result[2] != null))
                            {
                                var dic = result[2] as Dictionary<string, List<DBResult>>;
                                if (dic == null) return;
                                // An owned window named 详细数据 is refreshed with the new dictionary
                                // instead of opening a second one.
                                foreach (Form f in OwnedForms)
                                {
                                    if (f.Name == "详细数据")
                                    {
                                        (f as 详细数据).update(0, 0, dic);
                                        f.Focus();
                                        return;
                                    }
                                }

                                详细数据 formd = new 详细数据(0, 0, dic);
                                formd.Owner = this;
                                formd.Show();
                            }
                        }
                    }
                    
                }
            }
        }

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            // Works on the whole grid, passing the WeakCurrentModel type name to
            // DBFunction.ReplaceDetected.
            DBFunction.ReplaceDetected(this, dgv_data, "WeakCurrentModel");
        }

        private void btn_replenish_Click(object sender, EventArgs e)
        {
            // At least one cell must be selected before the grid is passed to
            // DBFunction.AppendDetected.
            if (dgv_data.SelectedCells.Count>0)
            {
                DBFunction.AppendDetected(this, dgv_data, "WeakCurrentModel");
            }
        }

        private void btn_deleteLine_Click(object sender, EventArgs e)
        {
            if (dgv_data.SelectedCells.Count > 0)
            {
                // Only the row of the first selected cell is processed.
                var dgvr = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex];

                var model = dgvr.Cells["model"].Value as WeakCurrentModel;
                if (model != null)
                {
                    // Deletion needs a dictionary in slot 2 of the row's location. When the
                    // location converts to null the user is told the circuit has no recognised
                    // items, but a non-array value or a missing dictionary ends without a message.
                    var location = StaticHelper.BinaryDeserialize(model.location);
                    if (location != null)
                    {
                        object[] updatelocation = location as object[];
                        if (updatelocation != null)
                        {
                            Dictionary<string, List<DBResult>> dicresult = updatelocation[2] as Dictionary<string, List<DBResult>>;
                            if (dicresult != null) DBFunction.Delete(this, dgv_data, dicresult);
                        }
                    }
                    else
                    {
                        NoticeBox.ShowBox("此回路没有识别的图元,无法进行删除操作");
                    }
                }
            }
        }
    }
}
