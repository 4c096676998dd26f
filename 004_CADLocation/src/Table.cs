/*
 * Holds one grid, named columns plus rows of cells, and turns it into an ADO.NET DataTable. The
 * row and column collections are wired to this table, so adding a column also adds a cell to every
 * existing row. ToDataTable exports cell values by position, and PrintRowAndColumn exports each
 * cell's stored row and column index next to its value so the numbering can be checked.
 */
using System;
using System.Data;

namespace CADLocation
{
    [Serializable]
    public class Table
    {
        public string TableName { get; private set; }

        public string Handle { get; private set; }

        public object Tag { get; set; }

        public ColumnCollection Columns { get; private set; }

        public RowCollection Rows { get; private set; }

        public Table(string tablename)
        {
            TableName = tablename;
            // A fresh GUID string per instance, so two tables with the same name still differ by
            // Handle.
            Handle = Guid.NewGuid().ToString();
            // Rows is created before Columns because ColumnCollection.Add walks table.Rows and
            // writes its ColumnCount.
            Rows = new RowCollection();
            Columns = new ColumnCollection(this);
        }

        public DataTable ToDataTable()
        {
            DataTable table = new DataTable(this.TableName);

            // Each column name becomes a DataTable column; a repeated name makes
            // DataColumnCollection.Add throw DuplicateNameException.
            foreach (var column in Columns)
            {
                table.Columns.Add(column.ColumnName);
            }
            foreach (var row in Rows)
            {
                // Values are copied by position, so a row must not hold more cells than there are
                // columns, or DataRowCollection.Add throws.
                object[] arr = new object[row.Cells.Count];
                for (int i = 0; i < arr.Length; i++)
                {
                    arr[i] = row.Cells[i].Value;
                }
                table.Rows.Add(arr);
            }

            return table;
        }

        public DataTable PrintRowAndColumn()
        {
            DataTable table = new DataTable(this.TableName);
            foreach (var column in this.Columns)
            {
                table.Columns.Add(column.ColumnName);
            }

            foreach (var row in this.Rows)
            {
                object[] arr = new object[row.Cells.Count];
                for (int i = 0; i < arr.Length; i++)
                {
                    // E.g. a cell at row 2, column 1 holding 7 prints "R:2 C:1 V:7"; a null value
                    // prints as an empty V.
                    arr[i] = string.Format("R:{0} C:{1} V:{2}", row.Cells[i].RowIndex, row.Cells[i].ColumnIndex, row.Cells[i].Value == null ? "" : row.Cells[i].Value.ToString());
                }
                table.Rows.Add(arr);
            }
            return table;

        }
    }
}
