/*
 * The 给排水 rule tabs the other parts start or save but do not hold: 管道保温 (its tab, the
 * insulation coefficient table and the rows it saves) and the saves of the 土方/回填/防腐, 管道支架
 * and 喷头 tabs. Every save follows the same steps as Save_Water_管道刷油: build the rows, renumber
 * and merge them with AddSavewaterlist, ask through IsSave, clear the rule output of the tree's
 * specifications and write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        #region 给排水-管道保温
        /// <summary>
        /// 管道外径与公称直径，与管道刷油、土方规则中的规格写法相同
        /// </summary>
        static readonly string[] 管道规格 = "Φ22--DN15,Φ25--DN20,Φ32--DN25,Φ38--DN32,Φ45--DN40,Φ57--DN50,Φ70--DN65,Φ76--DN70,Φ89--DN80,Φ108--DN100,Φ133--DN125,Φ159--DN150,Φ219--DN200,Φ273--DN250,Φ325--DN300,Φ377--DN350,Φ426--DN400,Φ478--DN450,Φ529--DN500,Φ630--DN600,Φ720--DN700,Φ820--DN800,Φ920--DN900,Φ1020--DN1000".Split(',');

        /// <summary>
        /// 保温系数表：每个规格、每种保温厚度（mm）每米管道的保温体积（m3）与保护层面积（m2），
        /// 按 V=π(D+1.033δ)×1.033δ、S=π(D+2.1δ+0.0082) 计算，D 为管道外径、δ 为保温厚度（m）
        /// </summary>
        static List<RuleModel管道保温系数> Get管道保温系数()
        {
            var list = new List<RuleModel管道保温系数>();
            foreach (var spec in 管道规格)
            {
                double d = double.Parse(Regex.Match(spec, @"\d+").Value) / 1000;
                foreach (var thickness in new[] { 20, 25, 30, 35, 40, 45, 50, 60, 70, 80, 90, 100 })
                {
                    double t = thickness / 1000d;
                    string volume = (Math.PI * (d + 1.033 * t) * 1.033 * t).ToString("0.#####");
                    string area = (Math.PI * (d + 2.1 * t + 0.0082)).ToString("0.####");
                    list.Add(new RuleModel管道保温系数(spec, thickness.ToString(), volume, area));
                }
            }
            return list;
        }

        /// <summary>
        /// One row per pipe material, size and project of the 给排水 pipe records in obj; the user
        /// enters the insulation thickness, and the grid's Tag carries the coefficient table that
        /// Refresh reads when a cell changes. The tree lists the 给排水 insulation materials.
        /// </summary>
        private void AddControl_管道保温()
        {
            if (!DataDics.ContainsKey("管道保温")) DataDics.Add("管道保温", null);
            var rulelist = new List<RuleModel管道保温>();
            var regex = new Regex(@"DN\d+");
            foreach (var item in obj as List<WaterModel>)
            {
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == item.TextureID);
                if (texturemodel == null || (texturemodel.textureType != "供水" && texturemodel.textureType != "排水")) continue;
                var dn = regex.Match(item.SpecificationsName ?? string.Empty).Value;
                var spec = 管道规格.FirstOrDefault(predicate => predicate.EndsWith("--" + dn));
                if (string.IsNullOrEmpty(dn) || spec == null) continue;
                // Records of one material, size and project share a row and add their lengths.
                var rule = rulelist.FirstOrDefault(predicate => predicate.textureid == texturemodel.ID && predicate.规格 == spec && predicate.项目名称 == item.ProjectName);
                if (rule == null)
                {
                    rule = new RuleModel管道保温(texturemodel, spec);
                    rule.项目名称 = item.ProjectName;
                    var project = allprojectlist.FirstOrDefault(predicate => predicate.ID == item.ProjectID)
                        ?? allprojectlist.FirstOrDefault(predicate => predicate.name == item.ProjectName && predicate.SystemID == item.SystemID);
                    double multiple;
                    rule.multiple = project != null && double.TryParse(project.Multiple, out multiple) ? multiple : 1;
                    rulelist.Add(rule);
                }
                rule.SetValue(item.calc, item.SystemID);
            }

            var tv = new TreeView();
            tv.Name = "treeview_给排水-管道保温";
            var dgv = new DataGridView();
            dgv.Name = "dgv_给排水-管道保温";
            dgv.Tag = new Dictionary<string, object>
            {
                { "Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "multiple" } },
                { "Disable", new string[] { "材质", "规格", "管道长度", "保温体积系数", "保温面积系数", "保温体积工程量", "保温面积工程量", "项目名称" } },
                { "管道保温系数list", Get管道保温系数() }
            };
            var source = rulelist.Where(predicate => !string.IsNullOrEmpty(predicate.管道长度)).ToList();
            dgv.DataSource = source;
            DataDics["管道保温"] = source;
            var panel = AddRulePage("管道保温", "管道保温", tv, dgv, "Save_Water_管道保温", "保存管道保温");
            // Ticked, the specification 管道保温后面积 is generated from the area quantities too.
            var ck = new CheckBox();
            ck.Name = "ck_保温后面积";
            ck.Text = "保温后面积";
            ck.AutoSize = true;
            ck.Location = new Point(140, 8);
            panel.Controls.Add(ck);

            // Top-level nodes only: GetPracticeAndRules_管道保温 reads their Tag as a texture ID.
            tv.Nodes.Clear();
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "给排水" && predicate.name.Contains("保温")).OrderBy(predicate => predicate.orderID))
            {
                if (tv.Nodes.ContainsKey(texturemodel.ID)) continue;
                var node = tv.Nodes.Add(texturemodel.ID, texturemodel.name);
                node.Tag = texturemodel.ID;
            }
        }

        /// <summary>
        /// For each system, one row per ticked insulation specification: the volume rows sum
        /// 保温体积工程量, the 管道保温后面积 rows sum 保温面积工程量, each project's sum times its
        /// multiple when above 1.
        /// </summary>
        private void AddSave_管道保温(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            var practices = GetPracticeAndRules_管道保温();
            if (practices == null || practices.Count == 0) return;
            foreach (var practice in practices)
            {
                bool area = practice.Key == "面积";
                var rules = GetData_管道保温(area);
                foreach (var group in rules.Where(predicate => !string.IsNullOrEmpty(predicate.systemid)).GroupBy(predicate => predicate.systemid))
                {
                    AddProject(group.Key, "给排水", saveprojectlist);
                    var calc = string.Join("+", group.GroupBy(predicate => predicate.multiple).Select(multiplegroup => SumCalc(multiplegroup.Select(predicate => area ? predicate.保温面积工程量 : predicate.保温体积工程量), multiplegroup.Key)));
                    int positionindex = 1;
                    foreach (var textureidandspecificationid in practice.Value)
                    {
                        var specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.ID == textureidandspecificationid.LastOrDefault());
                        savewaterlist.Add(NewWater(textureidandspecificationid.FirstOrDefault(), specificationsmodel, group.Key, calc, positionindex++, StaticHelper.waterguids));
                    }
                }
            }
        }
        #endregion

        #region 给排水-挖土方、回填土方、管道防腐
        /// <summary>
        /// Rows for the ticked entries under the tree's 挖土方 or 回填土方 branch, built from that
        /// branch's quantities the way AddSave_管道防腐 builds its rows.
        /// </summary>
        private void AddSave_土方(string branch, List<Tuple<string, List<Tuple<string, List<string>, double>>>> data, out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            if (data == null || data.Count == 0) return;
            var tree = Controls.Find("treeview_给排水-挖土方And回填土方And管道防腐", true).FirstOrDefault() as TreeView;
            var practices = new List<string[]>();
            foreach (TreeNode node in tree.Nodes[branch].Nodes)
                foreach (var key in GetAllSelectedKeys(node)) practices.Add(key as string[]);

            foreach (var system in data)
            {
                AddProject(system.Item1, "给排水", saveprojectlist);
                foreach (var project in system.Item2)
                {
                    int positionindex = 1;
                    foreach (var practice in practices)
                    {
                        var specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.ID == practice.LastOrDefault());
                        savewaterlist.Add(NewWater(practice.FirstOrDefault(), specificationsmodel, system.Item1, SumCalc(project.Item2, project.Item3), positionindex++, StaticHelper.waterguids));
                    }
                }
            }
        }

        /// <summary>
        /// Excavation, backfill and anticorrosion rows are saved together, numbered on from one
        /// another.
        /// </summary>
        void Save_Water_土方And回填And管道防腐()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addprojectlist;
            List<WaterModel> addwaterlist;
            int orderid = 1;
            AddSave_土方("挖土方", GetData_挖土方(), out addprojectlist, out addwaterlist);
            orderid = AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, orderid, 2);
            AddSave_土方("回填土方", GetData_回填土方(), out addprojectlist, out addwaterlist);
            orderid = AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, orderid, 2);
            AddSave_管道防腐(out addprojectlist, out addwaterlist);
            AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, orderid, 2);
            if (!IsSave(savewaterlist)) return;
            BllInstance.Projectbll.ClearRepreject(ids, GetClearSpecificationids("treeview_给排水-挖土方And回填土方And管道防腐", null, false).ToArray());
            Save("挖土方And回填土方And管道防腐", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存给排水-挖土方、回填土方、管道防腐数据完毕！");
        }
        #endregion

        #region 给排水-管道支架、风管增加喷头
        void Save_Water_管道支架水平And垂直()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addprojectlist;
            List<WaterModel> addwaterlist;
            AddSave_管道支架(out addprojectlist, out addwaterlist);
            AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, 1, 2);
            if (!IsSave(savewaterlist)) return;
            BllInstance.Projectbll.ClearRepreject(ids, GetClearSpecificationids("treeview_给排水-管道支架水平And垂直", null, false).ToArray());
            Save("管道支架水平And垂直", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存给排水-管道支架数据完毕！");
        }

        void Save_Water_风管增加喷头()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addprojectlist;
            List<WaterModel> addwaterlist;
            AddSave_风管增加喷头(out addprojectlist, out addwaterlist);
            AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, 1, 2);
            if (!IsSave(savewaterlist)) return;
            BllInstance.Projectbll.ClearRepreject(ids, GetClearSpecificationids("treeview_通风排烟-风管增加喷头", null, false).ToArray());
            Save("喷头", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存通风排烟-风管增加喷头数据完毕！");
        }
        #endregion
    }
}
