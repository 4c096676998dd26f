namespace ALRELIN._0._1
{
    partial class OtherContainer
    {
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Paner_Parent = new System.Windows.Forms.Panel();
            this.dgv_Data = new System.Windows.Forms.DataGridView();
            this.工程名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.源数据 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.查看计算式ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Panel_KeyOperation = new System.Windows.Forms.Panel();
            this.Dgv_Operation = new System.Windows.Forms.DataGridView();
            this.确认 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.做法 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button4 = new System.Windows.Forms.Button();
            this.Panel_KeyParent = new System.Windows.Forms.Panel();
            this.Panel_Key = new System.Windows.Forms.Panel();
            this.PanelHead = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.Check_Parent = new System.Windows.Forms.CheckBox();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Dgv_Operation)).BeginInit();
            this.SuspendLayout();
            // 
            // Paner_Parent
            // 
            this.Paner_Parent.Controls.Add(this.dgv_Data);
            this.Paner_Parent.Controls.Add(this.Panel_KeyOperation);
            this.Paner_Parent.Controls.Add(this.Panel_KeyParent);
            this.Paner_Parent.Controls.Add(this.PanelHead);
            this.Paner_Parent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Paner_Parent.Name = "Paner_Parent";
            // 
            // dgv_Data
            // 
            this.dgv_Data.AllowUserToAddRows = false;
            this.dgv_Data.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Data.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.工程名称, this.源数据 });
            this.dgv_Data.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv_Data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Data.Name = "dgv_Data";
            this.dgv_Data.RowHeadersWidth = 50;
            this.dgv_Data.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Data_CellEndEdit);
            this.dgv_Data.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Dgv_CellMouseClick);
            this.dgv_Data.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
            this.dgv_Data.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_Data_KeyDown);
            // 
            // 工程名称
            // 
            this.工程名称.HeaderText = "工程名称";
            this.工程名称.Name = "工程名称";
            this.工程名称.Width = 200;
            // 
            // 源数据
            // 
            this.源数据.HeaderText = "源数据";
            this.源数据.Name = "源数据";
            this.源数据.Width = 200;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.查看计算式ToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // 查看计算式ToolStripMenuItem
            // 
            this.查看计算式ToolStripMenuItem.Name = "查看计算式ToolStripMenuItem";
            this.查看计算式ToolStripMenuItem.Text = "查看计算式";
            this.查看计算式ToolStripMenuItem.Click += new System.EventHandler(this.查看计算式ToolStripMenuItem_Click);
            // 
            // Panel_KeyOperation
            // 
            this.Panel_KeyOperation.Controls.Add(this.Dgv_Operation);
            this.Panel_KeyOperation.Controls.Add(this.panel1);
            this.Panel_KeyOperation.Dock = System.Windows.Forms.DockStyle.Left;
            this.Panel_KeyOperation.Name = "Panel_KeyOperation";
            this.Panel_KeyOperation.Width = 240;
            // 
            // Dgv_Operation
            // 
            this.Dgv_Operation.AllowUserToAddRows = false;
            this.Dgv_Operation.BackgroundColor = System.Drawing.Color.White;
            this.Dgv_Operation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.确认, this.做法 });
            this.Dgv_Operation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Dgv_Operation.Name = "Dgv_Operation";
            this.Dgv_Operation.RowHeadersVisible = false;
            this.Dgv_Operation.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Dgv_Operation_CellContentClick);
            // 
            // 确认
            // 
            this.确认.HeaderText = "确认";
            this.确认.Name = "确认";
            this.确认.Width = 40;
            // 
            // 做法
            // 
            this.做法.HeaderText = "做法";
            this.做法.Name = "做法";
            this.做法.ReadOnly = true;
            this.做法.Width = 180;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Height = 30;
            this.panel1.Name = "panel1";
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(3, 3);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.Text = "删除";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // Panel_KeyParent
            // 
            this.Panel_KeyParent.Controls.Add(this.Panel_Key);
            this.Panel_KeyParent.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel_KeyParent.Height = 30;
            this.Panel_KeyParent.Name = "Panel_KeyParent";
            // 
            // Panel_Key
            // 
            this.Panel_Key.AutoScroll = true;
            this.Panel_Key.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel_Key.Name = "Panel_Key";
            // 
            // PanelHead
            // 
            this.PanelHead.Controls.Add(this.label1);
            this.PanelHead.Controls.Add(this.Check_Parent);
            this.PanelHead.Controls.Add(this.linkLabel2);
            this.PanelHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelHead.Height = 26;
            this.PanelHead.Name = "PanelHead";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Text = "关键字：";
            // 
            // Check_Parent
            // 
            this.Check_Parent.AutoSize = true;
            this.Check_Parent.Location = new System.Drawing.Point(70, 5);
            this.Check_Parent.Name = "Check_Parent";
            this.Check_Parent.Text = "全选";
            this.Check_Parent.CheckedChanged += new System.EventHandler(this.Check_Parent_CheckedChanged);
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Location = new System.Drawing.Point(140, 7);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Text = "计算规则";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // OtherContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Paner_Parent);
            this.Name = "OtherContainer";
            this.Size = new System.Drawing.Size(860, 560);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Dgv_Operation)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
