/*
 * Reads rule grids found by name on this control and groups their rows by system id to produce
 * quantity data for ventilation and smoke-exhaust estimating. The fire-damper and fan-wiring
 * readers return, for each system, a list of project names with their quantity expressions and
 * multiplier. The air-conditioning reader returns only a map from system id to quantity
 * expressions. AddSave_防火阀调试 uses the fire-damper data: it reuses or creates one 附属工程 project per
 * system and emits one line item per construction practice, each with a summed and optionally
 * multiplied formula. Save_Wind_风机检查接线 gathers newly built lists, clears old items for the tree
 * view's specifications, and then saves.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace ALRELIN._0._1
{
    /// <summary>
    /// 规则设置
    /// </summary>
   public partial class Frm_SetRule : UserControl
    {
        #region 防火阀调试



        /// <summary>
        /// 获取防火阀调试数据
        /// </summary>
        /// <returns></returns>
        List<Tuple<string, List<Tuple<string, List<string>, double>>>> GetData_防火阀调试()
        {
            // Searches all nested child controls by name; the method only proceeds when exactly
            // one control matches.
            var pres = this.Controls.Find("dgv_通风排烟-防火阀调试", true);
            if (pres.Length == 1)
            {
                var dgv = pres.FirstOrDefault() as DataGridView;
                var source = (dgv.DataSource as List<RuleModel防火阀调试>);
                if (source != null && source.Count > 0)
                {
                    // Each entry is a system id paired with (项目名称, quantity expressions,
                    // multiplier) entries; for example, rows (S1,风阀,A,2) and (S1,风阀,B,2) give
                    // [(S1,[(风阀,[A,B],2)])].
                    var result = new List<Tuple<string, List<Tuple<string, List<string>, double>>>>();
                    // GroupBy keeps the order in which system ids first appear, and rows whose
                    // system id is null or empty are dropped.
                    foreach (var groupbysystemid in source.GroupBy(predicate => predicate.systemid))
                    {
                        if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                        // Group keys are distinct, so this lookup never finds an entry and the
                        // branch below always runs, leaving left0index on the entry just appended.
                        var left0 = result.FirstOrDefault(tuple => tuple.Item1 == groupbysystemid.Key);
                        int left0index = 0;
                        if (left0 == null)
                        {
                            left0 = new Tuple<string, List<Tuple<string, List<string>, double>>>
                                (groupbysystemid.Key, new List<Tuple<string, List<string>, double>>());
                            result.Add(left0);
                            left0index = result.IndexOf(left0);
                        }
                        foreach (var model in groupbysystemid)
                        {
                            var left1 = left0.Item2;
                            var left2 = left1.FirstOrDefault(tuple => tuple.Item1 == model.项目名称);
                            if (left2 == null)
                            {
                                // The multiplier comes from the first row seen for a project name;
                                // later rows with the same name only add their quantity, and their
                                // own multiple is never read.
                                left2 = Tuple.Create(model.项目名称, new List<string>(), model.multiple);
                                left1.Add(left2);
                            }
                            left2.Item2.Add(model.工程量);
                            // left1 is the same list instance already held by left0, so rebuilding
                            // the tuple keeps the entry's system id and contents.
                            var left1tuple = result[left0index];
                            result[left0index] = Tuple.Create(left1tuple.Item1, left1);
                        }
                    }
                    // Null is returned instead when the grid is not found exactly once, when its
                    // DataSource is not the expected list type, or when the list has no rows.
                    return result;
                }
                else return null;
            }
            else return null;
        }
        /// <summary>
        /// 导入防火阀调试数据
        /// </summary>
        /// <param name="saveprojectlist">工程列表</param>
        /// <param name="savewaterlist">水列表</param>
        void AddSave_防火阀调试(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            var firedamperdebugging = GetData_防火阀调试();
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            // Both out lists are assigned before this return, so callers get empty lists rather
            // than null when the grid yields nothing.
            if (firedamperdebugging == null || firedamperdebugging.Count == 0) return;
            // Every system and project-name pair gets one line item for each practice id returned
            // here.
            var textureidlist_firedamperdebugging = GetPracticeAndRules_防火阀调试();//获取施工做法和规则
            var allspecificationsdelete = new List<SpecificationsModel>();
            int positionindex = Convert.ToInt32("1");
            foreach (var item1 in firedamperdebugging)//遍历系统
            {
                var left1 = item1.Item2;//系统数据
                foreach (var item2 in left1)
                {
                    // An existing 附属工程 project for the system is reused first, then one created
                    // earlier in this call, so at most one new project is added per system; line
                    // items are built either way.
                    var left2 = allprojectlist.FirstOrDefault(predicate => predicate.SystemID == item1.Item1 && predicate.name == "附属工程");
                    if (left2 == null)
                    {
                        left2 = saveprojectlist.FirstOrDefault(predicate => predicate.SystemID == item1.Item1 && predicate.name == "附属工程");
                        if (left2 == null)
                        {
                            left2 = new ProjectModel
                            {
                                ID = Guid.NewGuid().ToString(),
                                name = "附属工程",
                                SystemID = item1.Item1,
                                systemType = "通风排烟",
                                Unit = "倍"
                            };
                            saveprojectlist.Add(left2);
                        }
                    }
                    foreach (var textureid in textureidlist_firedamperdebugging)//遍历施工做法
                    {
                        // Takes the first specification of this practice id (its TextureID); each
                        // practice id is expected to have such a specification.
                        var specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.TextureID == textureid);
                        var left3 = new WaterModel
                        {
                            ID = Guid.NewGuid().ToString(),
                            TextureID = textureid,
                            SpecificationsID = specificationsmodel.ID,
                            SpecificationsName = specificationsmodel.name,
                            ProjectName = "附属工程",
                            SystemID = item1.Item1,
                            calc = item2.Item3 <= 1 ? string.Join("+", item2.Item2) : string.Format("({0})*{1}", string.Join("+", item2.Item2), item2.Item3),//工程量合计，*倍率
                            positionindex = positionindex,
                        };
                        left3.ExtCalc = left3.calc;//规则时使用
                        // positionindex is not changed anywhere in this method, so every item
                        // built here gets orderID 1 and the name "(1)".
                        left3.orderID = positionindex;
                        left3.name = $"({left3.orderID})";
                        left3.oprationType = OprationType.AutoMatic.ToString();
                        // The practice's orderID comes first, then the specification's orderID with
                        // "1.1" appended directly; practice orderID 3 and specification orderID 2
                        // give "3.21.1".
                        left3.OrderID = string.Format("{0}.{1}1.1", alltexturelist.FirstOrDefault(predicate => predicate.ID == textureid).orderID, specificationsmodel.orderID);
                        savewaterlist.Add(left3);
                    }
                }
            }

            foreach (var model in allspecificationsdelete) BllInstance.Specificationsbll.Save(model);
            Console.WriteLine(saveprojectlist);
            Console.WriteLine(savewaterlist);


        }
        #endregion 防火阀调试

        #region 风机检查接线

        /// <summary>
        /// 获取风机检查接线数据
        /// </summary>
        /// <returns></returns>
        List<Tuple<string, List<Tuple<string, List<string>, double>>>> GetData_风机检查接线()
        {
            // Same grouping as the fire-damper reader, applied to the rows of the fan-wiring grid.
            var pres = this.Controls.Find("dgv_通风排烟-风机检查接线", true);
            if (pres.Length == 1)
            {
                var dgv = pres.FirstOrDefault() as DataGridView;
                var source = (dgv.DataSource as List<RuleModel风机检查接线>);
                if (source != null && source.Count > 0)
                {
                    var result = new List<Tuple<string, List<Tuple<string, List<string>, double>>>>();
                    foreach (var groupbysystemid in source.GroupBy(predicate => predicate.systemid))
                    {
                        if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                        var left0 = result.FirstOrDefault(tuple => tuple.Item1 == groupbysystemid.Key);
                        int left0index = 0;
                        if (left0 == null)
                        {
                            left0 = new Tuple<string, List<Tuple<string, List<string>, double>>>
                                (groupbysystemid.Key, new List<Tuple<string, List<string>, double>>());
                            result.Add(left0);
                            left0index = result.IndexOf(left0);
                        }
                        foreach (var model in groupbysystemid)
                        {
                            var left1 = left0.Item2;
                            var left2 = left1.FirstOrDefault(tuple => tuple.Item1 == model.项目名称);
                            if (left2 == null)
                            {
                                left2 = Tuple.Create(model.项目名称, new List<string>(), model.multiple);
                                left1.Add(left2);
                            }
                            left2.Item2.Add(model.工程量);
                            var left1tuple = result[left0index];
                            result[left0index] = Tuple.Create(left1tuple.Item1, left1);
                        }
                    }
                    return result;
                }
                else return null;
            }
            else return null;
        }
        /// <summary>
        /// 保存风机检查接线
        /// </summary>
        void Save_Wind_风机检查接线()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            AddSave_风机检查接线(
                out List<ProjectModel> addsaveprojectlist,
                out List<WaterModel> addsavewaterlist
                );
            var positionindex = 1;
            // The two empty lists created above are passed in together with the newly built lists,
            // and these same instances are the ones later handed to Save.
            AddSavewaterlist(
                saveprojectlist, savewaterlist,
                addsaveprojectlist,
                addsavewaterlist,
                positionindex, 2
                );
            string treeviewname = "treeview_通风排烟-风机检查接线";
            // The specification ids to clear are gathered from the tree view named above.
            var specificationids = GetClearSpecificationids(treeviewname, null, true);
            // Old items are cleared before Save runs, and the notice appears only after both calls
            // return.
            BllInstance.Projectbll.ClearRepreject(ids, specificationids.ToArray());
            Save("风机检查接线", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存通风排烟-风机检查接线数据完毕！");
        }
        #endregion 风机检查接线

        /// <summary>
        /// 获取空调系统调试数据
        /// </summary>
        /// <returns></returns>
        Dictionary<string, List<string>> GetData_空调系统调试()
        {
            var pres = this.Controls.Find("dgv_通风排烟-空调系统调试", true);
            if (pres.Length == 1)
            {
                var dgv = pres.FirstOrDefault() as DataGridView;
                var source = (dgv.DataSource as List<RuleModel空调系统调试>);
                // Unlike the other readers, an empty list yields an empty dictionary rather than
                // null.
                if (source != null)
                {
                    var result = new Dictionary<string, List<string>>();
                    foreach (var groupbysystemid in source.GroupBy(predicate => predicate.systemid))
                    {
                        if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                        // A system whose rows all have blank quantities still gets a key, mapped
                        // to an empty list.
                        if (!result.ContainsKey(groupbysystemid.Key)) result.Add(groupbysystemid.Key, new List<string>());//具体工程量
                        // Blank quantity cells are skipped, and there is no grouping by project
                        // name and no multiplier here.
                        foreach (RuleModel空调系统调试 field in groupbysystemid.Where(predicate => !string.IsNullOrEmpty(predicate.工程量)))
                        {
                            result[groupbysystemid.Key].Add(field.工程量);

                        }
                    }
                    return result;
                }
                else return null;
            }
            else return null;
        }

    }
}
