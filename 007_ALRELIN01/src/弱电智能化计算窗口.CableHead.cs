/*
 * Copies one selected row of the grid's bound DataTable into a chosen number of new rows and maps
 * cable sizes and core counts to cable-head and terminal line items. The copy routine numbers each
 * new row's 回路 value from the row before it and gives each copy a fresh WeakCurrentModel. It then
 * colours the 计算式 cell of the source row and its copies by whether the source formula passed the
 * calculator. The CalcCableHead family each pick the first list entry at or above a cross-section
 * or core count. Each returns a label and quantity pair, or a default pair with a null key and
 * zero value after showing a notice when nothing fits.
 */
using System;
using System.Linq;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : global::System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// Does nothing unless the grid has a selection and is bound to a DataTable; count is the
        /// number of copies inserted below the selected row.
        /// </summary>
        private void InsertCopyLines(int count)
        {
            if (this.dgv_data != null && this.dgv_data.SelectedCells != null && this.dgv_data.SelectedCells.Count != 0 && this.dgv_data.DataSource is System.Data.DataTable dataSoucre)
            {
                // SelectedCells yields one entry per cell, so duplicate row indexes are skipped
                // and the list ends up holding each selected row once.
                System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
                System.Collections.IEnumerator enumerator = this.dgv_data.SelectedCells.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    System.Windows.Forms.DataGridViewCell item = (System.Windows.Forms.DataGridViewCell)enumerator.Current;
                    if (!list.Contains(item.RowIndex))
                    {
                        list.Add(item.RowIndex);
                    }
                }

                // Selecting several cells in the same row still counts as one row; cells spanning
                // two or more rows stop the operation with a notice.
                if (list.Count > 1)
                {
                    NoticeBox.ShowBox("只能对单行数据进行操作！", null);
                    return;
                }
                System.Data.DataRow dataRow = dataSoucre.Rows[list.FirstOrDefault()];
                // When the source is the table's last row, an empty row is appended first, so the
                // copies are inserted above that blank row.
                if (list.FirstOrDefault() == dataSoucre.Rows.Count - 1)
                {
                    dataSoucre.Rows.Add(dataSoucre.NewRow());
                }

                object obj = dataRow["回路"];
                object value = dataRow["计算式"];
                // flag starts true, so an empty or missing formula leaves the cells in the default
                // colour; only the GetCalc call, which receives flag by ref, can change it.
                bool flag = true;
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    Calculator.Calculator.GetCalc(value.ToString(), ref flag);
                }

                for (int i = 0; i < count; i++)
                {
                    System.Data.DataRow dataRow2 = dataSoucre.NewRow();
                    // obj is reassigned on every pass, so each copy's circuit value is derived
                    // from the previous copy's, not from the source row's.
                    obj = GetNextLoopStr(obj);
                    dataRow2[0] = obj;
                    // Columns 1 to 5 are copied as values; column 6 holds a WeakCurrentModel that
                    // is handled separately below.
                    dataRow2[1] = dataRow[1];
                    dataRow2[2] = dataRow[2];
                    dataRow2[3] = dataRow[3];
                    dataRow2[4] = dataRow[4];
                    dataRow2[5] = dataRow[5];
                    WeakCurrentModel weakCurrentModel = dataRow[6] as WeakCurrentModel;
                    // The model is not shared with the source row: the object returned by
                    // StaticHelper.CloneModel is the one that gets a new ID and loop value.
                    WeakCurrentModel weakCurrentModel2 = StaticHelper.CloneModel(weakCurrentModel);
                    if (weakCurrentModel2 != null)
                    {
                        // A new GUID keeps each copy's ID distinct from the source and from the
                        // other copies.
                        weakCurrentModel2.ID = Guid.NewGuid().ToString();
                        weakCurrentModel2.loop = obj?.ToString();
                        // When BinaryDeserialize returns a value, it is cast to object[], its third element is
                        // cleared, and BinarySerialize turns the array back into the location.
                        object obj2 = StaticHelper.BinaryDeserialize(weakCurrentModel2.location);
                        if (obj2 != null)
                        {
                            object[] array = obj2 as object[];
                            array[2] = null;
                            weakCurrentModel2.location = StaticHelper.BinarySerialize(array);
                        }
                        dataRow2[6] = weakCurrentModel2;
                        // Copy i goes to index selected+i+1, so the copies sit in order directly
                        // under the source. For example, with source index 2 and count 3 they fill
                        // rows 3, 4 and 5.
                        dataSoucre.Rows.InsertAt(dataRow2, list.FirstOrDefault() + i + 1);
                    }
                }
                // Covers the source row and the count rows after it, count+1 rows in all, adding
                // grid rows by copying row 0 while the grid has fewer rows than the index.
                for (int i = list.FirstOrDefault(); i < list.FirstOrDefault() + count + 1; i++)
                {
                    if (this.dgv_data.RowCount <= i)
                    {
                        this.dgv_data.Rows.AddCopy(0);
                    }
                    this.dgv_data.Rows[i].Cells["计算式"].Style.BackColor = (flag ? Color_Default : global::System.Drawing.Color.Red);
                }
            }
        }

        /// <summary>
        /// For small sections up to 6 the first 无端子外部接线 size at or above the area is used; from 10
        /// up the 压铜接线端子 list is used. The quantity is firstCount, one per conductor.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, double> CalcCableHead(System.Collections.Generic.List<double> 压铜接线端子, System.Collections.Generic.List<double> 无端子外部接线, int firstCount, double firstAera)
        {
            if (firstAera <= 6.0)
            {
                // FirstOrDefault gives 0.0 when no entry is large enough, which the > 0 test
                // treats as out of range. For example, the list {1.5, 2.5, 4, 6} with area 3
                // yields 4.
                double num = 无端子外部接线.FirstOrDefault((double x) => x >= firstAera);
                if (num > 0.0)
                {
                    return new global::System.Collections.Generic.KeyValuePair<string, double>(string.Format("{0} {1}mm2以内", "端子接线 无端子外部接线", num), firstCount);
                }
                NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
                return default(global::System.Collections.Generic.KeyValuePair<string, double>);
            }
            if (firstAera >= 10.0)
            {
                double num2 = 压铜接线端子.FirstOrDefault((double x) => x >= firstAera);
                if (num2 > 0.0)
                {
                    return new global::System.Collections.Generic.KeyValuePair<string, double>($"{"压铜接线端子"} {num2}mm2以内", firstCount);
                }
                NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
                return default(global::System.Collections.Generic.KeyValuePair<string, double>);
            }
            // Areas above 6 and below 10 match neither branch and return the default pair without
            // a notice.
            return default(global::System.Collections.Generic.KeyValuePair<string, double>);
        }

        /// <summary>
        /// Also returns the default pair without a notice when firstCount or firstAera is not
        /// positive; a match always has quantity 1, one head per cable.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, double> CalcCableHead(System.Collections.Generic.List<double> 铜芯电缆头, int firstCount, double firstAera, int secondCount)
        {
            if (firstCount > 0 && firstAera > 0.0)
            {
                int num = firstCount + secondCount;
                string text = "普通电缆头 ";
                // The total core count picks the label: under 3 gives 1~2芯, exactly 3 gives 3芯,
                // and more gives 4~5芯. For example, 3 plus 1 is 4, which gives 4~5芯.
                text = ((num >= 3) ? (text + ((num != 3) ? string.Format("终端头{0} ", "4~5芯") : string.Format("终端头{0} ", "3芯"))) : (text + string.Format("终端头{0} ", "1~2芯")));
                // The entry taken is the first in list order that is at least the area, so it is
                // the smallest fitting size only when the list is ascending.
                double num2 = 铜芯电缆头.FirstOrDefault((double x) => x >= firstAera);
                if (num2 > 0.0)
                {
                    return new global::System.Collections.Generic.KeyValuePair<string, double>(text + $"{num2}mm2以内", 1.0);
                }
                NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
                return default(global::System.Collections.Generic.KeyValuePair<string, double>);
            }
            return default(global::System.Collections.Generic.KeyValuePair<string, double>);
        }

        private global::System.Collections.Generic.KeyValuePair<string, double> CalcCableHead_M(System.Collections.Generic.List<double> 矿物电缆头, int firstCount, double firstAera, int secondCount)
        {
            if (firstCount > 0 && firstAera > 0.0)
            {
                int num = firstCount + secondCount;
                string text = "";
                // Uses the same core-count bands as the 普通电缆头 overload, with the 矿物电缆头 prefix
                // instead.
                if (num >= 3)
                {
                    text = ((num == 3) ? string.Format("矿物电缆头 {0} ", "3芯") : string.Format("矿物电缆头 {0} ", "4~5芯"));
                }
                else
                {
                    text = string.Format("矿物电缆头 {0} ", "1~2芯");
                }
                double num2 = 矿物电缆头.FirstOrDefault((double x) => x >= firstAera);
                if (num2 > 0.0)
                {
                    return new global::System.Collections.Generic.KeyValuePair<string, double>(text + $"{num2}mm2以内", 1.0);
                }
                NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
                return default(global::System.Collections.Generic.KeyValuePair<string, double>);
            }
            return default(global::System.Collections.Generic.KeyValuePair<string, double>);
        }

        /// <summary>
        /// When maxAera reaches the threshold parsed from CableType.Cable, single-core heads are
        /// counted per conductor (quantity firstCount). Otherwise one head with a fixed size band
        /// is returned.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, double> CalcCableHead_M(System.Collections.Generic.List<double> 矿物电缆头, int firstCount, double firstAera, double maxAera)
        {
            // double.Parse throws when CableType.Cable is not a valid number in the current
            // culture.
            if (maxAera >= double.Parse(CableType.Cable))
            {
                double num = 矿物电缆头.FirstOrDefault((double x) => x >= firstAera);
                if (num > 0.0)
                {
                    return new global::System.Collections.Generic.KeyValuePair<string, double>("矿物电缆头 " + $"{"1芯"} {num}mm2以内", firstCount);
                }
                NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
            }
            else
            {
                // The list lookup here only checks that some size fits; the label itself comes
                // from the fixed bands 4, 10, 16 and 25 below.
                double num2 = 矿物电缆头.FirstOrDefault((double x) => x >= firstAera);
                if (num2 <= 0.0)
                {
                    NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
                    return default(global::System.Collections.Generic.KeyValuePair<string, double>);
                }
                string text = "";
                // firstCount above 1 selects 4芯, otherwise 1芯. For example, area 6 with firstCount
                // 3 gives 4芯 10mm2以内.
                if (firstAera <= 4.0)
                {
                    text = $"{"矿物电缆头"} {((firstCount > 1) ? "4芯" : "1芯")} {"4mm2以内"}";
                }
                else if (firstAera <= 10.0)
                {
                    text = $"{"矿物电缆头"} {((firstCount > 1) ? "4芯" : "1芯")} {"10mm2以内"}";
                }
                else if (firstAera <= 16.0)
                {
                    text = $"{"矿物电缆头"} {((firstCount > 1) ? "4芯" : "1芯")} {"16mm2以内"}";
                }
                else if (firstAera <= 25.0)
                {
                    text = $"{("矿物电缆头")} {((firstCount > 1) ? "4芯" : "1芯")} {("25mm2以内")}";
                }
                return new global::System.Collections.Generic.KeyValuePair<string, double>(text, 1.0);
            }
            return default(global::System.Collections.Generic.KeyValuePair<string, double>);
        }

        /// <summary>
        /// Looks up only the section size; core count plays no part in the label for these heads.
        /// When nothing fits, the notice text is "Error" rather than the range message used
        /// elsewhere.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, double> CalcCableHead_A(System.Collections.Generic.List<double> 铝芯电缆头, int firstCount, double firstAera)
        {
            if (firstCount > 0 && firstAera > 0.0)
            {
                string text = $"{"铝芯电缆头"} {("终端头")} ";
                double num = 铝芯电缆头.FirstOrDefault((double x) => x >= firstAera);

                if (num > 0.0)
                {
                    return new global::System.Collections.Generic.KeyValuePair<string, double>(text + $"{num}mm2以内", 1.0);
                }
                NoticeBox.ShowBox("Error", null);
            }
            return default(global::System.Collections.Generic.KeyValuePair<string, double>);
        }

        /// <summary>
        /// Matches the summed core count, not an area, against the list and returns one 有端子外部接线
        /// item.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, double> CalcCableHead_Y(System.Collections.Generic.List<double> 有端子接线, int firstCount, int secondCount)
        {
            // For example, firstCount 4 plus secondCount 1 is 5, so the first entry of at least 5
            // is used.
            int count = firstCount + secondCount;
            double num = 有端子接线.FirstOrDefault((double x) => x >= count);
            if (num > 0.0)
            {
                return new global::System.Collections.Generic.KeyValuePair<string, double>(string.Format("{0}{1}{2}mm2以内", "有端子外部接线", " ", num), 1.0);
            }
            NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
            return default(global::System.Collections.Generic.KeyValuePair<string, double>);
        }

        /// <summary>
        /// Control-cable heads are sized by total core count. For example, 7 plus 0 against {4, 7,
        /// 10} gives 控制电缆头 终端头 7芯以内 with quantity 1.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, double> CalcCableHead(System.Collections.Generic.List<double> 控制电缆头, int firstCount, int secondCount)
        {
            int count = firstCount + secondCount;
            double num = 控制电缆头.FirstOrDefault((double x) => x >= count);
            if (num > 0.0)
            {
                return new global::System.Collections.Generic.KeyValuePair<string, double>(string.Format("{0} {1} {2}{3}", "控制电缆头", "终端头", num, "芯以内"), 1.0);
            }
            NoticeBox.ShowBox("电缆/电线截面积超出默认范围", null);
            return default(global::System.Collections.Generic.KeyValuePair<string, double>);
        }
    }

}
