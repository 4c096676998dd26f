/*
 * Builds pipe insulation formula text by picking a coefficient from a table whose first column
 * lists pipe sizes and whose other columns are thickness headers in mm.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 管道保温规则
    /// </summary>
    [Serializable]
    public class PipeKeepwarm : BasicRule
    {
        /// <summary>
        /// 在默认规则中的位置（无实际意义）
        /// </summary>
        int cnz;
        public int condition
        {
            set { cnz = value; }
        }

        /// <summary>
        /// 系数
        /// </summary>
        double coa;
        public double specialCoefficient
        {
            set { coa = value; }
        }

        /// <summary>
        /// 取值计算公式
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="specific"></param>
        /// <param name="height"></param>
        /// <param name="perLenth"></param>
        /// <returns></returns>
        public string getCalc(Regex reg, string specific, double height, string perLenth)
        {
            string r = "";
            if (!string.IsNullOrEmpty(specific))
            {
                // Takes the first row whose number, extracted by reg from the first cell, is at
                // least the number in specific, so rows must be sorted in ascending order; a cell
                // or specific without a number makes double.Parse throw FormatException.
                EdRow row = dt.Rows.FirstOrDefault(a => double.Parse(reg.Match(a.Cells[0].Value).Value) >= double.Parse(reg.Match(specific).Value));
                // Skips the 管径 column and takes the first header, with mm removed, that is not
                // below height: headers 20mm and 40mm with height 30 pick 40mm, whose ColumnIndex
                // selects the cell.
                EdColumn column = dt.Columns.FirstOrDefault(a => a.Text.IndexOf("管径") == -1 && double.Parse(a.Text.Replace("mm", "")) >= height);
                if (row != null && column != null && !string.IsNullOrEmpty(row.Cells[column.ColumnIndex].Value))
                {
                    r = string.Format("({0})*{1}", perLenth, row.Cells[column.ColumnIndex].Value);

                }

                else
                {
                    r = "";
                }

            }
            return r;
        }

    }
}
