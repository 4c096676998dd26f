namespace ALRELIN._0._1
{
    partial class 通风排烟计算窗口
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(通风排烟计算窗口));
            this.com_Enam_Ele = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.量长度ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.点个数ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.读取文字ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清空ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.com_St_Ele = new System.Windows.Forms.ComboBox();
            this.btn_Frh = new System.Windows.Forms.Button();
            this.txt_Multiple = new System.Windows.Forms.TextBox();
            this.contextMenuStrip_Multiple = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.倍数量长度F1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数点个数F2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数清空反查数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数工具箱F6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_Cop_Del = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pl_Calc = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.dgv_Calc = new System.Windows.Forms.DataGridView();
            this.规格 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.步骤 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.计算式 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pl_Tex_Selt = new System.Windows.Forms.Panel();
            this.treeview_texture = new System.Windows.Forms.TreeView();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.展开所有节点ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.收起所有节点ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imagelist_texture = new System.Windows.Forms.ImageList(this.components);
            this.pnl_Ele = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.bt_CommonTexture = new System.Windows.Forms.Button();
            this.bt_ReadEquipment = new System.Windows.Forms.Button();
            this.btn_GetSpecific = new System.Windows.Forms.Button();
            this.btn_Location = new System.Windows.Forms.Button();
            this.bt_tools = new System.Windows.Forms.Button();
            this.btn_Loc = new System.Windows.Forms.Button();
            this.ck_fixed = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip_Multiple.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pl_Calc.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Calc)).BeginInit();
            this.pl_Tex_Selt.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.pnl_Ele.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // com_Enam_Ele
            // 
            this.com_Enam_Ele.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.com_Enam_Ele.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.com_Enam_Ele.ContextMenuStrip = this.contextMenuStrip1;
            this.com_Enam_Ele.FormattingEnabled = true;
            this.com_Enam_Ele.Location = new System.Drawing.Point(38, 34);
            this.com_Enam_Ele.Name = "com_Enam_Ele";
            this.com_Enam_Ele.Size = new System.Drawing.Size(97, 20);
            this.com_Enam_Ele.TabIndex = 2;
            this.com_Enam_Ele.SelectedIndexChanged += new System.EventHandler(this.com_Enam_Ele_SelectedIndexChanged);
            this.com_Enam_Ele.KeyDown += new System.Windows.Forms.KeyEventHandler(this.com_Enam_Ele_KeyDown);
            this.com_Enam_Ele.MouseClick += new System.Windows.Forms.MouseEventHandler(this.com_Enam_Ele_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.量长度ToolStripMenuItem,
            this.点个数ToolStripMenuItem,
            this.读取文字ToolStripMenuItem,
            this.清空ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 92);
            // 
            // 量长度ToolStripMenuItem
            // 
            this.量长度ToolStripMenuItem.Name = "量长度ToolStripMenuItem";
            this.量长度ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.量长度ToolStripMenuItem.Text = "量长度";
            // 
            // 点个数ToolStripMenuItem
            // 
            this.点个数ToolStripMenuItem.Name = "点个数ToolStripMenuItem";
            this.点个数ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.点个数ToolStripMenuItem.Text = "点个数";
            // 
            // 读取文字ToolStripMenuItem
            // 
            this.读取文字ToolStripMenuItem.Name = "读取文字ToolStripMenuItem";
            this.读取文字ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.读取文字ToolStripMenuItem.Text = "读取文字";
            // 
            // 清空ToolStripMenuItem
            // 
            this.清空ToolStripMenuItem.Name = "清空ToolStripMenuItem";
            this.清空ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.清空ToolStripMenuItem.Text = "清空";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 38);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "名称";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(174, 37);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "倍数";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "系统";
            // 
            // com_St_Ele
            // 
            this.com_St_Ele.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_St_Ele.FormattingEnabled = true;
            this.com_St_Ele.Location = new System.Drawing.Point(37, 6);
            this.com_St_Ele.Name = "com_St_Ele";
            this.com_St_Ele.Size = new System.Drawing.Size(121, 20);
            this.com_St_Ele.TabIndex = 1;
            this.com_St_Ele.SelectedIndexChanged += new System.EventHandler(this.com_St_Ele_SelectedIndexChanged);
            // 
            // btn_Frh
            // 
            this.btn_Frh.Location = new System.Drawing.Point(209, 5);
            this.btn_Frh.Name = "btn_Frh";
            this.btn_Frh.Size = new System.Drawing.Size(67, 23);
            this.btn_Frh.TabIndex = 5;
            this.btn_Frh.Text = "数据同步";
            this.btn_Frh.UseVisualStyleBackColor = true;
            this.btn_Frh.Click += new System.EventHandler(this.btn_Frh_Click);
            // 
            // txt_Multiple
            // 
            this.txt_Multiple.ContextMenuStrip = this.contextMenuStrip_Multiple;
            this.txt_Multiple.Location = new System.Drawing.Point(209, 32);
            this.txt_Multiple.Name = "txt_Multiple";
            this.txt_Multiple.Size = new System.Drawing.Size(67, 21);
            this.txt_Multiple.TabIndex = 4;
            this.txt_Multiple.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseClick);
            this.txt_Multiple.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Multiple_KeyDown);
            this.txt_Multiple.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseDoubleClick);
            // 
            // contextMenuStrip_Multiple
            // 
            this.contextMenuStrip_Multiple.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.倍数量长度F1ToolStripMenuItem,
            this.倍数点个数F2ToolStripMenuItem,
            this.倍数清空反查数据ToolStripMenuItem,
            this.倍数工具箱F6ToolStripMenuItem});
            this.contextMenuStrip_Multiple.Name = "contextMenuStrip_Multiple";
            this.contextMenuStrip_Multiple.Size = new System.Drawing.Size(149, 92);
            // 
            // 倍数量长度F1ToolStripMenuItem
            // 
            this.倍数量长度F1ToolStripMenuItem.Name = "倍数量长度F1ToolStripMenuItem";
            this.倍数量长度F1ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数量长度F1ToolStripMenuItem.Text = "量长度(F1)";
            this.倍数量长度F1ToolStripMenuItem.Click += new System.EventHandler(this.倍数量长度F1ToolStripMenuItem_Click);
            // 
            // 倍数点个数F2ToolStripMenuItem
            // 
            this.倍数点个数F2ToolStripMenuItem.Name = "倍数点个数F2ToolStripMenuItem";
            this.倍数点个数F2ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数点个数F2ToolStripMenuItem.Text = "点个数(F2)";
            this.倍数点个数F2ToolStripMenuItem.Click += new System.EventHandler(this.倍数点个数F2ToolStripMenuItem_Click);
            // 
            // 倍数清空反查数据ToolStripMenuItem
            // 
            this.倍数清空反查数据ToolStripMenuItem.Name = "倍数清空反查数据ToolStripMenuItem";
            this.倍数清空反查数据ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数清空反查数据ToolStripMenuItem.Text = "清空反查数据";
            this.倍数清空反查数据ToolStripMenuItem.Click += new System.EventHandler(this.倍数清空反查数据ToolStripMenuItem_Click);
            // 
            // 倍数工具箱F6ToolStripMenuItem
            // 
            this.倍数工具箱F6ToolStripMenuItem.Name = "倍数工具箱F6ToolStripMenuItem";
            this.倍数工具箱F6ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数工具箱F6ToolStripMenuItem.Text = "工具箱(F6)";
            this.倍数工具箱F6ToolStripMenuItem.Click += new System.EventHandler(this.倍数工具箱F6ToolStripMenuItem_Click);
            // 
            // btn_Cop_Del
            // 
            this.btn_Cop_Del.Location = new System.Drawing.Point(276, 5);
            this.btn_Cop_Del.Name = "btn_Cop_Del";
            this.btn_Cop_Del.Size = new System.Drawing.Size(67, 23);
            this.btn_Cop_Del.TabIndex = 6;
            this.btn_Cop_Del.Text = "复制/删除";
            this.btn_Cop_Del.UseVisualStyleBackColor = true;
            this.btn_Cop_Del.Click += new System.EventHandler(this.btn_Cop_Del_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pl_Calc);
            this.panel1.Controls.Add(this.pl_Tex_Selt);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 65);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(477, 487);
            this.panel1.TabIndex = 6;
            // 
            // pl_Calc
            // 
            this.pl_Calc.Controls.Add(this.panel4);
            this.pl_Calc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_Calc.Location = new System.Drawing.Point(161, 0);
            this.pl_Calc.Name = "pl_Calc";
            this.pl_Calc.Padding = new System.Windows.Forms.Padding(3);
            this.pl_Calc.Size = new System.Drawing.Size(316, 487);
            this.pl_Calc.TabIndex = 3;
            this.pl_Calc.Text = "计算面板";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.dgv_Calc);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(310, 481);
            this.panel4.TabIndex = 0;
            // 
            // dgv_Calc
            // 
            this.dgv_Calc.AllowUserToAddRows = false;
            this.dgv_Calc.AllowUserToDeleteRows = false;
            this.dgv_Calc.AllowUserToOrderColumns = true;
            this.dgv_Calc.AllowUserToResizeRows = false;
            this.dgv_Calc.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Calc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_Calc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.规格,
            this.步骤,
            this.计算式});
            this.dgv_Calc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Calc.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dgv_Calc.Location = new System.Drawing.Point(0, 0);
            this.dgv_Calc.Name = "dgv_Calc";
            this.dgv_Calc.RowHeadersVisible = false;
            this.dgv_Calc.RowTemplate.Height = 23;
            this.dgv_Calc.Size = new System.Drawing.Size(310, 481);
            this.dgv_Calc.TabIndex = 0;
            this.dgv_Calc.DataSourceChanged += new System.EventHandler(this.dgv_Calc_DataSourceChanged);
            this.dgv_Calc.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_Calc_CellBeginEdit);
            this.dgv_Calc.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Calc_CellClick);
            this.dgv_Calc.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Calc_CellEndEdit);
            this.dgv_Calc.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_Calc_CellMouseClick);
            this.dgv_Calc.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_Calc_CellMouseDoubleClick);
            this.dgv_Calc.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_EditingControlShowing);
            this.dgv_Calc.SelectionChanged += new System.EventHandler(this.dgv_Calc_SelectionChanged);
            this.dgv_Calc.DoubleClick += new System.EventHandler(this.dgv_Calc_DoubleClick);
            this.dgv_Calc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_Calc_KeyDown);
            // 
            // 规格
            // 
            this.规格.HeaderText = "规格";
            this.规格.Name = "规格";
            this.规格.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.规格.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // 步骤
            // 
            this.步骤.HeaderText = "步骤";
            this.步骤.Name = "步骤";
            this.步骤.Width = 50;
            // 
            // 计算式
            // 
            this.计算式.HeaderText = "计算式";
            this.计算式.Name = "计算式";
            this.计算式.Width = 210;
            // 
            // pl_Tex_Selt
            // 
            this.pl_Tex_Selt.Controls.Add(this.treeview_texture);
            this.pl_Tex_Selt.Dock = System.Windows.Forms.DockStyle.Left;
            this.pl_Tex_Selt.Location = new System.Drawing.Point(0, 0);
            this.pl_Tex_Selt.Name = "pl_Tex_Selt";
            this.pl_Tex_Selt.Padding = new System.Windows.Forms.Padding(3);
            this.pl_Tex_Selt.Size = new System.Drawing.Size(161, 487);
            this.pl_Tex_Selt.TabIndex = 4;
            this.pl_Tex_Selt.Text = "材质选项";
            // 
            // treeview_texture
            // 
            this.treeview_texture.ContextMenuStrip = this.contextMenuStrip2;
            this.treeview_texture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeview_texture.ImageKey = "thisnode.png";
            this.treeview_texture.ImageList = this.imagelist_texture;
            this.treeview_texture.LabelEdit = true;
            this.treeview_texture.Location = new System.Drawing.Point(3, 3);
            this.treeview_texture.Margin = new System.Windows.Forms.Padding(2);
            this.treeview_texture.Name = "treeview_texture";
            this.treeview_texture.SelectedImageIndex = 0;
            this.treeview_texture.ShowNodeToolTips = true;
            this.treeview_texture.ShowPlusMinus = false;
            this.treeview_texture.ShowRootLines = false;
            this.treeview_texture.Size = new System.Drawing.Size(155, 481);
            this.treeview_texture.TabIndex = 0;
            this.treeview_texture.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeview_texture_AfterLabelEdit);
            this.treeview_texture.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_texture_NodeMouseClick);
            this.treeview_texture.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeview_texture_KeyDown);
            this.treeview_texture.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeview_texture_KeyPress);
            this.treeview_texture.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeview_texture_KeyUp);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.展开所有节点ToolStripMenuItem,
            this.收起所有节点ToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(149, 48);
            // 
            // 展开所有节点ToolStripMenuItem
            // 
            this.展开所有节点ToolStripMenuItem.Name = "展开所有节点ToolStripMenuItem";
            this.展开所有节点ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.展开所有节点ToolStripMenuItem.Text = "展开所有节点";
            this.展开所有节点ToolStripMenuItem.Click += new System.EventHandler(this.展开所有节点ToolStripMenuItem_Click);
            // 
            // 收起所有节点ToolStripMenuItem
            // 
            this.收起所有节点ToolStripMenuItem.Name = "收起所有节点ToolStripMenuItem";
            this.收起所有节点ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.收起所有节点ToolStripMenuItem.Text = "收起所有节点";
            this.收起所有节点ToolStripMenuItem.Click += new System.EventHandler(this.收起所有节点ToolStripMenuItem_Click);
            // 
            // imagelist_texture
            // 
            this.imagelist_texture.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagelist_texture.ImageStream")));
            this.imagelist_texture.TransparentColor = System.Drawing.Color.Transparent;
            this.imagelist_texture.Images.SetKeyName(0, "thisnode.png");
            this.imagelist_texture.Images.SetKeyName(1, "dir1.png");
            this.imagelist_texture.Images.SetKeyName(2, "dir2.png");
            this.imagelist_texture.Images.SetKeyName(3, "file1.png");
            this.imagelist_texture.Images.SetKeyName(4, "file2.png");
            // 
            // pnl_Ele
            // 
            this.pnl_Ele.Controls.Add(this.panel1);
            this.pnl_Ele.Controls.Add(this.progressBar1);
            this.pnl_Ele.Controls.Add(this.statusStrip1);
            this.pnl_Ele.Controls.Add(this.panel2);
            this.pnl_Ele.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Ele.Location = new System.Drawing.Point(0, 0);
            this.pnl_Ele.Name = "pnl_Ele";
            this.pnl_Ele.Size = new System.Drawing.Size(477, 597);
            this.pnl_Ele.TabIndex = 5;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 552);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(477, 23);
            this.progressBar1.TabIndex = 17;
            this.progressBar1.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 575);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(477, 22);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(462, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.bt_CommonTexture);
            this.panel2.Controls.Add(this.bt_ReadEquipment);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.com_Enam_Ele);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.btn_GetSpecific);
            this.panel2.Controls.Add(this.com_St_Ele);
            this.panel2.Controls.Add(this.btn_Location);
            this.panel2.Controls.Add(this.btn_Frh);
            this.panel2.Controls.Add(this.txt_Multiple);
            this.panel2.Controls.Add(this.bt_tools);
            this.panel2.Controls.Add(this.btn_Loc);
            this.panel2.Controls.Add(this.btn_Cop_Del);
            this.panel2.Controls.Add(this.ck_fixed);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(477, 65);
            this.panel2.TabIndex = 19;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(410, 31);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(67, 23);
            this.button2.TabIndex = 17;
            this.button2.Text = "识别风管";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // bt_CommonTexture
            // 
            this.bt_CommonTexture.Location = new System.Drawing.Point(410, 6);
            this.bt_CommonTexture.Name = "bt_CommonTexture";
            this.bt_CommonTexture.Size = new System.Drawing.Size(67, 23);
            this.bt_CommonTexture.TabIndex = 8;
            this.bt_CommonTexture.Text = "常用材质";
            this.bt_CommonTexture.UseVisualStyleBackColor = true;
            this.bt_CommonTexture.Click += new System.EventHandler(this.bt_CommonTexture_Click);
            // 
            // bt_ReadEquipment
            // 
            this.bt_ReadEquipment.Location = new System.Drawing.Point(343, 31);
            this.bt_ReadEquipment.Name = "bt_ReadEquipment";
            this.bt_ReadEquipment.Size = new System.Drawing.Size(67, 23);
            this.bt_ReadEquipment.TabIndex = 10;
            this.bt_ReadEquipment.Text = "读设备";
            this.bt_ReadEquipment.UseVisualStyleBackColor = true;
            this.bt_ReadEquipment.Click += new System.EventHandler(this.bt_ReadEquipment_Click);
            // 
            // btn_GetSpecific
            // 
            this.btn_GetSpecific.Location = new System.Drawing.Point(640, 6);
            this.btn_GetSpecific.Name = "btn_GetSpecific";
            this.btn_GetSpecific.Size = new System.Drawing.Size(75, 23);
            this.btn_GetSpecific.TabIndex = 15;
            this.btn_GetSpecific.Text = "读规格";
            this.btn_GetSpecific.UseVisualStyleBackColor = true;
            this.btn_GetSpecific.Visible = false;
            this.btn_GetSpecific.Click += new System.EventHandler(this.btn_GetSpecific_Click);
            // 
            // btn_Location
            // 
            this.btn_Location.Location = new System.Drawing.Point(276, 31);
            this.btn_Location.Name = "btn_Location";
            this.btn_Location.Size = new System.Drawing.Size(67, 23);
            this.btn_Location.TabIndex = 9;
            this.btn_Location.Text = "反查";
            this.btn_Location.UseVisualStyleBackColor = true;
            this.btn_Location.Click += new System.EventHandler(this.btn_Location_Click);
            // 
            // bt_tools
            // 
            this.bt_tools.Location = new System.Drawing.Point(343, 6);
            this.bt_tools.Name = "bt_tools";
            this.bt_tools.Size = new System.Drawing.Size(67, 23);
            this.bt_tools.TabIndex = 7;
            this.bt_tools.Text = "工具箱";
            this.bt_tools.UseVisualStyleBackColor = true;
            this.bt_tools.Click += new System.EventHandler(this.bt_tools_Click);
            // 
            // btn_Loc
            // 
            this.btn_Loc.BackgroundImage = global::ALRELIN._0._1.Properties.Resources.查找;
            this.btn_Loc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Loc.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_Loc.Location = new System.Drawing.Point(141, 34);
            this.btn_Loc.Name = "btn_Loc";
            this.btn_Loc.Size = new System.Drawing.Size(20, 20);
            this.btn_Loc.TabIndex = 5;
            this.btn_Loc.UseVisualStyleBackColor = true;
            this.btn_Loc.Click += new System.EventHandler(this.btn_Loc_Click);
            // 
            // ck_fixed
            // 
            this.ck_fixed.AutoSize = true;
            this.ck_fixed.Location = new System.Drawing.Point(163, 8);
            this.ck_fixed.Name = "ck_fixed";
            this.ck_fixed.Size = new System.Drawing.Size(48, 16);
            this.ck_fixed.TabIndex = 3;
            this.ck_fixed.Text = "固定";
            this.ck_fixed.UseVisualStyleBackColor = true;
            this.ck_fixed.CheckedChanged += new System.EventHandler(this.ck_fixed_CheckedChanged);
            // 
            // 通风排烟计算窗口
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 597);
            this.Controls.Add(this.pnl_Ele);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "通风排烟计算窗口";
            this.Text = "通风排烟计算窗口";
            this.Activated += new System.EventHandler(this.通风排烟计算窗口_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.通风排烟计算窗口_FormClosing);
            this.Load += new System.EventHandler(this.通风排烟计算窗口_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip_Multiple.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pl_Calc.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Calc)).EndInit();
            this.pl_Tex_Selt.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.pnl_Ele.ResumeLayout(false);
            this.pnl_Ele.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
