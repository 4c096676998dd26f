/*
 * Dialog for choosing a multiple: on load it locks its size and resets numericUpDown1 to 1, and
 * the public multiple field starts at 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_Multipliedbymultiple : Form
    {
        public int multiple = 0;
        public Frm_Multipliedbymultiple()
        {
            InitializeComponent();
        }
        private void Frm_Multipliedbymultiple_Load(object sender, EventArgs e)
        {
            // Setting both limits to the current size stops the user resizing the window.
            MaximumSize = Size;
            MinimumSize = Size;
            MaximizeBox = MinimizeBox = false;
            numericUpDown1.Value = 1;
        }
        private void bt_OK_Click(object sender, EventArgs e)
        {
            multiple = (int)numericUpDown1.Value;
            DialogResult = DialogResult.OK;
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

        private System.Windows.Forms.NumericUpDown numericUpDown1;
        #endregion
    }
}
