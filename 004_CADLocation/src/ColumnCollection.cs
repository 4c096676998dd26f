/*
 * Keeps a table's columns in order and keeps every row's cells in step with them. Each column's
 * ColumnIndex equals its list position. Adding or removing a column applies the same change to
 * each row's Cells and renumbers what follows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CADLocation
{
    [Serializable]
    public class ColumnCollection : List<Column>
    {
        public Table table { get; private set; }

        public ColumnCollection(Table table)
        {
            this.table = table;
        }
        public void Add(string name)
        {
            // The new column's index is the current Count, taken before base.Add, so it matches
            // its list position.
            Column cell = new Column(name);

            //index序号更新
            cell.UpdateIndex(this.Count);
            base.Add(cell);

            foreach (var item in this.table.Rows)
            {
                // Every existing row gains an empty cell at the new column's index, so cell count
                // keeps pace with column count.
                item.Cells.Add(new Cell(item.RowIndex, cell.ColumnIndex));
            }

            // Rows added later read this count to size their cells.
            this.table.Rows.ColumnCount = this.Count;
        }

        public new void RemoveAt(int index)
        {
            int left = index; int count = this.Count;
            // Only 0 to Count-1 is accepted; anything else throws InvalidConstraintException.
            if (left < count && index > -1)
            {
                base.RemoveAt(index);
                int start = index;
                // Columns after the removed one shift down, e.g. removing index 1 of 4 turns
                // indices 2,3 into 1,2.
                for (int i = start; i < this.Count; i++)
                {
                    this[i].UpdateIndex(i);
                }

                foreach (var item in table.Rows)
                {
                    item.Cells.RemoveAt(index);

                    int newstart = index;
                    // The loop bound is the column count, which assumes each row had exactly one
                    // cell per column before removal.
                    for (int i = newstart; i < Count; i++)
                    {
                        item.Cells[i].SetColumnIndex(i);
                    }
                }

                // Rows added later read this count to size their cells.
                this.table.Rows.ColumnCount = this.Count;
            }
            else
            {
                throw new InvalidConstraintException("当前表格中不包含该列");
            }
        }

        public void RemovaAll()
        {
            this.Clear();
            this.table.Rows.RemoveAll();
        }
    }
}
