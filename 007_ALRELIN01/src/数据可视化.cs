/*
 * Shows the formula behind a derived cell of the ancillary-works table (the cell's Tag): the
 * formula as stored, then each "+" term with its value, and the total worked out with
 * Calculator.GetCalc. Show(tag) puts another cell's formula into the open window.
 */
using System;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 数据可视化 : Form
    {
        public 数据可视化(object tag)
        {
            InitializeComponent();
            Fill(tag);
        }

        /// <summary>
        /// 显示另一个计算式
        /// </summary>
        public void Show(object tag)
        {
            Fill(tag);
        }

        private void Fill(object tag)
        {
            string calc = tag == null ? string.Empty : tag.ToString();
            txt_Calc.Text = calc;
            listView1.Items.Clear();
            bool ok = false;
            foreach (string term in calc.Split('+'))
            {
                if (string.IsNullOrEmpty(term.Trim())) continue;
                listView1.Items.Add(new ListViewItem(new[] { term, Calculator.Calculator.GetCalc(term, ref ok) }));
            }
            string total = Calculator.Calculator.GetCalc(calc, ref ok);
            lb_Total.Text = "合计：" + (ok ? total : "计算式有误");
        }
    }
}
