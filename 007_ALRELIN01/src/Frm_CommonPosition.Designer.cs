using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_CommonPosition
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new Panel();
            this.bt_OK = new Button();
            this.bt_CommonTexture = new Button();
            this.bt_SelectedAll = new Button();
            this.bt_SelectedReverse = new Button();
            this.panel2 = new Panel();
            this.treeView1 = new TreeView();
            this.imageList1 = new ImageList(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1: the buttons, one under another (ShowButton places more below them)
            // 
            this.bt_SelectedAll.Location = new Point(10, 0);
            this.bt_SelectedAll.Name = "bt_SelectedAll";
            this.bt_SelectedAll.Text = "全选";
            this.bt_SelectedAll.Click += new System.EventHandler(this.bt_SelectedAll_Click);
            this.bt_SelectedReverse.Location = new Point(10, 30);
            this.bt_SelectedReverse.Name = "bt_SelectedReverse";
            this.bt_SelectedReverse.Text = "反选";
            this.bt_SelectedReverse.Click += new System.EventHandler(this.bt_SelectedReverse_Click);
            this.bt_CommonTexture.Location = new Point(10, 60);
            this.bt_CommonTexture.Name = "bt_CommonTexture";
            this.bt_CommonTexture.Text = "常用材质";
            this.bt_CommonTexture.Click += new System.EventHandler(this.bt_CommonTexture_Click);
            this.bt_OK.Location = new Point(10, 90);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.panel1.Controls.AddRange(new Control[] { this.bt_SelectedAll, this.bt_SelectedReverse, this.bt_CommonTexture, this.bt_OK });
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Name = "panel1";
            this.panel1.Width = 100;
            // 
            // panel2: the position tree; ImageIndex keeps each node's state
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            this.imageList1.Images.Add(Frm_CommonTexture.NewStateImage(0));
            this.imageList1.Images.Add(Frm_CommonTexture.NewStateImage(1));
            this.imageList1.Images.Add(Frm_CommonTexture.NewStateImage(2));
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterCheck += new TreeViewEventHandler(this.treeView1_AfterCheck);
            this.panel2.Controls.Add(this.treeView1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Name = "panel2";
            // 
            // Frm_CommonPosition
            // 
            this.ClientSize = new Size(360, 400);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_CommonPosition";
            this.Text = "常用部位";
            this.Load += new System.EventHandler(this.Frm_CommonPosition_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
