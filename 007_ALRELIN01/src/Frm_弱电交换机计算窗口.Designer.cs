namespace ALRELIN._0._1
{
    partial class Frm_弱电交换机计算窗口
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txt_Multiple = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.ck_光电互转 = new System.Windows.Forms.CheckBox();
            this.ck_考虑成本 = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tp_光纤配线架 = new System.Windows.Forms.TabPage();
            this.dgv_光纤配线架 = new System.Windows.Forms.DataGridView();
            this.tp_光纤收发器 = new System.Windows.Forms.TabPage();
            this.dgv_光纤收发器 = new System.Windows.Forms.DataGridView();
            this.tp_交换机 = new System.Windows.Forms.TabPage();
            this.dgv_交换机 = new System.Windows.Forms.DataGridView();
            this.tp_POE交换机 = new System.Windows.Forms.TabPage();
            this.dgv_POE交换机 = new System.Windows.Forms.DataGridView();
            this.tp_路由器 = new System.Windows.Forms.TabPage();
            this.dgv_路由器 = new System.Windows.Forms.DataGridView();
            this.tp_核心交换机 = new System.Windows.Forms.TabPage();
            this.dgv_核心交换机 = new System.Windows.Forms.DataGridView();
            this.tp_网络配线架 = new System.Windows.Forms.TabPage();
            this.dgv_网络配线架 = new System.Windows.Forms.DataGridView();
            this.tp_语音配线架 = new System.Windows.Forms.TabPage();
            this.dgv_语音配线架 = new System.Windows.Forms.DataGridView();
            this.tp_机柜 = new System.Windows.Forms.TabPage();
            this.dgv_机柜 = new System.Windows.Forms.DataGridView();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.comboBox1);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.txt_Multiple);
            this.panel2.Controls.Add(this.button3);
            this.panel2.Controls.Add(this.checkBox1);
            this.panel2.Controls.Add(this.button2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(820, 34);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 10);
            this.label3.Name = "label3";
            this.label3.Text = "项目名称";
            this.comboBox1.Location = new System.Drawing.Point(66, 6);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(150, 20);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.comboBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBox1_MouseClick);
            this.button1.Location = new System.Drawing.Point(222, 5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(60, 23);
            this.button1.Text = "重命名";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(292, 10);
            this.label1.Name = "label1";
            this.label1.Text = "倍数";
            this.txt_Multiple.Location = new System.Drawing.Point(326, 6);
            this.txt_Multiple.Name = "txt_Multiple";
            this.txt_Multiple.Size = new System.Drawing.Size(120, 21);
            this.txt_Multiple.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseDoubleClick);
            this.button3.Location = new System.Drawing.Point(452, 5);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(70, 23);
            this.button3.Text = "详细数据";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(532, 9);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Text = "置顶";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            this.button2.Location = new System.Drawing.Point(600, 5);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(60, 23);
            this.button2.Text = "保存";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ck_考虑成本);
            this.panel1.Controls.Add(this.ck_光电互转);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(820, 110);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.textBox4);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.textBox3);
            this.groupBox1.Location = new System.Drawing.Point(6, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(250, 100);
            this.groupBox1.Text = "光纤/语音";
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(10, 20);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Text = "单模";
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(80, 20);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Text = "多模";
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 48);
            this.label4.Name = "label4";
            this.label4.Text = "光纤芯数";
            this.textBox4.Location = new System.Drawing.Point(90, 44);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(150, 21);
            this.textBox4.TextChanged += new System.EventHandler(this.textBox4_TextChanged);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 74);
            this.label5.Name = "label5";
            this.label5.Text = "语音大对数";
            this.textBox3.Location = new System.Drawing.Point(90, 70);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(150, 21);
            this.textBox3.TextChanged += new System.EventHandler(this.textBox3_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.textBox6);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.textBox7);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.textBox8);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.textBox1);
            this.groupBox2.Location = new System.Drawing.Point(262, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(440, 100);
            this.groupBox2.Text = "终端点";
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 22);
            this.label7.Name = "label7";
            this.label7.Text = "网口终端点";
            this.textBox6.Location = new System.Drawing.Point(90, 18);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new System.Drawing.Size(120, 21);
            this.textBox6.TextChanged += new System.EventHandler(this.textBox6_TextChanged);
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(220, 22);
            this.label9.Name = "label9";
            this.label9.Text = "无线AP终端点";
            this.textBox7.Location = new System.Drawing.Point(310, 18);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(120, 21);
            this.textBox7.TextChanged += new System.EventHandler(this.textBox7_TextChanged);
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 52);
            this.label8.Name = "label8";
            this.label8.Text = "语音终端点";
            this.textBox8.Location = new System.Drawing.Point(90, 48);
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new System.Drawing.Size(120, 21);
            this.textBox8.TextChanged += new System.EventHandler(this.textBox8_TextChanged);
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(220, 52);
            this.label6.Name = "label6";
            this.label6.Text = "监控点数";
            this.textBox1.Location = new System.Drawing.Point(310, 48);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(120, 21);
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // ck_光电互转 / ck_考虑成本: ck_CheckedChanged tells them apart by Tag
            // 
            this.ck_光电互转.AutoSize = true;
            this.ck_光电互转.Location = new System.Drawing.Point(712, 22);
            this.ck_光电互转.Name = "ck_光电互转";
            this.ck_光电互转.Tag = "光电互转";
            this.ck_光电互转.Text = "光电互转";
            this.ck_光电互转.CheckedChanged += new System.EventHandler(this.ck_CheckedChanged);
            this.ck_考虑成本.AutoSize = true;
            this.ck_考虑成本.Location = new System.Drawing.Point(712, 52);
            this.ck_考虑成本.Name = "ck_考虑成本";
            this.ck_考虑成本.Tag = "考虑成本";
            this.ck_考虑成本.Text = "考虑成本";
            this.ck_考虑成本.CheckedChanged += new System.EventHandler(this.ck_CheckedChanged);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // tabControl1: LoadUI finds each tab by Name, AddDics keys it by TabIndex
            // 
            this.tabControl1.Controls.Add(this.tp_光纤配线架);
            this.tabControl1.Controls.Add(this.tp_光纤收发器);
            this.tabControl1.Controls.Add(this.tp_交换机);
            this.tabControl1.Controls.Add(this.tp_POE交换机);
            this.tabControl1.Controls.Add(this.tp_路由器);
            this.tabControl1.Controls.Add(this.tp_核心交换机);
            this.tabControl1.Controls.Add(this.tp_网络配线架);
            this.tabControl1.Controls.Add(this.tp_语音配线架);
            this.tabControl1.Controls.Add(this.tp_机柜);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            InitializeTab(this.tp_光纤配线架, this.dgv_光纤配线架, "tp_光纤配线架", "光纤配线架", 0);
            InitializeTab(this.tp_光纤收发器, this.dgv_光纤收发器, "tp_光纤收发器", "光纤收发器", 1);
            InitializeTab(this.tp_交换机, this.dgv_交换机, "tp_交换机", "交换机", 2);
            InitializeTab(this.tp_POE交换机, this.dgv_POE交换机, "tp_POE交换机", "POE交换机", 3);
            InitializeTab(this.tp_路由器, this.dgv_路由器, "tp_路由器", "路由器", 4);
            InitializeTab(this.tp_核心交换机, this.dgv_核心交换机, "tp_核心交换机", "核心交换机", 5);
            InitializeTab(this.tp_网络配线架, this.dgv_网络配线架, "tp_网络配线架", "网络配线架", 6);
            InitializeTab(this.tp_语音配线架, this.dgv_语音配线架, "tp_语音配线架", "语音配线架", 7);
            InitializeTab(this.tp_机柜, this.dgv_机柜, "tp_机柜", "机柜", 8);
            this.dgv_机柜.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_机柜_CellClick);
            // 
            // Frm_弱电交换机计算窗口
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(820, 520);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "Frm_弱电交换机计算窗口";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "弱电交换机计算窗口";
            this.Activated += new System.EventHandler(this.Frm_弱电交换机计算窗口_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_弱电交换机计算窗口_FormClosing);
            this.Load += new System.EventHandler(this.Frm_弱电交换机计算窗口_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One tab page holding one grid, with the grid's editing and delete-key handlers.
        /// </summary>
        private void InitializeTab(System.Windows.Forms.TabPage tabpage, System.Windows.Forms.DataGridView dgv, string name, string text, int tabindex)
        {
            tabpage.Controls.Add(dgv);
            tabpage.Name = name;
            tabpage.TabIndex = tabindex;
            tabpage.Text = text;
            tabpage.UseVisualStyleBackColor = true;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            dgv.Name = name.Replace("tp_", "dgv_");
            dgv.RowTemplate.Height = 23;
            dgv.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_CellBeginEdit);
            dgv.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellEndEdit);
            dgv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_KeyDown);
        }

        #endregion
    }
}
