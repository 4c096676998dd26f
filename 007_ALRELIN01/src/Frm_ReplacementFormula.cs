/*
 * Loads the formulas of the records named by ids for one system type into a grid, lets the user
 * narrow the rows by a search text, and writes the replaced formulas back one record at a time.
 * The load handler builds a DataTable whose columns depend on systemtype and binds its
 * DefaultView. The TextChanged handler sets RowFilter on that same view, and the replace handler
 * walks only the rows the view still shows. In whole-number mode each formula goes through
 * FullWordReplacement. After saving, the action callback runs and Load is raised again to rebuild
 * the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 替换计算式
    /// </summary>
    public partial class Frm_ReplacementFormula : Form
    {
        /// <summary>
        /// Decides both the grid layout at load and which store each changed formula is written to;
        /// a value matching no case gives an empty table and no writes.
        /// </summary>
        string systemtype;//当前系统
        /// <summary>
        /// Passed unchanged to every record lookup, including the reload after a replace.
        /// </summary>
        string[] ids;
        /// <summary>
        /// Called after a replace has written its rows; the grid is reloaded only when this is set.
        /// </summary>
        public Action action;
        private Label label1;
        private Label label2;
        private Panel panel1;
        private CheckBox ch_FullWordReplacement;
        private Button bt_replace;
        private ComboBox com_replace;
        private ComboBox com_find;
        private Panel panel2;
        private DataGridView dataGridView1;
        private ProgressBar progressBar1;
        private IContainer components = null;

        /// <summary>
        /// Holds the shared UI setup and is reached only through the public constructor, which
        /// chains to it.
        /// </summary>
        private Frm_ReplacementFormula()
        {
            InitializeComponent();
            StaticHelper.ApplyFormStyle(this);
            TopMost = true;//窗体置顶
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="systemtype">系统名称</param>
        /// <param name="ids">数据源ids</param>
        public Frm_ReplacementFormula(string systemtype, params string[] ids) : this()
        {
            this.systemtype = systemtype;
            this.ids = ids;
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm_ReplacementFormula_Load(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            switch (systemtype)
            {
                case "给排水":
                case "通风排烟":
                case "桥架":
                    dt.Columns.Add("数据源");
                    dt.Columns.Add("汇总计算式");
                    dt.Columns.Add("原计算式");
                    dt.Columns.Add("是否替换此项", typeof(bool));
                    dt.Columns.Add("id", typeof(string));

                    // These three system types share one store; the shown summary puts the record
                    // name in brackets in front, but the replacement works on the bare calc kept
                    // in 原计算式.
                    List<WaterModel> models = BllInstance.Waterbll.GetSetByIDs(ids);
                    List<string> operators = new List<string>();
                    foreach (WaterModel item in models)
                    {
                        DataRow row = dt.NewRow();
                        row["数据源"] = item.ProjectName;
                        row["汇总计算式"] = $"[{item.name}]{item.calc}";
                        row["原计算式"] = item.calc;
                        row["是否替换此项"] = true;
                        row["id"] = item.ID;
                        dt.Rows.Add(row);

                        // Splitting on the four operators collects each distinct operand as a find
                        // suggestion, e.g. "(2+3)*4.5" gives "(2", "3)" and "4.5".
                        foreach (string str in item.calc.Split('+', '-', '*', '/'))
                        {
                            if (!operators.Contains(str)) operators.Add(str);
                        }
                    }
                    //添加查找项
                    foreach (var item in operators.OrderBy(c => c).OrderByDescending(predicate => predicate.Length))
                    {
                        // The later OrderByDescending becomes the main key and, being stable,
                        // keeps alphabetical order among equal lengths, so longer operands come
                        // first; brackets are trimmed before the duplicate check, so "(2" and "2"
                        // make one entry.
                        if (!com_find.Items.Contains(item.Trim(' ').Trim('(').Trim(')'))) com_find.Items.Add(item.Trim(' ').Trim('(').Trim(')'));
                    }
                    break;
                case "电气":
                    dt.Columns.Add("汇总计算式");
                    dt.Columns.Add("原计算式");
                    dt.Columns.Add("是否替换此项", typeof(bool));
                    dt.Columns.Add("id", typeof(string));

                    // Electrical and low-voltage records show their ExtCalc in both formula
                    // columns and get no find suggestions.
                    List<ElectricalModel> obj1 = BllInstance.Electricalbll.GetSetByDatasourceids(ids);
                    foreach (ElectricalModel item in obj1)
                    {
                        DataRow row = dt.NewRow();
                        row["汇总计算式"] = item.ExtCalc;
                        row["原计算式"] = item.ExtCalc;
                        row["是否替换此项"] = true;
                        row["id"] = item.ID;
                        dt.Rows.Add(row);
                    }
                    break;
                case "弱电智能化":
                    dt.Columns.Add("汇总计算式");
                    dt.Columns.Add("原计算式");
                    dt.Columns.Add("是否替换此项", typeof(bool));
                    dt.Columns.Add("id", typeof(string));

                    List<WeakCurrentModel> cb = BllInstance.Weakcurrentbll.GetSetByDatasourceids(ids);
                    foreach (WeakCurrentModel item in cb)
                    {
                        DataRow row = dt.NewRow();
                        row["汇总计算式"] = item.ExtCalc;
                        row["原计算式"] = item.ExtCalc;
                        row["是否替换此项"] = true;
                        row["id"] = item.ID;
                        dt.Rows.Add(row);
                    }
                    break;
                default:
                    break;
            }

            // Binding the view rather than the table is what lets the find box hide rows through
            // RowFilter.
            dataGridView1.DataSource = dt.DefaultView;
            // The default case leaves a table with no columns, so the check avoids a
            // missing-column lookup.
            if (dataGridView1.Columns.Contains("id")) dataGridView1.Columns["id"].Visible = false;
        }

        /// <summary>
        /// 替换点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_replace_Click(object sender, EventArgs e)
        {
            DataView dv = this.dataGridView1.DataSource as DataView;
            int count = 0;
            // Counting walks the filtered view, so hidden rows are neither counted nor replaced.
            foreach (DataRowView item in dv)
            {
                DataRow row1 = item.Row;
                bool isChecked = (bool)row1["是否替换此项"];
                if (isChecked) count++;
            }
            bool b = count == 0;//条数为零则进行提示
            if (b)
            {
                NoticeBox.ShowBox("替换计算式", "没有数据，无法替换！");
                return;
            }

            // An empty find replaces the whole formula with the replace text; an empty replace
            // deletes the matches.
            string find = com_find.Text;
            string replace = com_replace.Text;

            DialogResult dialogResult = NoticeBox.ShowBox("替换计算式", $"是否将表格中的{count}条数据的【{(string.IsNullOrEmpty(find) ? "整条计算式" : find)}】替换为【{(string.IsNullOrEmpty(replace) ? "空值" : replace)}】?", MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.No) return;

            progressBar1.Maximum = dv.Count; progressBar1.Value = 0;
            System.Collections.IEnumerator ie = dv.GetEnumerator();
            while (ie.MoveNext())
            {
                DataRowView item = (DataRowView)ie.Current;
                progressBar1.Value++;
                DataRow row = item.Row;
                bool isChecked = (bool)row["是否替换此项"];
                if (!isChecked) continue;
                // DataTable column lookup falls back to a case-insensitive match, so "ID" reaches
                // the "id" column added at load.
                string id = row["ID"].ToString();
                string calc = row["原计算式"].ToString();

                // Whole-number mode needs a non-empty find; with an empty find the row falls
                // through to whole-formula replacement.
                if (ch_FullWordReplacement.Checked && !string.IsNullOrEmpty(find)) calc = FullWordReplacement(calc, find, replace);
                else
                {
                    // Plain mode also hits digits inside longer numbers: replacing "2" with "3"
                    // turns "12+2.5" into "13+3.5".
                    calc = string.IsNullOrEmpty(find) ? replace : calc.ToString().Replace(find, replace);
                }

                switch (systemtype)
                {
                    case "给排水":
                    case "通风排烟":
                    case "桥架":
                        BllInstance.Waterbll.UpdateCalc(id, calc);
                        break;
                    case "电气":
                        BllInstance.Electricalbll.UpdateCalcByID(id, calc);
                        break;
                    case "弱电智能化":
                        BllInstance.Weakcurrentbll.UpdateCalcByID(id, calc);
                        break;
                    default:
                        break;
                }
            }
            // OnLoad raises the Load event again, so the records are read back by the same ids and
            // the grid shows the saved formulas.
            if (action != null) { action(); OnLoad(null); }
        }

        /// <summary>
        /// 全字匹配
        /// </summary>
        /// <param name="calc">表达式</param>
        /// <param name="input">查找字段</param>
        /// <param name="output">替换字段</param>
        /// <returns></returns>
        private string FullWordReplacement(string calc, string input, string output)
        {
            // Replaces input only where it is a whole run of digits and dots, e.g. calc
            // "12+2*2.5", input "2", output "3": hits at 5, 3 and 1 widen to "2.5", "2" and "12",
            // so only index 3 changes, giving "12+3*2.5".
            List<Model> list = new List<Model>();
            string find = input;
            var strarr = calc;
            List<int> indexlist = new List<int>();
            // Cutting the string at each hit before searching again lists positions from last to
            // first; input must be non-empty, which the caller ensures.
            while (true)
            {
                int index = strarr.LastIndexOf(find);
                bool f = index != -1;
                if (f)
                {
                    indexlist.Add(index);
                    strarr = strarr.Remove(index);
                }
                else
                    break;
            }
            //开始查找
            foreach (var item in indexlist)
            {
                Model m = new Model();
                int start = item;
                m.startindex = start; m.length = 0;
                // The run grows right from the match over digits and dots; since it holds nothing
                // else, an input with any other character never matches.
                for (int i = item; i < calc.Length; i++)//往后遍历
                {
                    char c = calc[i];
                    bool isNumber = (c >= '0' && c <= '9') || c == '.';
                    if (isNumber) m.length++;
                    else break;
                }

                // Growing left moves startindex back, so the run covers the whole number around
                // the match.
                for (int i = item - 1; i >= 0; i--)//往前遍历
                {
                    char c = calc[i];
                    bool isNumber = (c >= '0' && c <= '9') || c == '.';
                    if (isNumber) { m.startindex--; m.length++; }
                    else break;
                }
                m.text = calc.Substring(m.startindex, m.length);

                list.Add(m);
            }

            string newCalc = calc;
            var models = list.Where(predicate => predicate.text == input);
            // Positions arrive in descending order, so each splice leaves the start indices of the
            // remaining earlier runs valid.
            foreach (var item in models)
            {
                string tempstart = newCalc.Substring(0, item.startindex);
                string tempend = newCalc.Substring(item.startindex + item.length, newCalc.Length - item.startindex - item.length);
                newCalc = $"{tempstart}{output}{tempend}";
            }

            return newCalc;
        }

        /// <summary>
        /// One match widened to its surrounding number: its start, length and text.
        /// </summary>
        class Model
        {
            public int startindex { get; set; }
            public int length { set; get; }
            public string text { get; set; }
        }

        /// <summary>
        /// Find值改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_find_TextChanged(object sender, EventArgs e)
        {
            DataView dv = this.dataGridView1.DataSource as DataView;
            if (!string.IsNullOrEmpty(com_find.Text))
            { string where2 = @"原计算式 like '%{0}%' or 原计算式 like '%+{0}%' or 原计算式 like '%{0}+%'"; dv.RowFilter = string.Format(where2, StaticHelper.AddEscapeChar(com_find.Text, true)); }
            else dv.RowFilter = string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
