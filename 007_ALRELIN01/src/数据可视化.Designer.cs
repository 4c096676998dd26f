using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 数据可视化
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox txt_Calc;
        private ListView listView1;
        private Label lb_Total;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txt_Calc = new TextBox();
            this.listView1 = new ListView();
            this.lb_Total = new Label();
            this.SuspendLayout();
            this.txt_Calc.Dock = DockStyle.Top;
            this.txt_Calc.Multiline = true;
            this.txt_Calc.Height = 60;
            this.txt_Calc.Name = "txt_Calc";
            this.txt_Calc.ReadOnly = true;
            this.listView1.Columns.Add("计算项", 240);
            this.listView1.Columns.Add("值", 100);
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.View = View.Details;
            this.lb_Total.Dock = DockStyle.Bottom;
            this.lb_Total.Height = 24;
            this.lb_Total.Name = "lb_Total";
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 300);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.txt_Calc);
            this.Controls.Add(this.lb_Total);
            this.Name = "数据可视化";
            this.Text = "查看计算式";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
