/*
 * Puts one caption over a run of grid columns, drawn on a Label that sits on top of the grid's
 * column header area. The constructor looks up the sub-columns by name and hooks up the label's
 * paint and double-click handlers. GetBounds then works out the caption rectangle from the current
 * scroll position, adds the label to the grid the first time it is called, and moves the label
 * there. It has to be called again whenever columns scroll or resize, or the label stays where it
 * was. The header height is split into columnRowCount bands, and the start and stop indexes choose
 * which bands this caption covers.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace ZenteRel
{
    public class BRARAVIKGridColumn
    {
        public event MouseDoubleClick MouseDoubleClick;
        private Label label = new Label();
        string name;
        string headerText;
        int startColumnRowIndex;
        int stopColumnRowIndex;
        /// <summary>
        /// GetBounds takes the caption's span from the DisplayIndex of the first and last entries,
        /// so order matters. A name that is not in the grid leaves a null entry.
        /// </summary>
        public DataGridViewColumn[] SubColumns = null;
        BRARAVIKGrid GridView;

        public BRARAVIKGridColumn(BRARAVIKGrid GridView, int startColumnRowIndex, int stopColumnRowIndex, string[] SubColumnNames, string Name, string HeaderText)
        {
            this.GridView = GridView;
            this.name = Name;
            headerText = HeaderText;
            this.startColumnRowIndex = startColumnRowIndex;
            this.stopColumnRowIndex = stopColumnRowIndex;

            // At least one name is needed, because GetBounds always reads SubColumns[0].
            SubColumns = new DataGridViewColumn[SubColumnNames.Length];
            for (int i = 0; i < SubColumnNames.Length; ++i)
            {
                SubColumns[i] = GridView.Columns[SubColumnNames[i]];
            }

            label.Text = headerText;
            label.Name = "l" + name;
            label.AutoSize = false;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.BackColor = CT.HeaderBottom;
            // The handler paints over the label's whole client area, so the BackColor set above is
            // covered by the gradient.
            label.Paint += new PaintEventHandler(panel_Paint);
            label.MouseDoubleClick += new MouseEventHandler(label_MouseDoubleClick);
        }

        int index_;
        public int index
        {
            set
            {
                index_ = value;
            }
            get
            {
                return index_;
            }
        }
        public BRARAVIKGridColumn(BRARAVIKGrid GridView, int startColumnRowIndex, int stopColumnRowIndex, string[] SubColumnNames, string Name, string HeaderText, int index)
            : this(GridView, startColumnRowIndex, stopColumnRowIndex, SubColumnNames, Name, HeaderText)
        {
            this.index = index;
        }

        void label_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (MouseDoubleClick != null) MouseDoubleClick(sender, e);
        }
        
        public string HeaderText
        {
            get
            {
                return label.Text;
            }
            set
            {
                this.headerText = value;
                label.Text = value;
                // Refresh repaints at once, whereas SetLabelText below changes only the shown text
                // and leaves the headerText field as it was.
                label.Refresh();
            }
        }

        public void SetLabelText(string text)
        {
            label.Text = text;
        }

        void panel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = label.ClientRectangle;
            LinearGradientBrush brush = new LinearGradientBrush(r, CT.HeaderTop, CT.HeaderBottom, LinearGradientMode.Vertical);
            e.Graphics.FillRectangle(brush, r);

            // Rectangle.Bottom is one pixel past the last row, so shrinking the height keeps the
            // bottom border inside the label.
            r.Height -= 1;
            e.Graphics.DrawLine(
                new Pen(new SolidBrush(GridView.HeaderBorderColor)),
                r.X, r.Bottom, r.Right, r.Bottom);

            // Only a caption in the topmost band draws a top border.
            if (startColumnRowIndex == 0)
            {
                e.Graphics.DrawLine(
                    new Pen(new SolidBrush(GridView.HeaderBorderColor)),
                    r.X, r.Top, r.Right, r.Top);
            }

            StringFormat f = new StringFormat();
            f.Alignment = StringAlignment.Center;
            f.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(label.Text, GridView.ColumnHeadersDefaultCellStyle.Font,
                new SolidBrush(GridView.ColumnHeadersDefaultCellStyle.ForeColor), r, f);
        }

        public Rectangle GetBounds(int columnRowCount, bool bringToFront)
        {
            // This is -1 when no column is scrolled into view; an empty rectangle comes back and
            // the label is not moved.
            if (GridView.FirstDisplayedScrollingColumnIndex == -1) return new Rectangle();
            DataGridViewColumn col = GridView.Columns[GridView.FirstDisplayedScrollingColumnIndex];
            Rectangle colBounds = GridView.GetCellDisplayRectangle(col.Index, -1, true);

            int x = GridView.RowHeadersWidth;
            int left = 0;
            int w = 0;
            int y = 0;
            // Sums the widths of visible columns up to and including the first displayed one
            // (left), visible columns before the first sub-column (added to x), and every column
            // inside the sub-column span, hidden or not (w).
            foreach (DataGridViewColumn c in GridView.Columns)
            {
                if (SubColumns[0] == null) continue;

                if (c.Visible && c.DisplayIndex <= col.DisplayIndex)
                    left += c.Width;
                if (SubColumns[0] == null) continue;
                if (c.Visible && c.DisplayIndex < SubColumns[0].DisplayIndex) x += c.Width;
                if (c.DisplayIndex >= SubColumns[0].DisplayIndex 
                    && c.DisplayIndex <= SubColumns[SubColumns.Length-1].DisplayIndex) w += c.Width;
            }
            w--;
            if (GridView.BorderStyle != BorderStyle.None)
            {
                ++x;
                ++y;
            }
            // Turns the unscrolled offset into display coordinates; colBounds holds only the
            // visible part of the first displayed column. With 40px row headers, 100px columns,
            // the span starting at display index 2, and column 1 showing 60px, x becomes 240 - 200
            // + 60 = 100.
            x = x - left + colBounds.Width;
            int rowCount = stopColumnRowIndex - startColumnRowIndex + 1;
            // With columnRowCount 2, start and stop 1, and a 50px header: rowCount 1, h 25, top
            // 25. The top offset is startColumnRowIndex bands of one row each.
            int h = (int)((double)rowCount / columnRowCount * GridView.ColumnHeadersHeight);
            Point p = new Point(x, y + startColumnRowIndex * GridView.ColumnHeadersHeight / columnRowCount);
            Rectangle rect = new Rectangle(p, new Size(w, h));

            if (!GridView.Controls.Contains(label)) GridView.Controls.Add(label);
            // BringToFront keeps this label above other controls already on the grid.
            if (bringToFront) label.BringToFront();
            label.Location = p;
            label.Size = rect.Size;

            return rect;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }
        public int StartColumnRowIndex
        {
            get
            {
                return startColumnRowIndex;
            }
            set
            {
                this.startColumnRowIndex = value;
            }
        }
        public int StopColumnRowIndex
        {
            get
            {
                return stopColumnRowIndex;
            }
            set
            {
                this.stopColumnRowIndex = value;
            }
        }
    }
}
