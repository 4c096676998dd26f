/*
 * Designer part of the big table: the system tree (root 分部系统) on the left, the tab control on the
 * right with the formula and detail grids, the summary and reconciliation grids (each with its move
 * buttons), the uncounted part and the bid-section grids, and the right-click menus with the
 * handlers their items run. The control fields are declared in DefineForm.cs.
 */
namespace ALRELIN._0._1
{
    public partial class DefineForm
    {
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("分部系统");
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.计算式 = new System.Windows.Forms.TabPage();
            this.分系统明细表 = new System.Windows.Forms.TabPage();
            this.数据汇总表 = new System.Windows.Forms.TabPage();
            this.对账分析表 = new System.Windows.Forms.TabPage();
            this.未计部分汇总 = new System.Windows.Forms.TabPage();
            this.分标段汇总 = new System.Windows.Forms.TabPage();
            this.tabControl_分标段 = new System.Windows.Forms.TabControl();
            this.分标段1 = new System.Windows.Forms.TabPage();
            this.分标段2 = new System.Windows.Forms.TabPage();
            this.分标段3 = new System.Windows.Forms.TabPage();
            this.分标段汇总表 = new System.Windows.Forms.TabPage();
            this.dgv_计算式表 = new System.Windows.Forms.DataGridView();
            this.dgv_分系统明细表 = new System.Windows.Forms.DataGridView();
            this.dgv_汇总表 = new System.Windows.Forms.DataGridView();
            this.dgv_对账分析表 = new System.Windows.Forms.DataGridView();
            this.dgv_未计部分汇总表 = new System.Windows.Forms.DataGridView();
            this.dgv_分标段1 = new System.Windows.Forms.DataGridView();
            this.dgv_分标段2 = new System.Windows.Forms.DataGridView();
            this.dgv_分标段3 = new System.Windows.Forms.DataGridView();
            this.dgv_分标段汇总表 = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.bt_ToUp = new System.Windows.Forms.Button();
            this.bt_ToDown = new System.Windows.Forms.Button();
            this.bt_ToUp1 = new System.Windows.Forms.Button();
            this.bt_ToDown1 = new System.Windows.Forms.Button();
            this.bt_ClearSummaryData = new System.Windows.Forms.Button();
            this.timer_自动备份 = new System.Windows.Forms.Timer(this.components);
            this.ContextMenu_系统树根节点 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.添加系统ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.调整系统顺序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_系统树子节点 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.打开小表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.修改该系统的数据到ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除系统ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_计算式 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.汇总计算ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.计算土方ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.定位到ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.计算式定位到分系统表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.计算式定位到汇总表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.定位到对账分析表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.计算式定位到CADToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.转到小表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.只计配管强电弱电ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.只计配线强电弱电ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消只计配管配线强电弱电ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.此项不计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消此项不计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.排序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.升序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.降序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.颜色与字体ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.颜色ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.前景ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.背景ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.字体ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_分系统表 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.分系统定位到计算式表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.分系统定位到汇总表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.分系统定位到对账分析表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.分系统表定位到CADToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.转到小表ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_汇总表 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.查询数据源ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入一行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入十行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.合并汇总ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消合并汇总ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.合并大系统汇总ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.调整大系统顺序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.还原调整ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.选择编码ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除选中编码ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清空所有手选编码ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.定位到ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.汇总定位到计算式表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.汇总定位到分系统表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.汇总定位到对账分析表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.汇总表定位到CADToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.转到小表ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.分标段1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.分标段2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.分标段3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消分标段ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_对账分析表 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.查询数据源ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.确认工程量一键调整到计算式ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.合并汇总ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.取消合并汇总ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.合并大系统汇总ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.调整大系统顺序1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.对账分析定位到计算式表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.对账分析定位到分系统表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.对账分析定位到汇总表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.对账分析表定位到CADToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.转到小表ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_未计部分汇总 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.查询数据源ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_分标段1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.标记为分标段2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.标记为分标段3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消分标段ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_分标段2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.取消分标段ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_分标段3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.取消分标段ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu_分标段汇总表 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.标记为分标段3ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_计算式表)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分系统明细表)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_汇总表)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_对账分析表)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_未计部分汇总表)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段汇总表)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 600);
            this.splitContainer1.SplitterDistance = 200;
            // 
            // treeView1
            // 
            treeNode1.Name = "分部系统";
            treeNode1.Text = "分部系统";
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Name = "treeView1";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode1 });
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.bt_ClearSummaryData);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(796, 30);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.计算式);
            this.tabControl1.Controls.Add(this.分系统明细表);
            this.tabControl1.Controls.Add(this.数据汇总表);
            this.tabControl1.Controls.Add(this.对账分析表);
            this.tabControl1.Controls.Add(this.未计部分汇总);
            this.tabControl1.Controls.Add(this.分标段汇总);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // 计算式
            // 
            this.计算式.Controls.Add(this.dgv_计算式表);
            this.计算式.Name = "计算式";
            this.计算式.Text = "计算式";
            this.计算式.UseVisualStyleBackColor = true;
            // 
            // 分系统明细表
            // 
            this.分系统明细表.Controls.Add(this.dgv_分系统明细表);
            this.分系统明细表.Name = "分系统明细表";
            this.分系统明细表.Text = "分系统明细表";
            this.分系统明细表.UseVisualStyleBackColor = true;
            // 
            // 数据汇总表
            // 
            this.数据汇总表.Controls.Add(this.dgv_汇总表);
            this.数据汇总表.Controls.Add(this.panel1);
            this.数据汇总表.Name = "数据汇总表";
            this.数据汇总表.Text = "数据汇总表";
            this.数据汇总表.UseVisualStyleBackColor = true;
            // 
            // 对账分析表
            // 
            this.对账分析表.Controls.Add(this.dgv_对账分析表);
            this.对账分析表.Controls.Add(this.panel2);
            this.对账分析表.Name = "对账分析表";
            this.对账分析表.Text = "对账分析表";
            this.对账分析表.UseVisualStyleBackColor = true;
            // 
            // 未计部分汇总
            // 
            this.未计部分汇总.Controls.Add(this.dgv_未计部分汇总表);
            this.未计部分汇总.Name = "未计部分汇总";
            this.未计部分汇总.Text = "未计部分汇总";
            this.未计部分汇总.UseVisualStyleBackColor = true;
            // 
            // 分标段汇总
            // 
            this.分标段汇总.Controls.Add(this.tabControl_分标段);
            this.分标段汇总.Name = "分标段汇总";
            this.分标段汇总.Text = "分标段";
            this.分标段汇总.UseVisualStyleBackColor = true;
            // 
            // 分标段1
            // 
            this.分标段1.Controls.Add(this.dgv_分标段1);
            this.分标段1.Name = "分标段1";
            this.分标段1.Text = "分标段1";
            this.分标段1.UseVisualStyleBackColor = true;
            // 
            // 分标段2
            // 
            this.分标段2.Controls.Add(this.dgv_分标段2);
            this.分标段2.Name = "分标段2";
            this.分标段2.Text = "分标段2";
            this.分标段2.UseVisualStyleBackColor = true;
            // 
            // 分标段3
            // 
            this.分标段3.Controls.Add(this.dgv_分标段3);
            this.分标段3.Name = "分标段3";
            this.分标段3.Text = "分标段3";
            this.分标段3.UseVisualStyleBackColor = true;
            // 
            // 分标段汇总表
            // 
            this.分标段汇总表.Controls.Add(this.dgv_分标段汇总表);
            this.分标段汇总表.Name = "分标段汇总表";
            this.分标段汇总表.Text = "分标段汇总表";
            this.分标段汇总表.UseVisualStyleBackColor = true;
            // 
            // tabControl_分标段
            // 
            this.tabControl_分标段.Controls.Add(this.分标段1);
            this.tabControl_分标段.Controls.Add(this.分标段2);
            this.tabControl_分标段.Controls.Add(this.分标段3);
            this.tabControl_分标段.Controls.Add(this.分标段汇总表);
            this.tabControl_分标段.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_分标段.Name = "tabControl_分标段";
            this.tabControl_分标段.SelectedIndex = 0;
            // 
            // dgv_计算式表
            // 
            this.dgv_计算式表.AllowUserToAddRows = false;
            this.dgv_计算式表.AllowUserToDeleteRows = false;
            this.dgv_计算式表.ContextMenuStrip = this.ContextMenu_计算式;
            this.dgv_计算式表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_计算式表.Name = "dgv_计算式表";
            this.dgv_计算式表.RowHeadersWidth = 50;
            this.dgv_计算式表.RowTemplate.Height = 28;
            this.dgv_计算式表.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_计算式表.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_CellBeginEdit);
            this.dgv_计算式表.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_计算式表_KeyDown);
            this.dgv_计算式表.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgv_Calc_MouseUp);
            // 
            // dgv_分系统明细表
            // 
            this.dgv_分系统明细表.AllowUserToAddRows = false;
            this.dgv_分系统明细表.AllowUserToDeleteRows = false;
            this.dgv_分系统明细表.ContextMenuStrip = this.ContextMenu_分系统表;
            this.dgv_分系统明细表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_分系统明细表.Name = "dgv_分系统明细表";
            this.dgv_分系统明细表.RowHeadersWidth = 50;
            this.dgv_分系统明细表.RowTemplate.Height = 28;
            this.dgv_分系统明细表.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_分系统明细表.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_CellBeginEdit);
            this.dgv_分系统明细表.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_计算式表_KeyDown);
            this.dgv_分系统明细表.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgv_Calc_MouseUp);
            // 
            // dgv_汇总表
            // 
            this.dgv_汇总表.AllowUserToAddRows = false;
            this.dgv_汇总表.AllowUserToDeleteRows = false;
            this.dgv_汇总表.ContextMenuStrip = this.ContextMenu_汇总表;
            this.dgv_汇总表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_汇总表.Name = "dgv_汇总表";
            this.dgv_汇总表.RowHeadersWidth = 50;
            this.dgv_汇总表.RowTemplate.Height = 28;
            this.dgv_汇总表.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_汇总表.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_汇总表And对账分析表_CellValueChanged);
            this.dgv_汇总表.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.BRARAVIKGrid1_EditingControlShowing);
            this.dgv_汇总表.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_计算式表_KeyDown);
            // 
            // dgv_对账分析表
            // 
            this.dgv_对账分析表.AllowUserToAddRows = false;
            this.dgv_对账分析表.AllowUserToDeleteRows = false;
            this.dgv_对账分析表.ContextMenuStrip = this.ContextMenu_对账分析表;
            this.dgv_对账分析表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_对账分析表.Name = "dgv_对账分析表";
            this.dgv_对账分析表.RowHeadersWidth = 50;
            this.dgv_对账分析表.RowTemplate.Height = 28;
            this.dgv_对账分析表.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_对账分析表.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_汇总表And对账分析表_CellValueChanged);
            this.dgv_对账分析表.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.BRARAVIKGrid1_EditingControlShowing);
            this.dgv_对账分析表.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_计算式表_KeyDown);
            // 
            // dgv_未计部分汇总表
            // 
            this.dgv_未计部分汇总表.AllowUserToAddRows = false;
            this.dgv_未计部分汇总表.AllowUserToDeleteRows = false;
            this.dgv_未计部分汇总表.ContextMenuStrip = this.ContextMenu_未计部分汇总;
            this.dgv_未计部分汇总表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_未计部分汇总表.Name = "dgv_未计部分汇总表";
            this.dgv_未计部分汇总表.RowHeadersWidth = 50;
            this.dgv_未计部分汇总表.RowTemplate.Height = 28;
            this.dgv_未计部分汇总表.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_未计部分汇总表.ReadOnly = true;
            // 
            // dgv_分标段1
            // 
            this.dgv_分标段1.AllowUserToAddRows = false;
            this.dgv_分标段1.AllowUserToDeleteRows = false;
            this.dgv_分标段1.ContextMenuStrip = this.ContextMenu_分标段1;
            this.dgv_分标段1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_分标段1.Name = "dgv_分标段1";
            this.dgv_分标段1.RowHeadersWidth = 50;
            this.dgv_分标段1.RowTemplate.Height = 28;
            this.dgv_分标段1.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_分标段1.ReadOnly = true;
            // 
            // dgv_分标段2
            // 
            this.dgv_分标段2.AllowUserToAddRows = false;
            this.dgv_分标段2.AllowUserToDeleteRows = false;
            this.dgv_分标段2.ContextMenuStrip = this.ContextMenu_分标段2;
            this.dgv_分标段2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_分标段2.Name = "dgv_分标段2";
            this.dgv_分标段2.RowHeadersWidth = 50;
            this.dgv_分标段2.RowTemplate.Height = 28;
            this.dgv_分标段2.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_分标段2.ReadOnly = true;
            // 
            // dgv_分标段3
            // 
            this.dgv_分标段3.AllowUserToAddRows = false;
            this.dgv_分标段3.AllowUserToDeleteRows = false;
            this.dgv_分标段3.ContextMenuStrip = this.ContextMenu_分标段3;
            this.dgv_分标段3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_分标段3.Name = "dgv_分标段3";
            this.dgv_分标段3.RowHeadersWidth = 50;
            this.dgv_分标段3.RowTemplate.Height = 28;
            this.dgv_分标段3.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_分标段3.ReadOnly = true;
            // 
            // dgv_分标段汇总表
            // 
            this.dgv_分标段汇总表.AllowUserToAddRows = false;
            this.dgv_分标段汇总表.AllowUserToDeleteRows = false;
            this.dgv_分标段汇总表.ContextMenuStrip = this.ContextMenu_分标段汇总表;
            this.dgv_分标段汇总表.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_分标段汇总表.Name = "dgv_分标段汇总表";
            this.dgv_分标段汇总表.RowHeadersWidth = 50;
            this.dgv_分标段汇总表.RowTemplate.Height = 28;
            this.dgv_分标段汇总表.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_计算式表_RowPostPaint);
            this.dgv_分标段汇总表.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bt_ToUp);
            this.panel1.Controls.Add(this.bt_ToDown);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(60, 500);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.bt_ToUp1);
            this.panel2.Controls.Add(this.bt_ToDown1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(60, 500);
            // 
            // bt_ToUp
            // 
            this.bt_ToUp.Location = new System.Drawing.Point(5, 10);
            this.bt_ToUp.Name = "bt_ToUp";
            this.bt_ToUp.Size = new System.Drawing.Size(50, 25);
            this.bt_ToUp.Text = "上移";
            this.bt_ToUp.UseVisualStyleBackColor = true;
            this.bt_ToUp.Click += new System.EventHandler(this.bt_ToUp_Click);
            // 
            // bt_ToDown
            // 
            this.bt_ToDown.Location = new System.Drawing.Point(5, 45);
            this.bt_ToDown.Name = "bt_ToDown";
            this.bt_ToDown.Size = new System.Drawing.Size(50, 25);
            this.bt_ToDown.Text = "下移";
            this.bt_ToDown.UseVisualStyleBackColor = true;
            this.bt_ToDown.Click += new System.EventHandler(this.bt_ToDown_Click);
            // 
            // bt_ToUp1
            // 
            this.bt_ToUp1.Location = new System.Drawing.Point(5, 10);
            this.bt_ToUp1.Name = "bt_ToUp1";
            this.bt_ToUp1.Size = new System.Drawing.Size(50, 25);
            this.bt_ToUp1.Text = "上移";
            this.bt_ToUp1.UseVisualStyleBackColor = true;
            this.bt_ToUp1.Click += new System.EventHandler(this.bt_ToUp_Click);
            // 
            // bt_ToDown1
            // 
            this.bt_ToDown1.Location = new System.Drawing.Point(5, 45);
            this.bt_ToDown1.Name = "bt_ToDown1";
            this.bt_ToDown1.Size = new System.Drawing.Size(50, 25);
            this.bt_ToDown1.Text = "下移";
            this.bt_ToDown1.UseVisualStyleBackColor = true;
            this.bt_ToDown1.Click += new System.EventHandler(this.bt_ToDown_Click);
            // 
            // bt_ClearSummaryData
            // 
            this.bt_ClearSummaryData.Location = new System.Drawing.Point(3, 3);
            this.bt_ClearSummaryData.Name = "bt_ClearSummaryData";
            this.bt_ClearSummaryData.Size = new System.Drawing.Size(120, 25);
            this.bt_ClearSummaryData.Text = "清空并重新汇总";
            this.bt_ClearSummaryData.UseVisualStyleBackColor = true;
            this.bt_ClearSummaryData.Click += new System.EventHandler(this.bt_ClearSummaryData_Click);
            // 
            // timer_自动备份
            // 
            this.timer_自动备份.Interval = 600000;
            this.timer_自动备份.Tick += new System.EventHandler(this.timer_AutoSave_Tick);
            // 
            // ContextMenu_系统树根节点
            // 
            this.ContextMenu_系统树根节点.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.添加系统ToolStripMenuItem, this.调整系统顺序ToolStripMenuItem });
            this.ContextMenu_系统树根节点.Name = "ContextMenu_系统树根节点";
            this.添加系统ToolStripMenuItem.Name = "添加系统ToolStripMenuItem";
            this.添加系统ToolStripMenuItem.Text = "添加系统";
            this.调整系统顺序ToolStripMenuItem.Name = "调整系统顺序ToolStripMenuItem";
            this.调整系统顺序ToolStripMenuItem.Text = "调整系统顺序";
            this.调整系统顺序ToolStripMenuItem.Click += new System.EventHandler(this.调整系统顺序ToolStripMenuItem_Click);
            // 
            // ContextMenu_系统树子节点
            // 
            this.ContextMenu_系统树子节点.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.打开小表ToolStripMenuItem, this.修改该系统的数据到ToolStripMenuItem, this.删除系统ToolStripMenuItem });
            this.ContextMenu_系统树子节点.Name = "ContextMenu_系统树子节点";
            this.打开小表ToolStripMenuItem.Name = "打开小表ToolStripMenuItem";
            this.打开小表ToolStripMenuItem.Text = "打开小表";
            this.打开小表ToolStripMenuItem.Click += new System.EventHandler(this.打开小表ToolStripMenuItem_Click);
            this.修改该系统的数据到ToolStripMenuItem.Name = "修改该系统的数据到ToolStripMenuItem";
            this.修改该系统的数据到ToolStripMenuItem.Text = "修改该系统的数据到";
            this.修改该系统的数据到ToolStripMenuItem.Click += new System.EventHandler(this.修改该系统的数据到ToolStripMenuItem_Click);
            this.删除系统ToolStripMenuItem.Name = "删除系统ToolStripMenuItem";
            this.删除系统ToolStripMenuItem.Text = "删除系统";
            this.删除系统ToolStripMenuItem.Click += new System.EventHandler(this.删除系统ToolStripMenuItem_Click);
            // 
            // ContextMenu_计算式
            // 
            this.ContextMenu_计算式.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.汇总计算ToolStripMenuItem, this.计算土方ToolStripMenuItem, this.toolStripMenuItem1, this.定位到ToolStripMenuItem, this.转到小表ToolStripMenuItem, this.toolStripMenuItem3, this.只计配管强电弱电ToolStripMenuItem, this.只计配线强电弱电ToolStripMenuItem, this.取消只计配管配线强电弱电ToolStripMenuItem, this.toolStripMenuItem4, this.此项不计ToolStripMenuItem, this.取消此项不计ToolStripMenuItem, this.toolStripMenuItem5, this.排序ToolStripMenuItem, this.颜色与字体ToolStripMenuItem });
            this.ContextMenu_计算式.Name = "ContextMenu_计算式";
            this.汇总计算ToolStripMenuItem.Name = "汇总计算ToolStripMenuItem";
            this.汇总计算ToolStripMenuItem.Text = "汇总计算(F5)";
            this.汇总计算ToolStripMenuItem.Click += new System.EventHandler(this.汇总计算ToolStripMenuItem_Click);
            this.计算土方ToolStripMenuItem.Name = "计算土方ToolStripMenuItem";
            this.计算土方ToolStripMenuItem.Text = "计算土方（附属工程）";
            this.计算土方ToolStripMenuItem.Click += new System.EventHandler(this.计算土方ToolStripMenuItem_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.定位到ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.计算式定位到分系统表ToolStripMenuItem, this.计算式定位到汇总表ToolStripMenuItem, this.定位到对账分析表ToolStripMenuItem, this.计算式定位到CADToolStripMenuItem });
            this.定位到ToolStripMenuItem.Name = "定位到ToolStripMenuItem";
            this.定位到ToolStripMenuItem.Text = "定位到";
            this.计算式定位到分系统表ToolStripMenuItem.Name = "计算式定位到分系统表ToolStripMenuItem";
            this.计算式定位到分系统表ToolStripMenuItem.Text = "分系统明细表";
            this.计算式定位到分系统表ToolStripMenuItem.Click += new System.EventHandler(this.转到分系统表ToolStripMenuItem_Click);
            this.计算式定位到汇总表ToolStripMenuItem.Name = "计算式定位到汇总表ToolStripMenuItem";
            this.计算式定位到汇总表ToolStripMenuItem.Text = "数据汇总表";
            this.计算式定位到汇总表ToolStripMenuItem.Click += new System.EventHandler(this.转到汇总表ToolStripMenuItem_Click);
            this.定位到对账分析表ToolStripMenuItem.Name = "定位到对账分析表ToolStripMenuItem";
            this.定位到对账分析表ToolStripMenuItem.Text = "对账分析表";
            this.定位到对账分析表ToolStripMenuItem.Click += new System.EventHandler(this.转到对账分析表ToolStripMenuItem_Click);
            this.计算式定位到CADToolStripMenuItem.Name = "计算式定位到CADToolStripMenuItem";
            this.计算式定位到CADToolStripMenuItem.Text = "CAD";
            this.计算式定位到CADToolStripMenuItem.Click += new System.EventHandler(this.计算式定位到CADToolStripMenuItem_Click);
            this.转到小表ToolStripMenuItem.Name = "转到小表ToolStripMenuItem";
            this.转到小表ToolStripMenuItem.Text = "转到小表";
            this.转到小表ToolStripMenuItem.Click += new System.EventHandler(this.转到小表ToolStripMenuItem_Click);
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.只计配管强电弱电ToolStripMenuItem.Name = "只计配管强电弱电ToolStripMenuItem";
            this.只计配管强电弱电ToolStripMenuItem.Text = "只计配管（强电、弱电）";
            this.只计配管强电弱电ToolStripMenuItem.Click += new System.EventHandler(this.只计配管强电弱电ToolStripMenuItem_Click);
            this.只计配线强电弱电ToolStripMenuItem.Name = "只计配线强电弱电ToolStripMenuItem";
            this.只计配线强电弱电ToolStripMenuItem.Text = "只计配线（强电、弱电）";
            this.只计配线强电弱电ToolStripMenuItem.Click += new System.EventHandler(this.只计配线强电弱电ToolStripMenuItem_Click);
            this.取消只计配管配线强电弱电ToolStripMenuItem.Name = "取消只计配管配线强电弱电ToolStripMenuItem";
            this.取消只计配管配线强电弱电ToolStripMenuItem.Text = "取消只计配管、配线（强电、弱电）";
            this.取消只计配管配线强电弱电ToolStripMenuItem.Click += new System.EventHandler(this.取消只计配管配线强电弱电ToolStripMenuItem_Click);
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.此项不计ToolStripMenuItem.Name = "此项不计ToolStripMenuItem";
            this.此项不计ToolStripMenuItem.Text = "此项不计";
            this.此项不计ToolStripMenuItem.Click += new System.EventHandler(this.此项不计ToolStripMenuItem_Click);
            this.取消此项不计ToolStripMenuItem.Name = "取消此项不计ToolStripMenuItem";
            this.取消此项不计ToolStripMenuItem.Text = "取消此项不计";
            this.取消此项不计ToolStripMenuItem.Click += new System.EventHandler(this.取消此项不计ToolStripMenuItem_Click);
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.排序ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.升序ToolStripMenuItem, this.降序ToolStripMenuItem });
            this.排序ToolStripMenuItem.Name = "排序ToolStripMenuItem";
            this.排序ToolStripMenuItem.Text = "排序";
            this.升序ToolStripMenuItem.Name = "升序ToolStripMenuItem";
            this.升序ToolStripMenuItem.Text = "升序";
            this.升序ToolStripMenuItem.Click += new System.EventHandler(this.升序ToolStripMenuItem_Click);
            this.降序ToolStripMenuItem.Name = "降序ToolStripMenuItem";
            this.降序ToolStripMenuItem.Text = "降序";
            this.降序ToolStripMenuItem.Click += new System.EventHandler(this.降序ToolStripMenuItem_Click);
            this.颜色与字体ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.颜色ToolStripMenuItem, this.字体ToolStripMenuItem });
            this.颜色与字体ToolStripMenuItem.Name = "颜色与字体ToolStripMenuItem";
            this.颜色与字体ToolStripMenuItem.Text = "颜色与字体";
            this.颜色ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.前景ToolStripMenuItem, this.背景ToolStripMenuItem });
            this.颜色ToolStripMenuItem.Name = "颜色ToolStripMenuItem";
            this.颜色ToolStripMenuItem.Text = "颜色";
            this.前景ToolStripMenuItem.Name = "前景ToolStripMenuItem";
            this.前景ToolStripMenuItem.Text = "前景";
            this.前景ToolStripMenuItem.Click += new System.EventHandler(this.前景ToolStripMenuItem_Click);
            this.背景ToolStripMenuItem.Name = "背景ToolStripMenuItem";
            this.背景ToolStripMenuItem.Text = "背景";
            this.背景ToolStripMenuItem.Click += new System.EventHandler(this.背景ToolStripMenuItem_Click);
            this.字体ToolStripMenuItem.Name = "字体ToolStripMenuItem";
            this.字体ToolStripMenuItem.Text = "字体";
            this.字体ToolStripMenuItem.Click += new System.EventHandler(this.字体ToolStripMenuItem_Click);
            // 
            // ContextMenu_分系统表
            // 
            this.ContextMenu_分系统表.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripMenuItem13, this.转到小表ToolStripMenuItem1 });
            this.ContextMenu_分系统表.Name = "ContextMenu_分系统表";
            this.toolStripMenuItem13.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.分系统定位到计算式表ToolStripMenuItem, this.分系统定位到汇总表ToolStripMenuItem, this.分系统定位到对账分析表ToolStripMenuItem, this.分系统表定位到CADToolStripMenuItem });
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Text = "定位到";
            this.分系统定位到计算式表ToolStripMenuItem.Name = "分系统定位到计算式表ToolStripMenuItem";
            this.分系统定位到计算式表ToolStripMenuItem.Text = "计算式";
            this.分系统定位到计算式表ToolStripMenuItem.Click += new System.EventHandler(this.转到计算式表ToolStripMenuItem_Click);
            this.分系统定位到汇总表ToolStripMenuItem.Name = "分系统定位到汇总表ToolStripMenuItem";
            this.分系统定位到汇总表ToolStripMenuItem.Text = "数据汇总表";
            this.分系统定位到汇总表ToolStripMenuItem.Click += new System.EventHandler(this.转到汇总表ToolStripMenuItem_Click);
            this.分系统定位到对账分析表ToolStripMenuItem.Name = "分系统定位到对账分析表ToolStripMenuItem";
            this.分系统定位到对账分析表ToolStripMenuItem.Text = "对账分析表";
            this.分系统定位到对账分析表ToolStripMenuItem.Click += new System.EventHandler(this.转到对账分析表ToolStripMenuItem_Click);
            this.分系统表定位到CADToolStripMenuItem.Name = "分系统表定位到CADToolStripMenuItem";
            this.分系统表定位到CADToolStripMenuItem.Text = "CAD";
            this.分系统表定位到CADToolStripMenuItem.Click += new System.EventHandler(this.分系统表定位到CADToolStripMenuItem_Click);
            this.转到小表ToolStripMenuItem1.Name = "转到小表ToolStripMenuItem1";
            this.转到小表ToolStripMenuItem1.Text = "转到小表";
            this.转到小表ToolStripMenuItem1.Click += new System.EventHandler(this.转到小表ToolStripMenuItem_Click);
            // 
            // ContextMenu_汇总表
            // 
            this.ContextMenu_汇总表.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.查询数据源ToolStripMenuItem, this.插入行ToolStripMenuItem, this.toolStripMenuItem7, this.合并汇总ToolStripMenuItem, this.取消合并汇总ToolStripMenuItem, this.合并大系统汇总ToolStripMenuItem, this.调整大系统顺序ToolStripMenuItem, this.还原调整ToolStripMenuItem, this.toolStripMenuItem6, this.选择编码ToolStripMenuItem, this.删除选中编码ToolStripMenuItem, this.清空所有手选编码ToolStripMenuItem, this.toolStripMenuItem8, this.定位到ToolStripMenuItem1, this.转到小表ToolStripMenuItem2, this.toolStripMenuItem11, this.分标段1ToolStripMenuItem, this.分标段2ToolStripMenuItem, this.分标段3ToolStripMenuItem, this.取消分标段ToolStripMenuItem });
            this.ContextMenu_汇总表.Name = "ContextMenu_汇总表";
            this.查询数据源ToolStripMenuItem.Name = "查询数据源ToolStripMenuItem";
            this.查询数据源ToolStripMenuItem.Text = "查询数据源";
            this.查询数据源ToolStripMenuItem.Click += new System.EventHandler(this.查询数据源ToolStripMenuItem_Click);
            this.插入行ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.插入一行ToolStripMenuItem, this.插入十行ToolStripMenuItem });
            this.插入行ToolStripMenuItem.Name = "插入行ToolStripMenuItem";
            this.插入行ToolStripMenuItem.Text = "插入行";
            this.插入一行ToolStripMenuItem.Name = "插入一行ToolStripMenuItem";
            this.插入一行ToolStripMenuItem.Text = "插入一行";
            this.插入一行ToolStripMenuItem.Click += new System.EventHandler(this.插入一行ToolStripMenuItem_Click);
            this.插入十行ToolStripMenuItem.Name = "插入十行ToolStripMenuItem";
            this.插入十行ToolStripMenuItem.Text = "插入十行";
            this.插入十行ToolStripMenuItem.Click += new System.EventHandler(this.插入十行ToolStripMenuItem_Click);
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.合并汇总ToolStripMenuItem.Name = "合并汇总ToolStripMenuItem";
            this.合并汇总ToolStripMenuItem.Text = "合并汇总";
            this.合并汇总ToolStripMenuItem.Click += new System.EventHandler(this.合并汇总ToolStripMenuItem_Click);
            this.取消合并汇总ToolStripMenuItem.Name = "取消合并汇总ToolStripMenuItem";
            this.取消合并汇总ToolStripMenuItem.Text = "取消合并汇总";
            this.取消合并汇总ToolStripMenuItem.Click += new System.EventHandler(this.取消合并汇总ToolStripMenuItem_Click);
            this.合并大系统汇总ToolStripMenuItem.Name = "合并大系统汇总ToolStripMenuItem";
            this.合并大系统汇总ToolStripMenuItem.Text = "合并大系统汇总";
            this.合并大系统汇总ToolStripMenuItem.Click += new System.EventHandler(this.合并大系统汇总ToolStripMenuItem_Click);
            this.调整大系统顺序ToolStripMenuItem.Name = "调整大系统顺序ToolStripMenuItem";
            this.调整大系统顺序ToolStripMenuItem.Text = "调整大系统顺序";
            this.调整大系统顺序ToolStripMenuItem.Click += new System.EventHandler(this.调整系统顺序ToolStripMenuItem_Click);
            this.还原调整ToolStripMenuItem.Name = "还原调整ToolStripMenuItem";
            this.还原调整ToolStripMenuItem.Text = "还原调整";
            this.还原调整ToolStripMenuItem.Click += new System.EventHandler(this.还原调整ToolStripMenuItem_Click);
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.选择编码ToolStripMenuItem.Name = "选择编码ToolStripMenuItem";
            this.选择编码ToolStripMenuItem.Text = "选择编码";
            this.选择编码ToolStripMenuItem.Click += new System.EventHandler(this.选择编码ToolStripMenuItem_Click);
            this.删除选中编码ToolStripMenuItem.Name = "删除选中编码ToolStripMenuItem";
            this.删除选中编码ToolStripMenuItem.Text = "删除选中编码";
            this.删除选中编码ToolStripMenuItem.Click += new System.EventHandler(this.删除选中编码ToolStripMenuItem_Click);
            this.清空所有手选编码ToolStripMenuItem.Name = "清空所有手选编码ToolStripMenuItem";
            this.清空所有手选编码ToolStripMenuItem.Text = "清空所有手选编码";
            this.清空所有手选编码ToolStripMenuItem.Click += new System.EventHandler(this.清空所有手选编码ToolStripMenuItem_Click);
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.定位到ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.汇总定位到计算式表ToolStripMenuItem, this.汇总定位到分系统表ToolStripMenuItem, this.汇总定位到对账分析表ToolStripMenuItem, this.汇总表定位到CADToolStripMenuItem });
            this.定位到ToolStripMenuItem1.Name = "定位到ToolStripMenuItem1";
            this.定位到ToolStripMenuItem1.Text = "定位到";
            this.汇总定位到计算式表ToolStripMenuItem.Name = "汇总定位到计算式表ToolStripMenuItem";
            this.汇总定位到计算式表ToolStripMenuItem.Text = "计算式";
            this.汇总定位到计算式表ToolStripMenuItem.Click += new System.EventHandler(this.转到计算式表ToolStripMenuItem_Click);
            this.汇总定位到分系统表ToolStripMenuItem.Name = "汇总定位到分系统表ToolStripMenuItem";
            this.汇总定位到分系统表ToolStripMenuItem.Text = "分系统明细表";
            this.汇总定位到分系统表ToolStripMenuItem.Click += new System.EventHandler(this.转到分系统表ToolStripMenuItem_Click);
            this.汇总定位到对账分析表ToolStripMenuItem.Name = "汇总定位到对账分析表ToolStripMenuItem";
            this.汇总定位到对账分析表ToolStripMenuItem.Text = "对账分析表";
            this.汇总定位到对账分析表ToolStripMenuItem.Click += new System.EventHandler(this.转到对账分析表ToolStripMenuItem_Click);
            this.汇总表定位到CADToolStripMenuItem.Name = "汇总表定位到CADToolStripMenuItem";
            this.汇总表定位到CADToolStripMenuItem.Text = "CAD";
            this.汇总表定位到CADToolStripMenuItem.Click += new System.EventHandler(this.汇总表定位到CADToolStripMenuItem_Click);
            this.转到小表ToolStripMenuItem2.Name = "转到小表ToolStripMenuItem2";
            this.转到小表ToolStripMenuItem2.Text = "转到小表";
            this.转到小表ToolStripMenuItem2.Click += new System.EventHandler(this.转到小表ToolStripMenuItem_Click);
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.分标段1ToolStripMenuItem.Name = "分标段1ToolStripMenuItem";
            this.分标段1ToolStripMenuItem.Text = "标记为分标段1";
            this.分标段1ToolStripMenuItem.Click += new System.EventHandler(this.分标段1ToolStripMenuItem_Click);
            this.分标段2ToolStripMenuItem.Name = "分标段2ToolStripMenuItem";
            this.分标段2ToolStripMenuItem.Text = "标记为分标段2";
            this.分标段2ToolStripMenuItem.Click += new System.EventHandler(this.分标段2ToolStripMenuItem_Click);
            this.分标段3ToolStripMenuItem.Name = "分标段3ToolStripMenuItem";
            this.分标段3ToolStripMenuItem.Text = "标记为分标段3";
            this.分标段3ToolStripMenuItem.Click += new System.EventHandler(this.分标段3ToolStripMenuItem_Click);
            this.取消分标段ToolStripMenuItem.Name = "取消分标段ToolStripMenuItem";
            this.取消分标段ToolStripMenuItem.Text = "取消分标段";
            this.取消分标段ToolStripMenuItem.Click += new System.EventHandler(this.取消分标段ToolStripMenuItem_Click);
            // 
            // ContextMenu_对账分析表
            // 
            this.ContextMenu_对账分析表.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.查询数据源ToolStripMenuItem1, this.确认工程量一键调整到计算式ToolStripMenuItem, this.toolStripMenuItem9, this.合并汇总ToolStripMenuItem1, this.取消合并汇总ToolStripMenuItem1, this.合并大系统汇总ToolStripMenuItem1, this.调整大系统顺序1ToolStripMenuItem, this.toolStripSeparator1, this.toolStripMenuItem2, this.转到小表ToolStripMenuItem3, this.toolStripMenuItem20, this.toolStripMenuItem38, this.toolStripMenuItem39, this.toolStripMenuItem40, this.toolStripMenuItem41 });
            this.ContextMenu_对账分析表.Name = "ContextMenu_对账分析表";
            this.查询数据源ToolStripMenuItem1.Name = "查询数据源ToolStripMenuItem1";
            this.查询数据源ToolStripMenuItem1.Text = "查询数据源";
            this.查询数据源ToolStripMenuItem1.Click += new System.EventHandler(this.查询数据源ToolStripMenuItem_Click);
            this.确认工程量一键调整到计算式ToolStripMenuItem.Name = "确认工程量一键调整到计算式ToolStripMenuItem";
            this.确认工程量一键调整到计算式ToolStripMenuItem.Text = "确认工程量一键调整到计算式";
            this.确认工程量一键调整到计算式ToolStripMenuItem.Click += new System.EventHandler(this.确认工程量一键调整到计算式ToolStripMenuItem_Click);
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.合并汇总ToolStripMenuItem1.Name = "合并汇总ToolStripMenuItem1";
            this.合并汇总ToolStripMenuItem1.Text = "合并汇总";
            this.合并汇总ToolStripMenuItem1.Click += new System.EventHandler(this.合并汇总ToolStripMenuItem_Click);
            this.取消合并汇总ToolStripMenuItem1.Name = "取消合并汇总ToolStripMenuItem1";
            this.取消合并汇总ToolStripMenuItem1.Text = "取消合并汇总";
            this.取消合并汇总ToolStripMenuItem1.Click += new System.EventHandler(this.取消合并汇总ToolStripMenuItem_Click);
            this.合并大系统汇总ToolStripMenuItem1.Name = "合并大系统汇总ToolStripMenuItem1";
            this.合并大系统汇总ToolStripMenuItem1.Text = "合并大系统汇总";
            this.合并大系统汇总ToolStripMenuItem1.Click += new System.EventHandler(this.合并大系统汇总ToolStripMenuItem_Click);
            this.调整大系统顺序1ToolStripMenuItem.Name = "调整大系统顺序1ToolStripMenuItem";
            this.调整大系统顺序1ToolStripMenuItem.Text = "调整大系统顺序";
            this.调整大系统顺序1ToolStripMenuItem.Click += new System.EventHandler(this.调整系统顺序ToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.对账分析定位到计算式表ToolStripMenuItem, this.对账分析定位到分系统表ToolStripMenuItem, this.对账分析定位到汇总表ToolStripMenuItem, this.对账分析表定位到CADToolStripMenuItem });
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Text = "定位到";
            this.对账分析定位到计算式表ToolStripMenuItem.Name = "对账分析定位到计算式表ToolStripMenuItem";
            this.对账分析定位到计算式表ToolStripMenuItem.Text = "计算式";
            this.对账分析定位到计算式表ToolStripMenuItem.Click += new System.EventHandler(this.转到计算式表ToolStripMenuItem_Click);
            this.对账分析定位到分系统表ToolStripMenuItem.Name = "对账分析定位到分系统表ToolStripMenuItem";
            this.对账分析定位到分系统表ToolStripMenuItem.Text = "分系统明细表";
            this.对账分析定位到分系统表ToolStripMenuItem.Click += new System.EventHandler(this.转到分系统表ToolStripMenuItem_Click);
            this.对账分析定位到汇总表ToolStripMenuItem.Name = "对账分析定位到汇总表ToolStripMenuItem";
            this.对账分析定位到汇总表ToolStripMenuItem.Text = "数据汇总表";
            this.对账分析定位到汇总表ToolStripMenuItem.Click += new System.EventHandler(this.转到汇总表ToolStripMenuItem_Click);
            this.对账分析表定位到CADToolStripMenuItem.Name = "对账分析表定位到CADToolStripMenuItem";
            this.对账分析表定位到CADToolStripMenuItem.Text = "CAD";
            this.对账分析表定位到CADToolStripMenuItem.Click += new System.EventHandler(this.对账分析表定位到CADToolStripMenuItem_Click);
            this.转到小表ToolStripMenuItem3.Name = "转到小表ToolStripMenuItem3";
            this.转到小表ToolStripMenuItem3.Text = "转到小表";
            this.转到小表ToolStripMenuItem3.Click += new System.EventHandler(this.转到小表ToolStripMenuItem_Click);
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Text = "标记为分标段1";
            this.toolStripMenuItem38.Click += new System.EventHandler(this.toolStripMenuItem38_Click);
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Text = "标记为分标段2";
            this.toolStripMenuItem39.Click += new System.EventHandler(this.toolStripMenuItem39_Click);
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            this.toolStripMenuItem40.Text = "标记为分标段3";
            this.toolStripMenuItem40.Click += new System.EventHandler(this.toolStripMenuItem40_Click);
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            this.toolStripMenuItem41.Text = "取消分标段";
            this.toolStripMenuItem41.Click += new System.EventHandler(this.toolStripMenuItem41_Click);
            // 
            // ContextMenu_未计部分汇总
            // 
            this.ContextMenu_未计部分汇总.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.查询数据源ToolStripMenuItem2 });
            this.ContextMenu_未计部分汇总.Name = "ContextMenu_未计部分汇总";
            this.查询数据源ToolStripMenuItem2.Name = "查询数据源ToolStripMenuItem2";
            this.查询数据源ToolStripMenuItem2.Text = "查询数据源";
            this.查询数据源ToolStripMenuItem2.Click += new System.EventHandler(this.查询数据源ToolStripMenuItem_Click);
            // 
            // ContextMenu_分标段1
            // 
            this.ContextMenu_分标段1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.标记为分标段2ToolStripMenuItem, this.标记为分标段3ToolStripMenuItem, this.取消分标段ToolStripMenuItem1 });
            this.ContextMenu_分标段1.Name = "ContextMenu_分标段1";
            this.标记为分标段2ToolStripMenuItem.Name = "标记为分标段2ToolStripMenuItem";
            this.标记为分标段2ToolStripMenuItem.Text = "标记为分标段2";
            this.标记为分标段2ToolStripMenuItem.Click += new System.EventHandler(this.标记为分标段2ToolStripMenuItem_Click);
            this.标记为分标段3ToolStripMenuItem.Name = "标记为分标段3ToolStripMenuItem";
            this.标记为分标段3ToolStripMenuItem.Text = "标记为分标段3";
            this.标记为分标段3ToolStripMenuItem.Click += new System.EventHandler(this.标记为分标段3ToolStripMenuItem_Click);
            this.取消分标段ToolStripMenuItem1.Name = "取消分标段ToolStripMenuItem1";
            this.取消分标段ToolStripMenuItem1.Text = "取消分标段";
            this.取消分标段ToolStripMenuItem1.Click += new System.EventHandler(this.取消分标段ToolStripMenuItem1_Click);
            // 
            // ContextMenu_分标段2
            // 
            this.ContextMenu_分标段2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripMenuItem12, this.toolStripMenuItem14, this.取消分标段ToolStripMenuItem2 });
            this.ContextMenu_分标段2.Name = "ContextMenu_分标段2";
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Text = "标记为分标段1";
            this.toolStripMenuItem12.Click += new System.EventHandler(this.toolStripMenuItem12_Click);
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Text = "标记为分标段3";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.toolStripMenuItem14_Click);
            this.取消分标段ToolStripMenuItem2.Name = "取消分标段ToolStripMenuItem2";
            this.取消分标段ToolStripMenuItem2.Text = "取消分标段";
            this.取消分标段ToolStripMenuItem2.Click += new System.EventHandler(this.取消分标段ToolStripMenuItem2_Click);
            // 
            // ContextMenu_分标段3
            // 
            this.ContextMenu_分标段3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripMenuItem15, this.toolStripMenuItem16, this.取消分标段ToolStripMenuItem3 });
            this.ContextMenu_分标段3.Name = "ContextMenu_分标段3";
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Text = "标记为分标段1";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.toolStripMenuItem15_Click);
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Text = "标记为分标段2";
            this.toolStripMenuItem16.Click += new System.EventHandler(this.toolStripMenuItem16_Click);
            this.取消分标段ToolStripMenuItem3.Name = "取消分标段ToolStripMenuItem3";
            this.取消分标段ToolStripMenuItem3.Text = "取消分标段";
            this.取消分标段ToolStripMenuItem3.Click += new System.EventHandler(this.取消分标段ToolStripMenuItem3_Click);
            // 
            // ContextMenu_分标段汇总表
            // 
            this.ContextMenu_分标段汇总表.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripMenuItem17, this.toolStripMenuItem18, this.标记为分标段3ToolStripMenuItem1, this.toolStripMenuItem19 });
            this.ContextMenu_分标段汇总表.Name = "ContextMenu_分标段汇总表";
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Text = "标记为分标段1";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.toolStripMenuItem17_Click);
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Text = "标记为分标段2";
            this.toolStripMenuItem18.Click += new System.EventHandler(this.toolStripMenuItem18_Click);
            this.标记为分标段3ToolStripMenuItem1.Name = "标记为分标段3ToolStripMenuItem1";
            this.标记为分标段3ToolStripMenuItem1.Text = "标记为分标段3";
            this.标记为分标段3ToolStripMenuItem1.Click += new System.EventHandler(this.标记为分标段3ToolStripMenuItem1_Click);
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Text = "取消分标段";
            this.toolStripMenuItem19.Click += new System.EventHandler(this.toolStripMenuItem19_Click);
            // 
            // DefineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DefineForm";
            this.Size = new System.Drawing.Size(1000, 600);
            this.Load += new System.EventHandler(this.DefineForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_计算式表)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分系统明细表)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_汇总表)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_对账分析表)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_未计部分汇总表)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_分标段汇总表)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
