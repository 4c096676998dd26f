/*
 * The 桥架 rule tab Init adds for cable trays: 桥架支架, the support rows per tray material, size
 * and project, and the rows Save_Bridge_桥架支架 writes from the ticked support specifications;
 * plus the practice reader of the grounding-coefficient save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        #region 桥架-桥架支架
        /// <summary>
        /// Tray rows take width and height from the size text (200*100 gives 200 and 100); the
        /// beam height, distances, rod count and steel weights are filled in by the user, and
        /// Refresh works out the support weight. The tree offers, under 桥架类型, the
        /// specifications of the support materials listed in TextureDics["桥架支架"]["桥架类型"].
        /// </summary>
        private void AddControl_桥架支架()
        {
            if (!DataDics.ContainsKey("桥架支架")) DataDics.Add("桥架支架", null);
            var supports = TextureDics["桥架支架"]["桥架类型"];
            var regex = new Regex(@"\d+(\.\d+)?");
            var rulelist = new List<RuleModel桥架支架>();
            foreach (var item in obj as List<WaterModel>)
            {
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == item.TextureID);
                if (texturemodel == null || texturemodel.textureType != "桥架类型" || supports.Contains(texturemodel.name)) continue;
                if (!texturemodel.name.Contains("桥架") && !texturemodel.name.Contains("线槽")) continue;
                var rule = rulelist.FirstOrDefault(predicate => predicate.textureid == texturemodel.ID && predicate.规格 == item.SpecificationsName && predicate.项目名称 == item.ProjectName);
                if (rule == null)
                {
                    rule = new RuleModel桥架支架(texturemodel, item.SpecificationsName);
                    var sizes = regex.Matches(item.SpecificationsName ?? string.Empty);
                    if (sizes.Count >= 2)
                    {
                        rule.桥架宽 = sizes[0].Value;
                        rule.桥架高 = sizes[1].Value;
                    }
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
            tv.Name = "treeview_桥架-桥架支架";
            var dgv = new DataGridView();
            dgv.Name = "dgv_桥架-桥架支架";
            dgv.Tag = new Dictionary<string, object>
            {
                { "Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "multiple" } },
                { "Disable", new string[] { "材质", "规格", "桥架宽", "桥架高", "桥架长度", "单吊长度", "吊框长度", "支架单支重量", "支架个数", "支架总重", "项目名称" } }
            };
            if (!DGVShowNameDics.ContainsKey(dgv.Name)) DGVShowNameDics.Add(dgv.Name, new List<string[]>());
            DGVShowNameDics[dgv.Name].Add(new string[] { "桥架长度", "桥架长度(M)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "结构梁高", "结构梁高(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "距梁高度", "距梁高度(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "支架间距", "支架间距(M)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "单吊长度", "单吊长度(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "吊框长度", "吊框长度(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "支架单支重量", "支架单支重量KG" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "支架总重", "支架总重KG" });
            var source = rulelist.Where(predicate => !string.IsNullOrEmpty(predicate.桥架长度)).ToList();
            dgv.DataSource = source;
            DataDics["桥架支架"] = source;
            // Save_Bridge_桥架支架 writes under the page name 桥架.
            AddRulePage("桥架", "桥架支架", tv, dgv, "Save_Bridge_桥架支架", "保存桥架支架");

            // Leaves carry [texture ID, specification ID], as GetPracticeAndRules_桥架支架 reads
            // them; the root is keyed 桥架类型 for GetClearSpecificationids.
            var root = tv.Nodes.Add("桥架类型", "桥架类型");
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "桥架" && supports.Contains(predicate.name)))
            {
                var texturenode = root.Nodes.Add(texturemodel.ID, texturemodel.name);
                foreach (var spemodel in allspecificationslist.Where(predicate => predicate.TextureID == texturemodel.ID))
                    texturenode.Nodes.Add(spemodel.ID, spemodel.name).Tag = new string[] { texturemodel.ID, spemodel.ID };
            }
            tv.ExpandAll();
        }

        /// <summary>
        /// For each system, one row per ticked support specification summing the support weights,
        /// each multiple's sum times that multiple.
        /// </summary>
        void AddSave_桥架支架(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            var data = GetData_桥架支架();
            if (data == null || data.Count == 0) return;
            var practices = GetPracticeAndRules_桥架支架();
            foreach (var system in data)
            {
                AddProject(system.Key, "桥架", saveprojectlist);
                var calc = string.Join("+", system.Value.Select(predicate => SumCalc(predicate.Value, predicate.Key)));
                int positionindex = 1;
                foreach (var practice in practices)
                {
                    var specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.ID == practice.LastOrDefault());
                    savewaterlist.Add(NewWater(practice.FirstOrDefault(), specificationsmodel, system.Key, calc, positionindex++, StaticHelper.bridgeguids));
                }
            }
        }
        #endregion

        #region 桥架-接地系数
        /// <summary>
        /// 勾选的接地做法（规格名称）
        /// </summary>
        List<string> GetPracticeAndRules_接地系数()
        {
            var controls = this.Controls.Find("treeview_桥架-接地系数", true);
            if (controls.Length != 1) return null;
            var practices = new List<string>();
            foreach (TreeNode node in (controls.FirstOrDefault() as TreeView).Nodes)
                foreach (TreeNode leaf in node.Nodes)
                    if (leaf.Checked) practices.Add(leaf.Text);
            return practices;
        }
        #endregion
    }
}
