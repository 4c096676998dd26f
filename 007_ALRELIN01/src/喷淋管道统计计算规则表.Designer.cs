using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class 喷淋管道统计计算规则表
    {
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl1;
        private DataGridView dgv_heights;
        private DataGridView dgv_firstlevel;
        private DataGridView dgv_secondlevel;
        private DataGridView dgv_thirdlevel;
        private FlowLayoutPanel panel1;
        private TextBox txt_sizechange;
        private TextBox txt_lengthchange;
        private TextBox txt_selectchange;
        private TextBox txt_selectLevel;
        private Button bt_OK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private DataGridView NewGrid(string title, string key)
        {
            var dgv = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            dgv.Columns.Add("key", key);
            dgv.Columns.Add("value", "值");
            var page = new TabPage(title);
            page.Controls.Add(dgv);
            this.tabControl1.TabPages.Add(page);
            return dgv;
        }

        private TextBox NewBox(string text)
        {
            this.panel1.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            var box = new TextBox { Width = 60 };
            this.panel1.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.panel1 = new FlowLayoutPanel();
            this.bt_OK = new Button();
            this.SuspendLayout();
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.dgv_heights = NewGrid("井深规则", "高度");
            this.dgv_firstlevel = NewGrid("firstlevel", "管径");
            this.dgv_secondlevel = NewGrid("secondlevel", "管径");
            this.dgv_thirdlevel = NewGrid("thirdlevel", "管径");
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.AutoSize = true;
            this.panel1.Name = "panel1";
            this.txt_sizechange = NewBox("sizechange");
            this.txt_lengthchange = NewBox("做法兰要求");
            this.txt_selectchange = NewBox("管井改线范围");
            this.txt_selectLevel = NewBox("selectLevel");
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Text = "确定";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            this.panel1.Controls.Add(this.bt_OK);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(480, 360);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Name = "喷淋管道统计计算规则表";
            this.Text = "喷淋管道统计计算规则表";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
