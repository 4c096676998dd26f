/*
 * Works out the drawing scale by measuring: the user enters the real length (m) of a dimension in
 * the drawing and picks its two ends in CAD; the raw drawing length divided by the real length is
 * the scale (drawing units per metre, so 2500 units for 2.5 m give 1000). 确定 hands the scale to
 * the settings window through action.
 */
using System;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 量取比例 : Form
    {
        /// <summary>
        /// 量取得到的比例
        /// </summary>
        public Action<string> action;

        public 量取比例()
        {
            InitializeComponent();
        }

        private void bt_Measure_Click(object sender, EventArgs e)
        {
            double real;
            if (!double.TryParse(txt_Real.Text.Trim(), out real) || real <= 0)
            {
                NoticeBox.ShowBox("请输入实际长度（米）！");
                return;
            }
            this.Hide();
            DBResult res = DBFunction.func_GetBasicLength(this);
            this.Show();
            double length;
            if (res == null || res.state != DBResultState.Success || !double.TryParse(res.Result, out length)) return;
            txt_Scale.Text = Math.Round(length / real, 5).ToString();
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            double scale;
            if (!double.TryParse(txt_Scale.Text.Trim(), out scale) || scale <= 0)
            {
                NoticeBox.ShowBox("比例有误！");
                return;
            }
            if (action != null) action(txt_Scale.Text.Trim());
            Close();
        }
    }
}
