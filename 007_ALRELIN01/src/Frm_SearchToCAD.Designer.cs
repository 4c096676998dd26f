using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_SearchToCAD
    {
        private System.ComponentModel.IContainer components = null;
        private DataGridView dataGridView1;
        private Button bt_Location;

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
            this.dataGridView1 = new DataGridView();
            this.bt_Location = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.Add("文字", "文字");
            this.dataGridView1.Columns.Add("图层", "图层");
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.bt_Location.Dock = DockStyle.Bottom;
            this.bt_Location.Name = "bt_Location";
            this.bt_Location.Text = "定位";
            this.bt_Location.Click += new System.EventHandler(this.bt_Location_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 300);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.bt_Location);
            this.Name = "Frm_SearchToCAD";
            this.Text = "查询结果";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
