/*
 * Handles edits and row moves in two grids that share one BindingList of SummaryModel. The
 * cell-changed handler switches on the column name. A rename is trimmed and checked against the
 * other rows, and it may absorb the row whose originalname matches. It is then written to the
 * rename map by SaveDictionaryModel and saved with UpdateSummary, while beforeupdatesummaryname
 * holds the name to restore when a rename is refused. SaveDictionaryModel decrypts that map,
 * updates it, resolves chained names with UpdateReferencedNames, drops identity entries and saves
 * it. bt_ToUp_Click moves the selected rows up one place, rebinds both grids to a new sorted list
 * and saves the changed rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// 汇总表With对账分析表的cellvaluechanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_汇总表And对账分析表_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report an index of -1, so edits there are ignored.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                DataGridView dgv = sender as DataGridView;
                var dataRow = dgv.Rows[e.RowIndex];
                // Both grids are bound to the same list, so the row at e.RowIndex is taken as the
                // edited model; this relies on grid rows following list order.
                var list = dgv.DataSource as BindingList<SummaryModel>;
                // The count is kept so that a merge, which removes a row, can be detected after
                // the switch.
                var count = list.Count;
                var model = list[e.RowIndex];
                switch (dgv.Columns[e.ColumnIndex].Name)
                {
                    case "summaryname":
                        if (model.summaryname == null || model.summaryname == model.summaryname.Trim())
                        {

                        }
                        else
                        {
                            model.summaryname = model.summaryname.Trim();
                        }
                        if (!string.IsNullOrEmpty(model.summaryname))
                        {
                            // A name that matches the previous one after trimming causes no
                            // dictionary or database write.
                            if (model.summaryname != beforeupdatesummaryname.Trim())
                            {
                                // 添加到词典
                                if (model.datatype == "SystemModel")
                                {
                                    // A directory row may not take any row's original name,
                                    // including its own, so renaming it back to its original name
                                    // is refused too; the name reverts to beforeupdatesummaryname.
                                    var system = list.FirstOrDefault(predicate => predicate.originalname == model.summaryname);
                                    if (system == null)
                                    {
                                        SaveDictionaryModel(model);
                                        BllInstance.Summarybll.UpdateSummary(model);
                                        beforeupdatesummaryname = model.summaryname;
                                    }
                                    else
                                        model.summaryname = beforeupdatesummaryname;
                                }
                                else
                                {

                                    // 是否重名
                                    // 虚拟与现有重名
                                    var xRepeat = list.FirstOrDefault(predicate => predicate != model && predicate.summaryname == model.summaryname);
                                    if (xRepeat == null)
                                    {
                                        //虚拟对现有
                                        var xxRepeat = list.FirstOrDefault(predicate => predicate != model && predicate.originalname == model.summaryname);
                                        // A row whose original name equals the new name is
                                        // absorbed: its data source IDs, join names plus its own
                                        // original name, calc entries and any sum results are
                                        // appended to the edited row.
                                        if (xxRepeat != null)
                                        {
                                            // 重名

                                            model.AddDataSourceID(xxRepeat.datasourceidlist.ToArray());
                                            model.AddJoinName(xxRepeat.joinnamelist.ToArray());
                                            model.AddJoinName(xxRepeat.originalname);
                                            model.AddCalc(xxRepeat.calclist.ToArray());
                                            if (xxRepeat.sumresultlist != null)
                                            {
                                                model.AddSumResultModel(xxRepeat.sumresultlist.ToArray());
                                            }
                                            // After a merge, the summary and reconciliation
                                            // quantities both restart from the engineering
                                            // quantity.
                                            model.summaryquantity = model.reconciliationsquantity =
                                                model.engineeringquantity;
                                            SaveDictionaryModel(model);
                                            BllInstance.Summarybll.UpdateSummary(model);
                                            // Removing the absorbed row changes list.Count, which
                                            // the check below uses to rebind the other grid.
                                            list.Remove(xxRepeat);
                                            beforeupdatesummaryname = model.summaryname;
                                        }
                                        else
                                        {
                                            SaveDictionaryModel(model);
                                            BllInstance.Summarybll.UpdateSummary(model);
                                            beforeupdatesummaryname = model.summaryname;
                                        }
                                    }
                                    else
                                    {
                                        model.summaryname = beforeupdatesummaryname;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An empty or whitespace-only name restores the previous name instead.
                            model.summaryname = beforeupdatesummaryname.Trim();
                        }
                        dgv.Refresh();
                        // An unchanged count means no row was merged away, so no rebind is needed.
                        if (list.Count == count)
                        {

                        }
                        else
                        {
                            // 重名成功
                            DataGridView another = null;
                            if (dgv.Name == dgv_汇总表.Name)
                            {
                                another = dgv_对账分析表;
                            }
                            else
                            {
                                another = dgv_汇总表;
                            }
                            // The other grid gets the same list object, so it shows the merged row
                            // too; SetCss then reapplies the styling.
                            another.DataSource = dgv.DataSource;
                            SetCss(another);
                        }
                        break;
                    case "reconciliationothersquantity":
                        var yy = false;
                        // Whitespace-only input counts as empty; in that case the reconciliations
                        // are cleared and the row goes back to white.
                        if (!string.IsNullOrEmpty(model.reconciliationothersquantity) &&
                            !string.IsNullOrEmpty(model.reconciliationothersquantity.Trim()))
                        {
                            yy = true;
                        }
                        if (!yy)
                        {
                            model.ClearReconciliations();

                            dgv.Rows[list.IndexOf(model)].DefaultCellStyle.BackColor = Color.White;
                        }
                        else
                        {
                            // The next order id is one above the highest id that parses; empty or
                            // unparsable ids count as 0. For example, ids "3", "" and "x" give a
                            // maximum of 3, so the new entry gets "4".
                            int maxreconciliationotherorderid =
                                list.Max(predicate =>
                                {
                                    int id = -1;
                                    if (int.TryParse(predicate.reconciliationotherorderid,out id))
                                    {
                                        return id;
                                    }
                                    return 0;
                                }
                                      );
                            // An id is only assigned when the row has none, so editing the value
                            // again keeps its place in the order.
                            if (string.IsNullOrEmpty(model.reconciliationotherorderid))
                            {
                                model.reconciliationotherorderid =
                                    ((maxreconciliationotherorderid + 1).ToString());
                            }
                            // CalcReconciliations supplies the colour for the whole row.
                            var color = model.CalcReconciliations();
                            dgv.Rows[list.IndexOf(model)].DefaultCellStyle.BackColor = color;
                        }
                        BllInstance.Summarybll.UpdateSummary(model);
                        dgv.Refresh();
                        break;
                    case "confirmationsquantity":
                        var result = model.IsReconciliationConfirmations();
                        // A null result makes this cell match the row colour; any other result
                        // colours only the confirmation cell.
                        var cellStyle = dgv.Rows[list.IndexOf(model)].Cells["confirmationsquantity"].Style;
                        cellStyle.BackColor =
                            result == null
                                ? dgv.Rows[list.IndexOf(model)].DefaultCellStyle.BackColor
                                : result.Value;
                        BllInstance.Summarybll.UpdateSummary(model);
                        break;
                    default:
                        // Any other column is saved without checks.
                        BllInstance.Summarybll.UpdateSummary(model);
                        break;
                }

            }

        }

        /// <summary>
        /// 保存用户定义的模型
        /// </summary>
        /// <param name="model"></param>
        private void SaveDictionaryModel(SummaryModel model)
        {
            // The whole rename map lives in one dictionary record, type 汇总 and key 重命名. If that
            // record is missing, it is created with an empty encrypted map and only saved at the
            // end.
            var updatemodel = BllInstance.Dictionarybll.GetModel("汇总", "重命名");
            if (updatemodel == null)
            {
                updatemodel = new DictionaryModel();
                updatemodel.type = "汇总";
                updatemodel.key = "重命名";
                updatemodel.value = StaticHelper.EncryptionObjectData(new Dictionary<string, Dictionary<string, string>>());
            }

            // The map is keyed by systemids, then by originalname, and each entry holds the
            // display name.
            var dictionarymodelvalue = StaticHelper.DecryptionObjectBase64(updatemodel.value) as Dictionary<string, Dictionary<string, string>>;


            if (!dictionarymodelvalue.ContainsKey(model.systemids))
            {
                dictionarymodelvalue.Add(model.systemids, new Dictionary<string, string>());
            }

            Dictionary<string, string> anotherdictionary = dictionarymodelvalue[model.systemids];
            // A null entry is added first so that the indexing below never meets a missing key.
            if (!anotherdictionary.ContainsKey(model.originalname))
            {
                dictionarymodelvalue[model.systemids].Add(model.originalname, null);

            }

            // If this item already had a display name, every item mapped to that same name is
            // renamed along with it. For example, {A:"S", B:"S"} with A renamed to "T" becomes
            // {A:"T", B:"T"}.
            if (!string.IsNullOrEmpty(dictionarymodelvalue[model.systemids][model.originalname]))
            {
                var doublelist = new List<string>();
                foreach (var keyvalue in dictionarymodelvalue[model.systemids].Where(predicate =>
                    predicate.Value == dictionarymodelvalue[model.systemids][model.originalname]))
                {
                    doublelist.Add(keyvalue.Key);
                }

                foreach (var key in doublelist)
                {
                    dictionarymodelvalue[model.systemids][key] = model.summaryname;
                }
            }

            // This also covers a first rename, where the entry was still null and the loop above
            // changed nothing.
            dictionarymodelvalue[model.systemids][model.originalname] = model.summaryname;

            // UpdateReferencedNames may overwrite model.summaryname, and UpdateName uses whatever
            // value results.
            UpdateReferencedNames(dictionarymodelvalue, model);
            model.UpdateName(model.summaryname);

            // 去掉原始名字与用户显示名相同的情况
            var finaldic = new Dictionary<string, Dictionary<string, string>>();
            // Entries whose display name equals the original name are dropped, so renaming an item
            // back to its original name removes it from the map.
            foreach (var dic in dictionarymodelvalue)
            {
                if (!finaldic.ContainsKey(dic.Key))
                {
                    finaldic.Add(dic.Key, new Dictionary<string, string>());
                }
                foreach (var keyvalue in dic.Value)
                {
                    if (keyvalue.Key==keyvalue.Value)
                    {
                        continue;
                    }

                    if (finaldic[dic.Key].ContainsKey(keyvalue.Key))
                    {
                        continue;
                    }
                    else
                    {
                        finaldic[dic.Key].Add(keyvalue.Key,keyvalue.Value);
                    }
                }
            }

            // The rebuilt map replaces the stored value as a whole before saving.
            updatemodel.value = StaticHelper.EncryptionObjectData(finaldic);

           
            BllInstance.Dictionarybll.Save(updatemodel);
        }

        private void UpdateReferencedNames(Dictionary<string, Dictionary<string, string>> dictionarymodelvalue, SummaryModel model)
        {
            #region 更新引用目录名
            var result1 = new Dictionary<string, Dictionary<string, string>>();              // 有可能改目录名
            // Within each systemids group, an entry whose display name is itself a key is
            // redirected to that key's display name, which resolves one level of chaining. For
            // example, {A:"B", B:"C"} gives A "C". When the redirected entry is the edited row's
            // own, model.summaryname takes the same value.
            foreach (var keyvalue in dictionarymodelvalue)
            {
                foreach (var val in keyvalue.Value)
                {
                    foreach (var pare in dictionarymodelvalue[keyvalue.Key].Where(predicate => predicate.Key == val.Value))
                    {
                        if (keyvalue.Key == model.systemids && val.Key == model.originalname)
                        {
                            model.summaryname = pare.Value;
                        }
                        if (!result1.ContainsKey(keyvalue.Key))
                        {
                            result1.Add(keyvalue.Key, new Dictionary<string, string>());
                        }
                        if (!result1[keyvalue.Key].ContainsKey(val.Key))
                        {
                            result1[keyvalue.Key].Add(val.Key, null);
                        }
                        result1[keyvalue.Key][val.Key] = pare.Value;
                    }

                }
            }

            // The changes are gathered in result1 and applied only after the loops, because
            // changing a Dictionary while enumerating it throws.
            foreach (var maindic in result1)
            {
                foreach (var sub in maindic.Value)
                {
                    dictionarymodelvalue[maindic.Key][sub.Key] = sub.Value;
                }
            }
            #endregion 更新引用目录名

        }

        private void bt_ToUp_Click(object sender, EventArgs e)
        {

            // The button's Tag carries the grid that the move applies to.
            DataGridView theDataGridView = ((Button)sender).Tag as DataGridView;
            var list = theDataGridView.DataSource as BindingList<SummaryModel>;
            if (theDataGridView.SelectedCells == null || theDataGridView.SelectedCells.Count == 0)
            {
                return;
            }
            var cellindexs = new List<int>();
            // A row with several selected cells is counted once.
            foreach (DataGridViewCell cell in theDataGridView.SelectedCells)
            {
                if (!cellindexs.Contains(cell.RowIndex))
                {
                    cellindexs.Add(cell.RowIndex);
                }
            }
            var belowindex = new List<int>();
            var systemindexs = new List<int>();
            // Rows are handled in ascending order so that the check on the row above sees the
            // decisions already made for it.
            foreach (var index in cellindexs.OrderBy(predicate => predicate))
            {
                var sumModel = list[index];

                if (sumModel.datatype == "SystemModel")
                {
                    continue;   // 目录不向上动
                }

                if (string.IsNullOrEmpty(sumModel.summaryname))
                {
                    continue;   // 虚拟不向上动
                }
                var indexup = list.IndexOf(list[index]);


                if (list[indexup - 1].datatype == "SystemModel")   //  目录下不向上动
                {
                    // A row directly under a directory row stays in place, and is recorded so that
                    // a selected row just below it stays too. For example, with a directory at 4
                    // and rows 5 and 6 selected, neither row moves.
                    systemindexs.Add(indexup);
                    continue;
                }

                // 若上一个是被选中的
                if (systemindexs.Contains(indexup - 1))
                {
                    systemindexs.Add(indexup);
                }
                else
                    belowindex.Add(indexup);


            }

            // Holds the final original and display order ids for each row ID; slot 0 is unused,
            // and a row touched by two swaps keeps its last values.
            var updateorderiddic = new Dictionary<string, string[]>();
            foreach (var aboveindex in belowindex.OrderBy(predicate => predicate))
            {
                // The row is inserted above its upper neighbour and its old copy, now at
                // aboveindex + 1, is removed. The pair's ids change by one each way, so rows 7 and
                // 8 moving 8 up leave the moved row at 7 and the neighbour at 8.
                var modelup = list[aboveindex - 1];
                var model = list[aboveindex];
                // up
                list.Insert(aboveindex - 1, model);

                // orderid
                modelup.orderid = (int.Parse(modelup.orderid) + 1).ToString();
                modelup.originalorderid = (int.Parse(modelup.originalorderid) + 1).ToString();
                model.orderid = (int.Parse(model.orderid) - 1).ToString();
                model.originalorderid = (int.Parse(model.originalorderid) - 1).ToString();


                list.RemoveAt(aboveindex + 1);


                if (!updateorderiddic.ContainsKey(modelup.ID))
                {
                    updateorderiddic.Add(modelup.ID, new string[3]);

                }
                updateorderiddic[modelup.ID][1] = modelup.originalorderid;
                updateorderiddic[modelup.ID][2] = modelup.orderid;

                if (!updateorderiddic.ContainsKey(model.ID))
                {
                    updateorderiddic.Add(model.ID, new string[3]);
                }
                updateorderiddic[model.ID][1] = model.originalorderid;
                updateorderiddic[model.ID][2] = model.orderid;
            }


            var list1 = new List<SummaryModel>();
            foreach (var updateorderiddic1 in updateorderiddic)
            {
                // The final ids are copied back onto the rows, and those rows are collected to be
                // saved after the rebind.
                var models = list.FirstOrDefault(predicate => predicate.ID == updateorderiddic1.Key);
                models.originalorderid = updateorderiddic1.Value[1];
                models.orderid = updateorderiddic1.Value[2];
                list1.Add(models);
            }
            // The scroll position is kept because replacing the DataSource resets it.
            var haveindex = theDataGridView.FirstDisplayedScrollingRowIndex;
            // A new list sorted by originalorderid makes the grid order match the ids, and the
            // other grid is pointed at that same list.
            theDataGridView.DataSource =
                new BindingList<SummaryModel>(
                    list.OrderBy(predicate => int.Parse(predicate.originalorderid)).ToList());
            if (theDataGridView.Name == "dgv_汇总表")
            {
                dgv_对账分析表.DataSource = theDataGridView.DataSource;
            }
            else if (theDataGridView.Name == "dgv_对账分析表")
            {
                dgv_汇总表.DataSource = theDataGridView.DataSource;
            }
            this.SetCss(dgv_汇总表, dgv_对账分析表);
            theDataGridView.ClearSelection();
            // Each moved row is reselected at its new index, one above its old one.
            foreach (var aboveindex in belowindex)
            {
                theDataGridView.Rows[aboveindex - 1].Selected = true;
            }
            theDataGridView.FirstDisplayedScrollingRowIndex = haveindex;
            // Each changed row is saved, and SaveMoveData then runs for the grid.
            foreach (var sum in list1)
            {
                BllInstance.Summarybll.UpdateSummary(sum);
            }
            this.SaveMoveData(theDataGridView);
        }
    }
}
