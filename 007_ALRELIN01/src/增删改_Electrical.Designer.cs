namespace ALRELIN._0._1
{
    partial class 增删改_Electrical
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
            this.label2 = new System.Windows.Forms.Label();
            this.txt_newprojectname = new System.Windows.Forms.TextBox();
            this.bt_update = new System.Windows.Forms.Button();
            this.bt_delete = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.dgv_data = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.反查到CADToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_data)).BeginInit();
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
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txt_newprojectname);
            this.groupBox1.Controls.Add(this.bt_update);
            this.groupBox1.Controls.Add(this.bt_delete);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(684, 108);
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
            this.label4.Text = "原配电箱：";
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
            this.label1.Text = "新系统：";
            // 
            // com_newsystemname
            // 
            this.com_newsystemname.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_newsystemname.Location = new System.Drawing.Point(80, 48);
            this.com_newsystemname.Name = "com_newsystemname";
            this.com_newsystemname.Size = new System.Drawing.Size(160, 21);
            this.com_newsystemname.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(256, 52);
            this.label2.Name = "label2";
            this.label2.Text = "新配电箱：";
            // 
            // txt_newprojectname
            // 
            this.txt_newprojectname.Location = new System.Drawing.Point(336, 48);
            this.txt_newprojectname.Name = "txt_newprojectname";
            this.txt_newprojectname.Size = new System.Drawing.Size(200, 21);
            this.txt_newprojectname.TabIndex = 3;
            // 
            // bt_update
            // 
            this.bt_update.Location = new System.Drawing.Point(560, 18);
            this.bt_update.Name = "bt_update";
            this.bt_update.Size = new System.Drawing.Size(100, 25);
            this.bt_update.TabIndex = 4;
            this.bt_update.Text = "修改";
            this.bt_update.Click += new System.EventHandler(this.bt_update_Click);
            // 
            // bt_delete
            // 
            this.bt_delete.Location = new System.Drawing.Point(560, 46);
            this.bt_delete.Name = "bt_delete";
            this.bt_delete.Size = new System.Drawing.Size(100, 25);
            this.bt_delete.TabIndex = 5;
            this.bt_delete.Text = "删除";
            this.bt_delete.Click += new System.EventHandler(this.bt_delete_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 80);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(648, 16);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.dgv_data);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 108);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(684, 353);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "回路";
            // 
            // dgv_data
            // 
            this.dgv_data.AllowUserToAddRows = false;
            this.dgv_data.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv_data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_data.Name = "dgv_data";
            this.dgv_data.ReadOnly = true;
            this.dgv_data.TabIndex = 0;
            this.dgv_data.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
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
            // 增删改_Electrical
            // 
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Name = "增删改_Electrical";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "修改/删除";
            this.Load += new System.EventHandler(this.增删改_Electrical_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_data)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
