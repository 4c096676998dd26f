namespace ALRELIN._0._1
{
    public partial class 水管识别
    {
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法: the tool strip on top; the flow indicators (listView1) with the view
        /// switches and the marked indicators (dataGridView3) on the left; the pipe, fitting and
        /// head tabs on the right. The menus built here are extended by AddToolItem.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("管径");
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton12 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip4 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip5 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.添加规格DN25ToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN25ToolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.添加规格DN200ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN25ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN32ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN40ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN50ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN65ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN80ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN100ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN125ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN150ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dN200ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.使用标注管径ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.选择规格ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.定位到CADToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.定位到CADToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.定位全部水流指示器ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清空全部ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.选择管道材质ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.选择喷头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listView1 = new System.Windows.Forms.ListView();
            this.LayerOperation = new System.Windows.Forms.ColumnHeader();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ch_Single = new System.Windows.Forms.CheckBox();
            this.ch_All = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dgv_WLine = new System.Windows.Forms.DataGridView();
            this.材质名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.识别管径 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.标注管径 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.长度 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.喷头数量 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Line_Windicator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Line_Layer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgv_fitting = new System.Windows.Forms.DataGridView();
            this.名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.规格 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.工程量 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Fit_Windicator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Fit_Layer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgv_block = new System.Windows.Forms.DataGridView();
            this.喷头名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.喷头规格 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.数量 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.垂直立管长度 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.垂直立管材质ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.垂直立管材质 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.垂直立管规格ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.垂直立管规格 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Block_Windicator = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Block_Layer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridView3 = new System.Windows.Forms.DataGridView();
            this.范围 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.搜索结果 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.contextMenuStrip4.SuspendLayout();
            this.contextMenuStrip5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_WLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_fitting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_block)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton9,
            this.toolStripButton5,
            this.toolStripSeparator1,
            this.toolStripButton2,
            this.toolStripButton10,
            this.toolStripSeparator2,
            this.toolStripButton6,
            this.toolStripButton12,
            this.toolStripSeparator3,
            this.toolStripButton8,
            this.toolStripButton3,
            this.toolStripSeparator8,
            this.toolStripButton7});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Text = "标记水流指示器";
            this.toolStripButton9.Click += new System.EventHandler(this.toolStripButton9_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Text = "标记喷头";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Text = "全部识别";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton10.Name = "toolStripButton10";
            this.toolStripButton10.Text = "选中识别";
            this.toolStripButton10.Click += new System.EventHandler(this.toolStripButton10_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Text = "管件统计";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripButton12
            // 
            this.toolStripButton12.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton12.Name = "toolStripButton12";
            this.toolStripButton12.Text = "删除选中标注";
            this.toolStripButton12.Click += new System.EventHandler(this.toolStripButton12_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Text = "规则设置";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Text = "隐藏文字";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Text = "保存";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加规格DN25ToolStripMenuItem4,
            this.添加规格DN25ToolStripMenuItem5,
            this.添加规格DN25ToolStripMenuItem6,
            this.添加规格DN25ToolStripMenuItem7,
            this.添加规格DN25ToolStripMenuItem8,
            this.添加规格DN25ToolStripMenuItem9,
            this.添加规格DN25ToolStripMenuItem10,
            this.添加规格DN25ToolStripMenuItem11,
            this.添加规格DN25ToolStripMenuItem12,
            this.添加规格DN200ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.选择规格ToolStripMenuItem,
            this.使用标注管径ToolStripMenuItem,
            this.定位到CADToolStripMenuItem,
            this.删除ToolStripMenuItem1,
            this.toolStripSeparator6});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.定位到CADToolStripMenuItem1,
            this.toolStripSeparator7});
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            // 
            // contextMenuStrip4
            // 
            this.contextMenuStrip4.Name = "contextMenuStrip4";
            // 
            // contextMenuStrip5
            // 
            this.contextMenuStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.定位全部水流指示器ToolStripMenuItem,
            this.清空全部ToolStripMenuItem,
            this.toolStripSeparator4,
            this.选择管道材质ToolStripMenuItem,
            this.选择喷头ToolStripMenuItem});
            this.contextMenuStrip5.Name = "contextMenuStrip5";
            // 
            // 添加规格DN25ToolStripMenuItem4
            // 
            this.添加规格DN25ToolStripMenuItem4.Name = "添加规格DN25ToolStripMenuItem4";
            this.添加规格DN25ToolStripMenuItem4.Text = "添加规格DN25";
            this.添加规格DN25ToolStripMenuItem4.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem5
            // 
            this.添加规格DN25ToolStripMenuItem5.Name = "添加规格DN25ToolStripMenuItem5";
            this.添加规格DN25ToolStripMenuItem5.Text = "添加规格DN32";
            this.添加规格DN25ToolStripMenuItem5.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem6
            // 
            this.添加规格DN25ToolStripMenuItem6.Name = "添加规格DN25ToolStripMenuItem6";
            this.添加规格DN25ToolStripMenuItem6.Text = "添加规格DN40";
            this.添加规格DN25ToolStripMenuItem6.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem7
            // 
            this.添加规格DN25ToolStripMenuItem7.Name = "添加规格DN25ToolStripMenuItem7";
            this.添加规格DN25ToolStripMenuItem7.Text = "添加规格DN50";
            this.添加规格DN25ToolStripMenuItem7.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem8
            // 
            this.添加规格DN25ToolStripMenuItem8.Name = "添加规格DN25ToolStripMenuItem8";
            this.添加规格DN25ToolStripMenuItem8.Text = "添加规格DN65";
            this.添加规格DN25ToolStripMenuItem8.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem9
            // 
            this.添加规格DN25ToolStripMenuItem9.Name = "添加规格DN25ToolStripMenuItem9";
            this.添加规格DN25ToolStripMenuItem9.Text = "添加规格DN80";
            this.添加规格DN25ToolStripMenuItem9.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem10
            // 
            this.添加规格DN25ToolStripMenuItem10.Name = "添加规格DN25ToolStripMenuItem10";
            this.添加规格DN25ToolStripMenuItem10.Text = "添加规格DN100";
            this.添加规格DN25ToolStripMenuItem10.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem11
            // 
            this.添加规格DN25ToolStripMenuItem11.Name = "添加规格DN25ToolStripMenuItem11";
            this.添加规格DN25ToolStripMenuItem11.Text = "添加规格DN125";
            this.添加规格DN25ToolStripMenuItem11.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN25ToolStripMenuItem12
            // 
            this.添加规格DN25ToolStripMenuItem12.Name = "添加规格DN25ToolStripMenuItem12";
            this.添加规格DN25ToolStripMenuItem12.Text = "添加规格DN150";
            this.添加规格DN25ToolStripMenuItem12.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 添加规格DN200ToolStripMenuItem
            // 
            this.添加规格DN200ToolStripMenuItem.Name = "添加规格DN200ToolStripMenuItem";
            this.添加规格DN200ToolStripMenuItem.Text = "添加规格DN200";
            this.添加规格DN200ToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // 选择规格ToolStripMenuItem
            // 
            this.选择规格ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dN25ToolStripMenuItem,
            this.dN32ToolStripMenuItem,
            this.dN40ToolStripMenuItem,
            this.dN50ToolStripMenuItem,
            this.dN65ToolStripMenuItem,
            this.dN80ToolStripMenuItem,
            this.dN100ToolStripMenuItem,
            this.dN125ToolStripMenuItem,
            this.dN150ToolStripMenuItem,
            this.dN200ToolStripMenuItem});
            // 
            // dN25ToolStripMenuItem
            // 
            this.dN25ToolStripMenuItem.Name = "dN25ToolStripMenuItem";
            this.dN25ToolStripMenuItem.Text = "DN25";
            this.dN25ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN32ToolStripMenuItem
            // 
            this.dN32ToolStripMenuItem.Name = "dN32ToolStripMenuItem";
            this.dN32ToolStripMenuItem.Text = "DN32";
            this.dN32ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN40ToolStripMenuItem
            // 
            this.dN40ToolStripMenuItem.Name = "dN40ToolStripMenuItem";
            this.dN40ToolStripMenuItem.Text = "DN40";
            this.dN40ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN50ToolStripMenuItem
            // 
            this.dN50ToolStripMenuItem.Name = "dN50ToolStripMenuItem";
            this.dN50ToolStripMenuItem.Text = "DN50";
            this.dN50ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN65ToolStripMenuItem
            // 
            this.dN65ToolStripMenuItem.Name = "dN65ToolStripMenuItem";
            this.dN65ToolStripMenuItem.Text = "DN65";
            this.dN65ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN80ToolStripMenuItem
            // 
            this.dN80ToolStripMenuItem.Name = "dN80ToolStripMenuItem";
            this.dN80ToolStripMenuItem.Text = "DN80";
            this.dN80ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN100ToolStripMenuItem
            // 
            this.dN100ToolStripMenuItem.Name = "dN100ToolStripMenuItem";
            this.dN100ToolStripMenuItem.Text = "DN100";
            this.dN100ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN125ToolStripMenuItem
            // 
            this.dN125ToolStripMenuItem.Name = "dN125ToolStripMenuItem";
            this.dN125ToolStripMenuItem.Text = "DN125";
            this.dN125ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN150ToolStripMenuItem
            // 
            this.dN150ToolStripMenuItem.Name = "dN150ToolStripMenuItem";
            this.dN150ToolStripMenuItem.Text = "DN150";
            this.dN150ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // dN200ToolStripMenuItem
            // 
            this.dN200ToolStripMenuItem.Name = "dN200ToolStripMenuItem";
            this.dN200ToolStripMenuItem.Text = "DN200";
            this.dN200ToolStripMenuItem.Click += new System.EventHandler(this.MarkToolStripMenuItem_Click);
            // 
            // 使用标注管径ToolStripMenuItem
            // 
            this.使用标注管径ToolStripMenuItem.Name = "使用标注管径ToolStripMenuItem";
            this.使用标注管径ToolStripMenuItem.Text = "使用标注管径";
            this.使用标注管径ToolStripMenuItem.Click += new System.EventHandler(this.使用标注管径ToolStripMenuItem_Click);
            // 
            // 选择规格ToolStripMenuItem
            // 
            this.选择规格ToolStripMenuItem.Name = "选择规格ToolStripMenuItem";
            this.选择规格ToolStripMenuItem.Text = "选择规格";
            // 
            // 定位到CADToolStripMenuItem
            // 
            this.定位到CADToolStripMenuItem.Name = "定位到CADToolStripMenuItem";
            this.定位到CADToolStripMenuItem.Text = "定位到CAD";
            this.定位到CADToolStripMenuItem.Click += new System.EventHandler(this.定位到CADToolStripMenuItem_Click);
            // 
            // 删除ToolStripMenuItem1
            // 
            this.删除ToolStripMenuItem1.Name = "删除ToolStripMenuItem1";
            this.删除ToolStripMenuItem1.Text = "删除";
            this.删除ToolStripMenuItem1.Click += new System.EventHandler(this.删除ToolStripMenuItem1_Click);
            // 
            // 定位到CADToolStripMenuItem1
            // 
            this.定位到CADToolStripMenuItem1.Name = "定位到CADToolStripMenuItem1";
            this.定位到CADToolStripMenuItem1.Text = "定位到CAD";
            this.定位到CADToolStripMenuItem1.Click += new System.EventHandler(this.定位到CADToolStripMenuItem1_Click);
            // 
            // 定位全部水流指示器ToolStripMenuItem
            // 
            this.定位全部水流指示器ToolStripMenuItem.Name = "定位全部水流指示器ToolStripMenuItem";
            this.定位全部水流指示器ToolStripMenuItem.Text = "定位全部水流指示器";
            this.定位全部水流指示器ToolStripMenuItem.Click += new System.EventHandler(this.定位全部水流指示器ToolStripMenuItem_Click);
            // 
            // 清空全部ToolStripMenuItem
            // 
            this.清空全部ToolStripMenuItem.Name = "清空全部ToolStripMenuItem";
            this.清空全部ToolStripMenuItem.Text = "清空全部";
            this.清空全部ToolStripMenuItem.Click += new System.EventHandler(this.清空全部ToolStripMenuItem_Click);
            // 
            // 选择管道材质ToolStripMenuItem
            // 
            this.选择管道材质ToolStripMenuItem.Name = "选择管道材质ToolStripMenuItem";
            this.选择管道材质ToolStripMenuItem.Text = "选择管道材质";
            // 
            // 选择喷头ToolStripMenuItem
            // 
            this.选择喷头ToolStripMenuItem.Name = "选择喷头ToolStripMenuItem";
            this.选择喷头ToolStripMenuItem.Text = "选择喷头";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.listView1);
            this.splitContainer1.Panel1.Controls.Add(this.panel3);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 575);
            this.splitContainer1.SplitterDistance = 240;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.LayerOperation});
            this.listView1.ContextMenuStrip = this.contextMenuStrip5;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
            // 
            // LayerOperation
            // 
            this.LayerOperation.Text = "水流指示器";
            this.LayerOperation.Width = 210;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.ch_Single);
            this.panel3.Controls.Add(this.ch_All);
            this.panel3.Controls.Add(this.checkBox1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(240, 28);
            // 
            // ch_Single
            // 
            this.ch_Single.AutoSize = true;
            this.ch_Single.Checked = true;
            this.ch_Single.Location = new System.Drawing.Point(6, 6);
            this.ch_Single.Name = "ch_Single";
            this.ch_Single.Text = "单个";
            this.ch_Single.CheckedChanged += new System.EventHandler(this.ch_Single_CheckedChanged);
            // 
            // ch_All
            // 
            this.ch_All.AutoSize = true;
            this.ch_All.Location = new System.Drawing.Point(62, 6);
            this.ch_All.Name = "ch_All";
            this.ch_All.Text = "全部";
            this.ch_All.CheckedChanged += new System.EventHandler(this.ch_All_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(118, 6);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Text = "置顶";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dataGridView3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(240, 160);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.splitContainer2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "管道";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.treeView1);
            this.splitContainer2.Panel2.Controls.Add(this.dgv_WLine);
            this.splitContainer2.Size = new System.Drawing.Size(740, 540);
            this.splitContainer2.SplitterDistance = 120;
            // 
            // treeView1
            // 
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Name = "treeView1";
            treeNode1.Name = "管径";
            treeNode1.Text = "管径";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dgv_fitting);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "管件";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dgv_block);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "喷头";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dgv_WLine
            // 
            this.dgv_WLine.AllowUserToAddRows = false;
            this.dgv_WLine.AllowUserToDeleteRows = false;
            this.dgv_WLine.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_WLine.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.材质名称,
            this.识别管径,
            this.标注管径,
            this.长度,
            this.喷头数量,
            this.Line_Windicator,
            this.Line_Layer});
            this.dgv_WLine.ContextMenuStrip = this.contextMenuStrip2;
            this.dgv_WLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_WLine.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_WLine.Name = "dgv_WLine";
            this.dgv_WLine.RowTemplate.Height = 23;
            this.dgv_WLine.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dgv_WLine.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_WLine_KeyDown);
            this.dgv_WLine.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 材质名称
            // 
            this.材质名称.HeaderText = "材质名称";
            this.材质名称.Name = "材质名称";
            this.材质名称.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.材质名称.Width = 160;
            // 
            // 识别管径
            // 
            this.识别管径.HeaderText = "识别管径";
            this.识别管径.Name = "识别管径";
            this.识别管径.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.识别管径.Width = 70;
            // 
            // 标注管径
            // 
            this.标注管径.HeaderText = "标注管径";
            this.标注管径.Name = "标注管径";
            this.标注管径.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.标注管径.Width = 70;
            // 
            // 长度
            // 
            this.长度.HeaderText = "长度";
            this.长度.Name = "长度";
            this.长度.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.长度.Width = 70;
            // 
            // 喷头数量
            // 
            this.喷头数量.HeaderText = "喷头数量";
            this.喷头数量.Name = "喷头数量";
            this.喷头数量.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.喷头数量.Width = 70;
            // 
            // Line_Windicator
            // 
            this.Line_Windicator.HeaderText = "水流指示器";
            this.Line_Windicator.Name = "Line_Windicator";
            this.Line_Windicator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Line_Windicator.Width = 100;
            // 
            // Line_Layer
            // 
            this.Line_Layer.HeaderText = "图纸";
            this.Line_Layer.Name = "Line_Layer";
            this.Line_Layer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Line_Layer.Width = 120;
            // 
            // dgv_fitting
            // 
            this.dgv_fitting.AllowUserToAddRows = false;
            this.dgv_fitting.AllowUserToDeleteRows = false;
            this.dgv_fitting.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_fitting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.名称,
            this.规格,
            this.工程量,
            this.Fit_Windicator,
            this.Fit_Layer});
            this.dgv_fitting.ContextMenuStrip = this.contextMenuStrip4;
            this.dgv_fitting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_fitting.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_fitting.Name = "dgv_fitting";
            this.dgv_fitting.RowTemplate.Height = 23;
            this.dgv_fitting.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_fitting_CellMouseDoubleClick);
            this.dgv_fitting.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 名称
            // 
            this.名称.HeaderText = "名称";
            this.名称.Name = "名称";
            this.名称.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.名称.Width = 200;
            // 
            // 规格
            // 
            this.规格.HeaderText = "规格";
            this.规格.Name = "规格";
            this.规格.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.规格.Width = 150;
            // 
            // 工程量
            // 
            this.工程量.HeaderText = "工程量";
            this.工程量.Name = "工程量";
            this.工程量.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.工程量.Width = 70;
            // 
            // Fit_Windicator
            // 
            this.Fit_Windicator.HeaderText = "水流指示器";
            this.Fit_Windicator.Name = "Fit_Windicator";
            this.Fit_Windicator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Fit_Windicator.Width = 100;
            // 
            // Fit_Layer
            // 
            this.Fit_Layer.HeaderText = "图纸";
            this.Fit_Layer.Name = "Fit_Layer";
            this.Fit_Layer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Fit_Layer.Width = 120;
            // 
            // dgv_block
            // 
            this.dgv_block.AllowUserToAddRows = false;
            this.dgv_block.AllowUserToDeleteRows = false;
            this.dgv_block.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_block.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.喷头名称,
            this.喷头规格,
            this.数量,
            this.垂直立管长度,
            this.垂直立管材质ID,
            this.垂直立管材质,
            this.垂直立管规格ID,
            this.垂直立管规格,
            this.Block_Windicator,
            this.Block_Layer});
            this.dgv_block.ContextMenuStrip = this.contextMenuStrip3;
            this.dgv_block.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_block.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_block.Name = "dgv_block";
            this.dgv_block.RowTemplate.Height = 23;
            this.dgv_block.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_block_CellClick);
            this.dgv_block.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_block_EditingControlShowing);
            this.dgv_block.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_block_KeyDown);
            this.dgv_block.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            // 
            // 喷头名称
            // 
            this.喷头名称.HeaderText = "喷头名称";
            this.喷头名称.Name = "喷头名称";
            this.喷头名称.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.喷头名称.Width = 120;
            // 
            // 喷头规格
            // 
            this.喷头规格.HeaderText = "喷头规格";
            this.喷头规格.Name = "喷头规格";
            this.喷头规格.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.喷头规格.Width = 100;
            // 
            // 数量
            // 
            this.数量.HeaderText = "数量";
            this.数量.Name = "数量";
            this.数量.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.数量.Width = 50;
            // 
            // 垂直立管长度
            // 
            this.垂直立管长度.HeaderText = "垂直立管长度";
            this.垂直立管长度.Name = "垂直立管长度";
            this.垂直立管长度.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.垂直立管长度.Width = 90;
            // 
            // 垂直立管材质ID
            // 
            this.垂直立管材质ID.HeaderText = "垂直立管材质ID";
            this.垂直立管材质ID.Name = "垂直立管材质ID";
            this.垂直立管材质ID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.垂直立管材质ID.Visible = false;
            // 
            // 垂直立管材质
            // 
            this.垂直立管材质.HeaderText = "垂直立管材质";
            this.垂直立管材质.Name = "垂直立管材质";
            this.垂直立管材质.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.垂直立管材质.Width = 150;
            // 
            // 垂直立管规格ID
            // 
            this.垂直立管规格ID.HeaderText = "垂直立管规格ID";
            this.垂直立管规格ID.Name = "垂直立管规格ID";
            this.垂直立管规格ID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.垂直立管规格ID.Visible = false;
            // 
            // 垂直立管规格
            // 
            this.垂直立管规格.HeaderText = "垂直立管规格";
            this.垂直立管规格.Name = "垂直立管规格";
            this.垂直立管规格.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.垂直立管规格.Width = 90;
            // 
            // Block_Windicator
            // 
            this.Block_Windicator.HeaderText = "水流指示器";
            this.Block_Windicator.Name = "Block_Windicator";
            this.Block_Windicator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Block_Windicator.Width = 100;
            // 
            // Block_Layer
            // 
            this.Block_Layer.HeaderText = "图纸";
            this.Block_Layer.Name = "Block_Layer";
            this.Block_Layer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Block_Layer.Width = 120;
            // 
            // dataGridView3
            // 
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.AllowUserToDeleteRows = false;
            this.dataGridView3.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.范围,
            this.搜索结果});
            this.dataGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView3.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.RowHeadersVisible = false;
            this.dataGridView3.RowTemplate.Height = 23;
            this.dataGridView3.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView3_CellMouseDoubleClick);
            // 
            // 范围
            // 
            this.范围.HeaderText = "范围";
            this.范围.Name = "范围";
            this.范围.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.范围.Width = 100;
            // 
            // 搜索结果
            // 
            this.搜索结果.HeaderText = "搜索结果";
            this.搜索结果.Name = "搜索结果";
            this.搜索结果.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.搜索结果.Width = 100;
            // 
            // 水管识别
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "水管识别";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "水管识别";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.水管识别_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.contextMenuStrip3.ResumeLayout(false);
            this.contextMenuStrip4.ResumeLayout(false);
            this.contextMenuStrip5.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_WLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_fitting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_block)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
