using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_FindTexture
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox txt_Find;
        private ListBox listBox1;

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
            this.txt_Find = new TextBox();
            this.listBox1 = new ListBox();
            this.SuspendLayout();
            this.txt_Find.Dock = DockStyle.Top;
            this.txt_Find.Name = "txt_Find";
            this.txt_Find.TextChanged += new System.EventHandler(this.txt_Find_TextChanged);
            this.listBox1.Dock = DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            this.listBox1.Format += new ListControlConvertEventHandler(this.listBox1_Format);
            this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
            this.listBox1.KeyDown += new KeyEventHandler(this.listBox1_KeyDown);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(280, 320);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.txt_Find);
            this.Name = "Frm_FindTexture";
            this.Text = "查找材质";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
