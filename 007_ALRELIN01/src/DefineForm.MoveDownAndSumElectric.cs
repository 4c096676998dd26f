/*
 * Handles three things for the cost summary screen: moving selected summary rows down one place,
 * clearing and rebuilding the summary, and totalling electrical and low-voltage cable quantities
 * for one building system. bt_ToDown_Click swaps each movable selected row with the row below it.
 * It then rebinds both summary grids to one re-sorted list, saves the changed order ids through
 * Summarybll, and last calls SaveMoveData. SaveMoveData reads the new selection and stores, for
 * each moved row and its neighbours, which row now sits above it. SumElectric and
 * SumWeakCurrentWireStockTextures rebuild the shared cable regex fields, then pass each matching
 * item to MatchElectric, which appends to one result list.
 */
using EnumCollection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// Keeps a stored list of "this row sits under that row" links in a single dictionary
        /// record. For every selected row it refreshes four links: the row under the row above it,
        /// the row above under the one two rows up, the row below under the selected row, and the
        /// row two below under the row below. The selection must already show the rows in their
        /// moved positions.
        /// </summary>
        private void SaveMoveData(DataGridView dgv)
        {
            var datasource = dgv.DataSource as BindingList<SummaryModel>;
            List<SummaryMoveLocationModel> oldlist = new List<SummaryMoveLocationModel>();
            // When no record exists yet, a new one is built with the value of an empty list, so
            // the read below always has something to work from.
            var dictionary = BllInstance.Dictionarybll.GetModel("汇总", "上下移动");
            if (dictionary == null)
            {
                dictionary = new DictionaryModel();
                dictionary.type = "汇总";
                dictionary.key = "上下移动";
                dictionary.value = oldlist.BinarySerialize();
            }
            oldlist = dictionary.value.BinaryDeserialize() as List<SummaryMoveLocationModel>;
            List<int> selectRowIndexList = new List<int>();
            // A selection holds one entry per cell, so this collects each row index only once.
            foreach (DataGridViewCell item in dgv.SelectedCells)
            {
                if (!selectRowIndexList.Contains(item.RowIndex))
                    selectRowIndexList.Add(item.RowIndex);
            }
            foreach (var index in selectRowIndexList)
            {
                // The loop always breaks on its first pass, so it only ever looks at the row
                // directly above; at index 0 it does nothing.
                for (int i = index - 1; i >= 0; i--)
                {
                    var last = datasource[i];
                    // Any earlier link for this row is removed first, so each thissummaryname
                    // appears at most once in the stored list.
                    var last1 = oldlist.FirstOrDefault(c => c.thissummaryname == datasource[index].originalname);
                    if (last1 != null)
                        oldlist.Remove(last1);
                    last1 = new SummaryMoveLocationModel(datasource[index].systemids, datasource[index].originalname, last.originalname);
                    // A link is kept only when both row names are non-empty; otherwise the old
                    // entry has already been removed and nothing replaces it.
                    if ((!string.IsNullOrEmpty(last1.thissummaryname)) && (!string.IsNullOrEmpty(last1.lastsummaryname)))
                    {
                        // Links whose predecessor is a system heading row go to the front of the
                        // list, and all others are appended.
                        if (last.datatype == "SystemModel")
                            oldlist.Insert(0, last1);
                        else oldlist.Add(last1);
                    }
                    break;
                }
                // This runs only from the third row on (index 2 or greater), because it reads two
                // rows above.
                if (index - 1 > 0)
                {
                    var last = datasource[index - 1];
                    var last1 = datasource[index - 2];
                    var last2 = oldlist.FirstOrDefault(c => c.thissummaryname == last.originalname);
                    if (last2 != null)
                        oldlist.Remove(last2);
                    last2 = new SummaryMoveLocationModel(last.systemids, last.originalname, last1.originalname);
                    if ((!string.IsNullOrEmpty(last2.thissummaryname)) && (!string.IsNullOrEmpty(last2.lastsummaryname)))
                    {
                        if (last1.datatype == "SystemModel")
                            oldlist.Insert(0, last2);
                        else oldlist.Add(last2);
                    }
                }
                // The last row has no successor, so there is no link to write for the row below
                // it.
                if (index != datasource.Count - 1)
                {
                    var next = datasource[index + 1];
                    var this1 = oldlist.FirstOrDefault(c => c.thissummaryname == next.originalname);
                    if (this1 != null)
                        oldlist.Remove(this1);
                    this1 = new SummaryMoveLocationModel(next.systemids, next.originalname, datasource[index].originalname);
                    if ((!string.IsNullOrEmpty(this1.thissummaryname)) && (!string.IsNullOrEmpty(this1.lastsummaryname)))
                    {
                        if (next.datatype == "SystemModel")
                            oldlist.Insert(0, this1);
                        else oldlist.Add(this1);
                    }
                }
                // This needs two rows below the selected one, so it is skipped for the last two
                // rows.
                if (index < datasource.Count - 2)
                {
                    var this1 = datasource[index + 1];
                    var next = datasource[index + 2];
                    var next1 = oldlist.FirstOrDefault(c => c.thissummaryname == next.originalname);
                    if (next1 != null)
                        oldlist.Remove(next1);
                    next1 = new SummaryMoveLocationModel(next.systemids, next.originalname, this1.originalname);
                    if ((!string.IsNullOrEmpty(next1.thissummaryname)) && (!string.IsNullOrEmpty(next1.lastsummaryname)))
                    {
                        if (next.datatype == "SystemModel")
                            oldlist.Insert(0, next1);
                        else oldlist.Add(next1);
                    }
                }
            }
            dictionary.value = oldlist.BinarySerialize();
            BllInstance.Dictionarybll.Save(dictionary);
        }
        /// <summary>
        /// The button's Tag holds the grid it acts on, so one handler can serve both summary grids.
        /// </summary>
        private void bt_ToDown_Click(object sender, EventArgs e)
        {
            var dgv = (sender as Button).Tag as DataGridView;
            var datasource = dgv.DataSource as BindingList<SummaryModel>;
            if (dgv.SelectedCells == null || dgv.SelectedCells.Count == 0)
                return;
            List<int> selectRowIndexList = new List<int>();
            foreach (var item in dgv.SelectedCells)
            {
                var row = item as DataGridViewCell;
                if (!selectRowIndexList.Contains(row.RowIndex))
                    selectRowIndexList.Add(row.RowIndex);
            }
            List<int> otherSelectIndex = new List<int>();
            List<int> ignoreIndex = new List<int>();
            // Selected rows are checked from the bottom up, so the row below is already classed as
            // moving or blocked when the row above is tested. For example, with rows 3 and 4
            // selected and row 5 having an empty summaryname, row 4 is blocked, and then row 3 is
            // blocked too because 4 is in ignoreIndex.
            foreach (var index in selectRowIndexList.OrderByDescending(predicate => predicate))
            {
                var oldModel = datasource[index];
                // System heading rows never move.
                if (oldModel.datatype == "SystemModel")
                //系统             
                {
                    continue;
                }
                else if (!string.IsNullOrEmpty(oldModel.summaryname))
                {
                    var smallindex = datasource.IndexOf(datasource[index]);
                    if (smallindex + 1 < datasource.Count && !string.IsNullOrEmpty(datasource[smallindex + 1].summaryname))
                    {
                        if (ignoreIndex.Contains(smallindex + 1))
                            ignoreIndex.Add(smallindex);
                        else
                            otherSelectIndex.Add(smallindex);
                    }
                    else
                        ignoreIndex.Add(smallindex);
                    continue;
                }
                else continue;
            }
            // Holds the last orderid and originalorderid given to each row ID. A row swapped more
            // than once in a block move is written only once, with its final values.
            Dictionary<string, string[]> updateorderiddic = new Dictionary<string, string[]>();
            // Moves run from the bottom up, so indices above the current one stay valid. For
            // example, with rows 3 and 4 selected, row 4 swaps with row 5 first, then row 3 swaps
            // with the row now at 4, and the whole block shifts down by one.
            foreach (var index in otherSelectIndex.OrderByDescending(predicate => predicate))
            {
                var nextModel = datasource[index];//插入至下一位置
                // Inserting the row two places down and then removing its old slot swaps it with
                // its neighbour. For example, A at 2 (order 5) and B at 3 (order 6) give A,B,A; B
                // becomes 5, A becomes 6; removing index 2 leaves B,A.
                datasource.Insert(index + 2, nextModel);
                var oldModel = datasource[index + 1];
                var thisModel = datasource[index + 2];
                oldModel.orderid = (int.Parse(oldModel.orderid) - 1).ToString();
                oldModel.originalorderid = (int.Parse(oldModel.originalorderid) - 1).ToString();
                thisModel.orderid = (int.Parse(thisModel.orderid) + 1).ToString();
                thisModel.originalorderid = (int.Parse(thisModel.originalorderid) + 1).ToString();

                datasource.RemoveAt(index);
                if (!updateorderiddic.ContainsKey(oldModel.ID))
                    updateorderiddic.Add(oldModel.ID, new string[2]);
                updateorderiddic[oldModel.ID][0] = oldModel.originalorderid;//原始输出排序
                updateorderiddic[oldModel.ID][1] = oldModel.orderid;//控制排序
                if (!updateorderiddic.ContainsKey(thisModel.ID))
                    updateorderiddic.Add(thisModel.ID, new string[2]);
                updateorderiddic[thisModel.ID][0] = thisModel.originalorderid;//原始输出排序
                updateorderiddic[thisModel.ID][1] = thisModel.orderid;//控制排序
            }
            var updates = new List<SummaryModel>();
            foreach (var item in updateorderiddic)
            {
                // Each changed row is looked up again by ID in the reordered list, and its final
                // order values are collected for saving.
                var model = datasource.FirstOrDefault(predicate => predicate.ID == item.Key);
                model.originalorderid = item.Value[0];//原始输出排序
                model.orderid = item.Value[1];//控制排序
                updates.Add(model);
            }
            // The scroll position is kept so that rebinding does not jump the grid back to the
            // top.
            int basevalue = dgv.FirstDisplayedScrollingRowIndex;
            // Rows are rebound sorted by the numeric originalorderid, so the display follows the
            // order values just written.
            dgv.DataSource = new BindingList<SummaryModel>(datasource.OrderBy(predicate => int.Parse(predicate.originalorderid)).ToList());
            // Both grids are bound to the same list, so the move shows in the other grid as well.
            if (dgv.Name == nameof(dgv_汇总表))
                dgv_对账分析表.DataSource = dgv.DataSource;
            else if (dgv.Name == nameof(dgv_对账分析表))
                dgv_汇总表.DataSource = dgv.DataSource;
            SetCss(new DataGridView[] { dgv_汇总表, dgv_对账分析表 });
            dgv.ClearSelection();
            // Each moved row is reselected one place lower. SaveMoveData reads this selection, so
            // it must be set before that call.
            foreach (var index in otherSelectIndex)
            {
                dgv.Rows[index + 1].Selected = true;
            }
            dgv.FirstDisplayedScrollingRowIndex = basevalue;
            foreach (var item in updates)
            {
                BllInstance.Summarybll.UpdateSummary(item);
            }
            SaveMoveData(dgv);
        }
        /// <summary>
        /// Clearing runs only after the user confirms, and the summary is rebuilt straight after
        /// it, so the grid is never left empty.
        /// </summary>
        private void bt_ClearSummaryData_Click(object sender, EventArgs e)
        {
            var btmsg = new Dictionary<DialogResult, string>();
            btmsg.Add(DialogResult.Yes, "清空");
            btmsg.Add(DialogResult.No, "稍后再说");
            var text_msg = "是否清空数据并重新汇总？";
            var showratio = NoticeBox.ShowBox(null, text_msg, MessageBoxButtons.YesNo, btmsg);
            if (showratio == DialogResult.Yes)
            {
                ClearSummaryData();
                RefreshSum();
            }
        }
        /// <summary>
        /// Every cable regex captures optional Latin letters before and after the CableType text as
        /// groups 1 and 3, so prefixes and suffixes around the type can be read apart from it.
        /// </summary>
        private void InitElectricRegexs()
        {
            reg_electric_Wire = new Regex($"([a-zA-Z]+)?({CableType.Electric_Wire})([a-zA-Z]+)?");
            reg_copper_Cable = new Regex($"([a-zA-Z]+)?({CableType.Copper_Cable})([a-zA-Z]+)?");
            reg_aluminium_Cable = new Regex($"([a-zA-Z]+)?({CableType.Aluminium_Cable})([a-zA-Z]+)?");
            reg_branch_Cable = new Regex($"([a-zA-Z]+)?({CableType.Branch_Cable})([a-zA-Z]+)?");
            reg_mineral_Cable = new Regex($"([a-zA-Z]+)?({CableType.Mineral_Insulated_Cable})([a-zA-Z]+)?");
            reg_control_Cable = new Regex($"([a-zA-Z]+)?({CableType.Control_Cable})([a-zA-Z]+)?");
            reg_cbtyre_Cable = new Regex($"([a-zA-Z]+)?({CableType.Cabtyre_Cable})([a-zA-Z]+)?");
            reg_electric_MultiWire = new Regex($"([a-zA-Z]+)?({CableType.Electric_MultiWire})([a-zA-Z]+)?");
            // Matches one integer or decimal number, such as 4 or 2.5.
            reg_eleSpecific = new Regex(@"\d+(\.\d+)?");
            // Matches the multiplication signs *, x, X and ×.
            reg_replace = new Regex(@"\*|x|×", RegexOptions.IgnoreCase);
            // Specification forms run from the most compound to a bare number: n*(a*b+c*d) or
            // (a*b+c*d)*n; a*b+Ec; n*(a*b) with an optional +m*(c*d) and an optional * before the
            // bracket; a*b with an optional +c*d; and a single number such as 2.5.
            var strmodes = new[] { "(\\d+\\*\\(\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\+\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\))|(\\(\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\+\\d+(\\.\\d+)?\\*\\d+(\\.\\d+)?\\)\\*\\d+)"
                                                   , @"\d+(\.\d+)?\*\d+(\.\d+)?\+E\d+(\.\d+)?",
                                                   @"\d+\*?\(\d+(\.\d+)?\*\d+(\.\d+)?\)(\+\d+\*?\(\d+(\.\d+)?\*\d+(\.\d+)?\))?",
                                                   @"\d+(\.\d+)?\*\d+(\.\d+)?(\+\d+(\.\d+)?\*\d+(\.\d+)?)?",
                                                   @"\d+(\.\d+)?"
                                                 };
            // The array is sized from strmodes, so a pattern added above needs no other change
            // here.
            reg_GetSpecifics = new Regex[strmodes.Length];
            for (int i = 0; i < strmodes.Length; i++)
            {
                reg_GetSpecifics[i] = new Regex(strmodes[i]);
            }
        }
        /// <summary>
        /// Collects the projects of one system, their electrical base records, and their
        /// non-temporary electrical items, then totals them project by project in orderID order.
        /// </summary>
        private List<SumResultModel> SumElectric(SystemModel model)
        {
            // Rebuilt on every call, because MatchElectric works through the shared regex fields.
            InitElectricRegexs();
            List<ProjectModel> projectlist = new List<ProjectModel>();
            List<string> projectIDlist = new List<string>();
            foreach (var item in allprojectlist)
                if (item.SystemID == model.ID)
                {
                    projectlist.Add(item);
                    projectIDlist.Add(item.ID);
                }
            List<ElectricalBasicModel> electricalbasiclist = new List<ElectricalBasicModel>();
            foreach (var item in allelectricalbasiclist)
                if (projectIDlist.Exists(c => c == item.ProjectID))
                    electricalbasiclist.Add(item);

            List<ElectricalModel> electricallist = new List<ElectricalModel>();
            foreach (var item in allelectricallist)
                if (projectIDlist.Exists(c => c == item.ProjectID) && item.TemporaryCalculation == false)
                    electricallist.Add(item);
            List<SumResultModel> resultlist = new List<SumResultModel>();
            foreach (var projectmodel in projectlist.OrderBy(predicate => predicate.orderID))
            {
                var basicModel = electricalbasiclist.FirstOrDefault(c => c.ProjectID == projectmodel.ID);
                // A project without an electrical base record adds nothing, including its items.
                if (basicModel == null)
                {
                    continue;
                }
                SumEleBox(resultlist, projectmodel, basicModel);
                foreach (var ele in electricallist.Where(c => c.ProjectID == projectmodel.ID))
                {
                    MatchElectric(resultlist, ele.ExtName, ele.specifications, ele.ExtCalc, ElectricScale(ele, projectmodel), ele.sign, ele.type, projectmodel.SystemID, projectmodel.ID, ele.ID);
                }
            }
            return resultlist;
        }
        /// <summary>
        /// The quantity multiplier of one power item, built as an expression text. An empty item
        /// Multiple counts as 1, so an item with no multiple in a project with Multiple 2 gives
        /// (1)*(2).
        /// </summary>
        internal static string ElectricScale(ElectricalModel ele, ProjectModel projectmodel)
        {
            return $"({(string.IsNullOrEmpty(ele.Multiple) ? "1" : ele.Multiple)})*({projectmodel.Multiple})";
        }
        /// <summary>
        /// Works like SumElectric for low-voltage items but adds no box totals. Only projects whose
        /// base textureType is in WeakCurrentWireStockTextures are counted.
        /// </summary>
        private List<SumResultModel> SumWeakCurrentWireStockTextures(SystemModel model)
        {
            InitElectricRegexs();
            // These queries are deferred, so each FirstOrDefault or Where inside the loop filters
            // the full source lists again.
            var projectlist = allprojectlist.Where(c => c.SystemID == model.ID);
            var weakcurrentBasiclist = allweakcurrentbasiclist.Where(c => c.SystemID == model.ID);
            var weakcurrentlist = allweakcurrentlist.Where(c => c.SystemID == model.ID && c.TemporaryCalculation == false);
            List<SumResultModel> resultlist = new List<SumResultModel>();

            foreach (var projectmodel in projectlist.OrderBy(predicate => predicate.orderID))
            {
                var basicModel = weakcurrentBasiclist.FirstOrDefault(c => c.ProjectID == projectmodel.ID);
                if (basicModel == null)
                {
                    continue;
                }
                if (!StaticHelper.WeakCurrentWireStockTextures.Contains(basicModel.textureType))
                    continue;
                foreach (var ele in weakcurrentlist.Where(c => c.ProjectID == projectmodel.ID))
                {
                    // The multiplier puts the project's Multiple first, and the item's Multiple is
                    // used as it stands.
                    MatchElectric(resultlist, ele.ExtName, ele.specifications, ele.ExtCalc, $"({projectmodel.Multiple})*({ele.Multiple})", ele.sign, ele.type, projectmodel.SystemID, projectmodel.ID, ele.ID);
                }
            }
            return resultlist;
        }
    }
}
