using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 灯具计算窗口
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel panel1;
        private Label label1;
        private ComboBox com_System;
        private Button btn_GetBasicBlock;
        private Button btn_GetUnFormatBlock;
        private Button btn_RefreshCAD;
        private Button btn_AddLayer;
        private Button btn_Show;
        private Button btn_ReadAera;
        private Button btn_AddRow;
        private Button btn_MergeRow;
        private Button btn_MergeCol;
        private Button button4;
        private Button btn_update;
        private CheckBox checkBox1;
        private DataGridView dataGridView1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 读取表单ToolStripMenuItem;
        private ToolStripMenuItem 追加读取ToolStripMenuItem;
        private ToolStripMenuItem 查看列范围ToolStripMenuItem;
        private ToolStripMenuItem 添加行ToolStripMenuItem;
        private ToolStripMenuItem 插入行ToolStripMenuItem;
        private ToolStripMenuItem 添加列ToolStripMenuItem;
        private ToolStripMenuItem 插入列ToolStripMenuItem;
        private ToolStripMenuItem 合并行ToolStripMenuItem;
        private ToolStripMenuItem 合并列ToolStripMenuItem;
        private ToolStripMenuItem 生成开关盒ToolStripMenuItem;
        private ToolStripMenuItem 生成接线盒ToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each of the four add/insert items carries its operation in Tag ("AddRow", "InsertRow",
        /// "AddColumn", "InsertColumn") and holds the counts 1 and 5 and a box for any count.
        /// </summary>
        private ToolStripMenuItem NewCountMenu(string text, string tag)
        {
            var menu = new ToolStripMenuItem(text) { Tag = tag };
            menu.DropDownItems.Add(new ToolStripMenuItem("1", null, this.toolStripMenuItemOne_Click));
            menu.DropDownItems.Add(new ToolStripMenuItem("5", null, this.toolStripMenuItemFive_Click));
            var box = new ToolStripTextBox();
            box.KeyDown += new KeyEventHandler(this.toolStripTextBoxnum_KeyDown);
            menu.DropDownItems.Add(box);
            return menu;
        }

        private Button NewButton(string name, string text, System.EventHandler click)
        {
            var button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += click;
            this.panel1.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new FlowLayoutPanel();
            this.label1 = new Label();
            this.com_System = new ComboBox();
            this.checkBox1 = new CheckBox();
            this.dataGridView1 = new DataGridView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Top;
            this.panel1.AutoSize = true;
            this.panel1.Name = "panel1";
            this.label1.Text = "系统：";
            this.label1.AutoSize = true;
            this.label1.Anchor = AnchorStyles.Left;
            this.panel1.Controls.Add(this.label1);
            this.com_System.DropDownStyle = ComboBoxStyle.DropDownList;
            this.com_System.Name = "com_System";
            this.com_System.Width = 160;
            this.com_System.SelectedIndexChanged += new System.EventHandler(this.com_System_SelectedIndexChanged);
            this.panel1.Controls.Add(this.com_System);
            this.btn_GetBasicBlock = NewButton("btn_GetBasicBlock", "提取基本图块", this.btn_GetBasicBlock_Click);
            this.btn_GetUnFormatBlock = NewButton("btn_GetUnFormatBlock", "提取非规范图块", this.btn_GetUnFormatBlock_Click);
            this.btn_RefreshCAD = NewButton("btn_RefreshCAD", "提取图块", this.btn_RefreshCAD_Click);
            this.btn_AddLayer = NewButton("btn_AddLayer", "修改高度", this.btn_AddLayer_Click);
            this.btn_Show = NewButton("btn_Show", "显示图层", this.btn_Show_Click);
            this.btn_ReadAera = NewButton("btn_ReadAera", "清空区域", this.btn_ReadAera_Click);
            this.btn_AddRow = NewButton("btn_AddRow", "插入行", this.btn_AddRow_Click);
            this.btn_MergeRow = NewButton("btn_MergeRow", "合并行", this.btn_MergeRow_Click);
            this.btn_MergeCol = NewButton("btn_MergeCol", "合并列", this.btn_MergeCol_Click);
            this.button4 = NewButton("button4", "楼层移入其他系统", this.button4_Click);
            this.btn_update = NewButton("btn_update", "保存", this.btn_update_Click);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Text = "置顶";
            this.checkBox1.AutoSize = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            this.panel1.Controls.Add(this.checkBox1);
            // 
            // contextMenuStrip1
            // 
            this.读取表单ToolStripMenuItem = new ToolStripMenuItem("读取表单", null, this.读取表单ToolStripMenuItem_Click);
            this.追加读取ToolStripMenuItem = new ToolStripMenuItem("追加读取", null, this.追加读取ToolStripMenuItem_Click);
            this.查看列范围ToolStripMenuItem = new ToolStripMenuItem("查看列范围", null, this.查看列范围ToolStripMenuItem_Click);
            this.添加行ToolStripMenuItem = NewCountMenu("添加行", "AddRow");
            this.插入行ToolStripMenuItem = NewCountMenu("插入行", "InsertRow");
            this.添加列ToolStripMenuItem = NewCountMenu("添加列", "AddColumn");
            this.插入列ToolStripMenuItem = NewCountMenu("插入列", "InsertColumn");
            this.合并行ToolStripMenuItem = new ToolStripMenuItem("合并行", null, this.合并行ToolStripMenuItem_Click);
            this.合并列ToolStripMenuItem = new ToolStripMenuItem("合并列", null, this.合并列ToolStripMenuItem_Click);
            this.生成开关盒ToolStripMenuItem = new ToolStripMenuItem("生成开关盒", null, this.生成开关盒ToolStripMenuItem_Click);
            this.生成接线盒ToolStripMenuItem = new ToolStripMenuItem("生成接线盒", null, this.生成接线盒ToolStripMenuItem_Click);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.读取表单ToolStripMenuItem, this.追加读取ToolStripMenuItem, this.查看列范围ToolStripMenuItem, new ToolStripSeparator(),
            this.添加行ToolStripMenuItem, this.插入行ToolStripMenuItem, this.合并行ToolStripMenuItem, new ToolStripSeparator(),
            this.添加列ToolStripMenuItem, this.插入列ToolStripMenuItem, this.合并列ToolStripMenuItem, new ToolStripSeparator(),
            this.生成开关盒ToolStripMenuItem, this.生成接线盒ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersWidth = 50;
            this.dataGridView1.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDown);
            this.dataGridView1.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseUp);
            this.dataGridView1.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            this.dataGridView1.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.KeyDown += new KeyEventHandler(this.dataGridView1_KeyDown);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.Add(this.toolStripStatusLabel1);
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // 灯具计算窗口
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1000, 600);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "灯具计算窗口";
            this.Text = "灯具计算窗口";
            this.Activated += new System.EventHandler(this.灯具计算窗口_Activated);
            this.FormClosing += new FormClosingEventHandler(this.图块识别_FormClosing);
            this.Load += new System.EventHandler(this.灯具计算窗口_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
