/*
 * Lets the user find numbers inside the 计算式 formulas of a supplied DataView, filter the grid to
 * rows holding them, and replace them in the checked rows. Load fills the find list from the
 * view's formulas. Each change to the find text or the whole-number checkbox rebuilds the view's
 * RowFilter. The replace button edits each checked row and saves electrical rows by project and
 * order ID and water rows by ID. It then hands the changed items to the action callback. The
 * dataview field must be set before the form is shown, because Load and every filter read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_Replace : Form, IMessageFilter
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bt_replace;
        private System.Windows.Forms.ComboBox com_replace;
        private System.Windows.Forms.ComboBox com_find;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.CheckBox ch_FullWordReplacement;

        /// <summary>
        /// Registers this form as the thread's OLE message filter so it can answer busy or rejected
        /// calls through MessagePending and RetryRejectedCall.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        private System.Data.DataView dataview = null;
        /// <summary>
        /// Receives one record per changed row: electrical rows give [typeof(ElectricalModel),
        /// project ID, order ID, new formula]; water rows give [typeof(WaterModel), ID, new
        /// formula].
        /// </summary>
        public Action<List<List<object>>> action = null;

        private System.ComponentModel.IContainer components = null;

        private Frm_Replace()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);

            // The previously registered filter is returned through out and put back when the form closes.
            CoRegisterMessageFilter(this, out IMessageFilter previousFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(previousFilter, out _);

            Load += Frm_Replace_Load;
            com_find.LostFocus += combobox_LostFocus;
            com_replace.LostFocus += combobox_LostFocus;
            TopMost = true;
        }

        /// <summary>
        /// The rows come ticked for replacing: the view's table gets the 是否替换此项 column that
        /// the replace step reads, true in every row.
        /// </summary>
        public Frm_Replace(System.Data.DataView dataview) : this()
        {
            this.dataview = dataview;
            if (!dataview.Table.Columns.Contains("是否替换此项"))
                dataview.Table.Columns.Add(new DataColumn("是否替换此项", typeof(bool)) { DefaultValue = true });
        }

        /// <summary>
        /// Leading and trailing blanks typed into the find or replace box are dropped when it
        /// loses the focus.
        /// </summary>
        private void combobox_LostFocus(object sender, EventArgs e)
        {
            var combobox = sender as ComboBox;
            if (combobox.Text != combobox.Text.Trim()) combobox.Text = combobox.Text.Trim();
        }

        /// <summary>
        /// Offers every distinct whole formula and every '+'-separated piece as a find choice. For
        /// "1+2.5" the list gets "1+2.5", "1" and "2.5".
        /// </summary>
        private void Frm_Replace_Load(object sender, EventArgs e)
        {
            List<string> strs = new List<string>();
            foreach (DataRowView rv in dataview)
            {
                string calc = rv.Row["计算式"].ToString();
                
                if (!strs.Contains(calc))
                    strs.Add(calc);

                string[] ss = calc.Split('+');
                for (int k = 0; k < ss.Length; k++)
                {
                    string s = ss[k];
                    if (!strs.Contains(s))
                    {
                        strs.Add(s);
                    }
                }
            }

            // OrderByDescending is stable, so the longest entries come first and equal lengths
            // stay alphabetical: "1+2.5", "2.5", "1".
            foreach (string model in strs.OrderBy(predicate => predicate).OrderByDescending(predicate => predicate.Length))
            {
                if (!com_find.Items.Contains(model))
                    com_find.Items.Add(model);
            }

            dataGridView1.DataSource = dataview;
            
            // The obj column holds the type tag and source object that the replace step reads, so
            // it is hidden rather than removed.
            if(dataGridView1.Columns.Contains("obj"))dataGridView1.Columns["obj"].Visible = false;

            if (dataGridView1.Columns.Contains("model")) dataGridView1.Columns["model"].Visible = false;

            if (dataGridView1.Columns.Contains("ProjectID")) dataGridView1.Columns["ProjectID"].Visible = false;

            if (dataGridView1.Columns.Contains("OrderID")) dataGridView1.Columns["OrderID"].Visible = false;

            // A blank new row would have no obj value or check flag for the replace step to cast.
            dataGridView1.AllowUserToAddRows = false;
        }

        private void com_find_TextChanged(object sender, EventArgs e)
        {
            SetRowFilter();
        }

        /// <summary>
        /// Shows only rows whose formula holds a number matching the find text or, outside
        /// whole-number mode, contains the find text. It scans the whole table, not just the rows
        /// already visible.
        /// </summary>
        private void SetRowFilter()
        {
            if (string.IsNullOrEmpty(com_find.Text))
            {
                // With no find text, all rows are shown.
                dataview.RowFilter = string.Empty;
                return;
            }

            // Matches integers and decimals such as 12 or 3.5.
            Regex rx = new Regex(@"\d+(\.\d+)?", RegexOptions.RightToLeft);
            List<string> filters = new List<string>();
            var calcs = dataview.Table.AsEnumerable().Select(row => row["计算式"]);
            foreach (object all in calcs)
            {
                // Single quotes are doubled because the formula is embedded in a quoted RowFilter
                // literal.
                string escaped = Convert.ToString(all).Replace("'", "''");
                string text = Convert.ToString(all);
                if (!ch_FullWordReplacement.Checked && text.Contains(com_find.Text))
                {
                    filters.Add(string.Format("计算式 = '{0}'", escaped));
                    continue;
                }
                foreach (Match match in rx.Matches(all.ToString()))
                {
                    string temp = match.Value;

                    // With find "2" and formula "12+3.5", the numbers are "3.5" and "12".
                    // Whole-number mode needs an exact match, so the row is hidden. Otherwise "12"
                    // contains "2", so the row is shown.
                    if (ch_FullWordReplacement.Checked)
                    {
                        if (temp == com_find.Text)
                            filters.Add(string.Format("计算式 = '{0}'", escaped));
                    }
                    else
                    {
                        if (temp.Contains(com_find.Text))
                            filters.Add(string.Format("计算式 = '{0}'", escaped));
                    }
                }
            }

            if (filters.Count > 0)
                dataview.RowFilter = string.Join(" or ", filters);
            else dataview.RowFilter = string.Format("计算式 = '{0}'", Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Counts the checked rows in the current view. After a Yes on the confirmation, it
        /// rewrites each checked formula, saves only the ones that changed, and reports them.
        /// </summary>
        private void bt_replace_Click(object sender, EventArgs e)
        {
            int count = 0;

            foreach (DataRowView rv in dataview)
            {
                var row = rv.Row;
                if ((bool)row["是否替换此项"]) count++;
            }

            if (count != 0)
            {
                string find = com_find.Text;
                string replace = com_replace.Text;

                // An empty find text means the whole formula is replaced, and an empty replacement
                // is shown as an empty value.
                DialogResult result = NoticeBox.ShowBox("替换计算式", string.Format("是否将表格中的{0}条数据的【{1}】替换为【{2}】?",
                    count,
                    string.IsNullOrEmpty(find) ? "整条计算式" : find,
                    string.IsNullOrEmpty(replace) ? "空值" : replace), MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                    return;

                progressBar1.Maximum = dataview.Count;
                progressBar1.Value = 0;

                List<List<object>> calcs = new List<List<object>>();
                foreach (DataRowView rv in dataview)
                {
                    var row = rv.Row;
                    if (!(bool)row["是否替换此项"]) continue;

                    // objs[0] is the type tag. objs[1] is either a DataRow or, for electrical
                    // items, an ElectricalModel, in which case mod is null.
                    object[] objs = (object[])row["obj"];
                    DataRow mod = objs[1] as DataRow;

                    string calcc = string.Empty;
                    if (objs[0] == typeof(ElectricalModel))
                    {
                        if (mod != null && dataview.Table.Columns.Contains("ExtCalc"))
                            calcc = mod["ExtCalc"].ToString();
                        else if (dataview.Table.Columns.Contains("计算式"))
                            calcc = dataview.Table.Rows[dataview.Table.Rows.IndexOf(rv.Row)]["计算式"].ToString();
                    }
                    else
                        calcc = mod["calc"].ToString();

                    string calc = calcc;
                    if (ch_FullWordReplacement.Checked)
                        calcc = FullWordReplacement(calcc, find, replace);
                    else
                    {
                        // Without whole-number mode, an empty find replaces the entire formula.
                        // Otherwise every substring occurrence is replaced, including digits
                        // inside longer numbers.
                        if (string.IsNullOrEmpty(find))
                            calcc = replace;
                        else
                            calcc = calcc.ToString().Replace(find, replace);
                    }

                    // Unchanged formulas are neither saved nor reported, but they still advance
                    // the progress bar.
                    if (calcc == calc)
                    {
                        progressBar1.Value += 1;
                        continue;
                    }

                    row["计算式"] = calcc;

                    List<object> calll = new List<object>();
                    if (objs[0] == typeof(ElectricalModel))
                    {
                        string projectid = string.Empty;
                        string orderid = string.Empty;
                        // The IDs come from the model's TextureID and OrderID when no source
                        // DataRow is present.
                        if (mod == null)
                        {
                            projectid = (objs[1] as ElectricalModel).TextureID;
                            orderid = (objs[1] as ElectricalModel).OrderID;
                        }
                        else
                        {
                            projectid = mod["projectID"].ToString();
                            orderid = mod["OrderID"].ToString();
                        }

                        calll.Add(typeof(ElectricalModel));
                        calll.Add(projectid);
                        calll.Add(orderid);
                        BllInstance.Electricalbll.UpdateNameOrCalcByIDAndOrderID(projectid, orderid, calcc, false);
                    }
                    else
                    {
                        string ID = mod["ID"].ToString();
                        calll.Add(typeof(WaterModel));
                        calll.Add(ID);
                        BllInstance.Waterbll.UpdateCalc(ID, calcc);
                    }
                   
                    calll.Add(calcc);
                    calcs.Add(calll);
                    progressBar1.Value += 1;
                }

                // The find box now holds the replacement, so the refreshed filter shows the rows
                // that contain the new value.
                com_find.Text = replace.Trim();
                com_replace.Text = string.Empty;

                SetRowFilter();

                progressBar1.Value = progressBar1.Maximum;

                if (action != null)
                    action(calcs);
            }
            else
            {
                NoticeBox.ShowBox("替换计算式", "没有数据，无法替换！");
            }
        }

        #region 全字匹配
        /// <summary>
        /// Replaces input only where it forms an entire number, meaning it is not part of a longer
        /// run of digits and dots. Example: calc "12+2*2.5", input "2", output "4". The occurrences
        /// found are at 5, 3 and 1. Their full numbers are "2.5", "2" and "12", so only index 3 is
        /// replaced, giving "12+4*2.5".
        /// </summary>
        private string FullWordReplacement(string calc, string input, string output)
        {
            List<Model> models = new List<Model>();
            string tempcalc = calc;
            List<int> indexs = new List<int>();
            // Each hit cuts the string at that point, so the next LastIndexOf only sees earlier
            // text. The indexes therefore come out in descending order.
            while (true)
            {
                int pindex = tempcalc.LastIndexOf(input);
                if (pindex == -1 || string.IsNullOrEmpty(tempcalc))
                    break;
                indexs.Add(pindex);
                tempcalc = tempcalc.Remove(pindex);
            }

            foreach (int index in indexs)
            {
                Model model = new Model();
                model.startindex = index;
                model.length = 0;

                // Extends forward over digits and dots to the end of the number.
                for (int i = index; i < calc.Length; i++)
                {
                    char ca = calc[i];
                    if (ca == '.' || (ca >= '0' && ca <= '9'))
                        model.length += 1;
                    else
                        break;
                }

                // Extends backward to the start of the number. A match at 1 in "12" thus moves its
                // start to 0 with length 2.
                for (int i = index - 1; i >= 0; i--)
                {
                    char ca = calc[i];
                    if (ca == '.' || (ca >= '0' && ca <= '9'))
                    {
                        model.startindex -= 1;
                        model.length += 1;
                    }
                    else break;
                }

                model.text = calc.Substring(model.startindex, model.length);

                models.Add(model);
            }

            tempcalc = calc;
            // Later positions are replaced first, so text before each start index is untouched and
            // the earlier start indexes stay valid.
            foreach (Model mod in models.Where(predicate => predicate.text == input))
            {
                string first = tempcalc.Substring(0, mod.startindex);
                string second = tempcalc.Substring(mod.startindex + mod.length, tempcalc.Length - mod.startindex - mod.length);
                tempcalc = string.Format("{0}{1}{2}", first, output, second);
            }

            return tempcalc;
        }

        /// <summary>
        /// Holds the start, length and text of the whole number around one occurrence.
        /// </summary>
        class Model
        {
            private int startindex1;

            public int startindex { get { return startindex1; } set { startindex1 = value; } }

            private int length1;

            public int length { get { return length1; } set { length1 = value; } }

            private string text1;

            public string text { get { return text1; } set { text1 = value; } }
        }
        #endregion

        /// <summary>
        /// Returns 1, which under the OLE message-filter contract waits for the call without
        /// processing the pending message.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        /// <summary>
        /// Returning 1000 asks for the rejected call to be retried after about 1000 ms.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            int ret = 1000;
            return ret;
        }

        /// <summary>
        /// The match rule changes with this checkbox, so the filter is rebuilt.
        /// </summary>
        private void ch_FullWordReplacement_CheckedChanged(object sender, EventArgs e)
        {
            SetRowFilter();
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
