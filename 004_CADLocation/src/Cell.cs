/*
 * One grid value with its background color and stored row and column position. New cells start
 * with the default color.
 */
using System;

namespace CADLocation
{
    [Serializable]
    public class Cell
    {
        public object Value { get; set; }
        public int ColumnIndex { get; private set; }
        public int RowIndex { get; private set; }

        public MyColor BackColor { get; set; }

        /// <summary>
        /// An empty cell at the given row and column.
        /// </summary>
        public Cell(int rowIndex, int columnIndex) : this(null)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }
        public Cell(object value)
        {
            Value = value;
            BackColor = MyColor.DefaultColor();
        }

        /// <summary>
        /// These setters are the only writers of the indices, which PrintRowAndColumn reports.
        /// </summary>
        public void SetColumnIndex(int index)
        {
            this.ColumnIndex = index;
        }
        public void SetRowIndex(int index)
        {
            this.RowIndex = index;
        }

        public object Tag { get; set; }
    }
}
