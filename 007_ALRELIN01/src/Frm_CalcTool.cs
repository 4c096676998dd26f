/*
 * The calculator of the toolbar: a formula typed in the upper box (the same formulas the tables
 * take, remarks in square brackets included) is worked out with Calculator.GetCalc as it is typed;
 * the result, or 计算式有误 for a formula it cannot work out, shows below. Enter adds the formula
 * and its result to the history list.
 */
using System;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_CalcTool : Form
    {
        public Frm_CalcTool()
        {
            InitializeComponent();
        }

        private void txt_Calc_TextChanged(object sender, EventArgs e)
        {
            string text = txt_Calc.Text.Trim();
            bool ok = false;
            string result = Calculator.Calculator.GetCalc(text, ref ok);
            txt_Result.Text = string.IsNullOrEmpty(text) ? string.Empty : ok ? result : "计算式有误";
        }

        private void txt_Calc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || string.IsNullOrEmpty(txt_Calc.Text.Trim())) return;
            listBox_History.Items.Insert(0, string.Format("{0} = {1}", txt_Calc.Text.Trim(), txt_Result.Text));
            e.SuppressKeyPress = true;
        }
    }
}
