/*
 * Stores each rule's coefficient table in a serializable form that does not depend on the grid
 * control: EdTable holds named columns and rows, and each EdRow holds EdCell values as strings.
 * Columns must be defined before rows are added from strings, because such a row is sized by the
 * current column count, while a row copied from a DataGridViewRow takes all of that grid row's
 * cells. Row indices come from the row count at the time of adding, so rows are numbered 0, 1, 2
 * in insertion order. Derived rules look values up by position and read the first cell as the
 * specification key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 计算规则基本类型
    /// </summary>
    [Serializable]
    public class BasicRule
    {
        /// <summary>
        /// Derived rules read dt in their getCalc methods, so it must be set before those run; a
        /// null table there raises NullReferenceException.
        /// </summary>
        EdTable cnk;
        public EdTable dt
        {
            get { return cnk; }
            set { cnk = value; }
        }
    }

    /// <summary>
    /// 计算规则独立类
    /// </summary>
    [Serializable]
    public class EdTable
    {
        List<EdRow> cnl;
        public List<EdRow> Rows
        {
            get { return cnl; }
            set { cnl = value; }
        }

        List<EdColumn> cnm;
        public List<EdColumn> Columns
        {
            get { return cnm; }
            set { cnm = value; }
        }

        string cnn;
        public string Name
        {
            get { return cnn; }
            set { cnn = value; }
        }

        /// <summary>
        /// Starts with empty row and column lists so AddRow can read their counts at once.
        /// </summary>
        public EdTable(string name)
        {
            this.Rows = new List<EdRow>();

            this.Columns = new List<EdColumn>();
            this.Name = name;
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        /// <param name="contents"></param>
        public void AddRow(params string[] contents)
        {
            // With three columns, AddRow("DN50","0.5","1.2") adds a row whose index equals the
            // number of rows already present and whose cells sit at positions 0 to 2; passing more
            // strings than there are columns throws.
            this.Rows.Add(new EdRow(Rows.Count, Columns.Count, contents));
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        /// <param name="row"></param>
        public void AddRow(DataGridViewRow row)
        {
            // Cell count follows the grid row, not Columns.Count, so a grid with more columns than
            // the table yields wider rows.
            EdRow edr = new EdRow(Rows.Count, row);
            this.Rows.Add(edr);
        }

        /// <summary>
        /// Uses the same sizing rule as AddRow; if one array throws, the rows before it have
        /// already been added.
        /// </summary>
        public void AddRows(List<string[]> list)
        {
            foreach (string[] l in list)
            {
                Rows.Add(new EdRow(Rows.Count, Columns.Count, l));
            }
        }

        /// <summary>
        /// 显示到表格：按列建列（widths 依次为列宽），再逐行填值
        /// </summary>
        public void BandingData(DataGridView dgv, int[] widths)
        {
            dgv.Columns.Clear();
            foreach (EdColumn column in Columns)
            {
                int index = dgv.Columns.Add(column.Name, column.Text);
                if (index < widths.Length) dgv.Columns[index].Width = widths[index];
            }
            foreach (EdRow row in Rows)
            {
                dgv.Rows.Add(row.Cells.Select(cell => (object)cell.Value).Take(dgv.Columns.Count).ToArray());
            }
        }


    }

    /// <summary>
    /// 行数据
    /// </summary>
    [Serializable]
    public class EdRow
    {
        int cno;
        public int RowIndex
        {
            set { cno = value; }
        }

        List<EdCell> cnp;
        public List<EdCell> Cells
        {
            get { return cnp; }
            set { cnp = value; }
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="index"></param>
        /// <param name="row"></param>
        public EdRow(int index, DataGridViewRow row)
        {
            RowIndex = index;
            Cells = new List<EdCell>();
            int j = 0;
            foreach (DataGridViewCell cell in row.Cells)
            {
                // Null grid values are stored as empty strings, so later lookups can read Value
                // without a null check.
                if (cell.Value != null)
                    Cells.Add(
                        new EdCell(index, j++, cell.Value.ToString())
                        );
                else
                {
                    Cells.Add(new EdCell(index, j++, ""));
                }

            }
        }

        public EdRow(int index, int countColumns, params string[] contents)
        {
            if (countColumns >= contents.Length)
            {
                RowIndex = index;
                Cells = new List<EdCell>();
                int k;
                for (k = 0; k < countColumns; k++)
                {
                    Cells.Add(new EdCell(index, k, k < contents.Length ? contents[k] : ""));
                }
            }
            else throw new IndexOutOfRangeException("数据越界");

        }

    }

    /// <summary>
    /// 列数据
    /// </summary>
    [Serializable]
    public class EdColumn
    {
        /// <summary>
        /// 列名（用以查找）
        /// </summary>
        string cnq;
        public string Name
        {
            get { return cnq; }
            set { cnq = value; }
        }

        /// <summary>
        /// 列显示名（DataGridView中显示）
        /// </summary>
        string cnr;
        public string Text
        {
            get { return cnr; }
            set { cnr = value; }
        }

        /// <summary>
        /// 列索引
        /// </summary>
        int cns;
        public int ColumnIndex
        {
            get { return cns; }
            set { cns = value; }
        }

        public EdColumn(string name, int index)
        {
            this.Name = name;
            this.Text = name;
            this.ColumnIndex = index;
        }

    }

    /// <summary>
    /// 单元格数据
    /// </summary>
    [Serializable]
    public class EdCell
    {
        string cnt;
        public string Value
        {
            get { return cnt; }
            set { cnt = value; }
        }

        int cnu;
        public int RowIndex
        {
            get { return cnu; }
            set { cnu = value; }
        }

        int cnv;
        public int ColumnIndex
        {
            set { cnv = value; }
        }

        public EdCell(int rowIndex, int columnIndex, string value)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            Value = value;
        }
    }
}
