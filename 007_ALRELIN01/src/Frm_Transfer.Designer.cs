using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_Transfer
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
            this.treeView_texture = new TreeView();
            this.button1 = new Button();
            this.SuspendLayout();
            this.treeView_texture.Dock = DockStyle.Fill;
            this.treeView_texture.HideSelection = false;
            this.treeView_texture.Name = "treeView_texture";
            this.treeView_texture.AfterSelect += new TreeViewEventHandler(this.treeView_texture_AfterSelect);
            this.button1.Dock = DockStyle.Bottom;
            this.button1.Name = "button1";
            this.button1.Text = "确定";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 420);
            this.Controls.Add(this.treeView_texture);
            this.Controls.Add(this.button1);
            this.Name = "Frm_Transfer";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "迁移数据";
            this.Load += new System.EventHandler(this.Frm_Transfer_Load);
            this.ResumeLayout(false);
        }
    }
}
