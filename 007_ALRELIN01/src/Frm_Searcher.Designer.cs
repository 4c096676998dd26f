namespace ALRELIN._0._1
{
    partial class Frm_Searcher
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
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txt_Search = new System.Windows.Forms.TextBox();
            this.bt_ReadTextFromCAD = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1: the search text (the tree follows it as it is typed) and the CAD text button
            // 
            this.txt_Search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_Search.Name = "txt_Search";
            this.txt_Search.TextChanged += new System.EventHandler(this.Frm_Searcher_Load);
            this.bt_ReadTextFromCAD.Dock = System.Windows.Forms.DockStyle.Right;
            this.bt_ReadTextFromCAD.Name = "bt_ReadTextFromCAD";
            this.bt_ReadTextFromCAD.Text = "读取CAD文字";
            this.bt_ReadTextFromCAD.Width = 90;
            this.bt_ReadTextFromCAD.Click += new System.EventHandler(this.bt_ReadTextFromCAD_Click);
            this.panel1.Controls.Add(this.txt_Search);
            this.panel1.Controls.Add(this.bt_ReadTextFromCAD);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Height = 24;
            this.panel1.Name = "panel1";
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            // 
            // Frm_Searcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 480);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_Searcher";
            this.Text = "搜索";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txt_Search;
        private System.Windows.Forms.Button bt_ReadTextFromCAD;
    }
}
