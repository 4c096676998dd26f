using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    partial class Frm_DetailedTableReplacementCalculationFormula
    {
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.treeView1 = new TreeView();
            this.dataGridView1 = new DataGridView();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.txt_UpdateBeforeText = new TextBox();
            this.label2 = new Label();
            this.txt_UpdateAfterText = new TextBox();
            this.bt_Replace = new Button();
            this.bt_Save = new Button();
            this.ch_FullWordReplacement = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1: how to match, the number to find, what replaces it, replace and save
            // 
            this.ch_FullWordReplacement.AutoSize = true;
            this.ch_FullWordReplacement.Location = new Point(8, 10);
            this.ch_FullWordReplacement.Name = "ch_FullWordReplacement";
            this.ch_FullWordReplacement.Text = "全字匹配";
            this.ch_FullWordReplacement.CheckedChanged += new System.EventHandler(this.ch_FullWordReplacement_CheckedChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(95, 11);
            this.label1.Text = "查找";
            this.txt_UpdateBeforeText.Location = new Point(130, 8);
            this.txt_UpdateBeforeText.Name = "txt_UpdateBeforeText";
            this.txt_UpdateBeforeText.Size = new Size(120, 21);
            this.txt_UpdateBeforeText.TextChanged += new System.EventHandler(this.txt_UpdateBeforeText_TextChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(258, 11);
            this.label2.Text = "替换为";
            this.txt_UpdateAfterText.Location = new Point(305, 8);
            this.txt_UpdateAfterText.Name = "txt_UpdateAfterText";
            this.txt_UpdateAfterText.Size = new Size(120, 21);
            this.bt_Replace.Location = new Point(432, 6);
            this.bt_Replace.Name = "bt_Replace";
            this.bt_Replace.Size = new Size(50, 23);
            this.bt_Replace.Text = "替换";
            this.bt_Replace.Click += new System.EventHandler(this.bt_Replace_Click);
            this.bt_Save.Location = new Point(486, 6);
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Size = new Size(50, 23);
            this.bt_Save.Text = "保存";
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            this.panel1.Controls.AddRange(new Control[] { this.ch_FullWordReplacement, this.label1, this.txt_UpdateBeforeText, this.label2, this.txt_UpdateAfterText, this.bt_Replace, this.bt_Save });
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 36;
            this.panel1.Name = "panel1";
            // 
            // splitContainer1: the keyword tree | the rows (替换此项 ticks a row for replacing)
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterCheck += new TreeViewEventHandler(this.treeView1_AfterCheck);
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer1.SplitterDistance = 180;
            // 
            // Frm_DetailedTableReplacementCalculationFormula
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(860, 480);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Name = "Frm_DetailedTableReplacementCalculationFormula";
            this.Text = "替换计算式";
            this.FormClosing += new FormClosingEventHandler(this.Frm_DetailedTableReplacementCalculationFormula_FormClosing);
            this.Load += new System.EventHandler(this.Frm_DetailedTableReplacementCalculationFormula_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
