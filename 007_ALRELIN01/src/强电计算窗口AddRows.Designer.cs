namespace ALRELIN._0._1
{
    partial class 强电计算窗口AddRows
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tree_EleBox = new System.Windows.Forms.TreeView();
            this.contextMenuStrip_系统图分部 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.新建系统图分部ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除系统图分部ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.折叠所有ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.com_System = new System.Windows.Forms.ComboBox();
            this.btn_deleteLine = new System.Windows.Forms.Button();
            this.bt_tools = new System.Windows.Forms.Button();
            this.btn_AddRow = new System.Windows.Forms.Button();
            this.contextMenuStrip_InsertLine = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.插入行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入1行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入5行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入10行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button9 = new System.Windows.Forms.Button();
            this.ck_TopMost = new System.Windows.Forms.CheckBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.bt_Save = new System.Windows.Forms.Button();
            this.btn_GetEleName = new System.Windows.Forms.Button();
            this.btn_GetLoopName = new System.Windows.Forms.Button();
            this.txt_Multiple = new System.Windows.Forms.TextBox();
            this.contextMenuStrip_Multiple = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.倍数量长度F1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数点个数F2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数工具箱F6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tx_PreData = new System.Windows.Forms.TextBox();
            this.tx_Height = new System.Windows.Forms.TextBox();
            this.dgv_data = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip_DGV = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.电缆头重新计算ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.只计配管ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.只计配线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.开槽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.全开槽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.搜索ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.明配ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.吊顶内敷设ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.埋地敷设ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.钢结构配管ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.替换模板ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.替换计算式ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.替换为上翻ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.替换为下翻ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgv_Result = new System.Windows.Forms.DataGridView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.button4 = new System.Windows.Forms.Button();
            this.btn_PickSame = new System.Windows.Forms.Button();
            this.btn_SetEndEnt = new System.Windows.Forms.Button();
            this.tx_Search = new System.Windows.Forms.TextBox();
            this.btn_SetStartEnt = new System.Windows.Forms.Button();
            this.btn_GetLineEnt = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.contextMenuStrip_配电箱 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.添加配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重命名配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.移入其他系统ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.调整配电箱顺序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.转到大表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_系统图分部.SuspendLayout();
            this.contextMenuStrip_InsertLine.SuspendLayout();
            this.contextMenuStrip_Multiple.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_data)).BeginInit();
            this.contextMenuStrip_DGV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Result)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel8.SuspendLayout();
            this.contextMenuStrip_配电箱.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree_EleBox
            // 
            this.tree_EleBox.ContextMenuStrip = this.contextMenuStrip_系统图分部;
            this.tree_EleBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree_EleBox.ImageIndex = 0;
            this.tree_EleBox.LabelEdit = true;
            this.tree_EleBox.Location = new System.Drawing.Point(0, 26);
            this.tree_EleBox.Margin = new System.Windows.Forms.Padding(0);
            this.tree_EleBox.Name = "tree_EleBox";
            this.tree_EleBox.PathSeparator = "";
            this.tree_EleBox.SelectedImageIndex = 0;
            this.tree_EleBox.ShowPlusMinus = false;
            this.tree_EleBox.ShowRootLines = false;
            this.tree_EleBox.Size = new System.Drawing.Size(159, 296);
            this.tree_EleBox.TabIndex = 0;
            this.tree_EleBox.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tree_EleBox_NodeMouseClick);
            this.tree_EleBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_EleBox_KeyDown);
            // 
            // contextMenuStrip_系统图分部
            // 
            this.contextMenuStrip_系统图分部.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建系统图分部ToolStripMenuItem,
            this.删除系统图分部ToolStripMenuItem,
            this.toolStripMenuItem3,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.折叠所有ToolStripMenuItem});
            this.contextMenuStrip_系统图分部.Name = "contextMenuStrip1";
            this.contextMenuStrip_系统图分部.Size = new System.Drawing.Size(173, 192);
            // 
            // 新建系统图分部ToolStripMenuItem
            // 
            this.新建系统图分部ToolStripMenuItem.Name = "新建系统图分部ToolStripMenuItem";
            this.新建系统图分部ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.新建系统图分部ToolStripMenuItem.Text = "新建系统图分部";
            this.新建系统图分部ToolStripMenuItem.Click += new System.EventHandler(this.新建系统图分部ToolStripMenuItem_Click);
            // 
            // 删除系统图分部ToolStripMenuItem
            // 
            this.删除系统图分部ToolStripMenuItem.Name = "删除系统图分部ToolStripMenuItem";
            this.删除系统图分部ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.删除系统图分部ToolStripMenuItem.Text = "删除系统图分部";
            this.删除系统图分部ToolStripMenuItem.Click += new System.EventHandler(this.删除系统图分部ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItem3.Text = "添加配电箱";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.添加配电箱ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItem10.Text = "调整配电箱顺序";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.调整配电箱顺序ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItem11.Text = "转到大表";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.转到大表ToolStripMenuItem_Click);
            // 
            // 折叠所有ToolStripMenuItem
            // 
            this.折叠所有ToolStripMenuItem.Name = "折叠所有ToolStripMenuItem";
            this.折叠所有ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.折叠所有ToolStripMenuItem.Text = "折叠所有";
            this.折叠所有ToolStripMenuItem.Click += new System.EventHandler(this.折叠所有ToolStripMenuItem_Click);
            // 
            // com_System
            // 
            this.com_System.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_System.FormattingEnabled = true;
            this.com_System.Location = new System.Drawing.Point(42, 3);
            this.com_System.Name = "com_System";
            this.com_System.Size = new System.Drawing.Size(106, 20);
            this.com_System.TabIndex = 6;
            this.com_System.SelectedIndexChanged += new System.EventHandler(this.com_System_SelectedIndexChanged);
            // 
            // btn_deleteLine
            // 
            this.btn_deleteLine.Location = new System.Drawing.Point(295, 32);
            this.btn_deleteLine.Name = "btn_deleteLine";
            this.btn_deleteLine.Size = new System.Drawing.Size(39, 23);
            this.btn_deleteLine.TabIndex = 13;
            this.btn_deleteLine.Text = "删除";
            this.btn_deleteLine.UseVisualStyleBackColor = true;
            this.btn_deleteLine.Click += new System.EventHandler(this.btn_deleteLine_Click);
            // 
            // bt_tools
            // 
            this.bt_tools.Location = new System.Drawing.Point(340, 32);
            this.bt_tools.Name = "bt_tools";
            this.bt_tools.Size = new System.Drawing.Size(51, 23);
            this.bt_tools.TabIndex = 14;
            this.bt_tools.Text = "工具箱";
            this.bt_tools.UseVisualStyleBackColor = true;
            this.bt_tools.Click += new System.EventHandler(this.bt_tools_Click);
            // 
            // btn_AddRow
            // 
            this.btn_AddRow.BackgroundImage = global::ALRELIN._0._1.Properties.Resources.AddRow;
            this.btn_AddRow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_AddRow.ContextMenuStrip = this.contextMenuStrip_InsertLine;
            this.btn_AddRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.btn_AddRow.FlatAppearance.BorderSize = 0;
            this.btn_AddRow.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_AddRow.Location = new System.Drawing.Point(8, 34);
            this.btn_AddRow.Name = "btn_AddRow";
            this.btn_AddRow.Size = new System.Drawing.Size(22, 22);
            this.btn_AddRow.TabIndex = 7;
            this.btn_AddRow.UseVisualStyleBackColor = true;
            this.btn_AddRow.Click += new System.EventHandler(this.btn_AddRow_Click);
            // 
            // contextMenuStrip_InsertLine
            // 
            this.contextMenuStrip_InsertLine.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.插入行ToolStripMenuItem});
            this.contextMenuStrip_InsertLine.Name = "contextMenuStrip3";
            this.contextMenuStrip_InsertLine.Size = new System.Drawing.Size(113, 26);
            // 
            // 插入行ToolStripMenuItem
            // 
            this.插入行ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.插入1行ToolStripMenuItem,
            this.插入5行ToolStripMenuItem,
            this.插入10行ToolStripMenuItem});
            this.插入行ToolStripMenuItem.Name = "插入行ToolStripMenuItem";
            this.插入行ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.插入行ToolStripMenuItem.Text = "插入行";
            // 
            // 插入1行ToolStripMenuItem
            // 
            this.插入1行ToolStripMenuItem.Name = "插入1行ToolStripMenuItem";
            this.插入1行ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.插入1行ToolStripMenuItem.Tag = "Insert:1";
            this.插入1行ToolStripMenuItem.Text = "插入1行";
            // 
            // 插入5行ToolStripMenuItem
            // 
            this.插入5行ToolStripMenuItem.Name = "插入5行ToolStripMenuItem";
            this.插入5行ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.插入5行ToolStripMenuItem.Tag = "Insert:5";
            this.插入5行ToolStripMenuItem.Text = "插入5行";
            // 
            // 插入10行ToolStripMenuItem
            // 
            this.插入10行ToolStripMenuItem.Name = "插入10行ToolStripMenuItem";
            this.插入10行ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.插入10行ToolStripMenuItem.Tag = "Insert:10";
            this.插入10行ToolStripMenuItem.Text = "插入10行";
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(178, 32);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(39, 23);
            this.button9.TabIndex = 10;
            this.button9.Text = "反查";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.button9_Click);
            // 
            // ck_TopMost
            // 
            this.ck_TopMost.AutoSize = true;
            this.ck_TopMost.Location = new System.Drawing.Point(487, 8);
            this.ck_TopMost.Name = "ck_TopMost";
            this.ck_TopMost.Size = new System.Drawing.Size(48, 16);
            this.ck_TopMost.TabIndex = 6;
            this.ck_TopMost.Text = "置顶";
            this.ck_TopMost.UseVisualStyleBackColor = true;
            this.ck_TopMost.CheckedChanged += new System.EventHandler(this.ck_TopMost_CheckedChanged);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownHeight = 420;
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.DropDownWidth = 245;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.IntegralHeight = false;
            this.comboBox1.Location = new System.Drawing.Point(337, 6);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(138, 20);
            this.comboBox1.TabIndex = 5;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // bt_Save
            // 
            this.bt_Save.Location = new System.Drawing.Point(9, 7);
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Size = new System.Drawing.Size(61, 23);
            this.bt_Save.TabIndex = 1;
            this.bt_Save.Text = "数据同步";
            this.bt_Save.UseVisualStyleBackColor = true;
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            // 
            // btn_GetEleName
            // 
            this.btn_GetEleName.Location = new System.Drawing.Point(38, 32);
            this.btn_GetEleName.Name = "btn_GetEleName";
            this.btn_GetEleName.Size = new System.Drawing.Size(73, 23);
            this.btn_GetEleName.TabIndex = 8;
            this.btn_GetEleName.Text = "读取配电箱";
            this.btn_GetEleName.UseVisualStyleBackColor = true;
            this.btn_GetEleName.Click += new System.EventHandler(this.btn_GetEleName_Click);
            // 
            // btn_GetLoopName
            // 
            this.btn_GetLoopName.Location = new System.Drawing.Point(111, 32);
            this.btn_GetLoopName.Name = "btn_GetLoopName";
            this.btn_GetLoopName.Size = new System.Drawing.Size(61, 23);
            this.btn_GetLoopName.TabIndex = 9;
            this.btn_GetLoopName.Text = "读取回路";
            this.btn_GetLoopName.UseVisualStyleBackColor = true;
            this.btn_GetLoopName.Click += new System.EventHandler(this.btn_GetLoopName_Click);
            // 
            // txt_Multiple
            // 
            this.txt_Multiple.ContextMenuStrip = this.contextMenuStrip_Multiple;
            this.txt_Multiple.Location = new System.Drawing.Point(113, 6);
            this.txt_Multiple.Name = "txt_Multiple";
            this.txt_Multiple.Size = new System.Drawing.Size(53, 21);
            this.txt_Multiple.TabIndex = 2;
            this.txt_Multiple.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Multiple_KeyDown);
            // 
            // contextMenuStrip_Multiple
            // 
            this.contextMenuStrip_Multiple.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.倍数量长度F1ToolStripMenuItem,
            this.倍数点个数F2ToolStripMenuItem,
            this.倍数工具箱F6ToolStripMenuItem});
            this.contextMenuStrip_Multiple.Name = "contextMenuStrip_Multiple";
            this.contextMenuStrip_Multiple.Size = new System.Drawing.Size(149, 92);
            // 
            // 倍数量长度F1ToolStripMenuItem
            // 
            this.倍数量长度F1ToolStripMenuItem.Name = "倍数量长度F1ToolStripMenuItem";
            this.倍数量长度F1ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数量长度F1ToolStripMenuItem.Text = "量长度(F1)";
            // 
            // 倍数点个数F2ToolStripMenuItem
            // 
            this.倍数点个数F2ToolStripMenuItem.Name = "倍数点个数F2ToolStripMenuItem";
            this.倍数点个数F2ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数点个数F2ToolStripMenuItem.Text = "点个数(F2)";
            this.倍数点个数F2ToolStripMenuItem.Click += new System.EventHandler(this.倍数点个数F2ToolStripMenuItem_Click);
            // 
            // 倍数工具箱F6ToolStripMenuItem
            // 
            this.倍数工具箱F6ToolStripMenuItem.Name = "倍数工具箱F6ToolStripMenuItem";
            this.倍数工具箱F6ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数工具箱F6ToolStripMenuItem.Text = "工具箱(F6)";
            this.倍数工具箱F6ToolStripMenuItem.Click += new System.EventHandler(this.倍数工具箱F6ToolStripMenuItem_Click);
            // 
            // tx_PreData
            // 
            this.tx_PreData.Location = new System.Drawing.Point(289, 6);
            this.tx_PreData.Name = "tx_PreData";
            this.tx_PreData.Size = new System.Drawing.Size(41, 21);
            this.tx_PreData.TabIndex = 4;
            // 
            // tx_Height
            // 
            this.tx_Height.Location = new System.Drawing.Point(205, 6);
            this.tx_Height.Name = "tx_Height";
            this.tx_Height.Size = new System.Drawing.Size(45, 21);
            this.tx_Height.TabIndex = 3;
            // 
            // dgv_data
            // 
            this.dgv_data.AllowUserToAddRows = false;
            this.dgv_data.AllowUserToDeleteRows = false;
            this.dgv_data.AllowUserToOrderColumns = true;
            this.dgv_data.AllowUserToResizeRows = false;
            this.dgv_data.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgv_data.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_data.ContextMenuStrip = this.contextMenuStrip_DGV;
            this.dgv_data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_data.Location = new System.Drawing.Point(0, 0);
            this.dgv_data.Name = "dgv_data";
            this.dgv_data.RowHeadersWidth = 30;
            this.dgv_data.RowTemplate.Height = 23;
            this.dgv_data.Size = new System.Drawing.Size(584, 524);
            this.dgv_data.TabIndex = 0;
            this.dgv_data.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_data_CellBeginEdit);
            this.dgv_data.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_data_CellClick);
            this.dgv_data.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_data_CellDoubleClick);
            this.dgv_data.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_data_CellEndEdit);
            this.dgv_data.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_data_CellMouseUp);
            this.dgv_data.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_data_DataError);
            this.dgv_data.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_Data_RowPostPaint);
            this.dgv_data.SelectionChanged += new System.EventHandler(this.dgv_data_SelectionChanged);
            this.dgv_data.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_data_KeyDown);
            this.dgv_data.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dgv_data_KeyPress);
            // 
            // contextMenuStrip_DGV
            // 
            this.contextMenuStrip_DGV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.电缆头重新计算ToolStripMenuItem,
            this.删除行ToolStripMenuItem,
            this.只计配管ToolStripMenuItem,
            this.只计配线ToolStripMenuItem,
            this.开槽ToolStripMenuItem,
            this.搜索ToolStripMenuItem1,
            this.toolStripMenuItem4,
            this.替换模板ToolStripMenuItem,
            this.替换计算式ToolStripMenuItem,
            this.替换为上翻ToolStripMenuItem,
            this.替换为下翻ToolStripMenuItem});
            this.contextMenuStrip_DGV.Name = "contextMenuStrip2";
            this.contextMenuStrip_DGV.Size = new System.Drawing.Size(178, 594);
            // 
            // 电缆头重新计算ToolStripMenuItem
            // 
            this.电缆头重新计算ToolStripMenuItem.Name = "电缆头重新计算ToolStripMenuItem";
            this.电缆头重新计算ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.电缆头重新计算ToolStripMenuItem.Tag = "1";
            this.电缆头重新计算ToolStripMenuItem.Text = "电缆头重新计算";
            this.电缆头重新计算ToolStripMenuItem.Click += new System.EventHandler(this.电缆头重新计算ToolStripMenuItem_Click);
            // 
            // 删除行ToolStripMenuItem
            // 
            this.删除行ToolStripMenuItem.Name = "删除行ToolStripMenuItem";
            this.删除行ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.删除行ToolStripMenuItem.Text = "删除行";
            this.删除行ToolStripMenuItem.Click += new System.EventHandler(this.删除行ToolStripMenuItem_Click);
            // 
            // 只计配管ToolStripMenuItem
            // 
            this.只计配管ToolStripMenuItem.Name = "只计配管ToolStripMenuItem";
            this.只计配管ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.只计配管ToolStripMenuItem.Text = "只计配管";
            this.只计配管ToolStripMenuItem.Click += new System.EventHandler(this.只计配管ToolStripMenuItem_Click);
            // 
            // 只计配线ToolStripMenuItem
            // 
            this.只计配线ToolStripMenuItem.Name = "只计配线ToolStripMenuItem";
            this.只计配线ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.只计配线ToolStripMenuItem.Text = "只计配线";
            this.只计配线ToolStripMenuItem.Click += new System.EventHandler(this.只计配线ToolStripMenuItem_Click);
            // 
            // 开槽ToolStripMenuItem
            // 
            this.开槽ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.全开槽ToolStripMenuItem});
            this.开槽ToolStripMenuItem.Name = "开槽ToolStripMenuItem";
            this.开槽ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.开槽ToolStripMenuItem.Text = "开槽";
            // 
            // 全开槽ToolStripMenuItem
            // 
            this.全开槽ToolStripMenuItem.Name = "全开槽ToolStripMenuItem";
            this.全开槽ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.全开槽ToolStripMenuItem.Text = "全开槽";
            this.全开槽ToolStripMenuItem.Click += new System.EventHandler(this.全开槽ToolStripMenuItem_Click);
            // 
            // 搜索ToolStripMenuItem1
            // 
            this.搜索ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.明配ToolStripMenuItem,
            this.吊顶内敷设ToolStripMenuItem,
            this.埋地敷设ToolStripMenuItem,
            this.钢结构配管ToolStripMenuItem});
            this.搜索ToolStripMenuItem1.Name = "搜索ToolStripMenuItem1";
            this.搜索ToolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
            this.搜索ToolStripMenuItem1.Text = "配管形式";
            // 
            // 明配ToolStripMenuItem
            // 
            this.明配ToolStripMenuItem.Name = "明配ToolStripMenuItem";
            this.明配ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.明配ToolStripMenuItem.Tag = "2";
            this.明配ToolStripMenuItem.Text = "明配";
            this.明配ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // 吊顶内敷设ToolStripMenuItem
            // 
            this.吊顶内敷设ToolStripMenuItem.Name = "吊顶内敷设ToolStripMenuItem";
            this.吊顶内敷设ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.吊顶内敷设ToolStripMenuItem.Tag = "2";
            this.吊顶内敷设ToolStripMenuItem.Text = "吊顶内敷设";
            this.吊顶内敷设ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // 埋地敷设ToolStripMenuItem
            // 
            this.埋地敷设ToolStripMenuItem.Name = "埋地敷设ToolStripMenuItem";
            this.埋地敷设ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.埋地敷设ToolStripMenuItem.Tag = "2";
            this.埋地敷设ToolStripMenuItem.Text = "埋地敷设";
            this.埋地敷设ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // 钢结构配管ToolStripMenuItem
            // 
            this.钢结构配管ToolStripMenuItem.Name = "钢结构配管ToolStripMenuItem";
            this.钢结构配管ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.钢结构配管ToolStripMenuItem.Tag = "2";
            this.钢结构配管ToolStripMenuItem.Text = "钢结构配管";
            this.钢结构配管ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(174, 6);
            this.toolStripMenuItem4.Visible = false;
            // 
            // 替换模板ToolStripMenuItem
            // 
            this.替换模板ToolStripMenuItem.Name = "替换模板ToolStripMenuItem";
            this.替换模板ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换模板ToolStripMenuItem.Text = "替换模板";
            this.替换模板ToolStripMenuItem.Click += new System.EventHandler(this.替换模板ToolStripMenuItem_Click);
            // 
            // 替换计算式ToolStripMenuItem
            // 
            this.替换计算式ToolStripMenuItem.Name = "替换计算式ToolStripMenuItem";
            this.替换计算式ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换计算式ToolStripMenuItem.Text = "替换计算式";
            this.替换计算式ToolStripMenuItem.Click += new System.EventHandler(this.替换计算式ToolStripMenuItem_Click);
            // 
            // 替换为上翻ToolStripMenuItem
            // 
            this.替换为上翻ToolStripMenuItem.Name = "替换为上翻ToolStripMenuItem";
            this.替换为上翻ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换为上翻ToolStripMenuItem.Text = "替换为上翻";
            this.替换为上翻ToolStripMenuItem.Click += new System.EventHandler(this.替换为上翻ToolStripMenuItem_Click);
            // 
            // 替换为下翻ToolStripMenuItem
            // 
            this.替换为下翻ToolStripMenuItem.Name = "替换为下翻ToolStripMenuItem";
            this.替换为下翻ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换为下翻ToolStripMenuItem.Text = "替换为下翻";
            this.替换为下翻ToolStripMenuItem.Click += new System.EventHandler(this.替换为下翻ToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.panel7);
            this.splitContainer1.Panel2.Controls.Add(this.panel6);
            this.splitContainer1.Size = new System.Drawing.Size(746, 586);
            this.splitContainer1.SplitterDistance = 159;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 12;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.tree_EleBox);
            this.splitContainer2.Panel1.Controls.Add(this.panel1);
            this.splitContainer2.Panel2.Controls.Add(this.dgv_Result);
            this.splitContainer2.Panel2.Controls.Add(this.panel4);
            this.splitContainer2.Size = new System.Drawing.Size(159, 586);
            this.splitContainer2.SplitterDistance = 322;
            this.splitContainer2.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.com_System);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(159, 26);
            this.panel1.TabIndex = 0;
            // 
            // dgv_Result
            // 
            this.dgv_Result.AllowUserToAddRows = false;
            this.dgv_Result.AllowUserToDeleteRows = false;
            this.dgv_Result.AllowUserToResizeRows = false;
            this.dgv_Result.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgv_Result.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_Result.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Result.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Result.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_Result.Location = new System.Drawing.Point(0, 84);
            this.dgv_Result.Name = "dgv_Result";
            this.dgv_Result.RowTemplate.Height = 23;
            this.dgv_Result.Size = new System.Drawing.Size(159, 176);
            this.dgv_Result.TabIndex = 8;
            this.dgv_Result.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Result_CellDoubleClick);
            this.dgv_Result.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_Result_RowPostPaint);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.button4);
            this.panel4.Controls.Add(this.btn_PickSame);
            this.panel4.Controls.Add(this.btn_SetEndEnt);
            this.panel4.Controls.Add(this.tx_Search);
            this.panel4.Controls.Add(this.btn_SetStartEnt);
            this.panel4.Controls.Add(this.btn_GetLineEnt);
            this.panel4.Controls.Add(this.button1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(159, 84);
            this.panel4.TabIndex = 2;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(105, 26);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(45, 23);
            this.button4.TabIndex = 18;
            this.button4.Text = "设置";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // btn_PickSame
            // 
            this.btn_PickSame.Location = new System.Drawing.Point(105, 26);
            this.btn_PickSame.Name = "btn_PickSame";
            this.btn_PickSame.Size = new System.Drawing.Size(45, 23);
            this.btn_PickSame.TabIndex = 15;
            this.btn_PickSame.Text = "提取";
            this.btn_PickSame.UseVisualStyleBackColor = true;
            this.btn_PickSame.Visible = false;
            this.btn_PickSame.Click += new System.EventHandler(this.btn_PickSame_Click);
            // 
            // btn_SetEndEnt
            // 
            this.btn_SetEndEnt.Location = new System.Drawing.Point(57, 54);
            this.btn_SetEndEnt.Name = "btn_SetEndEnt";
            this.btn_SetEndEnt.Size = new System.Drawing.Size(45, 23);
            this.btn_SetEndEnt.TabIndex = 14;
            this.btn_SetEndEnt.Text = "终点";
            this.btn_SetEndEnt.UseVisualStyleBackColor = true;
            this.btn_SetEndEnt.Click += new System.EventHandler(this.btn_SetEndEnt_Click);
            // 
            // tx_Search
            // 
            this.tx_Search.Location = new System.Drawing.Point(50, 3);
            this.tx_Search.Name = "tx_Search";
            this.tx_Search.Size = new System.Drawing.Size(103, 21);
            this.tx_Search.TabIndex = 9;
            this.tx_Search.MouseHover += new System.EventHandler(this.tx_Search_MouseHover);
            // 
            // btn_SetStartEnt
            // 
            this.btn_SetStartEnt.Location = new System.Drawing.Point(7, 53);
            this.btn_SetStartEnt.Name = "btn_SetStartEnt";
            this.btn_SetStartEnt.Size = new System.Drawing.Size(44, 23);
            this.btn_SetStartEnt.TabIndex = 14;
            this.btn_SetStartEnt.Text = "起点";
            this.btn_SetStartEnt.UseVisualStyleBackColor = true;
            this.btn_SetStartEnt.Click += new System.EventHandler(this.btn_SetStartEnt_Click);
            // 
            // btn_GetLineEnt
            // 
            this.btn_GetLineEnt.Location = new System.Drawing.Point(106, 54);
            this.btn_GetLineEnt.Name = "btn_GetLineEnt";
            this.btn_GetLineEnt.Size = new System.Drawing.Size(45, 23);
            this.btn_GetLineEnt.TabIndex = 12;
            this.btn_GetLineEnt.Text = "选线";
            this.btn_GetLineEnt.UseVisualStyleBackColor = true;
            this.btn_GetLineEnt.Click += new System.EventHandler(this.btn_GetLineEnt_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 26);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(45, 23);
            this.button1.TabIndex = 12;
            this.button1.Text = "数据";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.dgv_data);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 62);
            this.panel7.Margin = new System.Windows.Forms.Padding(2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(584, 524);
            this.panel7.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.button3);
            this.panel6.Controls.Add(this.button5);
            this.panel6.Controls.Add(this.button2);
            this.panel6.Controls.Add(this.btn_deleteLine);
            this.panel6.Controls.Add(this.bt_tools);
            this.panel6.Controls.Add(this.tx_Height);
            this.panel6.Controls.Add(this.btn_AddRow);
            this.panel6.Controls.Add(this.tx_PreData);
            this.panel6.Controls.Add(this.button9);
            this.panel6.Controls.Add(this.txt_Multiple);
            this.panel6.Controls.Add(this.ck_TopMost);
            this.panel6.Controls.Add(this.btn_GetLoopName);
            this.panel6.Controls.Add(this.comboBox1);
            this.panel6.Controls.Add(this.btn_GetEleName);
            this.panel6.Controls.Add(this.bt_Save);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(584, 62);
            this.panel6.TabIndex = 0;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(442, 32);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(41, 23);
            this.button3.TabIndex = 17;
            this.button3.Text = "视口";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(391, 32);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(51, 23);
            this.button5.TabIndex = 15;
            this.button5.Text = "跨层点";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(483, 32);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(41, 23);
            this.button2.TabIndex = 16;
            this.button2.Text = "标记";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.btn_mark);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.statusStrip1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 586);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(746, 20);
            this.panel2.TabIndex = 13;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, -2);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.statusStrip1.Size = new System.Drawing.Size(746, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.splitContainer1);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Margin = new System.Windows.Forms.Padding(2);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(746, 586);
            this.panel8.TabIndex = 14;
            // 
            // contextMenuStrip_配电箱
            // 
            this.contextMenuStrip_配电箱.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加配电箱ToolStripMenuItem,
            this.重命名配电箱ToolStripMenuItem,
            this.删除配电箱ToolStripMenuItem,
            this.复制配电箱ToolStripMenuItem,
            this.移入其他系统ToolStripMenuItem,
            this.调整配电箱顺序ToolStripMenuItem,
            this.转到大表ToolStripMenuItem,
            this.toolStripMenuItem17});
            this.contextMenuStrip_配电箱.Name = "contextMenuStrip1";
            this.contextMenuStrip_配电箱.Size = new System.Drawing.Size(161, 258);
            // 
            // 添加配电箱ToolStripMenuItem
            // 
            this.添加配电箱ToolStripMenuItem.Name = "添加配电箱ToolStripMenuItem";
            this.添加配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.添加配电箱ToolStripMenuItem.Text = "添加配电箱";
            this.添加配电箱ToolStripMenuItem.Click += new System.EventHandler(this.添加配电箱ToolStripMenuItem_Click);
            // 
            // 重命名配电箱ToolStripMenuItem
            // 
            this.重命名配电箱ToolStripMenuItem.Name = "重命名配电箱ToolStripMenuItem";
            this.重命名配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.重命名配电箱ToolStripMenuItem.Text = "重命名配电箱";
            this.重命名配电箱ToolStripMenuItem.Click += new System.EventHandler(this.重命名配电箱ToolStripMenuItem_Click);
            // 
            // 删除配电箱ToolStripMenuItem
            // 
            this.删除配电箱ToolStripMenuItem.Name = "删除配电箱ToolStripMenuItem";
            this.删除配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.删除配电箱ToolStripMenuItem.Text = "删除配电箱";
            this.删除配电箱ToolStripMenuItem.Click += new System.EventHandler(this.删除配电箱ToolStripMenuItem_Click);
            // 
            // 复制配电箱ToolStripMenuItem
            // 
            this.复制配电箱ToolStripMenuItem.Name = "复制配电箱ToolStripMenuItem";
            this.复制配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.复制配电箱ToolStripMenuItem.Text = "复制配电箱";
            this.复制配电箱ToolStripMenuItem.Click += new System.EventHandler(this.复制配电箱ToolStripMenuItem_Click);
            // 
            // 移入其他系统ToolStripMenuItem
            // 
            this.移入其他系统ToolStripMenuItem.Name = "移入其他系统ToolStripMenuItem";
            this.移入其他系统ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.移入其他系统ToolStripMenuItem.Text = "移入其他系统";
            // 
            // 调整配电箱顺序ToolStripMenuItem
            // 
            this.调整配电箱顺序ToolStripMenuItem.Name = "调整配电箱顺序ToolStripMenuItem";
            this.调整配电箱顺序ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.调整配电箱顺序ToolStripMenuItem.Text = "调整配电箱顺序";
            this.调整配电箱顺序ToolStripMenuItem.Click += new System.EventHandler(this.调整配电箱顺序ToolStripMenuItem_Click);
            // 
            // 转到大表ToolStripMenuItem
            // 
            this.转到大表ToolStripMenuItem.Name = "转到大表ToolStripMenuItem";
            this.转到大表ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.转到大表ToolStripMenuItem.Text = "转到大表";
            this.转到大表ToolStripMenuItem.Click += new System.EventHandler(this.转到大表ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem17.Text = "折叠所有";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.折叠所有ToolStripMenuItem_Click);
            // 
            // 强电计算窗口AddRows
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(746, 606);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel2);
            this.Name = "强电计算窗口AddRows";
            this.Text = "     ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EleForm_FormClosing);
            this.Load += new System.EventHandler(this.强电计算窗口AddRows_Load);
            this.contextMenuStrip_系统图分部.ResumeLayout(false);
            this.contextMenuStrip_InsertLine.ResumeLayout(false);
            this.contextMenuStrip_Multiple.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_data)).EndInit();
            this.contextMenuStrip_DGV.ResumeLayout(false);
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
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Result)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.contextMenuStrip_配电箱.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
