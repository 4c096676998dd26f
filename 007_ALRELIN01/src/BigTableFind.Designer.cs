using System.Drawing;
using System.Windows.Forms;
using UtilityLibrary.Combos;

namespace ALRELIN._0._1
{
    partial class BigTableFind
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
            this.panel1 = new Panel();
            this.gb_findandreplace = new GroupBox();
            this.label3 = new Label();
            this.com_systemname = new CheckCombo();
            this.label1 = new Label();
            this.txt_name = new TextBox();
            this.bt_ChooseTexture = new Button();
            this.label2 = new Label();
            this.txt_replace = new TextBox();
            this.bt_choosereplacename = new Button();
            this.bt_replacetexture = new Button();
            this.button1 = new Button();
            this.panel2 = new Panel();
            this.gb_projectname = new GroupBox();
            this.pl_projectname = new Panel();
            this.ch_selectallbyprojectname = new CheckBox();
            this.ch_reverseselectbyprojectname = new CheckBox();
            this.gb_keyword = new GroupBox();
            this.pl_keyword = new Panel();
            this.ch_horizontal = new CheckBox();
            this.ch_vertical = new CheckBox();
            this.ch_reserve = new CheckBox();
            this.gb_result = new GroupBox();
            this.dgv_result = new DataGridView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.替换计算式ToolStripMenuItem = new ToolStripMenuItem();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_result)).BeginInit();
            this.SuspendLayout();
            // 
            // gb_findandreplace: systems, material to find, replacement, replace buttons
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 22);
            this.label3.Text = "系统";
            this.com_systemname.Location = new Point(60, 18);
            this.com_systemname.Name = "com_systemname";
            this.com_systemname.Size = new Size(220, 20);
            this.com_systemname.DropDownHided += new System.EventHandler(this.com_systemname_DropDownHided);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 50);
            this.label1.Text = "查找";
            this.txt_name.Location = new Point(60, 46);
            this.txt_name.Name = "txt_name";
            this.txt_name.Size = new Size(180, 21);
            this.txt_name.TextChanged += new System.EventHandler(this.txt_name_TextChanged);
            this.bt_ChooseTexture.Location = new Point(244, 45);
            this.bt_ChooseTexture.Name = "bt_ChooseTexture";
            this.bt_ChooseTexture.Size = new Size(36, 23);
            this.bt_ChooseTexture.Text = "...";
            this.bt_ChooseTexture.Click += new System.EventHandler(this.bt_ChooseTexture_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 78);
            this.label2.Text = "替换为";
            this.txt_replace.Location = new Point(60, 74);
            this.txt_replace.Name = "txt_replace";
            this.txt_replace.Size = new Size(180, 21);
            this.bt_choosereplacename.Location = new Point(244, 73);
            this.bt_choosereplacename.Name = "bt_choosereplacename";
            this.bt_choosereplacename.Size = new Size(36, 23);
            this.bt_choosereplacename.Text = "...";
            this.bt_choosereplacename.Click += new System.EventHandler(this.bt_choosereplacename_Click);
            this.bt_replacetexture.Location = new Point(290, 73);
            this.bt_replacetexture.Name = "bt_replacetexture";
            this.bt_replacetexture.Text = "替换";
            this.bt_replacetexture.Click += new System.EventHandler(this.bt_replace_Click);
            this.button1.Location = new Point(370, 73);
            this.button1.Name = "button1";
            this.button1.Size = new Size(90, 23);
            this.button1.Text = "替换计算式";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.gb_findandreplace.Controls.AddRange(new Control[] { this.label3, this.com_systemname, this.label1, this.txt_name, this.bt_ChooseTexture, this.label2, this.txt_replace, this.bt_choosereplacename, this.bt_replacetexture, this.button1 });
            this.gb_findandreplace.Dock = DockStyle.Fill;
            this.gb_findandreplace.Name = "gb_findandreplace";
            this.gb_findandreplace.Text = "查找和替换";
            this.panel1.Controls.Add(this.gb_findandreplace);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 108;
            this.panel1.Name = "panel1";
            // 
            // panel2: the project and keyword boxes
            // 
            this.ch_selectallbyprojectname.Checked = true;
            this.ch_selectallbyprojectname.Dock = DockStyle.Top;
            this.ch_selectallbyprojectname.Name = "ch_selectallbyprojectname";
            this.ch_selectallbyprojectname.Text = "全选";
            this.ch_selectallbyprojectname.CheckedChanged += new System.EventHandler(this.ch_selectallbyprojectname_CheckedChanged);
            this.ch_reverseselectbyprojectname.Dock = DockStyle.Top;
            this.ch_reverseselectbyprojectname.Name = "ch_reverseselectbyprojectname";
            this.ch_reverseselectbyprojectname.Text = "反选";
            this.ch_reverseselectbyprojectname.CheckedChanged += new System.EventHandler(this.ch_reverseselectbyprojectname_CheckedChanged);
            this.pl_projectname.AutoScroll = true;
            this.pl_projectname.Dock = DockStyle.Fill;
            this.pl_projectname.Name = "pl_projectname";
            this.gb_projectname.Controls.Add(this.pl_projectname);
            this.gb_projectname.Controls.Add(this.ch_reverseselectbyprojectname);
            this.gb_projectname.Controls.Add(this.ch_selectallbyprojectname);
            this.gb_projectname.Dock = DockStyle.Top;
            this.gb_projectname.Height = 220;
            this.gb_projectname.Name = "gb_projectname";
            this.gb_projectname.Text = "项目";
            this.ch_horizontal.Dock = DockStyle.Top;
            this.ch_horizontal.Name = "ch_horizontal";
            this.ch_horizontal.Text = "水平";
            this.ch_horizontal.CheckedChanged += new System.EventHandler(this.ch_horizontal_CheckedChanged);
            this.ch_vertical.Dock = DockStyle.Top;
            this.ch_vertical.Name = "ch_vertical";
            this.ch_vertical.Text = "垂直";
            this.ch_vertical.CheckedChanged += new System.EventHandler(this.ch_vertical_CheckedChanged);
            this.ch_reserve.Dock = DockStyle.Top;
            this.ch_reserve.Name = "ch_reserve";
            this.ch_reserve.Text = "预留";
            this.ch_reserve.CheckedChanged += new System.EventHandler(this.ch_reserve_CheckedChanged);
            this.pl_keyword.AutoScroll = true;
            this.pl_keyword.Dock = DockStyle.Fill;
            this.pl_keyword.Name = "pl_keyword";
            this.gb_keyword.Controls.Add(this.pl_keyword);
            this.gb_keyword.Controls.Add(this.ch_reserve);
            this.gb_keyword.Controls.Add(this.ch_vertical);
            this.gb_keyword.Controls.Add(this.ch_horizontal);
            this.gb_keyword.Dock = DockStyle.Fill;
            this.gb_keyword.Name = "gb_keyword";
            this.gb_keyword.Text = "关键字";
            this.panel2.Controls.Add(this.gb_keyword);
            this.panel2.Controls.Add(this.gb_projectname);
            this.panel2.Dock = DockStyle.Left;
            this.panel2.Name = "panel2";
            this.panel2.Width = 200;
            // 
            // gb_result: the rows found; selecting cells sums their formulas in the status bar
            // 
            this.替换计算式ToolStripMenuItem.Name = "替换计算式ToolStripMenuItem";
            this.替换计算式ToolStripMenuItem.Text = "替换计算式(Ctrl+F)";
            this.替换计算式ToolStripMenuItem.Click += new System.EventHandler(this.替换计算式ToolStripMenuItem_Click);
            this.contextMenuStrip1.Items.Add(this.替换计算式ToolStripMenuItem);
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.dgv_result.AllowUserToAddRows = false;
            this.dgv_result.AllowUserToDeleteRows = false;
            this.dgv_result.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv_result.Dock = DockStyle.Fill;
            this.dgv_result.Name = "dgv_result";
            this.dgv_result.ReadOnly = true;
            this.dgv_result.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dgv_result_CellMouseUp);
            this.dgv_result.KeyDown += new KeyEventHandler(this.dgv_result_KeyDown);
            this.gb_result.Controls.Add(this.dgv_result);
            this.gb_result.Dock = DockStyle.Fill;
            this.gb_result.Name = "gb_result";
            this.gb_result.Text = "结果";
            this.statusStrip1.Items.Add(this.toolStripStatusLabel1);
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // BigTableFind
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 600);
            this.Controls.Add(this.gb_result);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "BigTableFind";
            this.Text = "查找和替换";
            this.FormClosing += new FormClosingEventHandler(this.BigTableFind_FormClosing);
            this.Load += new System.EventHandler(this.BigTableFind_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_result)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
