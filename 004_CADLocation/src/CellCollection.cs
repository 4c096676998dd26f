/*
 * Builds a row's cells: the given values fill the first columns, and null-valued cells pad the
 * rest up to count. Each cell's ColumnIndex is set to its position.
 */
using System;
using System.Collections.Generic;

namespace CADLocation
{
    [Serializable]
    public class CellCollection : List<Cell>
    {
        public CellCollection(int count, params object[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                Cell cell = new Cell(args[i]);
                cell.SetColumnIndex(i);
                this.Add(cell);
            }

            int start = args.Length;
            // E.g. count 4 with args ("a","b") gives a@0, b@1, null@2, null@3; with more args than
            // count, all args are kept and nothing is padded.
            for (int i = start; i < count; i = i + 1)
            {
                Cell cell = new Cell(null);
                cell.SetColumnIndex(i);
                this.Add(cell);
            }
        }
    }
}
