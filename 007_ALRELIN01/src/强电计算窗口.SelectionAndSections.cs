/*
 * Handles the events of the heavy-current calculation window. Selecting grid cells adds up their
 * formulas with the Calculator. Editing a formula cell hooks key and mouse handlers onto the
 * reused text box. While they are hooked, F1 and F2 hide the window, take a length or a count from
 * the CAD drawing and splice it in at the caret, recording each result in the edit box's Tag.
 * Closing the editor unhooks them and writes that Tag back to the row's model. Menu items add
 * numbered system-diagram sections and distribution boxes to the tree and save them in one encoded
 * dictionary record per system.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Jalrelio;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using EnumCollection;
using System.Data.SQLite;
using Calculator;
using CADLocation;


namespace ALRELIN._0._1
{
    /// <summary>
    /// 强电计算书
    /// </summary>
    public partial class 强电计算窗口 : System.Windows.Forms.Form, IMessageFilter
    {
        #region 事件


        /// <summary>
        /// Only columns whose header contains 计算式 count, and blank cells are skipped. The formulas
        /// are joined with "+" into one expression, so selecting "2*3" and "4" evaluates "2*3+4" =
        /// 10, shown with average 10/2 = 5 and 2 valid rows.
        /// </summary>
        private void dgv_data_SelectionChanged(object sender, EventArgs e)
        {
            // The status is cleared first, so an early return or a calculator error never leaves
            // an old total showing.
            SetStripStatus(null);
            if (dgv_data == null)
            {
                return;
            }
            DataGridViewSelectedCellCollection cells = dgv_data.SelectedCells;
            if (cells == null)
            {
                return;
            }
            List<string> input = new List<string>();
            foreach (DataGridViewCell cell in cells)
            {
                if (!dgv_data.Columns[cell.ColumnIndex].HeaderText.Contains("计算式")) { continue; }
                if (cell.Value == null || String.IsNullOrEmpty(cell.Value.ToString().Trim()))
                {
                    continue;
                }
                input.Add(cell.Value.ToString().Trim());
            }
            bool iserr = false;
            // GetCalc sets iserr when the joined expression evaluates; otherwise the status
            // stays empty.
            string calc = Calculator.Calculator.GetCalc(String.Join("+", input), ref iserr);
            if (iserr)
            {
                // The average divides by the number of non-blank formula cells, not by the number
                // of selected cells.
                SetStripStatus(String.Format("合计：{0}，平均值：{1}，数据有效行数：{2}", calc, double.Parse(calc) / input.Count, input.Count), Color.Black);
            }
            else
            {
                SetStripStatus(null);
            }
        }




        /// <summary>
        /// Runs when a cell editor opens. It records the row and detaches CellClick for the
        /// duration of the edit. It makes sure the row carries an ElectricalModel, then loads the
        /// model's decoded location into the editor's Tag and hooks the editor's events.
        /// </summary>
        private void dgv_data_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgv_data.CurrentCell.RowIndex != -1 && dgv_data.CurrentCell.ColumnIndex != -1)
            {
                CurrentRowIndex = dgv_data.CurrentCell.RowIndex;
                // CellClick is re-attached in editControl_VisibleChanged when the editor hides, so
                // these two must stay paired.
                dgv_data.CellClick -= dgv_data_CellClick;
                edit = e.Control as DataGridViewTextBoxEditingControl;
                SetControl(null);
                object model = dgv_data.Rows[CurrentRowIndex].Cells["Model"].Value;
                ElectricalModel tempModel = new ElectricalModel();
                // A row without a model gets a new one built from the bound DataRow at the same
                // index. Blank text columns become empty strings, and a blank 标注 defaults to
                // Sign.半开槽.
                if (model == null || model as ElectricalModel == null)
                {
                    DataTable data = dgv_data.DataSource as DataTable;
                    DataRow row = data.Rows[CurrentRowIndex];
                    tempModel.ID = Guid.NewGuid().ToString();
                    // thisnode must be a distribution-box node whose Tag is an
                    // ElectricalBasicModel; its ID links the new model to that box.
                    tempModel.TextureID = (thisnode.Tag as ElectricalBasicModel).ID;
                    tempModel.loop = row["回路"] == null || String.IsNullOrEmpty(row["回路"].ToString().Trim()) ? String.Empty : row["回路"].ToString();
                    tempModel.ExtName = row["名称"] == null || String.IsNullOrEmpty(row["名称"].ToString().Trim()) ? String.Empty : row["名称"].ToString();
                    tempModel.specifications = row["导管规格"] == null || String.IsNullOrEmpty(row["导管规格"].ToString().Trim()) ? String.Empty : row["导管规格"].ToString();
                    tempModel.endload = row["末端负荷"] != null && !String.IsNullOrEmpty(row["末端负荷"].ToString().Trim()) ? row["末端负荷"].ToString() : String.Empty;
                    tempModel.ExtCalc = row["计算式"] != null && !String.IsNullOrEmpty(row["计算式"].ToString().Trim()) ? row["计算式"].ToString() : String.Empty;
                    tempModel.sign = row["标注"] == null || String.IsNullOrEmpty(row["标注"].ToString().Trim()) ? Sign.半开槽 : (Sign)row["标注"];
                    tempModel.oprationType = OprationType.AutoMatic.ToString();
                    dgv_data.Rows[CurrentRowIndex].Cells["model"].Value = tempModel;
                }
                tempModel = dgv_data.Rows[CurrentRowIndex].Cells["model"].Value as ElectricalModel;
                // edit.Tag holds the decoded location for the whole edit. F1 and F2 add to it, and
                // editControl_VisibleChanged encodes it back into the model.
                edit.Tag = StaticHelper.BinaryDeserialize(tempModel.location);
                // The grid reuses one editing control, so these handlers are removed again when it
                // hides; otherwise each edit would add another subscription.
                edit.KeyDown += editControl_KeyDown;
                edit.VisibleChanged += editControl_VisibleChanged;
                edit.MouseCaptureChanged += edit_MouseCaptureChanged;
                edit.KeyUp += edit_KeyUp;

            }
        }


        /// <summary>
        /// Shift with Left or Right changes the text selection, so HighLight is called again for
        /// the new selection.
        /// </summary>
        void edit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Shift && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))
            {
                TextBox tb = sender as TextBox;
                this.HighLight(tb);
            }
        }

        /// <summary>
        /// Mouse capture changes when the user clicks or drags a selection in the box, so HighLight
        /// is refreshed then as well.
        /// </summary>
        void edit_MouseCaptureChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            this.HighLight(tb);
        }




        /// <summary>
        /// Fires when the editor hides at the end of an edit. It reverses every subscription made
        /// in dgv_data_EditingControlShowing and restores CellClick. It then stores the Tag back
        /// into the row's ElectricalModel through BinarySerialize.
        /// </summary>
        private void editControl_VisibleChanged(object sender, EventArgs e)
        {
            if (edit != null && !edit.Visible)
            {
                edit.KeyDown -= editControl_KeyDown;
                edit.VisibleChanged -= editControl_VisibleChanged;
                edit.MouseCaptureChanged -= edit_MouseCaptureChanged;
                edit.KeyUp -= edit_KeyUp;
                dgv_data.CellClick += new DataGridViewCellEventHandler(dgv_data_CellClick);
                // Called while edit still refers to the control, before edit is cleared below.
                this.Add_BlockToCenter(edit);
                object model = dgv_data.Rows[edit.EditingControlRowIndex].Cells["Model"].Value;
                if (model != null && model as ElectricalModel != null)
                {
                    ElectricalModel tempModel = model as ElectricalModel;
                    tempModel.location = StaticHelper.BinarySerialize(edit.Tag);
                }
                // Tag and edit are cleared because the same control will be handed out for the
                // next cell.
                edit.Tag = null;
                edit = null;
                SetControl(null);
            }
        }




        /// <summary>
        /// Acts only in the column named 计算式. Digit, decimal-point and Backspace keys maintain
        /// keydownlist as a list of typed characters. Any other key calls Add_BlockToCenter and
        /// then checks for the F1 and F2 CAD commands.
        /// </summary>
        void editControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (dgv_data.Columns[dgv_data.CurrentCell.ColumnIndex].Name == "计算式")
            {
                // 48–57 are the virtual-key codes of the top-row digits; with Shift held they type
                // symbols, so they are not recorded.
                if ((e.KeyValue >= 48 && e.KeyValue <= 57))
                {

                    if (!e.Shift) keydownlist.Add((e.KeyValue - 48).ToString());
                }
                else if (e.KeyValue >= 96 && e.KeyValue <= 105)
                {
                    keydownlist.Add((e.KeyValue - 96).ToString());
                }
                else if (e.KeyValue == 110 || e.KeyValue == 190)
                {
                    keydownlist.Add(".");
                }
                else if (e.KeyValue == 8)
                {
                    if (keydownlist != null && keydownlist.Count > 0)
                        keydownlist.RemoveAt(keydownlist.Count - 1);
                }
                else
                {
                    this.Add_BlockToCenter(edit);
                    
                    // F1 hides the window so the drawing can be used. It measures a length for the
                    // selected tree node and the 名称 of row selectRowIndex.
                    if (e.KeyCode == Keys.F1)
                    {
                        try
                        {
                            this.Hide();
                            DBResult result = DBFunction.func_MesureLength(this, tree_EleBox.SelectedNode.Text, dgv_data.Rows[selectRowIndex].Cells["名称"].Value, null);
                            // Only a JustOnce result is inserted; any other state leaves the text
                            // unchanged.
                            if (result.state == DBResultState.JustOnce)
                            {
                                // The selected text is removed and the result inserted at the
                                // caret. func_InsertResult returns the inserted length, which
                                // places the caret after it. For example, with "1+2+3" and "2"
                                // selected (start 2), a 4-character result leaves the caret at 6.
                                string txt = edit.Text;
                                int index = edit.SelectionStart;
                                string str = edit.SelectedText;
                                txt = txt.Remove(index, str.Length);
                                int length = PBFunc.func_InsertResult(result.Result, index, ref txt);
                                edit.Text = txt;
                                edit.SelectionStart = index + length;
                                if (edit.Tag != null)
                                {
                                    // The Tag is a three-slot object array whose slot 2 maps an
                                    // action name to its list of results. Missing parts are
                                    // created here, and the length result is appended under 量取长度.
                                    object[] obj = edit.Tag as object[];
                                    if (obj == null) obj = new object[3];
                                    if (obj[2] == null) obj[2] = new Dictionary<string, List<DBResult>>();
                                    Dictionary<string, List<DBResult>> Dic = obj[2] as Dictionary<string, List<DBResult>>;
                                    if (!Dic.ContainsKey("量取长度")) Dic.Add("量取长度", new List<DBResult>());
                                    Dic["量取长度"].Add(result);
                                    obj[2] = Dic;
                                    edit.Tag = obj;
                                    ElectricalModel wcmodel = dgv_data.Rows[edit.EditingControlRowIndex].Cells["model"].Value as ElectricalModel;
                                    // The encoded location is written to the row's model
                                    // immediately, before SetLocation is given the result.
                                    wcmodel.location = StaticHelper.BinarySerialize(obj);
                                    SetLocation(result, wcmodel, "量取长度");
                                }
                            }
                            // Showing the window and bringing it to the foreground returns control
                            // to the user after the CAD interaction.
                            this.Show();
                            SetForegroundWindow(this.Handle);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("There is a error in this application");
                            ex.Data.Remove(ex.Data.Count - 1);
                            this.Show();
                            SetForegroundWindow(this.Handle);
                            NoticeBox.ShowBox(ex.Message);
                        }
                    }
                    else if (e.KeyCode == Keys.F2)
                    {
                        // F2 works like F1 but counts picked items through func_Click, and it
                        // records the result under 统计个数.
                        try
                        {
                            this.Hide();
                            DBResult result = DBFunction.func_Click(this, tree_EleBox.SelectedNode.Text, dgv_data.Rows[selectRowIndex].Cells["名称"].Value, null, 1, null);
                            if (result.state == DBResultState.JustOnce)
                            {
                                string txt = edit.Text;
                                int index = edit.SelectionStart;
                                string str = edit.SelectedText;
                                txt = txt.Remove(index, str.Length);
                                int length = PBFunc.func_InsertResult(result.Result, index, ref txt);
                                edit.Text = txt;
                                edit.SelectionStart = index + length;

                                if (edit.Tag != null)
                                {
                                    object[] obj = edit.Tag as object[];
                                    if (obj == null) obj = new object[3];
                                    if (obj[2] == null) obj[2] = new Dictionary<string, List<DBResult>>();
                                    Dictionary<string, List<DBResult>> Dic = obj[2] as Dictionary<string, List<DBResult>>;
                                    if (!Dic.ContainsKey("统计个数")) Dic.Add("统计个数", new List<DBResult>());
                                    Dic["统计个数"].Add(result);
                                    obj[2] = Dic;
                                    edit.Tag = obj;
                                    ElectricalModel wcmodel = dgv_data.Rows[edit.EditingControlRowIndex].Cells["model"].Value as ElectricalModel;
                                    wcmodel.location = StaticHelper.BinarySerialize(obj);
                                    SetLocation(result, wcmodel, "统计个数");
                                }
                            }
                            this.Show();
                            SetForegroundWindow(this.Handle);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("There is a error in this application");
                            ex.Data.Remove(ex.Data.Count - 1);
                            this.Show();
                            SetForegroundWindow(this.Handle);
                            NoticeBox.ShowBox(ex.Message);
                        }
                    }
                    else if (e.KeyCode == Keys.F3)
                    {

                    }
                    else if (e.KeyCode == Keys.F4)
                    {

                    }
                    else if (e.KeyCode == Keys.F5)
                    {

                    }
                }
            }
        }


        /// <summary>
        /// Numbers the new section from the existing numeric suffixes; suffixes that are not
        /// numbers are ignored. Each match sets index to at least the suffix and then adds one.
        /// Sections 1 and 2 give 3, while sections 5 then 1 give 7, so the result is always above
        /// the largest suffix.
        /// </summary>
        private void 新建系统图分部ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = 1;
            foreach (TreeNode node in tree_EleBox.Nodes)
            {
                if (node.Text.Contains("系统图分部"))
                {
                    string str = node.Text.Replace("系统图分部", String.Empty);
                    #region 去除自定义编号的 系统图分部
                    int result = -1;
                    if (!int.TryParse(str, out result))
                    {
                        continue;
                    }
                    if (result > index)
                    {
                        index = result;
                    }
                    index++;
                    #endregion
                }
            }
            TreeNode newNode = new TreeNode();
            newNode.Text = String.Format("系统图分部{0}", index);
            newNode.Tag = "系统图分部";
            tree_EleBox.Nodes.Add(newNode);
            #region 数据库中添加
            // The record (强电, 系统图分部) holds a nested dictionary: system ID, then section name, then
            // the list of boxes. It is created when the decoded value is missing.
            DictionaryModel model = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            Dictionary<String, Dictionary<String, List<ElectricalBasicModel>>> modelDic = StaticHelper.BinaryDeserialize(model.value) as Dictionary<String, Dictionary<String, List<ElectricalBasicModel>>>;
            if (modelDic == null) modelDic = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();
            string key = (com_System.SelectedItem as SystemModel).ID;
            if (!modelDic.ContainsKey(key)) modelDic.Add(key, new Dictionary<string, List<ElectricalBasicModel>>());
            // Dictionary.Add throws if this system already has a section with the same name.
            modelDic[key].Add(newNode.Text, new List<ElectricalBasicModel>());
            model.value = StaticHelper.BinarySerialize(modelDic);
            BllInstance.Dictionarybll.Save(model);
            #endregion

            newNode.ContextMenuStrip = contextMenuStrip_系统图分部;
            // Label editing is switched on and editing begins at once, so the user can type a real
            // name.
            if (!tree_EleBox.LabelEdit)
                tree_EleBox.LabelEdit = true;
            thisnode = tree_EleBox.SelectedNode = newNode;
            newNode.BeginEdit();

        }

        /// <summary>
        /// The node comes from the menu item's Tag, and only top-level section nodes can be
        /// renamed.
        /// </summary>
        private void 重命名系统图分部ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            TreeNode node = item.Tag as TreeNode;

            if (node != null && node.Parent == null)
            {
                node.BeginEdit();
            }

        }

        private void 修改名称ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void 移入其他系统ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only shows the NotImplementedException message.
            DialogResult result = MessageBox.Show(new NotImplementedException().Message);
        }


        /// <summary>
        /// Scans boxes still named 请输入配电箱名 for the largest numeric suffix and the largest orderID.
        /// Boxes 1 and 3 yield 请输入配电箱名4. A placeholder box without an orderID throws when Value is
        /// read.
        /// </summary>
        private void 添加配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int index = 0;  //普通下标，加1
            int order = 0;  //排序下标，自提
            foreach (TreeNode nd in tree_EleBox.Nodes)
            {
                foreach (TreeNode node in nd.Nodes)
                {
                    if (node.Text.Contains("请输入配电箱名"))
                    {
                        int result = -1;
                        if (int.TryParse(node.Text.Replace("请输入配电箱名", String.Empty), out result))
                        {
                            if (result > index)
                            {
                                index = result;
                            }
                        }
                        ElectricalBasicModel eamodel = node.Tag as ElectricalBasicModel;
                        int theorderID = eamodel.orderID.Value;
                        if (order < theorderID) order = theorderID;
                    }
                }
            }

            index++;

            TreeNode pnode = null;
            // With nothing selected the first section is used; an empty tree adds nothing.
            if (tree_EleBox.SelectedNode == null)
            {
                if (tree_EleBox.Nodes.Count == 0)
                    return;
                else
                    tree_EleBox.SelectedNode = tree_EleBox.Nodes[0];
            }

            // If a section is selected, the box goes under it; if a box is selected, it goes under
            // that box's section.
            if (tree_EleBox.SelectedNode.Tag.ToString() == "系统图分部")
                pnode = tree_EleBox.SelectedNode;
            else
                pnode = tree_EleBox.SelectedNode.Parent;

            ElectricalBasicModel model = new ElectricalBasicModel();
            model.ID = Guid.NewGuid().ToString();
            model.name = String.Format("请输入配电箱名" + index);
            model.Multiple = "1";   //手动输入的配电箱默认为1箱
            model.Retain = "1.5";   //配电箱默认保留层数为1.5层
            model.orderID = order;
            DictionaryModel dictmodel = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            // Adding fails when no section record exists yet.
            if (!(dictmodel != null && dictmodel.value != null && StaticHelper.BinaryDeserialize(dictmodel.value) != null))
            {
                throw new NullReferenceException("没有系统图分部为空，不能在空系统图分部下添加配电箱。");
            }
            string key = (com_System.SelectedItem as SystemModel).ID;
            Dictionary<String, Dictionary<String, List<ElectricalBasicModel>>> modelDic = StaticHelper.BinaryDeserialize(dictmodel.value) as Dictionary<String, Dictionary<String, List<ElectricalBasicModel>>>;
            // Throws if the current system or the section has no entry in the stored dictionary.
            modelDic[key][pnode.Text].Add(model);
            dictmodel.value = StaticHelper.BinarySerialize(modelDic);
            BllInstance.Dictionarybll.Save(dictmodel);

            TreeNode newNode = new TreeNode();
            newNode.Name = String.Format("node_{0}", model.ID);
            newNode.Text = model.name;
            newNode.Tag = model;
            pnode.Nodes.Add(newNode);
            newNode.ContextMenuStrip = contextMenuStrip_配电箱;
            newNode.Checked = true;
            thisnode = newNode;
            // The CAD command key and a simulated left click on the new node load it as the
            // current box. The red save button follows.
            lastCADCommandkey = enum_CADCommandKey.READ_POWER_DISTRIBUTION_BOX;
            tree_EleBox.ExpandAll();
            tree_EleBox.SelectedNode = newNode;
            this.tree_EleBox_NodeMouseClick(tree_EleBox, new TreeNodeMouseClickEventArgs(thisnode, MouseButtons.Left, 1, 0, 0));
            bt_Save.BackColor = System.Drawing.Color.Red;

            //===============================================     重新排序    ==============================
            List<string> idlist = new List<string>();
            // All box IDs are collected in tree order, and ResetOrderID stores that order.
            foreach (TreeNode nd in tree_EleBox.Nodes)
            {
                foreach (TreeNode node in nd.Nodes)
                {
                    idlist.Add((node.Tag as ElectricalBasicModel).ID);
                }
            }
            BllInstance.Projectbll.ResetOrderID(idlist.ToArray());
        }

        #endregion
    }
}
