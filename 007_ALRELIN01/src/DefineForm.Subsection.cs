/*
 * Moves summary rows into contract-section grids and takes them out again, and builds summary rows
 * from system totals. SetSubsection first strips matching rows from every section tab. It then
 * inserts the matching summary row after the last related row in the chosen grid and in the
 * section summary grid. It stamps that row with a sign taken from the grid's name, writes the sign
 * to six record stores for each data id and saves them. ClearSubsection removes matching rows from
 * all tabs and marks them as cancelled. SumWind and SumNewWeakCurrent turn per-system results into
 * SummaryModel rows that hold calculation expressions and source ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// 设置标段
        /// </summary>
        private void SetSubsection(DataGridView datagridview, List<string[]> subsectionlist)
        {
            //定义一个变量用于储存所有正要重新设置标段的记录
            BindingList<SummaryModel> lastmodel = null;
            //遍历所有表格的绑定内容，并把相应的记录移动到上标段
            foreach (TabPage item in tabControl_分标段.TabPages)
            {
                foreach (Control tabpagecontrol in item.Controls)
                {
                    if (tabpagecontrol is DataGridView)
                    {
                        // Only DataGridView children of each tab are handled, and each grid's
                        // DataSource must be a BindingList<SummaryModel> or the cast throws.
                        DataGridView currenttabdatagridview = (DataGridView)tabpagecontrol;
                        //在某个表格中延伸后均需要移动到分标段中，因此需要遍历该表格的全部绑定数据，并储存需要移动的记录并
                        lastmodel = (BindingList<SummaryModel>)currenttabdatagridview.DataSource;

                        //储存满足条件的行号
                        List<int> indexs = new List<int>();
                        for (int i = 0; i < lastmodel.Count; i++)
                        {
                            SummaryModel model = lastmodel[i];
                            // A row matches when CheckInclusionOf holds for its systems and name
                            // against any of the given pairs; only whether a match exists is
                            // used, not which one.
                            string[] selectsubsectionstrs = subsectionlist.FirstOrDefault(str =>
                                   StaticHelper.CheckInclusionOf(str, new[] { model.systemids, model.originalname }));
                            if (selectsubsectionstrs != null)
                            {
                                indexs.Add(i);
                            }
                        }
                        // Indexes are removed from highest to lowest so each RemoveAt leaves the
                        // positions still pending unchanged; removing 1 before 4 would shift the
                        // old row 4 to 3 and remove the wrong row.
                        foreach (int indexitem in indexs.OrderByDescending(predicate => predicate))
                        {
                            lastmodel.RemoveAt(indexitem);
                        }
                    }
                }
            }
            // The variable is reused for the chosen grid, and the list it held from the loop above
            // is dropped.
            lastmodel = (BindingList<SummaryModel>)datagridview.DataSource;
            // Rows inserted below are the very objects from this summary list, so one instance can
            // sit in it, the chosen grid and the section summary grid at once.
            BindingList<SummaryModel> sumlastmodel = (BindingList<SummaryModel>)dgv_汇总表.DataSource;
            foreach (var subsectionstrs in subsectionlist)
            {
                //找到本列标识的最后一位
                SummaryModel lastitem =
                       lastmodel.LastOrDefault(model =>
                       model.systemids == subsectionstrs[0]);
                // A pair with no row of its systems in the chosen grid, or no matching summary
                // row, is skipped silently here, unlike in the section summary step below.
                if (lastitem == null)
                {
                    continue;
                }
                //找到该节点的下标
                int index = lastmodel.IndexOf(lastitem);
                //找到该节点的记录
                SummaryModel sumitem =
                       sumlastmodel.FirstOrDefault(model =>
                       StaticHelper.CheckInclusionOf(subsectionstrs, new[] { model.systemids, model.originalname }));
                if (sumitem == null)
                {
                    continue;
                }
                // A last related row at index 4 of 10 rows puts the summary row at 5; at index 9
                // it is appended instead.
                if (index + 1 < lastmodel.Count)
                {
                    lastmodel.Insert(index + 1, sumitem);
                }
                else//是最后一个
                {
                    lastmodel.Add(sumitem);
                }
            }
            lastmodel = (BindingList<SummaryModel>)dgv_分标段汇总表.DataSource;
            foreach (var subsectionstrs in subsectionlist)
            {
                //找到本列标识的最后一位
                SummaryModel lastitem =
                       lastmodel.LastOrDefault(model =>
                       model.systemids == subsectionstrs[0]);
                // Here a missing related row aborts the method before any store is saved, and rows
                // already moved or marked in memory stay that way.
                if (lastitem == null)
                {
                    throw new NullReferenceException(string.Format("没有找到系统ID为“{0}”的最后一项。", subsectionstrs.FirstOrDefault()));
                }
                //找到该节点的下标
                int index = lastmodel.IndexOf(lastitem);
                //找到该节点的记录
                SummaryModel sumitem =
                     sumlastmodel.FirstOrDefault(model => model.sign.HasValue && StaticHelper.CheckInclusionOf(subsectionstrs, new[] { model.systemids, model.originalname }));
                // Only summary rows that already carry a sign qualify, because sign.Value is read
                // next.
                if (sumitem == null)
                {
                    continue;
                }
                //加入字段
                sumitem.sign = StaticHelper.GetSign(sumitem.sign.Value, (Sign)Enum.Parse(typeof(Sign), datagridview.Name.Replace("dgv_", string.Empty)));
                sumitem.SetShowmsg();
                //将相应标记写入到原始值
                foreach (string id in sumitem.datasourceidlist)
                {
                    // The same id and sign are sent to all six stores, each called whichever of
                    // them holds the record.
                    BllInstance.Waterbll.EditSingerMark(id, sumitem.sign);
                    BllInstance.Electricalbasicbll.EditSingerMark(id, sumitem.sign);
                    BllInstance.Electricalbll.EditSingerMark(id, sumitem.sign);
                    BllInstance.Weakcurrentbasicbll.EditSingerMark(id, sumitem.sign);
                    BllInstance.Weakcurrentbll.EditSingerMark(id, sumitem.sign);
                    BllInstance.Lampsbll.EditSingerMark(id, sumitem.sign);
                }
                if (index + 1 < lastmodel.Count)
                {
                    lastmodel.Insert(index + 1, sumitem);
                }
                else//是最后一个
                {
                    lastmodel.Add(sumitem);
                }
            }
            //将新绑定的数据保存到文件，以便之后的取消标段使用
            BllInstance.Waterbll.SaveChanges();
            BllInstance.Electricalbasicbll.SaveChanges();
            BllInstance.Electricalbll.SaveChanges();
            BllInstance.Weakcurrentbasicbll.SaveChanges();
            BllInstance.Weakcurrentbll.SaveChanges();
            BllInstance.Lampsbll.SaveChanges();

            //刷新到界面
            foreach (TabPage item in tabControl_分标段.TabPages)
            {
                foreach (Control tabpagecontrol in item.Controls)
                {
                    if (tabpagecontrol is DataGridView)
                    {
                        var dataGridView = (DataGridView)tabpagecontrol;
                        dataGridView.Refresh();
                    }
                }
            }

            //刷新到界面
            dgv_汇总表.Refresh();
        }

        /// <summary>
        /// 取消标段
        /// </summary>
        private void ClearSubsection(List<string[]> subsectionlist)
        {
            //遍历所有表格的绑定内容，并把相应的记录移动到上标段
            foreach (TabPage item in tabControl_分标段.TabPages)
            {
                foreach (Control tabpagecontrol in item.Controls)
                {
                    if (tabpagecontrol is DataGridView)
                    {
                        DataGridView currenttabdatagridview = (DataGridView)tabpagecontrol;
                        //在某个表格中延伸后均需要移动到分标段中，因此需要遍历该表格的全部绑定数据，并储存需要移动的记录并
                        BindingList<SummaryModel> lastmodel = (BindingList<SummaryModel>)currenttabdatagridview.DataSource;

                        //储存满足条件的行号
                        List<int> indexs = new List<int>();
                        for (int i = 0; i < lastmodel.Count; i++)
                        {
                            SummaryModel model = lastmodel[i];
                            string[] selectsubsectionstrs = subsectionlist.FirstOrDefault(str =>
                                   StaticHelper.CheckInclusionOf(str, new[] { model.systemids, model.originalname }));
                            if (selectsubsectionstrs != null)
                            {
                                indexs.Add(i);
                                // sign.Value throws InvalidOperationException when a matching row
                                // has no sign; the cancel flag is combined in and the display text
                                // rebuilt before removal, so the object keeps the cancelled mark
                                // wherever else it is still referenced.
                                model.sign = StaticHelper.GetSign(model.sign.Value, Sign.取消分标段);
                                model.SetShowmsg();
                            }
                        }
                        foreach (int indexitem in indexs.OrderByDescending(predicate => predicate))
                        {
                            lastmodel.RemoveAt(indexitem);
                        }
                        currenttabdatagridview.Refresh();
                    }
                }
            }
        }

        private List<SummaryModel> SumWind(SystemModel model)
        {
            // Only records whose SystemID equals the system's ID are passed to the overload that
            // computes the totals.
            var wins = allwaterlist.Where(da => da.SystemID == model.ID);
            var sumresults = SumWind(wins.ToArray(), model);
            var summodels = new List<SummaryModel>();
            foreach (var groups in sumresults.GroupBy(pre => pre.GroupType))
            {
                // LINQ OrderBy is stable and the second call becomes the primary key, so rows end
                // sorted by Code with Name only breaking ties; (B,"a"),(A,"z"),(A,"b") becomes
                // (A,"b"),(A,"z"),(B,"a").
                foreach (SumResultModel item in groups.OrderBy(c => c.Name).OrderBy(pre => pre.Code))
                {
                    var summodel = new SummaryModel();
                    summodel.code = item.Code;
                    summodel.originalname = item.Name;
                    summodel.AddSystemid(item.SystemID);
                    foreach (var cals in item.Results)
                    {
                        // Each partial result becomes a text expression; Calc "2+3" with Scale
                        // 1.05 gives "(2+3)*1.05", added together with the data ids it came from.
                        summodel.AddCalc(string.Format("({0})*{1}", cals.Calc, cals.Scale));
                        summodel.AddDataSourceID(cals.DataIDs.ToArray());
                    }
                    summodel.datatype = "WindModel";
                    summodel.SetMark(item.sign);
                    summodels.Add(summodel);
                }
            }
            return summodels;
        }


        private List<SummaryModel> SumNewWeakCurrent(SystemModel model)
        {
            var sumresults = SumWeakCurrentWireStockTextures(model);
            var lmaps = SumWeakCurrentLamps(model);
            var phoness = SumWeakCurrentNotWireStockTextures(model);
            var summodels = new List<SummaryModel>();
            foreach (var group in sumresults.OrderBy(s => s.Code).GroupBy(predicate => predicate.GroupType))
            {
                foreach (var item in group.OrderBy(predicate => predicate.Code))
                {
                    // Rows are merged by Code across all groups: a later item with the same Code
                    // reuses the existing SummaryModel and adds its expressions, ids and system
                    // id, while code, name and type are overwritten with that item's values.
                    var sum = summodels.FirstOrDefault(seachmodel => seachmodel.code == item.Code);
                    if (sum == null)
                    {
                        sum = new SummaryModel();
                        summodels.Add(sum);
                    }
                    sum.code = item.Code;
                    sum.originalname = item.Name;
                    sum.AddSystemid(item.SystemID);
                    foreach (var child in item.Results)
                    {
                        // The coefficient is part of the product here, so Calc "10", Coefficient 2
                        // and Scale 1.1 give "(10)*2*1.1".
                        sum.AddCalc(string.Format("({0})*{1}*{2}", child.Calc, child.Coefficient, child.Scale));
                        sum.AddDataSourceID(child.DataIDs.ToArray());
                    }
                    sum.datatype = "WeakCurrentModel";
                    sum.AddSumResultModel(item);
                    sum.SetMark(item.sign);
                }
            }
            // Lamp and non-wire rows are appended after the merged ones as they come, without
            // merging by Code, and a null result from either source is skipped.
            if (lmaps != null)
                summodels.AddRange(lmaps);
            if (phoness != null)
                summodels.AddRange(phoness);
            return summodels;
        }
    }
}
