using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 其他设置
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;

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
            this.label1 = new Label();
            this.SuspendLayout();
            this.label1.Dock = DockStyle.Fill;
            this.label1.Text = "该功能尚未实现。";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 120);
            this.Controls.Add(this.label1);
            this.Name = "其他设置";
            this.Text = "管道系数";
            this.ResumeLayout(false);
        }
    }
}
