using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_ChooseCode
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label1;
        private TextBox txt_Find;
        private Button bt_OK;
        private DataGridView dataGridView1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.txt_Find = new TextBox();
            this.bt_OK = new Button();
            this.dataGridView1 = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 9);
            this.label1.Text = "查找";
            this.txt_Find.Location = new Point(45, 6);
            this.txt_Find.Name = "txt_Find";
            this.txt_Find.Size = new Size(220, 21);
            this.txt_Find.TextChanged += new System.EventHandler(this.txt_Find_TextChanged);
            this.bt_OK.Location = new Point(275, 5);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.panel1.Controls.AddRange(new Control[] { this.label1, this.txt_Find, this.bt_OK });
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 33;
            this.panel1.Name = "panel1";
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 420);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_ChooseCode";
            this.Text = "选择编码";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
