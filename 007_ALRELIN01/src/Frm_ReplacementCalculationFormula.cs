/*
 * Loads the building-services items for the IDs passed in, shows their quantity formulas in a
 * grid, and rewrites numbers in the ticked rows. GetData builds a DataTable whose columns depend
 * on systemtype and binds its default view to the grid. The tree, the search text and the query
 * mode all narrow that view through SetRowFilter. A replace finds number positions with
 * GetNumRowfilter, splices in the new text, records each changed formula in savedics, and
 * SaveToSqlite writes savedics to the database and moves it into actiondics. Closing asks about
 * anything still pending and returns OK once any save has happened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static ALRELIN._0._1.StaticHelper;

namespace ALRELIN._0._1
{
    public partial class Frm_ReplacementCalculationFormula : Form
    {
        /// <summary>
        /// IDs handed to the data layer in GetData; for 电气 and 弱电智能化 they go to the by-datasource
        /// lookups.
        /// </summary>
        List<string> ids;
        /// <summary>
        /// Keywords for the 给排水, 桥架 and 外墙保温 types: GetData keeps only items whose 部位 text contains
        /// at least one of them.
        /// </summary>
        List<string> keychars;
        /// <summary>
        /// Default view of the table built in GetData. bt_Replace_Click walks only the rows this
        /// view currently exposes, so rows hidden by the filter are never replaced.
        /// </summary>
        DataView allview;

        /// <summary>
        /// Chooses both the column layout in GetData and the data-layer call in SaveToSqlite. A
        /// value matching no case gives a table with no columns and writes nothing to the database.
        /// </summary>
        string systemtype;

        /// <summary>
        /// 要替换的map<ID，calc>
        /// </summary>
        public Dictionary<string, string> actiondics;
        /// <summary>
        /// Pending changes, mapping ID to the formula to store: 原计算式 when that is non-empty,
        /// otherwise 计算式. SaveToSqlite empties it, and FormClosing uses its count to decide whether
        /// to prompt.
        /// </summary>
        Dictionary<string, string> savedics;
        /// <summary>
        /// 是否发生了保存
        /// </summary>
        bool issave = false;//是否已保存

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private TreeView treeView1;
        private DataGridView dataGridView1;
        private Panel panel1;
        private TextBox txt_UpdateAfterText;
        private Label label2;
        private Label label1;
        private Button bt_Replace;
        private TextBox txt_UpdateBeforeText;
        private Button bt_Save;
        private Button bt_QueryExplain;
        private ComboBox com_QueryMethod;

        private Frm_ReplacementCalculationFormula()
        {
            InitializeComponent();
            this.savedics = new Dictionary<string, string>();
            this.actiondics = new Dictionary<string, string>();
            com_QueryMethod.SelectedIndex = 0;
        }

        /// <summary>
        /// A null keychars collapses the tree panel and leaves the keyword list empty. Otherwise
        /// the 全选 entry is removed from the caller's own list before it is kept, so it is never
        /// used as a keyword.
        /// </summary>
        public Frm_ReplacementCalculationFormula(string systemtype, List<string> ids, List<string> keychars = null) : this()
        {
            this.systemtype = systemtype;
            this.ids = ids;
            if (keychars == null) { this.keychars = new List<string>(); splitContainer1.Panel1Collapsed = true; return; }
            keychars.Remove("全选");
            this.keychars = keychars;
        }

        /// <summary>
        /// Loads the rows, then the keyword tree (全选 over one ticked node per keyword) and the
        /// filter.
        /// </summary>
        private void Frm_ReplacementCalculationFormula_Load(object sender, EventArgs e)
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
        /// Narrows the grid to the rows of the ticked keywords (部位 for the water-style types; for
        /// 电气 and 弱电智能化 the remarks of 原计算式, whose parts under ticked remarks become
        /// 计算式) and, when a search text is given, to the rows with a matching number, the whole
        /// number for query method 0, a part of it otherwise. 通风排烟 has no keywords.
        /// </summary>
        private void SetRowFilter()
        {
            if (allview == null) return;
            var conditions = new List<string>();
            string filter = string.Empty;
            var ticked = treeView1.Nodes.Count == 0 ? new List<string>() : treeView1.Nodes[0].Nodes.Cast<TreeNode>().Where(node => node.Checked).Select(node => node.Text).ToList();
            switch (systemtype)
            {
                case "给排水":
                case "桥架":
                case "外墙保温":
                    conditions.Add(string.Format("部位 = '{0}'", Guid.NewGuid()));
                    foreach (string text in ticked) conditions.Add(string.Format("部位 like '%{0}%'", text.Replace("'", "''")));
                    filter = string.Format("({0})", string.Join(" or ", conditions));
                    break;
                case "电气":
                case "弱电智能化":
                    conditions.Add(string.Format("原计算式 = '{0}'", Guid.NewGuid()));
                    foreach (string text in ticked) conditions.Add(string.Format("原计算式 like '%{0}%'", text.Replace("'", "''")));
                    filter = string.Format("({0})", string.Join(" or ", conditions));
                    foreach (DataRow row in allview.Table.Rows)
                    {
                        var parts = GetKeyAndValue(row["原计算式"].ToString()).Where(pair => ticked.Contains(pair.Key)).Select(pair => string.Format("[{0}]{1}", pair.Key, pair.Value));
                        row["计算式"] = string.Join("+", parts);
                    }
                    break;
            }
            string find = txt_UpdateBeforeText.Text.Trim();
            if (!string.IsNullOrEmpty(find))
            {
                conditions = new List<string>() { string.Format("ID = '{0}'", Guid.NewGuid()) };
                foreach (DataRow row in allview.Table.Rows)
                    if (GetNumRowfilter(row["计算式"].ToString(), find, com_QueryMethod.SelectedIndex == 0).Count > 0)
                        conditions.Add(string.Format("ID = '{0}'", row["ID"]));
                filter = (filter.Length > 0 ? filter + " and " : string.Empty) + string.Format("({0})", string.Join(" or ", conditions));
            }
            allview.RowFilter = filter;
        }

        /// <summary>
        /// Gives every node under tn the state isChecked, with handler detached meanwhile.
        /// </summary>
        private void FolderCheck(TreeNode tn, bool isChecked, TreeViewEventHandler handler)
        {
            treeView1.AfterCheck -= handler;
            foreach (TreeNode node in tn.Nodes)
            {
                node.Checked = isChecked;
                FolderCheck(node, isChecked, handler);
            }
            treeView1.AfterCheck += handler;
        }

        /// <summary>
        /// Ticks each ancestor of tn whose children are all ticked and unticks the others, with
        /// handler detached meanwhile.
        /// </summary>
        private void UpCheck(TreeNode tn, TreeViewEventHandler handler)
        {
            treeView1.AfterCheck -= handler;
            for (TreeNode parent = tn.Parent; parent != null; parent = parent.Parent)
                parent.Checked = parent.Nodes.Cast<TreeNode>().All(node => node.Checked);
            treeView1.AfterCheck += handler;
        }

        private void Frm_ReplacementCalculationFormula_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (savedics.Count > 0)
            {
                // Yes writes the pending changes first, No closes without writing them, and Cancel
                // keeps the form open.
                var dres = NoticeBox.ShowBox(null, "发现有" + savedics.Count + "条已修改计算式的项没保存到数据，是否保存？", MessageBoxButtons.YesNoCancel);
                if (dres == DialogResult.Cancel) { e.Cancel = true; return; }
                else if (dres == DialogResult.Yes) { SaveToSqlite(); NoticeBox.ShowBox("保存完毕，请手动刷新大表数据！"); }
            }
            // OK tells the caller that at least one save happened while the form was open, so
            // actiondics holds data; this holds even when the user just answered No.
            DialogResult = issave ? DialogResult.OK : DialogResult.Cancel;
        }



        /// <summary>
        /// 两个查询相关的都能互斥去更改筛选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_UpdateBeforeText_TextChanged(object sender, EventArgs e)
        {
            // Calls SetRowFilter, the same call the query-mode change and tree checks make.
            SetRowFilter();
        }

        private void com_QueryMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRowFilter();
        }

        private void bt_QueryExplain_Click(object sender, EventArgs e)
        {
            new Frm_RowFilterTest().ShowDialog();
        }

        /// <summary>
        /// Runs in two passes. The first pass gathers match positions for every ticked visible row,
        /// keyed by ID. After confirmation, the second pass rewrites those rows in the table and
        /// then saves them at once.
        /// </summary>
        private void bt_Replace_Click(object sender, EventArgs e)
        {
            string abeforetxt = txt_UpdateBeforeText.Text.Trim();
            string aaftertxt = txt_UpdateAfterText.Text.Trim();
            int count = 0;//记录符合条件行数，为0则无替换
            Dictionary<string, List<int>> BeforeTextNumRowfilter = new Dictionary<string, List<int>>();
            Dictionary<string, List<int>> OldCalcNumRowfilter = new Dictionary<string, List<int>>();
            foreach (DataRowView row in allview)
            {
                DataRow rowview = row.Row;
                // Unticked rows are skipped, so count covers only ticked rows among those the view
                // exposes.
                bool flag = (bool)rowview["替换此项"];
                if (!flag) continue;
                count++;
                string abc = rowview["ID"].ToString();

                string beforetext = rowview["计算式"].ToString();
                // Index 0 of com_QueryMethod means the whole number must equal the text; any other
                // index means the number only has to contain it. No match is stored as null, which
                // later makes the whole formula be replaced.
                List<int> bindex = GetNumRowfilter(beforetext, abeforetxt, com_QueryMethod.SelectedIndex == 0);
                if (bindex.Count == 0) BeforeTextNumRowfilter.Add(abc, null);
                else BeforeTextNumRowfilter.Add(abc, bindex);

                // Only the 电气 and 弱电智能化 tables have 原计算式. Its positions are gathered separately
                // because its text can differ from 计算式 after earlier replacements.
                if (allview.Table.Columns.Contains("原计算式"))
                {
                    beforetext = rowview["原计算式"].ToString();
                    bindex = GetNumRowfilter(beforetext, abeforetxt, com_QueryMethod.SelectedIndex == 0);
                    if (bindex.Count == 0) OldCalcNumRowfilter.Add(abc, null);
                    else OldCalcNumRowfilter.Add(abc, bindex);
                }


            }
            if (count == 0) { NoticeBox.ShowBox("未发现要替换的项！"); return; }
            DialogResult dres;
            // Four confirmation texts cover empty or non-empty search and replacement text. Any
            // answer but Yes leaves every row unchanged.
            if (string.IsNullOrEmpty(abeforetxt))

                if (string.IsNullOrEmpty(aaftertxt)) dres = NoticeBox.ShowBox(null, string.Format("是否清空所有计算式（{0}项）？", count), MessageBoxButtons.YesNo);
                else dres = NoticeBox.ShowBox(null, string.Format("是否将所有计算式替换为【{0}】（{1}项）？", aaftertxt, count), MessageBoxButtons.YesNo);
            else
            {
                if (string.IsNullOrEmpty(aaftertxt)) dres = NoticeBox.ShowBox(null, string.Format("是否将所有【{0}】清除（{1}项）？", abeforetxt, count), MessageBoxButtons.YesNo);
                else dres = NoticeBox.ShowBox(null, string.Format("是否将【{0}】替换为【{1}】（{2}项）？", abeforetxt, aaftertxt, count), MessageBoxButtons.YesNo);

            }
            if (dres != DialogResult.Yes) return;

            #region 现修改DataTalbe里记录
            DataTable dt = allview.Table;

            foreach (var dic in BeforeTextNumRowfilter)
            {
                // Rows are looked up by ID in the whole table, not through the view.
                var dr = dt.AsEnumerable().Where(row => row["ID"].ToString() == dic.Key).FirstOrDefault();
                if (dr == null) throw new NullReferenceException();
                string oldcalc = string.Empty;
                if (dt.Columns.Contains("原计算式")) oldcalc = dr["原计算式"].ToString();
                string newcalc = dr["计算式"].ToString();

                #region 修改是替换为空->正则表达式切割排序
                // An empty replacement text with an empty search text empties the entire 计算式,
                // and takes it out of 原计算式 as the branch below swaps it.
                if (string.IsNullOrEmpty(aaftertxt) && string.IsNullOrEmpty(abeforetxt)) { if (!string.IsNullOrEmpty(newcalc)) oldcalc = oldcalc.Replace(newcalc, string.Empty); newcalc = string.Empty; }//替换为空时清空计算式
                else if (string.IsNullOrEmpty(abeforetxt))//没有替换前文本时，整个计算式设置为替换内容
                {
                    // With no search text, 计算式 becomes the replacement text as a whole. Every
                    // copy of the old 计算式 inside 原计算式 is swapped for it.
                    if (!string.IsNullOrEmpty(newcalc)) oldcalc = oldcalc.Replace(newcalc, aaftertxt);
                    newcalc = aaftertxt;
                }
                else if (dic.Value != null)
                {
                    // A row with no matching number keeps its formula. Splicing from the highest
                    // index down keeps lower indices valid while lengths
                    // change. For 100*2+100 with 100 replaced by 150, the match at 6 gives
                    // 100*2+150, then the match at 0 gives 150*2+150. Each splice removes
                    // abeforetxt.Length characters where the search text was found.
                    foreach (var item in BeforeTextNumRowfilter[dic.Key].OrderByDescending(predicate => predicate))
                    {
                        string output1 = newcalc.Substring(0, item);
                        string output2 = newcalc.Substring(item + abeforetxt.Length, newcalc.Length - (item + abeforetxt.Length));
                        newcalc = string.Format("{0}{1}{2}", output1, aaftertxt, output2);
                    }
                    // 原计算式 is spliced at its own positions, gathered in the first pass, if it has any.
                    if (OldCalcNumRowfilter.ContainsKey(dic.Key) && OldCalcNumRowfilter[dic.Key] != null)
                        foreach (var item in OldCalcNumRowfilter[dic.Key].OrderByDescending(predicate => predicate))
                        {
                            string output1 = oldcalc.Substring(0, item);
                            string output2 = oldcalc.Substring(item + abeforetxt.Length, oldcalc.Length - (item + abeforetxt.Length));
                            oldcalc = string.Format("{0}{1}{2}", output1, aaftertxt, output2);
                        }
                }
                #endregion
                if (dt.Columns.Contains("原计算式")) dr["原计算式"] = oldcalc;
                dr["计算式"] = newcalc;
                if (!savedics.ContainsKey(dic.Key)) savedics.Add(dic.Key, null);
                // 原计算式 is stored when it is non-empty, so for 电气 and 弱电智能化 the saved value is that
                // column rather than 计算式.
                savedics[dic.Key] = string.IsNullOrEmpty(oldcalc) ? newcalc : oldcalc;

            }

            #endregion
            // Changes are written immediately, so savedics is normally empty again when this
            // handler returns.
            SaveToSqlite();
        }

        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Hands this handler, together with the checked node, to FolderCheck and then UpCheck,
            // and re-filters the grid once both are done.
            TreeNode tn = e.Node;
            FolderCheck(tn, tn.Checked, treeView1_AfterCheck);
            UpCheck(tn, treeView1_AfterCheck);
            SetRowFilter();
        }



        private void bt_Save_Click(object sender, EventArgs e)
        {
            int nbfsave = savedics.Count;
            int nafsave = 0;

            // nafsave is always zero, so this only checks whether anything is pending.
            if (nbfsave == nafsave) System.Windows.Forms.MessageBox.Show("没有要保存的更改！");
            else
            {
                // The count shown is the number of entries SaveToSqlite wrote.
                NoticeBox.ShowBox(string.Format("已成功保存{0}条已修改的数据", SaveToSqlite()));
            }
        }

        /// <summary>
        /// Builds a fresh table for systemtype, numbering rows from 1 in 序号 and ticking every row
        /// for replacement.
        /// </summary>
        private void GetData()
        {
            DataTable dt = new DataTable();
            int num = 1;
            switch (systemtype)
            {
                case "给排水":
                case "桥架":
                case "外墙保温":
                    #region datatable
                    dt.Columns.Add("ID");
                    dt.Columns.Add("序号");
                    dt.Columns.Add("系统名称");
                    dt.Columns.Add("项目名称");
                    dt.Columns.Add("名称");
                    dt.Columns.Add("部位");
                    dt.Columns.Add("计算式");
                    dt.Columns.Add("替换此项", typeof(bool));
                    #endregion
                    var wlist = BllInstance.Waterbll.GetSetByIDs(ids.ToArray());
                    // Grouping by ProjectName makes 序号 run project by project, and 项目名称 is filled
                    // from the group key.
                    foreach (var item in wlist.GroupBy<WaterModel, string>(predicate => predicate.ProjectName))
                    {
                        foreach (var wmodel in item)
                        {
                            bool flag = false;
                            foreach (var kcitem in keychars)
                            {
                                if (wmodel.name.Contains(kcitem))
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (!flag) continue;
                            DataRow row = dt.NewRow();
                            row["ID"] = wmodel.ID;
                            row["序号"] = num++;
                            row["系统名称"] = wmodel.SystemName;
                            row["项目名称"] = item.Key;
                            row["名称"] = string.Format("{0} {1}", wmodel.TextureName, wmodel.SpecificationsName);
                            row["部位"] = wmodel.name;
                            row["计算式"] = wmodel.calc;
                            row["替换此项"] = true;
                            dt.Rows.Add(row);
                        }

                    }
                    break;
                case "通风排烟":
                    #region datatable
                    dt.Columns.Add("ID");
                    dt.Columns.Add("序号");
                    dt.Columns.Add("系统名称");
                    dt.Columns.Add("项目名称");
                    dt.Columns.Add("材质");
                    dt.Columns.Add("规格");
                    dt.Columns.Add("部位");
                    dt.Columns.Add("计算式");
                    dt.Columns.Add("替换此项", typeof(bool));
                    #endregion
                    wlist = BllInstance.Waterbll.GetSetByIDs(ids.ToArray());

                    // Same source and grouping as above, but every item is kept, and material and
                    // specification get their own columns.
                    foreach (var item in wlist.GroupBy<WaterModel, string>(predicate => predicate.ProjectName))
                    {
                        foreach (var wmodel in item)
                        {
                            DataRow row = dt.NewRow();
                            row["ID"] = wmodel.ID;
                            row["序号"] = num++;
                            row["系统名称"] = wmodel.SystemName;
                            row["项目名称"] = item.Key;
                            row["材质"] = wmodel.TextureName;
                            row["规格"] = wmodel.SpecificationsName;
                            row["部位"] = wmodel.name;
                            row["计算式"] = wmodel.calc;
                            row["替换此项"] = true;
                            dt.Rows.Add(row);
                        }
                    }
                    break;
                case "电气":
                    #region datatable
                    dt.Columns.Add("ID");
                    dt.Columns.Add("序号");
                    dt.Columns.Add("配电箱");
                    dt.Columns.Add("回路");
                    dt.Columns.Add("名称");
                    dt.Columns.Add("导管规格");
                    dt.Columns.Add("末端负荷");
                    dt.Columns.Add("原计算式");
                    dt.Columns.Add("计算式");
                    dt.Columns.Add("替换此项", typeof(bool));
                    #endregion
                    // Each row's 配电箱 is the name of the Projectbll entry whose ID equals the
                    // item's TextureID.
                    var elelist = BllInstance.Electricalbll.GetSetByDatasourceids(ids.ToArray());
                    var pmlist = BllInstance.Projectbll.GetSet();
                    foreach (var electricalmodel in elelist)
                    {
                        DataRow row = dt.NewRow();
                        //获取序号
                        row["ID"] = electricalmodel.ID;
                        row["序号"] = num++;
                        row["配电箱"] = pmlist.FirstOrDefault(predicate => predicate.ID == electricalmodel.TextureID).name;
                        row["回路"] = electricalmodel.loop;
                        row["名称"] = electricalmodel.ExtName;
                        row["导管规格"] = electricalmodel.specifications;
                        row["末端负荷"] = electricalmodel.endload;
                        // 原计算式 and 计算式 start from the same ExtCalc; replacements then edit each
                        // one separately.
                        row["原计算式"] = electricalmodel.ExtCalc;
                        row["计算式"] = electricalmodel.ExtCalc;
                        row["替换此项"] = true;
                        dt.Rows.Add(row);
                    }
                    break;
                case "弱电智能化":
                    dt.Columns.Add("ID");
                    dt.Columns.Add("序号");
                    dt.Columns.Add("配电箱");
                    dt.Columns.Add("回路");
                    dt.Columns.Add("名称");
                    dt.Columns.Add("导管规格");
                    dt.Columns.Add("末端负荷");
                    dt.Columns.Add("原计算式");
                    dt.Columns.Add("计算式");
                    dt.Columns.Add("替换此项", typeof(bool));

                    var wmlist = BllInstance.Weakcurrentbll.GetSetByDatasourceids(ids.ToArray());
                    var pilist = BllInstance.Projectbll.GetSet();
                    foreach (var electricalmodel in wmlist)
                    {
                        DataRow row = dt.NewRow();
                        row["ID"] = electricalmodel.ID;
                        row["序号"] = num++;
                        // Same layout as 电气, but 配电箱 is matched through basicid.
                        row["配电箱"] = pilist.FirstOrDefault(predicate => predicate.ID == electricalmodel.basicid).name;
                        row["回路"] = electricalmodel.loop;
                        row["名称"] = electricalmodel.ExtName;
                        row["导管规格"] = electricalmodel.specifications;
                        row["末端负荷"] = electricalmodel.endload;
                        row["原计算式"] = electricalmodel.ExtCalc;
                        row["计算式"] = electricalmodel.ExtCalc;
                        row["替换此项"] = true;
                        dt.Rows.Add(row);
                    }
                    break;
                default:
                    break;
            }
            allview = dt.DefaultView;
            dataGridView1.DataSource = allview;
            // ID stays in the table for lookups but is hidden from the grid. Sorting is turned off
            // for every column, so the grid keeps the 序号 order.
            if (dataGridView1.Columns.Contains("ID")) dataGridView1.Columns["ID"].Visible = false;
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Key为修改性质，"选择" 选择时附加一个确定，等待用户忽略未选择的;
        /// value为总结果；
        /// 运算特例：其中YL选择[YL]+
        /// </summary>
        /// <param name="calc"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetKeyAndValue(string calc)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();//key为修改性质，
            // The presence of [YL] is noted before the [YL]+ marker is stripped, so the marker can
            // be put back in front of the 预留 entry.
            bool flagYL = calc.Contains("[YL]");
            calc = calc.Replace("[YL]+", string.Empty);
            //把要计算的量分割,如果没有选择就可以归总上一个
            string[] factorsz = calc.Split('+');
            string lastKey = null;


            // For example, [A]100+50+[B]20 splits into three terms and yields A = 100+50 and B =
            // 20.
            for (int i = 0; i < factorsz.Length; i++)
            {

                string item = factorsz[i];
                int s = item.LastIndexOf('[');
                int e = item.LastIndexOf(']');
                //是否找到
                if (s == -1 || e == -1)
                {
                    // A term with no bracket pair is appended to the value of the key of the
                    // term before it; terms before the first key are left out.
                    if (lastKey == null) continue;
                    string lastvalue = dic[lastKey];
                    lastvalue += "+" + item;
                    dic[lastKey] = lastvalue;
                    continue;
                }

                // Text before the last [ in a term is dropped. The key is the text between the
                // last [ and the last ], and the value is what follows the ].
                string key = item.Substring(s + 1, e - s - 1);//选择
                lastKey = key;
                string output2 = item.Substring(e + 1, item.Length - e - 1);//700

                if (!dic.ContainsKey(key)) dic.Add(key, string.Empty);
                // Repeated keys accumulate their values joined by +, with stray + trimmed from
                // both ends.
                dic[key] = (dic[key].Trim('+') + "+" + output2.Trim('+')).Trim('+');
                if (key == "预留" && flagYL) dic[key] = "[YL]+" + dic[key];
            }
            return dic;
        }

        /// <summary>
        /// 返回选择内容的在字符串的起始index数组
        /// </summary>
        /// <param name="calc"></param>
        /// <param name="inputstr"></param>
        /// <param name="isfullwordreplacement"></param>
        /// <returns></returns>
        private List<int> GetNumRowfilter(string calc, string inputstr, bool isfullwordreplacement)
        {
            List<int> asistRowfilter = new List<int>();
            // A number is a run of digits with an optional decimal part, so 12.5 is one match, and
            // a whole-number search for 12 does not hit it.
            Regex r = new Regex("\\d+(\\.\\d+)?");
            foreach (Match item in r.Matches(calc))
            {
                if (isfullwordreplacement)
                {
                    if (item.Value != inputstr) continue;
                }
                else
                {
                    string value = item.Value;
                    // In partial mode an empty inputstr is contained in every number, so every
                    // number matches.
                    if (!value.Contains(inputstr)) continue;
                }
                // The position of the search text inside the matched number is returned (its first
                // occurrence); callers splice from that position.
                asistRowfilter.Add(item.Index + item.Value.IndexOf(inputstr));
            }
            return asistRowfilter;

        }



        /// <summary>
        /// 返回修改数量
        /// </summary>
        /// <returns></returns>
        private int SaveToSqlite()
        {
            #region 存储到sqlite
            foreach (var item in savedics)
            {
                // Each pending entry goes to the data layer for the current systemtype, and 通风排烟
                // shares the layer used by 给排水.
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
            #endregion
            int nbfsave = savedics.Count;
            #region 存储到内存
            // Copied into actiondics so the caller can read every formula saved while the form was
            // open; a later save of the same ID overwrites the earlier value.
            foreach (var item in savedics)
            {
                if (!actiondics.ContainsKey(item.Key)) { actiondics.Add(item.Key, null); }
                actiondics[item.Key] = item.Value;
            }
            #endregion
            // Clearing here stops FormClosing and bt_Save_Click from seeing the same changes
            // again.
            savedics.Clear();
            issave = true;
            return nbfsave;
        }
    }
}
