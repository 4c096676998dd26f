namespace ALRELIN._0._1
{
    partial class 计算规则表
    {
        void InitializeComponent()
        {
            this.dgv_PontRack = new System.Windows.Forms.DataGridView();
            this.group_PontRackType = new System.Windows.Forms.GroupBox();
            this.rd6 = new System.Windows.Forms.RadioButton();
            this.rd5 = new System.Windows.Forms.RadioButton();
            this.tx_PontHeight = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.p_PontRack = new System.Windows.Forms.Panel();
            this.btn_PontRack = new System.Windows.Forms.Button();
            this.P_PipingRack = new System.Windows.Forms.Panel();
            this.btn_PipingRack = new System.Windows.Forms.Button();
            this.group_PipingRackType = new System.Windows.Forms.GroupBox();
            this.rd2 = new System.Windows.Forms.RadioButton();
            this.rd1 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.dgv_PipingRack = new System.Windows.Forms.DataGridView();
            this.tx_PipeHeight = new System.Windows.Forms.TextBox();
            this.p_Earth = new System.Windows.Forms.Panel();
            this.btn_Earth = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.dgv_Earth = new System.Windows.Forms.DataGridView();
            this.p_Brush = new System.Windows.Forms.Panel();
            this.btn_Brush = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.dgv_Brush = new System.Windows.Forms.DataGridView();
            this.p_KeepWarm = new System.Windows.Forms.Panel();
            this.btn_KeepWarm = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tx_Specification = new System.Windows.Forms.TextBox();
            this.tx_Condition = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.dgv_KeepWarm = new System.Windows.Forms.DataGridView();
            this.p_KeepWarmPipingRack = new System.Windows.Forms.Panel();
            this.btn_KeepWarmPipingRack = new System.Windows.Forms.Button();
            this.group_KeepWarmPipingRackType = new System.Windows.Forms.GroupBox();
            this.rd4 = new System.Windows.Forms.RadioButton();
            this.rd3 = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.dgv_KeepWarmPipingRack = new System.Windows.Forms.DataGridView();
            this.tx_PipeHeight1 = new System.Windows.Forms.TextBox();
            this.p_Aczolling = new System.Windows.Forms.Panel();
            this.btn_Acoziling = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.dgv_Aczoiling = new System.Windows.Forms.DataGridView();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.p_SprayerCalc = new System.Windows.Forms.Panel();
            this.btn_SprayerCount = new System.Windows.Forms.Button();
            this.tx_Pipe_Count = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.tx_Sprayer_Count = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tx_Sprayer_Width = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PontRack)).BeginInit();
            this.group_PontRackType.SuspendLayout();
            this.p_PontRack.SuspendLayout();
            this.P_PipingRack.SuspendLayout();
            this.group_PipingRackType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PipingRack)).BeginInit();
            this.p_Earth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Earth)).BeginInit();
            this.p_Brush.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Brush)).BeginInit();
            this.p_KeepWarm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_KeepWarm)).BeginInit();
            this.p_KeepWarmPipingRack.SuspendLayout();
            this.group_KeepWarmPipingRackType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_KeepWarmPipingRack)).BeginInit();
            this.p_Aczolling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Aczoiling)).BeginInit();
            this.panel8.SuspendLayout();
            this.p_SprayerCalc.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_PontRack
            // 
            this.dgv_PontRack.AllowUserToAddRows = false;
            this.dgv_PontRack.AllowUserToDeleteRows = false;
            this.dgv_PontRack.AllowUserToResizeRows = false;
            this.dgv_PontRack.BackgroundColor = System.Drawing.Color.White;
            this.dgv_PontRack.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_PontRack.Location = new System.Drawing.Point(3, 64);
            this.dgv_PontRack.Name = "dgv_PontRack";
            this.dgv_PontRack.RowHeadersWidth = 30;
            this.dgv_PontRack.RowTemplate.Height = 23;
            this.dgv_PontRack.Size = new System.Drawing.Size(376, 329);
            this.dgv_PontRack.TabIndex = 0;
            this.dgv_PontRack.RowPostPaint += dgv_RowPostPaint;
            // 
            // group_PontRackType
            // 
            this.group_PontRackType.Controls.Add(this.rd6);
            this.group_PontRackType.Controls.Add(this.rd5);
            this.group_PontRackType.Location = new System.Drawing.Point(5, 3);
            this.group_PontRackType.Name = "group_PontRackType";
            this.group_PontRackType.Size = new System.Drawing.Size(374, 55);
            this.group_PontRackType.TabIndex = 2;
            this.group_PontRackType.TabStop = false;
            this.group_PontRackType.Text = "支架类型";
            // 
            // rd6
            // 
            this.rd6.AutoSize = true;
            this.rd6.Location = new System.Drawing.Point(196, 24);
            this.rd6.Name = "rd6";
            this.rd6.Size = new System.Drawing.Size(95, 16);
            this.rd6.TabIndex = 1;
            this.rd6.TabStop = true;
            this.rd6.Text = "等边角钢支架";
            this.rd6.UseVisualStyleBackColor = true;
            this.rd6.CheckedChanged += Rd_Pont_CheckedChanged;
            // 
            // rd5
            // 
            this.rd5.AutoSize = true;
            this.rd5.Location = new System.Drawing.Point(18, 24);
            this.rd5.Name = "rd5";
            this.rd5.Size = new System.Drawing.Size(119, 16);
            this.rd5.TabIndex = 0;
            this.rd5.TabStop = true;
            this.rd5.Text = "通丝螺杆吊臂支架";
            this.rd5.UseVisualStyleBackColor = true;
            this.rd5.CheckedChanged += Rd_Pont_CheckedChanged;
            // 
            // tx_PontHeight
            // 
            this.tx_PontHeight.Location = new System.Drawing.Point(99, 413);
            this.tx_PontHeight.Name = "tx_PontHeight";
            this.tx_PontHeight.Size = new System.Drawing.Size(78, 21);
            this.tx_PontHeight.TabIndex = 3;
            this.tx_PontHeight.TextChanged += tx_PontHeight_TextChanged;
            this.tx_PontHeight.KeyDown += tx_PontHeight_KeyDown;
            this.tx_PontHeight.KeyPress += tx_KeyPress;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 416);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "距顶高度(m)：";
            // 
            // p_PontRack
            // 
            this.p_PontRack.Controls.Add(this.btn_PontRack);
            this.p_PontRack.Controls.Add(this.group_PontRackType);
            this.p_PontRack.Controls.Add(this.label1);
            this.p_PontRack.Controls.Add(this.dgv_PontRack);
            this.p_PontRack.Controls.Add(this.tx_PontHeight);
            this.p_PontRack.Location = new System.Drawing.Point(1179, 479);
            this.p_PontRack.Name = "p_PontRack";
            this.p_PontRack.Size = new System.Drawing.Size(383, 462);
            this.p_PontRack.TabIndex = 5;
            this.p_PontRack.Visible = false;
            // 
            // btn_PontRack
            // 
            this.btn_PontRack.Location = new System.Drawing.Point(292, 411);
            this.btn_PontRack.Name = "btn_PontRack";
            this.btn_PontRack.Size = new System.Drawing.Size(75, 23);
            this.btn_PontRack.TabIndex = 4;
            this.btn_PontRack.Text = "确定";
            this.btn_PontRack.UseVisualStyleBackColor = true;
            this.btn_PontRack.Click +=btn_Click;
            // 
            // P_PipingRack
            // 
            this.P_PipingRack.Controls.Add(this.btn_PipingRack);
            this.P_PipingRack.Controls.Add(this.group_PipingRackType);
            this.P_PipingRack.Controls.Add(this.label2);
            this.P_PipingRack.Controls.Add(this.dgv_PipingRack);
            this.P_PipingRack.Controls.Add(this.tx_PipeHeight);
            this.P_PipingRack.Location = new System.Drawing.Point(1179, 5);
            this.P_PipingRack.Name = "P_PipingRack";
            this.P_PipingRack.Size = new System.Drawing.Size(383, 462);
            this.P_PipingRack.TabIndex = 6;
            this.P_PipingRack.Visible = false;
            // 
            // btn_PipingRack
            // 
            this.btn_PipingRack.Location = new System.Drawing.Point(292, 411);
            this.btn_PipingRack.Name = "btn_PipingRack";
            this.btn_PipingRack.Size = new System.Drawing.Size(75, 23);
            this.btn_PipingRack.TabIndex = 6;
            this.btn_PipingRack.Text = "确定";
            this.btn_PipingRack.UseVisualStyleBackColor = true;
            this.btn_PipingRack.Click +=btn_Click;
            // 
            // group_PipingRackType
            // 
            this.group_PipingRackType.Controls.Add(this.rd2);
            this.group_PipingRackType.Controls.Add(this.rd1);
            this.group_PipingRackType.Location = new System.Drawing.Point(5, 3);
            this.group_PipingRackType.Name = "group_PipingRackType";
            this.group_PipingRackType.Size = new System.Drawing.Size(374, 55);
            this.group_PipingRackType.TabIndex = 2;
            this.group_PipingRackType.TabStop = false;
            this.group_PipingRackType.Text = "支架类型";
            // 
            // rd2
            // 
            this.rd2.AutoSize = true;
            this.rd2.Location = new System.Drawing.Point(198, 24);
            this.rd2.Name = "rd2";
            this.rd2.Size = new System.Drawing.Size(71, 16);
            this.rd2.TabIndex = 1;
            this.rd2.TabStop = true;
            this.rd2.Text = "管道垂直";
            this.rd2.UseVisualStyleBackColor = true;
            this.rd2.CheckedChanged += Rd_Pipe_CheckedChanged;
            // 
            // rd1
            // 
            this.rd1.AutoSize = true;
            this.rd1.Location = new System.Drawing.Point(46, 24);
            this.rd1.Name = "rd1";
            this.rd1.Size = new System.Drawing.Size(71, 16);
            this.rd1.TabIndex = 0;
            this.rd1.TabStop = true;
            this.rd1.Text = "管道水平";
            this.rd1.UseVisualStyleBackColor = true;
            this.rd1.CheckedChanged += Rd_Pipe_CheckedChanged;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 417);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "距顶高度(m)：";
            // 
            // dgv_PipingRack
            // 
            this.dgv_PipingRack.AllowUserToAddRows = false;
            this.dgv_PipingRack.AllowUserToDeleteRows = false;
            this.dgv_PipingRack.AllowUserToResizeRows = false;
            this.dgv_PipingRack.BackgroundColor = System.Drawing.Color.White;
            this.dgv_PipingRack.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_PipingRack.Location = new System.Drawing.Point(3, 64);
            this.dgv_PipingRack.Name = "dgv_PipingRack";
            this.dgv_PipingRack.RowHeadersWidth = 30;
            this.dgv_PipingRack.RowTemplate.Height = 23;
            this.dgv_PipingRack.Size = new System.Drawing.Size(376, 329);
            this.dgv_PipingRack.TabIndex = 0;
            this.dgv_PipingRack.RowPostPaint += dgv_RowPostPaint;
            // 
            // tx_PipeHeight
            // 
            this.tx_PipeHeight.Location = new System.Drawing.Point(99, 413);
            this.tx_PipeHeight.Name = "tx_PipeHeight";
            this.tx_PipeHeight.Size = new System.Drawing.Size(78, 21);
            this.tx_PipeHeight.TabIndex = 3;
            this.tx_PipeHeight.TextChanged += tx_PipeHeight_TextChanged;
            this.tx_PipeHeight.KeyDown += tx_PipeHeight_KeyDown;
            this.tx_PipeHeight.KeyPress += tx_KeyPress;
            // 
            // p_Earth
            // 
            this.p_Earth.Controls.Add(this.btn_Earth);
            this.p_Earth.Controls.Add(this.button1);
            this.p_Earth.Controls.Add(this.label3);
            this.p_Earth.Controls.Add(this.dgv_Earth);
            this.p_Earth.Location = new System.Drawing.Point(6, 5);
            this.p_Earth.Name = "p_Earth";
            this.p_Earth.Size = new System.Drawing.Size(383, 462);
            this.p_Earth.TabIndex = 6;
            this.p_Earth.Visible = false;
            // 
            // btn_Earth
            // 
            this.btn_Earth.Location = new System.Drawing.Point(292, 411);
            this.btn_Earth.Name = "btn_Earth";
            this.btn_Earth.Size = new System.Drawing.Size(75, 23);
            this.btn_Earth.TabIndex = 3;
            this.btn_Earth.Text = "确定";
            this.btn_Earth.UseVisualStyleBackColor = true;
            this.btn_Earth.Click +=btn_Click;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(189, 417);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(76, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += button1_Click;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 413);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "说明：计算土方";
            // 
            // dgv_Earth
            // 
            this.dgv_Earth.AllowUserToAddRows = false;
            this.dgv_Earth.AllowUserToDeleteRows = false;
            this.dgv_Earth.AllowUserToResizeRows = false;
            this.dgv_Earth.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Earth.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Earth.Location = new System.Drawing.Point(3, 7);
            this.dgv_Earth.Name = "dgv_Earth";
            this.dgv_Earth.RowHeadersWidth = 30;
            this.dgv_Earth.RowTemplate.Height = 23;
            this.dgv_Earth.Size = new System.Drawing.Size(376, 386);
            this.dgv_Earth.TabIndex = 0;
            this.dgv_Earth.RowPostPaint += dgv_RowPostPaint;
            // 
            // p_Brush
            // 
            this.p_Brush.Controls.Add(this.btn_Brush);
            this.p_Brush.Controls.Add(this.label4);
            this.p_Brush.Controls.Add(this.dgv_Brush);
            this.p_Brush.Location = new System.Drawing.Point(401, 5);
            this.p_Brush.Name = "p_Brush";
            this.p_Brush.Size = new System.Drawing.Size(383, 462);
            this.p_Brush.TabIndex = 7;
            this.p_Brush.Visible = false;
            // 
            // btn_Brush
            // 
            this.btn_Brush.Location = new System.Drawing.Point(292, 411);
            this.btn_Brush.Name = "btn_Brush";
            this.btn_Brush.Size = new System.Drawing.Size(75, 23);
            this.btn_Brush.TabIndex = 8;
            this.btn_Brush.Text = "确定";
            this.btn_Brush.UseVisualStyleBackColor = true;
            this.btn_Brush.Click +=btn_Click;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 413);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(137, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "说明：计算表面积--刷油";
            // 
            // dgv_Brush
            // 
            this.dgv_Brush.AllowUserToAddRows = false;
            this.dgv_Brush.AllowUserToDeleteRows = false;
            this.dgv_Brush.AllowUserToResizeRows = false;
            this.dgv_Brush.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Brush.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Brush.Location = new System.Drawing.Point(3, 7);
            this.dgv_Brush.Name = "dgv_Brush";
            this.dgv_Brush.RowHeadersWidth = 30;
            this.dgv_Brush.RowTemplate.Height = 23;
            this.dgv_Brush.Size = new System.Drawing.Size(376, 386);
            this.dgv_Brush.TabIndex = 0;
            this.dgv_Brush.RowPostPaint += dgv_RowPostPaint;
            // 
            // p_KeepWarm
            // 
            this.p_KeepWarm.Controls.Add(this.btn_KeepWarm);
            this.p_KeepWarm.Controls.Add(this.label14);
            this.p_KeepWarm.Controls.Add(this.label13);
            this.p_KeepWarm.Controls.Add(this.label12);
            this.p_KeepWarm.Controls.Add(this.label11);
            this.p_KeepWarm.Controls.Add(this.tx_Specification);
            this.p_KeepWarm.Controls.Add(this.tx_Condition);
            this.p_KeepWarm.Controls.Add(this.label5);
            this.p_KeepWarm.Controls.Add(this.dgv_KeepWarm);
            this.p_KeepWarm.Location = new System.Drawing.Point(790, 5);
            this.p_KeepWarm.Name = "p_KeepWarm";
            this.p_KeepWarm.Size = new System.Drawing.Size(383, 462);
            this.p_KeepWarm.TabIndex = 8;
            this.p_KeepWarm.Visible = false;
            // 
            // btn_KeepWarm
            // 
            this.btn_KeepWarm.Location = new System.Drawing.Point(292, 427);
            this.btn_KeepWarm.Name = "btn_KeepWarm";
            this.btn_KeepWarm.Size = new System.Drawing.Size(75, 23);
            this.btn_KeepWarm.TabIndex = 7;
            this.btn_KeepWarm.Text = "确定";
            this.btn_KeepWarm.UseVisualStyleBackColor = true;
            this.btn_KeepWarm.Click +=btn_Click;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 408);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 12);
            this.label14.TabIndex = 7;
            this.label14.Text = "特殊情形：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(77, 408);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(17, 12);
            this.label13.TabIndex = 6;
            this.label13.Text = "DN";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(265, 408);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(89, 12);
            this.label12.TabIndex = 5;
            this.label12.Text = "mm厚度保温材料";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(164, 408);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 12);
            this.label11.TabIndex = 4;
            this.label11.Text = "以下取";
            // 
            // tx_Specification
            // 
            this.tx_Specification.Location = new System.Drawing.Point(209, 404);
            this.tx_Specification.Name = "tx_Specification";
            this.tx_Specification.Size = new System.Drawing.Size(49, 21);
            this.tx_Specification.TabIndex = 3;
            this.tx_Specification.TextChanged += tx_Specification_TextChanged;
            this.tx_Specification.KeyPress += tx_KeyPress;
            // 
            // tx_Condition
            // 
            this.tx_Condition.Location = new System.Drawing.Point(99, 404);
            this.tx_Condition.Name = "tx_Condition";
            this.tx_Condition.Size = new System.Drawing.Size(59, 21);
            this.tx_Condition.TabIndex = 2;
            this.tx_Condition.TextChanged += tx_Condition_TextChanged;
            this.tx_Condition.KeyPress += tx_KeyPress;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 438);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "说明：计算体积--保温";
            // 
            // dgv_KeepWarm
            // 
            this.dgv_KeepWarm.AllowUserToAddRows = false;
            this.dgv_KeepWarm.AllowUserToDeleteRows = false;
            this.dgv_KeepWarm.AllowUserToResizeRows = false;
            this.dgv_KeepWarm.BackgroundColor = System.Drawing.Color.White;
            this.dgv_KeepWarm.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_KeepWarm.Location = new System.Drawing.Point(3, 7);
            this.dgv_KeepWarm.Name = "dgv_KeepWarm";
            this.dgv_KeepWarm.RowHeadersWidth = 30;
            this.dgv_KeepWarm.RowTemplate.Height = 23;
            this.dgv_KeepWarm.Size = new System.Drawing.Size(376, 386);
            this.dgv_KeepWarm.TabIndex = 0;
            this.dgv_KeepWarm.RowPostPaint += dgv_RowPostPaint;
            // 
            // p_KeepWarmPipingRack
            // 
            this.p_KeepWarmPipingRack.Controls.Add(this.btn_KeepWarmPipingRack);
            this.p_KeepWarmPipingRack.Controls.Add(this.group_KeepWarmPipingRackType);
            this.p_KeepWarmPipingRack.Controls.Add(this.label6);
            this.p_KeepWarmPipingRack.Controls.Add(this.dgv_KeepWarmPipingRack);
            this.p_KeepWarmPipingRack.Controls.Add(this.tx_PipeHeight1);
            this.p_KeepWarmPipingRack.Location = new System.Drawing.Point(790, 479);
            this.p_KeepWarmPipingRack.Name = "p_KeepWarmPipingRack";
            this.p_KeepWarmPipingRack.Size = new System.Drawing.Size(383, 462);
            this.p_KeepWarmPipingRack.TabIndex = 7;
            this.p_KeepWarmPipingRack.Visible = false;
            // 
            // btn_KeepWarmPipingRack
            // 
            this.btn_KeepWarmPipingRack.Location = new System.Drawing.Point(292, 411);
            this.btn_KeepWarmPipingRack.Name = "btn_KeepWarmPipingRack";
            this.btn_KeepWarmPipingRack.Size = new System.Drawing.Size(75, 23);
            this.btn_KeepWarmPipingRack.TabIndex = 4;
            this.btn_KeepWarmPipingRack.Text = "确定";
            this.btn_KeepWarmPipingRack.UseVisualStyleBackColor = true;
            this.btn_KeepWarmPipingRack.Click +=btn_Click;
            // 
            // group_KeepWarmPipingRackType
            // 
            this.group_KeepWarmPipingRackType.Controls.Add(this.rd4);
            this.group_KeepWarmPipingRackType.Controls.Add(this.rd3);
            this.group_KeepWarmPipingRackType.Location = new System.Drawing.Point(5, 3);
            this.group_KeepWarmPipingRackType.Name = "group_KeepWarmPipingRackType";
            this.group_KeepWarmPipingRackType.Size = new System.Drawing.Size(374, 55);
            this.group_KeepWarmPipingRackType.TabIndex = 2;
            this.group_KeepWarmPipingRackType.TabStop = false;
            this.group_KeepWarmPipingRackType.Text = "支架类型";
            // 
            // rd4
            // 
            this.rd4.AutoSize = true;
            this.rd4.Location = new System.Drawing.Point(198, 24);
            this.rd4.Name = "rd4";
            this.rd4.Size = new System.Drawing.Size(71, 16);
            this.rd4.TabIndex = 1;
            this.rd4.TabStop = true;
            this.rd4.Text = "管道垂直";
            this.rd4.UseVisualStyleBackColor = true;
            this.rd4.CheckedChanged +=Rd_Piping_Warm_CheckedChanged;
            // 
            // rd3
            // 
            this.rd3.AutoSize = true;
            this.rd3.Location = new System.Drawing.Point(46, 24);
            this.rd3.Name = "rd3";
            this.rd3.Size = new System.Drawing.Size(71, 16);
            this.rd3.TabIndex = 0;
            this.rd3.TabStop = true;
            this.rd3.Text = "管道水平";
            this.rd3.UseVisualStyleBackColor = true;
            this.rd3.CheckedChanged +=Rd_Piping_Warm_CheckedChanged;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 416);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "距顶高度(m)：";
            // 
            // dgv_KeepWarmPipingRack
            // 
            this.dgv_KeepWarmPipingRack.AllowUserToAddRows = false;
            this.dgv_KeepWarmPipingRack.AllowUserToDeleteRows = false;
            this.dgv_KeepWarmPipingRack.AllowUserToResizeRows = false;
            this.dgv_KeepWarmPipingRack.BackgroundColor = System.Drawing.Color.White;
            this.dgv_KeepWarmPipingRack.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_KeepWarmPipingRack.Location = new System.Drawing.Point(3, 64);
            this.dgv_KeepWarmPipingRack.Name = "dgv_KeepWarmPipingRack";
            this.dgv_KeepWarmPipingRack.RowHeadersWidth = 30;
            this.dgv_KeepWarmPipingRack.RowTemplate.Height = 23;
            this.dgv_KeepWarmPipingRack.Size = new System.Drawing.Size(376, 329);
            this.dgv_KeepWarmPipingRack.TabIndex = 0;
            this.dgv_KeepWarmPipingRack.RowPostPaint += dgv_RowPostPaint;
            // 
            // tx_PipeHeight1
            // 
            this.tx_PipeHeight1.Location = new System.Drawing.Point(99, 413);
            this.tx_PipeHeight1.Name = "tx_PipeHeight1";
            this.tx_PipeHeight1.Size = new System.Drawing.Size(78, 21);
            this.tx_PipeHeight1.TabIndex = 3;
            this.tx_PipeHeight1.TextChanged += tx_PipeHeight1_TextChanged;
            this.tx_PipeHeight1.KeyDown += tx_PipeHeight1_KeyDown;
            this.tx_PipeHeight1.KeyPress += tx_KeyPress;
            // 
            // p_Aczolling
            // 
            this.p_Aczolling.Controls.Add(this.btn_Acoziling);
            this.p_Aczolling.Controls.Add(this.label7);
            this.p_Aczolling.Controls.Add(this.dgv_Aczoiling);
            this.p_Aczolling.Location = new System.Drawing.Point(12, 479);
            this.p_Aczolling.Name = "p_Aczolling";
            this.p_Aczolling.Size = new System.Drawing.Size(383, 462);
            this.p_Aczolling.TabIndex = 8;
            this.p_Aczolling.Visible = false;
            // 
            // btn_Acoziling
            // 
            this.btn_Acoziling.Location = new System.Drawing.Point(292, 411);
            this.btn_Acoziling.Name = "btn_Acoziling";
            this.btn_Acoziling.Size = new System.Drawing.Size(75, 23);
            this.btn_Acoziling.TabIndex = 5;
            this.btn_Acoziling.Text = "确定";
            this.btn_Acoziling.UseVisualStyleBackColor = true;
            this.btn_Acoziling.Click +=btn_Click;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 413);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(137, 12);
            this.label7.TabIndex = 1;
            this.label7.Text = "说明：计算表面积--防腐";
            // 
            // dgv_Aczoiling
            // 
            this.dgv_Aczoiling.AllowUserToAddRows = false;
            this.dgv_Aczoiling.AllowUserToDeleteRows = false;
            this.dgv_Aczoiling.AllowUserToResizeRows = false;
            this.dgv_Aczoiling.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Aczoiling.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Aczoiling.Location = new System.Drawing.Point(3, 7);
            this.dgv_Aczoiling.Name = "dgv_Aczoiling";
            this.dgv_Aczoiling.RowHeadersWidth = 30;
            this.dgv_Aczoiling.RowTemplate.Height = 23;
            this.dgv_Aczoiling.Size = new System.Drawing.Size(376, 386);
            this.dgv_Aczoiling.TabIndex = 0;
            this.dgv_Aczoiling.RowPostPaint += dgv_RowPostPaint;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.label9);
            this.panel8.Controls.Add(this.label8);
            this.panel8.Location = new System.Drawing.Point(401, 479);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(383, 462);
            this.panel8.TabIndex = 8;
            this.panel8.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(47, 123);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(227, 12);
            this.label9.TabIndex = 1;
            this.label9.Text = "没有计算规则,按截取出来的管道数据计算";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(47, 93);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 12);
            this.label8.TabIndex = 1;
            this.label8.Text = "说明：计算压槽";
            // 
            // p_SprayerCalc
            // 
            this.p_SprayerCalc.Controls.Add(this.btn_SprayerCount);
            this.p_SprayerCalc.Controls.Add(this.tx_Pipe_Count);
            this.p_SprayerCalc.Controls.Add(this.label22);
            this.p_SprayerCalc.Controls.Add(this.label21);
            this.p_SprayerCalc.Controls.Add(this.tx_Sprayer_Count);
            this.p_SprayerCalc.Controls.Add(this.label18);
            this.p_SprayerCalc.Controls.Add(this.tx_Sprayer_Width);
            this.p_SprayerCalc.Controls.Add(this.label17);
            this.p_SprayerCalc.Controls.Add(this.label16);
            this.p_SprayerCalc.Controls.Add(this.label15);
            this.p_SprayerCalc.Controls.Add(this.label10);
            this.p_SprayerCalc.Location = new System.Drawing.Point(2, 75);
            this.p_SprayerCalc.Name = "p_SprayerCalc";
            this.p_SprayerCalc.Size = new System.Drawing.Size(383, 462);
            this.p_SprayerCalc.TabIndex = 9;
            this.p_SprayerCalc.Visible = false;
            // 
            // btn_SprayerCount
            // 
            this.btn_SprayerCount.Location = new System.Drawing.Point(286, 411);
            this.btn_SprayerCount.Name = "btn_SprayerCount";
            this.btn_SprayerCount.Size = new System.Drawing.Size(75, 23);
            this.btn_SprayerCount.TabIndex = 9;
            this.btn_SprayerCount.Text = "确定";
            this.btn_SprayerCount.UseVisualStyleBackColor = true;
            this.btn_SprayerCount.Click +=btn_Click;
            // 
            // tx_Pipe_Count
            // 
            this.tx_Pipe_Count.Location = new System.Drawing.Point(171, 136);
            this.tx_Pipe_Count.Name = "tx_Pipe_Count";
            this.tx_Pipe_Count.Size = new System.Drawing.Size(43, 21);
            this.tx_Pipe_Count.TabIndex = 14;
            this.tx_Pipe_Count.KeyPress += tx_KeyPress;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(16, 139);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(149, 12);
            this.label22.TabIndex = 10;
            this.label22.Text = "喷头数量×风管边长×系数";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(16, 105);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(89, 12);
            this.label21.TabIndex = 9;
            this.label21.Text = "配管计算规则：";
            // 
            // tx_Sprayer_Count
            // 
            this.tx_Sprayer_Count.Location = new System.Drawing.Point(236, 67);
            this.tx_Sprayer_Count.Name = "tx_Sprayer_Count";
            this.tx_Sprayer_Count.Size = new System.Drawing.Size(43, 21);
            this.tx_Sprayer_Count.TabIndex = 7;
            this.tx_Sprayer_Count.KeyPress += tx_KeyPress;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(284, 71);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(77, 12);
            this.label18.TabIndex = 6;
            this.label18.Text = "m/个考虑计算";
            // 
            // tx_Sprayer_Width
            // 
            this.tx_Sprayer_Width.Location = new System.Drawing.Point(98, 67);
            this.tx_Sprayer_Width.Name = "tx_Sprayer_Width";
            this.tx_Sprayer_Width.Size = new System.Drawing.Size(43, 21);
            this.tx_Sprayer_Width.TabIndex = 5;
            this.tx_Sprayer_Width.KeyPress += tx_KeyPress;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(147, 70);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(83, 12);
            this.label17.TabIndex = 4;
            this.label17.Text = "mm 喷头数量按";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(16, 37);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(89, 12);
            this.label16.TabIndex = 3;
            this.label16.Text = "喷头计算规则：";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 71);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(77, 12);
            this.label15.TabIndex = 2;
            this.label15.Text = "风管边长大于";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(16, 413);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(125, 12);
            this.label10.TabIndex = 1;
            this.label10.Text = "说明：计算风管下喷头";
            // 
            // 计算规则表
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1565, 961);
            this.Controls.Add(this.p_SprayerCalc);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.p_Aczolling);
            this.Controls.Add(this.p_KeepWarmPipingRack);
            this.Controls.Add(this.p_KeepWarm);
            this.Controls.Add(this.p_Brush);
            this.Controls.Add(this.p_Earth);
            this.Controls.Add(this.P_PipingRack);
            this.Controls.Add(this.p_PontRack);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "计算规则表";
            this.Text = "计算规则表";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PontRack)).EndInit();
            this.group_PontRackType.ResumeLayout(false);
            this.group_PontRackType.PerformLayout();
            this.p_PontRack.ResumeLayout(false);
            this.p_PontRack.PerformLayout();
            this.P_PipingRack.ResumeLayout(false);
            this.P_PipingRack.PerformLayout();
            this.group_PipingRackType.ResumeLayout(false);
            this.group_PipingRackType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_PipingRack)).EndInit();
            this.p_Earth.ResumeLayout(false);
            this.p_Earth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Earth)).EndInit();
            this.p_Brush.ResumeLayout(false);
            this.p_Brush.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Brush)).EndInit();
            this.p_KeepWarm.ResumeLayout(false);
            this.p_KeepWarm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_KeepWarm)).EndInit();
            this.p_KeepWarmPipingRack.ResumeLayout(false);
            this.p_KeepWarmPipingRack.PerformLayout();
            this.group_KeepWarmPipingRackType.ResumeLayout(false);
            this.group_KeepWarmPipingRackType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_KeepWarmPipingRack)).EndInit();
            this.p_Aczolling.ResumeLayout(false);
            this.p_Aczolling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Aczoiling)).EndInit();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.p_SprayerCalc.ResumeLayout(false);
            this.p_SprayerCalc.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
