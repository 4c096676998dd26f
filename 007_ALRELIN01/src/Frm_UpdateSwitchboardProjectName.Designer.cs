using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_UpdateSwitchboardProjectName
    {
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Text = "新名称：";
            this.textBox1.Location = new Point(70, 37);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(180, 21);
            this.button1.Location = new Point(94, 68);
            this.button1.Name = "button1";
            this.button1.Text = "确定";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button2.Location = new Point(175, 68);
            this.button2.Name = "button2";
            this.button2.Text = "取消";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.AcceptButton = this.button1;
            this.CancelButton = this.button2;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(265, 103);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.textBox1, this.button1, this.button2 });
            this.Name = "Frm_UpdateSwitchboardProjectName";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "修改交换机项目名称";
            this.Load += new System.EventHandler(this.Frm_UpdateSwitchboardProjectName_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
