/*
 * The fill handle of the grid: a small black square at the bottom-right corner of the single
 * selected cell. Dragging it down and letting go copies that cell's value into the cells below,
 * down to the row under the pointer; read-only cells are skipped unless the grid's
 * AutoFillEvenIfReadOnly is on. The grid hides it on scrolling and resizing unless a drag is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenteRel
{
    /// <summary>
    /// 选择框，用来进行自动填充
    /// </summary>
    public class BRARAVIKGridSelectionSquare : Control
    {
        private BRARAVIKGrid grid;
        private bool isMouseDown = false;

        public BRARAVIKGridSelectionSquare(BRARAVIKGrid grid)
        {
            this.grid = grid;
            Size = new Size(6, 6);
            BackColor = Color.Black;
            Cursor = Cursors.Cross;
            Visible = false;
            grid.Controls.Add(this);
            grid.SelectionChanged += new EventHandler(grid_SelectionChanged);
            grid_SelectionChanged(grid, EventArgs.Empty);
        }

        /// <summary>
        /// 是否正在拖动
        /// </summary>
        public bool IsMouseDown
        {
            get { return isMouseDown; }
        }

        void grid_SelectionChanged(object sender, EventArgs e)
        {
            if (isMouseDown) return;
            DataGridViewCell cell = grid.CurrentCell;
            Rectangle r = cell == null || grid.SelectedCells.Count != 1 ? Rectangle.Empty : grid.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            Location = new Point(r.Right - 4, r.Bottom - 4);
            Visible = !r.IsEmpty;
            BringToFront();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            isMouseDown = e.Button == MouseButtons.Left;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!isMouseDown) return;
            isMouseDown = false;
            DataGridViewCell cell = grid.CurrentCell;
            // 鼠标所在的行
            int toRow = grid.HitTest(Left + e.X, Top + e.Y).RowIndex;
            for (int i = cell.RowIndex + 1; i <= toRow && !grid.Rows[i].IsNewRow; i++)
            {
                DataGridViewCell c = grid.Rows[i].Cells[cell.ColumnIndex];
                if (!c.ReadOnly || grid.AutoFillEvenIfReadOnly) c.Value = cell.Value;
            }
            grid_SelectionChanged(grid, EventArgs.Empty);
        }
    }
}
