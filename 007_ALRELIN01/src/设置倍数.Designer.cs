using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 设置倍数
    {
        private System.ComponentModel.IContainer components = null;
        private Label lb_Name;
        private Label label1;
        private TextBox txt_Count;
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
            this.lb_Name = new Label();
            this.label1 = new Label();
            this.txt_Count = new TextBox();
            this.bt_OK = new Button();
            this.bt_Cancel = new Button();
            this.SuspendLayout();
            this.lb_Name.AutoSize = true;
            this.lb_Name.Location = new Point(12, 12);
            this.lb_Name.Name = "lb_Name";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 40);
            this.label1.Text = "倍数";
            this.txt_Count.Location = new Point(50, 37);
            this.txt_Count.Name = "txt_Count";
            this.txt_Count.Size = new Size(150, 21);
            this.bt_OK.Location = new Point(44, 70);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.bt_Cancel.DialogResult = DialogResult.Cancel;
            this.bt_Cancel.Location = new Point(125, 70);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Text = "取消";
            this.AcceptButton = this.bt_OK;
            this.CancelButton = this.bt_Cancel;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(215, 105);
            this.Controls.AddRange(new Control[] { this.lb_Name, this.label1, this.txt_Count, this.bt_OK, this.bt_Cancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "设置倍数";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "设置倍数";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
