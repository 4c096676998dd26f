/*
 * Lets the user rewrite numbers inside the quantity formulas of many rows at once. GetData loads
 * rows of the kind chosen by systemtype into a DataTable, and the table's DefaultView feeds the
 * grid. SetRowFilter narrows that view by the checked tree nodes and by rows whose formula
 * contains the searched number, and it reruns after every text, checkbox or tree change.
 * bt_Replace_Click rewrites the checked visible rows, records each new formula by ID in savedics
 * and then calls SaveToSqlite. bt_Save_Click and the closing handler make the same SaveToSqlite
 * call while savedics holds entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_DetailedTableReplacementCalculationFormula : Form
    {
        /// <summary>
        /// Opened from 明细表 with the data-source IDs of a summary row: keychars are the keywords
        /// (positions, or the remarks of electrical formulas) ticked in the tree, all at first.
        /// </summary>
        public Frm_DetailedTableReplacementCalculationFormula(string systemtype, List<string> ids, List<string> keychars)
        {
            InitializeComponent();
            this.systemtype = systemtype;
            this.ids = ids;
            this.keychars = keychars ?? new List<string>();
            this.savedics = new Dictionary<string, string>();
        }

        private void Frm_DetailedTableReplacementCalculationFormula_Load(object sender, EventArgs e)
        {
            GetData();
            treeView1.AfterCheck -= treeView1_AfterCheck;
            TreeNode root = treeView1.Nodes.Add("全选");
            foreach (string keychar in keychars) root.Nodes.Add(keychar).Checked = true;
            root.Checked = true;
            root.ExpandAll();
            treeView1.AfterCheck += treeView1_AfterCheck;
            SetRowFilter();
        }

        /// <summary>
        /// Writes savedics to the table of systemtype, empties it and returns how many were written.
        /// </summary>
        private int SaveToSqlite()
        {
            foreach (var item in savedics)
            {
                switch (systemtype)
                {
                    case "给排水":
                    case "桥架":
                    case "通风排烟":
                    case "外墙保温":
                        BllInstance.Waterbll.UpdateCalc(item.Key, item.Value);
                        break;
                    case "电气":
                        BllInstance.Electricalbll.UpdateCalcByID(item.Key, item.Value);
                        break;
                    case "弱电智能化":
                        BllInstance.Weakcurrentbll.UpdateCalcByID(item.Key, item.Value);
                        break;
                }
            }
            int count = savedics.Count;
            savedics.Clear();
            issave = true;
            return count;
        }

        /// <summary>
        /// Splits a formula into its remarks: [A]100+50+[B]20 gives A = 100+50 and B = 20; a [YL]+
        /// marker goes back in front of 预留.
        /// </summary>
        private Dictionary<string, string> GetKeyAndValue(string calc)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            bool flagYL = calc.Contains("[YL]");
            calc = calc.Replace("[YL]+", string.Empty);
            string lastKey = null;
            foreach (string item in calc.Split('+'))
            {
                int s = item.LastIndexOf('[');
                int e = item.LastIndexOf(']');
                if (s == -1 || e == -1)
                {
                    if (lastKey == null) continue;
                    dic[lastKey] = dic[lastKey] + "+" + item;
                    continue;
                }
                string key = item.Substring(s + 1, e - s - 1);
                lastKey = key;
                string value = item.Substring(e + 1, item.Length - e - 1);
                if (!dic.ContainsKey(key)) dic.Add(key, string.Empty);
                dic[key] = (dic[key].Trim('+') + "+" + value.Trim('+')).Trim('+');
                if (key == "预留" && flagYL) dic[key] = "[YL]+" + dic[key];
            }
            return dic;
        }

        /// <summary>
        /// Asks only when savedics holds entries: Cancel keeps the form open, No closes without
        /// writing, and Yes calls SaveToSqlite first. In every closing case the caller gets OK or
        /// Cancel according to issave.
        /// </summary>
        private void Frm_DetailedTableReplacementCalculationFormula_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((savedics.Count > 0))
            {
                DialogResult result = NoticeBox.ShowBox(null, string.Format("发现有{0}条已修改计算式的项没保存到数据，是否保存？", savedics.Count), MessageBoxButtons.YesNoCancel, null);
                switch (result)
                {
                    case DialogResult.No:
                        break;

                    case DialogResult.Cancel:
                        // Returning here also skips the DialogResult assignment below, so a
                        // cancelled close leaves it unchanged.
                        e.Cancel = true;
                        return;

                    case DialogResult.Yes:
                        SaveToSqlite();
                        NoticeBox.ShowBox("保存完毕，请手动刷新大表数据！", null);
                        break;
                }
            }
            this.DialogResult = issave ? DialogResult.OK : DialogResult.Cancel;
        }

        private void txt_UpdateBeforeText_TextChanged(object sender, EventArgs e)
        {
            SetRowFilter();
        }

        /// <summary>
        /// IDs handed to the data layer when GetData loads rows.
        /// </summary>
        private List<string> ids;
        /// <summary>
        /// Substrings, one of which a plumbing, tray or insulation item's name must contain to be
        /// listed.
        /// </summary>
        private List<string> keychars;
        /// <summary>
        /// The filtered view bound to the grid; enumerating it yields only rows that pass the
        /// current RowFilter.
        /// </summary>
        private DataView allview;
        /// <summary>
        /// Chooses the column layout in GetData and the filter rules in SetRowFilter.
        /// </summary>
        private string systemtype;
        private void ch_FullWordReplacement_CheckedChanged(object sender, EventArgs e)
        {
            SetRowFilter();
        }

        /// <summary>
        /// Works in two passes. First it collects match positions for each checked, visible row.
        /// Then, after confirmation, it rewrites those rows in the underlying table. For electrical
        /// tables, positions are taken separately on 计算式 and 原计算式, each measured against its own
        /// text.
        /// </summary>
        private void bt_Replace_Click(object sender, EventArgs e)
        {
            string inputstr = txt_UpdateBeforeText.Text.Trim();
            string bystr = txt_UpdateAfterText.Text.Trim();
            int totalcount = 0;
            // Maps ID to the start positions of the searched number in 计算式, or to null when there
            // are none.
            Dictionary<string, List<int>> datadic = new Dictionary<string, List<int>>();
            Dictionary<string, List<int>> dicdatadic = new Dictionary<string, List<int>>();   //原计算式
            foreach (DataRowView view in allview)
            {
                DataRow row = view.Row;
                // The cast needs 替换此项 to hold true or false; GetData sets it to true on every row.
                bool ischeckint = (bool)row["替换此项"];
                if (!ischeckint)
                {
                    continue;  //未勾选继续下一次循环
                }


                string id = row["ID"].ToString();
                string strcalc = row["计算式"].ToString();
                List<int> list = GetNumRowfilter(strcalc, inputstr, ch_FullWordReplacement.Checked);
                if (list.Count == 0)
                {
                    datadic.Add(id, null);
                }
                else
                {
                    datadic.Add(id, list);
                }
                if (allview.Table.Columns.Contains("原计算式"))
                {
                    strcalc = row["原计算式"].ToString();
                    list = GetNumRowfilter(strcalc, inputstr, ch_FullWordReplacement.Checked);
                    if (list.Count == 0)
                    {
                        dicdatadic.Add(id, null);
                    }
                    else
                    {
                        dicdatadic.Add(id, list);
                    }
                }
                // Counts checked rows whether they matched or not; this is the number shown in the
                // prompts.
                totalcount++;
            }     //拿出翻译的起始位
            if ((totalcount == 0))
            {
                NoticeBox.ShowBox("未发现要替换的项！", null);
                return;
            }
            DialogResult result;
            // Picks one of four prompts: both boxes empty, only the search empty, only the
            // replacement empty, or both filled. Only Yes continues.
            if (string.IsNullOrEmpty(inputstr))
            {
                if (string.IsNullOrEmpty(bystr))
                {
                    result = NoticeBox.ShowBox(null, string.Format("是否清空所有计算式（{0}项）？", totalcount), MessageBoxButtons.YesNo, null);
                }
                else
                {
                    result = NoticeBox.ShowBox(null, string.Format("是否将所有计算式替换为【{0}】（{1}项）？", bystr, totalcount), MessageBoxButtons.YesNo, null);
                }
            }
            else if (string.IsNullOrEmpty(bystr))
            {
                result = NoticeBox.ShowBox(null, string.Format("是否将所有【{0}】清除（{1}项）？", inputstr, totalcount), MessageBoxButtons.YesNo, null);
            }
            else
            {
                result = NoticeBox.ShowBox(null, string.Format("是否将【{0}】替换为【{1}】（{2}项）？", inputstr, bystr, totalcount), MessageBoxButtons.YesNo, null);
            }
            if ((result != DialogResult.Yes))
            {      //是否替换？
                return;
            }



            DataTable table = allview.Table;
            foreach (KeyValuePair<string, List<int>> dic in datadic)
            {
                // Linear scan of the whole table by ID; every key was read from this table moments
                // ago, so a miss throws.
                DataRow tableRow = (from row in table.AsEnumerable()
                                    where (row["ID"].ToString() == dic.Key)
                                    select row).FirstOrDefault();
                if ((tableRow == null))
                {
                    throw new NullReferenceException();
                }

                string dicstr = string.Empty;
                if (table.Columns.Contains("原计算式"))
                {
                    dicstr = tableRow["原计算式"].ToString();    //[原计算式]没有此字段时什么都不做
                }

                string calcstr = tableRow["计算式"].ToString();
                // With an empty replacement and an empty search the whole 计算式 is emptied, and
                // taken out of dicstr as the branch below swaps it.
                if (string.IsNullOrEmpty(bystr) && string.IsNullOrEmpty(inputstr))
                {
                    if (!string.IsNullOrEmpty(calcstr)) dicstr = dicstr.Replace(calcstr, string.Empty);
                    calcstr = string.Empty;
                }
                else
                {
                    if (!string.IsNullOrEmpty(inputstr) && (dic.Value != null))
                    {
                        // Works from the highest position down, so lower positions stay valid when
                        // bystr has a different length. Example: 计算式 "2.5*12+12", search "12",
                        // whole-number mode gives 4 and 7; with bystr "15", position 7 yields
                        // "2.5*12+15", then position 4 yields "2.5*15+15".
                        foreach (int idint in dic.Value.OrderByDescending<int, int>(predicate => predicate))
                        {
                            string start = calcstr.Substring(0, idint);
                            string end = inputstr;
                            string str3 = calcstr.Substring(idint + inputstr.Length, calcstr.Length - (idint + end.Length));
                            calcstr = string.Format("{0}{1}{2}", start, bystr, str3);
                        }
                        if (dicdatadic.ContainsKey(dic.Key) && dicdatadic[dic.Key] != null)
                        {
                            foreach (int idint in dicdatadic[dic.Key].OrderByDescending<int, int>(predicate => predicate))
                            {
                                string start = dicstr.Substring(0, idint);
                                string end = dicstr.Substring(idint + inputstr.Length, dicstr.Length - (idint + inputstr.Length));
                                dicstr = string.Format("{0}{1}{2}", start, bystr, end);
                            }
                        }
                    }
                    else if (string.IsNullOrEmpty(inputstr))
                    {
                        // Reached only when the search text is empty.
                        // Rows without a match keep their formula while search text is present.
                        // The shown 计算式 inside 原计算式 is swapped for the replacement as well.
                        if (table.Columns.Contains("原计算式") && !string.IsNullOrEmpty(calcstr))
                        {
                            dicstr = dicstr.Replace(calcstr, bystr);
                        }
                        calcstr = bystr;   //没有要替换的要求时直接替换
                    }
                }
                if (table.Columns.Contains("原计算式"))
                {
                    tableRow["原计算式"] = dicstr;    //[原计算式]没有此字段时什么都不做
                }

                tableRow["计算式"] = calcstr;
                //---保存位置
                if (!savedics.ContainsKey(dic.Key))
                {
                    savedics.Add(dic.Key, null);
                }
                // For electrical tables the saved value is 原计算式, because SetRowFilter regenerates
                // 计算式 from it; an empty 原计算式 falls back to 计算式.
                savedics[dic.Key] = (string.IsNullOrEmpty(dicstr) ? calcstr : dicstr); //原计算式存在时使用原计算式
            }
            // Called right after the edits, the same call that bt_Save_Click and the closing
            // handler make.
            int countsave = SaveToSqlite();

        }

        /// <summary>
        /// Every row starts with 替换此项 true, so all visible rows are selected for replacement until
        /// unticked. Any other systemtype leaves a table with no columns.
        /// </summary>
        private void GetData()
        {
            DataTable table = new DataTable();
            int num = 1;
            switch (this.systemtype)
            {
                case "给排水":
                case "桥架":
                case "外墙保温":
                    {
                        table.Columns.Add("ID");
                        table.Columns.Add("序号");
                        table.Columns.Add("项目名称");
                        table.Columns.Add("名称");
                        table.Columns.Add("部位");
                        table.Columns.Add("计算式");
                        table.Columns.Add("替换此项", typeof(bool));
                        List<WaterModel> waters = BllInstance.Waterbll.GetSetByIDs(this.ids.ToArray());
                        // Grouping by ProjectName keeps each project's items together, and 序号
                        // keeps counting across groups.
                        foreach (IGrouping<string, WaterModel> group in waters.GroupBy<WaterModel, string>(predicate => predicate.ProjectName))
                        {
                            foreach (WaterModel model in group)
                            {
                                bool instr = false;
                                // A model is kept only when its name contains at least one entry
                                // of keychars; an empty keychars adds no rows.
                                foreach (string chr in this.keychars)
                                {
                                    if (!model.name.Contains(chr))
                                        continue;
                                    instr = true;
                                    break;
                                }

                                if (!instr)
                                    continue;

                                DataRow row = table.NewRow();
                                row["ID"] = model.ID;
                                row["序号"] = num++;
                                row["项目名称"] = group.Key;
                                row["名称"] = $"{model.TextureName} {model.SpecificationsName}";
                                row["部位"] = model.name;
                                row["计算式"] = model.calc;
                                row["替换此项"] = true;
                                table.Rows.Add(row);
                            }
                        }
                        break;
                    }

                case "电气":
                    {
                        table.Columns.Add("ID");
                        table.Columns.Add("序号");
                        table.Columns.Add("配电箱");
                        table.Columns.Add("回路");
                        table.Columns.Add("名称");
                        table.Columns.Add("导管规格");
                        table.Columns.Add("末端负荷");
                        table.Columns.Add("原计算式");
                        table.Columns.Add("计算式");
                        table.Columns.Add("替换此项", typeof(bool));
                        List<ElectricalModel> electricals = BllInstance.Electricalbll.GetSetByDatasourceids(this.ids.ToArray());
                        List<ProjectModel> projects = BllInstance.Projectbll.GetSet(new string[0]);
                        foreach (ElectricalModel electricalmodel in electricals)
                        {
                            DataRow row = table.NewRow();
                            row["ID"] = electricalmodel.ID;
                            row["序号"] = num++;
                            // 配电箱 shows the name of the project whose ID equals TextureID.
                            row["配电箱"] = projects.FirstOrDefault(predicate => predicate.ID == electricalmodel.TextureID).name;
                            row["回路"] = electricalmodel.loop;
                            row["名称"] = electricalmodel.ExtName;
                            row["导管规格"] = electricalmodel.specifications;
                            row["末端负荷"] = electricalmodel.endload;
                            // Both columns start as ExtCalc; SetRowFilter later rebuilds 计算式 from
                            // 原计算式 according to the checked tree nodes.
                            row["原计算式"] = electricalmodel.ExtCalc;
                            row["计算式"] = electricalmodel.ExtCalc;
                            row["替换此项"] = true;
                            table.Rows.Add(row);
                        }
                        break;
                    }

                case "弱电智能化":
                    {
                        table.Columns.Add("ID");
                        table.Columns.Add("序号");
                        table.Columns.Add("配电箱");
                        table.Columns.Add("回路");
                        table.Columns.Add("名称");
                        table.Columns.Add("导管规格");
                        table.Columns.Add("末端负荷");
                        table.Columns.Add("原计算式");
                        table.Columns.Add("计算式");
                        table.Columns.Add("替换此项", typeof(bool));
                        List<WeakCurrentModel> weakcurrents = BllInstance.Weakcurrentbll.GetSetByDatasourceids(this.ids.ToArray());
                        List<ProjectModel> projects = BllInstance.Projectbll.GetSet(new string[0]);
                        foreach (WeakCurrentModel electricalmodel in weakcurrents)
                        {
                            DataRow row = table.NewRow();
                            row["ID"] = electricalmodel.ID;
                            row["序号"] = num++;
                            // Same lookup as the electrical case, but keyed by basicid.
                            row["配电箱"] = projects.FirstOrDefault(predicate => predicate.ID == electricalmodel.basicid).name;
                            row["回路"] = electricalmodel.loop;
                            row["名称"] = electricalmodel.ExtName;
                            row["导管规格"] = electricalmodel.specifications;
                            row["末端负荷"] = electricalmodel.endload;
                            row["原计算式"] = electricalmodel.ExtCalc;
                            row["计算式"] = electricalmodel.ExtCalc;
                            row["替换此项"] = true;
                            table.Rows.Add(row);
                        }
                        break;
                    }

                default:
                    break;
            }

            // Because the grid and bt_Replace_Click both read this view, every RowFilter change
            // affects what is shown and what is replaced.
            this.allview = table.DefaultView;
            this.dataGridView1.DataSource = this.allview;
            if (this.dataGridView1.Columns.Contains("ID"))
            {
                this.dataGridView1.Columns["ID"].Visible = false;
            }
            // Header clicks do not sort, so rows stay in 序号 order.
            foreach (DataGridViewColumn dataGridViewColumn in this.dataGridView1.Columns)
            {
                dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Builds an expression of the form (tree part) and (ID part) and assigns it to
        /// allview.RowFilter.
        /// </summary>
        private void SetRowFilter()
        {
            StringBuilder str = new StringBuilder();
            List<string> conditions;
            switch (systemtype)
            {
                case "桥架":
                case "外墙保温":
                case "给排水":
                    // A comparison against a fresh GUID matches no row, so the OR list is never
                    // empty and selects nothing when no node is checked.
                    conditions = new List<string>(new[] { string.Format("部位 = '{0}'", Guid.NewGuid().ToString()) });
                    foreach (TreeNode node in this.treeView1.Nodes[0].Nodes)
                    {
                        if (node.Checked)
                        {
                            // Single quotes are doubled because they delimit string literals in
                            // DataView expressions; a checked node abc adds 部位 like '%abc%'.
                            conditions.Add(string.Format("部位 like '%{0}%'", node.Text.Replace("'", "''")));
                        }
                    }

                    str.Append(string.Format("({0})", string.Join(" or ", conditions.ToArray())));
                    break;

                case "电气":
                case "弱电智能化":
                    {
                        conditions = new List<string>(new[] { string.Format("原计算式 = '{0}'", Guid.NewGuid().ToString()) });
                        List<string> remarks = new List<string>();
                        foreach (TreeNode node in this.treeView1.Nodes[0].Nodes)
                        {
                            if (node.Checked)
                            {
                                conditions.Add(string.Format("原计算式 like '%{0}%'", node.Text.Replace("'", "''")));
                                remarks.Add(node.Text);
                            }
                        }

                        str.Append(string.Format("({0})", string.Join(" or ", conditions.ToArray())));
                        // Rebuilds 计算式 for every table row, visible or not, from 原计算式. Pairs from
                        // GetKeyAndValue whose key is a checked node text are kept as [key]value
                        // and joined by +. Example: pairs A→3 and B→4 with only A checked give
                        // [A]3; with nothing checked, 计算式 becomes empty.
                        foreach (DataRow row in this.allview.Table.Rows)
                        {
                            string strcalc = row["原计算式"].ToString();

                            Dictionary<string, string> KVs = this.GetKeyAndValue(strcalc);
                            List<string> list = new List<string>();
                            foreach (KeyValuePair<string, string> pair in KVs)
                            {
                                if (remarks.Contains(pair.Key))
                                {
                                    list.Add($"[{pair.Key}]{pair.Value}");
                                }
                            }
                            row["计算式"] = string.Join("+", list.ToArray());
                        }

                        break;
                    }
                default:
                    break;
            }

            // Second part: IDs of all table rows whose 计算式 contains the searched number, found
            // with the same matching bt_Replace_Click uses.
            conditions = new List<string>();
            if (!string.IsNullOrEmpty(this.txt_UpdateBeforeText.Text.Trim()))
            {
                foreach (DataRow row in this.allview.Table.Rows)
                {
                    string strcalc = row["计算式"].ToString();
                    List<int> list = this.GetNumRowfilter(strcalc, this.txt_UpdateBeforeText.Text.Trim(), this.ch_FullWordReplacement.Checked);
                    if (0 != list.Count)
                    {
                        conditions.Add(string.Format("id = '{0}'", row["ID"]));
                    }
                }
            }

            // A search with no hits adds a GUID comparison, so the grid shows nothing instead of
            // dropping the search part.
            if ((conditions.Count == 0) && (!string.IsNullOrEmpty(this.txt_UpdateBeforeText.Text.Trim())))
            {
                conditions.Add(string.Format("id = '{0}'", Guid.NewGuid().ToString()));
            }

            // An empty search leaves only the tree part.
            if ((conditions.Count == 0))
            {
                this.allview.RowFilter = str.ToString();
                return;
            }
            // Example result: (部位 = '<guid>' or 部位 like '%abc%') and (id = '7' or id = '9').
            str.AppendFormat(" and ({0})", string.Join(" or ", conditions.ToArray()));
            this.allview.RowFilter = str.ToString();
        }

        #region ExtensionMethods
        #region Eval_wIds
        /// <summary>
        /// 获取计算式中匹配数字的位置
        /// </summary>
        /// <param name="isfullwordreplacement">是否完全匹配</param>
        private List<int> GetNumRowfilter(string calc, string inputstr, bool isfullwordreplacement)
        {
            var list = new List<int>();

            // Only numbers (digits with an optional decimal part) are searched, so text outside a
            // number never matches. Example: calc "12+112", inputstr "12": whole-number mode gives
            // [0], and partial mode gives [0, 4], since 112 starts at 3 and 12 sits at offset 1
            // inside it.
            var numreg = new Regex(@"\d+(\.\d+)?");
            foreach (Match matchNum in numreg.Matches(calc))
            {
                if (isfullwordreplacement)
                {
                    if (matchNum.Value == inputstr)
                    {
                        list.Add(matchNum.Index);
                    }
                }
                else
                {
                    // Records at most one position per number: in 1212 only the first 12 counts.
                    // An empty inputstr matches every number at its start.
                    if (matchNum.Value.Contains(inputstr))
                    {
                        list.Add(matchNum.Index + matchNum.Value.IndexOf(inputstr));
                    }
                }
            }
            return list;
        }
        #endregion
        #endregion

        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // The handler unhooks itself while it sets Checked on other nodes, since each such
            // change would raise AfterCheck again; it is rehooked before filtering.
            treeView1.AfterCheck -= treeView1_AfterCheck;
            // A root passes its state to all its children; a child sets its parent checked only
            // when every sibling is checked. Nodes below the children are not touched.
            if (e.Node.Parent == null)
            {
                foreach (TreeNode childitem in e.Node.Nodes)
                {
                    childitem.Checked = e.Node.Checked;
                }
            }
            else
            {
                bool isall = true;
                foreach (TreeNode childitem in e.Node.Parent.Nodes)
                {
                    if (!childitem.Checked)
                    {
                        isall = false;
                        break;
                    }
                }
                e.Node.Parent.Checked = isall;

            }
            treeView1.AfterCheck += treeView1_AfterCheck;
            SetRowFilter();
        }

        /// <summary>
        /// Maps row ID to the formula text to save; an ID replaced twice keeps only its latest
        /// text.
        /// </summary>
        private Dictionary<string, string> savedics;    //被保存的项
        /// <summary>
        /// Decides whether closing reports OK or Cancel.
        /// </summary>
        private bool issave;

        private void bt_Save_Click(object sender, EventArgs e)
        {
            // With nothing pending, only a message is shown and SaveToSqlite is not called.
            if (this.savedics.Count == 0)
            {
                MessageBox.Show("没有要保存的更改！");
                return;
            }
            int totalcount = SaveToSqlite();
            var result = NoticeBox.ShowBox($"已成功保存{totalcount}条已修改的数据", null);

        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private SplitContainer splitContainer1;
        private TreeView treeView1;
        private DataGridView dataGridView1;
        private Panel panel1;
        /// <summary>
        /// Switches GetNumRowfilter between whole-number and partial matching; changing it reruns
        /// the filter.
        /// </summary>
        private CheckBox ch_FullWordReplacement;
        private TextBox txt_UpdateAfterText;
        private Label label2;
        private Label label1;
        private Button bt_Replace;
        private TextBox txt_UpdateBeforeText;
        private Button bt_Save;
    }



}
