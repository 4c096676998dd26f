using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_ComputationalCoding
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
            this.panel1 = new Panel();
            this.bt_GetID = new Button();
            this.ToSqlite = new Button();
            this.panel2 = new Panel();
            this.tabControl1 = new TabControl();
            this.progressBar1 = new ProgressBar();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1: match IDs, then check every table
            // 
            this.bt_GetID.Location = new Point(8, 5);
            this.bt_GetID.Name = "bt_GetID";
            this.bt_GetID.Text = "获取ID";
            this.bt_GetID.Click += new System.EventHandler(this.bt_GetID_Click);
            this.ToSqlite.Enabled = false;
            this.ToSqlite.Location = new Point(90, 5);
            this.ToSqlite.Name = "ToSqlite";
            this.ToSqlite.Text = "测试";
            this.ToSqlite.Click += new System.EventHandler(this.ToSqlite_Click);
            this.panel1.Controls.Add(this.bt_GetID);
            this.panel1.Controls.Add(this.ToSqlite);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 32;
            this.panel1.Name = "panel1";
            // 
            // panel2: the trade and sheet tabs and the check progress
            // 
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.progressBar1.Dock = DockStyle.Bottom;
            this.progressBar1.Name = "progressBar1";
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Name = "panel2";
            // 
            // Frm_ComputationalCoding
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1000, 600);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_ComputationalCoding";
            this.Text = "计算编码";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
