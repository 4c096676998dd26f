using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 量取比例
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox txt_Real;
        private Button bt_Measure;
        private Label label2;
        private TextBox txt_Scale;
        private Button bt_OK;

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
            this.txt_Real = new TextBox();
            this.bt_Measure = new Button();
            this.label2 = new Label();
            this.txt_Scale = new TextBox();
            this.bt_OK = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "实际长度(m)";
            this.txt_Real.Location = new Point(90, 12);
            this.txt_Real.Name = "txt_Real";
            this.txt_Real.Size = new Size(100, 21);
            this.bt_Measure.Location = new Point(200, 11);
            this.bt_Measure.Name = "bt_Measure";
            this.bt_Measure.Text = "量取";
            this.bt_Measure.Click += new System.EventHandler(this.bt_Measure_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 44);
            this.label2.Text = "比例";
            this.txt_Scale.Location = new Point(90, 41);
            this.txt_Scale.Name = "txt_Scale";
            this.txt_Scale.Size = new Size(100, 21);
            this.bt_OK.Location = new Point(200, 40);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(290, 75);
            this.Controls.AddRange(new Control[] { this.label1, this.txt_Real, this.bt_Measure, this.label2, this.txt_Scale, this.bt_OK });
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "量取比例";
            this.Text = "量取比例";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
