using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 风管规格与编码
    {
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl1;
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
            this.tabControl1 = new TabControl();
            this.bt_Save = new Button();
            this.SuspendLayout();
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.bt_Save.Dock = DockStyle.Bottom;
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Text = "保存";
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 420);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.bt_Save);
            this.Name = "风管规格与编码";
            this.Text = "风管规格周长壁厚设置";
            this.ResumeLayout(false);
        }
    }
}
