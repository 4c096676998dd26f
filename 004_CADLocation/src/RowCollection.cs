/*
 * Keeps rows in list order with each Row's RowIndex equal to its position. Add, Insert, Remove and
 * RemoveAt change the list first and then renumber the rows after the change. ColumnCount is set
 * by ColumnCollection and passed to AddRow so that new rows are sized to the current columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CADLocation
{
    [Serializable]
    public class RowCollection : List<Row>
    {
        public new void Add(Row row)
        {
            base.Add(row);
            // The row is appended before AddRow, so Count - 1 is its position.
            row.AddRow(Count - 1, this.ColumnCount);
        }

        public int ColumnCount { get; set; }

        public new void Insert(int index, Row row)
        {
            // Insert only accepts an existing position, 0 to Count-1; appending at Count is
            // rejected, so use Add for that.
            if (index >= Count || index <= -1)
            {
                IndexOutOfRangeException ex = new IndexOutOfRangeException("索引越界");
                throw ex;
            }

            base.Insert(index, row);
            row.AddRow(index, this.ColumnCount);


            // E.g. inserting at 1 among 3 rows gives the new row index 1 and moves the old rows
            // 1,2 to 2,3.
            for (int i = index + 1; i < Count; i++)
            {
                Row temprow = base[i];
                temprow.UpdateIndex(i);
            }
        }

        public new void Remove(Row row)
        {
            // A match needs both Handle and RowIndex, so a row whose stored index differs from the
            // list's copy is not found and throws.
            Row temprow = this.Where(e => e.Handle == row.Handle && e.RowIndex == row.RowIndex).FirstOrDefault();
            if (temprow == null)
            {
                throw new InvalidConstraintException("不存在该行");
            }
            base.Remove(temprow);

            // Renumbering starts at the removed row's old index, the first slot that shifted.
            int start = temprow.RowIndex;
            for (int i = start; i < Count; i++)
            {
                Row temprow1 = base[i];
                temprow1.UpdateIndex(i);
            }
        }

        public new void RemoveAt(int index)
        {
            if (index < Count && index > -1)
            {
                base.RemoveAt(index);

                for (int i = index; i < Count; i++)
                {
                    Row row = base[i];
                    int left = i;
                    row.UpdateIndex(left);
                }
            }
            else
            {
                throw new InvalidConstraintException("不索引为" + index + "的行");
            }

        }

        /// <summary>
        /// Clears the rows only and leaves ColumnCount unchanged.
        /// </summary>
        public void RemoveAll()
        {
            this.Clear();
        }
    }
}
