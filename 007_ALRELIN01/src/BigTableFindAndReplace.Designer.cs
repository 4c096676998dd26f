using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class BigTableFindAndReplace
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A tab's lookup bar: field, condition and text (each wired to changed) and its button.
        /// </summary>
        private void SetLookupPanel(Panel panel, ComboBox field, string fields, ComboBox condition, TextBox text, Button button, System.EventHandler changed, System.EventHandler click, string systemtype)
        {
            field.DropDownStyle = ComboBoxStyle.DropDownList;
            field.Items.AddRange(fields.Split(','));
            field.SetBounds(5, 6, 90, 20);
            condition.DropDownStyle = ComboBoxStyle.DropDownList;
            condition.Items.AddRange(new object[] { "模糊查找", "精确查找" });
            condition.SetBounds(100, 6, 80, 20);
            text.SetBounds(185, 6, 160, 21);
            button.SetBounds(350, 4, 90, 23);
            button.Text = "修改计算式";
            button.Click += click;
            foreach (Control control in new Control[] { field, condition, text })
            {
                control.Tag = systemtype;
                panel.Controls.Add(control);
            }
            field.SelectedIndexChanged += changed;
            condition.SelectedIndexChanged += changed;
            text.TextChanged += changed;
            panel.Controls.Add(button);
            panel.Dock = DockStyle.Top;
            panel.Height = 32;
        }

        /// <summary>
        /// A checkable tree in a group box docked at the left of a tab.
        /// </summary>
        private void SetTreeBox(GroupBox box, string title, TreeView tree, string systemtype, TreeViewEventHandler aftercheck)
        {
            tree.CheckBoxes = true;
            tree.Dock = DockStyle.Fill;
            tree.Tag = systemtype;
            if (aftercheck != null) tree.AfterCheck += aftercheck;
            box.Controls.Add(tree);
            box.Dock = DockStyle.Left;
            box.Text = title;
            box.Width = 150;
        }

        /// <summary>
        /// A tab holding its grid, its tree boxes (left to right) and its lookup bar.
        /// </summary>
        private void SetPage(TabPage page, DataGridView dgv, DataGridViewCellEventHandler doubleclick, Panel lookup, params GroupBox[] boxes)
        {
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.CellDoubleClick += doubleclick;
            dgv.SelectionChanged += new System.EventHandler(this.dgv_SelectionChanged);
            page.Controls.Add(dgv);
            for (int i = boxes.Length - 1; i >= 0; i--) page.Controls.Add(boxes[i]);
            page.Controls.Add(lookup);
        }
        private void InitializeComponent()
        {
            this.gb_SystemAndProject = new System.Windows.Forms.GroupBox();
            this.tree_systemandproject = new System.Windows.Forms.TreeView();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.给排水 = new System.Windows.Forms.TabPage("给排水");
            this.通风排烟 = new System.Windows.Forms.TabPage("通风排烟");
            this.桥架 = new System.Windows.Forms.TabPage("桥架");
            this.外墙保温 = new System.Windows.Forms.TabPage("外墙保温");
            this.电气 = new System.Windows.Forms.TabPage("电气");
            this.弱电智能化 = new System.Windows.Forms.TabPage("弱电智能化");
            this.灯具 = new System.Windows.Forms.TabPage("灯具");
            this.dgv_water = new System.Windows.Forms.DataGridView();
            this.dgv_wind = new System.Windows.Forms.DataGridView();
            this.dgv_bridge = new System.Windows.Forms.DataGridView();
            this.dgv_ExteriorWall = new System.Windows.Forms.DataGridView();
            this.dgv_Electrical = new System.Windows.Forms.DataGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.tree_watertexture = new System.Windows.Forms.TreeView();
            this.tree_waterspecification = new System.Windows.Forms.TreeView();
            this.tree_waterposition = new System.Windows.Forms.TreeView();
            this.tree_windtexture = new System.Windows.Forms.TreeView();
            this.tree_windspecification = new System.Windows.Forms.TreeView();
            this.tree_bridgetexture = new System.Windows.Forms.TreeView();
            this.tree_bridgespecification = new System.Windows.Forms.TreeView();
            this.tree_bridgeposition = new System.Windows.Forms.TreeView();
            this.tree_ExteriorWalltexture = new System.Windows.Forms.TreeView();
            this.tree_ElectricalKeyword = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.com_waterlookupfield = new System.Windows.Forms.ComboBox();
            this.com_waterlookupcondition = new System.Windows.Forms.ComboBox();
            this.txt_waterlookuptext = new System.Windows.Forms.TextBox();
            this.com_bridgelookupfield = new System.Windows.Forms.ComboBox();
            this.com_bridgelookupcondition = new System.Windows.Forms.ComboBox();
            this.txt_bridgelookuptext = new System.Windows.Forms.TextBox();
            this.com_windlookupfield = new System.Windows.Forms.ComboBox();
            this.com_windlookupcondition = new System.Windows.Forms.ComboBox();
            this.txt_windlookuptext = new System.Windows.Forms.TextBox();
            this.com_ExteriorWalllookupfield = new System.Windows.Forms.ComboBox();
            this.com_ExteriorWalllookupcondition = new System.Windows.Forms.ComboBox();
            this.txt_ExteriorWalllookuptext = new System.Windows.Forms.TextBox();
            this.com_Electricallookupfield = new System.Windows.Forms.ComboBox();
            this.com_Electricallookupcondition = new System.Windows.Forms.ComboBox();
            this.txt_Electricallookuptext = new System.Windows.Forms.TextBox();
            this.bt_WaterReplaceCalc = new System.Windows.Forms.Button();
            this.bt_BridgeReplaceCalc = new System.Windows.Forms.Button();
            this.bt_WindReplaceCalc = new System.Windows.Forms.Button();
            this.bt_ExteriorWallReplaceCalc = new System.Windows.Forms.Button();
            this.bt_ElectricalReplaceCalc = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.SuspendLayout();
            string waterfields = "所有,系统名称,项目名称,材质,规格,部位,计算式";
            // 
            // 给排水 and 桥架: materials, specifications and positions narrow the rows
            // 
            SetLookupPanel(this.panel1, this.com_waterlookupfield, waterfields, this.com_waterlookupcondition, this.txt_waterlookuptext, this.bt_WaterReplaceCalc, this.waterlookup_Changed, this.bt_WaterReplaceCalc_Click, "给排水");
            SetTreeBox(this.groupBox1, "材质", this.tree_watertexture, "给排水", this.tree_watertexture_AfterCheck);
            SetTreeBox(this.groupBox2, "规格", this.tree_waterspecification, "给排水", this.tree_waterspecification_AfterCheck);
            SetTreeBox(this.groupBox3, "部位", this.tree_waterposition, "给排水", this.tree_waterposition_AfterCheck);
            SetPage(this.给排水, this.dgv_water, this.dgv_water_CellDoubleClick, this.panel1, this.groupBox1, this.groupBox2, this.groupBox3);
            SetLookupPanel(this.panel2, this.com_bridgelookupfield, waterfields, this.com_bridgelookupcondition, this.txt_bridgelookuptext, this.bt_BridgeReplaceCalc, this.waterlookup_Changed, this.bt_BridgeReplaceCalc_Click, "桥架");
            SetTreeBox(this.groupBox8, "材质", this.tree_bridgetexture, "桥架", this.tree_watertexture_AfterCheck);
            SetTreeBox(this.groupBox7, "规格", this.tree_bridgespecification, "桥架", this.tree_waterspecification_AfterCheck);
            SetTreeBox(this.groupBox6, "部位", this.tree_bridgeposition, "桥架", this.tree_waterposition_AfterCheck);
            SetPage(this.桥架, this.dgv_bridge, this.dgv_water_CellDoubleClick, this.panel2, this.groupBox8, this.groupBox7, this.groupBox6);
            // 
            // 通风排烟: materials and specifications
            // 
            SetLookupPanel(this.panel3, this.com_windlookupfield, waterfields, this.com_windlookupcondition, this.txt_windlookuptext, this.bt_WindReplaceCalc, null, this.bt_WindReplaceCalc_Click, "通风排烟");
            this.com_windlookupfield.SelectedIndexChanged += new System.EventHandler(this.com_windlookupfield_SelectedIndexChanged);
            this.com_windlookupcondition.SelectedIndexChanged += new System.EventHandler(this.com_windlookupcondition_SelectedIndexChanged);
            this.txt_windlookuptext.TextChanged += new System.EventHandler(this.txt_windlookuptext_TextChanged);
            SetTreeBox(this.groupBox4, "材质", this.tree_windtexture, "通风排烟", this.tree_windtexture_AfterCheck);
            SetTreeBox(this.groupBox5, "规格", this.tree_windspecification, "通风排烟", this.tree_windspecification_AfterCheck);
            SetPage(this.通风排烟, this.dgv_wind, this.dgv_wind_CellDoubleClick, this.panel3, this.groupBox4, this.groupBox5);
            // 
            // 外墙保温: materials
            // 
            SetLookupPanel(this.panel4, this.com_ExteriorWalllookupfield, "所有,系统名称,项目名称,材质,部位,计算式", this.com_ExteriorWalllookupcondition, this.txt_ExteriorWalllookuptext, this.bt_ExteriorWallReplaceCalc, null, this.bt_ExteriorWallReplaceCalc_Click, "外墙保温");
            this.com_ExteriorWalllookupfield.SelectedIndexChanged += new System.EventHandler(this.com_ExteriorWalllookupfield_SelectedIndexChanged);
            this.com_ExteriorWalllookupcondition.SelectedIndexChanged += new System.EventHandler(this.com_ExteriorWalllookupcondition_SelectedIndexChanged);
            this.txt_ExteriorWalllookuptext.TextChanged += new System.EventHandler(this.txt_ExteriorWalllookuptext_TextChanged);
            SetTreeBox(this.groupBox11, "材质", this.tree_ExteriorWalltexture, "外墙保温", this.tree_ExteriorWalltexture_AfterCheck);
            SetPage(this.外墙保温, this.dgv_ExteriorWall, this.dgv_ExteriorWall_CellDoubleClick, this.panel4, this.groupBox11);
            // 
            // 电气: keywords (the remarks of the formulas)
            // 
            SetLookupPanel(this.panel5, this.com_Electricallookupfield, "所有,系统名称,配电箱,回路,名称,导管规格,末端负荷,计算式", this.com_Electricallookupcondition, this.txt_Electricallookuptext, this.bt_ElectricalReplaceCalc, null, this.bt_ElectricalReplaceCalc_Click, "电气");
            this.com_Electricallookupfield.SelectedIndexChanged += new System.EventHandler(this.com_Electricallookupfield_SelectedIndexChanged);
            this.com_Electricallookupcondition.SelectedIndexChanged += new System.EventHandler(this.com_Electricallookupcondition_SelectedIndexChanged);
            this.txt_Electricallookuptext.TextChanged += new System.EventHandler(this.txt_Electricallookuptext_TextChanged);
            SetTreeBox(this.groupBox9, "关键字", this.tree_ElectricalKeyword, "电气", this.tree_ElectricalKeyword_AfterCheck);
            SetPage(this.电气, this.dgv_Electrical, this.dgv_Electrical_CellDoubleClick, this.panel5, this.groupBox9);
            // 
            // 弱电智能化 and 灯具 have no search yet
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = TextToBitmap("该功能尚未实现", this.Font, System.Drawing.Rectangle.Empty, System.Drawing.Color.Black, System.Drawing.Color.White);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.弱电智能化.Controls.Add(this.pictureBox1);
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox2.Image = this.pictureBox1.Image;
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.灯具.Controls.Add(this.pictureBox2);
            this.tabControl1.TabPages.AddRange(new System.Windows.Forms.TabPage[] { this.给排水, this.通风排烟, this.桥架, this.外墙保温, this.电气, this.弱电智能化, this.灯具 });
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // gb_SystemAndProject: systems and their projects, checked to search them
            // 
            this.tree_systemandproject.CheckBoxes = true;
            this.tree_systemandproject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree_systemandproject.Name = "tree_systemandproject";
            this.tree_systemandproject.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_systemandproject_AfterCheck);
            this.gb_SystemAndProject.Controls.Add(this.tree_systemandproject);
            this.gb_SystemAndProject.Dock = System.Windows.Forms.DockStyle.Left;
            this.gb_SystemAndProject.Name = "gb_SystemAndProject";
            this.gb_SystemAndProject.Text = "系统和项目";
            this.gb_SystemAndProject.Width = 200;
            this.statusStrip1.Items.Add(this.toolStripStatusLabel1);
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // BigTableFindAndReplace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 640);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.gb_SystemAndProject);
            this.Controls.Add(this.statusStrip1);
            this.Name = "BigTableFindAndReplace";
            this.Text = "查找和替换";
            this.Load += new System.EventHandler(this.BigTableFindAndReplace_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox gb_SystemAndProject;
        private System.Windows.Forms.TreeView tree_systemandproject;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage 给排水;
        private System.Windows.Forms.DataGridView dgv_water;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabPage 通风排烟;
        private System.Windows.Forms.TabPage 桥架;
        private System.Windows.Forms.TabPage 外墙保温;
        private System.Windows.Forms.TabPage 电气;
        private System.Windows.Forms.TabPage 弱电智能化;
        private System.Windows.Forms.TabPage 灯具;
        private System.Windows.Forms.TreeView tree_waterposition;
        private System.Windows.Forms.TreeView tree_waterspecification;
        private System.Windows.Forms.TreeView tree_watertexture;
        private System.Windows.Forms.DataGridView dgv_wind;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TreeView tree_windspecification;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TreeView tree_windtexture;
        private System.Windows.Forms.DataGridView dgv_bridge;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TreeView tree_bridgeposition;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TreeView tree_bridgespecification;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TreeView tree_bridgetexture;
        private System.Windows.Forms.DataGridView dgv_ExteriorWall;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.TreeView tree_ExteriorWalltexture;
        private System.Windows.Forms.DataGridView dgv_Electrical;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TreeView tree_ElectricalKeyword;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox com_waterlookupfield;
        private System.Windows.Forms.TextBox txt_waterlookuptext;
        private System.Windows.Forms.ComboBox com_waterlookupcondition;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txt_bridgelookuptext;
        private System.Windows.Forms.ComboBox com_bridgelookupcondition;
        private System.Windows.Forms.ComboBox com_bridgelookupfield;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txt_windlookuptext;
        private System.Windows.Forms.ComboBox com_windlookupcondition;
        private System.Windows.Forms.ComboBox com_windlookupfield;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox txt_ExteriorWalllookuptext;
        private System.Windows.Forms.ComboBox com_ExteriorWalllookupcondition;
        private System.Windows.Forms.ComboBox com_ExteriorWalllookupfield;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TextBox txt_Electricallookuptext;
        private System.Windows.Forms.ComboBox com_Electricallookupcondition;
        private System.Windows.Forms.ComboBox com_Electricallookupfield;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button bt_ExteriorWallReplaceCalc;
        private System.Windows.Forms.Button bt_WaterReplaceCalc;
        private System.Windows.Forms.Button bt_BridgeReplaceCalc;
        private System.Windows.Forms.Button bt_WindReplaceCalc;
        private System.Windows.Forms.Button bt_ElectricalReplaceCalc;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}
