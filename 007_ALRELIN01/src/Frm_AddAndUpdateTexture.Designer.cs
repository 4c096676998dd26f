using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_AddAndUpdateTexture
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox txt_Type;
        private Label label2;
        private TextBox txt_Name;
        private Button bt_OK;
        private Button bt_Cancel;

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
            this.label1 = new Label();
            this.txt_Type = new TextBox();
            this.label2 = new Label();
            this.txt_Name = new TextBox();
            this.bt_OK = new Button();
            this.bt_Cancel = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "材质类型";
            this.txt_Type.Location = new Point(75, 12);
            this.txt_Type.Name = "txt_Type";
            this.txt_Type.ReadOnly = true;
            this.txt_Type.Size = new Size(200, 21);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 42);
            this.label2.Text = "材质名称";
            this.txt_Name.Location = new Point(75, 39);
            this.txt_Name.Name = "txt_Name";
            this.txt_Name.Size = new Size(200, 21);
            this.bt_OK.Location = new Point(119, 70);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.bt_Cancel.DialogResult = DialogResult.Cancel;
            this.bt_Cancel.Location = new Point(200, 70);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Text = "取消";
            this.AcceptButton = this.bt_OK;
            this.CancelButton = this.bt_Cancel;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(290, 105);
            this.Controls.AddRange(new Control[] { this.label1, this.txt_Type, this.label2, this.txt_Name, this.bt_OK, this.bt_Cancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "Frm_AddAndUpdateTexture";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "新建材质";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
