namespace ALRELIN._0._1
{
    partial class 增删改_Water
    {
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_oldsystemname = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.com_oldprojectname = new UtilityLibrary.Combos.CheckCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.com_newsystemname = new System.Windows.Forms.ComboBox();
            this.bt_delete = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.反查到CADToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txt_oldsystemname);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.com_oldprojectname);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.com_newsystemname);
            this.groupBox1.Controls.Add(this.bt_delete);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(684, 80);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 24);
            this.label3.Name = "label3";
            this.label3.Text = "原系统：";
            // 
            // txt_oldsystemname
            // 
            this.txt_oldsystemname.Location = new System.Drawing.Point(80, 20);
            this.txt_oldsystemname.Name = "txt_oldsystemname";
            this.txt_oldsystemname.ReadOnly = true;
            this.txt_oldsystemname.Size = new System.Drawing.Size(160, 21);
            this.txt_oldsystemname.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(256, 24);
            this.label4.Name = "label4";
            this.label4.Text = "工程名称：";
            // 
            // com_oldprojectname
            // 
            this.com_oldprojectname.Location = new System.Drawing.Point(336, 20);
            this.com_oldprojectname.Name = "com_oldprojectname";
            this.com_oldprojectname.Size = new System.Drawing.Size(200, 21);
            this.com_oldprojectname.TabIndex = 1;
            this.com_oldprojectname.DataFill += this.com_oldprojectname_DataFill;
            this.com_oldprojectname.DropDownHided += this.com_oldprojectname_DropDownHided;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 52);
            this.label1.Name = "label1";
            this.label1.Text = "系统：";
            // 
            // com_newsystemname
            // 
            this.com_newsystemname.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_newsystemname.Location = new System.Drawing.Point(80, 48);
            this.com_newsystemname.Name = "com_newsystemname";
            this.com_newsystemname.Size = new System.Drawing.Size(160, 21);
            this.com_newsystemname.TabIndex = 2;
            // 
            // bt_delete
            // 
            this.bt_delete.Location = new System.Drawing.Point(560, 18);
            this.bt_delete.Name = "bt_delete";
            this.bt_delete.Size = new System.Drawing.Size(100, 25);
            this.bt_delete.TabIndex = 3;
            this.bt_delete.Text = "删除";
            this.bt_delete.Click += new System.EventHandler(this.bt_delete_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.dataGridView1);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 80);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(684, 381);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "数据";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.反查到CADToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // 反查到CADToolStripMenuItem
            // 
            this.反查到CADToolStripMenuItem.Name = "反查到CADToolStripMenuItem";
            this.反查到CADToolStripMenuItem.Text = "反查到CAD";
            this.反查到CADToolStripMenuItem.Click += new System.EventHandler(this.反查到CADToolStripMenuItem_Click);
            // 
            // 增删改_Water
            // 
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Name = "增删改_Water";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "复制/删除";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
