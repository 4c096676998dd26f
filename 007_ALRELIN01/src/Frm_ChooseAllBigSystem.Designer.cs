using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_ChooseAllBigSystem
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new Panel();
            this.button1 = new ButtonEx();
            this.button2 = new Button();
            this.panel2 = new Panel();
            this.imageList1 = new ImageList(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1: the marks of the system trees (0 unmarked, 1 marked, 2 partly marked)
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            this.imageList1.Images.Add(Frm_CommonTexture.NewStateImage(0));
            this.imageList1.Images.Add(Frm_CommonTexture.NewStateImage(1));
            this.imageList1.Images.Add(Frm_CommonTexture.NewStateImage(2));
            // 
            // panel1: OK and cancel
            // 
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.HoverBackColor = Color.FromArgb(44, 129, 227);
            this.button1.HoverForeColor = Color.White;
            this.button1.Location = new Point(8, 6);
            this.button1.Name = "button1";
            this.button1.PressBackColor = Color.FromArgb(15, 63, 227);
            this.button1.PressForeColor = Color.White;
            this.button1.Size = new Size(72, 23);
            this.button1.Text = "确定";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button2.Location = new Point(88, 6);
            this.button2.Name = "button2";
            this.button2.Size = new Size(72, 23);
            this.button2.Text = "取消";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Height = 35;
            this.panel1.Name = "panel1";
            // 
            // panel2: one tree per trade, added on Load
            // 
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Name = "panel2";
            // 
            // Frm_ChooseAllBigSystem
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 420);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_ChooseAllBigSystem";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "选择工程专业";
            this.FormClosing += new FormClosingEventHandler(this.Frm_ChooseAllBigSystem_FormClosing);
            this.Load += new System.EventHandler(this.Frm_ChooseAllBigSystem_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
