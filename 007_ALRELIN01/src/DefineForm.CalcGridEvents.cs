/*
 * This partial control handles events on two calculation grids: it numbers their rows, sends the
 * values of selected cells for summing, runs keyboard commands and builds data tables for the
 * selected tree node. LoadDGV chooses reader methods by system type and returns up to two tables,
 * the calculation-sorted one first and the detail-sorted one second. When the tables are not meant
 * for export, it also appends empty rows to both grids. The key handler, the cell-edit handler and
 * the focus handler share selectRowIndex and selectCellIndex to decide which cell receives edited
 * text.
 */
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1;
using static ALRELIN._0._1.WaterModel;
using EnumCollection;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// Asks the user with a Yes/No NoticeBox and reloads through LoadNode only on Yes. The
        /// "Save" message with true is sent in both cases, so it goes out even when the reload is
        /// declined.
        /// </summary>
        void FindAction(string msg)
        {
            var x = NoticeBox.ShowBox("重新加载", msg, MessageBoxButtons.YesNo);
            if (x == DialogResult.Yes) LoadNode();
            messenger.Send(new Message<bool>(true), "Save");
        }

        /// <summary>
        /// Collects the text of selected cells that are visible and non-null, skipping columns
        /// whose Name contains "结果" or whose header contains "工程量". For example, selecting cells 2,
        /// 3 and a result cell sends ["2","3"], in SelectedCells order.
        /// </summary>
        private void dgv_Calc_MouseUp(object sender, MouseEventArgs e)
        {
            var dataGridView = sender as DataGridView;
            DataGridViewSelectedCellCollection cellCollection = dataGridView.SelectedCells;
            List<string> list = new List<string>();
            foreach (DataGridViewCell item in cellCollection)
            {
                if (!dataGridView.Columns[item.ColumnIndex].Name.Contains("结果") && !dataGridView.Columns[item.ColumnIndex].HeaderText.Contains("工程量"))
                {
                    if (dataGridView.Columns[item.ColumnIndex].Visible && item.Value != null) list.Add(item.Value.ToString());
                }
            }
            // The list is sent even when it is empty, for instance when only result cells were
            // selected.
            messenger.Send(new Message<List<string>>(list), "CalcSum");
        }

        /// <summary>
        /// 制作行序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_计算式表_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            SetDataGridViewRowXh(e, sender as DataGridView);
        }

        /// <summary>
        /// Dispatches grid key presses. Except for Enter, which uses the sender, the commands work
        /// on dgv_计算式表 or on the grid returned by GetSelectDGV.
        /// </summary>
        private void dgv_计算式表_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Enter commits only when a textBox exists. Its text is written into the cell
                    // at selectRowIndex and selectCellIndex, and the box is then removed from this
                    // control.
                    if (textBox == null) break;
                    (sender as DataGridView).Rows[selectRowIndex].Cells[selectCellIndex].Value = textBox.Text;
                    this.Controls.Remove(textBox);
                    break;
                case Keys.F4:
                    // F4 builds a new specification for the row of the first selected cell. It
                    // stops when the row has no WaterViewModel, when the model's operation type is
                    // AutoMatic, or when the selected tree node's system type is not "通风排烟".
                    if (dgv_计算式表.SelectedCells.Count == 0) break;
                    var dataGridViewCell = dgv_计算式表.SelectedCells[0];
                    var content = new List<string>();
                    var row = dgv_计算式表.Rows[dataGridViewCell.RowIndex];
                    var watermodel = row.Cells["model"].Value as WaterViewModel;
                    var type = row.Cells["type"].Value as Type;
                    if (watermodel == null) break;
                    if (watermodel.oprationType == OprationType.AutoMatic.ToString()) break;
                    if ((treeView1.SelectedNode.Tag as SystemModel).systemtype != "通风排烟") break;
                    Form frm_Parent = null;
                    // Climbs the parent chain, starting from the grandparent, to the first Form.
                    // That Form is passed as the owner to func_GetText.
                    Control control = this.Parent;
                    while (true)
                    {
                        control = control.Parent;
                        if (control is Form) { frm_Parent = control as Form; break; }
                    }
                    if (frm_Parent == null) break;

                    DBFunction.func_GetText(frm_Parent, DBSortMode.FindArgument, out content, true);
                    // The collected entries are joined with commas and appended to the current
                    // specification name. For example, a name "DN100" with entries "a" and "b"
                    // becomes "DN100a,b".
                    var newstr = string.Join(",", content);
                    var specificationsModel = new SpecificationsModel();
                    specificationsModel.ID = Guid.NewGuid().ToString();
                    specificationsModel.name = watermodel.SpecificationsName + newstr;
                    specificationsModel.TextureID = watermodel.TextureID;
                    BllInstance.Specificationsbll.Save(specificationsModel);
                    BllInstance.Waterbll.SaveEquipment(watermodel.SystemID, watermodel.ProjectName, watermodel.TextureID, watermodel.SpecificationsID, specificationsModel.ID);
                    watermodel.SpecificationsID = specificationsModel.ID;
                    watermodel.SpecificationsName = specificationsModel.name;
                    row.Cells["名称"].Value = string.Format("{0}:{1}", watermodel.TextureName, watermodel.SpecificationsName);
                    break;
                case Keys.F5:
                    (Parent.Parent.Parent as FormParent).pic_Refresh_Click(null, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 1));
                    break;
                case Keys.F:
                    // Ctrl+F opens find and replace. Shift+F reuses an open Frm_Searcher, found by
                    // its Name, by refreshing and focusing it and returning early. A new searcher
                    // is created only when none is open. Plain F does nothing.
                    if (e.Control)
                    {
                        FindAndReplace();
                    }
                    else if (e.Shift)
                    {
                        foreach (Form item in Application.OpenForms)
                        {
                            if (item.Name == "Frm_Searcher")
                            {
                                (item as Frm_Searcher).RefreshNodes();
                                item.Focus();
                                return;
                            }
                        }
                        var frm = new Frm_Searcher();
                        frm.Show();
                    }

                    break;
                case Keys.G:
                    // G is not checked for modifiers. It goes to a line in the grid from
                    // GetSelectDGV, starting at the first selected cell's row, or at row 0 when
                    // nothing is selected.
                    var sender_DGV = GetSelectDGV();
                    var cell = sender_DGV.SelectedCells;
                    var index = (cell != null && cell.Count != 0) ? cell[0].RowIndex : 0;
                    GotoLine(sender_DGV, index);
                    break;
                // Delete falls into an empty case, so pressing it does nothing here.
                case Keys.Delete:
                    break;
            }
        }

        /// <summary>
        /// 双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var dgv = sender as DataGridView;
            // Every in-place edit is cancelled, and only the row is remembered. selectCellIndex is
            // left unchanged by this handler.
            selectRowIndex = e.RowIndex;
            e.Cancel = true;
        }

        private void textBox_LostFocus(object sender, EventArgs e)
        {
            // A read-only box is added back to Controls when it loses focus, so it stays on
            // screen. An editable box writes through Write only when both indices are set, because
            // -1 means no target cell.
            if ((sender as TextBox).ReadOnly)
            {
                this.Controls.Add(sender as TextBox); return;
            }
            if (selectRowIndex == -1 || selectCellIndex == -1) return;
            Write((sender as TextBox).Text);
        }

        private void AddTextBox(DataGridView dgv, int rowindex, int columnindex, string showmsg)
        {
            int maxsize = 0;
            TextBox showmsgtextBox = new TextBox();
            showmsgtextBox.Text = showmsg;
            showmsgtextBox.Font = new System.Drawing.Font("宋体", 14F);
            showmsgtextBox.Multiline = true;
            showmsgtextBox.ReadOnly = true;
            showmsgtextBox.BorderStyle = BorderStyle.FixedSingle;
            showmsgtextBox.ScrollBars = ScrollBars.Vertical;
            // X is the cell's left edge shifted by treeView1's width plus 10. Y is the top of the
            // next row shifted by panel3's height, which places the box just below the cell in
            // this control's coordinates.
            showmsgtextBox.Location = new Point(dgv.GetCellDisplayRectangle(columnindex, rowindex, false).X + treeView1.Width + 10, dgv.GetCellDisplayRectangle(columnindex, rowindex + 1, false).Y + panel3.Height);
            showmsgtextBox.LostFocus += new EventHandler((sender, e) => { this.Controls.Add(showmsgtextBox); });
            showmsgtextBox.KeyDown += new KeyEventHandler((sender, e) => { if (e.KeyValue != (int)Keys.Escape) return; });
            // The width comes from measuring the whole Text with trailing spaces counted, adding
            // 128 and rounding up. For example, a measured 300.2 gives 429. With empty text the
            // loop never runs, maxsize stays 0 and the box is 20 wide.
            foreach (var item in showmsgtextBox.Lines)
            {
                StringFormat strFmt = new StringFormat(StringFormat.GenericTypographic);
                strFmt.FormatFlags = strFmt.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
                SizeF textSize = CreateGraphics().MeasureString(showmsgtextBox.Text, showmsgtextBox.Font, 1024 * 10, strFmt);
                maxsize = int.Parse(Math.Ceiling(((textSize.Width + 128))).ToString());
            }
            // Height allows 18 pixels per line plus one spare line. For example, 3 lines give 72,
            // and the final height is 92 after the 20-pixel padding.
            int h = ((showmsgtextBox.Lines.Length + 1) * 18);
            showmsgtextBox.Size = new System.Drawing.Size(maxsize + 20, h + 20);
            showmsgtextBox.ScrollBars = ScrollBars.Vertical;
            this.Controls.Add(showmsgtextBox);
            showmsgtextBox.BringToFront();
            showmsgtextBox.Focus();
            // The caret is placed after the last character. The LostFocus handler adds the box
            // again rather than removing it.
            showmsgtextBox.SelectionStart = showmsgtextBox.Text.Length;
        }
        /// <summary>
        /// 增加子表列名
        /// </summary>
        /// <param name="table"></param>
        private void AddColumns(DataTable table)
        {
            // These are the column names of a sub-table. The last two columns hold each row's Type
            // and model object, which the F4 command reads back from a grid row through the names
            // "type" and "model".
            table.Columns.Add("编码");
            table.Columns.Add("项");
            table.Columns.Add("名称");
            table.Columns.Add("部位");
            table.Columns.Add("代号");
            table.Columns.Add("计算式");
            table.Columns.Add("结果");
            table.Columns.Add("单位");
            table.Columns.Add("展示信息");
            table.Columns.Add("type", typeof(Type));
            table.Columns.Add("model", typeof(object));
        }

        /// <summary>
        /// 绘制行序号（重载）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="dataGridView"></param>
        private void SetDataGridViewRowXh(DataGridViewRowPostPaintEventArgs e, DataGridView dataGridView)
        {
            // Draws the 1-based row number with the header fore colour and the row font, offset 3
            // right and 4 down from the row bounds. Mono hands over the row's own style, whose font
            // is unset until a row gets one, so the grid's font stands in for it.
            SolidBrush brush = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor);
            int rowNumber = e.RowIndex + 1;
            e.Graphics.DrawString(rowNumber.ToString(System.Globalization.CultureInfo.CurrentUICulture),
                e.InheritedRowStyle.Font ?? dataGridView.Font, brush, e.RowBounds.Location.X + 3, e.RowBounds.Location.Y + 4);
        }

        // 加载dgv
        DataTable[] LoadDGV(SystemModel model, bool isExcel = false)
        {
            List<DataTable> tables = new List<DataTable>();
            // An empty model name returns null. An unknown system type returns an empty array.
            if (!string.IsNullOrEmpty(model.name))
            {
                switch (model.systemtype)
                {
                    // These four system types share ReadWaters, called once with Calc and once
                    // with Detail. A null result is skipped, so the array holds zero to two
                    // tables.
                    case "给排水":
                    case "桥架":
                    case "通风排烟":
                    case "外墙保温":
                        var dataTable = ReadWaters(model, SortType.Calc, isExcel);
                        if (dataTable != null)
                        {
                            dataTable.TableName = "材质分类计算式";
                            tables.Add(dataTable);
                        }
                        var dataTable2 = ReadWaters(model, SortType.Detail, isExcel);
                        if (dataTable2 != null)
                        {
                            dataTable2.TableName = "系统分类计算式";
                            tables.Add(dataTable2);
                        }
                        break;
                    // Electrical reads its calculation table and its subsystem table through
                    // separate methods, and only the first of these takes a SortType.
                    case "电气":
                        var dataTable3 = ReadElectricalsCalc(model, SortType.Calc, isExcel);
                        if (dataTable3 != null)
                        {
                            dataTable3.TableName = "材质分类计算式";
                            tables.Add(dataTable3);
                        }
                        var dataTable4 = ReadElectricalsSubsystem(model, isExcel);
                        if (dataTable4 != null)
                        {
                            dataTable4.TableName = "系统分类计算式";
                            tables.Add(dataTable4);
                        }
                        break;
                    // Lamps use their own calculation and subsystem readers, neither of which
                    // takes a SortType.
                    case "灯具":
                        var dataTable5 = ReadLampsCalc(model, isExcel);
                        if (dataTable5 != null)
                        {
                            dataTable5.TableName = "材质分类计算式";
                            tables.Add(dataTable5);
                        }
                        var dataTable6 = ReadLampsSubsystem(model, isExcel);
                        if (dataTable6 != null)
                        {
                            dataTable6.TableName = "系统分类计算式";
                            tables.Add(dataTable6);
                        }
                        break;
                    case "弱电智能化":
                        // Weak current uses ReadWeakCurrent twice, with the same Calc-then-Detail
                        // order as ReadWaters.
                        var dataTable7 = ReadWeakCurrent(model, SortType.Calc, isExcel);
                        if (dataTable7 != null)
                        {
                            dataTable7.TableName = "材质分类计算式";
                            tables.Add(dataTable7);
                        }
                        var dataTable8 = ReadWeakCurrent(model, SortType.Detail, isExcel);
                        if (dataTable8 != null)
                        {
                            dataTable8.TableName = "系统分类计算式";
                            tables.Add(dataTable8);
                        }
                        break;
                    default: break;
                }
                // Empty rows are appended to both grids only for on-screen display. Export calls
                // with isExcel set get the tables alone.
                if (!isExcel)
                {
                    AddEmpty(dgv_计算式表, model);
                    AddEmpty(dgv_分系统明细表, model);
                }
                return tables.ToArray();
            }
            return null;
        }


    }
}
