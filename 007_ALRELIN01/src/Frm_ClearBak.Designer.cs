using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_ClearBak
    {
        private System.ComponentModel.IContainer components = null;
        private ListView listView1;
        private Panel panel1;
        private CheckBox ck_All;
        private Button bt_Delete;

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
            this.listView1 = new ListView();
            this.panel1 = new Panel();
            this.ck_All = new CheckBox();
            this.bt_Delete = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.Add("文件", 300);
            this.listView1.Columns.Add("大小", 80);
            this.listView1.Columns.Add("时间", 140);
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.View = View.Details;
            this.ck_All.AutoSize = true;
            this.ck_All.Checked = true;
            this.ck_All.Location = new Point(8, 8);
            this.ck_All.Name = "ck_All";
            this.ck_All.Text = "全选";
            this.ck_All.CheckedChanged += new System.EventHandler(this.ck_All_CheckedChanged);
            this.bt_Delete.Location = new Point(80, 4);
            this.bt_Delete.Name = "bt_Delete";
            this.bt_Delete.Text = "删除";
            this.bt_Delete.Click += new System.EventHandler(this.bt_Delete_Click);
            this.panel1.Controls.Add(this.ck_All);
            this.panel1.Controls.Add(this.bt_Delete);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Height = 32;
            this.panel1.Name = "panel1";
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(540, 360);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_ClearBak";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "清理备份文件";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
