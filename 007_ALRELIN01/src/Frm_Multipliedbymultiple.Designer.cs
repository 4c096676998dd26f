using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_Multipliedbymultiple
    {
        private Label label1;
        private Button bt_OK;
        private Button bt_Cancel;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.numericUpDown1 = new NumericUpDown();
            this.bt_OK = new Button();
            this.bt_Cancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "倍数";
            this.numericUpDown1.Location = new Point(50, 12);
            this.numericUpDown1.Maximum = 10000;
            this.numericUpDown1.Minimum = 1;
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(150, 21);
            this.bt_OK.Location = new Point(44, 45);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.bt_Cancel.DialogResult = DialogResult.Cancel;
            this.bt_Cancel.Location = new Point(125, 45);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Text = "取消";
            this.AcceptButton = this.bt_OK;
            this.CancelButton = this.bt_Cancel;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(215, 80);
            this.Controls.AddRange(new Control[] { this.label1, this.numericUpDown1, this.bt_OK, this.bt_Cancel });
            this.Name = "Frm_Multipliedbymultiple";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "乘倍数";
            this.Load += new System.EventHandler(this.Frm_Multipliedbymultiple_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
