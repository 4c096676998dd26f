/*
 * The query explanation of the formula-replacement window, with a place to try it: the search
 * text is matched against the numbers of a formula (a number is a run of digits with an optional
 * decimal part), either as the whole number (全字匹配) or anywhere inside it. The numbers that
 * match in the sample formula are listed with their positions.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_RowFilterTest : Form
    {
        public Frm_RowFilterTest()
        {
            InitializeComponent();
        }

        private void Test(object sender, EventArgs e)
        {
            string find = txt_Find.Text.Trim();
            listBox1.Items.Clear();
            foreach (Match match in new Regex("\\d+(\\.\\d+)?").Matches(txt_Calc.Text))
            {
                if (ck_FullWord.Checked ? match.Value == find : match.Value.Contains(find))
                    listBox1.Items.Add(string.Format("第{0}个字符：{1}", match.Index + 1, match.Value));
            }
        }
    }
}
