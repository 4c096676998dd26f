/*
 * Describes one grid row: position, cells, color, visibility and height. A new row starts 20 high,
 * visible, with the default color and its own GUID handle.
 */
using System;

namespace CADLocation
{
    [Serializable]
    public class Row
    {
        public int RowIndex { get; private set; }
        public CellCollection Cells { get; set; }

        public MyColor RowColor { get; set; }

        public string Handle { get; private set; }



        public bool Show { get; set; }

        public object Tag { get; set; }

        public int Height { get; set; }

        public Row()
        {
            Height = 20;
            this.Handle = Guid.NewGuid().ToString();
            this.RowColor = MyColor.DefaultColor();
            Show = true;
        }

        /// <summary>
        /// Inserts into Cells by list position; no cell's ColumnIndex is updated, and Cells must
        /// already be set.
        /// </summary>
        /// <summary>
        /// Places the row at index: a row without cells gets one empty cell per column.
        /// </summary>
        public void AddRow(int index, int columnCount)
        {
            if (Cells == null)
                Cells = new CellCollection(columnCount);
            UpdateIndex(index);
        }
        /// <summary>
        /// The row and each of its cells take the new row index.
        /// </summary>
        public void UpdateIndex(int index)
        {
            RowIndex = index;
            foreach (Cell cell in Cells)
                cell.SetRowIndex(index);
        }
        public void InsertCell(int ColumnIndex, Cell cell)
        {
            this.Cells.Insert(ColumnIndex, cell);
        }

    }
}
