/*
 * Provides a drag grip that sits beside a grid cell and moves that cell's row, either by vertical
 * dragging or through two companion buttons that jump to the first or last row. Show records the
 * cell and its colors and adds the insertion bar, its end ticks, the value note and the jump
 * buttons to the grid once. Mouse down stores the start positions. Mouse move walks row heights to
 * pick a target index and draws the helpers. Mouse up reorders unbound rows or a DataTable source
 * and raises AfterDropDown. Hiding the grip restores the saved colors, and Show must run before
 * any mouse input because every handler reads the stored cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace ZenteRel
{
    /// <summary>
    /// The inherited sort-button drawing is reused with the UpdownGrip style set in the
    /// constructor, and the interface members let the grip be shown for a cell, placed beside it
    /// and asked whether it always shows.
    /// </summary>
    public class BRARAVIKGridUpDownButton : BRARAVIKGridColumnSortButton, IHBCCZAGridSubControl
    {
        /// <summary>
        /// Insertion bar, 3 pixels high and black, stretched to the column width and laid on the
        /// top edge of the target row while dragging.
        /// </summary>
        Label lSlider = new Label();
        /// <summary>
        /// Black 3 by 13 ticks that mark the two ends of the insertion bar.
        /// </summary>
        Label lLeft = new Label();
        Label lRight = new Label();
        /// <summary>
        /// Light yellow auto-sized note that shows the dragged cell's value just above the grip.
        /// </summary>
        Label lNote = new Label();
        /// <summary>
        /// Target row index, -1 from each press until a drag or a jump button sets it. OnMouseUp
        /// moves nothing while it is negative or equals the cell's own row.
        /// </summary>
        int toRowIndex = -1;
        BRARAVIKGridColumnSortButton btnToTop = new BRARAVIKGridColumnSortButton();
        BRARAVIKGridColumnSortButton btnToBottom = new BRARAVIKGridColumnSortButton();
        bool scrollToDestRow = true;
        private bool isAlwaysShow;
        /// <summary>
        /// 保存鼠标按下时按钮的位置
        /// </summary>
        private Point mouseDownLocation;
        /// <summary>
        /// 保存鼠标按下时的位置
        /// </summary>
        private Point mouseDownPos;
        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color cellBackColor;
        /// <summary>
        /// 被选中的背景颜色
        /// </summary>
        private Color cellSelectionBackColor;
        /// <summary>
        /// 前景颜色
        /// </summary>
        private Color cellForeColor;
        /// <summary>
        /// 被选中的前景颜色
        /// </summary>
        private Color cellSelectionForeColor;
        /// <summary>
        /// 单元格拖拽顺序发生变化后, 是否滚动到目标行
        /// </summary>
        public bool ScrollToDestRow
        {
            get { return scrollToDestRow; }
            set { scrollToDestRow = value; }
        }

        /// <summary>
        /// The grip and all its helpers start hidden, and the jump buttons are styled and wired to
        /// their click handlers once, here.
        /// </summary>
        public BRARAVIKGridUpDownButton(bool isAlwaysShow)
        {
            this.isAlwaysShow = isAlwaysShow;
            this.ButtonStyle = BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.UpdownGrip;
            lSlider.Visible = lLeft.Visible = lRight.Visible = false;
            lSlider.BackColor = Color.Black;
            lLeft.BackColor = Color.Black;
            lRight.BackColor = Color.Black;
            lSlider.Height = 3;
            lLeft.Size = lRight.Size = new Size(3, 13);
            lNote.Visible = false;
            lNote.BackColor = Color.LightYellow;
            lNote.AutoSize = true;
            lNote.Padding = new Padding(4);
            // Both this handler and the OnVisibleChanged override run when visibility changes: the
            // handler restores colors and hides the jump buttons, and the override hides the bar
            // and ticks.
            this.VisibleChanged += new EventHandler(BRARAVIKGridUpDownButton_VisibleChanged);
            btnToTop.Visible = btnToBottom.Visible = false;
            btnToTop.ButtonStyle = BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.ToTop;
            btnToBottom.ButtonStyle = BRARAVIKGridColumnSortButton.BRARAVIKGridColumnSortButtonStyle.ToBottom;
            btnToTop.Click += new EventHandler(btnToTop_Click);
            btnToBottom.Click += new EventHandler(btnToBottom_Click);
        }

        void btnToBottom_Click(object sender, EventArgs e)
        {
            // The target is the last position before the new-row placeholder when there is one,
            // else the row count. For example, 5 data rows plus the placeholder give Rows.Count 6
            // and a target of 5, which inserts just above the placeholder.
            toRowIndex = cell.DataGridView.AllowUserToAddRows ? cell.DataGridView.Rows.Count - 1 : cell.DataGridView.Rows.Count;
            // A synthetic left-button mouse-up runs the same move logic that ends a drag.
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            ReLocation();
            // A downward move leaves the row at toRowIndex - 1, so that row is scrolled to the
            // top.
            if (scrollToDestRow) cell.DataGridView.FirstDisplayedScrollingRowIndex = toRowIndex - 1;
        }

        void btnToTop_Click(object sender, EventArgs e)
        {
            toRowIndex = 0;
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            ReLocation();
            if (scrollToDestRow) cell.DataGridView.FirstDisplayedScrollingRowIndex = toRowIndex;
        }

        void BRARAVIKGridUpDownButton_VisibleChanged(object sender, EventArgs e)
        {
            // The colors captured in Show are written back to whichever cell is current, which
            // after a move is the moved row's cell.
            if(!this.Visible && cell!=null)
            {
                cell.Style.BackColor = cellBackColor;
                cell.Style.ForeColor = cellForeColor;
                cell.Style.SelectionForeColor = cellSelectionForeColor;
                cell.Style.SelectionBackColor = cellSelectionBackColor;
            }
            if(!this.Visible)
            {
                btnToBottom.Visible = btnToTop.Visible = false;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!this.Visible)
            {
                lSlider.Visible = lLeft.Visible = lRight.Visible = false;
            }
        }

        public void Show(DataGridViewCell cell)
        {
            //在上移下移时，使用颜色反色显示选中行效果
            this.cell = cell;
            // These are saved before any highlighting, so hiding the grip can undo the dark blue
            // drag colors.
            cellBackColor = cell.Style.BackColor;
            cellForeColor = cell.Style.ForeColor;
            cellSelectionBackColor = cell.Style.SelectionBackColor;
            cellSelectionForeColor = cell.Style.SelectionForeColor;

            // The jump buttons sit right of the grip with 1-pixel gaps. For example, a grip at X
            // 100 that is 16 wide, with a 16-wide top button, puts the buttons at 117 and 134.
            btnToTop.Location = new Point(this.Location.X + this.Width + 1, this.Location.Y);
            btnToBottom.Location = new Point(this.Location.X + this.Width + 2 + btnToTop.Width, this.Location.Y);

            // The six helpers are always added together, so checking the bar alone keeps repeated
            // Show calls from adding duplicates.
            if (!cell.DataGridView.Controls.Contains(lSlider))
            {
                cell.DataGridView.Controls.Add(lSlider);
                cell.DataGridView.Controls.Add(lRight);
                cell.DataGridView.Controls.Add(lLeft);
                cell.DataGridView.Controls.Add(lNote);
                cell.DataGridView.Controls.Add(btnToTop);
                cell.DataGridView.Controls.Add(btnToBottom);
                // Each BringToFront places a control above the earlier ones, so the top button
                // ends uppermost and the note lowest.
                lNote.BringToFront();
                lSlider.BringToFront();
                lRight.BringToFront();
                lLeft.BringToFront();
                btnToBottom.BringToFront();
                btnToTop.BringToFront();
            }
            base.Show();
            btnToTop.Visible = btnToBottom.Visible = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The grip's location and the pointer's offset inside it at press time are the
            // reference for every later OnMouseMove.
            mouseDownLocation = this.Location;
            mouseDownPos = e.Location;
            // A press starts a new gesture, so the target of the last drag or jump is dropped and
            // a release without a move changes nothing.
            toRowIndex = -1;
            lNote.Text = BRARAVIKGridCommonFun.ParseStr(cell.Value);
            lNote.AutoSize = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            lNote.Visible = lSlider.Visible = lLeft.Visible = lRight.Visible = false;
            // A drag with no vertical displacement sets the target to the cell's own row, so it
            // ends here without moving anything, as does any move of the new-row placeholder,
            // which holds no row yet.
            if (toRowIndex < 0 || cell.RowIndex == toRowIndex || cell.OwningRow.IsNewRow) return;
            //如果数据源非null, 但又不是DataTable的话, 返回
            if (cell.DataGridView.DataSource != null && !(cell.DataGridView.DataSource is DataTable)) return;
            int srcIndex = cell.RowIndex;
            int columnIndex = cell.ColumnIndex;
            DataGridView dgv = cell.DataGridView;
            DataGridViewRow row = cell.DataGridView.Rows[cell.RowIndex];
            if (cell.DataGridView.DataSource == null)
            {
                // For an unbound grid, the row itself is removed and put back before the row that
                // was at toRowIndex, which after the removal is one lower when it lay below.
                dgv.Rows.Remove(row);
                dgv.Rows.Insert(toRowIndex < srcIndex ? toRowIndex : toRowIndex - 1, row);
            }
            else
            {
                DataTable dt = cell.DataGridView.DataSource as DataTable;
                if (dt != null)
                {
                    // The grid shows the table through a view that may be sorted and leaves out
                    // deleted rows, so the rows are taken from the grid rows' DataRowViews: the new
                    // row takes the source's ItemArray and is inserted before the table row shown
                    // at toRowIndex (at the end past the last one) before the original is removed.
                    DataRow srcRow = ((DataRowView)row.DataBoundItem).Row;//原先的行
                    DataRow dr = dt.NewRow();
                    dr.ItemArray = srcRow.ItemArray;
                    dt.Rows.InsertAt(dr, toRowIndex < dgv.Rows.Count && !dgv.Rows[toRowIndex].IsNewRow
                        ? dt.Rows.IndexOf(((DataRowView)dgv.Rows[toRowIndex].DataBoundItem).Row) : dt.Rows.Count);
                    dt.Rows.Remove(srcRow);
                }
            }
            // For example, moving row 1 to target 3 inserts at 3 and removes row 1, so the row
            // ends at 2; moving row 3 to target 1 leaves it at 1.
            if (toRowIndex < srcIndex) this.cell = dgv.Rows[toRowIndex].Cells[columnIndex];
            else
            {
                this.cell = dgv.Rows[toRowIndex - 1].Cells[columnIndex];
                ReLocation();
            }

            // The moved cell stays dark blue on white until the grip is hidden and the saved
            // colors return.
            cell.Style.BackColor = Color.DarkBlue;
            cell.Style.ForeColor = Color.White;
            cell.Style.SelectionForeColor = Color.White;
            cell.Style.SelectionBackColor = Color.DarkBlue;
            ((BRARAVIKGrid)cell.DataGridView).SetupSquarePosition();
            // This is raised only after an actual move, never on the early returns above.
            if (AfterDropDown != null) AfterDropDown(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                Rectangle cellRect = cell.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
                Point lastLocation = mouseDownLocation;
                // The grip's location plus the pointer's offset change since the press gives the
                // position the pointer implies. dValueY is the total vertical shift from the press
                // location, and the horizontal part is never applied.
                Point curLocation = new Point(this.Location.X + e.Location.X - mouseDownPos.X, this.Location.Y + e.Location.Y - mouseDownPos.Y);
                int dValueX = curLocation.X - lastLocation.X;
                int dValueY = curLocation.Y - lastLocation.Y;//此值大于0时，向后方遍历求，小于0时则向前遍历求
                Point curLocation2 = new Point(mouseDownLocation.X, mouseDownLocation.Y + dValueY);
                int sum = 0;
                int index = cell.RowIndex;
                if (dValueY > 0)
                {
                    // Heights of the rows below are added until they cover the shift. For example,
                    // 22-pixel rows and dValueY 30 add rows src+1 and src+2, giving sum 44 and a
                    // target of src+2.
                    while (sum < dValueY)
                    {
                        index++;
                        // Past the last row the index steps back, so the target is at most
                        // Rows.Count - 1.
                        if (cell.DataGridView.Rows.Count <= index) { index--; break; }
                        sum += cell.DataGridView.Rows[index].Height;
                    }
                    // The grip snaps by whole rows, taking the bottom-aligned position that
                    // ReLocation uses and adding the covered heights.
                    curLocation2.Y = cellRect.Y + cellRect.Height - this.Height - 1 + sum;
                    toRowIndex = index;
                }
                else
                {
                    // This mirrors the loop above and stops at row 0. A zero shift skips the loop
                    // and targets the cell's own row.
                    while (sum < -dValueY)
                    {
                        index--;
                        if (index < 0) { index++; break; }
                        sum += cell.DataGridView.Rows[index].Height;
                    }
                    toRowIndex = index;
                    curLocation2.Y = cellRect.Y + cellRect.Height - this.Height - 1 - sum;
                }
                //再根据toRowIndex，求出实际该设置的值
                Rectangle destRect = cell.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, toRowIndex, false);
                // The bar marks the gap above the target row that the moved row will fill, and the
                // ticks start 5 pixels higher, just outside the cell.
                lSlider.Width = cell.OwningColumn.Width;
                lSlider.Location = new Point(destRect.X, destRect.Y);
                lLeft.Location = new Point(destRect.X - 3, destRect.Y - 5);
                lRight.Location = new Point(destRect.X + destRect.Width, destRect.Y - 5);
                lNote.Location = new Point(this.Left, this.Top - lNote.Height);
                btnToTop.Location = new Point(this.Location.X + this.Width + 1, this.Location.Y);
                btnToBottom.Location = new Point(this.Location.X + this.Width + 2 + btnToTop.Width, this.Location.Y);
                // A visible bar means the drag has begun, so the helpers are shown and the cell
                // highlighted only on the first move after a press.
                if (!lSlider.Visible)
                {
                    lNote.Visible = btnToTop.Visible = btnToBottom.Visible = lSlider.Visible = lLeft.Visible = lRight.Visible = true;
                    lSlider.BringToFront();
                    lLeft.BringToFront();
                    lRight.BringToFront();
                    btnToTop.BringToFront();
                    btnToBottom.BringToFront();
                    cell.Style.BackColor = Color.DarkBlue;
                    cell.Style.ForeColor = Color.White;
                    cell.Style.SelectionForeColor = Color.White;
                    cell.Style.SelectionBackColor = Color.DarkBlue;
                }
                this.Location = curLocation2;
            }
        }

        public Control ToControl()
        {
            // The grip is itself a Control, so it returns itself.
            return this;
        }

        public bool IsAlwaysShow()
        {
            return isAlwaysShow;
        }

        public void ReLocation()
        {
            Rectangle cellRect = cell.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);//显示单元格的矩形
            // The grip goes just right of the cell, bottom-aligned 1 pixel above its lower edge,
            // with the jump buttons following.
            this.Location = new Point(cellRect.Right, cellRect.Bottom - this.Height - 1);
            btnToTop.Location = new Point(this.Location.X + this.Width + 1, this.Location.Y);
            btnToBottom.Location = new Point(this.Location.X + this.Width + 2 + btnToTop.Width, this.Location.Y);
        }

        /// <summary>
        /// 拖拽移动完成后触发的事件
        /// </summary>
        public event EventHandler AfterDropDown;
    }
}
