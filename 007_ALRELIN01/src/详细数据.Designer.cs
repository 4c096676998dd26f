namespace ALRELIN._0._1
{
    partial class 详细数据
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(详细数据));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.查询所有ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查询所选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.图纸名 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.数据源 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.数据 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.系统名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.工程名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.图纸名,
            this.数据源,
            this.数据,
            this.系统名称,
            this.工程名称});
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersWidth = 35;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(642, 260);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView1_RowPostPaint);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.查询所有ToolStripMenuItem,
            this.查询所选ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 48);
            // 
            // 查询所有ToolStripMenuItem
            // 
            this.查询所有ToolStripMenuItem.Name = "查询所有ToolStripMenuItem";
            this.查询所有ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.查询所有ToolStripMenuItem.Text = "查询所有";
            this.查询所有ToolStripMenuItem.Click += new System.EventHandler(this.查询所有ToolStripMenuItem_Click);
            // 
            // 查询所选ToolStripMenuItem
            // 
            this.查询所选ToolStripMenuItem.Name = "查询所选ToolStripMenuItem";
            this.查询所选ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.查询所选ToolStripMenuItem.Text = "查询所选";
            this.查询所选ToolStripMenuItem.Click += new System.EventHandler(this.查询所选ToolStripMenuItem_Click);
            // 
            // 图纸名
            // 
            this.图纸名.HeaderText = "图纸名";
            this.图纸名.Name = "图纸名";
            this.图纸名.ReadOnly = true;
            this.图纸名.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.图纸名.Width = 150;
            // 
            // 数据源
            // 
            this.数据源.HeaderText = "数据源";
            this.数据源.Name = "数据源";
            this.数据源.ReadOnly = true;
            // 
            // 数据
            // 
            this.数据.HeaderText = "数据";
            this.数据.Name = "数据";
            this.数据.ReadOnly = true;
            this.数据.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.数据.Width = 150;
            // 
            // 系统名称
            // 
            this.系统名称.HeaderText = "系统名称";
            this.系统名称.Name = "系统名称";
            this.系统名称.ReadOnly = true;
            // 
            // 工程名称
            // 
            this.工程名称.HeaderText = "工程名称";
            this.工程名称.Name = "工程名称";
            this.工程名称.ReadOnly = true;
            // 
            // 详细数据
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 260);
            this.Controls.Add(this.dataGridView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "详细数据";
            this.Text = "详细数据";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 查询所有ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 查询所选ToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn 图纸名;
        private System.Windows.Forms.DataGridViewTextBoxColumn 数据源;
        private System.Windows.Forms.DataGridViewTextBoxColumn 数据;
        private System.Windows.Forms.DataGridViewTextBoxColumn 系统名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 工程名称;
    }
}
