namespace ALRELIN._0._1
{
    partial class Frm_UpdateSystemData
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.bt_transfer = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tree_thissystem = new System.Windows.Forms.TreeView();
            this.tree_thatsystem = new System.Windows.Forms.TreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1: the projects of this system (checkable) | the target systems
            // 
            this.tree_thissystem.CheckBoxes = true;
            this.tree_thissystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree_thissystem.Name = "tree_thissystem";
            this.tree_thissystem.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_thissystem_AfterCheck);
            this.tree_thatsystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree_thatsystem.HideSelection = false;
            this.tree_thatsystem.Name = "tree_thatsystem";
            this.tree_thatsystem.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tree_thatsystem_NodeMouseClick);
            this.tree_thatsystem.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tree_thatsystem_NodeMouseDoubleClick);
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tree_thissystem);
            this.splitContainer1.Panel2.Controls.Add(this.tree_thatsystem);
            this.splitContainer1.SplitterDistance = 260;
            // 
            // panel1: the transfer button; panel2: the progress bar shown while moving
            // 
            this.bt_transfer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bt_transfer.Name = "bt_transfer";
            this.bt_transfer.Text = "迁移";
            this.bt_transfer.Click += new System.EventHandler(this.bt_transfer_Click);
            this.panel1.Controls.Add(this.bt_transfer);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Height = 32;
            this.panel1.Name = "panel1";
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Name = "progressBar1";
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Height = 32;
            this.panel2.Name = "panel2";
            this.panel2.Visible = false;
            // 
            // Frm_UpdateSystemData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 460);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "Frm_UpdateSystemData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "修改系统数据";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_UpdateSystemData_FormClosing);
            this.Load += new System.EventHandler(this.Frm_UpdateSystemData_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bt_transfer;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView tree_thissystem;
        private System.Windows.Forms.TreeView tree_thatsystem;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
