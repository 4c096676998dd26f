using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_ConfigCalc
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
            this.bt_Save = new Button();
            this.SuspendLayout();
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.bt_Save.Dock = DockStyle.Bottom;
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Text = "确定";
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1000, 600);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bt_Save);
            this.Name = "Frm_ConfigCalc";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "确认工程量一键调整到计算式";
            this.Load += new System.EventHandler(this.Frm_ConfigCalc_Load);
            this.ResumeLayout(false);
        }
    }
}
