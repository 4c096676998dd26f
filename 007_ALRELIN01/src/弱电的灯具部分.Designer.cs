using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 弱电的灯具部分
    {
        private Button NewButton(Button button, string name, string text, System.EventHandler click)
        {
            button.Name = name;
            button.Text = text;
            button.AutoSize = true;
            if (click != null) button.Click += click;
            this.panel1.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new FlowLayoutPanel();
            this.dataGridView1 = new DataGridView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Top;
            this.panel1.AutoSize = true;
            this.panel1.Name = "panel1";
            this.btn_GetBasicBlock = NewButton(new Button(), "btn_GetBasicBlock", "提取基本图块", this.btn_GetBasicBlock_Click);
            this.button2 = NewButton(new Button(), "button2", "选择图元", this.btn_click_Click);
            this.btn_RefreshCAD = NewButton(new Button(), "btn_RefreshCAD", "清空单元格", this.btn_clear_Click);
            this.btn_SetAera = NewButton(new Button(), "btn_SetAera", "设置区域", this.btn_SetAera_Click);
            this.btn_AddLayer = NewButton(new Button(), "btn_AddLayer", "修改高度", this.btn_AddLayer_Click);
            this.btn_Location = NewButton(new Button(), "btn_Location", "反查", this.btn_Location_Click);
            this.btn_Show = NewButton(new Button(), "btn_Show", "显示图层", this.btn_Show_Click);
            this.btn_Hide = NewButton(new Button(), "btn_Hide", "隐藏图层", this.btn_Hide_Click);
            this.btn_ReadAera = NewButton(new Button(), "btn_ReadAera", "删除图块", this.btn_ReadAera_Click);
            this.button3 = NewButton(new Button(), "button3", "清除标记", this.button3_Click);
            this.btn_AddRow = NewButton(new Button(), "btn_AddRow", "插入行", this.btn_AddRow_Click);
            this.button1 = NewButton(new Button(), "button1", "button1", this.button1_Click_1);
            this.btn_update = NewButton(new Button(), "btn_update", "保存", this.btn_update_Click);
            // 
            // contextMenuStrip1
            // 
            this.读取表单ToolStripMenuItem = new ToolStripMenuItem("读取表单", null, this.读取表单ToolStripMenuItem_Click);
            this.追加读取ToolStripMenuItem = new ToolStripMenuItem("追加读取");
            this.查看列范围ToolStripMenuItem = new ToolStripMenuItem("查看列范围", null, this.查看列范围ToolStripMenuItem_Click);
            this.toolStripMenuItem1 = new ToolStripSeparator();
            // The parent item's Tag names the operation and each child's text is the count.
            this.toolStripMenuItem4 = new ToolStripMenuItem("1", null, this.toolStripMenuItemFour_Click);
            this.toolStripMenuItem6 = new ToolStripMenuItem("2", null, this.toolStripMenuItemFour_Click);
            this.toolStripMenuItem7 = new ToolStripMenuItem("5", null, this.toolStripMenuItemFour_Click);
            this.toolStripMenuItem8 = new ToolStripMenuItem("10", null, this.toolStripMenuItemFour_Click);
            this.toolStripTextBox1 = new ToolStripTextBox();
            this.添加行ToolStripMenuItem = new ToolStripMenuItem("添加行", null, new ToolStripItem[] { this.toolStripMenuItem4, this.toolStripMenuItem6, this.toolStripMenuItem7, this.toolStripMenuItem8, this.toolStripTextBox1 }) { Tag = "AddRow" };
            this.toolStripMenuItem5 = new ToolStripMenuItem("1", null, this.toolStripMenuItemOne_Click);
            this.toolStripMenuItem10 = new ToolStripMenuItem("2", null, this.toolStripMenuItemOne_Click);
            this.toolStripMenuItem11 = new ToolStripMenuItem("5", null, this.toolStripMenuItemFive_Click);
            this.toolStripMenuItem12 = new ToolStripMenuItem("10", null, this.toolStripMenuItemFive_Click);
            this.toolStripTextBox2 = new ToolStripTextBox();
            this.插入行ToolStripMenuItem = new ToolStripMenuItem("插入行", null, new ToolStripItem[] { this.toolStripMenuItem5, this.toolStripMenuItem10, this.toolStripMenuItem11, this.toolStripMenuItem12, this.toolStripTextBox2 }) { Tag = "InsertRow" };
            this.删除行ToolStripMenuItem = new ToolStripMenuItem("删除行", null, this.删除行ToolStripMenuItem_Click);
            this.合并行ToolStripMenuItem = new ToolStripMenuItem("合并行", null, this.合并行ToolStripMenuItem_Click);
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.toolStripMenuItem9 = new ToolStripMenuItem("1", null, this.toolStripMenuItemFour_Click);
            this.toolStripMenuItem14 = new ToolStripMenuItem("2", null, this.toolStripMenuItemFour_Click);
            this.toolStripMenuItem15 = new ToolStripMenuItem("5", null, this.toolStripMenuItemFour_Click);
            this.toolStripMenuItem16 = new ToolStripMenuItem("10", null, this.toolStripMenuItemFour_Click);
            this.toolStripTextBox3 = new ToolStripTextBox();
            this.添加列ToolStripMenuItem = new ToolStripMenuItem("添加列", null, new ToolStripItem[] { this.toolStripMenuItem9, this.toolStripMenuItem14, this.toolStripMenuItem15, this.toolStripMenuItem16, this.toolStripTextBox3 }) { Tag = "AddColumn" };
            this.toolStripMenuItem13 = new ToolStripMenuItem("1", null, this.toolStripMenuItemOne_Click);
            this.toolStripMenuItem18 = new ToolStripMenuItem("2", null, this.toolStripMenuItemOne_Click);
            this.toolStripMenuItem19 = new ToolStripMenuItem("5", null, this.toolStripMenuItemFive_Click);
            this.toolStripMenuItem20 = new ToolStripMenuItem("10", null, this.toolStripMenuItemFive_Click);
            this.toolStripTextBox4 = new ToolStripTextBox();
            this.插入列ToolStripMenuItem = new ToolStripMenuItem("插入列", null, new ToolStripItem[] { this.toolStripMenuItem13, this.toolStripMenuItem18, this.toolStripMenuItem19, this.toolStripMenuItem20, this.toolStripTextBox4 }) { Tag = "InsertColumn" };
            this.删除列ToolStripMenuItem = new ToolStripMenuItem("删除列", null, this.删除列ToolStripMenuItem_Click);
            this.合并列ToolStripMenuItem = new ToolStripMenuItem("合并列", null, this.合并列ToolStripMenuItem_Click);
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.生成开关盒ToolStripMenuItem = new ToolStripMenuItem("生成开关盒", null, this.生成开关盒ToolStripMenuItem_Click);
            this.生成接线盒ToolStripMenuItem = new ToolStripMenuItem("生成接线盒", null, this.生成接线盒ToolStripMenuItem_Click);
            this.设置倍数ToolStripMenuItem = new ToolStripMenuItem("设置倍数");
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.读取表单ToolStripMenuItem, this.追加读取ToolStripMenuItem, this.查看列范围ToolStripMenuItem, this.toolStripMenuItem1,
            this.添加行ToolStripMenuItem, this.插入行ToolStripMenuItem, this.删除行ToolStripMenuItem, this.合并行ToolStripMenuItem, this.toolStripMenuItem2,
            this.添加列ToolStripMenuItem, this.插入列ToolStripMenuItem, this.删除列ToolStripMenuItem, this.合并列ToolStripMenuItem, this.toolStripMenuItem3,
            this.生成开关盒ToolStripMenuItem, this.生成接线盒ToolStripMenuItem, this.设置倍数ToolStripMenuItem});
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
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            this.dataGridView1.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.KeyDown += new KeyEventHandler(this.dataGridView1_KeyDown);
            // 
            // 弱电的灯具部分
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panel1);
            this.Name = "弱电的灯具部分";
            this.Size = new Size(800, 500);
            this.Load += new System.EventHandler(this.弱电的灯具部分_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
