using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_Replace
    {
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.com_find = new ComboBox();
            this.label2 = new Label();
            this.com_replace = new ComboBox();
            this.ch_FullWordReplacement = new CheckBox();
            this.bt_replace = new Button();
            this.panel2 = new Panel();
            this.dataGridView1 = new DataGridView();
            this.progressBar1 = new ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1: find, replace, whole number, replace button
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 11);
            this.label1.Text = "查找";
            this.com_find.Location = new Point(45, 8);
            this.com_find.Name = "com_find";
            this.com_find.Size = new Size(160, 20);
            this.com_find.TextChanged += new System.EventHandler(this.com_find_TextChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(215, 11);
            this.label2.Text = "替换为";
            this.com_replace.Location = new Point(262, 8);
            this.com_replace.Name = "com_replace";
            this.com_replace.Size = new Size(160, 20);
            this.ch_FullWordReplacement.AutoSize = true;
            this.ch_FullWordReplacement.Location = new Point(432, 10);
            this.ch_FullWordReplacement.Name = "ch_FullWordReplacement";
            this.ch_FullWordReplacement.Text = "全字匹配";
            this.ch_FullWordReplacement.CheckedChanged += new System.EventHandler(this.ch_FullWordReplacement_CheckedChanged);
            this.bt_replace.Location = new Point(510, 6);
            this.bt_replace.Name = "bt_replace";
            this.bt_replace.Text = "替换";
            this.bt_replace.Click += new System.EventHandler(this.bt_replace_Click);
            this.panel1.Controls.AddRange(new Control[] { this.label1, this.com_find, this.label2, this.com_replace, this.ch_FullWordReplacement, this.bt_replace });
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 36;
            this.panel1.Name = "panel1";
            // 
            // panel2: the rows (是否替换此项 ticks a row for replacing) and the progress bar
            // 
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.progressBar1.Dock = DockStyle.Bottom;
            this.progressBar1.Height = 12;
            this.progressBar1.Name = "progressBar1";
            this.panel2.Controls.Add(this.dataGridView1);
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Name = "panel2";
            // 
            // Frm_Replace
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(720, 420);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_Replace";
            this.Text = "替换计算式";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
