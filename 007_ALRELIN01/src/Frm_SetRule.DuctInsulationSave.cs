/*
 * Builds and saves duct-insulation quantity entries, and reads the selections and quantities for
 * leak tests and sprinkler additions from this rule screen. AddSave_风管保温 groups the grid's
 * insulation rows by the first number in their thickness text and by multiple. It then maps each
 * group to the smallest material specification range that covers it and emits one entry per
 * specification with a summed calc expression. Save_Wind_风管保温 runs that build and deletes the
 * stored rows for the same system, project, texture and specification before saving. The remaining
 * methods locate their controls by name and return null when no single match exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        #region 通风排烟-风管保温
        /// <summary>
        /// Both out lists are assigned empty before any early return, so callers always get
        /// non-null lists even when there are no rules or a specification cannot be parsed or
        /// matched.
        /// </summary>
        private void AddSave_风管保温(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            var rulelist = GetData_风管保温();
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            if (rulelist == null || rulelist.Count == 0)
                return;
            // Every entry built below takes the system ID of the first rule, while the project row
            // takes the ID of the row that created it.
            var systemid = rulelist.FirstOrDefault().systemid;

            var textureids = GetPracticeAndRules_风管保温();

            // Holds thickness number, then multiple, then the list of quantity expressions, so
            // rows with equal thickness and multiple are summed together later.
            var specificationsdic = new Dictionary<int, Dictionary<double, List<string>>>();
            //计算保温
            Regex regex = new Regex(@"\d+");
            foreach (var model in rulelist)
            {
                if (!string.IsNullOrEmpty(model.保温厚度))
                {
                    // The system's 附属工程 project is taken first; otherwise only one is created,
                    // however many rows have a thickness.
                    var pject = allprojectlist.FirstOrDefault(predicate => predicate.SystemID == model.systemid && predicate.name == "附属工程") ?? saveprojectlist.FirstOrDefault(predicate => predicate.name == "附属工程");
                    if (pject == null)
                    {
                        pject = new ProjectModel();
                        pject.ID = Guid.NewGuid().ToString();
                        pject.name = "附属工程";
                        pject.sign = StaticHelper.GetSign(Sign.Default, Sign.Default);
                        pject.Multiple = "1";
                        pject.Unit = "倍";
                        pject.SystemID = model.systemid;
                        pject.systemType = "通风排烟";
                        saveprojectlist.Add(pject);
                    }

                    // Takes the first run of digits, so a thickness text such as "厚40mm" becomes
                    // "40"; text with no digit throws.
                    var rangestr = regex.Match(model.保温厚度).Value;
                    if (string.IsNullOrEmpty(rangestr))
                        throw new Exception(string.Format("未能获取“{0}”的范围！", model.保温厚度));

                    var rangekeys = int.Parse(rangestr.Replace("φ", null).Trim());
                    if (!specificationsdic.ContainsKey(int.Parse(rangestr.Replace("φ", null).Trim())))
                        specificationsdic.Add(rangekeys, new Dictionary<double, List<string>>());

                    var multipledic = specificationsdic[rangekeys];
                    if (!multipledic.ContainsKey(model.multiple))
                        multipledic.Add(model.multiple, new List<string>());

                    multipledic[model.multiple].Add(model.保温工程量);
                }
            }

            var positionindex = 1;
            foreach (var textureid in textureids)
            {
                // Collects this texture's specification ranges, keyed by the first number in each
                // specification name, starting with empty quantity groups.
                var specificationdatadic = new Dictionary<int, Dictionary<double, List<string>>>();

                foreach (var specifi in allspecificationslist.Where(predicate => predicate.textureid == textureid))
                {
                    var range = regex.Match(specifi.name).Value;
                    if (string.IsNullOrEmpty(range))
                    {
                        NoticeBox.ShowBox(string.Format("未能解析“{0}”的范围！", specifi.name));
                        // Returns midway when a name has no digits, with both out lists emptied so
                        // nothing partial is saved.
                        saveprojectlist.Clear();
                        savewaterlist.Clear();
                        return;
                    }

                    if (!specificationdatadic.ContainsKey(int.Parse(range.Trim())))
                        specificationdatadic.Add(int.Parse(range.Trim()), new Dictionary<double, List<string>>());
                }

                foreach (var specificationdic in specificationsdic.OrderBy(predicate => predicate.Key))
                {
                    // Chooses the smallest specification range that is at least the thickness:
                    // with ranges 30, 50 and 80, a thickness of 40 maps to 50. When none
                    // qualifies, FirstOrDefault yields a default pair whose key is 0, which the
                    // next check treats as no match.
                    var mapping = specificationdatadic.OrderBy(predicate => predicate.Key).FirstOrDefault(predicate => predicate.Key >= specificationdic.Key);
                    if (mapping.Key == 0)
                    {
                        NoticeBox.ShowBox(string.Format("未能匹配到“{0}”的范围！", specificationdic.Key));
                        saveprojectlist.Clear();
                        savewaterlist.Clear();
                        return;
                    }

                    foreach (var itemdici in specificationdic.Value)
                    {
                        if (!mapping.Value.ContainsKey(itemdici.Key))
                            mapping.Value.Add(itemdici.Key, new List<string>());

                        mapping.Value[itemdici.Key].AddRange(itemdici.Value);
                    }
                }

                // Each specification range yields one entry, including ranges that received no
                // quantities, whose calc is then an empty string.
                foreach (var dic in specificationdatadic)
                {

                    var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == textureid);
                    // The number is parsed again from the name to find the specification that
                    // produced this range key.
                    var specification = allspecificationslist.FirstOrDefault(predicate => predicate.textureid == textureid && int.Parse(regex.Match(predicate.name).Value.Trim()) == dic.Key);
                    var water = new WaterModel();
                    water.ID = Guid.NewGuid().ToString();
                    water.TextureID = texturemodel.ID;
                    water.SpecificationsID = specification.ID;
                    water.SpecificationsName = specification.name;
                    water.ProjectName = "附属工程";
                    water.SystemID = systemid;

                    List<string> lb = new List<string>();
                    foreach (var item in dic.Value)
                    {
                        lb.Add(item.Key == 1
                            ? string.Join("+", item.Value)
                            : string.Format("({0})*{1}", string.Join("+", item.Value), item.Key)
                            );
                    }

                    water.calc = string.Join("+", lb);
                    // positionindex is not reset per texture, so numbering continues across all
                    // selected textures.
                    water.positionindex = positionindex;
                    water.orderID = positionindex;
                    water.name = string.Format("({0})", water.orderID);
                    water.oprationType = OprationType.AutoMatic.ToString();
                    // Indexes the shared guid table by the specification's 1-based order, so
                    // orderID must be set and no larger than the table.
                    water.guid = StaticHelper.waterguids[specification.orderID.Value - 1];
                    // For example, texture order 3 and specification order 2 give "3.21.1".
                    water.OrderID = string.Format("{0}.{1}1.1", texturemodel.orderID, specification.orderID.Value);
                    savewaterlist.Add(water);
                    positionindex += 1;
                }
            }
        }
        private void Save_Wind_风管保温()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> outsaveprojectlist;
            List<WaterModel> outsavewaterlist;
            AddSave_风管保温(out outsaveprojectlist, out outsavewaterlist);
            var orderidint = 1;
            // The empty lists and the lists built above are handed on together with the starting
            // order number 1 and the value 2.
            AddSavewaterlist(saveprojectlist, savewaterlist, outsaveprojectlist, outsavewaterlist, orderidint, 2);

            if (IsSave(savewaterlist))
            {
                // Old data is cleared before saving, in this order: first the cleared
                // specifications of this tree, then the stored rows matching each new entry's
                // system, project, texture and specification. Save then writes the new rows
                // without duplicating them.
                var clearspecificationids = GetClearSpecificationids("treeview_通风排烟-风管保温");
                BllInstance.Projectbll.ClearRepreject(ids, clearspecificationids.ToArray());
                var projectitems = new List<Tuple<string, string, string, string>>();
                foreach (var water in savewaterlist)
                    projectitems.Add(Tuple.Create(water.SystemID, water.ProjectName, water.TextureID, water.SpecificationsID));
                BllInstance.Waterbll.Delete_system_project_texture_specifications(projectitems);
                Save("风管保温", saveprojectlist, savewaterlist);

                var dlgr = NoticeBox.ShowBox("保存通风排烟-风管保温数据完毕！");
            }
        }
        #endregion

        #region 通风排烟-漏光风测试
        private List<string> GetPracticeAndRules_漏光风测试()
        {
            // The search includes child controls. The method returns null unless exactly one
            // control has this name.
            var socketwaterdgv = this.Controls.Find("treeview_通风排烟-漏光风测试", true);
            if (socketwaterdgv.Length == 1)
            {
                var socketwaterdgvlist = socketwaterdgv.FirstOrDefault() as TreeView;
                var practiceids = new List<string>();
                var selectedrows = new List<object>();
                // Each root node is walked through GetAllSelectedKeys, and the keys it returns are
                // converted to strings.
                foreach (TreeNode node in socketwaterdgvlist.Nodes)
                    selectedrows.AddRange(GetAllSelectedKeys(node));
                foreach (var id in selectedrows)
                    practiceids.Add(id.ToString());

                return practiceids;
            }
            return null;
        }
        private Dictionary<string, List<string>> GetData_漏光风测试()
        {
            var socketwaterdgv = this.Controls.Find("dgv_通风排烟-漏光风测试", true);
            if (socketwaterdgv.Length == 1)
            {
                var socketwaterdgvlist = socketwaterdgv.FirstOrDefault() as DataGridView;
                // The grid's data source must be a List<RuleModel风管保温>. Any other source type
                // makes the cast yield null.
                var changerulemodellist = socketwaterdgvlist.DataSource as List<RuleModel风管保温>;
                var rulemodels = new Dictionary<string, List<string>>();
                foreach (var rule in changerulemodellist.GroupBy(predicate => predicate.systemid))
                {
                    // Rows without a system ID are skipped, so every key in the result is a real
                    // system.
                    if (string.IsNullOrEmpty(rule.Key)) continue;
                    if (!rulemodels.ContainsKey(rule.Key))
                        rulemodels.Add(rule.Key, new List<string>());

                    // A system whose rows all lack a leak-test quantity still gets an entry, with
                    // an empty list.
                    foreach (var st in rule.Where(predicate => !string.IsNullOrEmpty(predicate.漏光风测试工程量)))
                    {
                        rulemodels[rule.Key].Add(st.漏光风测试工程量);
                    }
                }
                return rulemodels;
            }
            return null;
        }
        #endregion

        #region 通风排烟-风管增加喷头
        private List<string> GetPracticeAndRules_风管增加喷头()
        {
            // Works the same way as the leak-test selection reader, but on the sprinkler-addition
            // tree.
            var socketwaterdgv = this.Controls.Find("treeview_通风排烟-风管增加喷头", true);
            if (socketwaterdgv.Length == 1)
            {
                var socketwaterdgvlist = socketwaterdgv.FirstOrDefault() as TreeView;
                var practiceids = new List<string>();
                var selectedrows = new List<object>();
                foreach (TreeNode node in socketwaterdgvlist.Nodes)
                    selectedrows.AddRange(GetAllSelectedKeys(node));
                foreach (var id in selectedrows)
                    practiceids.Add(id.ToString());

                return practiceids;
            }
            return null;
        }
        #endregion
    }
}
