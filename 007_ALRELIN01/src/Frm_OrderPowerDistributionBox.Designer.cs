using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_OrderPowerDistributionBox
    {
        private System.ComponentModel.IContainer components = null;
        private ListView listView1;
        private FlowLayoutPanel panel1;
        private Button bt_Up;
        private Button bt_Down;
        private Button bt_OK;
        private Button bt_Cancel;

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
            this.panel1 = new FlowLayoutPanel();
            this.bt_Up = new Button();
            this.bt_Down = new Button();
            this.bt_OK = new Button();
            this.bt_Cancel = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.listView1.Columns.Add("系统图分部", 120);
            this.listView1.Columns.Add("配电箱", 200);
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.View = View.Details;
            this.bt_Up.Name = "bt_Up";
            this.bt_Up.Text = "上移";
            this.bt_Up.Click += new System.EventHandler(this.bt_Up_Click);
            this.bt_Down.Name = "bt_Down";
            this.bt_Down.Text = "下移";
            this.bt_Down.Click += new System.EventHandler(this.bt_Down_Click);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.bt_Cancel.DialogResult = DialogResult.Cancel;
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Text = "取消";
            this.panel1.Controls.AddRange(new Control[] { this.bt_Up, this.bt_Down, this.bt_OK, this.bt_Cancel });
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.AutoSize = true;
            this.panel1.Name = "panel1";
            this.CancelButton = this.bt_Cancel;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 400);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_OrderPowerDistributionBox";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "调整配电箱顺序";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
