/*
 * Sets the multiplier of one layer column of the F3 extraction table: the column's name is shown,
 * and 确定 stores the typed multiplier in the layer's Count and returns OK.
 */
using System;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 设置倍数 : Form
    {
        private InteropLayer layer;

        public 设置倍数(string name, InteropLayer layer)
        {
            InitializeComponent();
            this.layer = layer;
            lb_Name.Text = name;
            txt_Count.Text = layer.Count;
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            double count;
            if (!double.TryParse(txt_Count.Text.Trim(), out count))
            {
                NoticeBox.ShowBox("倍数应为数字！");
                return;
            }
            layer.Count = txt_Count.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
