/*
 * A modal "go to line" dialog takes a line number, enables its OK button only while the text
 * parses as an integer from 1 to count, then stores that number in rowindex and closes with OK.
 * The caller reads rowindex after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 转到行
    /// </summary>
    public class Frm_GotoLine : Form
    {
        int count = 0;//行号
        /// <summary>
        /// Holds the number exactly as typed, so it is 1-based.
        /// </summary>
        public int rowindex = 0;//返回的选中当前行索引
        public Frm_GotoLine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// count is the number of rows; the box starts at the current row (1-based).
        /// </summary>
        public Frm_GotoLine(int count, int rowindex) : this()
        {
            this.count = count;
            textBox1.Text = rowindex.ToString();
            textBox1.SelectAll();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            int a = 0;
            if (int.TryParse(textBox1.Text, out a))
            {
                // Both zero and values above count keep the button disabled.
                if (a > 0 && a <= count)
                {
                    button1.Enabled = true;
                }
                else
                {
                    button1.Enabled = false;
                }
            }
            else
            {
                button1.Enabled = false;
            }
        }

        /// <summary>
        /// 转到指定行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            rowindex = int.Parse(textBox1.Text);
            // The designer gives button1 a DialogResult of Cancel, which the button applies before
            // raising Click; this assignment runs afterwards and wins.
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 代码生成

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox textBox1;
        private Button button1;
        private Button button2;

        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            textBox1 = new System.Windows.Forms.TextBox();
            button1 = new System.Windows.Forms.Button();
            button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 14);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(77, 12);
            label1.TabIndex = 0;
            label1.Text = "行号(1-1)(&L)";
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(12, 33);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(260, 21);
            textBox1.TabIndex = 1;
            textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // button1
            // 
            button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button1.Location = new System.Drawing.Point(114, 61);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 2;
            button1.Text = "确定";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button2.Location = new System.Drawing.Point(195, 61);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(75, 23);
            button2.TabIndex = 3;
            button2.Text = "取消";
            button2.UseVisualStyleBackColor = true;
            // 
            // Frm_GotoLine
            // 
            this.AcceptButton = button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = button2;
            this.ClientSize = new System.Drawing.Size(284, 96);
            this.Controls.Add(button2);
            this.Controls.Add(button1);
            this.Controls.Add(textBox1);
            this.Controls.Add(label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_GotoLine";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "转到行";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
