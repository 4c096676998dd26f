using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Dwg文件管理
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
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.打开选择的图纸ToolStripMenuItem = new ToolStripMenuItem();
            this.panel1 = new Panel();
            this.button1 = new Button();
            this.listView1 = new ListView();
            this.Index = new ColumnHeader();
            this.FileName = new ColumnHeader();
            this.FilePath = new ColumnHeader();
            this.FileState = new ColumnHeader();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.打开选择的图纸ToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.打开选择的图纸ToolStripMenuItem.Name = "打开选择的图纸ToolStripMenuItem";
            this.打开选择的图纸ToolStripMenuItem.Text = "打开选择的图纸";
            this.打开选择的图纸ToolStripMenuItem.Click += new System.EventHandler(this.打开选择的图纸ToolStripMenuItem_Click);
            // panel1
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Height = 36;
            this.panel1.Name = "panel1";
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button1.AutoSize = true;
            this.button1.Location = new Point(480, 6);
            this.button1.Name = "button1";
            this.button1.Text = "打开选择的图纸";
            this.button1.Click += new System.EventHandler(this.打开选择的图纸ToolStripMenuItem_Click);
            // listView1
            this.Index.Text = "序号";
            this.FileName.Text = "文件名";
            this.FilePath.Text = "文件路径";
            this.FileState.Text = "状态";
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.Index, this.FileName, this.FilePath, this.FileState });
            this.listView1.CheckBoxes = true;
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.View = View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.打开选择的图纸ToolStripMenuItem_Click);
            // Dwg文件管理
            this.ClientSize = new Size(620, 360);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.Name = "Dwg文件管理";
            this.Text = "关联CAD文件";
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
