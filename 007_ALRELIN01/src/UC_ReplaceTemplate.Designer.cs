using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class UC_ReplaceTemplate
    {
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.textbox1 = new TextBox();
            this.panel2 = new Panel();
            this.comboBox1 = new ComboBox();
            this.panel3 = new Panel();
            this.textbox2 = new TextBox();
            this.progressBar1 = new ProgressBar();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1: the row and its formula
            // 
            this.textbox1.Dock = DockStyle.Fill;
            this.textbox1.Name = "textbox1";
            this.textbox1.ReadOnly = true;
            this.panel1.Controls.Add(this.textbox1);
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Name = "panel1";
            this.panel1.Width = 260;
            // 
            // panel2: the template
            // 
            this.comboBox1.Dock = DockStyle.Fill;
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.Name = "comboBox1";
            this.panel2.Controls.Add(this.comboBox1);
            this.panel2.Dock = DockStyle.Left;
            this.panel2.Name = "panel2";
            this.panel2.Width = 200;
            // 
            // panel3: the new formula
            // 
            this.textbox2.Dock = DockStyle.Fill;
            this.textbox2.Name = "textbox2";
            this.progressBar1.Dock = DockStyle.Bottom;
            this.progressBar1.Height = 3;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Visible = false;
            this.panel3.Controls.Add(this.textbox2);
            this.panel3.Controls.Add(this.progressBar1);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Name = "panel3";
            // 
            // UC_ReplaceTemplate
            // 
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "UC_ReplaceTemplate";
            this.Size = new Size(700, 24);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
