using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_ReplaceTemplate
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private FlowLayoutPanel panel2;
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
            this.panel1 = new Panel();
            this.panel2 = new FlowLayoutPanel();
            this.bt_OK = new Button();
            this.bt_Cancel = new Button();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.panel1.AutoScroll = true;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.bt_Cancel.DialogResult = DialogResult.Cancel;
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Text = "取消";
            this.panel2.Controls.Add(this.bt_OK);
            this.panel2.Controls.Add(this.bt_Cancel);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.AutoSize = true;
            this.panel2.Name = "panel2";
            this.CancelButton = this.bt_Cancel;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(720, 400);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "Frm_ReplaceTemplate";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "替换模板";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
