namespace ALRELIN._0._1
{
    partial class Frm_MergeSummary
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_MergeSummary));
            this.bt_OK = new System.Windows.Forms.Button();
            this.bt_Canel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bt_OK
            // 
            this.bt_OK.Location = new System.Drawing.Point(60, 16);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Size = new System.Drawing.Size(75, 23);
            this.bt_OK.TabIndex = 0;
            this.bt_OK.Text = "确定";
            this.bt_OK.UseVisualStyleBackColor = true;
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            // 
            // bt_Canel
            // 
            this.bt_Canel.Location = new System.Drawing.Point(195, 16);
            this.bt_Canel.Name = "bt_Canel";
            this.bt_Canel.Size = new System.Drawing.Size(75, 23);
            this.bt_Canel.TabIndex = 1;
            this.bt_Canel.Text = "取消";
            this.bt_Canel.UseVisualStyleBackColor = true;
            this.bt_Canel.Click += new System.EventHandler(this.bt_Canel_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bt_Canel);
            this.panel1.Controls.Add(this.bt_OK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 459);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(356, 51);
            this.panel1.TabIndex = 2;
            // 
            // Frm_MergeSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(356, 510);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_MergeSummary";
            this.Text = "选择要保留的名称";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button bt_OK;
        private System.Windows.Forms.Button bt_Canel;
        private System.Windows.Forms.Panel panel1;
    }
}
