namespace ALRELIN._0._1
{
    partial class 附属工程
    {
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SplitContainer = new System.Windows.Forms.SplitContainer();
            this.Tree_System = new System.Windows.Forms.TreeView();
            this.Panel_Data = new System.Windows.Forms.Panel();
            this.Panel_Function = new System.Windows.Forms.Panel();
            this.lb_Title = new System.Windows.Forms.Label();
            this.btn_RefreshData = new System.Windows.Forms.Button();
            this.btn_InsertData = new System.Windows.Forms.Button();
            this.btn_Clear = new System.Windows.Forms.Button();
            this.Panel_Head = new System.Windows.Forms.Panel();
            this.Group_Water = new System.Windows.Forms.GroupBox();
            this.土方 = new System.Windows.Forms.CheckBox();
            this.刷油 = new System.Windows.Forms.CheckBox();
            this.防腐 = new System.Windows.Forms.CheckBox();
            this.压槽 = new System.Windows.Forms.CheckBox();
            this.管道支架 = new System.Windows.Forms.CheckBox();
            this.管道支架带保温 = new System.Windows.Forms.CheckBox();
            this.管道保温 = new System.Windows.Forms.CheckBox();
            this.Group_Wind = new System.Windows.Forms.GroupBox();
            this.风管保温 = new System.Windows.Forms.CheckBox();
            this.风系统调试 = new System.Windows.Forms.CheckBox();
            this.风口风阀扣减 = new System.Windows.Forms.CheckBox();
            this.风管下喷头计算 = new System.Windows.Forms.CheckBox();
            this.Group_Electric = new System.Windows.Forms.GroupBox();
            this.桥架支架 = new System.Windows.Forms.CheckBox();
            this.电气其他部分 = new System.Windows.Forms.CheckBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SplitContainer.Panel1.SuspendLayout();
            this.SplitContainer.Panel2.SuspendLayout();
            this.SplitContainer.SuspendLayout();
            this.Panel_Function.SuspendLayout();
            this.Panel_Head.SuspendLayout();
            this.SuspendLayout();
            // 
            // SplitContainer
            // 
            this.SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer.Name = "SplitContainer";
            this.SplitContainer.Panel1.Controls.Add(this.Tree_System);
            this.SplitContainer.Panel2.Controls.Add(this.Panel_Data);
            this.SplitContainer.Panel2.Controls.Add(this.Panel_Function);
            this.SplitContainer.Panel2.Controls.Add(this.Panel_Head);
            this.SplitContainer.Size = new System.Drawing.Size(1100, 650);
            this.SplitContainer.SplitterDistance = 220;
            // 
            // Tree_System
            // 
            this.Tree_System.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Tree_System.Name = "Tree_System";
            this.Tree_System.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.Tree_System_NodeMouseClick);
            this.Tree_System.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.Tree_System_NodeMouseDoubleClick);
            // 
            // Panel_Data
            // 
            this.Panel_Data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel_Data.Name = "Panel_Data";
            // 
            // Panel_Function
            // 
            this.Panel_Function.Controls.Add(this.lb_Title);
            this.Panel_Function.Controls.Add(this.btn_RefreshData);
            this.Panel_Function.Controls.Add(this.btn_InsertData);
            this.Panel_Function.Controls.Add(this.btn_Clear);
            this.Panel_Function.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel_Function.Height = 32;
            this.Panel_Function.Name = "Panel_Function";
            // 
            // lb_Title
            // 
            this.lb_Title.AutoSize = true;
            this.lb_Title.Location = new System.Drawing.Point(6, 10);
            this.lb_Title.Name = "lb_Title";
            // 
            // btn_RefreshData
            // 
            this.btn_RefreshData.Location = new System.Drawing.Point(300, 4);
            this.btn_RefreshData.Name = "btn_RefreshData";
            this.btn_RefreshData.Size = new System.Drawing.Size(90, 24);
            this.btn_RefreshData.Text = "刷新数据";
            this.btn_RefreshData.Click += new System.EventHandler(this.btn_RefreshData_Click);
            // 
            // btn_InsertData
            // 
            this.btn_InsertData.Location = new System.Drawing.Point(396, 4);
            this.btn_InsertData.Name = "btn_InsertData";
            this.btn_InsertData.Size = new System.Drawing.Size(90, 24);
            this.btn_InsertData.Text = "植入数据";
            // 
            // btn_Clear
            // 
            this.btn_Clear.Location = new System.Drawing.Point(492, 4);
            this.btn_Clear.Name = "btn_Clear";
            this.btn_Clear.Size = new System.Drawing.Size(90, 24);
            this.btn_Clear.Text = "清空";
            this.btn_Clear.Click += new System.EventHandler(this.btn_Clear_Click);
            // 
            // Panel_Head
            // 
            this.Panel_Head.Controls.Add(this.Group_Electric);
            this.Panel_Head.Controls.Add(this.Group_Wind);
            this.Panel_Head.Controls.Add(this.Group_Water);
            this.Panel_Head.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel_Head.Height = 70;
            this.Panel_Head.Name = "Panel_Head";
            // 
            // Group_Water
            // 
            this.Group_Water.Controls.Add(this.土方);
            this.Group_Water.Controls.Add(this.刷油);
            this.Group_Water.Controls.Add(this.防腐);
            this.Group_Water.Controls.Add(this.压槽);
            this.Group_Water.Controls.Add(this.管道支架);
            this.Group_Water.Controls.Add(this.管道支架带保温);
            this.Group_Water.Controls.Add(this.管道保温);
            this.Group_Water.Dock = System.Windows.Forms.DockStyle.Left;
            this.Group_Water.Name = "Group_Water";
            this.Group_Water.Text = "给排水";
            this.Group_Water.Width = 430;
            // 
            // Group_Wind
            // 
            this.Group_Wind.Controls.Add(this.风管保温);
            this.Group_Wind.Controls.Add(this.风系统调试);
            this.Group_Wind.Controls.Add(this.风口风阀扣减);
            this.Group_Wind.Controls.Add(this.风管下喷头计算);
            this.Group_Wind.Dock = System.Windows.Forms.DockStyle.Left;
            this.Group_Wind.Name = "Group_Wind";
            this.Group_Wind.Text = "通风排烟";
            this.Group_Wind.Width = 260;
            // 
            // Group_Electric
            // 
            this.Group_Electric.Controls.Add(this.桥架支架);
            this.Group_Electric.Controls.Add(this.电气其他部分);
            this.Group_Electric.Dock = System.Windows.Forms.DockStyle.Left;
            this.Group_Electric.Name = "Group_Electric";
            this.Group_Electric.Text = "电气";
            this.Group_Electric.Width = 180;
            // 
            // 复选框：Name 与规则项名称一致，Text 为显示名称
            // 
            System.Windows.Forms.CheckBox[] checks = new System.Windows.Forms.CheckBox[] { this.土方, this.刷油, this.防腐, this.压槽, this.管道支架, this.管道支架带保温, this.管道保温, this.风管保温, this.风系统调试, this.风口风阀扣减, this.风管下喷头计算, this.桥架支架, this.电气其他部分 };
            string[] names = new string[] { "土方", "刷油", "防腐", "压槽", "管道支架", "管道支架带保温", "管道保温", "风管保温", "风系统调试", "风口风阀扣减", "风管下喷头计算", "桥架支架", "电气其他部分" };
            for (int i = 0; i < checks.Length; i++)
            {
                int index = checks[i].Parent.Controls.GetChildIndex(checks[i]);
                checks[i].AutoSize = true;
                checks[i].Location = new System.Drawing.Point(8 + (index % 4) * 105, 18 + (index / 4) * 22);
                checks[i].Name = names[i];
                checks[i].Text = names[i];
            }
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "附属工程";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // 附属工程
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 650);
            this.Controls.Add(this.SplitContainer);
            this.Name = "附属工程";
            this.Text = "附属工程";
            this.SplitContainer.Panel1.ResumeLayout(false);
            this.SplitContainer.Panel2.ResumeLayout(false);
            this.SplitContainer.ResumeLayout(false);
            this.Panel_Function.ResumeLayout(false);
            this.Panel_Function.PerformLayout();
            this.Panel_Head.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
