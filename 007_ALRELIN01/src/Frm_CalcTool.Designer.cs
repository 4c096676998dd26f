using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_CalcTool
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox txt_Calc;
        private TextBox txt_Result;
        private ListBox listBox_History;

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
            this.txt_Result = new TextBox();
            this.listBox_History = new ListBox();
            this.SuspendLayout();
            this.txt_Calc.Dock = DockStyle.Top;
            this.txt_Calc.Font = new Font("宋体", 12F);
            this.txt_Calc.Name = "txt_Calc";
            this.txt_Calc.TextChanged += new System.EventHandler(this.txt_Calc_TextChanged);
            this.txt_Calc.KeyDown += new KeyEventHandler(this.txt_Calc_KeyDown);
            this.txt_Result.Dock = DockStyle.Top;
            this.txt_Result.Font = new Font("宋体", 12F);
            this.txt_Result.Name = "txt_Result";
            this.txt_Result.ReadOnly = true;
            this.listBox_History.Dock = DockStyle.Fill;
            this.listBox_History.Name = "listBox_History";
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 240);
            this.Controls.Add(this.listBox_History);
            this.Controls.Add(this.txt_Result);
            this.Controls.Add(this.txt_Calc);
            this.Name = "Frm_CalcTool";
            this.Text = "计算工具";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
