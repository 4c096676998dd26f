using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class CAD属性设置
    {
        /// <summary>
        /// 一行：说明文字和它的控件
        /// </summary>
        private static void AddRow(TableLayoutPanel table, Label label, string text, Control control)
        {
            label.Text = text;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            control.Anchor = AnchorStyles.Left;
            table.Controls.Add(label);
            table.Controls.Add(control);
        }

        /// <summary>
        /// 颜色块：颜色由CAD属性给出，点选不改
        /// </summary>
        private static PictureBox NewSwatch(string name)
        {
            return new PictureBox { Name = name, Size = new Size(60, 18), BorderStyle = BorderStyle.FixedSingle };
        }

        private static TableLayoutPanel NewTable(int columns)
        {
            return new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = columns, AutoSize = true, Padding = new Padding(4) };
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.label1 = new Label(); this.label2 = new Label(); this.label3 = new Label(); this.label4 = new Label();
            this.label5 = new Label(); this.label6 = new Label(); this.label7 = new Label(); this.label8 = new Label();
            this.label9 = new Label(); this.label10 = new Label(); this.label11 = new Label(); this.label12 = new Label();
            this.label13 = new Label(); this.label14 = new Label(); this.label15 = new Label(); this.label16 = new Label();
            this.label17 = new Label(); this.label18 = new Label(); this.label19 = new Label(); this.label20 = new Label();
            this.tx_LineScale = new TextBox { Name = "tx_LineScale", Width = 100 };
            this.cmb_lineWeight = new ComboBox { Name = "cmb_lineWeight", Width = 100 };
            this.tx_Precision = new TextBox { Name = "tx_Precision", Width = 100 };
            this.tx_Height = new TextBox { Name = "tx_Height", Width = 100 };
            this.tx_offset = new TextBox { Name = "tx_offset", Width = 100 };
            this.tx_BlockSize = new TextBox { Name = "tx_BlockSize", Width = 100 };
            this.tx_Rotation = new TextBox { Name = "tx_Rotation", Width = 100 };
            this.ckb_Msk = new CheckBox { Name = "ckb_Msk", Text = "文字遮罩", AutoSize = true };
            this.ckb_Show = new CheckBox { Name = "ckb_Show", Text = "显示标注", AutoSize = true };
            this.button1 = new Button { Name = "button1", Text = "量取比例", AutoSize = true };
            this.button2 = new Button { Name = "button2", Text = "保存", AutoSize = true };
            this.button3 = new Button { Name = "button3", Text = "关闭", AutoSize = true };
            this.btn_Back = new Button { Name = "btn_Back", Text = "恢复默认", AutoSize = true };
            this.pic_MLength = NewSwatch("pic_MLength");
            this.pic_MArer = NewSwatch("pic_MArer");
            this.pic_CBlock = NewSwatch("pic_CBlock");
            this.pic_DBlock = NewSwatch("pic_DBlock");
            this.pic_Text = NewSwatch("pic_Text");
            this.pic_OPont = NewSwatch("pic_OPont");
            this.pic_XPont = NewSwatch("pic_XPont");
            this.pic_WPont = NewSwatch("pic_WPont");
            this.pic_Gap = NewSwatch("pic_Gap");
            this.pic_Pipe = NewSwatch("pic_Pipe");
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();

            this.cmb_lineWeight.Items.AddRange(new object[] { "0", "5", "9", "13", "15", "18", "20", "25", "30", "35", "40", "50", "53", "60", "70", "80", "90", "100", "106", "120", "140", "158", "200", "211" });
            this.tx_LineScale.TextChanged += new System.EventHandler(this.tx_LineScale_TextChanged);
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.btn_Back.Click += new System.EventHandler(this.btn_Back_Click);

            // groupBox1 绘图属性
            TableLayoutPanel attrs = NewTable(3);
            AddRow(attrs, this.label1, "线型比例", this.tx_LineScale);
            attrs.Controls.Add(this.button1);
            AddRow(attrs, this.label2, "线宽", this.cmb_lineWeight);
            attrs.Controls.Add(this.label15);
            AddRow(attrs, this.label3, "精度", this.tx_Precision);
            attrs.Controls.Add(this.label16);
            AddRow(attrs, this.label4, "文字高度", this.tx_Height);
            attrs.Controls.Add(this.ckb_Msk);
            AddRow(attrs, this.label5, "文字偏移", this.tx_offset);
            attrs.Controls.Add(this.ckb_Show);
            AddRow(attrs, this.label6, "图块大小", this.tx_BlockSize);
            attrs.Controls.Add(this.label17);
            AddRow(attrs, this.label20, "旋转角度", this.tx_Rotation);
            this.label15.AutoSize = this.label16.AutoSize = this.label17.AutoSize = true;
            this.groupBox1.Text = "绘图属性";
            this.groupBox1.Dock = DockStyle.Top;
            this.groupBox1.Height = 250;
            this.groupBox1.Controls.Add(attrs);

            // groupBox2 颜色
            TableLayoutPanel colors = NewTable(4);
            AddRow(colors, this.label7, "量取长度", this.pic_MLength);
            AddRow(colors, this.label10, "量取面积", this.pic_MArer);
            AddRow(colors, this.label8, "点击个数图块", this.pic_CBlock);
            AddRow(colors, this.label19, "识别图块", this.pic_DBlock);
            AddRow(colors, this.label18, "文字标记", this.pic_Text);
            AddRow(colors, this.label12, "普通桥架", this.pic_OPont);
            AddRow(colors, this.label9, "消防桥架", this.pic_XPont);
            AddRow(colors, this.label11, "弱电桥架", this.pic_WPont);
            AddRow(colors, this.label13, "电缆沟", this.pic_Gap);
            AddRow(colors, this.label14, "管线", this.pic_Pipe);
            this.groupBox2.Text = "颜色";
            this.groupBox2.Dock = DockStyle.Top;
            this.groupBox2.Height = 150;
            this.groupBox2.Controls.Add(colors);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(this.button3);
            buttons.Controls.Add(this.button2);
            buttons.Controls.Add(this.btn_Back);

            // CAD属性设置
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(460, 440);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(buttons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "CAD属性设置";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "CAD属性设置";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
