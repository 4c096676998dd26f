/*
 * A small 16x16 button drawn by hand. The grid puts one in each column header to open the sort
 * form (style Sort, pressed while Checked); BRARAVIKGridUpDownButton derives from it for its
 * drag grip (UpdownGrip) and its two jump buttons (ToTop, ToBottom). The glyph is chosen by
 * ButtonStyle, the look by the mouse state and Checked.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenteRel
{
    /// <summary>
    /// 列标头上的排序按钮，也是上移下移按钮的基类
    /// </summary>
    public class BRARAVIKGridColumnSortButton : Control
    {
        /// <summary>
        /// 按钮样式
        /// </summary>
        public enum BRARAVIKGridColumnSortButtonStyle
        {
            /// <summary>
            /// Sort is the glyph the buttonStyle field starts with; the other three are for
            /// BRARAVIKGridUpDownButton.
            /// </summary>
            Sort = 0,
            UpdownGrip = 1,
            ToTop = 2,
            ToBottom = 3,
        }

        /// <summary>
        /// 按钮所对应的单元格，子类使用
        /// </summary>
        protected DataGridViewCell cell = null;

        /// <summary>
        /// BRARAVIKGridSortForm reads this column's DataGridView data source and DataPropertyName
        /// when a sort choice is clicked.
        /// </summary>
        private DataGridViewColumn column = null;
        /// <summary>
        /// The pressed look is kept while this is true; the sort form clears it when it hides.
        /// </summary>
        private bool isChecked = false;
        private BRARAVIKGridColumnSortButtonStyle buttonStyle = BRARAVIKGridColumnSortButtonStyle.Sort;
        /// <summary>
        /// Driven only by the mouse overrides below.
        /// </summary>
        private BRARAVIKGridButtonState state = BRARAVIKGridButtonState.Normal;

        public BRARAVIKGridColumnSortButton()
        {
            // UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, double buffering
            // avoids flicker, and ResizeRedraw repaints the whole button after any size change.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(16, 16);
        }

        /// <summary>
        /// 按钮所在的列
        /// </summary>
        public DataGridViewColumn Column
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        /// 是否按下（排序窗口显示中）
        /// </summary>
        public bool Checked
        {
            get { return isChecked; }
            // Invalidate makes the pressed look appear or vanish at once.
            set { isChecked = value; Invalidate(); }
        }

        public BRARAVIKGridColumnSortButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
            set { buttonStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Every mouse transition goes through here so the button repaints with the new look.
        /// </summary>
        private void SetState(BRARAVIKGridButtonState state)
        {
            this.state = state;
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            SetState(BRARAVIKGridButtonState.MouseHover);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetState(BRARAVIKGridButtonState.Normal);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SetState(BRARAVIKGridButtonState.MouseDown);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Released over the button it shows hover; released elsewhere it goes back to normal.
            SetState(ClientRectangle.Contains(e.Location) ? BRARAVIKGridButtonState.MouseHover : BRARAVIKGridButtonState.Normal);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            // Nothing is drawn at 1 pixel or less in either direction, because the border below
            // shrinks the rectangle by one more pixel.
            if (r.Width <= 1 || r.Height <= 1) return;
            // Checked and a held mouse button share one pressed look.
            bool pressed = isChecked || state == BRARAVIKGridButtonState.MouseDown;
            // Pressed swaps the two selected colours so the gradient runs darker to lighter; hover
            // uses the selected top over the normal bottom.
            Color top = pressed ? CT.SelectedHeaderBottom : (state == BRARAVIKGridButtonState.MouseHover ? CT.SelectedHeaderTop : CT.HeaderTop);
            Color bottom = pressed ? CT.SelectedHeaderTop : CT.HeaderBottom;
            using (LinearGradientBrush brush = new LinearGradientBrush(r, top, bottom, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, r);
            // DrawRectangle covers Width + 1 pixels, so shrinking keeps the right and bottom edges
            // inside: on 16x16 the border spans pixels 0 to 15.
            r.Width -= 1;
            r.Height -= 1;
            using (Pen pen = new Pen(pressed ? CT.SelectedHeaderBorder : CT.HeaderBorder))
                e.Graphics.DrawRectangle(pen, r);

            // 图形画在中间 8x8 的区域里
            Color glyph = Enabled ? Color.Black : Color.Gray;
            // Worked from the shrunk rectangle: 15 / 2 gives a centre of (7, 7) on a 16x16 button.
            int cx = r.Width / 2, cy = r.Height / 2;
            using (SolidBrush b = new SolidBrush(glyph))
            using (Pen p = new Pen(glyph))
            {
                // A style outside the four cases gets only the background and border.
                switch (buttonStyle)
                {
                    case BRARAVIKGridColumnSortButtonStyle.Sort:
                        // Downward triangle: base from (3, 5) to (11, 5), tip at (7, 10) on 16x16.
                        e.Graphics.FillPolygon(b, new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) });
                        break;
                    case BRARAVIKGridColumnSortButtonStyle.UpdownGrip:
                        // Three horizontal lines at cy - 3, cy and cy + 3, that is y = 4, 7, 10.
                        for (int y = cy - 3; y <= cy + 3; y += 3)
                            e.Graphics.DrawLine(p, cx - 4, y, cx + 4, y);
                        break;
                    case BRARAVIKGridColumnSortButtonStyle.ToTop:
                        // A bar at y = 3 above an upward triangle with its base at y = 10 and its
                        // tip at y = 5.
                        e.Graphics.DrawLine(p, cx - 4, cy - 4, cx + 4, cy - 4);
                        e.Graphics.FillPolygon(b, new Point[] { new Point(cx - 4, cy + 3), new Point(cx + 4, cy + 3), new Point(cx, cy - 2) });
                        break;
                    case BRARAVIKGridColumnSortButtonStyle.ToBottom:
                        // Mirror of ToTop: bar at the bottom, triangle pointing down to it.
                        e.Graphics.DrawLine(p, cx - 4, cy + 4, cx + 4, cy + 4);
                        e.Graphics.FillPolygon(b, new Point[] { new Point(cx - 4, cy - 3), new Point(cx + 4, cy - 3), new Point(cx, cy + 2) });
                        break;
                }
            }
        }
    }
}
