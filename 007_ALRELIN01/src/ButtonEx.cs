/*
 * A flat button with rounded corners whose back and fore colours follow the mouse: the Hover pair
 * while the pointer is over it, the Press pair while a mouse button is held down on it and the
 * Enter pair while it has the focus. Radius is the corner diameter in pixels (0 keeps the corners
 * square).
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// The state colours are written through base.BackColor and base.ForeColor, while any outside
    /// change to BackColor or ForeColor becomes the new normal pair, so the two kinds of change
    /// must be told apart.
    /// </summary>
    public class ButtonEx : Button
    {
        private Color normalBackColor;
        private Color normalForeColor;
        private bool hover;
        private bool press;
        /// <summary>
        /// True only while SetColors runs, so the colour-changed overrides can tell a state colour
        /// from one set by a caller.
        /// </summary>
        private bool setting;
        private int radius;

        public Color EnterBackColor { get; set; }
        public Color EnterForeColor { get; set; }
        public Color HoverBackColor { get; set; }
        public Color HoverForeColor { get; set; }
        public Color PressBackColor { get; set; }
        public Color PressForeColor { get; set; }

        public int Radius
        {
            get { return radius; }
            set { radius = value; SetRegion(); }
        }

        public ButtonEx()
        {
            // Captures the inherited default colours as the normal pair before any state is
            // applied.
            normalBackColor = BackColor;
            normalForeColor = ForeColor;
        }

        /// <summary>
        /// Press wins over hover, and hover over focus, so a focused button under a held mouse
        /// button shows the Press pair.
        /// </summary>
        private void SetColors()
        {
            setting = true;
            if (press) { base.BackColor = PressBackColor; base.ForeColor = PressForeColor; }
            else if (hover) { base.BackColor = HoverBackColor; base.ForeColor = HoverForeColor; }
            else if (Focused) { base.BackColor = EnterBackColor; base.ForeColor = EnterForeColor; }
            else { base.BackColor = normalBackColor; base.ForeColor = normalForeColor; }
            setting = false;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            if (!setting) normalBackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            if (!setting) normalForeColor = ForeColor;
            base.OnForeColorChanged(e);
        }

        private void SetRegion()
        {
            // A null Region lets the control paint as a plain rectangle.
            if (radius <= 0 || Width <= 0 || Height <= 0) { Region = null; return; }
            // The diameter is clamped to the shorter side: Radius 40 on a 100×30 button gives d =
            // 30, so the short ends become half circles.
            int d = Math.Min(radius, Math.Min(Width, Height));
            var path = new GraphicsPath();
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(Width - d, 0, d, d, 270, 90);
            path.AddArc(Width - d, Height - d, d, d, 0, 90);
            path.AddArc(0, Height - d, d, d, 90, 90);
            path.CloseFigure();
            Region = new Region(path);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRegion();
        }

        protected override void OnMouseEnter(EventArgs e) { hover = true; SetColors(); base.OnMouseEnter(e); }
        /// <summary>
        /// Leaving also clears press, so moving out with a mouse button held shows the Enter or
        /// normal pair rather than Press.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) { hover = false; press = false; SetColors(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { press = true; SetColors(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { press = false; SetColors(); base.OnMouseUp(e); }
        /// <summary>
        /// SetColors reads Focused, so focus changes only need the colour choice rerun.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) { SetColors(); base.OnGotFocus(e); }
        protected override void OnLostFocus(EventArgs e) { SetColors(); base.OnLostFocus(e); }
    }
}
