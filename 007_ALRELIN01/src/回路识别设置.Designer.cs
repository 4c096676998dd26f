using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 回路识别设置
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Button bt_Save;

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
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.bt_Save = new Button();
            this.SuspendLayout();
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.bt_Save.Dock = DockStyle.Bottom;
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Text = "保存";
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(320, 360);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.bt_Save);
            this.Name = "回路识别设置";
            this.Text = "回路识别设置";
            this.ResumeLayout(false);
        }
    }
}
