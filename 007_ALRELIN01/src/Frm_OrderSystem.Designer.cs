using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_OrderSystem
    {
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
            this.listBox1 = new ListBox();
            this.panel1 = new Panel();
            this.bt_MoveUp = new Button();
            this.bt_MoveDown = new Button();
            this.bt_Save = new Button();
            this.bt_Canel = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.listBox1.Dock = DockStyle.Fill;
            this.listBox1.Name = "listBox1";
            this.bt_MoveUp.Location = new Point(8, 10);
            this.bt_MoveUp.Name = "bt_MoveUp";
            this.bt_MoveUp.Text = "上移";
            this.bt_MoveUp.Click += new System.EventHandler(this.bt_MoveUp_Click);
            this.bt_MoveDown.Location = new Point(8, 40);
            this.bt_MoveDown.Name = "bt_MoveDown";
            this.bt_MoveDown.Text = "下移";
            this.bt_MoveDown.Click += new System.EventHandler(this.bt_MoveDown_Click);
            this.bt_Save.Location = new Point(8, 80);
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Text = "保存";
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            this.bt_Canel.Location = new Point(8, 110);
            this.bt_Canel.Name = "bt_Canel";
            this.bt_Canel.Text = "关闭";
            this.bt_Canel.Click += new System.EventHandler(this.bt_Canel_Click);
            this.panel1.Controls.AddRange(new Control[] { this.bt_MoveUp, this.bt_MoveDown, this.bt_Save, this.bt_Canel });
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Name = "panel1";
            this.panel1.Width = 92;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(320, 360);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_OrderSystem";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "系统调整";
            this.Load += new System.EventHandler(this.Frm_OrderSystem_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
