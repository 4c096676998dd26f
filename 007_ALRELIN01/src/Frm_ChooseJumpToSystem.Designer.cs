using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_ChooseJumpToSystem
    {
        private void InitializeComponent()
        {
            this.treeView1 = new TreeView();
            this.SuspendLayout();
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            this.treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(260, 320);
            this.Controls.Add(this.treeView1);
            this.Name = "Frm_ChooseJumpToSystem";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "选择要跳转的系统";
            this.Load += new System.EventHandler(this.Frm_ChooseJumpToSystem_Load);
            this.ResumeLayout(false);
        }
    }
}
