using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_BlockStorage
    {
        private void InitializeComponent()
        {
            this.splitContainer2 = new SplitContainer();
            this.splitContainer1 = new SplitContainer();
            this.panel1 = new Panel();
            this.lb_thisfile = new Label();
            this.lb_thisfilepath = new Label();
            this.panel4 = new Panel();
            this.treeview_this = new TreeView();
            this.panel3 = new Panel();
            this.linkLabel_thatfile = new LinkLabel();
            this.lb_thatfilepath = new Label();
            this.panel5 = new Panel();
            this.treeview_that = new TreeView();
            this.panel2 = new Panel();
            this.bt_Copy = new Button();
            this.progressBar1 = new ProgressBarEx();
            this.groupBox1 = new GroupBox();
            this.rich_output = new RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1: the current file (left) and the file to import from (right)
            // 
            this.lb_thisfile.Dock = DockStyle.Top;
            this.lb_thisfile.Name = "lb_thisfile";
            this.lb_thisfile.Text = "当前文件：";
            this.lb_thisfilepath.Dock = DockStyle.Top;
            this.lb_thisfilepath.Name = "lb_thisfilepath";
            this.lb_thisfilepath.Text = "当前文件路径：";
            this.panel1.Controls.Add(this.lb_thisfilepath);
            this.panel1.Controls.Add(this.lb_thisfile);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 46;
            this.panel1.Name = "panel1";
            this.treeview_this.Dock = DockStyle.Fill;
            this.treeview_this.Name = "treeview_this";
            this.panel4.Controls.Add(this.treeview_this);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Name = "panel4";
            this.splitContainer1.Panel1.Controls.Add(this.panel4);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.linkLabel_thatfile.Dock = DockStyle.Top;
            this.linkLabel_thatfile.Name = "linkLabel_thatfile";
            this.linkLabel_thatfile.Text = "其他文件：点击此处选择文件";
            this.linkLabel_thatfile.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_thatfile_LinkClicked);
            this.lb_thatfilepath.Dock = DockStyle.Top;
            this.lb_thatfilepath.Name = "lb_thatfilepath";
            this.lb_thatfilepath.Text = "其他文件路径：请先选择文件";
            this.panel3.Controls.Add(this.lb_thatfilepath);
            this.panel3.Controls.Add(this.linkLabel_thatfile);
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Height = 46;
            this.panel3.Name = "panel3";
            this.treeview_that.CheckBoxes = true;
            this.treeview_that.Dock = DockStyle.Fill;
            this.treeview_that.Name = "treeview_that";
            this.panel5.Controls.Add(this.treeview_that);
            this.panel5.Dock = DockStyle.Fill;
            this.panel5.Name = "panel5";
            this.splitContainer1.Panel2.Controls.Add(this.panel5);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.SplitterDistance = 380;
            // 
            // panel2: import button and progress
            // 
            this.bt_Copy.Dock = DockStyle.Right;
            this.bt_Copy.Name = "bt_Copy";
            this.bt_Copy.Text = "导入";
            this.bt_Copy.Width = 90;
            this.bt_Copy.Click += new System.EventHandler(this.bt_Copy_Click);
            this.progressBar1.Dock = DockStyle.Fill;
            this.progressBar1.Name = "progressBar1";
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Controls.Add(this.bt_Copy);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Height = 30;
            this.panel2.Name = "panel2";
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainer2.Panel1.Controls.Add(this.panel2);
            // 
            // groupBox1: what the load and the import did
            // 
            this.rich_output.Dock = DockStyle.Fill;
            this.rich_output.Name = "rich_output";
            this.rich_output.ReadOnly = true;
            this.groupBox1.Controls.Add(this.rich_output);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Text = "输出";
            this.splitContainer2.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.SplitterDistance = 400;
            // 
            // Frm_BlockStorage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(780, 560);
            this.Controls.Add(this.splitContainer2);
            this.Name = "Frm_BlockStorage";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "数据导入";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
