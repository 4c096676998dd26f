/*
 * Implements the item grid's event handling: drag-filling rows on mouse up, tracking which cell is
 * being edited, moving a row's location blob through the text editor, committing an open floating
 * text box on scroll, and showing totals for selected formulas. The handlers share form state.
 * selectRowIndex and selectCellIndex are recorded on edit and double-click and read when a
 * control-drag ends; startCell and DragValue give the drag origin; allpositionindexs supplies new
 * step numbers. EditingControlShowing attaches the editor handlers and loads the row's location
 * into edit.Tag, and editControl_VisibleChanged detaches them and writes that location back when
 * the editor closes.
 */
using Calculator;
using MouseKeyboardActivityMonitor;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
    public  partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Finishes a control-drag: fills the rows from the drag origin down to the released row,
        /// either renumbering circuits in column 0 or copying one column's value with its circuit,
        /// floor, step and location. Nothing happens unless isControlDown was set before the mouse
        /// went up.
        /// </summary>
        private void dgv_data_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (isControlDown)
            {
            
                int startColumnIndex = this.selectCellIndex;
                int startRowIndex = this.selectRowIndex;
                // Clicks on header cells report index -1 and do no fill, but isControlDown is
                // still cleared below.
                if ( e.RowIndex != -1 && e.ColumnIndex != -1 )
                {
                    // The circuit branch applies only when the drag began in column 0 and that
                    // column is the circuit column.
                    if (startColumnIndex == 0 && dgv_data.Columns[0].HeaderText == "回路")
                    {
                        var start = DragValue as DataGridViewCell;
                        var oldValue = start.Value;
                        var newValue = string.Empty;
                        if (oldValue != null)
                            newValue = oldValue.ToString();
                        var regexString = @"\d+";

                        Regex reg = new Regex(regexString);
                     
                        MatchCollection ma = reg.Matches(newValue);

                        var oldstring = newValue;
                        // An empty origin becomes "W1", and a value without digits gets a "1"
                        // appended, so GetNextLoopStr always starts from a numbered string. For
                        // example, "WA" becomes "WA1".
                        if (string.IsNullOrEmpty(oldstring))
                        {
                            string defaultstring = "W1";
                            dgv_data.Rows[startRowIndex].Cells[0].Value = defaultstring;
                            oldValue = defaultstring;
                          
                        }
                        else
                        {
                          
                            if (ma.Count==0)//没数字的字符串，追加
                            {
                                string defaultstring = string.Format("{0}1", oldstring);
                                dgv_data.Rows[startRowIndex].Cells[0].Value = defaultstring;
                                oldValue = defaultstring;
                            }
                        }


                        // Each row gets the successor of the row above it, so a drag from row 2 to
                        // row 5 writes rows 3, 4 and 5 from successive GetNextLoopStr calls. A
                        // drag upward makes the loop run zero times.
                        for (int i = startRowIndex; i < e.RowIndex; i++)
                        {
                            string nextnumber = GetNextLoopStr(oldValue);
                            oldValue = nextnumber;
                            dgv_data.Rows[i+1].Cells[0].Value = oldValue;
                        }

                    }
                    else
                    {
                        // The origin row's circuit and floor are read here so they can be copied
                        // into empty cells of the filled rows.
                        object cableHead = null;
                        object floor = null;
                        bool isContain = dgv_data.Columns.Contains("回路");
                        if (isContain)
                            cableHead = dgv_data.Rows[startCell.RowIndex].Cells["回路"].Value;
                        if (dgv_data.Columns.Contains("楼层"))
                            floor = dgv_data.Rows[startCell.RowIndex].Cells["楼层"].Value;

                        int lastNumber = -1;
                        // After the leading 'W' is trimmed, a value that does not parse leaves
                        // lastNumber at 0 through TryParse. Only an empty circuit keeps the -1
                        // that turns off circuit continuation below.
                        if (cableHead != null && !string.IsNullOrEmpty(cableHead.ToString()))
                        {
                            string lastNumberString = cableHead.ToString().Trim().TrimStart('W');
                            int.TryParse(lastNumberString, out lastNumber);
                        }
                        var target = dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        // Min and max let the drag run in either direction: the topmost row is the
                        // source, and every row below it up to the other end is filled.
                        int minRowIndex = Math.Min(startCell.RowIndex, target.RowIndex);
                        int maxRowIndex = Math.Max(startCell.RowIndex, target.RowIndex);
                        DataTable dt = dgv_data.DataSource as DataTable;
                        if (dt == null)
                            return;

                        // Builds one location blob for all filled rows from the source row's base
                        // model. Element 2 of the deserialized array is cleared before
                        // reserializing, and if any step fails, loc stays null.
                        byte[] loc = null;
                        var weak = dt.Rows[minRowIndex]["model"];
                        if (weak != null)
                        {


                            if (weak is WeakCurrentModel weakCurrent)
                            {
                                weakCurrent = weakCurrent.GetBaseModel();

                                weak = weakCurrent.location.DZDeserialize();

                                if (weak != null)
                                {
                                    var locationArray = weak as object[];
                                    if (locationArray != null)
                                    {

                                        locationArray[2] = null;
                                        loc = locationArray.DZSerialize();
                                    }

                                }
                            }




                        }
                        object cablehead = null;
                        if (dt.Columns.Contains("回路"))
                            cablehead = dt.Rows[minRowIndex]["回路"];

                        // Rows are addressed by the same index in the DataTable and in the grid,
                        // which assumes the grid shows the table's rows in order.
                        for (int i = minRowIndex + 1; i <= maxRowIndex; i++)
                        {
                            // Step and specification cells are never copied, because each row
                            // keeps its own.
                            if (dt.Columns[startCell.ColumnIndex].ColumnName != ("步骤") && dt.Columns[startCell.ColumnIndex].ColumnName != "规格")//不复制步骤和规格
                            {
                                dt.Rows[i][startCell.ColumnIndex] = dt.Rows[minRowIndex][startCell.ColumnIndex];//目标复制拖动目标格

                                if (dt.Columns[startCell.ColumnIndex].ColumnName == ("计算式"))
                                {
                                    if (dt.Columns.Contains("步骤"))
                                    {
                                        object endload = dt.Rows[i]["步骤"];
                                        // Only rows without a step get a new one. The model is
                                        // taken from the filled grid row, and a new
                                        // model is created when that cell is empty or holds
                                        // something other than a WeakCurrentModel.
                                        if (endload == null || string.IsNullOrEmpty(endload.ToString()))//没有回路的
                                        {
                                            object weakobj = dgv_data.Rows[i].Cells["model"].Value;

                                            WeakCurrentModel weakcurrent = null;
                                            if (weakobj == null || weakobj == DBNull.Value)
                                            {
                                                weakcurrent = new WeakCurrentModel();
                                                weakcurrent.ID = Guid.NewGuid().ToString();
                                                weakcurrent.TextureID = (thisnode.Tag as WeakCurrentBasicModel).ID;
                                                if (dgv_data.Rows[i].Cells["规格"].Value != null)
                                                    weakcurrent.specifications = dgv_data.Rows[i].Cells["规格"].Value.ToString();
                                                dt.Rows[i]["model"] = weakcurrent;
                                                weakobj = weakcurrent;

                                            }


                                            weakcurrent = weakobj as WeakCurrentModel;
                                            if (weakcurrent == null)
                                            {
                                                weakcurrent = new WeakCurrentModel();
                                                weakcurrent.ID = Guid.NewGuid().ToString();

                                                weakcurrent.TextureID = (thisnode.Tag as WeakCurrentBasicModel).ID;
                                                if (dgv_data.Rows[i].Cells["名称"].Value != null)
                                                    weakcurrent.specifications = dgv_data.Rows[i].Cells["名称"].Value.ToString();
                                                weakcurrent.endload = allpositionindexs.Max().ToString();
                                                dt.Rows[i]["model"] = weakcurrent;



                                            }

                                            //将回路组中加入末端
                                            allpositionindexs.Add((allpositionindexs.Max() + 1));
                                            weakcurrent.endload = allpositionindexs.Max().ToString();
                                            dt.Rows[i]["步骤"] = string.Format("({0})", weakcurrent.endload);
                                        }

                                    }

                                }

                                var newrowobj = dt.Rows[i];
                                MatchCableHead(newrowobj, -1);

                                //将一行的回路克隆到第二行
                                if (lastNumber != -1 && dt.Columns.Contains("回路"))
                                {

                                    cablehead = GetNextLoopStr(cablehead);
                                    if (dt.Rows[i]["回路"] == null || string.IsNullOrEmpty(dt.Rows[i]["回路"].ToString().Trim()))
                                        dt.Rows[i]["回路"] = cablehead;
                                }
                                if (dt.Columns.Contains("楼层"))
                                {
                                    // The origin's floor is written only into rows whose floor is
                                    // blank after trimming.
                                    if (!(dt.Rows[i]["楼层"] != null && !string.IsNullOrEmpty(dt.Rows[i]["楼层"].ToString().Trim())))
                                        dt.Rows[i]["楼层"] = floor;

                                    // The formula block runs only when a floor column exists and
                                    // the drag started in the formula column.
                                    if (startCell.ColumnIndex == dgv_data.Columns["计算式"].Index)
                                    {
                                        var calcText = dt.Rows[i]["计算式"];
                                        if (calcText == null)
                                        {
                                            dgv_data.Rows[i].Cells["计算式"].Style.BackColor = Color_Default;
                                        }
                                        bool isOK = false;
                                        // Formulas that fail to evaluate are shown in red, and
                                        // empty ones keep the default colour.
                                        string result = Calculator.Calculator.GetCalc(calcText.ToString(), ref isOK);
                                        dgv_data.Rows[i].Cells["计算式"].Style.BackColor = (!isOK && !string.IsNullOrEmpty(calcText.ToString())) ? Color.Red : Color_Default;

                                        dgv_data.Rows[i].Cells["计算式"].Value = calcText;
                                        // Runs the normal end-of-edit handling for each filled
                                        // row, as if the user had typed the formula there.
                                        dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(dgv_data.Columns["计算式"].Index, i));

                                        var loadmodel = newrowobj["model"] as WeakCurrentModel;
                                        if (loadmodel == null)
                                        {
                                            loadmodel = new WeakCurrentModel();
                                            loadmodel.ID = Guid.NewGuid().ToString();
                                            newrowobj["model"] = loadmodel;
                                        }

                                        // Every filled row gets the shared location blob and
                                        // firsttype, and a model is created if the row has none.
                                        loadmodel.location = loc;
                                        loadmodel.type = firsttype;
                                    }
                                }
                            }

                        }

                    }



                }
               isControlDown = false;

            }

        }

        /// <summary>
        /// Builds a new Step from DBFunction.GetCenter each time the grid gets focus. A null center
        /// leaves the previous Step in place, and exceptions are logged as warnings rather than
        /// thrown.
        /// </summary>
        private void dgv_data_GotFocus(object sender, EventArgs e)
        {
          
            try
            {
                var _center = DBFunction.GetCenter();
                if (_center != null)
                {
                    step = new Step(_center);
                }
            }
            catch (Exception ex)
            {
                StaticHelper.WriteLog(ex, null, EventLogEntryType.Warning);
            }
        }



        private void dgv_data_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Editing is refused when no tree node with a parent is selected, and for the
            // annotation column.
            if (thisnode == null || thisnode.Parent == null || dgv_data.Columns[e.ColumnIndex].HeaderText == "标注")
            {
                e.Cancel = true;
            }
            else if (!StaticHelper.WeakCurrentWireStockTextures.Contains(thisnode.Parent.Text))
            {

                // For textures outside WeakCurrentWireStockTextures, the row is remembered and
                // both selected values are reset to a fixed GUID string before the edited column's
                // current value is captured, so a value left from an earlier edit is never used.
                selectRowIndex = e.RowIndex;
                thisselectedSpecificationsname = "E889804C-518E-44B1-9C5B-0C2A8725E005";
                thisselectedSpecificationscalc = "E889804C-518E-44B1-9C5B-0C2A8725E005";

                if (dgv_data.Columns[e.ColumnIndex].Name == "规格")
                {
                    thisselectedSpecificationsname = Convert.ToString(dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                }
                else if (dgv_data.Columns[e.ColumnIndex].Name == "计算式")
                { thisselectedSpecificationscalc = Convert.ToString(dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value); }

            }
        }

        /// <summary>
        /// On a double-click, the clicked cell is recorded, any open editor's location is handed to
        /// Add_BlockToCenter, the specification or formula text is captured, and AddTextBox is
        /// opened.
        /// </summary>
        private void dgv_data_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
              
          
                var dgv = sender as DataGridView;
                selectRowIndex = e.RowIndex;
                selectCellIndex = e.ColumnIndex;

                if (edit != null)
                    Add_BlockToCenter(edit, true);
                if (dgv_data.Columns[e.ColumnIndex].Name == "规格")
                {
                        this.thisselectedSpecificationsname = Convert.ToString(dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                }
                else if (dgv_data.Columns[e.ColumnIndex].Name == "计算式")
                {

                      this.thisselectedSpecificationscalc = Convert.ToString(dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                }
                AddTextBox();
              
            }

        }
        private void dgv_data_Scroll(object sender, ScrollEventArgs e)
        {


            // When a floating text box is open, an Enter key is routed through textBox_KeyDown,
            // the same path as pressing Enter in it.
            if (textBox != null)
            {
                object obj = null;
                textBox_KeyDown(obj, new KeyEventArgs(Keys.Enter));
             
            }

        }


        /// <summary>
        /// Adds all non-empty formulas in the selected formula cells into one expression and shows
        /// the sum, average and count. For example, "2*3" and "4" become "2*3+4" = 10, with an
        /// average of 5 over 2 rows.
        /// </summary>
        private void dgv_data_SelectionChanged(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Text = string.Empty;
            if (dgv_data != null)
            {
                DataGridViewSelectedCellCollection SelectedCellCollection = dgv_data.SelectedCells;
                if (SelectedCellCollection != null)
                {
                    List<string> exps = new List<string>();
                    foreach (DataGridViewCell SelectedCell in SelectedCellCollection)
                    {
                        if (dgv_data.Columns[SelectedCell.ColumnIndex].HeaderText.Contains("计算式"))
                        {
                            string valString = SelectedCell.Value != null ? SelectedCell.Value.ToString().Trim() : "";
                            if (!string.IsNullOrEmpty(valString))
                                exps.Add(SelectedCell.Value.ToString().Trim());
                        }



                    }

                    bool isOk = false;
                    string result = Calculator.Calculator.GetCalc(string.Join("+",exps), ref isOk);

                    if (isOk)
                    {
                        toolStripStatusLabel1.ForeColor = Color.Black;
                        // The average divides the evaluated sum by the number of non-empty
                        // formulas, not by the number of selected cells.
                        toolStripStatusLabel1.Text = string.Format("合计：{0}，平均值：{1}，数据有效行数：{2}", result, (double.Parse(result) / exps.Count), exps.Count);
                    }
                    else
                    {
                        //如果bool值不正确的话字体会显示红色
                        toolStripStatusLabel1.ForeColor = Color.Red;
                        // The label turns red, but the text is cleared, so a failed evaluation
                        // shows nothing.
                        toolStripStatusLabel1.Text = string.Empty;
                    }
                }
                else
                    toolStripStatusLabel1.Text = string.Empty;
            }
            else
                toolStripStatusLabel1.Text = string.Empty;
        }


        /// <summary>
        /// Runs when a cell editor opens. The row gets a model if it lacks one, and the model's
        /// deserialized location is held in edit.Tag for the duration of the edit.
        /// </summary>
        private void dgv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            edit = (e.Control as DataGridViewTextBoxEditingControl);

            var model = dgv_data.Rows[dgv_data.CurrentCell.RowIndex].Cells["Model"].Value;
            if (model == null ||model == DBNull.Value)
            {
                WeakCurrentModel w = new WeakCurrentModel();
                w.ID =Guid.NewGuid().ToString();
                w.TextureID = (thisnode.Tag as WeakCurrentBasicModel).ID;
               dgv_data.Rows[dgv_data.CurrentCell.RowIndex].Cells["Model"].Value =model =  w;
            }

           
                edit.Tag =( model as WeakCurrentModel).location.DZDeserialize();








            // These handlers are removed in editControl_VisibleChanged when the editor hides, so a
            // reused editing control does not pile up subscriptions.
            edit.KeyPress += editControl_KeyPress;
            edit.KeyDown += editControl_KeyDown;
            edit.VisibleChanged += editControl_VisibleChanged;
            SetControl(null);

        }


        /// <summary>
        /// When the editor hides, the handlers are detached, the location is passed to
        /// Add_BlockToCenter, and the possibly changed edit.Tag is serialized back into the row's
        /// model.
        /// </summary>
        private void editControl_VisibleChanged(object sender, EventArgs e)
        {
            if (edit != null)
            {
                if (!edit.Visible)
                {
                    edit.KeyPress -= editControl_KeyPress;
                    edit.KeyDown -= editControl_KeyDown;
                    edit.VisibleChanged -= editControl_VisibleChanged;
                    Add_BlockToCenter(edit, true);
                  var  model = dgv_data.Rows[edit.EditingControlRowIndex].Cells["Model"].Value;
                    WeakCurrentModel wc = null;
                  if (model != null&& model != DBNull.Value)
                    wc = model as WeakCurrentModel;
                   
                    string text = string.Empty;
                    string textColumn = "";
                    // The name column takes priority over the specification column as the text for
                    // a newly created model.
                    if (dgv_data.Columns.Contains("名称"))
                    {
                        textColumn = "名称";
                    }else if (dgv_data.Columns.Contains("规格"))
                    {
                        textColumn = "规格";
                    }
                    object _text = dgv_data.Rows[edit.EditingControlRowIndex].Cells[textColumn].Value;
                    if (_text != null)
                        text = _text.ToString();
                    if (wc == null)
                    {
                        // Unlike the other places that create models, this one also sets SystemID
                        // from com_System and takes TextureID from the node's TextureID field.
                        wc = new WeakCurrentModel
                        {
                            ID = Guid.NewGuid().ToString(),

                            SystemID = (com_System.SelectedItem as SystemModel).ID,

                            TextureID = (thisnode.Tag as WeakCurrentBasicModel).TextureID,
                            specifications = text
                        };

                        dgv_data.Rows[edit.EditingControlRowIndex].Cells["model"].Value = wc;
                    }
                    wc.location = edit.Tag.DZSerialize();
                    // Clearing Tag and edit marks that no edit is active, so later double-clicks
                    // and grid edits skip Add_BlockToCenter.
                    edit.Tag = null;
                    edit = null;
                    SetControl(null);
                };
            }


        }


        /// <summary>
        /// Subscribed while the editor is shown. It does nothing with the keys.
        /// </summary>
        private void editControl_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
    }
}
