namespace ALRELIN._0._1
{
    public partial class FormParent
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新建NToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 打开OToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 关闭ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 编辑EToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 工具TToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 帮助ToolStripMenuItem;
        private System.Windows.Forms.PictureBox pic_Refresh;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 关闭ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 导出当前数据至ExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 导清单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 导定额ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 电缆头合计设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 管道设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 风管规格周长壁厚设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 风口风阀规格设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 导流叶片计算系数ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cAD属性设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 电线电缆编码ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 当前文件所有数据导出ExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 更新说明ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清理备份文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 快捷键说明ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 导出所有编码ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 计算编码ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem writeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 坐标转换ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem 获取汇总数据ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 重新生成汇总数据ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清空对账分析表数据ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 数据文件版本升级ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 查看文件信息ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 打开CAD备份文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 打开关联CAD文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 查看帮助F1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 测试功能ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清单ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清单ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 清单ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 定额ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 定额ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 定额ToolStripMenuItem2;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pic_Refresh = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.获取汇总数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重新生成汇总数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清空对账分析表数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新建NToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开OToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.关闭ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开CAD备份文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开关联CAD文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.编辑EToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导出所有编码ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.坐标转换ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工具TToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导出当前数据至ExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导清单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清单ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.清单ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.导定额ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.定额ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.定额ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.定额ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.当前文件所有数据导出ExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cAD属性设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.电线电缆编码ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.电缆头合计设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.管道设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.风管规格周长壁厚设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.风口风阀规格设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导流叶片计算系数ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清理备份文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.计算编码ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.数据文件版本升级ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.更新说明ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.快捷键说明ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查看文件信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查看帮助F1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.测试功能ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.关闭ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Refresh)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pic_Refresh);
            this.panel1.Controls.Add(this.menuStrip1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1106, 62);
            this.panel1.TabIndex = 12;
            // 
            // pic_Refresh
            // 
            this.pic_Refresh.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pic_Refresh.ContextMenuStrip = this.contextMenuStrip2;
            this.pic_Refresh.Image = global::ALRELIN._0._1.Properties.Resources.fresh_汇总计算;
            this.pic_Refresh.Location = new System.Drawing.Point(11, 27);
            this.pic_Refresh.Name = "pic_Refresh";
            this.pic_Refresh.Size = new System.Drawing.Size(76, 25);
            this.pic_Refresh.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pic_Refresh.TabIndex = 14;
            this.pic_Refresh.TabStop = false;
            this.pic_Refresh.Click += new System.EventHandler(this.pic_Refresh_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.获取汇总数据ToolStripMenuItem,
            this.重新生成汇总数据ToolStripMenuItem,
            this.清空对账分析表数据ToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(185, 70);
            // 
            // 获取汇总数据ToolStripMenuItem
            // 
            this.获取汇总数据ToolStripMenuItem.Image = global::ALRELIN._0._1.Properties.Resources.刷新图标;
            this.获取汇总数据ToolStripMenuItem.Name = "获取汇总数据ToolStripMenuItem";
            this.获取汇总数据ToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.获取汇总数据ToolStripMenuItem.Text = "获取汇总数据";
            this.获取汇总数据ToolStripMenuItem.Click += new System.EventHandler(this.刷新汇总数据ToolStripMenuItem_Click);
            // 
            // 重新生成汇总数据ToolStripMenuItem
            // 
            this.重新生成汇总数据ToolStripMenuItem.Image = global::ALRELIN._0._1.Properties.Resources.刷新图标;
            this.重新生成汇总数据ToolStripMenuItem.Name = "重新生成汇总数据ToolStripMenuItem";
            this.重新生成汇总数据ToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.重新生成汇总数据ToolStripMenuItem.Text = "重新生成汇总数据";
            this.重新生成汇总数据ToolStripMenuItem.Click += new System.EventHandler(this.刷新汇总数据ToolStripMenuItem_Click);
            // 
            // 清空对账分析表数据ToolStripMenuItem
            // 
            this.清空对账分析表数据ToolStripMenuItem.Image = global::ALRELIN._0._1.Properties.Resources.刷新图标;
            this.清空对账分析表数据ToolStripMenuItem.Name = "清空对账分析表数据ToolStripMenuItem";
            this.清空对账分析表数据ToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.清空对账分析表数据ToolStripMenuItem.Text = "清空对账分析表数据";
            this.清空对账分析表数据ToolStripMenuItem.Click += new System.EventHandler(this.刷新汇总数据ToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.White;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.编辑EToolStripMenuItem,
            this.工具TToolStripMenuItem,
            this.设置ToolStripMenuItem,
            this.帮助ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1104, 25);
            this.menuStrip1.TabIndex = 12;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建NToolStripMenuItem,
            this.打开OToolStripMenuItem,
            this.toolStripMenuItem2,
            this.关闭ToolStripMenuItem,
            this.打开CAD备份文件ToolStripMenuItem,
            this.打开关联CAD文件ToolStripMenuItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            this.文件ToolStripMenuItem.Size = new System.Drawing.Size(58, 21);
            this.文件ToolStripMenuItem.Text = "文件(&F)";
            // 
            // 新建NToolStripMenuItem
            // 
            this.新建NToolStripMenuItem.Name = "新建NToolStripMenuItem";
            this.新建NToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.新建NToolStripMenuItem.Text = "新建(&N)";
            this.新建NToolStripMenuItem.Click += new System.EventHandler(this.新建NToolStripMenuItem_Click);
            // 
            // 打开OToolStripMenuItem
            // 
            this.打开OToolStripMenuItem.Name = "打开OToolStripMenuItem";
            this.打开OToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.打开OToolStripMenuItem.Text = "打开(&O)";
            this.打开OToolStripMenuItem.Click += new System.EventHandler(this.打开OToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(170, 6);
            // 
            // 关闭ToolStripMenuItem
            // 
            this.关闭ToolStripMenuItem.Name = "关闭ToolStripMenuItem";
            this.关闭ToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.关闭ToolStripMenuItem.Text = "关闭(&C)";
            this.关闭ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
            // 
            // 打开CAD备份文件ToolStripMenuItem
            // 
            this.打开CAD备份文件ToolStripMenuItem.Name = "打开CAD备份文件ToolStripMenuItem";
            this.打开CAD备份文件ToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.打开CAD备份文件ToolStripMenuItem.Text = "打开CAD备份文件";
            this.打开CAD备份文件ToolStripMenuItem.Click += new System.EventHandler(this.打开CAD备份文件ToolStripMenuItem_Click);
            // 
            // 打开关联CAD文件ToolStripMenuItem
            // 
            this.打开关联CAD文件ToolStripMenuItem.Name = "打开关联CAD文件ToolStripMenuItem";
            this.打开关联CAD文件ToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.打开关联CAD文件ToolStripMenuItem.Text = "打开关联CAD文件";
            this.打开关联CAD文件ToolStripMenuItem.Click += new System.EventHandler(this.打开关联CAD文件ToolStripMenuItem_Click);
            // 
            // 编辑EToolStripMenuItem
            // 
            this.编辑EToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.导出所有编码ToolStripMenuItem,
            this.writeToolStripMenuItem,
            this.坐标转换ToolStripMenuItem});
            this.编辑EToolStripMenuItem.Name = "编辑EToolStripMenuItem";
            this.编辑EToolStripMenuItem.Size = new System.Drawing.Size(59, 21);
            this.编辑EToolStripMenuItem.Text = "编辑(&E)";
            // 
            // 导出所有编码ToolStripMenuItem
            // 
            this.导出所有编码ToolStripMenuItem.Name = "导出所有编码ToolStripMenuItem";
            this.导出所有编码ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.导出所有编码ToolStripMenuItem.Text = "导出所有编码";
            this.导出所有编码ToolStripMenuItem.Click += new System.EventHandler(this.导出所有编码ToolStripMenuItem_Click);
            // 
            // writeToolStripMenuItem
            // 
            this.writeToolStripMenuItem.Name = "writeToolStripMenuItem";
            this.writeToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.writeToolStripMenuItem.Text = "Write";
            this.writeToolStripMenuItem.Click += new System.EventHandler(this.writeToolStripMenuItem_Click);
            // 
            // 坐标转换ToolStripMenuItem
            // 
            this.坐标转换ToolStripMenuItem.Name = "坐标转换ToolStripMenuItem";
            this.坐标转换ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.坐标转换ToolStripMenuItem.Text = "坐标转换";
            this.坐标转换ToolStripMenuItem.Click += new System.EventHandler(this.坐标转换ToolStripMenuItem_Click);
            // 
            // 工具TToolStripMenuItem
            // 
            this.工具TToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.导出当前数据至ExcelToolStripMenuItem,
            this.导清单ToolStripMenuItem,
            this.导定额ToolStripMenuItem,
            this.当前文件所有数据导出ExcelToolStripMenuItem});
            this.工具TToolStripMenuItem.Name = "工具TToolStripMenuItem";
            this.工具TToolStripMenuItem.Size = new System.Drawing.Size(59, 21);
            this.工具TToolStripMenuItem.Text = "工具(&T)";
            // 
            // 导出当前数据至ExcelToolStripMenuItem
            // 
            this.导出当前数据至ExcelToolStripMenuItem.Name = "导出当前数据至ExcelToolStripMenuItem";
            this.导出当前数据至ExcelToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.导出当前数据至ExcelToolStripMenuItem.Text = "导出当前数据至Excel";
            this.导出当前数据至ExcelToolStripMenuItem.Click += new System.EventHandler(this.导出当前数据至ExcelToolStripMenuItem_Click);
            // 
            // 导清单ToolStripMenuItem
            // 
            this.导清单ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.清单ToolStripMenuItem,
            this.清单ToolStripMenuItem1,
            this.清单ToolStripMenuItem2});
            this.导清单ToolStripMenuItem.Name = "导清单ToolStripMenuItem";
            this.导清单ToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.导清单ToolStripMenuItem.Text = "导出到清单";
            this.导清单ToolStripMenuItem.Click += new System.EventHandler(this.导清单ToolStripMenuItem_Click);
            // 
            // 清单ToolStripMenuItem
            // 
            this.清单ToolStripMenuItem.Name = "清单ToolStripMenuItem";
            this.清单ToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.清单ToolStripMenuItem.Text = "18清单";
            this.清单ToolStripMenuItem.Click += new System.EventHandler(this.清单ToolStripMenuItem_Click);
            // 
            // 清单ToolStripMenuItem1
            // 
            this.清单ToolStripMenuItem1.Name = "清单ToolStripMenuItem1";
            this.清单ToolStripMenuItem1.Size = new System.Drawing.Size(114, 22);
            this.清单ToolStripMenuItem1.Text = "13清单";
            this.清单ToolStripMenuItem1.Click += new System.EventHandler(this.清单ToolStripMenuItem1_Click);
            // 
            // 清单ToolStripMenuItem2
            // 
            this.清单ToolStripMenuItem2.Name = "清单ToolStripMenuItem2";
            this.清单ToolStripMenuItem2.Size = new System.Drawing.Size(114, 22);
            this.清单ToolStripMenuItem2.Text = "08清单";
            this.清单ToolStripMenuItem2.Click += new System.EventHandler(this.清单ToolStripMenuItem2_Click);
            // 
            // 导定额ToolStripMenuItem
            // 
            this.导定额ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.定额ToolStripMenuItem,
            this.定额ToolStripMenuItem1,
            this.定额ToolStripMenuItem2});
            this.导定额ToolStripMenuItem.Name = "导定额ToolStripMenuItem";
            this.导定额ToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.导定额ToolStripMenuItem.Text = "导出到定额";
            this.导定额ToolStripMenuItem.Click += new System.EventHandler(this.导定额ToolStripMenuItem_Click);
            // 
            // 定额ToolStripMenuItem
            // 
            this.定额ToolStripMenuItem.Name = "定额ToolStripMenuItem";
            this.定额ToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.定额ToolStripMenuItem.Text = "18定额";
            this.定额ToolStripMenuItem.Click += new System.EventHandler(this.定额ToolStripMenuItem_Click);
            // 
            // 定额ToolStripMenuItem1
            // 
            this.定额ToolStripMenuItem1.Name = "定额ToolStripMenuItem1";
            this.定额ToolStripMenuItem1.Size = new System.Drawing.Size(114, 22);
            this.定额ToolStripMenuItem1.Text = "13定额";
            this.定额ToolStripMenuItem1.Click += new System.EventHandler(this.定额ToolStripMenuItem1_Click);
            // 
            // 定额ToolStripMenuItem2
            // 
            this.定额ToolStripMenuItem2.Name = "定额ToolStripMenuItem2";
            this.定额ToolStripMenuItem2.Size = new System.Drawing.Size(114, 22);
            this.定额ToolStripMenuItem2.Text = "08定额";
            this.定额ToolStripMenuItem2.Click += new System.EventHandler(this.定额ToolStripMenuItem2_Click);
            // 
            // 当前文件所有数据导出ExcelToolStripMenuItem
            // 
            this.当前文件所有数据导出ExcelToolStripMenuItem.Name = "当前文件所有数据导出ExcelToolStripMenuItem";
            this.当前文件所有数据导出ExcelToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.当前文件所有数据导出ExcelToolStripMenuItem.Text = "当前文件所有数据导出Excel";
            this.当前文件所有数据导出ExcelToolStripMenuItem.Click += new System.EventHandler(this.当前文件所有数据导出ExcelToolStripMenuItem_Click);
            // 
            // 设置ToolStripMenuItem
            // 
            this.设置ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cAD属性设置ToolStripMenuItem,
            this.电线电缆编码ToolStripMenuItem,
            this.电缆头合计设置ToolStripMenuItem,
            this.管道设置ToolStripMenuItem,
            this.风管规格周长壁厚设置ToolStripMenuItem,
            this.风口风阀规格设置ToolStripMenuItem,
            this.导流叶片计算系数ToolStripMenuItem,
            this.清理备份文件ToolStripMenuItem,
            this.计算编码ToolStripMenuItem,
            this.数据文件版本升级ToolStripMenuItem});
            this.设置ToolStripMenuItem.Name = "设置ToolStripMenuItem";
            this.设置ToolStripMenuItem.Size = new System.Drawing.Size(59, 21);
            this.设置ToolStripMenuItem.Text = "设置(&S)";
            // 
            // cAD属性设置ToolStripMenuItem
            // 
            this.cAD属性设置ToolStripMenuItem.Name = "cAD属性设置ToolStripMenuItem";
            this.cAD属性设置ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.cAD属性设置ToolStripMenuItem.Text = "CAD属性设置";
            this.cAD属性设置ToolStripMenuItem.Click += new System.EventHandler(this.CAD属性设置ToolStripMenuItem_Click);
            // 
            // 电线电缆编码ToolStripMenuItem
            // 
            this.电线电缆编码ToolStripMenuItem.Name = "电线电缆编码ToolStripMenuItem";
            this.电线电缆编码ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.电线电缆编码ToolStripMenuItem.Text = "电线电缆编码";
            this.电线电缆编码ToolStripMenuItem.Click += new System.EventHandler(this.电线电缆编码ToolStripMenuItem_Click);
            // 
            // 电缆头合计设置ToolStripMenuItem
            // 
            this.电缆头合计设置ToolStripMenuItem.Name = "电缆头合计设置ToolStripMenuItem";
            this.电缆头合计设置ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.电缆头合计设置ToolStripMenuItem.Text = "电线电缆设置";
            this.电缆头合计设置ToolStripMenuItem.Click += new System.EventHandler(this.电缆头合计设置ToolStripMenuItem_Click);
            // 
            // 管道设置ToolStripMenuItem
            // 
            this.管道设置ToolStripMenuItem.Name = "管道设置ToolStripMenuItem";
            this.管道设置ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.管道设置ToolStripMenuItem.Text = "管道系数";
            this.管道设置ToolStripMenuItem.Click += new System.EventHandler(this.管道设置ToolStripMenuItem_Click);
            // 
            // 风管规格周长壁厚设置ToolStripMenuItem
            // 
            this.风管规格周长壁厚设置ToolStripMenuItem.Name = "风管规格周长壁厚设置ToolStripMenuItem";
            this.风管规格周长壁厚设置ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.风管规格周长壁厚设置ToolStripMenuItem.Text = "风管规格周长壁厚设置";
            this.风管规格周长壁厚设置ToolStripMenuItem.Click += new System.EventHandler(this.风管规格周长壁厚设置ToolStripMenuItem_Click);
            // 
            // 风口风阀规格设置ToolStripMenuItem
            // 
            this.风口风阀规格设置ToolStripMenuItem.Name = "风口风阀规格设置ToolStripMenuItem";
            this.风口风阀规格设置ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.风口风阀规格设置ToolStripMenuItem.Text = "风口风阀规格设置";
            this.风口风阀规格设置ToolStripMenuItem.Click += new System.EventHandler(this.风口风阀规格设置ToolStripMenuItem_Click);
            // 
            // 导流叶片计算系数ToolStripMenuItem
            // 
            this.导流叶片计算系数ToolStripMenuItem.Name = "导流叶片计算系数ToolStripMenuItem";
            this.导流叶片计算系数ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.导流叶片计算系数ToolStripMenuItem.Text = "导流叶片系数设置";
            this.导流叶片计算系数ToolStripMenuItem.Click += new System.EventHandler(this.导流叶片计算系数ToolStripMenuItem_Click);
            // 
            // 清理备份文件ToolStripMenuItem
            // 
            this.清理备份文件ToolStripMenuItem.Name = "清理备份文件ToolStripMenuItem";
            this.清理备份文件ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.清理备份文件ToolStripMenuItem.Text = "清理备份文件";
            this.清理备份文件ToolStripMenuItem.Click += new System.EventHandler(this.清理备份文件ToolStripMenuItem_Click);
            // 
            // 计算编码ToolStripMenuItem
            // 
            this.计算编码ToolStripMenuItem.Name = "计算编码ToolStripMenuItem";
            this.计算编码ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.计算编码ToolStripMenuItem.Text = "计算编码";
            this.计算编码ToolStripMenuItem.Click += new System.EventHandler(this.计算编码ToolStripMenuItem_Click);
            // 
            // 数据文件版本升级ToolStripMenuItem
            // 
            this.数据文件版本升级ToolStripMenuItem.Name = "数据文件版本升级ToolStripMenuItem";
            this.数据文件版本升级ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.数据文件版本升级ToolStripMenuItem.Text = "数据文件版本升级";
            this.数据文件版本升级ToolStripMenuItem.Click += new System.EventHandler(this.数据文件版本升级ToolStripMenuItem_Click);
            // 
            // 帮助ToolStripMenuItem
            // 
            this.帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关于ToolStripMenuItem,
            this.更新说明ToolStripMenuItem,
            this.快捷键说明ToolStripMenuItem,
            this.查看文件信息ToolStripMenuItem,
            this.查看帮助F1ToolStripMenuItem,
            this.测试功能ToolStripMenuItem});
            this.帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
            this.帮助ToolStripMenuItem.Size = new System.Drawing.Size(61, 21);
            this.帮助ToolStripMenuItem.Text = "帮助(&H)";
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.关于ToolStripMenuItem.Text = "关于";
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // 更新说明ToolStripMenuItem
            // 
            this.更新说明ToolStripMenuItem.Name = "更新说明ToolStripMenuItem";
            this.更新说明ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.更新说明ToolStripMenuItem.Text = "更新说明";
            this.更新说明ToolStripMenuItem.Click += new System.EventHandler(this.更新说明ToolStripMenuItem_Click);
            // 
            // 快捷键说明ToolStripMenuItem
            // 
            this.快捷键说明ToolStripMenuItem.Name = "快捷键说明ToolStripMenuItem";
            this.快捷键说明ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.快捷键说明ToolStripMenuItem.Text = "快捷键说明";
            this.快捷键说明ToolStripMenuItem.Click += new System.EventHandler(this.快捷键说明ToolStripMenuItem_Click);
            // 
            // 查看文件信息ToolStripMenuItem
            // 
            this.查看文件信息ToolStripMenuItem.Name = "查看文件信息ToolStripMenuItem";
            this.查看文件信息ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.查看文件信息ToolStripMenuItem.Text = "查看文件信息";
            this.查看文件信息ToolStripMenuItem.Click += new System.EventHandler(this.查看文件信息ToolStripMenuItem_Click);
            // 
            // 查看帮助F1ToolStripMenuItem
            // 
            this.查看帮助F1ToolStripMenuItem.Name = "查看帮助F1ToolStripMenuItem";
            this.查看帮助F1ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.查看帮助F1ToolStripMenuItem.Text = "查看帮助(F1)";
            this.查看帮助F1ToolStripMenuItem.Click += new System.EventHandler(this.查看帮助F1ToolStripMenuItem_Click);
            // 
            // 测试功能ToolStripMenuItem
            // 
            this.测试功能ToolStripMenuItem.Name = "测试功能ToolStripMenuItem";
            this.测试功能ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.测试功能ToolStripMenuItem.Text = "测试功能";
            this.测试功能ToolStripMenuItem.Click += new System.EventHandler(this.测试功能ToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 749);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1106, 25);
            this.toolStrip1.TabIndex = 14;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(96, 22);
            this.toolStripLabel1.Text = "toolStripLabel1";
            // 
            // tabControl1
            // 
            this.tabControl1.AllowDrop = true;
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 62);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1106, 687);
            this.tabControl1.TabIndex = 15;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关闭ToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 26);
            // 
            // 关闭ToolStripMenuItem1
            // 
            this.关闭ToolStripMenuItem1.Name = "关闭ToolStripMenuItem1";
            this.关闭ToolStripMenuItem1.Size = new System.Drawing.Size(100, 22);
            this.关闭ToolStripMenuItem1.Text = "关闭";
            // 
            // FormParent
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1106, 774);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panel1);
            this.Name = "FormParent";
            this.Text = "龙华云锦安装算量软件";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormParent_FormClosing);
            this.Load += new System.EventHandler(this.FormParent_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Refresh)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
