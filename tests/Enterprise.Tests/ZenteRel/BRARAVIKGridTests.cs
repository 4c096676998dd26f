/*
 * Drives BRARAVIKGrid on a real, shown form: header captions from a config string or
 * AddMultiColumns, the sort popup behind each column's sort button, row-header error icons, the
 * selected header border, Delete on selected cells, and the up/down grip's jump buttons, both
 * bound and unbound. Show builds and displays the form and pumps pending messages, so layout and
 * child controls exist before any assert. The nested Grid subclass lets tests call the protected
 * handlers directly with made-up arguments. Each test disposes its form at the end.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenteRel;

namespace Enterprise.Tests.ZenteRel
{
    /// <summary>The grid's jobs, on a shown form (run under Xvfb).</summary>
    public class BRARAVIKGridTests
    {
        /// <summary>Opens the grid's protected handlers, which Windows Forms calls on input and painting.</summary>
        class Grid : BRARAVIKGrid
        {
            public void PostPaint(DataGridViewRowPostPaintEventArgs e) => OnRowPostPaint(e);
            public void PaintCell(DataGridViewCellPaintingEventArgs e) => OnCellPainting(e);
            public void PressKey(Keys k) => OnKeyUp(new KeyEventArgs(k));
            /// <summary>
            /// Clicks at point (5, 5) inside the given cell with the left button.
            /// </summary>
            public void ClickCell(int col, int row) => OnCellMouseUp(new DataGridViewCellMouseEventArgs(col, row, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
        }

        /// <summary>
        /// Three string-only rows; row 1 has no icon or message, so it serves as the row to compare
        /// the icon rows against.
        /// </summary>
        static DataTable Table()
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "Id", "Name", "Sex", "School", "IconType", "ErrText" }) t.Columns.Add(c);
            t.Rows.Add("1", "Bob", "M", "A", "Icon_Err", "bad");
            t.Rows.Add("2", "Ann", "F", "B", null, null);
            t.Rows.Add("3", "Cid", "M", "C", "Icon_Info", "note");
            return t;
        }

        static Grid Show(object source, Action<Grid> setup = null)
        {
            Form f = new Form { Width = 700, Height = 400 };
            Grid g = new Grid { Dock = DockStyle.Fill };
            // Setup runs before the grid joins the form and gets its data, so settings such as
            // ColumnHeaderRowsCount and SubControls are already in place when columns are
            // generated.
            setup?.Invoke(g);
            f.Controls.Add(g);
            g.DataSource = source;
            f.Show();
            Application.DoEvents();
            return g;
        }

        /// <summary>
        /// Raises the click through Control.OnClick, because the sort and jump buttons are not all
        /// Buttons with PerformClick.
        /// </summary>
        static void Click(Control c) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });

        /// <summary>
        /// Skips the placeholder row for new entries.
        /// </summary>
        static string[] Names(DataGridView g) =>
            g.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells["Name"].Value).ToArray();

        [Fact]
        public void ConfigStringMergesCaptionOverItsColumns_AndRenameReportsSuccess()
        {
            // The config string yields an "Info" caption over Name and Sex; the malformed "bad
            // line" must be ignored.
            Grid g = Show(Table().DefaultView, x => { x.ColumnHeaderRowsCount = 2; x.MultiColumnConfigString = "0|0|Info|Name|Sex\nbad line"; });
            g.ColumnHeadersHeight = 41;
            // With 2 header rows, 41 is rounded up to 42 = 2 × 21, which gives the caption label
            // its height of 21.
            Assert.Equal(42, g.ColumnHeadersHeight);
            Assert.Equal(new[] { "Info" }, g.GetMultiColumns());
            Control label = g.Controls["lInfo"];
            Assert.Equal("Info", label.Text);
            Assert.Equal(g.GetCellDisplayRectangle(g.Columns["Name"].Index, -1, false).Left, label.Left);
            // The label starts at Name's header and spans the Name and Sex widths, minus 1.
            Assert.Equal(g.Columns["Name"].Width + g.Columns["Sex"].Width - 1, label.Width);
            Assert.Equal(21, label.Height);

            // Renaming returns true and updates both the label and GetMultiColumns; an unknown
            // caption returns false.
            Assert.True(g.SetMultiColumns("Info", "Person"));
            Assert.Equal("Person", label.Text);
            Assert.Equal(new[] { "Person" }, g.GetMultiColumns());
            Assert.False(g.SetMultiColumns("Missing", "Other"));
            g.FindForm().Dispose();
        }

        [Fact]
        public void AddMultiColumnsPlacesEachCaptionInItsBands()
        {
            Grid g = Show(Table().DefaultView);
            g.ColumnHeadersHeight = 80;
            g.AddMultiColumns(4,
                new BRARAVIKGridColumn(g, 0, 0, new[] { "Name", "Sex", "School" }, "Top", "Top"),
                new BRARAVIKGridColumn(g, 1, 2, new[] { "Name", "Sex" }, "Mid", "Mid"));
            Control top = g.Controls["lTop"], mid = g.Controls["lMid"];
            // 80 px over 4 bands gives 20 each: Top fills band 0, and Mid, spanning bands 1 to 2,
            // starts 20 lower and is 40 tall.
            Assert.Equal(new[] { top.Top + 20, 40 }, new[] { mid.Top, mid.Height });
            Assert.Equal(20, top.Height);
            g.FindForm().Dispose();
        }

        [Fact]
        public void SortFormSortsTheDataViewByTheButtonsColumn()
        {
            DataView view = Table().DefaultView;
            Grid g = Show(view);
            BRARAVIKGridColumnSortButton btn = g.Controls.OfType<BRARAVIKGridColumnSortButton>().Single(b => b.Column.Name == "Name");
            // Clicking checks the button and shows frmSort.
            Click(btn);
            Assert.True(btn.Checked && g.frmSort.Visible);

            // Each popup button carries its sort type in Tag; Z-A sets the view's Sort, reorders
            // the rows, closes the popup and unchecks the button.
            g.frmSort.Controls.OfType<Button>().Single(b => (BRARAVIKGridViewSortType)b.Tag == BRARAVIKGridViewSortType.SortZA).PerformClick();
            Assert.Equal("[Name] DESC", view.Sort);
            Assert.Equal(new[] { "Cid", "Bob", "Ann" }, Names(g));
            Assert.False(btn.Checked || g.frmSort.Visible);

            Click(btn);
            g.frmSort.Controls.OfType<Button>().Single(b => (BRARAVIKGridViewSortType)b.Tag == BRARAVIKGridViewSortType.SortAZ).PerformClick();
            Assert.Equal(new[] { "Ann", "Bob", "Cid" }, Names(g));
            g.FindForm().Dispose();
        }

        [Fact]
        public void ErrIconColumnsGiveRowHeaderIconAndTooltip()
        {
            // Names the column holding the icon type and the one holding the tooltip text.
            Grid g = Show(Table().DefaultView, x => x.SetErrIconColumns("IconType", "ErrText"));
            using (Bitmap bmp = new Bitmap(g.Width, g.Height))
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                // Paints one row's post-paint into an offscreen bitmap and samples a pixel 6 px in
                // from the row header's left edge, at mid height.
                Func<int, Color> iconPixel = row =>
                {
                    Rectangle rb = g.GetRowDisplayRectangle(row, false);
                    g.PostPaint(new DataGridViewRowPostPaintEventArgs(g, gr, rb, rb, row, g.Rows[row].State, "", g.Rows[row].InheritedStyle, row == 0, false));
                    Rectangle h = g.GetCellDisplayRectangle(-1, row, false);
                    return bmp.GetPixel(h.Left + 6, h.Top + h.Height / 2);
                };
                // Icon_Err draws the red tone and Icon_Info the blue; row 1, with no icon, must
                // match neither.
                Assert.Equal(Color.FromArgb(208, 48, 48).ToArgb(), iconPixel(0).ToArgb());
                Assert.Equal(Color.FromArgb(48, 96, 208).ToArgb(), iconPixel(2).ToArgb());
                Assert.NotEqual(iconPixel(0).ToArgb(), iconPixel(1).ToArgb());
                Assert.NotEqual(iconPixel(2).ToArgb(), iconPixel(1).ToArgb());
            }
            g.FindForm().Dispose();
        }

        [Fact]
        public void ColumnHeaderKeepsSelectedBorderWhileACellOfItStaysSelected()
        {
            Grid g = Show(Table().DefaultView);
            g.ClickCell(0, 0);
            g.ClearSelection();
            // Column 0 was clicked, then row 0 is deselected but row 1 stays selected, so column 0
            // still has a selected cell.
            g.Rows[0].Cells[0].Selected = g.Rows[1].Cells[0].Selected = true;
            g.Rows[0].Cells[0].Selected = false;
            using (Bitmap bmp = new Bitmap(g.Width, g.Height))
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                Rectangle h = g.GetCellDisplayRectangle(0, -1, false);
                g.PaintCell(new DataGridViewCellPaintingEventArgs(g, gr, h, h, -1, 0, DataGridViewElementStates.None, "Id", "Id", "",
                    g.ColumnHeadersDefaultCellStyle, g.AdvancedColumnHeadersBorderStyle, DataGridViewPaintParts.All));
                // The pixel 5 px into the header's top edge must carry the selected border color.
                Assert.Equal(g.SelectedHeaderBorderColor.ToArgb(), bmp.GetPixel(h.Left + 5, h.Top).ToArgb());
            }
            g.FindForm().Dispose();
        }

        [Fact]
        public void DeleteKeyClearsOnlyEditableSelectedCells()
        {
            DataTable t = Table();
            Grid g = Show(t.DefaultView);
            g.SetReadOnlyColumns("Id");
            g.ClearSelection();
            g.Rows[0].Cells["Id"].Selected = g.Rows[0].Cells["Name"].Selected = true;
            // Id and Name of row 0 are selected; Delete must clear only Name, leaving read-only Id
            // and every other row unchanged.
            g.PressKey(Keys.Delete);
            Assert.Equal(DBNull.Value, t.Rows[0]["Name"]);
            Assert.Equal("1", t.Rows[0]["Id"]);
            Assert.Equal("Ann", t.Rows[1]["Name"]);
            g.FindForm().Dispose();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UpDownButtonMovesRowToBottomAndTop(bool bound)
        {
            DataTable t = Table();
            // Bound mode hands the grid the DataTable; unbound mode builds a lone Name column and
            // copies the names into rows.
            Grid g = Show(bound ? t : null, x =>
            {
                if (!bound) { x.Columns.Add("Name", "Name"); foreach (DataRow r in t.Rows) x.Rows.Add(r["Name"]); }
                // The grip is attached per column through SubControls, keyed by the column's name.
                x.SubControls["Name"] = new BRARAVIKGridUpDownButton(false);
            });
            int col = g.Columns["Name"].Index;
            g.CurrentCell = g.Rows[0].Cells[col];
            // Making row 0 current and clicking its Name cell brings up the jump buttons used
            // below.
            g.ClickCell(col, 0);
            Func<BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle, BRARAVIKGridColumnSortButton> jump =
                s => g.Controls.OfType<BRARAVIKGridColumnSortButton>().Single(b => b.ButtonStyle == s);

            // Bob moves from first to last: Ann, Cid, Bob.
            Click(jump(BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.ToBottom));
            Assert.Equal(new[] { "Ann", "Cid", "Bob" }, Names(g));
            // Bob goes back to the top: Bob, Ann, Cid.
            Click(jump(BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.ToTop));
            Assert.Equal(new[] { "Bob", "Ann", "Cid" }, Names(g));
            // When bound, the DataTable's own row order changes, not only the grid's.
            if (bound) Assert.Equal(new[] { "Bob", "Ann", "Cid" }, t.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            g.FindForm().Dispose();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UpDownButtonLeavesTheNewRowWhereItIs(bool bound)
        {
            DataTable t = Table();
            Grid g = Show(bound ? t : null, x =>
            {
                if (!bound) { x.Columns.Add("Name", "Name"); foreach (DataRow r in t.Rows) x.Rows.Add(r["Name"]); }
                x.SubControls["Name"] = new BRARAVIKGridUpDownButton(false);
            });
            int col = g.Columns["Name"].Index;
            // Row 3 is the new-row placeholder after the three data rows, so ToTop must leave the
            // order as it was.
            g.CurrentCell = g.Rows[3].Cells[col];
            g.ClickCell(col, 3);
            Click(g.Controls.OfType<BRARAVIKGridColumnSortButton>().Single(b => b.ButtonStyle == BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.ToTop));
            Assert.Equal(new[] { "Bob", "Ann", "Cid" }, Names(g));
            g.FindForm().Dispose();
        }

        [Fact]
        public void UpDownButtonClickedWithoutAMoveAfterAJumpMovesNothing()
        {
            BRARAVIKGridUpDownButton grip = new BRARAVIKGridUpDownButton(false);
            Grid g = Show(null, x => { x.Columns.Add("Name", "Name"); foreach (string n in new[] { "Bob", "Ann", "Cid" }) x.Rows.Add(n); x.SubControls["Name"] = grip; });
            g.CurrentCell = g.Rows[0].Cells[0];
            g.ClickCell(0, 0);
            Click(g.Controls.OfType<BRARAVIKGridColumnSortButton>().Single(b => b.ButtonStyle == BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.ToBottom));
            Assert.Equal(new[] { "Ann", "Cid", "Bob" }, Names(g));

            g.CurrentCell = g.Rows[0].Cells[0];
            g.ClickCell(0, 0);
            // A press and release at the same point, with no drag, must not reorder rows after the
            // earlier jump.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
            Assert.Equal(new[] { "Ann", "Cid", "Bob" }, Names(g));
            g.FindForm().Dispose();
        }

        [Fact]
        public void UpDownButtonMovesTheShownTableRowPastDeletedRows()
        {
            DataTable t = Table();
            t.AcceptChanges();
            // AcceptChanges first, so Delete marks Bob as deleted instead of removing him: he
            // stays in t.Rows but is hidden from the grid.
            t.Rows[0].Delete();
            Grid g = Show(t, x => x.SubControls["Name"] = new BRARAVIKGridUpDownButton(false));
            int col = g.Columns["Name"].Index;
            g.CurrentCell = g.Rows[1].Cells[col];
            g.ClickCell(col, 1);
            Click(g.Controls.OfType<BRARAVIKGridColumnSortButton>().Single(b => b.ButtonStyle == BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.ToTop));
            // Grid row 1 is Cid, table row 2; moving it to the top must skip the deleted row and
            // give Cid, Ann.
            Assert.Equal(new[] { "Cid", "Ann" }, Names(g));
            g.FindForm().Dispose();
        }
    }
}
