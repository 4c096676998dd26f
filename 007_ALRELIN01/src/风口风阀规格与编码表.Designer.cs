using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 风口风阀规格与编码表
    {
        private System.ComponentModel.IContainer components = null;
        private ComboBox com_Quotatype;
        private DataGridView dataGridView1;
        private Button bt_Save;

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
            this.com_Quotatype = new ComboBox();
            this.dataGridView1 = new DataGridView();
            this.bt_Save = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            this.com_Quotatype.Dock = DockStyle.Top;
            this.com_Quotatype.DropDownStyle = ComboBoxStyle.DropDownList;
            this.com_Quotatype.Items.AddRange(new object[] { "13", "18" });
            this.com_Quotatype.Name = "com_Quotatype";
            this.com_Quotatype.SelectedIndexChanged += new System.EventHandler(this.com_Quotatype_SelectedIndexChanged);
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.bt_Save.Dock = DockStyle.Bottom;
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Text = "保存";
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 420);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.com_Quotatype);
            this.Controls.Add(this.bt_Save);
            this.Name = "风口风阀规格与编码表";
            this.Text = "风口风阀规格与编码表";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
