namespace ALRELIN._0._1
{
    partial class Frm_SubsidiaryWorks
    {
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_SystemAndProject = new System.Windows.Forms.GroupBox();
            this.tree_systemandproject = new System.Windows.Forms.TreeView();
            this.panel6 = new System.Windows.Forms.Panel();
            this.bt_Refresh = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.给排水 = new System.Windows.Forms.TabPage();
            this.通风排烟 = new System.Windows.Forms.TabPage();
            this.桥架 = new System.Windows.Forms.TabPage();
            this.外墙保温 = new System.Windows.Forms.TabPage();
            this.电气 = new System.Windows.Forms.TabPage();
            this.弱电智能化 = new System.Windows.Forms.TabPage();
            this.灯具 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tree_watertextureandspecification = new System.Windows.Forms.TreeView();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tree_waterposition = new System.Windows.Forms.TreeView();
            this.splitContainer_LoadData_Water = new System.Windows.Forms.SplitContainer();
            this.bt_LoadData_Water = new System.Windows.Forms.Button();
            this.pl_Water = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tree_windtextureandspecification = new System.Windows.Forms.TreeView();
            this.splitContainer_LoadData_Wind = new System.Windows.Forms.SplitContainer();
            this.bt_LoadData_Wind = new System.Windows.Forms.Button();
            this.pl_Wind = new System.Windows.Forms.Panel();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.tree_bridgetextureandspecification = new System.Windows.Forms.TreeView();
            this.splitContainer_LoadData_Bridge = new System.Windows.Forms.SplitContainer();
            this.bt_LoadData_Bridge = new System.Windows.Forms.Button();
            this.pl_Bridge = new System.Windows.Forms.Panel();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.tree_ExteriorWalltexture = new System.Windows.Forms.TreeView();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.tree_ElectricalKeyword = new System.Windows.Forms.TreeView();
            this.splitContainer_LoadData_Electrical = new System.Windows.Forms.SplitContainer();
            this.bt_LoadData_Electrical = new System.Windows.Forms.Button();
            this.pl_Electrical = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.SuspendLayout();
            // 
            // gb_SystemAndProject
            // 
            this.gb_SystemAndProject.Controls.Add(this.tree_systemandproject);
            this.gb_SystemAndProject.Controls.Add(this.panel6);
            this.gb_SystemAndProject.Dock = System.Windows.Forms.DockStyle.Left;
            this.gb_SystemAndProject.Name = "gb_SystemAndProject";
            this.gb_SystemAndProject.Text = "系统与项目";
            this.gb_SystemAndProject.Width = 220;
            // 
            // tree_systemandproject
            // 
            this.tree_systemandproject.CheckBoxes = true;
            this.tree_systemandproject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree_systemandproject.Name = "tree_systemandproject";
            this.tree_systemandproject.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_systemandproject_AfterCheck);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.bt_Refresh);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Height = 32;
            this.panel6.Name = "panel6";
            // 
            // bt_Refresh
            // 
            this.bt_Refresh.Location = new System.Drawing.Point(6, 4);
            this.bt_Refresh.Name = "bt_Refresh";
            this.bt_Refresh.Size = new System.Drawing.Size(75, 24);
            this.bt_Refresh.Text = "刷新";
            this.bt_Refresh.Click += new System.EventHandler(this.bt_Refresh_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.给排水);
            this.tabControl1.Controls.Add(this.通风排烟);
            this.tabControl1.Controls.Add(this.桥架);
            this.tabControl1.Controls.Add(this.外墙保温);
            this.tabControl1.Controls.Add(this.电气);
            this.tabControl1.Controls.Add(this.弱电智能化);
            this.tabControl1.Controls.Add(this.灯具);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // 选项卡：左侧为材质规格树，右侧为“添加”按钮（上）和规则面板（下）
            // 
            this.AddTab(this.给排水, "给排水", this.splitContainer_LoadData_Water, this.bt_LoadData_Water, this.pl_Water, this.groupBox3, this.tree_waterposition, "部位");
            this.AddTab(this.给排水, "给排水", null, null, null, this.groupBox1, this.tree_watertextureandspecification, "材质与规格");
            this.AddTab(this.通风排烟, "通风排烟", this.splitContainer_LoadData_Wind, this.bt_LoadData_Wind, this.pl_Wind, this.groupBox4, this.tree_windtextureandspecification, "材质与规格");
            this.AddTab(this.桥架, "桥架", this.splitContainer_LoadData_Bridge, this.bt_LoadData_Bridge, this.pl_Bridge, this.groupBox8, this.tree_bridgetextureandspecification, "材质与规格");
            this.AddTab(this.外墙保温, "外墙保温", null, null, null, this.groupBox11, this.tree_ExteriorWalltexture, "材质");
            this.AddTab(this.电气, "电气", this.splitContainer_LoadData_Electrical, this.bt_LoadData_Electrical, this.pl_Electrical, this.groupBox9, this.tree_ElectricalKeyword, "关键字");
            this.弱电智能化.Name = this.弱电智能化.Text = "弱电智能化";
            this.灯具.Name = this.灯具.Text = "灯具";
            this.tree_watertextureandspecification.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_watertexturespecification_AfterCheck);
            this.tree_waterposition.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_waterposition_AfterCheck);
            this.tree_windtextureandspecification.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_windtextureandspecification_AfterCheck);
            this.tree_bridgetextureandspecification.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_bridgetexturespecification_AfterCheck);
            this.tree_ElectricalKeyword.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_ElectricalKeyword_AfterCheck);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripStatusLabel1 });
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // Frm_SubsidiaryWorks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 700);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.gb_SystemAndProject);
            this.Controls.Add(this.statusStrip1);
            this.Name = "Frm_SubsidiaryWorks";
            this.Text = "附属工程";
            this.Load += new System.EventHandler(this.Frm_SubsidiaryWorks_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// 布置一个选项卡：树放在左侧的分组框中；有“添加”按钮时，按钮在分割容器的上半部（初始折叠），规则面板在下半部
        /// </summary>
        private void AddTab(System.Windows.Forms.TabPage page, string name, System.Windows.Forms.SplitContainer splitcontainer, System.Windows.Forms.Button button, System.Windows.Forms.Panel panel, System.Windows.Forms.GroupBox groupbox, System.Windows.Forms.TreeView tree, string title)
        {
            page.Name = page.Text = name;
            if (splitcontainer != null)
            {
                splitcontainer.Dock = System.Windows.Forms.DockStyle.Fill;
                splitcontainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
                splitcontainer.Panel1.Controls.Add(button);
                splitcontainer.Panel2.Controls.Add(panel);
                splitcontainer.Panel1Collapsed = true;
                button.AutoSize = true;
                button.Location = new System.Drawing.Point(6, 6);
                button.Text = "添加至计算";
                button.Click += new System.EventHandler(this.bt_LoadData);
                panel.Dock = System.Windows.Forms.DockStyle.Fill;
                page.Controls.Add(splitcontainer);
            }
            tree.CheckBoxes = true;
            tree.Dock = System.Windows.Forms.DockStyle.Fill;
            groupbox.Controls.Add(tree);
            groupbox.Dock = System.Windows.Forms.DockStyle.Left;
            groupbox.Text = title;
            groupbox.Width = 220;
            page.Controls.Add(groupbox);
        }
    }
}
