/*
 * Extends DataGridView with header painting, per-column sort buttons, row-header status icons and
 * tooltips, popup editing controls per column, and multi-row merged column headers. Cell painting
 * is routed through OnCellPainting, which paints column headers itself and marks them handled,
 * while row headers are overpainted after each row in OnRowPostPaint. Child controls (sort
 * buttons, the top-left Label, merged-header objects, the selection square and the active popup)
 * all hang off this grid's Controls and are repositioned together by SetupControlsPosition
 * whenever scrolling, resizing or header sizes change. Selection highlighting of headers relies on
 * selectedColumnIndex and selectedRowIndex, which are only maintained after the first mouse-up
 * since the data source was last set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Drawing.Drawing2D;

namespace ZenteRel
{
    /// <summary>
    /// 新的类库，原表格控件有错误
    /// </summary>
    public class BRARAVIKGrid : DataGridView
    {
        /// <summary>
        /// Sort buttons keyed by column name; OnColumnAdded fills it, OnColumnRemoved disposes and
        /// removes entries, and SetupSortButtonsPosition skips names no longer in Columns.
        /// </summary>
        private Dictionary<string, BRARAVIKGridColumnSortButton> sortButtons = new Dictionary<string, BRARAVIKGridColumnSortButton>();
        /// <summary>
        /// One sort form shared by every sort button; it is created lazily on the first click and
        /// recreated only after it has been disposed.
        /// </summary>
        public BRARAVIKGridSortForm frmSort = null;
        /// <summary>
        /// Backing value for the hiding SortMode property, reapplied to every column whenever the
        /// data source changes.
        /// </summary>
        private DataGridViewColumnSortMode sortMode;

        public BRARAVIKGrid()
            : base()
        {
            // Double buffering limits flicker from the gradients and overlay controls that are
            // repainted on every scroll and resize.
            this.DoubleBuffered = true;

            // Selected cells get a light gray background with black text unless a column or cell
            // style overrides it, as SetReadOnlyColumns(Color, ...) and the popup handler do.
            DefaultCellStyle.SelectionBackColor = Color.LightGray;
            DefaultCellStyle.SelectionForeColor = Color.Black;
        }

        /// <summary>
        /// Resolved once, on the first visibility change, by walking up the Parent chain; stays
        /// null if no ancestor is a Form.
        /// </summary>
        private Form parentForm = null;

        /// <summary>
        /// 选中的列索引
        /// </summary>
        private List<int> selectedColumnIndex = new List<int>();
        /// <summary>
        /// 选中的行索引
        /// </summary>
        private List<int> selectedRowIndex = new List<int>();

        /// <summary>
        /// 标头边框颜色
        /// </summary>
        private Color headerBorderColor = CT.HeaderBorder;

        public void SetMultiColumnRows(List<string[]> colTextList)
        {

            string[] a = { "Id", "Name", "Sex", "School" };

            string[] b = new string[] { };

        }

        /// <summary>
        /// Raised after every row header is painted, whether or not the error-icon columns are
        /// configured, so handlers can draw extra marks over the row header.
        /// </summary>
        public event DataGridViewRowPostPaintEventHandler PaintRowHeaderIcon;


        /// <summary>
        /// With UserDraw off, painting falls back entirely to the base grid, including the
        /// CellPainting event.
        /// </summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (!userDraw)
            {
                base.OnCellPainting(e);
                return;
            }

            // The top-left corner cell is not painted here because leftTopPanel is laid over it.
            if (e.RowIndex == -1 && e.ColumnIndex == -1)
            {
                // Top Left cell
                return;
            }

            // 列标头自绘
            if (e.RowIndex == -1 && e.ColumnIndex >= 0)
            {
                // DrawColumnHeader sets Handled, so the default header rendering is skipped for
                // every column header.
                DrawColumnHeader(e);
            }
            else
            {
                // 行标头在这里无法绘制
                if (e.RowIndex >= 0 && e.ColumnIndex == -1)
                {
                    // Row header cells return without raising CellPainting; the default rendering
                    // runs and DrawRowHeader then paints over it from OnRowPostPaint.
                    return;
                }

                // Raises the standard CellPainting event first, then PaintCell, so PaintCell
                // handlers see content cells only, never header cells.
                base.OnCellPainting(e);

                // 派发绘制单元格是事件
                if (PaintCell != null)
                    PaintCell(this, e);
            }
        }

        /// <summary>
        /// Fires for content cells after the base CellPainting event; header cells never reach it.
        /// </summary>
        public event DataGridViewCellPaintingEventHandler PaintCell;


        // 按列排序
        private void btnSort_Click(Object sender, EventArgs e)
        {
            // Sorting works only against a DataView source; any other source shows a message and
            // leaves the button state untouched.
            if (!(DataSource is DataView))
            {
                MessageBox.Show("需要把HBCCZAGrid.DataSource设置成DataView");
                return;
            }

            BRARAVIKGridColumnSortButton btn = sender as BRARAVIKGridColumnSortButton;

            // The button acts as a toggle: the first click shows the sort form under it and the
            // next click on the same button hides it.
            btn.Checked = !btn.Checked;

            // The form is constructed with the first button clicked and then reused for later
            // buttons through ResetShow.
            if (frmSort == null || frmSort.IsDisposed)
            {
                frmSort = new BRARAVIKGridSortForm(btn);
            }

            if (btn.Checked)
            {
                frmSort.ResetShow(btn);
            }
            else
            {
                frmSort.Visible = false;
            }
        }

        /// <summary>
        /// 选中的标头边框颜色
        /// </summary>
        private Color selectedHeaderBorderColor = CT.SelectedHeaderBorder;

        // 绘制列标头
        private void DrawColumnHeader(DataGridViewCellPaintingEventArgs e)
        {
            // Gradient brush for the header background; the selected or unselected colour pair is
            // chosen below.
            LinearGradientBrush brush = null;

            Rectangle bounds = e.CellBounds;

            DataGridViewColumn col = this.Columns[e.ColumnIndex];
            // For a column under a merged header, only the bottom band of the header is painted
            // here. Example: header height 42 with 3 header rows stores 14, so a cell with Bottom
            // 42 gets bounds Y 28 and Height 14, and the text is centred in that band.
            if (multiColumnHeights.ContainsKey(col.Name))
            {
                bounds.Y = bounds.Bottom - multiColumnHeights[col.Name];
                bounds.Height = multiColumnHeights[col.Name];
            }

            if ((e.PaintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                // A column counts as selected when any tracked selected cell lies in it; see
                // OnCellStateChanged.
                bool selected = this.selectedColumnIndex.Contains(e.ColumnIndex);

                // The border rectangle uses the full cell bounds shifted one pixel left and one
                // pixel shorter, so each border overlaps the right edge of the previous header
                // instead of doubling the line.
                Rectangle r = e.CellBounds;
                r.X -= 1;
                r.Height -= 1;

                // When the top-left panel is hidden, the first scrolled column has no neighbour on
                // its left, so the one-pixel shift is undone to keep its left border inside the
                // cell.
                if (e.ColumnIndex == this.FirstDisplayedScrollingColumnIndex && !leftTopPanel.Visible)
                    r.X += 1;

                // 背景处理
                if (!selected)
                {
                    //背景颜色渐变效果
                    brush = new LinearGradientBrush(bounds, CT.HeaderTop, CT.HeaderBottom, LinearGradientMode.Vertical);
                    //填充
                    e.Graphics.FillRectangle(brush, bounds);
                    // Unselected headers draw the border with headerBorderColor, selected ones with
                    // selectedHeaderBorderColor.
                    e.Graphics.DrawRectangle(new Pen(new SolidBrush(headerBorderColor)), r);
                }
                else
                {
                    //背景颜色渐变效果
                    brush = new LinearGradientBrush(bounds, CT.SelectedHeaderTop, CT.SelectedHeaderBottom, LinearGradientMode.Vertical);
                    //填充
                    e.Graphics.FillRectangle(brush, bounds);

                    e.Graphics.DrawRectangle(new Pen(new SolidBrush(selectedHeaderBorderColor)), r);
                }
            }



            //文字绘制

            if ((e.PaintParts & DataGridViewPaintParts.ContentForeground) == DataGridViewPaintParts.ContentForeground)
            {
                // Header text is centred both ways inside bounds, which is the reduced band for
                // merged sub-columns and the full cell otherwise.
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(col.HeaderText, this.Font, new System.Drawing.SolidBrush(this.ForeColor), bounds, format);
            }

            // Marks the header as painted so the base grid does not draw over the gradient and
            // text.
            e.Handled = true;

            return;
        }



        //绘制行标头
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            // Row headers are drawn after the row so the custom gradient, icon and number sit on
            // top of the default row header rendering.
            if (this.RowHeadersVisible == true && e.RowIndex >= 0 && (e.State & DataGridViewElementStates.Visible) == DataGridViewElementStates.Visible)
                DrawRowHeader(e);
        }

        private string errIconTypeField;

        private string errTextField;

        /// <summary>
        /// Sets the names of the two columns read for row-header icons and tooltips; both must be
        /// non-empty before the icon is drawn, and the tooltip needs errTextField.
        /// </summary>
        public void SetErrIconColumns(String errIconTypeField, String errTextField)
        {
            this.errIconTypeField = errIconTypeField;
            this.errTextField = errTextField;
        }

        /// <summary>
        /// 绘制行标题
        /// </summary>
        /// <param name="e">行号渲染数据 </param>
        private void DrawRowHeader(DataGridViewRowPostPaintEventArgs e)
        {
            // 如果为标题头则返回
            if (e.RowIndex < 0)
                return;

            // Repeats the visibility checks from OnRowPostPaint so the method can be called
            // directly.
            if (this.RowHeadersVisible == false || (e.State & DataGridViewElementStates.Visible) != DataGridViewElementStates.Visible)
                return;

            // A row counts as selected when any tracked selected cell lies in it; such rows always
            // get the selected gradient.
            bool selected = this.selectedRowIndex.Contains(e.RowIndex);

            // The header rectangle is one pixel shorter than the row, then moved up one pixel and
            // grown back, so it starts on the previous row's last line and the borders overlap.
            // Example: row at Y 50 with height 22 gives a rectangle at Y 49 with height 22.
            Rectangle bounds = new Rectangle(e.RowBounds.X, e.RowBounds.Y,
            this.RowHeadersWidth, e.RowBounds.Height - 1);

            bounds.Y -= 1;
            bounds.Height += 1;

            if (!selected && bounds.Height > 0 && bounds.Width > 0)
            {
                //背景颜色渐变效果
                LinearGradientBrush brushHeader = null;
                // With exactly one cell selected, the row holding it gets the selected gradient
                // even when it is not in selectedRowIndex, which marks the current row before any
                // mouse-up has been tracked.
                if (this.SelectedCells.Count == 1 && this.SelectedCells[0].RowIndex == e.RowIndex)
                {
                    // 如果是选中的单元格所在的行
                    brushHeader = new LinearGradientBrush(bounds, CT.SelectedHeaderTop, CT.SelectedHeaderBottom, LinearGradientMode.Vertical);
                }
                else
                {
                    brushHeader = new LinearGradientBrush(bounds, CT.HeaderTop, CT.HeaderBottom, LinearGradientMode.Vertical);
                }

                e.Graphics.FillRectangle(brushHeader, bounds);

                // 把边框右侧往左缩进1
                bounds.Width -= 1;

                e.Graphics.DrawRectangle(new Pen(new SolidBrush(headerBorderColor)), bounds);
            }

            else  // 行选中状态,增加表头的覆盖面--------------------------------------
            {
                // Selected rows fill from the row's own top (Y 50, height 21 in the example above)
                // and then draw the border from the shifted rectangle (Y 49, height 22, one pixel
                // narrower).
                if (bounds.Height > 0 && bounds.Width > 0)
                {

                    bounds.Y += 1;
                    bounds.Height -= 1;

                    LinearGradientBrush brushRight = new LinearGradientBrush(bounds, CT.SelectedHeaderTop, CT.SelectedHeaderBottom, LinearGradientMode.Vertical);

                    e.Graphics.FillRectangle(brushRight, bounds);

                    bounds.Width -= 1;
                    bounds.Height += 1;

                    bounds.Y -= 1;

                    e.Graphics.DrawRectangle(new Pen(new SolidBrush(headerBorderColor)), bounds);
                }
            }


            DataGridViewHeaderCell header = this.Rows[e.RowIndex].HeaderCell;

            // The status icon is drawn before the row number so the number stays visible on top of
            // it.
            OnPaintRowHeaderIcon(e);

            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Center;

            // Row numbers are 1-based; the new-row placeholder gets a trailing asterisk, e.g. "8*"
            // for row index 7.
            string r_index = (1 + e.RowIndex).ToString();

            if (header.OwningRow.IsNewRow)
            {
                r_index = r_index + "*";
            }

            // The number is right-aligned and vertically centred without wrapping, using the
            // grid's default cell font.
            System.Drawing.SolidBrush headerBrush = new System.Drawing.SolidBrush(selected ? RowHeadersDefaultCellStyle.ForeColor : RowHeadersDefaultCellStyle.ForeColor);
            e.Graphics.DrawString(r_index, DefaultCellStyle.Font, headerBrush, bounds, format);

        }

        private void OnPaintRowHeaderIcon(DataGridViewRowPostPaintEventArgs e)
        {
            // Both configured column names must be non-empty; otherwise only the
            // PaintRowHeaderIcon event is raised.
            if (e.RowIndex >= 0 && !string.IsNullOrEmpty(errIconTypeField) && !string.IsNullOrEmpty(errTextField))
            {
                DataGridViewRow row = this.Rows[e.RowIndex];

                object iconType = row.Cells[errIconTypeField].Value;

                // Null and DBNull values produce no icon.
                if (iconType != null && !iconType.Equals(System.DBNull.Value))
                {
                    BRARAVIKGridErrIconType iconType2 = BRARAVIKGridErrIconType.Icon_None;
                    String iconType2Str = BRARAVIKGridCommonFun.ParseStr(row.Cells[errIconTypeField].Value);

                    // The cell text is parsed as an enum member; Enum.TryParse also accepts
                    // numeric text, and anything unparsable falls back to Icon_None, which draws
                    // nothing.
                    if (!Enum.TryParse<BRARAVIKGridErrIconType>(iconType2Str, out iconType2))
                        iconType2 = BRARAVIKGridErrIconType.Icon_None;

                    Image img = null;

                    switch (iconType2)
                    {
                        case BRARAVIKGridErrIconType.Icon_Correct:
                            img = ZenteRel.Properties.Resources.Icon_Correct;
                            break;
                        case BRARAVIKGridErrIconType.Icon_Err:
                            img = ZenteRel.Properties.Resources.Icon_Err;
                            break;
                        case BRARAVIKGridErrIconType.Icon_Err_Empty:
                            img = ZenteRel.Properties.Resources.Icon_Err_Empty;
                            break;
                        case BRARAVIKGridErrIconType.Icon_Info:
                            img = ZenteRel.Properties.Resources.Icon_Info;
                            break;
                        case BRARAVIKGridErrIconType.Icon_Info_Empty:
                            img = ZenteRel.Properties.Resources.Icon_Info_Empty;
                            break;
                        case BRARAVIKGridErrIconType.Icon_Waiting:
                            img = ZenteRel.Properties.Resources.Icon_Waiting;
                            break;
                    }

                    if (img != null)
                    {
                        // The icon sits 2 pixels from the left of the row header and is centred
                        // vertically. Example: header height 22 and image height 16 give a top
                        // offset of 3.
                        Rectangle rect = this.GetCellDisplayRectangle(-1, e.RowIndex, false);

                        // 图片显示到中间位置
                        Rectangle imgRect = new Rectangle(rect.Left + 2, rect.Top + (rect.Height - img.Height) / 2, img.Width, img.Height);

                        e.Graphics.DrawImage(img, imgRect);
                    }
                }

                string errText = BRARAVIKGridCommonFun.ParseStr(row.Cells[errTextField].Value);

                // 提示框提示消息，只能放到 DataGridView.CellMouseEnter 事件中实现

            }

            // 触发 PaintRowHeaderIcon 方法
            if (PaintRowHeaderIcon != null)
                PaintRowHeaderIcon(this, e);

        }



        /// <summary>
        /// Header geometry changes move sort buttons, merged headers, the top-left panel and the
        /// popup control.
        /// </summary>
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);

            SetupControlsPosition();
        }

        private int columnHeadersMinimumHeight = 18;

        protected override void OnColumnHeadersHeightChanged(EventArgs e)
        {
            base.OnColumnHeadersHeightChanged(e);

            // Enforces ColumnHeadersMinimumHeight (18 unless changed) before any rounding.
            if (ColumnHeadersHeight < columnHeadersMinimumHeight)
            {
                ColumnHeadersHeight = columnHeadersMinimumHeight;
            }

            // With several header rows, the height is raised to the next multiple of the row count
            // so each row band has whole pixels. Example: 3 rows and height 40 become 42. Setting
            // the property re-enters this handler, and the else branch then repositions the
            // controls.
            if (columnHeaderRowsCount > 1 && ColumnHeadersHeight % columnHeaderRowsCount != 0)
            {
                int newHeight = ColumnHeadersHeight;
                while (newHeight % columnHeaderRowsCount != 0)
                {
                    newHeight++;
                }
                ColumnHeadersHeight = newHeight;
            }
            else
            {
                SetupControlsPosition();
            }
        }

        protected override void OnRowHeadersWidthChanged(EventArgs e)
        {
            base.OnRowHeadersWidthChanged(e);
            SetupControlsPosition();
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);

            BRARAVIKGridColumnSortButton btn = null;
            // A button is created only when sort buttons are enabled at the moment the column is
            // added, and at most once per column name.
            if (showSortButton && !sortButtons.ContainsKey(e.Column.Name))
            {
                btn = new BRARAVIKGridColumnSortButton();
                // Each button is 16x16 pixels, with its minimum size pinned to the same value, and
                // clicks go to btnSort_Click.
                btn.Text = ".";
                btn.Click += new EventHandler(btnSort_Click);
                btn.Size = new Size(16, 16);
                btn.MinimumSize = btn.Size;
                sortButtons.Add(e.Column.Name, btn);
                Controls.Add(btn);

                btn.Visible = showSortButton; // 是否显示为筛选按钮

                btn = sortButtons[e.Column.Name];
                btn.Column = e.Column;
            }

            // The first column added sets up the top-left panel, since its visibility depends on
            // there being at least one column.
            if (Columns.Count == 1)
            {
                SetupLeftTopPanelPosition();
            }
        }

        /// <summary>
        /// 是否使用自绘
        /// </summary>
        [Description("是否使用自绘")]
        [DefaultValue(true)]
        public bool UserDraw
        {
            // When false, all painting is left to the base grid, including the header gradients
            // and the PaintCell event.
            get { return userDraw; }
            set { userDraw = value; }
        }
        private bool userDraw = true;


        /// <summary>
        /// 是否显示筛选按钮
        /// </summary>
        [Description("是否显示筛选按钮")]
        [DefaultValue(true)]
        public bool ShowSortButton
        {
            // Read when columns are added and when the grid becomes visible; changing it does not
            // add or remove buttons already created.
            get { return showSortButton; }
            set { showSortButton = value; }
        }
        private bool showSortButton = true;


        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                // Sort buttons are positioned each time the grid becomes visible, because layout
                // events may have run while it was hidden.
                SetupSortButtonsPosition();
                if (ShowSortButton)
                {
                    // Built-in header-click sorting is switched off for every column so header
                    // clicks do not compete with the sort buttons.
                    foreach (DataGridViewColumn dgvcol in Columns)
                        dgvcol.SortMode = DataGridViewColumnSortMode.NotSortable;
                }

                // Merged headers are built from MultiColumnConfigString only once, when more than
                // one header row is set and none exist yet.
                if (ColumnHeaderRowsCount > 1 && multiColumns.Count == 0)
                {
                    // One merged header per line in the form index|colspan|name|column|column...,
                    // e.g. "0|2|Info|Name|Sex" gives index 0, colspan 2, label and key "Info" and
                    // sub-columns Name and Sex. Lines with fewer than four fields leave a null
                    // slot, which AddMultiColumns skips; a non-numeric index or colspan makes
                    // int.Parse throw.
                    string[] cfgStrs = this.MultiColumnConfigString.Split('\n');
                    BRARAVIKGridColumn[] multiCols = new BRARAVIKGridColumn[cfgStrs.Length];
                    for (int i = 0; i < cfgStrs.Length; i++)
                    {
                        string cfgOneStr = cfgStrs[i].Trim();
                        string[] oneCfgs = cfgOneStr.Split('|');
                        if (oneCfgs.Length < 4) continue;
                        // 0  1  2  3...
                        int index = int.Parse(oneCfgs[0]);
                        int colspan = int.Parse(oneCfgs[1]);
                        string name = oneCfgs[2];
                        string[] cols = new string[oneCfgs.Length - 3];
                        for (int n = 3; n < oneCfgs.Length; n++)
                            cols[n - 3] = oneCfgs[n];
                        multiCols[i] = new BRARAVIKGridColumn(this, index, colspan, cols, name, name);
                    }

                    AddMultiColumns(ColumnHeaderRowsCount, multiCols);
                }

            }


            // The loop stops at the control whose Parent is a Form, and the following step takes
            // that Form; if no Form is found, p becomes null and parentForm stays null.
            if (parentForm == null)
            {
                //取得 Parent
                Control p = this;
                while (!(p.Parent == null))
                {
                    if (p.Parent is Form)
                    {
                        break;
                    }

                    p = p.Parent;
                }
                p = p.Parent;
                parentForm = p as Form;
            }

        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            base.OnColumnRemoved(e);
            // Removes the column's sort button from the grid and disposes it, so a column added
            // again under the same name gets a fresh button.
            if (sortButtons.ContainsKey(e.Column.Name))
            {
                Controls.Remove(sortButtons[e.Column.Name]);
                sortButtons[e.Column.Name].Dispose();
                sortButtons.Remove(e.Column.Name);
            }
        }

        protected override void OnCellStateChanged(DataGridViewCellStateChangedEventArgs e)
        {
            base.OnCellStateChanged(e);

            // Selection is tracked only after a mouse-up since the last data source change, so
            // selections made by binding or code do not highlight headers.
            if (mouseClicked)
            {
                // 选中的行和列
                if (e.Cell.Selected)
                {
                    // 选中的列
                    if (!selectedColumnIndex.Contains(e.Cell.ColumnIndex))
                        selectedColumnIndex.Add(e.Cell.ColumnIndex);

                    // 选中的行
                    if (!selectedRowIndex.Contains(e.Cell.RowIndex))
                        selectedRowIndex.Add(e.Cell.RowIndex);
                }
                else
                {
                    // A row or column stays highlighted while another selected cell remains in it.
                    if (selectedColumnIndex.Contains(e.Cell.ColumnIndex) && !SelectedCells.Cast<DataGridViewCell>().Any(c => c.ColumnIndex == e.Cell.ColumnIndex))
                        selectedColumnIndex.Remove(e.Cell.ColumnIndex);

                    if (selectedRowIndex.Contains(e.Cell.RowIndex) && !SelectedCells.Cast<DataGridViewCell>().Any(c => c.RowIndex == e.Cell.RowIndex))
                        selectedRowIndex.Remove(e.Cell.RowIndex);
                }

                // 强制刷新表头
                DataGridViewColumn col = this.Columns[e.Cell.ColumnIndex];
                // Changing HeaderText and restoring it forces the column header to repaint with
                // its new selected or unselected gradient.
                string text = col.HeaderText;
                col.HeaderText = text + " ";
                col.HeaderText = text;
            }
        }



        /// <summary>
        /// Hides the base property so that assigning a source also stops selection tracking until
        /// the next mouse-up.
        /// </summary>
        public new object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                base.DataSource = value;

                mouseClicked = false;
            }
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);

            // 如果是行标头
            if (e.ColumnIndex == -1 && e.RowIndex >= 0)
            {
                if (!String.IsNullOrEmpty(errTextField))
                {
                    DataGridViewRowHeaderCell header = this.Rows[e.RowIndex].HeaderCell;

                    String errText = BRARAVIKGridCommonFun.ParseStr(this.Rows[e.RowIndex].Cells[errTextField].Value);

                    header.ToolTipText = errText;
                }
            }
        }


        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);

            // After repositioning, the sort form is hidden, because it stays where it was opened
            // and would no longer sit under its button.
            SetupControlsPosition();
            // frmSort的位置不会一直显示在按钮下面，当滚动条滚动时，就会出问题，所以直接隐藏
            HideSortForm();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            SetupControlsPosition();
            HideSortForm();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            HideSortForm();
        }

        private bool mouseClicked = false;

        protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseUp(e);

            // From the first mouse-up on, OnCellStateChanged starts tracking selected rows and
            // columns.
            mouseClicked = true;

            // 工作格 事件处理
            if (e.Button == MouseButtons.Left
                && e.RowIndex >= 0
                && e.ColumnIndex >= 0)
            {
                // Only left clicks on content cells open a popup editing control; right clicks go
                // to OnContentCellRightMouseUp.
                OnCotentCellLeftMouseUp(e);
            }
            else if (e.Button == MouseButtons.Right
                && e.RowIndex >= 0
                && e.ColumnIndex >= 0)
            {
                // 工作格 事件处理
                OnContentCellRightMouseUp(e);
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);

            // The selection square is created lazily on the first selection change while
            // SquareSelection is on, and is then reused.
            if (squareSelection && square == null)
            {
                square = new BRARAVIKGridSelectionSquare(this);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Delete clears every selected editable cell to DBNull; read-only cells keep their
            // values.
            if (e.KeyCode == Keys.Delete)
            {
                foreach (DataGridViewCell cell in SelectedCells)
                {
                    if (!cell.ReadOnly)
                    {
                        cell.Value = DBNull.Value;
                    }
                }
            }
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);

            // Binding a new source restarts selection tracking, applies SortMode to the freshly
            // bound columns, hides the selection square and the popup, and updates the top-left
            // panel.
            mouseClicked = false;

            foreach (DataGridViewColumn dgvcol in Columns)
                dgvcol.SortMode = SortMode;

            if (square != null) square.Visible = false;

            HideCurrentSubControl();

            if (DataSource == null)
            {
                leftTopPanel.Visible = false;
            }
            else if (ColumnHeadersVisible && RowHeadersVisible)
                leftTopPanel.Visible = true;

            SetupLeftTopPanelPosition();
        }

        private void OnContentCellRightMouseUp(DataGridViewCellMouseEventArgs e)
        {
        }


        /// <summary>
        /// 选择框
        /// </summary>
        private BRARAVIKGridSelectionSquare square = null;

        /// <summary>
        /// // 处理工作格鼠标左键事件
        /// </summary>
        /// <param name="e"></param>
        private void OnCotentCellLeftMouseUp(DataGridViewCellMouseEventArgs e)
        {
            HideCurrentSubControl();

            if (SelectedCells.Count > 1)
                return;

            DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];

            // While a different cell is in edit mode, no popup opens, so the edit is not
            // interrupted.
            if (!CurrentCell.Equals(cell) && IsCurrentCellInEditMode)
                return;

            String colName = Columns[e.ColumnIndex].Name;
            // Popups are looked up by column name in SubControls; columns without an entry get
            // none.
            if (!subControls.ContainsKey(colName)) return;

            IHBCCZAGridSubControl subcontrol = subControls[colName];
            if (subcontrol == null) return;

            Control control = subcontrol.ToControl();

            // 如果列是只读状态，且该控件不是设置成“总是显示”，则跳过创建弹出控件的过程
            if (cell.OwningColumn.ReadOnly && !subcontrol.IsAlwaysShow()) return;

            if (control == null || control.IsDisposed) return;

            // A popup control is added to the grid hidden on first use and reused after that; Show
            // on the subcontrol makes it visible.
            if (!this.Controls.Contains(control))
            {
                control.Visible = false;
                this.Controls.Add(control);
                control.BringToFront();
            }

            currentSubControl = subcontrol;

            Rectangle rect = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            // The popup is placed just to the right of the cell with its bottom edge one pixel
            // above the cell's bottom.
            control.Location = new Point(rect.Right, rect.Bottom - control.Height - 1);

            // The cell's selection background is set to its normal background, so the cell behind
            // the popup does not look highlighted.
            cell.Style.SelectionBackColor = cell.Style.BackColor;

            control.BringToFront();
            subcontrol.Show(cell);
        }

        private void HideCurrentSubControl()
        {
            // Only hides the popup; currentSubControl keeps its reference so it can be shown again
            // later.
            if (currentSubControl != null && currentSubControl.ToControl().Visible)
                currentSubControl.ToControl().Visible = false;
        }

        /// <summary>
        /// Lets the visible popup reposition itself after scrolling or resizing; a hidden popup is
        /// left where it is.
        /// </summary>
        private void ReLocationCurrentSubControl()
        {
            if (currentSubControl != null && currentSubControl.ToControl().Visible)
                currentSubControl.ReLocation();
        }

        private void HideSortForm()
        {
            if (frmSort != null && !frmSort.IsDisposed && frmSort.Visible)
                frmSort.Visible = false;
        }



        /// <summary>
        /// Shared layout pass for scroll, resize and header size changes. Sort buttons, merged
        /// headers, the top-left panel and the square are placed first, every child control is then
        /// refreshed, and the popup is moved last.
        /// </summary>
        private void SetupControlsPosition()
        {
            SetupSortButtonsPosition();
            SetupMultiColumnsPosition(false);
            SetupLeftTopPanelPosition();
            SetupSquarePosition();

            RefreshControls();

            ReLocationCurrentSubControl();
        }

        private void RefreshControls()
        {
            foreach (Control c in Controls)
                c.Refresh();
        }


        /// <summary>
        /// 定位排序按钮
        /// </summary>
        private void SetupSortButtonsPosition()
        {

            foreach (String colName in sortButtons.Keys)
            {
                if (!Columns.Contains(colName))
                    continue;

                DataGridViewColumn col = Columns[colName];
                BRARAVIKGridColumnSortButton btn = sortButtons[colName];

                // Each button sits 2 pixels inside the bottom-right corner of its column's header
                // cell.
                Rectangle rect = GetCellDisplayRectangle(col.DisplayIndex, -1, false);
                btn.Left = rect.Right - btn.Width - 2; // 右侧
                btn.Top = rect.Bottom - btn.Height - 2;
            }
        }


        /// <summary>
        /// When on, the first selection change creates a BRARAVIKGridSelectionSquare for fill-handle
        /// style auto fill.
        /// </summary>
        private bool squareSelection = false;
        /// <summary>
        /// 出现选择框，用来进行自动填充
        /// </summary>
        [Description("出现选择框，用来进行自动填充")]
        public bool SquareSelection
        {
            get { return squareSelection; }
            set { squareSelection = value; }
        }




        private bool autoFillEvenIfReadOnly = false;
        public bool AutoFillEvenIfReadOnly
        {
            get { return autoFillEvenIfReadOnly; }
            set { autoFillEvenIfReadOnly = value; }
        }

        /// <summary>
        /// 定位
        /// </summary>
        public void SetupSquarePosition()
        {
            // The square is not moved here, only hidden, unless a mouse drag on it is in progress.
            if (square == null) return;
            if (!square.IsMouseDown)
            {
                square.Visible = false;
            }
        }

        /// <summary>
        /// 列标头与行标头交汇的那个格子
        /// </summary>
        private Label leftTopPanel = null;

        /// <summary>
        /// 定位左上角的控件
        /// </summary>
        private void SetupLeftTopPanelPosition()
        {

            // The Label covering the corner cell is created on first use and kept for the grid's
            // lifetime.
            if (leftTopPanel == null)
            {
                leftTopPanel = new Label();
                leftTopPanel.BackColor = CT.HeaderBottom;
                leftTopPanel.Top = 0;
                leftTopPanel.Left = 0;
                leftTopPanel.Width = RowHeadersWidth;
                leftTopPanel.Height = ColumnHeadersHeight;
                leftTopPanel.Paint += new PaintEventHandler(leftTopPanel_Paint);
                this.Controls.Add(leftTopPanel);
            }

            // The panel shows only when there is at least one column and both header kinds are
            // visible.
            if ((Columns.Count == 0) || !ColumnHeadersVisible || !RowHeadersVisible)
                leftTopPanel.Visible = false;

            else if (!leftTopPanel.Visible)
                leftTopPanel.Visible = true;

            if (leftTopPanel.Visible)
            {
                // Column and row index -1 give the corner cell rectangle, so the panel exactly
                // covers it.
                Rectangle rect = GetCellDisplayRectangle(-1, -1, false);
                leftTopPanel.Location = rect.Location;
                leftTopPanel.Size = rect.Size;
            }

            // Brought to front so it stays above sort buttons and merged-header controls.
            leftTopPanel.BringToFront();
        }


        void leftTopPanel_Paint(object sender, PaintEventArgs e)
        {
            // Fills with the header bottom colour and draws all four border lines; the right and
            // bottom lines use a rectangle shrunk by one pixel so they fall inside the client
            // area.
            Rectangle rect = leftTopPanel.ClientRectangle;

            e.Graphics.FillRectangle(new SolidBrush(CT.HeaderBottom), rect);
            e.Graphics.DrawLine(new Pen(headerBorderColor, 1), rect.Left, rect.Top, rect.Left, rect.Bottom);
            e.Graphics.DrawLine(new Pen(headerBorderColor, 1), rect.Left, rect.Top, rect.Right, rect.Top);

            rect.Width -= 1;
            rect.Height -= 1;
            e.Graphics.DrawLine(new Pen(headerBorderColor, 1), rect.Right, rect.Top + 1, rect.Right, rect.Bottom);
            e.Graphics.DrawLine(new Pen(headerBorderColor, 1), rect.Left + 1, rect.Bottom, rect.Right, rect.Bottom);
        }


        /// <summary>
        /// 列标题行数
        /// </summary>
        private int columnHeaderRowsCount = -1;
        /// <summary>
        /// 列标题行数
        /// </summary>
        [DefaultValue(-1)]
        public int ColumnHeaderRowsCount
        {
            // Values of 1 or less leave header heights untouched and skip building merged headers
            // when the grid becomes visible.
            get { return columnHeaderRowsCount; }
            set { columnHeaderRowsCount = value; }
        }

        /// <summary>
        /// 列标题最小高度
        /// </summary>
        [Description("列标题最小高度")]
        public int ColumnHeadersMinimumHeight
        {
            // Used as the lower bound in OnColumnHeadersHeightChanged before rounding to a
            // multiple of the header row count.
            get { return columnHeadersMinimumHeight; }
            set { columnHeadersMinimumHeight = value; }
        }


        /// <summary>
        /// Merged headers keyed by name; AddMultiColumns rebuilds it and SetMultiColumns renames
        /// entries.
        /// </summary>
        private Dictionary<string, BRARAVIKGridColumn> multiColumns = new Dictionary<string, BRARAVIKGridColumn>();

        private String multiColumnConfigString = "";

        /// <summary>
        /// 所有合并列的配置
        /// </summary>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string MultiColumnConfigString
        {
            get { return multiColumnConfigString; }
            set { multiColumnConfigString = value; }
        }

        /// <summary>
        /// 定位保存合并列列名的label
        /// </summary>
        private void SetupMultiColumnsPosition(bool bringToFront)
        {
            // Each sub-column of a merged header gets one row band's height, ColumnHeadersHeight
            // divided by the row count, which DrawColumnHeader then uses for its painting bounds.
            if (columnHeaderRowsCount <= 0) return;

            foreach (BRARAVIKGridColumn mcol in multiColumns.Values)
            {
                mcol.GetBounds(columnHeaderRowsCount, bringToFront);
                foreach (DataGridViewColumn dcol in mcol.SubColumns)
                {
                    if (dcol == null) continue;

                    if (!multiColumnHeights.ContainsKey(dcol.Name))
                        multiColumnHeights.Add(dcol.Name, ColumnHeadersHeight / columnHeaderRowsCount);
                    else
                        multiColumnHeights[dcol.Name] = ColumnHeadersHeight / columnHeaderRowsCount;
                }
            }
        }

        /// <summary>
        /// Band height per column name, read by DrawColumnHeader; columns not listed paint the full
        /// header height.
        /// </summary>
        private Dictionary<string, int> multiColumnHeights = new Dictionary<string, int>();

        /// <summary>
        /// 添加合并列
        /// </summary>
        public void AddMultiColumns(int columnHeaderRowsCount, params BRARAVIKGridColumn[] multiColumns)
        {
            // Replaces any existing merged headers and cached band heights. Null entries are
            // skipped, and a duplicate name throws from Dictionary.Add.
            this.columnHeaderRowsCount = columnHeaderRowsCount;
            this.multiColumns.Clear();
            for (int i = 0; i < multiColumns.Length; i++)
            {
                if (multiColumns[i] == null) continue;
                this.multiColumns.Add(multiColumns[i].Name, multiColumns[i]);
            }
            multiColumnHeights.Clear();
            // Passes true so the merged headers are brought to front once after creation; later
            // layout passes pass false.
            SetupMultiColumnsPosition(true);
            SetupLeftTopPanelPosition();
        }

        /// <summary>
        /// 修改合并列的列名
        /// </summary>
        /// <param name="oldname"></param>
        /// <param name="newname"></param>
        /// <returns></returns>
        public bool SetMultiColumns(string oldname, string newname)
        {
            // A new name already in use leaves everything unchanged; otherwise the entry moves to
            // the new key and its label text is updated.
            if (multiColumns.ContainsKey(newname)) return false;
            if (multiColumns.ContainsKey(oldname))
            {
                multiColumns.Add(newname, multiColumns[oldname]);
                multiColumns[newname].SetLabelText(newname);
                multiColumns.Remove(oldname);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取得合并列的列名，按创建顺序(index)排列
        /// </summary>
        public string[] GetMultiColumns()
        {
            List<string> keys = new List<string>();
            // Sorted by each merged header's index field rather than by dictionary order.
            foreach (KeyValuePair<string, BRARAVIKGridColumn> pair in multiColumns.OrderBy(predicate => predicate.Value.index))
            {
                keys.Add(pair.Key);
            }
            return keys.ToArray();
        }

        /// <summary>
        /// 标头边框颜色
        /// </summary>
        [Description("标头边框颜色")]
        public Color HeaderBorderColor
        {
            get { return headerBorderColor; }
            set { headerBorderColor = value; }
        }

        /// <summary>
        /// 选中的标头边框颜色
        /// </summary>
        [Description("选中的标头边框颜色")]
        public Color SelectedHeaderBorderColor
        {
            get { return selectedHeaderBorderColor; }
            set { selectedHeaderBorderColor = value; }
        }



        public Form ParentForm
        {
            get { return parentForm; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Dictionary<string, IHBCCZAGridSubControl> SubControls
        {
            get { return subControls; }
            set { subControls = value; }
        }

        /// <summary>
        /// Popup controls keyed by column name; entries must be registered before the corresponding
        /// cells are clicked.
        /// </summary>
        private Dictionary<string, IHBCCZAGridSubControl> subControls = new Dictionary<string, IHBCCZAGridSubControl>();
        /// <summary>
        /// The popup most recently shown, used by the hide and relocate helpers.
        /// </summary>
        private IHBCCZAGridSubControl currentSubControl = null;





        /// <summary>
        /// Column names not present in the grid are silently skipped by all of these helpers.
        /// </summary>
        public void SetReadOnlyColumns(params string[] columnNames)
        {
            foreach (string name in columnNames)
                if (Columns.Contains(name)) Columns[name].ReadOnly = true;
        }


        public void SetVisibleColumns(params string[] columnNames)
        {
            foreach (string name in columnNames)
                if (Columns.Contains(name)) Columns[name].Visible = true;
        }

        /// <summary>
        /// Setting BackColor and SelectionBackColor to the same colour makes locked cells look the
        /// same whether or not they are selected.
        /// </summary>
        public void SetReadOnlyColumns(Color lockColor, params string[] columnNames)
        {
            foreach (string name in columnNames)
                if (Columns.Contains(name))
                {
                    Columns[name].ReadOnly = true;
                    Columns[name].DefaultCellStyle.BackColor = lockColor;
                    Columns[name].DefaultCellStyle.SelectionBackColor = lockColor;
                }
        }

        /// <summary>
        /// Hides the base member; setting it applies the mode to all current columns, and
        /// OnDataSourceChanged applies it again to columns created by binding.
        /// </summary>
        public new DataGridViewColumnSortMode SortMode
        {
            get { return sortMode; }
            set
            {
                sortMode = value;
                foreach (DataGridViewColumn dcol in Columns)
                    dcol.SortMode = value;
            }
        }

        public void HideColumns(params string[] columnNames)
        {
            foreach (string name in columnNames)
                if (Columns.Contains(name)) Columns[name].Visible = false;
        }
    }
}
