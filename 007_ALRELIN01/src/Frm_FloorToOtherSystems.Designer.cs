using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_FloorToOtherSystems
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox2;
        private TreeView tree_System;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private RichTextBox richTextBox1;
        private Button button3;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 重命名ToolStripMenuItem;
        private ToolStripMenuItem 添加其他系统ToolStripMenuItem;
        private Button button1;
        private DataGridView dataGridView1;
        private Button button2;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem 反查ToolStripMenuItem;
        private ToolStripMenuItem 清空当前范围数据ToolStripMenuItem;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Panel panel1;
        private Label label1;
        private LinkLabel linkLabel1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox2 = new GroupBox();
            this.tree_System = new TreeView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.重命名ToolStripMenuItem = new ToolStripMenuItem();
            this.添加其他系统ToolStripMenuItem = new ToolStripMenuItem();
            this.button2 = new Button();
            this.button1 = new Button();
            this.button3 = new Button();
            this.groupBox3 = new GroupBox();
            this.dataGridView1 = new DataGridView();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.反查ToolStripMenuItem = new ToolStripMenuItem();
            this.清空当前范围数据ToolStripMenuItem = new ToolStripMenuItem();
            this.groupBox4 = new GroupBox();
            this.richTextBox1 = new RichTextBox();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.panel1 = new Panel();
            this.linkLabel1 = new LinkLabel();
            this.label1 = new Label();
            this.groupBox2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tree_System);
            this.groupBox2.Dock = DockStyle.Fill;
            this.groupBox2.Location = new Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(153, 518);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择新系统";
            // 
            // tree_System
            // 
            this.tree_System.ContextMenuStrip = this.contextMenuStrip1;
            this.tree_System.Dock = DockStyle.Fill;
            this.tree_System.LabelEdit = true;
            this.tree_System.Location = new Point(3, 17);
            this.tree_System.Name = "tree_System";
            this.tree_System.Size = new Size(147, 498);
            this.tree_System.TabIndex = 0;
            this.tree_System.AfterLabelEdit += new NodeLabelEditEventHandler(this.tree_System_AfterLabelEdit);
            this.tree_System.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tree_System_NodeMouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.重命名ToolStripMenuItem,
            this.添加其他系统ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(158, 48);
            // 
            // 重命名ToolStripMenuItem
            // 
            this.重命名ToolStripMenuItem.Name = "重命名ToolStripMenuItem";
            this.重命名ToolStripMenuItem.Size = new Size(157, 22);
            this.重命名ToolStripMenuItem.Text = "重命名";
            this.重命名ToolStripMenuItem.Click += new System.EventHandler(this.重命名ToolStripMenuItem_Click);
            // 
            // 添加其他系统ToolStripMenuItem
            // 
            this.添加其他系统ToolStripMenuItem.Image = global::ALRELIN._0._1.Properties.Resources.Setting;
            this.添加其他系统ToolStripMenuItem.Name = "添加其他系统ToolStripMenuItem";
            this.添加其他系统ToolStripMenuItem.Size = new Size(157, 22);
            this.添加其他系统ToolStripMenuItem.Text = "添加其他系统...";
            this.添加其他系统ToolStripMenuItem.Click += new System.EventHandler(this.添加其他系统ToolStripMenuItem_Click);
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button2.Location = new Point(604, 9);
            this.button2.Name = "button2";
            this.button2.Size = new Size(73, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "清空所有";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button1.Location = new Point(685, 9);
            this.button1.Name = "button1";
            this.button1.Size = new Size(73, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "选择范围";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button3
            // 
            this.button3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button3.Location = new Point(766, 9);
            this.button3.Name = "button3";
            this.button3.Size = new Size(73, 23);
            this.button3.TabIndex = 2;
            this.button3.Text = "保存数据";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.dataGridView1);
            this.groupBox3.Dock = DockStyle.Fill;
            this.groupBox3.Location = new Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(703, 441);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "数据预览";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = SystemColors.ButtonHighlight;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip2;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(3, 17);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersWidth = 30;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new Size(697, 421);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dataGridView1_RowPostPaint);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] {
            this.反查ToolStripMenuItem,
            this.清空当前范围数据ToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new Size(173, 48);
            // 
            // 反查ToolStripMenuItem
            // 
            this.反查ToolStripMenuItem.Name = "反查ToolStripMenuItem";
            this.反查ToolStripMenuItem.Size = new Size(172, 22);
            this.反查ToolStripMenuItem.Text = "反查";
            this.反查ToolStripMenuItem.Click += new System.EventHandler(this.反查ToolStripMenuItem_Click);
            // 
            // 清空当前范围数据ToolStripMenuItem
            // 
            this.清空当前范围数据ToolStripMenuItem.Name = "清空当前范围数据ToolStripMenuItem";
            this.清空当前范围数据ToolStripMenuItem.Size = new Size(172, 22);
            this.清空当前范围数据ToolStripMenuItem.Text = "清空当前范围数据";
            this.清空当前范围数据ToolStripMenuItem.Click += new System.EventHandler(this.清空当前范围数据ToolStripMenuItem_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.richTextBox1);
            this.groupBox4.Dock = DockStyle.Bottom;
            this.groupBox4.Location = new Point(0, 441);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(703, 77);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "说明";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = SystemColors.ButtonHighlight;
            this.richTextBox1.Dock = DockStyle.Fill;
            this.richTextBox1.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox1.ForeColor = Color.Gray;
            this.richTextBox1.Location = new Point(3, 17);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.ScrollBars = RichTextBoxScrollBars.Horizontal;
            this.richTextBox1.Size = new Size(697, 57);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "1.请选择对应的系统。\n2.在CAD中框选特定范围，提取此范围内的工程量\n3.更新数据到选择的系统，保存所有数据。\n";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox4);
            this.splitContainer1.Size = new Size(860, 518);
            this.splitContainer1.SplitterDistance = 153;
            this.splitContainer1.TabIndex = 4;
            // 
            // splitContainer2
            // 
            this.splitContainer2.BackColor = SystemColors.ButtonHighlight;
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer2.Size = new Size(860, 565);
            this.splitContainer2.SplitterDistance = 43;
            this.splitContainer2.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.linkLabel1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(860, 43);
            this.panel1.TabIndex = 4;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new Point(78, 14);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(65, 12);
            this.linkLabel1.TabIndex = 5;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "原系统名称";
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(31, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "原系统：";
            // 
            // Frm_FloorToOtherSystems
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(860, 565);
            this.Controls.Add(this.splitContainer2);
            this.Name = "Frm_FloorToOtherSystems";
            this.Text = "提取工程量";
            this.FormClosing += new FormClosingEventHandler(this.Frm_FloorToOtherSystems_FormClosing);
            this.Load += new System.EventHandler(this.Frm_FloorToOtherSystems_Load);
            this.groupBox2.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
