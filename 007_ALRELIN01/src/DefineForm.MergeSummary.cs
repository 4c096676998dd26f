/*
 * Context-menu handlers shared by two summary grids, each bound to a BindingList<SummaryModel>.
 * Each handler takes its grid from the clicked menu item's Tag, turns the selected cells into
 * distinct row indexes and works on the models at those indexes. One opens a 明细表 window for a
 * single row's data sources. Another folds several rows into the row whose name the user picks in
 * Frm_MergeSummary, records old-to-new names in the "汇总"/"重命名" dictionary entry, deletes the
 * absorbed rows, saves, and rebinds the other grid. The third removes mapping entries for the
 * selected rows, passes the removed names to Summarybll.DeleteRenamedCorrespondences, saves the mapping and calls
 * RefreshSum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {

        /// <summary>
        /// Opens the detail window for exactly one selected summary row, passing its type, name,
        /// data-source IDs and sum results.
        /// </summary>
        private void 查询数据源ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The grid comes from the menu item's Tag, so one handler serves whichever grid the
            // menu was opened on.
            DataGridView dataGridView1 = (sender as ToolStripMenuItem).Tag as DataGridView;

            DataGridViewSelectedCellCollection cellCollection = dataGridView1.SelectedCells;
            if (cellCollection != null && cellCollection.Count > 0)
            {
                // Several selected cells in one row count once; for example, three cells in row 4
                // give the list [4].
                List<int> rowindex = new List<int>();
                foreach (DataGridViewCell item in cellCollection)
                {
                    if (!rowindex.Contains(item.RowIndex)) rowindex.Add(item.RowIndex);
                }
                if (rowindex.Count != 1)
                {
                    NoticeBox.ShowBox("不能查询多条数据的数据源！", null);
                    return;
                }
                // The grid row index is used directly as the list index, so row order must match
                // list order.
                BindingList<SummaryModel> modellist = dataGridView1.DataSource as BindingList<SummaryModel>;
                if (modellist == null) return;
                var model = modellist[rowindex.FirstOrDefault()];
                string systemtype = model.systemtype;
                // A "弱电智能化" row with no child in allweakcurrentlist is opened with type "点位"; a
                // row that has children keeps its own systemtype.
                if (model.systemtype == "弱电智能化")
                {
                    if (!allweakcurrentlist.Exists(predicate => predicate.parentname == model.ID))
                    {
                        systemtype = "点位";
                    }
                }
                if (string.IsNullOrEmpty(model.originalname))
                {
                    NoticeBox.ShowBox("空数据 没有数据源！", null);
                    return;
                }
                // Only one 明细表 window is kept open. The break ends the enumeration as soon as a
                // form has been closed, because closing it changes Application.OpenForms.
                foreach (Form item in Application.OpenForms)
                {
                    if (item is 明细表)
                    {
                        item.Close();
                        break;
                    }
                }
                明细表 b = new 明细表(systemtype, model.summaryname, model.datasourceidlist, model.sumresultlist);
                b.Show();

            }
            return;

        }

        /// <summary>
        /// Merges two or more selected rows into one surviving row, stores the name mapping,
        /// deletes the other rows and saves.
        /// </summary>
        private void 合并汇总ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dataGridView1 = (sender as ToolStripMenuItem).Tag as DataGridView;
            var bindlist = dataGridView1.DataSource as BindingList<SummaryModel>;
            if (bindlist == null) return;
            DataGridViewSelectedCellCollection cellCollection = dataGridView1.SelectedCells;
            if (cellCollection != null && cellCollection.Count > 0)
            {
                List<int> rowindex = new List<int>();
                foreach (DataGridViewCell item in cellCollection)
                {
                    if (!rowindex.Contains(item.RowIndex)) rowindex.Add(item.RowIndex);
                }

                // Count cannot be zero here because at least one cell is selected, so a single
                // distinct row is the only case that is too small.
                if (rowindex.Count == 1)
                {
                    NoticeBox.ShowBox("合并汇总", "请选择至少2行汇总数据进行合并！", null);
                }
                else
                {
                    // The topmost selected row is the reference. Every row, including the
                    // reference itself, must not be a "SystemModel" row, must have the same
                    // datatype, and must have the same systemidlist in any order: [3,1] and [1,3]
                    // both join to "1,3" and match.
                    SummaryModel firstmodel = bindlist[rowindex.Min()];
                    // Collects without duplicates every joined, original and summary name of the
                    // selected rows; these are the choices offered in the dialog.
                    List<string> names = new List<string>();
                    foreach (var item in rowindex)
                    {
                        var beingmodel = bindlist[item];
                        if (beingmodel.datatype == "SystemModel")
                        {
                            // Validation returns before any model or stored data is touched, so a
                            // rejected merge leaves everything unchanged.
                            NoticeBox.ShowBox(string.Format("系统“{0}”不能作为合并项！", beingmodel.summaryname));
                            return;
                        }
                        if (firstmodel.datatype != beingmodel.datatype)
                        {
                            NoticeBox.ShowBox(string.Format("“{0}”不能作为合并项！", beingmodel.summaryname));
                            return;
                        }
                        if (string.Join(",", firstmodel.systemidlist.OrderBy(predicate => predicate)) != string.Join(",", beingmodel.systemidlist.OrderBy(predicate => predicate)))
                        {
                            NoticeBox.ShowBox("系统不同，不能合并！");
                            return;
                        }
                        if (beingmodel.joinnamelist.Count > 0)
                        {
                            foreach (var beingname in beingmodel.joinnamelist)
                            {
                                if (!names.Contains(beingname))
                                    names.Add(beingname);
                            }
                        }
                        if (!names.Contains(beingmodel.originalname))
                            names.Add(beingmodel.originalname);
                        if (!names.Contains(beingmodel.summaryname))
                            names.Add(beingmodel.summaryname);
                    }
                    Frm_MergeSummary form = new Frm_MergeSummary(names.ToArray());
                    // Cancelling also returns before anything is modified.
                    if (form.ShowDialog() != DialogResult.OK) return;
                    SummaryModel selectmodel = null;
                    int selectindex = -1;
                    // The first selected row whose original, summary or joined names include the
                    // chosen text survives. Its calclist is reset to its own engineeringquantity
                    // so the other rows' calcs are added onto a clean base.
                    foreach (var item in rowindex)
                    {
                        var beingmodel = bindlist[item];
                        if (beingmodel.originalname == form.selectRadioButton.Text || beingmodel.summaryname == form.selectRadioButton.Text || beingmodel.joinnamelist.Contains(form.selectRadioButton.Text))
                        {
                            selectmodel = beingmodel;
                            selectmodel.calclist.Clear();
                            selectmodel.AddCalc(beingmodel.engineeringquantity);
                            selectindex = bindlist.IndexOf(selectmodel);
                            break;
                        }
                    }
                    selectmodel.summaryname = form.selectRadioButton.Text;

                    // The rename mapping is stored as one dictionary entry of type "汇总", key
                    // "重命名". When the entry is missing, a new one holding an empty nested
                    // dictionary is created; it is saved at the end.
                    var dicModel = BllInstance.Dictionarybll.GetModel("汇总", "重命名");
                    if (dicModel == null)
                    {
                        dicModel = new DictionaryModel();
                        dicModel.type = "汇总";
                        dicModel.key = "重命名";
                        dicModel.value = StaticHelper.BinarySerialize(new Dictionary<string, Dictionary<string, string>>());
                    }
                    Dictionary<string, Dictionary<string, string>> dic = StaticHelper.BinaryDeserialize(dicModel.value) as Dictionary<string, Dictionary<string, string>>;
                    // Each absorbed row adds its calcs, data-source IDs, names and sum results to
                    // the survivor. The mapping dic[systemids][absorbed originalname] is then set
                    // to the survivor's originalname.
                    foreach (var item in rowindex)
                    {
                        var beingmodel = bindlist[item];
                        if (beingmodel.ID == selectmodel.ID) continue;
                        selectmodel.AddCalc(beingmodel.calclist.ToArray());
                        // Both quantities are set from engineeringquantity again after every
                        // AddCalc, so they reflect the survivor after the last absorbed row.
                        selectmodel.summaryquantity = selectmodel.reconciliationsquantity = selectmodel.engineeringquantity;
                        selectmodel.AddDataSourceID(beingmodel.datasourceidlist.ToArray());
                        selectmodel.AddJoinName(beingmodel.originalname);
                        selectmodel.AddJoinName(beingmodel.joinnamelist.ToArray());
                        selectmodel.AddSumResultModel(beingmodel.sumresultlist.ToArray());
                        // The outer key is the survivor's systemids; because all rows share the
                        // same system list, every absorbed name is filed under the same system.
                        if (!dic.ContainsKey(selectmodel.systemids)) dic.Add(selectmodel.systemids, new Dictionary<string, string>());
                        if (!dic[selectmodel.systemids].ContainsKey(beingmodel.originalname)) dic[selectmodel.systemids].Add(beingmodel.originalname, null);
                        dic[selectmodel.systemids][beingmodel.originalname] = selectmodel.originalname;
                    }

                    // Second pass over the mapping. When an old name is also the value of another
                    // entry in the same system (X→A beside A→B), that entry is redirected in dicCopy
                    // to the same target (X→B). The
                    // values are written back only after the loop, because changing dic while it
                    // is being enumerated would throw.
                    Dictionary<string, Dictionary<string, string>> dicCopy = new Dictionary<string, Dictionary<string, string>>();
                    foreach (var item in dic)
                    {
                        foreach (var namepair in item.Value)
                        {
                            KeyValuePair<string, string> _updatename = namepair;
                            KeyValuePair<string, string> t = item.Value.FirstOrDefault(predicate => predicate.Value == _updatename.Key);
                            if (t.Key != null)
                            {
                                if(!dicCopy.ContainsKey(item.Key)) dicCopy.Add(item.Key,new Dictionary<string, string>());
                                if (!dicCopy[item.Key].ContainsKey(t.Key))
                                {
                                    dicCopy[item.Key].Add(t.Key, null);
                                }
                                    dicCopy[item.Key][t.Key] = _updatename.Value;
                            }
                        }
                    }
                    foreach (var item in dicCopy)
                    {
                        foreach (var d in item.Value)
                        {
                            dic[item.Key][d.Key] = d.Value;
                        }
                    }
                    dicModel.value = StaticHelper.BinarySerialize(dic);
                    // Rows are removed from the highest index down so that earlier removals don't
                    // shift indexes still to be removed; for example, removing 5 and then 2 keeps
                    // index 2 valid. The survivor's index is skipped.
                    List<string> deletelist = new List<string>();
                    foreach (var item in rowindex.OrderByDescending(predicate => predicate))
                    {
                        if (selectindex == item) continue;
                        deletelist.Add(bindlist[item].ID);
                        bindlist.RemoveAt(item);
                    }
                    // The absorbed IDs are deleted, the survivor is updated, and the mapping is
                    // saved.
                    BllInstance.Summarybll.DeleteSummary(deletelist.ToArray());
                    BllInstance.Summarybll.UpdateSummary(selectmodel);
                    BllInstance.Dictionarybll.Save(dicModel);


                    // ClearSelection can move the view, so the first visible row is captured and
                    // restored around it.
                    int firshowindex = dataGridView1.FirstDisplayedScrollingRowIndex;
                    dataGridView1.ClearSelection();
                    dataGridView1.FirstDisplayedScrollingRowIndex = firshowindex;
                    dataGridView1.Refresh();
                    // The other grid gets a new BindingList that wraps the same list, so both
                    // grids show the same model objects after the merge.
                    if (dataGridView1.Name == dgv_汇总表.Name)
                    {
                        dgv_对账分析表.DataSource = new BindingList<SummaryModel>(bindlist);
                        SetCss(dgv_对账分析表);
                    }
                    else
                    {
                        dgv_汇总表.DataSource = new BindingList<SummaryModel>(bindlist);
                        SetCss(dgv_汇总表);
                    }
                    // Reselects the row now at the topmost original index.
                    dataGridView1.Rows[rowindex.Min()].Selected = true;
                }
            }
        }

        /// <summary>
        /// Undoes merges for the selected rows by removing their entries from the stored rename
        /// mapping, then reloads the sums.
        /// </summary>
        private void 取消合并汇总ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dataGridView1 = (sender as ToolStripMenuItem).Tag as DataGridView;
            var bindlist = dataGridView1.DataSource as BindingList<SummaryModel>;
            if (bindlist == null) return;
            DataGridViewSelectedCellCollection cellCollection = dataGridView1.SelectedCells;
            if (cellCollection != null && cellCollection.Count > 0)
            {
                List<int> rowindex = new List<int>();
                foreach (DataGridViewCell item in cellCollection)
                {
                    if (!rowindex.Contains(item.RowIndex)) rowindex.Add(item.RowIndex);
                }
                var dicModel = BllInstance.Dictionarybll.GetModel("汇总", "重命名");
                // With no stored mapping, or a value that is not the expected nested dictionary,
                // there is nothing to undo.
                if (dicModel == null) return;
                object obj = StaticHelper.BinaryDeserialize(dicModel.value);
                Dictionary<string, Dictionary<string, string>> dic = obj as Dictionary<string, Dictionary<string, string>>;
                if (dic == null) return;
                // Groups the selected rows' summary names by systemids. showmsg is cleared on
                // every row that has systemids, even when its summaryname is empty and is
                // therefore not collected.
                Dictionary<string, List<string>> rowsystemnamedic = new Dictionary<string, List<string>>();
                foreach (var item in rowindex)
                {
                    var model = bindlist[item];
                    if (model == null || string.IsNullOrEmpty(model.systemids)) continue;
                    if (!rowsystemnamedic.ContainsKey(model.systemids)) rowsystemnamedic.Add(model.systemids, new List<string>());
                    model.showmsg = null;
                    if (string.IsNullOrEmpty(model.summaryname)) continue;
                    rowsystemnamedic[model.systemids].Add(model.summaryname);
                }
                Dictionary<string, List<string>> deletenamedic = new Dictionary<string, List<string>>();
                Dictionary<string, List<string>> updatenamedic = new Dictionary<string, List<string>>();
                foreach (var item in rowsystemnamedic)
                {
                    foreach (var _updatename in item.Value)
                    {
                        if (dic.ContainsKey(item.Key))
                        {
                            List<string> valuelist = new List<string>();
                            // When the name is itself a mapping key, the handler takes each entry
                            // whose value equals the name and collects the keys of entries whose
                            // key or value equals that entry's key. For example, with {C→C, A→C}
                            // and name "C", C and A are collected. Because valuelist grows across
                            // pairs, deletenamedic can receive the same name more than once;
                            // updatenamedic skips duplicates.
                            if (dic[item.Key].ContainsKey(_updatename))
                            {
                                foreach (var pair in dic[item.Key].Where(predicate => predicate.Value == _updatename))
                                {
                                    foreach (var joinpair in dic[item.Key].Where(predicate => predicate.Key == pair.Key || predicate.Value == pair.Key))
                                    {
                                        valuelist.Add(joinpair.Key);
                                    }
                                    foreach (var name in valuelist)
                                    {
                                        if (dic[item.Key].ContainsKey(name))
                                        {
                                            if (!deletenamedic.ContainsKey(item.Key)) deletenamedic.Add(item.Key, new List<string>());
                                            deletenamedic[item.Key].Add(name);
                                            if (!updatenamedic.ContainsKey(item.Key)) updatenamedic.Add(item.Key, new List<string>());
                                            if (!updatenamedic[item.Key].Contains(name)) updatenamedic[item.Key].Add(name);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the handler collects every key whose value equals
                                // the name. The test is exact, so a value such as "C1" does not
                                // match the name "C".
                                foreach (var pair in dic[item.Key].Where(predicate => predicate.Value != null && predicate.Value == _updatename))
                                {
                                    valuelist.Add(pair.Key);
                                }
                                foreach (var name in valuelist)
                                {
                                    if (dic[item.Key].ContainsKey(name))
                                    {
                                        if (!deletenamedic.ContainsKey(item.Key)) deletenamedic.Add(item.Key, new List<string>());
                                        deletenamedic[item.Key].Add(name);
                                        if (!updatenamedic.ContainsKey(item.Key)) updatenamedic.Add(item.Key, new List<string>());
                                        if (!updatenamedic[item.Key].Contains(name)) updatenamedic[item.Key].Add(name);
                                    }
                                }
                            }
                        }
                    }
                }
                // Removal happens only after all collection is done, so the Where enumerations
                // above never see dic change.
                foreach (var item in updatenamedic)
                {
                    if (!dic.ContainsKey(item.Key)) continue;
                    foreach (var _updatename in item.Value)
                    {
                        if (dic[item.Key].ContainsKey(_updatename)) dic[item.Key].Remove(_updatename);
                    }
                }
                // Only systems that had names collected are checked; a system left with no entries
                // is dropped from the mapping.
                foreach (var item in deletenamedic)
                {
                    if (dic.ContainsKey(item.Key) && dic[item.Key].Count == 0)
                    {
                        dic.Remove(item.Key);
                    }
                }
                BllInstance.Summarybll.DeleteRenamedCorrespondences(deletenamedic);
                // The trimmed mapping is saved under the same "汇总"/"重命名" entry that the merge
                // handler reads and writes.
                BllInstance.Dictionarybll.Save("汇总", "重命名", StaticHelper.BinarySerialize(dic), null);

                // The first visible row is captured before RefreshSum and restored afterwards, so
                // the view stays in place; the row at the topmost selected index is then
                // reselected.
                int firshowindex = dataGridView1.FirstDisplayedScrollingRowIndex;
                dataGridView1.PerformLayout();
                RefreshSum();
                dataGridView1.ResumeLayout();
                dataGridView1.Refresh();
                dataGridView1.ClearSelection();
                dataGridView1.FirstDisplayedScrollingRowIndex = firshowindex;
                dataGridView1.Rows[rowindex.Min()].Selected = true;
            }
        }
    }
}
