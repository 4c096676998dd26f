/*
 * Turns rule-grid rows and tree selections into ancillary-work records for water supply and
 * drainage. The GetData methods read a grid's bound row list and group it three levels deep:
 * system ID, then project name, then that name's area expressions plus a multiple. AddSave_管道防腐
 * combines that grouping with the selected texture and specification pairs. It reuses or creates
 * one 附属工程 project per system and emits one automatic WaterModel line per pair for every
 * project-name group. It reads the shared lists alltexturelist, allspecificationslist,
 * allprojectlist and StaticHelper.waterguids, which must already be filled when it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using Transfer;
using MouseKeyboardActivityMonitor;
using Jalrelio;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {

        /// <summary>
        /// 给排水-（给排水-管道防腐）
        /// </summary>
        private List<Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>> GetData_管道防腐()
        {
            // Controls.Find searches child controls recursively by name; anything other than
            // exactly one match makes the method return null.
            var control = Controls.Find("dgv_给排水-挖土方And回填土方And管道防腐", true);
            if (control.Length == 1)
            {
                foreach (var item1 in control)
                {
                    DataGridView dgv = item1 as DataGridView;
                    // The grid must be bound directly to a List of this row type; any other data
                    // source casts to null and yields null, as does an empty list.
                    System.Collections.Generic.List<RuleModel土方And回填And管道防腐> list = dgv.DataSource as System.Collections.Generic.List<RuleModel土方And回填And管道防腐>;
                    if (list == null || list.Count == 0) return null;
                    System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>> list_return = new System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>>();
                    // Example: rows for system A of (P, "10", 2) and (P, "5", 3) give (A, [(P,
                    // ["10","5"], 2)]), with areas kept in row order.
                    foreach (var groupbysystemid in list.GroupBy(predicate => predicate.systemid))
                    {
                        // Rows with no system ID are dropped entirely.
                        if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                        // GroupBy keys are distinct, so each system key gets its own new entry
                        // here.
                        var tuple1 = list_return.FirstOrDefault(predicate => predicate.Item1 == groupbysystemid.Key);
                        int index1 = 0;
                        if (tuple1 == null)
                        {
                            tuple1 = new Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>(groupbysystemid.Key, new System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>());
                            list_return.Add(tuple1);
                            index1 = list_return.IndexOf(tuple1);
                        }
                        foreach (var model in groupbysystemid)
                        {
                            var list_second = tuple1.Item2;
                            var tuple2 = list_second.FirstOrDefault(predicate => predicate.Item1 == model.项目名称);
                            if (tuple2 == null)
                            {
                                // The multiple is fixed by the first row seen for a project name;
                                // later rows with the same name only add their area.
                                tuple2 = new Tuple<string, System.Collections.Generic.List<string>, double>(model.项目名称, new System.Collections.Generic.List<string>(), model.multiple);
                                list_second.Add(tuple2);
                            }
                            // Areas stay as strings so they can be joined straight into a formula
                            // later.
                            tuple2.Item2.Add(model.管道总面积);
                            var newTuple = list_return[index1];
                            list_return[index1] = new Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>(newTuple.Item1, list_second);
                        }
                    }
                    // The loop returns on its first control, which is the only one.
                    return list_return;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the records to save for pipe anticorrosion; both out lists are created before any
        /// early return, so callers always get non-null, possibly empty, lists.
        /// </summary>
        private void AddSave_管道防腐(out System.Collections.Generic.List<ProjectModel> saveprojectlist, out System.Collections.Generic.List<WaterModel> savewaterlist)
        {
            System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>> list = GetData_管道防腐();
            saveprojectlist = new System.Collections.Generic.List<ProjectModel>();
            savewaterlist = new System.Collections.Generic.List<WaterModel>();
            if (list == null || list.Count == 0) return;
            // Each selected entry supplies the texture ID as its first element and the
            // specification ID as its last.
            var textureidandspecificationidmodels = GetPracticeAndRules_管道防腐();
            var alltextureids = textureidandspecificationidmodels.Select(textureidandspecificationidmodel => textureidandspecificationidmodel.FirstOrDefault());
            var textures = alltexturelist.Where(predicate => predicate.systemName == "给排水");
            // Collects the specifications of every selected texture; the lookups by specification
            // ID below need the selected specification to be in this list with its orderID set.
            System.Collections.Generic.List<SpecificationsModel> list_找槽 = new System.Collections.Generic.List<SpecificationsModel>();
            foreach (var textureid in alltextureids)
            {
                foreach (var item1 in allspecificationslist.Where(predicate => predicate.TextureID == textureid))
                {
                    list_找槽.Add(item1);
                }
            }
            foreach (var item1 in list)
            {
                foreach (var s in item1.Item2)
                {
                    // A system's 附属工程 project is looked up first among existing projects, then
                    // among ones created earlier in this call, so each system gets at most one new
                    // project even with several project-name groups.
                    var saveproject = allprojectlist.FirstOrDefault(predicate => predicate.systemType == "给排水" && predicate.name == "附属工程" && predicate.SystemID == item1.Item1);
                    if (saveproject == null)
                    {
                        saveproject = saveprojectlist.FirstOrDefault(predicate => predicate.systemType == "给排水" && predicate.name == "附属工程" && predicate.SystemID == item1.Item1);
                        if (saveproject == null)
                        {
                            saveproject = new ProjectModel();
                            saveproject.ID = Guid.NewGuid().ToString();
                            saveproject.name = "附属工程";
                            saveproject.SystemID = item1.Item1;
                            saveproject.systemType = "给排水";
                            saveproject.Unit = "倍";
                            saveprojectlist.Add(saveproject);
                        }
                    }
                    // Numbering restarts at 1 for every project-name group, so order numbers are
                    // unique only within one group.
                    int positionindex = 1;
                    foreach (var textureidandspecificationidmodel in textureidandspecificationidmodels)
                    {
                        WaterModel savewatermodel = new WaterModel();
                        savewatermodel.ID = Guid.NewGuid().ToString();
                        savewatermodel.TextureID = textureidandspecificationidmodel.FirstOrDefault();
                        savewatermodel.SpecificationsID = textureidandspecificationidmodel.LastOrDefault();
                        savewatermodel.SpecificationsName = list_找槽.FirstOrDefault(predicate => predicate.ID == savewatermodel.SpecificationsID).name;
                        // Every line uses the fixed project name; the grid's project name only
                        // separates formulas and is not stored.
                        savewatermodel.ProjectName = "附属工程";
                        savewatermodel.SystemID = item1.Item1;
                        // Example: areas "10" and "5" with multiple 2 give (10+5)*2; with multiple
                        // 1 or less the multiplier is left out, giving 10+5.
                        if (s.Item3 <= 1)
                            savewatermodel.calc = string.Join("+", s.Item2);
                        else
                            savewatermodel.calc =string.Format("({0})*{1}", string.Join("+", s.Item2),s.Item3);
                        savewatermodel.positionindex = positionindex;
                        savewatermodel.orderID = positionindex;
                        // The display name is the order number in parentheses, for example (1).
                        savewatermodel.name = string.Format("({0})", savewatermodel.orderID);
                        savewatermodel.oprationType = OprationType.AutoMatic.ToString();
                        var tempid = list_找槽.FirstOrDefault(predicate => predicate.ID == savewatermodel.SpecificationsID).orderID;
                        // The specification's orderID is a 1-based position in waterguids, so
                        // orderID 2 picks the second entry.
                        savewatermodel.guid = StaticHelper.waterguids[tempid.Value - 1];
                        // Example: texture orderID 3 and specification orderID 2 give 3.21.1; the
                        // texture must be among the 给排水 textures.
                        savewatermodel.OrderID = string.Format("{0}.{1}1.1", textures.FirstOrDefault(predicate => predicate.ID == savewatermodel.TextureID).orderID, tempid);
                        savewaterlist.Add(savewatermodel);
                        positionindex++;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the selections of the pipe painting tree; returns null unless exactly one control
        /// matches the name.
        /// </summary>
        private List<string[]> GetPracticeAndRules_管道刷油()
        {
            var control = Controls.Find("treeview_给排水-管道刷油", true);
            if (control.Length == 1)
            {
                TreeView trv = control.FirstOrDefault() as TreeView;
                List<string[]> list_return = new List<string[]>();
                List<object> list = new List<object>();
                foreach (TreeNode item in trv.Nodes)
                {
                    // Gathers what GetAllSelectedKeys yields for each top-level node, in node
                    // order.
                    list.AddRange(GetAllSelectedKeys(item));
                }
                foreach (var item in list)
                {
                    // Items that are not string arrays become null entries instead of being
                    // skipped.
                    string[] item1 = item as string[];
                    list_return.Add(item1);
                }
                return list_return;
            }
            return null;
        }


        /// <summary>
        /// 给排水管道刷油
        /// </summary>
        private List<Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>> GetData_管道刷油()
        {
            // Same grouping as the anticorrosion reader, applied to the painting grid.
            var control = Controls.Find("dgv_给排水-管道刷油", true);
            if (control.Length == 1)
            {
                foreach (var item1 in control)
                {
                    DataGridView dgv = item1 as DataGridView;
                    // The painting grid must be bound to a List of RuleModel管道刷油, otherwise the
                    // method returns null.
                    System.Collections.Generic.List<RuleModel管道刷油> list = dgv.DataSource as System.Collections.Generic.List<RuleModel管道刷油>;
                    if (list == null || list.Count == 0) return null;
                    System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>> list_return = new System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>>();
                    foreach (var groupbysystemid in list.GroupBy(predicate => predicate.systemid))
                    {
                        if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                        var tuple1 = list_return.FirstOrDefault(predicate => predicate.Item1 == groupbysystemid.Key);
                        int index1 = 0;
                        if (tuple1 == null)
                        {
                            tuple1 = new Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>(groupbysystemid.Key, new System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>());
                            list_return.Add(tuple1);
                            index1 = list_return.IndexOf(tuple1);
                        }
                        foreach (var model in groupbysystemid)
                        {
                            var list_second = tuple1.Item2;
                            var tuple2 = list_second.FirstOrDefault(predicate => predicate.Item1 == model.项目名称);
                            if (tuple2 == null)
                            {
                                // As with anticorrosion, the first row for a project name sets the
                                // multiple.
                                tuple2 = new Tuple<string, System.Collections.Generic.List<string>, double>(model.项目名称, new System.Collections.Generic.List<string>(), model.multiple);
                                list_second.Add(tuple2);
                            }
                            // Painting uses the pipe surface area column rather than the total
                            // area column.
                            tuple2.Item2.Add(model.管道表面积);
                            var newTuple = list_return[index1];
                            list_return[index1] = new Tuple<string, System.Collections.Generic.List<Tuple<string, System.Collections.Generic.List<string>, double>>>(newTuple.Item1, list_second);
                        }
                    }
                    return list_return;
                }
            }
            return null;
        }

    }
}
