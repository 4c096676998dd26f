using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 导流叶片系数设置
    {
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl1;
        private DataGridView dgv_Count;
        private DataGridView dgv_Aera;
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
            this.tabControl1 = new TabControl();
            this.dgv_Count = new DataGridView { Dock = DockStyle.Fill, Name = "dgv_Count" };
            this.dgv_Aera = new DataGridView { Dock = DockStyle.Fill, Name = "dgv_Aera" };
            this.bt_Save = new Button();
            this.SuspendLayout();
            var page1 = new TabPage("导流片数表");
            page1.Controls.Add(this.dgv_Count);
            var page2 = new TabPage("风管面积数表");
            page2.Controls.Add(this.dgv_Aera);
            this.tabControl1.TabPages.Add(page1);
            this.tabControl1.TabPages.Add(page2);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.bt_Save.Dock = DockStyle.Bottom;
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Text = "保存";
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 380);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.bt_Save);
            this.Name = "导流叶片系数设置";
            this.Text = "导流叶片系数设置";
            this.ResumeLayout(false);
        }
    }
}
