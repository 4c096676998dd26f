using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_RowFilterTest
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox txt_Calc;
        private TextBox txt_Find;
        private CheckBox ck_FullWord;
        private ListBox listBox1;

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
            this.txt_Calc = new TextBox();
            this.txt_Find = new TextBox();
            this.ck_FullWord = new CheckBox();
            this.listBox1 = new ListBox();
            this.SuspendLayout();
            this.label1.Dock = DockStyle.Top;
            this.label1.Height = 60;
            this.label1.Text = "查询只在计算式的数字中进行（如 12.5 是一个数字）。\r\n全字匹配：数字与查询内容相同才算找到；否则数字中含有查询内容即算找到。\r\n查询内容为空时，所有数字都算找到。在下面输入计算式和查询内容试一试：";
            this.txt_Calc.Dock = DockStyle.Top;
            this.txt_Calc.Name = "txt_Calc";
            this.txt_Calc.Text = "100*2+12.5+100";
            this.txt_Calc.TextChanged += new System.EventHandler(this.Test);
            this.txt_Find.Dock = DockStyle.Top;
            this.txt_Find.Name = "txt_Find";
            this.txt_Find.TextChanged += new System.EventHandler(this.Test);
            this.ck_FullWord.Dock = DockStyle.Top;
            this.ck_FullWord.Name = "ck_FullWord";
            this.ck_FullWord.Text = "全字匹配";
            this.ck_FullWord.CheckedChanged += new System.EventHandler(this.Test);
            this.listBox1.Dock = DockStyle.Fill;
            this.listBox1.Name = "listBox1";
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(420, 260);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.ck_FullWord);
            this.Controls.Add(this.txt_Find);
            this.Controls.Add(this.txt_Calc);
            this.Controls.Add(this.label1);
            this.Name = "Frm_RowFilterTest";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "查询说明";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
