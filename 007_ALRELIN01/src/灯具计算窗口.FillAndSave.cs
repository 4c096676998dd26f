/*
 * Fills cells of the light-fitting table from work done in the drawing, merges rows, and saves the
 * table. Each fill routine hides the window and calls DBFunction.func_MesureLength or
 * DBFunction.func_Click, passing either the selected system's text or the current row's height
 * text. An accepted result is appended to the edit control or cell with a "+" separator, and the
 * raw DBResult is kept in its Tag. The table is then flagged as changed: isChange is set and
 * btn_update turns red. SaveDataGridView clears that flag and writes a project record plus one
 * LampsModel per column, row and cell, with their tags. Merging folds the selected rows into the
 * topmost one.
 */
using CADLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 灯具计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// 插入或添加行或列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddRow_Click(object sender, EventArgs e)
        {
            // Hands off to the shared add/insert routine with the insert-row menu item; the "1"
            // argument is passed through as it stands.
            AddOrInsert_RowOrColumn(插入行ToolStripMenuItem,"1");
        }

        /// <summary>
        /// Works on the active edit control (editControl) and does nothing when there is none.
        /// </summary>
        private void Func_Length()
        {
            if (editControl != null)
            {
                // Row of the grid's current cell, read before the window is hidden.
                var selectedRowsCount = dataGridView1.CurrentCell.RowIndex;
                // The window is hidden while the user works in the drawing and is shown again
                // below whatever the outcome.
                this.Hide();
                String filterText = "";
                var noteIndex = -1;
                // Takes the first column whose header contains "距地高度"; if there is none, the index
                // stays -1 and the text stays empty.
                foreach (DataGridViewColumn item in dataGridView1.Columns)
                {
                    if (item.HeaderText.Contains("距地高度"))
                    {
                        noteIndex = item.Index;
                        break;
                    }
                }

                if (noteIndex > -1)
                {
                    filterText = dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString()) ? dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString() : "";
                }
                // The call gets the display text of the selected system.
                DBResult iresult = DBFunction.func_MesureLength(this, com_System.Text);
                if (iresult.state == DBResultState.yes)
                {
                    // Appends with "+": text "3.2" and result "4.5" give "3.2+4.5". Text that is
                    // empty or only whitespace is replaced by the result alone.
                    editControl.Text = string.IsNullOrEmpty(editControl.Text.Trim()) ? iresult.Result : editControl.Text.Trim() + "+" + iresult.Result;
                    // In this routine the Tag keeps every accepted DBResult as a plain list, in
                    // the order the results came, or under "量长度" when the Tag is a dictionary.
                    if (editControl.Tag == null)
                    {
                        editControl.Tag = new List<DBResult>() { iresult };
                    }
                    else
                    {
                        var list = editControl.Tag as List<DBResult>;
                        var dict = editControl.Tag as Dictionary<string, List<DBResult>>;
                        if (list == null && dict != null)
                        {
                            if (!dict.ContainsKey("量长度")) dict.Add("量长度", new List<DBResult>());
                            list = dict["量长度"];
                        }
                        list.Add(iresult);
                        if (dict == null) editControl.Tag = list;
                    }
                    // Marks unsaved changes; SaveDataGridView clears isChange and restores the
                    // button colour.
                    isChange = true;
                    btn_update.BackColor = Color.Red;
                }
                this.Show();
                // Activates the window again and brings it to the front after it was hidden.
                SetActiveWindow(this.Handle);
                SetForegroundWindow(this.Handle);
            }
        }


        /// <summary>
        /// Point-pick counterpart for the active edit control, filtered by the height text of the
        /// current row.
        /// </summary>
        private void Func_Click()
        {
            if (editControl != null)
            {
                var selectedRowsCount = dataGridView1.CurrentCell.RowIndex;
                this.Hide();
                String filterText = "";
                var noteIndex = -1;
                foreach (DataGridViewColumn item in dataGridView1.Columns)
                {
                    if (item.HeaderText.Contains("距地高度"))
                    {
                        noteIndex = item.Index;
                        break;
                    }
                }

                if (noteIndex > -1)
                {
                    // A null or empty height cell gives an empty filter.
                    filterText = dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString()) ? dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString() : "";
                }

                DBResult iresult = DBFunction.func_Click(this, null, null, null, 1, filterText);
                if (iresult.state == DBResultState.yes)
                {
                    editControl.Text = string.IsNullOrEmpty(editControl.Text.Trim()) ? iresult.Result : editControl.Text.Trim() + "+" + iresult.Result;
                    // Here the Tag is a dictionary whose "选择图元" entry collects the pick results;
                    // an existing dictionary gains that key on first use.
                    if (editControl.Tag == null)
                    {
                        editControl.Tag = new Dictionary<string, List<DBResult>>
                        {
                            { "选择图元", new List<DBResult>() {iresult } }
                        };
                    }
                    else
                    {
                        var list = editControl.Tag as Dictionary<string, List<DBResult>>;
                        if (list == null && editControl.Tag is List<DBResult>) list = new Dictionary<string, List<DBResult>> { { "量长度", (List<DBResult>)editControl.Tag } };
                        if (!list.ContainsKey("选择图元")) list.Add("选择图元", new List<DBResult>());
                        list["选择图元"].Add(iresult);
                        editControl.Tag = list;
                    }
                    isChange = true;
                    btn_update.BackColor = Color.Red;
                }
                this.Show();
                SetActiveWindow(this.Handle);
                SetForegroundWindow(this.Handle);
            }
        }

        /// <summary>
        /// Cell variant of the length routine, writing into the grid rather than the edit control.
        /// Row and column come from the first entry of SelectedCells, and the cell argument is only
        /// checked for null.
        /// </summary>
        private void Func_Length(DataGridViewCell cell)
        {
            if (cell != null)
            {
                int selectedRowsCount = dataGridView1.SelectedCells[0].RowIndex;
                int selectedColumnCount = dataGridView1.SelectedCells[0].ColumnIndex;
                // Skips header cells, which report an index of -1.
                if (selectedRowsCount > -1 && selectedColumnCount > -1)
                {
                    this.Hide();
                    String filterText = "";
                    var noteIndex = -1;
                    foreach (DataGridViewColumn item in dataGridView1.Columns)
                    {
                        if (item.HeaderText.Contains("距地高度"))
                        {
                            noteIndex = item.Index;
                            break;
                        }
                    }

                    if (noteIndex > -1)
                    {
                        filterText = dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString()) ? dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString() : "";
                    }
                    DBResult iresult = DBFunction.func_MesureLength(this, com_System.Text);
                    if (iresult.state == DBResultState.yes)
                    {
                        // Same "+" joining as for the edit control: a cell holding "2" and a
                        // result "5" ends up as "2+5".
                        dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value = dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value.ToString()) ? dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value.ToString() + "+" + iresult.Result : iresult.Result;
                        // Cell tags map a kind of entry to its results; length results go under
                        // "量长度".
                        if (dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag == null)
                        {
                            Dictionary<string, List<DBResult>> tag=new Dictionary<string, List<DBResult>>();
                            if (tag == null) tag = new Dictionary<string, List<DBResult>>();
                            tag.Add("量长度", new List<DBResult> { iresult });
                            dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag = tag;
                        }
                        else
                        {
                            // If the tag holds something other than this dictionary, the as cast
                            // gives null and a new dictionary replaces the old value.
                            var tag = dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag as Dictionary<string, List<DBResult>>;
                            if (tag == null) tag = new Dictionary<string, List<DBResult>>();
                            if (!tag.ContainsKey("量长度")) tag.Add("量长度", new List<DBResult>());
                            tag["量长度"].Add(iresult);
                            dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag = tag;
                        }

                        isChange = true;
                        btn_update.BackColor = Color.Red;
                    }
                    this.Show();
                    SetActiveWindow(this.Handle);
                    SetForegroundWindow(this.Handle);
                }
            }
        }

        /// <summary>
        /// Point-pick variant for a grid cell. It uses the given cell's own row and column and
        /// files its results under "点个数".
        /// </summary>
        private void Func_Click(DataGridViewCell cell)
        {
            if (cell != null)
            {
                int selectedRowsCount = cell.RowIndex;
                int selectedColumnCount = cell.ColumnIndex;
                // Header cells have a row or column index of -1 and are ignored.
                if (selectedRowsCount > -1 && selectedColumnCount > -1)
                {
                    this.Hide();
                    String filterText = "";
                    var noteIndex = -1;
                    foreach (DataGridViewColumn item in dataGridView1.Columns)
                    {
                        if (item.HeaderText.Contains("距地高度"))
                        {
                            noteIndex = item.Index;
                            break;
                        }
                    }

                    if (noteIndex > -1)
                    {
                        filterText = dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString()) ? dataGridView1.Rows[selectedRowsCount].Cells[noteIndex].Value.ToString() : "";
                    }
                    DBResult iresult = DBFunction.func_Click(this, null, null, null, 1, filterText);
                    if (iresult.state == DBResultState.yes)
                    {
                        dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value = dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value.ToString()) ? dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Value.ToString() + "+" + iresult.Result : iresult.Result;
                        if (dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag == null)
                        {
                            Dictionary<string, List<DBResult>> tag = new Dictionary<string, List<DBResult>>();
                            if (tag == null) tag = new Dictionary<string, List<DBResult>>();
                            tag.Add("点个数", new List<DBResult> { iresult });
                            dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag = tag;
                        }
                        else
                        {
                            var tag = dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag as Dictionary<string, List<DBResult>>;
                            if (tag == null) tag = new Dictionary<string, List<DBResult>>();
                            if (!tag.ContainsKey("点个数")) tag.Add("点个数", new List<DBResult>());
                            tag["点个数"].Add(iresult);
                            dataGridView1.Rows[selectedRowsCount].Cells[selectedColumnCount].Tag = tag;
                        }
                        isChange = true;
                        btn_update.BackColor = Color.Red;
                    }
                    this.Show();
                    SetActiveWindow(this.Handle);
                    SetForegroundWindow(this.Handle);
                }

            }
        }

        /// <summary>
        /// Saves the whole table as a new project record tied to the system selected in com_System.
        /// It expects that combo box to hold a SystemModel selection.
        /// </summary>
        private bool SaveDataGridView()
        {
            isChange = false;
            ProjectModel projectModel = new ProjectModel();
            // Each save creates a project with a fresh GUID rather than updating an earlier one.
            projectModel.ID = Guid.NewGuid().ToString();
            projectModel.name = string.Empty;
            projectModel.SystemID = (com_System.SelectedItem as SystemModel).ID;
            projectModel.SystemName = (com_System.SelectedItem as SystemModel).name;
            projectModel.systemtypeid = (com_System.SelectedItem as SystemModel).systemtypeorderid;
            projectModel.systemType = EmSystem.灯具.ToString();
            projectModel.Multiple = "1";
            BllInstance.Projectbll.Save(projectModel);
            // Collects the indexes of every column whose header contains "层".
            List<int> errorIndex = new List<int>();
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                if (item.HeaderText.Contains("层"))
                {
                    if (errorIndex.Contains(item.Index) == false)
                        errorIndex.Add(item.Index);
                }
            }
            // A row with a value in at least one of these columns gets 0 in its blank ones. For
            // example, "3" and a blank become "3" and 0, while a row blank in all of them is left
            // untouched.
            foreach (DataGridViewRow item in dataGridView1.Rows)
            {
                // Row-local flag, separate from the form's isChange field.
                bool isChange = false;
                foreach (var column in errorIndex)
                {
                    var itemvalue = item.Cells[column].Value;
                    if (itemvalue != null && !string.IsNullOrEmpty(itemvalue.ToString().Trim()))
                    {
                        isChange = true;
                        break;
                    }
                }
                if (isChange == true)
                {
                    foreach (var column in errorIndex)
                    {
                        var itemvalue = item.Cells[column].Value;
                        if (itemvalue == null || string.IsNullOrEmpty(itemvalue.ToString().Trim()))
                            item.Cells[column].Value = 0;
                    }
                }
            }


            // Builds three kinds of LampsModel. There is one per column (header, "image" for 图例
            // and "string" otherwise, index, tag), one per row (index, tag), and one per cell.
            List<LampsModel> list_gridModels = new List<LampsModel>();
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                LampsModel gridModel = new LampsModel(projectModel.SystemID, item.HeaderText, item.HeaderText == "图例" ? "image" : "string", item.Index,StaticHelper.BinarySerialize(item.Tag));
                gridModel.oprationType = OprationType.AutoMatic.ToString();
                list_gridModels.Add(gridModel);
            }
            foreach (DataGridViewRow item in dataGridView1.Rows)
            {
                LampsModel gridModel = new LampsModel(projectModel.SystemID, item.Index, StaticHelper.BinarySerialize(item.Tag));
                gridModel.oprationType = OprationType.AutoMatic.ToString();
                list_gridModels.Add(gridModel);
            }

            foreach (DataGridViewRow item in dataGridView1.Rows)
            {
                foreach (DataGridViewColumn item2 in dataGridView1.Columns)
                {
                    // Cell tags pass through StaticHelper.BinarySerialize before they are stored.
                    LampsModel gridModel = new LampsModel(projectModel.SystemID, item.Index, item2.Index, null, null,StaticHelper.BinarySerialize(item.Cells[item2.Index].Tag));
                    gridModel.oprationType = OprationType.AutoMatic.ToString();
                    // In the 图例 column the value goes through BinarySerialize into cellImage; every other
                    // column stores the raw value in cellValue.
                    if (item2.HeaderText == "图例")
                        gridModel.cellImage = StaticHelper.BinarySerialize(item.Cells[item2.Index].Value);
                    else
                        gridModel.cellValue = item.Cells[item2.Index].Value;
                    list_gridModels.Add(gridModel);
                }
            }
            // All models go to Lampsbll in a single Fill call, after the project record has been
            // saved.
            BllInstance.Lampsbll.Fill(list_gridModels);
            // Restores the button colour, runs the action callback, then sends true on the "Save"
            // channel. Reaching the end always returns true.
            btn_update.BackColor = this.BackColor;
            action();
            messenger.Send(new Message<bool>(true), "Save");
            return true;
        }

        private void btn_InsertList_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Merges every row that has a selected cell into the topmost of those rows; with no
        /// selected cell it does nothing.
        /// </summary>
        private void btn_MergeRow_Click(object sender, EventArgs e)
        {
            List<int> cellIndex = new List<int>();
            foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
            {
                if (cellIndex.Contains(cell.RowIndex) == false)
                    cellIndex.Add(cell.RowIndex);
            }
            // Ascending order makes the first entry the row that is kept.
            if (cellIndex.Count == 0) return;
            cellIndex = cellIndex.OrderBy(s => s).ToList();
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                string dotcount = "";
                foreach (var index in cellIndex)
                {
                    // Joins non-blank values, each prefixed by two spaces. "A" in row 2, a blank
                    // in row 4 and "B" in row 5 give "  A  B", which is trimmed to "A  B".
                    dotcount += dataGridView1.Rows[index].Cells[column.Index].Value != null && !string.IsNullOrEmpty(dataGridView1.Rows[index].Cells[column.Index].Value.ToString().Trim()) ? "  " + dataGridView1.Rows[index].Cells[column.Index].Value.ToString() : "";
                }
                // Overwrites every column of the kept row, including cells whose merged text is
                // empty.
                dataGridView1.Rows[cellIndex[0]].Cells[column.Index].Value = dotcount.Trim(' ');
            }
            // Removes rows from the highest index down so the lower indexes stay valid. The first
            // list entry, the kept row, is never removed.
            for (int i = cellIndex.Count - 1; i > 0; i--)
            {
                dataGridView1.Rows.RemoveAt(cellIndex[i]);
            }
            // Leaves only the merged row selected.
            dataGridView1.ClearSelection();
            dataGridView1.Rows[cellIndex[0]].Selected = true;
        }
    }
}
