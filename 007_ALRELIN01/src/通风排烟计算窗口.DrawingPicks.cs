/*
 * Fills the calculation grid's specification column with text picked in the drawing, and appends
 * measured lengths or clicked point counts to the multiplier box. GetDBSortMode picks the sort
 * mode from the kind of control and the selected material. ReadSpecifications and the two menu
 * handlers share one pattern: hide the window while DBFunction works in the drawing, write the
 * result into a control, then show the window and bring it to the front. Successful multiplier
 * results are kept in order in txt_Multiple.Tag under the key "倍数".
 */
using CADLocation;
using Calculator;
using EnumCollection;
using Jalrelio;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {

        #region 公共方法

        /// <summary>
        /// 获取所选材质类别，用于DBFunction部分公共方法参数
        /// </summary>
        public DBSortMode GetDBSortMode(Control con)
        {
            // Combo boxes and a text box whose name contains "Txt_Multiple", ignoring case, always use ductalias,
            // whatever material is selected.
            if (con is ComboBox)
                return DBSortMode.ductalias;
            if (con is TextBox)
            {
                if (con.Name.IndexOf("Txt_Multiple", StringComparison.OrdinalIgnoreCase) >= 0)
                    return DBSortMode.ductalias;
            }
            // With no material selected the type is empty, which falls to the default ductalias.
            string type = selectedTexture == null ? string.Empty : selectedTexture.textureType;
            switch (type)
            {
                case "风管":
                    return DBSortMode.airductsize;
                default:
                    return DBSortMode.ductalias;
            }
        }

        /// <summary>
        /// 添加材质规格
        /// </summary>
        /// <returns></returns>
        private bool ReadSpecifications()
        {
            // A material must be selected before anything is picked, so the method returns false
            // without hiding the window.
            string type = selectedTexture == null ? string.Empty : selectedTexture.textureType;
            if (string.IsNullOrEmpty(type))
            {
                NoticeBox.ShowBox("请选择材质");
                return false;
            }
            Hide();
            List<string> list = new List<string>();
            DBSortMode dBSortMode = DBSortMode.none;
            // Air ducts read as duct sizes and every other material as plain material text; this
            // differs from GetDBSortMode, whose default is ductalias.
            switch (type)
            {
                case "风管":
                    dBSortMode = DBSortMode.airductsize;
                    break;
                default:
                    dBSortMode = DBSortMode.material;
                    break;
            }
            DBFunction.func_GetText(this, dBSortMode, out list);
            bool result = false;
            if (list.Count > 0)
            {
                // Rows are written only when exactly one cell in column 0 is selected; otherwise
                // the picked text is dropped and the result stays false.
                if (dgv_Calc.SelectedCells.Count == 1 && dgv_Calc.SelectedCells[0].ColumnIndex == 0)
                {
                    int i = dgv_Calc.SelectedCells[0].RowIndex;
                    foreach (string item in list)
                    {
                        // The last grid row is the new-row placeholder, so a data row is added to
                        // the bound table instead, and i moves to it. This needs DataSource to be
                        // a DataView.
                        if (i >= dgv_Calc.RowCount - 1)
                        {
                            DataTable dataTable = (dgv_Calc.DataSource as DataView).Table;
                            dataTable.Rows.Add(dataTable.NewRow());
                            i = dataTable.Rows.Count - 1;
                        }
                        // The previous non-empty specification is kept in
                        // thisselectedSpecificationsname before it is overwritten.
                        if (dgv_Calc.Rows[i].Cells[0].Value != null && !string.IsNullOrEmpty(dgv_Calc.Rows[i].Cells[0].Value.ToString()))
                        {
                            thisselectedSpecificationsname = dgv_Calc.Rows[i].Cells[0].Value.ToString();
                        }
                        switch (type)
                        {
                            case "风管":
                                // Duct sizes are normalised to "*", e.g. "500×320" and "500X320"
                                // both become "500*320".
                                dgv_Calc.Rows[i].Cells[0].Value = item.Replace("×", "*").Replace("X", "*").Replace("x", "*");
                                break;
                            default:
                                dgv_Calc.Rows[i].Cells[0].Value = item;
                                break;
                        }
                        // Setting a cell in code does not raise CellEndEdit, so the handler is
                        // called directly for each filled row.
                        dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(0, i));
                        i++;
                        result = true;
                    }
                }
            }
            // The window is restored on every path after Hide, even when nothing was filled.
            Show();
            Focus();
            SetForegroundWindow(this.Handle);
            return result;
        }

        #endregion
        private void 倍数量长度F1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
            DBResult result = DBFunction.func_MesureLength(this,
                com_Enam_Ele.Text, "倍数", null);
            if (result.state == DBResultState.success)
            {
                // The new value is appended with "+": text "2" and result "3.5" give "2+3.5",
                // while an empty box gives "+3.5".
                List<string> strings = new List<string> { txt_Multiple.Text };
                // The tag keeps every successful DBResult in the order it was added, next to the
                // text it produced.
                Dictionary<string, List<DBResult>> tag = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                if (tag == null)
                    tag = new Dictionary<string, List<DBResult>>();
                if (!tag.ContainsKey("倍数")) tag.Add("倍数", new List<DBResult>());
                tag["倍数"].Add(result);
                strings.Add(result.Result);
                txt_Multiple.Text = string.Join("+", strings);
                txt_Multiple.Tag = tag;
                StaticHelper.AddManualInputMarkers(this.txt_Multiple,
                                 "倍数",
                                 com_St_Ele.Text,
                                 com_Enam_Ele.Text,
                                 "倍数",
                                 null, step);
            }
            // The window comes back whether or not the measurement succeeded.
            Show();
            SetForegroundWindow(this.Handle);
            BringToFront();
        }
        private void 倍数点个数F2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
            // Same flow as the length item, but the result comes from clicked points, and the last
            // argument is 1.
            DBResult result = DBFunction.func_Click(
                this, com_Enam_Ele.Text, "倍数",
                null, 1);
            if (result.state == DBResultState.success)
            {
                List<string> strings = new List<string> { txt_Multiple.Text };
                Dictionary<string, List<DBResult>> tag = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                if (tag == null)
                    tag = new Dictionary<string, List<DBResult>>();
                if (!tag.ContainsKey("倍数")) tag.Add("倍数", new List<DBResult>());
                tag["倍数"].Add(result);
                strings.Add(result.Result);
                txt_Multiple.Text = string.Join("+", strings);
                txt_Multiple.Tag = tag;
                StaticHelper.AddManualInputMarkers(this.txt_Multiple,
                    "倍数",
                    com_St_Ele.Text,
                    com_Enam_Ele.Text,
                    "倍数",
                    null, step);
                // The caret is moved to the end so that further typing follows the appended count.
                if (txt_Multiple.TextLength > 0)
                {
                    this.txt_Multiple.SelectionStart = txt_Multiple.TextLength;
                }
            }
            Show();
            SetForegroundWindow(this.Handle);
            BringToFront();
        }

    }
}
