/*
 * Builds the summary (汇总) of a file and shows it. CreateSummary reads every quantity table, sums
 * each system of the tree by its type (water-based systems per material and spec, ventilation,
 * power, low-voltage and lamps through the Sum* routines), puts one system row before each system's
 * rows, and applies what the user stored: merged systems (汇总/大系统合并), renames and merged rows
 * (汇总/重命名), moved rows (汇总/上下移动), hand-picked codes (ChooseCode.cczaconfig), and from the
 * saved summary rows the names, B-unit quantities, confirmed quantities, remarks and inserted rows.
 * The result replaces the saved summary. BindSummary shows the counted rows in the summary and
 * reconciliation grids, rows marked 此项不计 in the uncounted grid, and marked rows in the
 * bid-section grids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        #region 汇总数据的获取、重新生成和清空
        /// <summary>
        /// 获取汇总数据
        /// </summary>
        public void GetSummaryData()
        {
            // RefreshSum regenerates, saves and binds the summary. The tab switch then happens
            // only when the first or second tab is selected, so a user already on a later tab
            // stays there.
            RefreshSum();
            if (tabControl1.SelectedIndex < 2) tabControl1.SelectedTab = 数据汇总表;
        }

        /// <summary>
        /// 重新生成汇总数据并保存，没有系统时返回 false
        /// </summary>
        public bool RegenerateSummaryData(bool isShowMsg)
        {
            // CreateSummary returns null only when the system tree has no nodes. Any other result
            // means the summary was rebuilt and stored, though no grid is rebound here; showing it
            // needs BindSummary, as RefreshSum does.
            if (CreateSummary() != null) return true;
            if (isShowMsg) NoticeBox.ShowBox("没有可以汇总的系统！");
            return false;
        }

        /// <summary>
        /// 清空保存的汇总数据（B单位工程量、确认工程量、备注和插入的行）
        /// </summary>
        public void ClearSummaryData()
        {
            // Clearing the store means the next CreateSummary finds no saved rows in
            // KeepSavedData. Stored names, B-unit quantities, confirmed quantities, remarks and
            // inserted rows are then not carried over. All seven grids are unbound so none keeps
            // showing removed rows.
            BllInstance.Summarybll.Clear();
            foreach (var dgv in new[] { dgv_汇总表, dgv_对账分析表, dgv_未计部分汇总表, dgv_分标段1, dgv_分标段2, dgv_分标段3, dgv_分标段汇总表 })
                dgv.DataSource = null;
        }

        /// <summary>
        /// 重新汇总并显示
        /// </summary>
        public void RefreshSum()
        {
            // With an empty system tree nothing is saved, and the grids stay bound as they were.
            var list = CreateSummary();
            if (list != null) BindSummary(list);
        }
        #endregion

        #region 汇总
        /// <summary>
        /// 读取汇总所需的全部数据
        /// </summary>
        private void LoadAllList()
        {
            // Every list is read again on each summary, so the sums see current data. Systems and
            // materials must be loaded before the loop below, which looks them up.
            allsystemlist = BllInstance.Systembll.GetSet();
            allprojectlist = BllInstance.Projectbll.GetSet();
            allwaterlist = BllInstance.Waterbll.GetSet();
            alltexturelist = BllInstance.Texturebll.GetSet();
            // The water rows carry their system's type and their material's type, which the ventilation sum filters on.
            foreach (var water in allwaterlist)
            {
                // FirstOrDefault leaves systemtype or TextureType null when no system or material
                // has the row's ID.
                water.systemtype = allsystemlist.Where(predicate => predicate.ID == water.SystemID).Select(predicate => predicate.systemtype).FirstOrDefault();
                water.TextureType = alltexturelist.Where(predicate => predicate.ID == water.TextureID).Select(predicate => predicate.textureType).FirstOrDefault();
            }
            allelectricalbasiclist = BllInstance.Electricalbasicbll.GetSet();
            allelectricallist = BllInstance.Electricalbll.GetList();
            allweakcurrentbasiclist = BllInstance.Weakcurrentbasicbll.GetSet();
            // Read per system, so each row carries the system the low-voltage sums filter on.
            allweakcurrentlist = allsystemlist.SelectMany(predicate => BllInstance.Weakcurrentbll.GetWeakCurrentSetBySystemID(predicate.ID)).ToList();
            alllampslist = BllInstance.Lampsbll.GetSet();
            allspecificationslist = BllInstance.Specificationsbll.GetSet();
            texturelist = alltexturelist;
            specificationslist = allspecificationslist;
        }

        /// <summary>
        /// 汇总整个文件并保存，返回全部汇总行；系统树为空时返回 null
        /// </summary>
        private List<SummaryModel> CreateSummary()
        {
            // The tree order of GetNodes sets the order of the system blocks. Null nodes are
            // dropped, and an empty tree returns before anything is loaded or saved.
            var systems = GetNodes().Where(predicate => predicate != null).ToList();
            if (systems.Count == 0) return null;
            LoadAllList();
            // Each setting is a binary-serialized dictionary value of type "汇总". A missing entry,
            // or a value of another type, becomes an empty collection. A merge entry is a string[]
            // whose [0] is the merged name and whose [1] is a comma-separated list of system IDs,
            // grouped by system type.
            var merges = GetDictionaryValue("大系统合并") as Dictionary<string, List<string[]>> ?? new Dictionary<string, List<string[]>>();
            var renames = GetDictionaryValue("重命名") as Dictionary<string, Dictionary<string, string>> ?? new Dictionary<string, Dictionary<string, string>>();
            var moves = GetDictionaryValue("上下移动") as List<SummaryMoveLocationModel> ?? new List<SummaryMoveLocationModel>();
            var list = new List<SummaryModel>();
            // IDs of systems already written as part of a merged block, so later members of the
            // same group are skipped.
            var done = new List<string>();
            foreach (var system in systems)
            {
                if (done.Contains(system.ID)) continue;
                // A merged group of systems is summed as one block, placed where its first system stands.
                string[] merge = merges.ContainsKey(system.systemtype) ? merges[system.systemtype].FirstOrDefault(predicate => predicate[1].Split(',').Contains(system.ID)) : null;
                // Members are taken in tree order, and only systems in the tree count. For
                // example, merge ["大系统", "a,b"] reached at system a gives one header named 大系统,
                // whose originalname joins both systems' names with a comma.
                var members = merge == null ? new List<SystemModel> { system } : systems.Where(predicate => merge[1].Split(',').Contains(predicate.ID)).ToList();
                done.AddRange(members.Select(predicate => predicate.ID));
                // The "SystemModel" datatype marks header rows. Moves, IsNotCounted, WithHeaders
                // and KeepSavedData all tell headers from item rows by it.
                var header = new SummaryModel { datatype = "SystemModel", systemtype = system.systemtype };
                header.originalname = string.Join(",", members.Select(predicate => predicate.name));
                header.summaryname = merge == null ? system.name : merge[0];
                // The header's systemids value, built from these IDs, is the key that renames,
                // moves and saved-row matching compare against.
                header.AddSystemid(members.Select(predicate => predicate.ID).ToArray());
                var rows = new List<SummaryModel>();
                foreach (var member in members)
                {
                    foreach (var row in SumSystem(member))
                    {
                        // Rows from different members combine when original name, code, datatype
                        // and sign all match; their calcs, data IDs and SumResultModels are
                        // appended. For example, two merged systems that each yield the same pipe,
                        // code and sign give one row with both calcs.
                        var same = rows.FirstOrDefault(predicate => predicate.originalname == row.originalname && predicate.code == row.code && predicate.datatype == row.datatype && predicate.sign == row.sign);
                        if (same == null)
                        {
                            rows.Add(row);
                            continue;
                        }
                        same.AddCalc(row.calclist.ToArray());
                        same.AddDataSourceID(row.datasourceidlist.ToArray());
                        same.AddSumResultModel(row.sumresultlist.ToArray());
                    }
                }
                foreach (var row in rows)
                {
                    // Each row of the block takes the first system's type and the whole group's
                    // IDs in place of its member's own ID. summaryname starts as the original name
                    // before renames.
                    row.systemtype = system.systemtype;
                    row.systemidlist.Clear();
                    row.AddSystemid(header.systemids);
                    row.summaryname = row.originalname;
                }
                // Renames run per block, so a rename can only fold a row into another row of the
                // same block.
                ApplyRenames(renames, header, rows);
                list.Add(header);
                list.AddRange(rows);
            }
            // Hand-picked codes run after all blocks are built, so they override the codes the Sum
            // routines found.
            ApplyChooseCodes(list);
            // Moves apply in stored order, each placing a row right after its anchor row. The
            // anchor may be a system row, but the moved row never is. A move whose rows cannot be
            // found is skipped.
            foreach (var move in moves)
            {
                var thisrow = list.FirstOrDefault(predicate => predicate.datatype != "SystemModel" && predicate.systemids == move.systemids && predicate.originalname == move.thissummaryname);
                var lastrow = list.FirstOrDefault(predicate => predicate.systemids == move.systemids && predicate.originalname == move.lastsummaryname);
                if (thisrow == null || lastrow == null || thisrow == lastrow) continue;
                list.Remove(thisrow);
                list.Insert(list.IndexOf(lastrow) + 1, thisrow);
            }
            foreach (var row in list)
            {
                // All three quantities start from engineeringquantity; the saved confirmed and
                // B-unit values are laid on top in KeepSavedData.
                row.summaryquantity = row.reconciliationsquantity = row.engineeringquantity;
            }
            // This runs after the moves, so inserted rows are placed relative to the final
            // positions. Matched rows receive their saved IDs here.
            KeepSavedData(list);
            // Counted rows are numbered first, so the rows the summary grid shows follow one another.
            int orderid = 0;
            // List order is unchanged; only the numbers differ. For example, rows A (counted), B
            // (此项不计) and C (counted) get orderid 1, 3 and 2. System rows are never excluded, so
            // they are numbered with the counted rows.
            foreach (var row in list.Where(predicate => !IsNotCounted(predicate)).Concat(list.Where(IsNotCounted)))
            {
                row.orderid = row.originalorderid = (++orderid).ToString();
                // Rows with no saved counterpart get a fresh ID, which the next regeneration's
                // KeepSavedData can take over.
                if (string.IsNullOrEmpty(row.ID)) row.ID = Guid.NewGuid().ToString();
                row.SetShowmsg();
            }
            // The stored summary is replaced as a whole, including any manual rows put back by
            // KeepSavedData.
            BllInstance.Summarybll.Clear();
            foreach (var row in list) BllInstance.Summarybll.AddSummary(row);
            return list;
        }

        /// <summary>
        /// 字典中“汇总”类型的设置
        /// </summary>
        private object GetDictionaryValue(string key)
        {
            // Returns null when there is no entry. Callers cast with "as", so a value of another
            // type is treated as missing too.
            var dicmodel = BllInstance.Dictionarybll.GetModel("汇总", key);
            return dicmodel == null ? null : StaticHelper.BinaryDeserialize(dicmodel.value);
        }

        /// <summary>
        /// 按系统类型汇总一个系统
        /// </summary>
        private List<SummaryModel> SumSystem(SystemModel model)
        {
            // Each case also sets the datatype that merging, renames and saved-row matching
            // compare.
            switch (model.systemtype)
            {
                case "通风排烟":
                    // SumWind takes only what the ventilation import table picks; the system's other rows are summed as water rows are.
                    return SumWind(model).Concat(ToSummaryModels(SumWater(model, predicate => !IsWindImported(predicate)), "WindModel")).ToList();
                case "电气":
                    return ToSummaryModels(SumElectric(model), "ElectricModel");
                case "弱电智能化":
                    return SumNewWeakCurrent(model);
                case "灯具":
                    // Lamp rows are summed first and then get the "LampsModel" datatype.
                    var lamps = SumWeakCurrentLamps(model);
                    foreach (var item in lamps) item.datatype = "LampsModel";
                    return lamps;
                default:
                    // Other system types share the "WindModel" datatype with the ventilation
                    // leftovers.
                    return ToSummaryModels(SumWater(model), "WindModel");
            }
        }

        /// <summary>
        /// 给排水、桥架、外墙保温及通风排烟的其余项：按材质、规格和标记合计，编码取自编码表
        /// </summary>
        private List<SumResultModel> SumWater(SystemModel model, Func<WaterModel, bool> filter = null)
        {
            var results = new List<SumResultModel>();
            // Rows are grouped by material ID, specification ID and sign, so the same pipe under
            // two signs gives two entries. A null filter takes every row of the system.
            foreach (var group in allwaterlist.Where(predicate => predicate.SystemID == model.ID && (filter == null || filter(predicate))).GroupBy(predicate => new { predicate.TextureID, predicate.SpecificationsID, predicate.sign }))
            {
                var first = group.First();
                // Rows with no calc are dropped, and a group left with none is skipped, so no
                // entry has an empty quantity.
                var calcs = group.Select(WaterSumCalc).Where(calc => calc != null).ToList();
                if (calcs.Count == 0) continue;
                string code = "";
                // code stays empty unless GetOtherCode sets it through the ref parameter.
                GetOtherCode(model.systemtype, first.TextureID, first.SpecificationsID, ref code);
                // Trim removes the trailing space when the specification name is empty, so the
                // entry is named by the material alone.
                var result = new SumResultModel(model.ID, first.ProjectID, null, "103", code, string.Format("{0} {1}", first.TextureName, first.SpecificationsName).Trim(), model.systemtype, "", first.sign);
                // One term covers the whole group. For example, calcs "(3)*(2)" and "(-(1))*(1)"
                // join to "(3)*(2)+(-(1))*(1)", which is 5.
                result.Results.Add(new SumResultBaseModel(group.Select(predicate => predicate.ID).ToList(), string.Join("+", calcs), "1", "1"));
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// 一条记录计入汇总的计算式：ExtCalc优先，扣减取负，乘以倍数；没有计算式时为null
        /// </summary>
        internal static string WaterSumCalc(WaterModel item)
        {
            // Only null or empty counts as missing here, so an ExtCalc of spaces still wins over
            // calc.
            string calc = string.IsNullOrEmpty(item.ExtCalc) ? item.calc : item.ExtCalc;
            if (string.IsNullOrEmpty(calc)) return null;
            // Deductions count negative, as in the detail table.
            if (item.name != null && (item.name.Contains("扣减窗") || item.name.Contains("扣减门") || item.name.Contains("扣减交界面"))) calc = string.Format("-({0})", calc);
            // For example, calc "2.5" with an empty Multiple gives "(2.5)*(1)". A "扣减门" row with
            // calc "1.2" and Multiple "2" gives "(-(1.2))*(2)".
            return string.Format("({0})*({1})", calc, string.IsNullOrEmpty(item.Multiple) ? "1" : item.Multiple);
        }

        /// <summary>
        /// 每个合计条目成为一行汇总
        /// </summary>
        private List<SummaryModel> ToSummaryModels(List<SumResultModel> results, string datatype)
        {
            var summodels = new List<SummaryModel>();
            // GroupBy keeps group types in their order of first appearance, and entries are then
            // sorted by code within each type.
            foreach (var group in results.GroupBy(predicate => predicate.GroupType))
            {
                foreach (var item in group.OrderBy(predicate => predicate.Code))
                {
                    var summodel = new SummaryModel { code = item.Code, originalname = item.Name, price = item.MaterialPrice, datatype = datatype };
                    summodel.AddSystemid(item.SystemID);
                    foreach (var child in item.Results)
                    {
                        // Each term is wrapped with its coefficient and scale. For example, Calc
                        // "(12.5)*1.2" with coefficient 1 and scale 1 gives "((12.5)*1.2)*1*1".
                        summodel.AddCalc(string.Format("({0})*{1}*{2}", child.Calc, child.Coefficient, child.Scale));
                        summodel.AddDataSourceID(child.DataIDs.ToArray());
                    }
                    summodel.AddSumResultModel(item);
                    // The sign on the row drives IsNotCounted and the bid-section grids.
                    summodel.SetMark(item.sign);
                    summodels.Add(summodel);
                }
            }
            return summodels;
        }

        /// <summary>
        /// 配管：取计算式中的走配管部分（没有时取整个计算式），按管名和标记合计
        /// </summary>
        private void SumPipe(List<SumResultModel> results, string pipeName, string calc, string scale, int multiple, Sign sign, string systemID, string projectID, string dataID)
        {
            // Items marked 只计配线 count no piping.
            if (string.IsNullOrEmpty(pipeName) || string.IsNullOrEmpty(calc) || sign.HasSign(Sign.只计配线)) return;
            // For example, fragments "3.2" and "(1.5+2)" give "3.2+(1.5+2)". A calc without such
            // fragments is used whole.
            Dictionary<int, string> dic = calc.GetFormatValue("走配管部分");
            string newcalc = dic.Count == 0 ? calc : string.Join("+", dic.Values);
            // Pipe entries are keyed by group type "211", pipe name and sign, so each sign of one
            // pipe is a separate entry.
            SumResultModel model = results.Find(predicate => predicate.GroupType == "211" && predicate.Name == pipeName && predicate.Sign == sign);
            if (model == null)
            {
                // The code is looked up in the current quota table by a name compared only up to
                // its first '['. The code stays empty when no row matches.
                DataRow row = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault(d => d["名称"] != DBNull.Value && d["名称"].ToString().Trim().Split('[')[0] == pipeName);
                model = new SumResultModel(systemID, projectID, null, "211", row == null ? "" : row["编码"].ToString(), pipeName, "配管", "", sign);
                results.Add(model);
            }
            // Each call adds one term with its single data ID, and the multiple is passed as text.
            model.Results.Add(new SumResultBaseModel(new List<string> { dataID }, newcalc, scale, multiple.ToString()));
        }

        /// <summary>
        /// 弱电中不属于线材的设备：按规格（计算式表中的名称）和标记合计个数，编码按规格取自编码表
        /// </summary>
        private List<SummaryModel> SumWeakCurrentNotWireStockTextures(SystemModel model)
        {
            // Projects are walked in orderID order. Rows flagged TemporaryCalculation are left
            // out.
            var projectlist = allprojectlist.Where(c => c.SystemID == model.ID);
            var weakcurrentBasiclist = allweakcurrentbasiclist.Where(c => c.SystemID == model.ID);
            var weakcurrentlist = allweakcurrentlist.Where(c => c.SystemID == model.ID && c.TemporaryCalculation == false);
            var summodels = new List<SummaryModel>();
            foreach (var projectmodel in projectlist.OrderBy(predicate => predicate.orderID))
            {
                var basicModel = weakcurrentBasiclist.FirstOrDefault(c => c.ProjectID == projectmodel.ID);
                // A project is skipped when it has no basic row or when its material type is a
                // wire-stock type.
                if (basicModel == null || StaticHelper.WeakCurrentWireStockTextures.Contains(basicModel.textureType)) continue;
                foreach (var ele in weakcurrentlist.Where(c => c.ProjectID == projectmodel.ID))
                {
                    // Rows without a specification or an ExtCalc add nothing.
                    if (string.IsNullOrEmpty(ele.specifications) || string.IsNullOrEmpty(ele.ExtCalc)) continue;
                    // Entries are keyed by specification and sign across all projects of the
                    // system.
                    var sum = summodels.FirstOrDefault(predicate => predicate.originalname == ele.specifications && predicate.sign == ele.sign);
                    if (sum == null)
                    {
                        DataRow row = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault(d => d["名称"] != DBNull.Value && d["名称"].ToString().Trim().Split('[')[0] == ele.specifications);
                        sum = new SummaryModel { originalname = ele.specifications, code = row == null ? string.Empty : row["编码"].ToString(), datatype = "WeakCurrentModel" };
                        sum.AddSystemid(model.ID);
                        sum.SetMark(ele.sign);
                        summodels.Add(sum);
                    }
                    // For example, ExtCalc "4" with project Multiple "2" and an empty row Multiple
                    // gives "(4)*(2)*(1)", which is 8.
                    sum.AddCalc(string.Format("({0})*({1})*({2})", ele.ExtCalc, string.IsNullOrEmpty(projectmodel.Multiple) ? "1" : projectmodel.Multiple, string.IsNullOrEmpty(ele.Multiple) ? "1" : ele.Multiple));
                    sum.AddDataSourceID(ele.ID);
                }
            }
            return summodels;
        }
        #endregion

        #region 用户的调整
        /// <summary>
        /// 重命名与合并汇总：名称对应到另一行的原始名称时并入该行，否则改名
        /// </summary>
        private void ApplyRenames(Dictionary<string, Dictionary<string, string>> renames, SummaryModel header, List<SummaryModel> rows)
        {
            // Renames are stored per block under header.systemids, as original name to new name.
            if (!renames.ContainsKey(header.systemids)) return;
            var names = renames[header.systemids];
            // An empty new name leaves the header's name as it is.
            if (names.ContainsKey(header.originalname) && !string.IsNullOrEmpty(names[header.originalname])) header.summaryname = names[header.originalname];
            // The loop runs over a copy because merged rows are removed from rows inside it.
            foreach (var row in rows.ToList())
            {
                if (row.originalname == null || !names.ContainsKey(row.originalname) || string.IsNullOrEmpty(names[row.originalname])) continue;
                // For example, renaming "A" to "B" while a row originally named "B" with the same
                // datatype exists folds A into B and removes A. Without such a row, A is only
                // shown as "B".
                var target = rows.FirstOrDefault(predicate => predicate != row && predicate.originalname == names[row.originalname] && predicate.datatype == row.datatype);
                if (target == null)
                {
                    row.summaryname = names[row.originalname];
                    continue;
                }
                target.AddCalc(row.calclist.ToArray());
                target.AddDataSourceID(row.datasourceidlist.ToArray());
                target.AddJoinName(row.originalname);
                // Join names pass along, so a row that had taken in C and is then folded into B
                // leaves B listing both A and C.
                target.AddJoinName(row.joinnamelist.ToArray());
                target.AddSumResultModel(row.sumresultlist.ToArray());
                rows.Remove(row);
            }
        }

        /// <summary>
        /// 手选编码
        /// </summary>
        private void ApplyChooseCodes(List<SummaryModel> list)
        {
            // The hand-picked code file is read from the Extension folder beside the application.
            string path = $"{Application.StartupPath}\\Extension\\ChooseCode.cczaconfig";
            if (!File.Exists(path)) return;
            var dictionary = StaticHelper.BinaryDeserialize(File.ReadAllBytes(path)) as Dictionary<string, List<string[]>>;
            // Entries are kept per quota type as [system type, system IDs, original name, code].
            if (dictionary == null || !dictionary.ContainsKey(quotatype)) return;
            foreach (var row in list)
            {
                // The first matching entry wins. System rows are checked too.
                string[] entry = dictionary[quotatype].FirstOrDefault(predicate => ChooseCodeMatches(predicate, row.systemtype, row.systemids, row.originalname));
                if (entry != null) row.code = entry[3];
            }
        }

        /// <summary>
        /// 手选编码的记录是否属于这一行（系统类型、系统ID、原始名称）
        /// </summary>
        private bool ChooseCodeMatches(string[] entry, string systemtype, string systemid, string name)
        {
            return entry[0] == systemtype && entry[1] == systemid && entry[2] == name;
        }

        /// <summary>
        /// 是否有B单位工程量
        /// </summary>
        private bool HasReconciliationOthersQuantity(SummaryModel model)
        {
            return !string.IsNullOrEmpty(model.reconciliationothersquantity);
        }

        /// <summary>
        /// 选择编码窗口选中编码后写入选中的汇总行
        /// </summary>
        private void Codeaction(string code)
        {
            // The row is taken from the first selected cell. SetChooseCode stores the code under
            // the same three keys that ApplyChooseCodes matches, so it is reapplied on the next
            // regeneration.
            var rows = dgv_汇总表.DataSource as BindingList<SummaryModel>;
            if (rows == null || dgv_汇总表.SelectedCells.Count == 0) return;
            var model = rows[dgv_汇总表.SelectedCells[0].RowIndex];
            model.code = code;
            SetChooseCode(model.systemtype, model.systemids, model.originalname, code);
            BllInstance.Summarybll.UpdateSummary(model);
            dgv_汇总表.Refresh();
        }

        /// <summary>
        /// 保留已保存的名称、B单位数据、确认工程量、备注和插入的行
        /// </summary>
        private void KeepSavedData(List<SummaryModel> list)
        {
            // Saved rows are walked in their old order. An originalorderid that does not parse
            // counts as 0 and sorts first.
            var savedlist = BllInstance.Summarybll.GetList().OrderBy(predicate => int.TryParse(predicate.originalorderid, out int id) ? id : 0).ToList();
            foreach (var saved in savedlist)
            {
                if (saved.datatype == "Manual")
                {
                    // An inserted row goes back after the row it followed, or at the end.
                    int savedindex = savedlist.IndexOf(saved);
                    // Because saved rows are handled in order, each earlier one has already been
                    // given its ID in list or been inserted. The lookup then finds the nearest
                    // earlier row still present. For example, saved order S1, M, S2 puts M right
                    // after S1's new row.
                    var last = savedlist.Take(savedindex).Reverse().Select(predicate => list.FirstOrDefault(row => row.ID == predicate.ID)).FirstOrDefault(row => row != null);
                    list.Insert(last == null ? list.Count : list.IndexOf(last) + 1, saved);
                    continue;
                }
                // The ID == null check lets each new row take at most one saved row. Rows with no
                // match keep a null ID until CreateSummary gives them a fresh one.
                var model = list.FirstOrDefault(predicate => predicate.ID == null && predicate.datatype == saved.datatype && predicate.systemids == saved.systemids && predicate.originalname == saved.originalname);
                if (model == null) continue;
                model.ID = saved.ID;
                // A system row takes its name from the merges and renames; another row keeps the name
                // it was given, e.g. the one picked when rows were merged.
                if (saved.datatype != "SystemModel" && !string.IsNullOrEmpty(saved.summaryname)) model.summaryname = saved.summaryname;
                model.remark = saved.remark;
                model.reconciliationotherorderid = saved.reconciliationotherorderid;
                model.reconciliationothername = saved.reconciliationothername;
                // The saved B-unit quantity text is added back through AddBCalc.
                model.AddBCalc(saved.reconciliationothersquantity);
                model.confirmationsquantity = saved.confirmationsquantity;
            }
        }

        /// <summary>
        /// 插入空行（手工录入新名称）
        /// </summary>
        private void InsertRows(int count)
        {
            var list = dgv_汇总表.DataSource as BindingList<SummaryModel>;
            if (list == null || dgv_汇总表.SelectedCells.Count == 0) return;
            // New rows go after the lowest selected row.
            int index = dgv_汇总表.SelectedCells.Cast<DataGridViewCell>().Max(predicate => predicate.RowIndex);
            var model = list[index];
            for (int i = 1; i <= count; i++)
            {
                // A manual row copies the system type and IDs of the row above and is stored at
                // once, so KeepSavedData can put it back later.
                var row = new SummaryModel { ID = Guid.NewGuid().ToString(), datatype = "Manual", originalname = string.Empty, systemtype = model.systemtype };
                row.AddSystemid(model.systemids);
                list.Insert(index + i, row);
                BllInstance.Summarybll.AddSummary(row);
            }
            // The bound list is renumbered from 1, and only rows whose number changed are written
            // back.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].orderid == (i + 1).ToString()) continue;
                list[i].orderid = list[i].originalorderid = (i + 1).ToString();
                BllInstance.Summarybll.UpdateSummary(list[i]);
            }
            // Both grids share this list, so both are restyled.
            SetCss(dgv_汇总表, dgv_对账分析表);
        }

        private void 插入一行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertRows(1);
        }

        private void 插入十行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertRows(10);
        }
        #endregion

        #region 显示
        /// <summary>
        /// 标记为此项不计的行
        /// </summary>
        private bool IsNotCounted(SummaryModel model)
        {
            // System rows are never excluded, and a row without a sign counts.
            return model.datatype != "SystemModel" && model.sign.HasValue && model.sign.Value.HasSign(Sign.此项不计);
        }

        /// <summary>
        /// 汇总行绑定到各汇总表格
        /// </summary>
        private void BindSummary(List<SummaryModel> list)
        {
            // The summary and reconciliation grids share one BindingList, so an inserted row or an
            // edit shows in both.
            var sumlist = new BindingList<SummaryModel>(list.Where(predicate => !IsNotCounted(predicate)).ToList());
            dgv_汇总表.DataSource = sumlist;
            dgv_对账分析表.DataSource = sumlist;
            // WithHeaders keeps every system row, so this grid lists all systems even where none
            // has an uncounted row.
            dgv_未计部分汇总表.DataSource = WithHeaders(list, IsNotCounted);
            // The bid-section grids filter the counted list, so a 此项不计 row never shows there even
            // when marked for a section.
            dgv_分标段1.DataSource = WithHeaders(sumlist, predicate => predicate.sign.HasValue && predicate.sign.Value.HasSign(Sign.分标段1));
            dgv_分标段2.DataSource = WithHeaders(sumlist, predicate => predicate.sign.HasValue && predicate.sign.Value.HasSign(Sign.分标段2));
            dgv_分标段3.DataSource = WithHeaders(sumlist, predicate => predicate.sign.HasValue && predicate.sign.Value.HasSign(Sign.分标段3));
            dgv_分标段汇总表.DataSource = WithHeaders(sumlist, predicate => predicate.sign.HasValue && (predicate.sign.Value.HasSign(Sign.分标段1) || predicate.sign.Value.HasSign(Sign.分标段2) || predicate.sign.Value.HasSign(Sign.分标段3)));
            SetCss(dgv_汇总表, dgv_对账分析表, dgv_未计部分汇总表, dgv_分标段1, dgv_分标段2, dgv_分标段3, dgv_分标段汇总表);
        }

        /// <summary>
        /// 符合条件的行，每个系统的行前是其系统行
        /// </summary>
        private BindingList<SummaryModel> WithHeaders(IEnumerable<SummaryModel> list, Func<SummaryModel, bool> predicate)
        {
            var result = new BindingList<SummaryModel>();
            foreach (var model in list)
            {
                // Input order is kept, so each system row stays ahead of its own rows.
                if (model.datatype == "SystemModel" || predicate(model)) result.Add(model);
            }
            return result;
        }

        /// <summary>
        /// 对账分析表导出的数据
        /// </summary>
        private DataTable GetComparisonExcelData()
        {
            // When the grid is not bound, the stored rows are exported instead.
            var bindList = dgv_对账分析表.DataSource as BindingList<SummaryModel> ?? new BindingList<SummaryModel>(BllInstance.Summarybll.GetList());
            DataTable dt = new DataTable { TableName = "对账分析表" };
            foreach (var column in new[] { "序号", "工程名称", "工程量", "B单位序号", "B单位工程名称", "B单位工程量", "差量", "差量百分比", "确认工程量", "备注", "展示信息" })
                dt.Columns.Add(column);
            foreach (var item in bindList)
            {
                // One row per bound row, system rows included, in the column order declared above.
                dt.Rows.Add(item.orderid, item.summaryname, item.reconciliationsquantity, item.reconciliationotherorderid, item.reconciliationothername, item.reconciliationothersquantity, item.differencesquantity, item.differencesquantitypercentage, item.confirmationsquantity, item.remark, item.showmsg);
            }
            return dt;
        }

        /// <summary>
        /// 导出全部表格前建立全表
        /// </summary>
        private void CreateAllTable()
        {
            // The table is built once; later calls keep the existing one.
            if (AllTable != null) return;
            AllTable = new DataTable();
            AddColumns(AllTable);
        }
        #endregion
    }
}
