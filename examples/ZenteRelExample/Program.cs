/*
 * Example for 002_ZenteRel: a form with a BRARAVIKGrid bound to a DataView, two header rows with
 * merged captions from MultiColumnConfigString, and row-header icons from SetErrIconColumns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZenteRel;

namespace ZenteRelExample
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs the single-threaded apartment on the thread that runs the form, and
        /// Main is that thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            DataTable t = new DataTable();
            // Columns added by name alone are of type string, so every cell below holds text, Id
            // included.
            foreach (string c in new[] { "Id", "Name", "Sex", "School", "Class", "IconType", "ErrText" }) t.Columns.Add(c);
            t.Rows.Add("1", "Bob", "M", "North", "3A", "Icon_Err", "Name is wrong");
            t.Rows.Add("2", "Ann", "F", "South", "2B", "Icon_Correct", "");
            t.Rows.Add("3", "Cid", "M", "North", "1C", "Icon_Info", "Moved school");
            t.Rows.Add("4", "Dee", "F", "East", "3A", "Icon_Waiting", "Being checked");

            BRARAVIKGrid grid = new BRARAVIKGrid { Dock = DockStyle.Fill };
            grid.ColumnHeaderRowsCount = 2;
            grid.MultiColumnConfigString = "0|0|Person|Name|Sex\n0|0|Study|School|Class";
            grid.SetErrIconColumns("IconType", "ErrText");

            Form form = new Form { Text = "ZenteRel grid", Width = 800, Height = 300 };
            form.Controls.Add(grid);
            // DefaultView shows every row of t in the order it was added, with no sort or filter
            // set.
            grid.DataSource = t.DefaultView;
            grid.ColumnHeadersHeight = 44;
            // Application.Run shows the form and returns only once the form closes, which ends
            // Main.
            Application.Run(form);
        }
    }
}
