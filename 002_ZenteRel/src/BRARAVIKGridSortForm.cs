/*
 * The drop-down shown under a column's sort button. Its buttons sort the grid's DataView by that
 * column, ascending or descending, or clear the sort; a choice hides the form, and hiding it
 * releases the sort button. The grid keeps one form and moves it to the button clicked last.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZenteRel
{
    /// <summary>
    /// 排序窗口
    /// </summary>
    public class BRARAVIKGridSortForm : Form
    {
        /// <summary>
        /// 打开本窗口的排序按钮，其 Column 就是要排序的列
        /// </summary>
        private BRARAVIKGridColumnSortButton btn;

        public BRARAVIKGridSortForm(BRARAVIKGridColumnSortButton btn)
        {
            this.btn = btn;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Owner = btn.FindForm();
            ClientSize = new Size(90, 72);
            AddButton("升序", BRARAVIKGridViewSortType.SortAZ, 0);
            AddButton("降序", BRARAVIKGridViewSortType.SortZA, 24);
            AddButton("取消排序", BRARAVIKGridViewSortType.SortNone, 48);
        }

        private void AddButton(string text, BRARAVIKGridViewSortType sortType, int top)
        {
            Button b = new Button();
            b.Text = text;
            b.Tag = sortType;
            b.Bounds = new Rectangle(0, top, ClientSize.Width, 24);
            b.Click += new EventHandler(button_Click);
            Controls.Add(b);
        }

        /// <summary>
        /// 在排序按钮下面显示
        /// </summary>
        public void ResetShow(BRARAVIKGridColumnSortButton btn)
        {
            if (this.btn != btn) this.btn.Checked = false;
            this.btn = btn;
            Location = btn.PointToScreen(new Point(0, btn.Height));
            Show();
        }

        void button_Click(object sender, EventArgs e)
        {
            DataView dv = btn.Column.DataGridView.DataSource as DataView;
            string col = "[" + btn.Column.DataPropertyName + "]";
            switch ((BRARAVIKGridViewSortType)((Button)sender).Tag)
            {
                case BRARAVIKGridViewSortType.SortAZ: dv.Sort = col + " ASC"; break;
                case BRARAVIKGridViewSortType.SortZA: dv.Sort = col + " DESC"; break;
                default: dv.Sort = ""; break;
            }
            Visible = false;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible) btn.Checked = false;
        }
    }
}
