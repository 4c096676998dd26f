using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 工具箱
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel panel1;
        private Button bt_Length;
        private Button bt_Count;
        private Button bt_Clear;
        private Button bt_Commit;
        private TextBox txt_Value;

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
            this.panel1 = new FlowLayoutPanel();
            this.bt_Length = new Button();
            this.bt_Count = new Button();
            this.bt_Clear = new Button();
            this.bt_Commit = new Button();
            this.txt_Value = new TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.bt_Length.Name = "bt_Length";
            this.bt_Length.Text = "量长度(F1)";
            this.bt_Length.AutoSize = true;
            this.bt_Length.Click += new System.EventHandler(this.bt_Length_Click);
            this.bt_Count.Name = "bt_Count";
            this.bt_Count.Text = "点个数(F2)";
            this.bt_Count.AutoSize = true;
            this.bt_Count.Click += new System.EventHandler(this.bt_Count_Click);
            this.bt_Clear.Name = "bt_Clear";
            this.bt_Clear.Text = "清空";
            this.bt_Clear.AutoSize = true;
            this.bt_Clear.Click += new System.EventHandler(this.bt_Clear_Click);
            this.bt_Commit.Name = "bt_Commit";
            this.bt_Commit.Text = "提交";
            this.bt_Commit.AutoSize = true;
            this.bt_Commit.Click += new System.EventHandler(this.bt_Commit_Click);
            this.panel1.Controls.AddRange(new Control[] { this.bt_Length, this.bt_Count, this.bt_Clear, this.bt_Commit });
            this.panel1.Dock = DockStyle.Top;
            this.panel1.AutoSize = true;
            this.panel1.Name = "panel1";
            this.txt_Value.Dock = DockStyle.Fill;
            this.txt_Value.Multiline = true;
            this.txt_Value.Name = "txt_Value";
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 120);
            this.Controls.Add(this.txt_Value);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "工具箱";
            this.Text = "工具箱";
            this.KeyDown += new KeyEventHandler(this.工具箱_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
