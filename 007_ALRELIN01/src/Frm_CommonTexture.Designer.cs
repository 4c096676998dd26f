using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_CommonTexture
    {
        /// <summary>
        /// The tick images the tree shows: 0 empty box, 1 ticked box, 2 partly ticked box.
        /// </summary>
        internal static Bitmap NewStateImage(int state)
        {
            var bmp = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Transparent);
                g.FillRectangle(Brushes.White, 2, 2, 12, 12);
                g.DrawRectangle(Pens.DimGray, 2, 2, 12, 12);
                if (state == 1) g.DrawLines(new Pen(Color.Black, 2), new[] { new Point(4, 8), new Point(7, 11), new Point(12, 4) });
                if (state == 2) g.FillRectangle(Brushes.DimGray, 5, 5, 7, 7);
            }
            return bmp;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel2 = new Panel();
            this.treeView1 = new TreeView();
            this.imageList1 = new ImageList(this.components);
            this.panel4 = new Panel();
            this.panel1 = new Panel();
            this.panel3 = new Panel();
            this.bt_SelectedAll = new Button();
            this.bt_SelectedReverse = new Button();
            this.bt_OK = new Button();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2: the material tree; a click on a node's image ticks or unticks it
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            this.imageList1.Images.Add(NewStateImage(0));
            this.imageList1.Images.Add(NewStateImage(1));
            this.imageList1.Images.Add(NewStateImage(2));
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterCheck += new TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.panel2.Controls.Add(this.treeView1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Name = "panel2";
            // 
            // panel4: the preset buttons (panel1) over the select and OK buttons (panel3)
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.bt_SelectedAll.Location = new Point(10, 5);
            this.bt_SelectedAll.Name = "bt_SelectedAll";
            this.bt_SelectedAll.Size = new Size(90, 25);
            this.bt_SelectedAll.Text = "一键全选";
            this.bt_SelectedAll.Visible = false;
            this.bt_SelectedAll.Click += new System.EventHandler(this.bt_SelectedAll_Click);
            this.bt_SelectedReverse.Location = new Point(10, 35);
            this.bt_SelectedReverse.Name = "bt_SelectedReverse";
            this.bt_SelectedReverse.Size = new Size(90, 25);
            this.bt_SelectedReverse.Text = "一键反选";
            this.bt_SelectedReverse.Visible = false;
            this.bt_SelectedReverse.Click += new System.EventHandler(this.bt_SelectedReverse_Click);
            this.bt_OK.Location = new Point(10, 65);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Size = new Size(90, 25);
            this.bt_OK.Text = "确定";
            this.bt_OK.Visible = false;
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.panel3.Controls.AddRange(new Control[] { this.bt_SelectedAll, this.bt_SelectedReverse, this.bt_OK });
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Height = 95;
            this.panel3.Name = "panel3";
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Controls.Add(this.panel3);
            this.panel4.Dock = DockStyle.Right;
            this.panel4.Name = "panel4";
            this.panel4.Width = 125;
            // 
            // Frm_CommonTexture
            // 
            this.ClientSize = new Size(480, 560);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel4);
            this.Name = "Frm_CommonTexture";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "常用材质";
            this.Load += new System.EventHandler(this.Frm_CommonTexture_Load);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
