/*
 * The 通风排烟 rule tabs that Init adds and no other part holds: 风管保温, 漏光风测试, 风口风阀扣减
 * and 防火阀调试, with the readers and saves their buttons run, plus the readers the 空调系统调试
 * and 风机检查接线 saves call. AddRulePage lays a tab out as the other rule tabs are laid out: tree on
 * the left, rule grid on the right, save button (its Tag names the save method) at the bottom.
 * AddProject and NewWater build the 附属工程 project and rows the way the other AddSave_ methods do.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        #region 公用
        /// <summary>
        /// 建立规则页：左侧规则树，右侧规则表（已绑定数据和 Tag），底部保存按钮
        /// </summary>
        private Panel AddRulePage(string pagename, string pagetext, TreeView tv, DataGridView dgv, string savemethod, string buttontext)
        {
            // Looks the page up by Name, so a page already in the tab control is reused and only
            // the new controls are added to it; otherwise a page is created with that Name and
            // Text.
            if (!tabControl1.TabPages.ContainsKey(pagename))
            {
                var page = new TabPage();
                page.Name = pagename;
                page.Text = pagetext;
                tabControl1.TabPages.Add(page);
            }
            var tabpage = tabControl1.TabPages[pagename];
            tv.Dock = DockStyle.Fill;
            tv.CheckBoxes = true;
            // Each call attaches the handler to the tree it is given, and every caller here passes
            // a newly built tree, so no tree gets the handler twice.
            tv.AfterCheck += new TreeViewEventHandler(treeview_AfterCheck);
            dgv.Dock = DockStyle.Fill;
            // The tree fills Panel1 and the grid fills Panel2 of one SplitContainer, which then
            // fills the page.
            var splitcontainer = new SplitContainer();
            splitcontainer.Dock = DockStyle.Fill;
            splitcontainer.Panel1.Controls.Add(tv);
            splitcontainer.Panel2.Controls.Add(dgv);
            tabpage.Controls.Add(splitcontainer);

            // The button strip is added to the page after the split container. WinForms docks
            // controls in reverse z-order, so this Bottom panel takes its 30-pixel strip first and
            // the Fill container gets the rest.
            var panel = new Panel();
            panel.Dock = DockStyle.Bottom;
            panel.Height = 30;
            var btn = new Button();
            // The Name is "bt_" plus the save method name, so it stays distinct across tabs as
            // long as each tab passes its own save method.
            btn.Name = "bt_" + savemethod;
            btn.Tag = savemethod;
            btn.Text = buttontext;
            btn.AutoSize = true;
            btn.Location = new Point(10, 5);
            btn.Click += new EventHandler(button_Click);
            panel.Controls.Add(btn);
            tabpage.Controls.Add(panel);

            // Styling and grid events are applied after the grid has been placed on the page and
            // bound by the caller.
            SetCss(dgv);
            AddDGVEvent(dgv);
            // The strip is returned so a caller can add more buttons to it; the callers in this
            // file ignore it.
            return panel;
        }

        /// <summary>
        /// 系统已有或本次已建的附属工程之外，新建一个附属工程项目
        /// </summary>
        private void AddProject(string systemid, string systemtype, List<ProjectModel> saveprojectlist)
        {
            // The project is skipped if one already exists in the stored projects or in this
            // save's own list for that system. Calling this once per system therefore yields at
            // most one new 附属工程 per system in a save.
            if (allprojectlist.Exists(predicate => predicate.SystemID == systemid && predicate.name == "附属工程")
                || saveprojectlist.Exists(predicate => predicate.SystemID == systemid && predicate.name == "附属工程"))
                return;
            // The new project gets a fresh GUID and the unit "倍", and is only added to the
            // caller's list here, not stored.
            saveprojectlist.Add(new ProjectModel { ID = Guid.NewGuid().ToString(), name = "附属工程", SystemID = systemid, systemType = systemtype, Unit = "倍" });
        }

        /// <summary>
        /// 附属工程下的一条自动生成的数据；guids 为该专业按规格序号排列的 guid 表
        /// </summary>
        private WaterModel NewWater(string textureid, SpecificationsModel specificationsmodel, string systemid, string calc, int positionindex, List<string> guids)
        {
            var water = new WaterModel();
            water.ID = Guid.NewGuid().ToString();
            water.TextureID = textureid;
            water.SpecificationsID = specificationsmodel.ID;
            water.SpecificationsName = specificationsmodel.name;
            water.ProjectName = "附属工程";
            water.SystemID = systemid;
            // The display expression and the calculation expression start out identical.
            water.ExtCalc = water.calc = calc;
            water.positionindex = positionindex;
            // The position doubles as the order number and the row label: position 3 gives orderID
            // 3 and name "(3)".
            water.orderID = positionindex;
            water.name = string.Format("({0})", water.orderID);
            water.oprationType = OprationType.AutoMatic.ToString();
            // The guid is chosen by the specification's 1-based orderID. orderID must have a value
            // and be no larger than guids.Count; spec orderID 2 takes guids[1].
            water.guid = guids[specificationsmodel.orderID.Value - 1];
            // This builds "<texture orderID>.<spec orderID>1.1": texture orderID 4 and spec
            // orderID 2 give "4.21.1". The texture must exist in alltexturelist, because
            // FirstOrDefault returns null otherwise and the property read on it throws.
            water.OrderID = string.Format("{0}.{1}1.1", alltexturelist.FirstOrDefault(predicate => predicate.ID == textureid).orderID, specificationsmodel.orderID);
            return water;
        }

        /// <summary>
        /// 工程量合计：倍数大于 1 时整体乘以倍数，负数项加括号
        /// </summary>
        private static string SumCalc(IEnumerable<string> values, double multiple)
        {
            // Null and empty values are dropped, and any value starting with '-' is wrapped in
            // parentheses before the values are joined with "+". For example, {"3*2", "-1.5", ""}
            // gives "3*2+(-1.5)".
            var sum = string.Join("+", values.Where(predicate => !string.IsNullOrEmpty(predicate)).Select(predicate => predicate.FirstOrDefault() == '-' ? string.Format("({0})", predicate) : predicate));
            // Multiples of 1 or less, including 0 and fractions, leave the sum unmultiplied. With
            // multiple 2 the example gives "(3*2+(-1.5))*2". With all inputs empty, the result is
            // "" at multiple 1 or less, or "()*2" above it.
            return multiple <= 1 ? sum : string.Format("({0})*{1}", sum, multiple);
        }

        /// <summary>
        /// 树中勾选节点的 Tag（字符串）
        /// </summary>
        private List<string> GetSelectedTags(string treeviewname)
        {
            // The search covers all nested controls. Null is returned unless exactly one control
            // carries the name, so callers must be ready for null.
            var controls = this.Controls.Find(treeviewname, true);
            if (controls.Length != 1) return null;
            var keys = new List<string>();
            // Only root nodes are enumerated here; GetAllSelectedKeys is given each root, and its
            // keys are collected as strings in root order.
            foreach (TreeNode node in (controls.FirstOrDefault() as TreeView).Nodes)
                foreach (var key in GetAllSelectedKeys(node)) keys.Add(key.ToString());
            return keys;
        }

        /// <summary>
        /// 通风排烟中的风管数据，每个材质、规格、项目一行的风管保温规则
        /// </summary>
        private List<RuleModel风管保温> GetWindPipeRules()
        {
            var listruler = new List<RuleModel风管保温>();
            // obj must be a List<WaterModel>. With the "as" cast, any other value gives null, and
            // the foreach then throws.
            foreach (var item in obj as List<WaterModel>)
            {
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == item.TextureID);
                if (texturemodel == null || texturemodel.textureType != "风管") continue;
                // One rule per texture, specification name and project name. Rows that match on
                // all three feed the same rule, whichever system they come from.
                var ruler = listruler.FirstOrDefault(predicate => predicate.textureid == item.TextureID && predicate.规格 == item.SpecificationsName && predicate.项目名称 == item.ProjectName);
                if (ruler == null)
                {
                    // The same defaults as the 喷头 tab: leak-test 5%, sprinklers over 1200 mm
                    // wide ducts every 2.4 m.
                    ruler = new RuleModel风管保温(item.TextureID, item.TextureName, item.SpecificationsName, "5%", "1200", "2.4");
                    ruler.项目名称 = item.ProjectName;
                    // The project is found by ProjectID first. Failing that, it is matched by name
                    // within the row's system.
                    var project = allprojectlist.FirstOrDefault(predicate => predicate.ID == item.ProjectID)
                        ?? allprojectlist.FirstOrDefault(predicate => predicate.name == item.ProjectName && predicate.SystemID == item.SystemID);
                    double multiple;
                    // The multiple falls back to 1 when no project is found or its Multiple text
                    // does not parse as a double.
                    ruler.multiple = project != null && double.TryParse(project.Multiple, out multiple) ? multiple : 1;
                    listruler.Add(ruler);
                }
                // Every matching row, including the one that created the rule, passes its
                // expression and system to the rule.
                ruler.SetValue(item.calc, item.SystemID);
            }
            // Rules whose 计算式 stays empty after all rows are applied are left out of the grid.
            return listruler.Where(predicate => !string.IsNullOrEmpty(predicate.计算式)).ToList();
        }

        /// <summary>
        /// 通风排烟“其他”类材质为根、其规格为子节点（Tag 为规格ID）的做法树
        /// </summary>
        private void AddOtherSpecificationNodes(TreeView tv, string namepart)
        {
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "通风排烟" && predicate.textureType == "其他" && predicate.name.Contains(namepart)))
            {
                // Root nodes are keyed by texture name, so a second texture with the same name is
                // skipped and only the first one's specifications are listed.
                if (tv.Nodes.ContainsKey(texturemodel.name)) continue;
                var root = tv.Nodes.Add(texturemodel.name, texturemodel.name);
                foreach (var spemodel in allspecificationslist.Where(predicate => predicate.TextureID == texturemodel.ID))
                    root.Nodes.Add(spemodel.ID, spemodel.name).Tag = spemodel.ID;
            }
            tv.ExpandAll();
        }
        #endregion

        #region 通风排烟-风管保温、漏光风测试
        /// <summary>
        /// Duct rows with their insulation thickness to fill in; the tree offers the 通风排烟
        /// insulation materials, whose specification ranges AddSave_风管保温 maps the thickness to.
        /// </summary>
        private void AddControl_风管保温()
        {
            // The key is registered once with a null value and then pointed at the grid's bound
            // list below.
            if (!DataDics.ContainsKey("风管保温")) DataDics.Add("风管保温", null);
            var tv = new TreeView();
            tv.Name = "treeview_通风排烟-风管保温";
            var dgv = new DataGridView();
            dgv.Name = "dgv_通风排烟-风管保温";
            // Both duct tabs bind the same RuleModel风管保温 type. This tab hides the leak-test and
            // sprinkler columns and locks the derived ones, leaving 保温厚度 editable.
            dgv.Tag = new Dictionary<string, object>
            {
                { "Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "漏光风测试系数", "漏光风测试工程量", "风管边长超宽", "喷头间距", "喷头支管按风管边长倍数", "喷头个数", "管道长度", "multiple" } },
                { "Disable", new string[] { "材质", "规格", "计算式", "保温工程量", "项目名称" } }
            };
            // Each call builds a new list of rule objects, so this tab and 漏光风测试 edit separate
            // rows even though they start from the same data.
            var source = GetWindPipeRules();
            dgv.DataSource = source;
            DataDics["风管保温"] = source;
            // The page is built before the tree is filled; nodes are added afterwards to the same
            // tree object.
            AddRulePage("风管保温", "风管保温", tv, dgv, "Save_Wind_风管保温", "保存风管保温");

            // GetPracticeAndRules_风管保温 reads the checked nodes' Tag as texture IDs.
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "通风排烟" && predicate.textureType == "其他" && predicate.name.Contains("保温")))
                if (!tv.Nodes.ContainsKey(texturemodel.ID))
                    tv.Nodes.Add(texturemodel.ID, texturemodel.name).Tag = texturemodel.ID;
        }

        /// <summary>
        /// Duct rows with the leak-test coefficient to adjust; the tree offers the specifications
        /// of the 通风排烟 调试 items, one row is saved per ticked specification.
        /// </summary>
        private void AddControl_漏光风测试()
        {
            if (!DataDics.ContainsKey("漏光风测试")) DataDics.Add("漏光风测试", null);
            var tv = new TreeView();
            tv.Name = "treeview_通风排烟-漏光风测试";
            var dgv = new DataGridView();
            dgv.Name = "dgv_通风排烟-漏光风测试";
            // The mirror image of the 风管保温 tab: the insulation columns are hidden and the
            // leak-test coefficient is left editable.
            dgv.Tag = new Dictionary<string, object>
            {
                { "Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "保温厚度", "保温工程量", "风管边长超宽", "喷头间距", "喷头支管按风管边长倍数", "喷头个数", "管道长度", "multiple" } },
                { "Disable", new string[] { "材质", "规格", "计算式", "漏光风测试工程量", "项目名称" } }
            };
            var source = GetWindPipeRules();
            dgv.DataSource = source;
            DataDics["漏光风测试"] = source;
            AddRulePage("漏光风测试", "漏光风测试", tv, dgv, "Save_Wind_漏光风测试", "保存漏光风测试");
            // Tree nodes here are 调试 textures with their specifications as children, tagged by
            // specification ID.
            AddOtherSpecificationNodes(tv, "调试");
        }

        /// <summary>
        /// One row per system and ticked specification, summing the system's leak-test
        /// quantities.
        /// </summary>
        private void AddSave_漏光风测试(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            // Both out lists are created before any early return, so the caller always receives
            // non-null lists, which are empty when there is no data.
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            var data = GetData_漏光风测试();
            if (data == null || data.Count == 0) return;
            var practices = GetPracticeAndRules_漏光风测试();
            foreach (var dic in data)
            {
                // One 附属工程 per system is ensured before its rows are added.
                AddProject(dic.Key, "通风排烟", saveprojectlist);
                // Positions restart at 1 for each system. With three ticked specifications, every
                // system gets rows 1, 2 and 3.
                int positionindex = 1;
                foreach (var specificationid in practices)
                {
                    // A ticked ID with no matching specification leaves specificationsmodel null,
                    // and NewWater then throws when it reads it.
                    var specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.ID == specificationid);
                    // Every ticked specification in a system receives the same expression: the
                    // system's leak-test values summed with multiple 1, so nothing is multiplied.
                    savewaterlist.Add(NewWater(specificationsmodel.TextureID, specificationsmodel, dic.Key, SumCalc(dic.Value, 1), positionindex++, StaticHelper.waterguids));
                }
            }
        }

        void Save_Wind_漏光风测试()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addprojectlist;
            List<WaterModel> addwaterlist;
            AddSave_漏光风测试(out addprojectlist, out addwaterlist);
            // The generated project and row lists are merged into the lists that are saved.
            AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, 1, 2);
            // When IsSave returns false, the method stops before anything is cleared or saved.
            if (!IsSave(savewaterlist)) return;
            // Earlier rows for the ticked specifications are cleared only after the check passes
            // and before the new rows are saved. This tab passes false as the third argument,
            // where the other two save methods here pass true.
            BllInstance.Projectbll.ClearRepreject(ids, GetClearSpecificationids("treeview_通风排烟-漏光风测试", null, false).ToArray());
            Save("漏光风测试", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存通风排烟-漏光风测试数据完毕！");
        }
        #endregion

        #region 通风排烟-风口风阀扣减
        /// <summary>
        /// One row per outlet or valve material, size and project with the deducted side length
        /// to fill in; the tree offers the duct materials the deduction is saved under.
        /// </summary>
        private void AddControl_风口风阀扣减()
        {
            if (!DataDics.ContainsKey("风口风阀扣减")) DataDics.Add("风口风阀扣减", null);
            var rulelist = new List<RuleModel风口风阀扣减>();
            foreach (var item in obj as List<WaterModel>)
            {
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == item.TextureID);
                // Only rows whose texture type is 风口风阀 become deduction rules.
                if (texturemodel == null || texturemodel.textureType != "风口风阀") continue;
                var rule = rulelist.FirstOrDefault(predicate => predicate.textureid == texturemodel.ID && predicate.规格 == item.SpecificationsName && predicate.项目名称 == item.ProjectName);
                if (rule == null)
                {
                    // Unlike the duct rules, this rule is built from the whole texture model plus
                    // the specification name.
                    rule = new RuleModel风口风阀扣减(texturemodel, item.SpecificationsName);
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
            tv.Name = "treeview_通风排烟-风口风阀扣减";
            var dgv = new DataGridView();
            dgv.Name = "dgv_通风排烟-风口风阀扣减";
            dgv.Tag = new Dictionary<string, object>
            {
                { "Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "multiple" } },
                { "Disable", new string[] { "材质", "规格", "工程量", "结算结果", "项目名称" } }
            };
            // Rules that collected no 工程量 are not shown.
            var source = rulelist.Where(predicate => !string.IsNullOrEmpty(predicate.工程量)).ToList();
            dgv.DataSource = source;
            DataDics["风口风阀扣减"] = source;
            AddRulePage("风口风阀扣减", "风口风阀扣减", tv, dgv, "Save_Wind_风口风阀扣减", "保存风口风阀扣减");

            // GetPracticeAndRules_风口风阀扣减 reads the checked nodes' Tag as texture IDs.
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "通风排烟" && predicate.textureType == "风管"))
                if (!tv.Nodes.ContainsKey(texturemodel.ID))
                    tv.Nodes.Add(texturemodel.ID, texturemodel.name).Tag = texturemodel.ID;
        }

        /// <summary>
        /// 系统 → 项目名称 → 规格 → 各倍数下的扣减结果
        /// </summary>
        List<Tuple<string, List<Tuple<string, List<Tuple<string, List<Tuple<double, List<string>>>>>>>>> GetData_风口风阀扣减()
        {
            var dgvs = this.Controls.Find("dgv_通风排烟-风口风阀扣减", true);
            // Null is returned when the grid is missing or duplicated, or when its source is empty
            // or is no longer the bound rule list.
            if (dgvs.Length != 1) return null;
            var source = (dgvs.FirstOrDefault() as DataGridView).DataSource as List<RuleModel风口风阀扣减>;
            if (source == null || source.Count == 0) return null;
            var result = new List<Tuple<string, List<Tuple<string, List<Tuple<string, List<Tuple<double, List<string>>>>>>>>>();
            // Only rows with both a system and a 结算结果 take part. They are grouped by system, then
            // project name, then specification, then multiple. For example, two rows for system S,
            // project P, specification "500x300" and multiple 2 give (S, [(P, [("500x300", [(2,
            // [r1, r2])])])]).
            foreach (var bysystem in source.Where(predicate => !string.IsNullOrEmpty(predicate.systemid) && !string.IsNullOrEmpty(predicate.结算结果)).GroupBy(predicate => predicate.systemid))
                result.Add(Tuple.Create(bysystem.Key, bysystem.GroupBy(predicate => predicate.项目名称).Select(byproject =>
                    Tuple.Create(byproject.Key, byproject.GroupBy(predicate => predicate.规格).Select(byspecification =>
                        Tuple.Create(byspecification.Key, byspecification.GroupBy(predicate => predicate.multiple).Select(bymultiple =>
                            Tuple.Create(bymultiple.Key, bymultiple.Select(predicate => predicate.结算结果).ToList())).ToList())).ToList())).ToList()));
            return result;
        }

        /// <summary>
        /// 勾选的风管材质ID
        /// </summary>
        List<string> GetPracticeAndRules_风口风阀扣减()
        {
            // Returns the Tags of checked duct-texture nodes, or null if the tree is not found
            // exactly once.
            return GetSelectedTags("treeview_通风排烟-风口风阀扣减");
        }

        void Save_Wind_风口风阀扣减()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addprojectlist;
            List<WaterModel> addwaterlist;
            AddSave_风口风阀扣减(out addprojectlist, out addwaterlist);
            AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, 1, 2);
            if (!IsSave(savewaterlist)) return;
            BllInstance.Projectbll.ClearRepreject(ids, GetClearSpecificationids("treeview_通风排烟-风口风阀扣减", null, true).ToArray());
            Save("风口风阀扣减", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存通风排烟-风口风阀扣减数据完毕！");
        }
        #endregion

        #region 通风排烟-防火阀调试
        /// <summary>
        /// One row per fire damper material, size and project, counting the dampers; the tree
        /// offers the 通风排烟 调试 items the commissioning is saved under.
        /// </summary>
        private void AddControl_防火阀调试()
        {
            if (!DataDics.ContainsKey("防火阀调试")) DataDics.Add("防火阀调试", null);
            var rulelist = new List<RuleModel防火阀调试>();
            foreach (var item in obj as List<WaterModel>)
            {
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == item.TextureID);
                // Rows are chosen by texture name containing 防火阀, not by texture type as in the
                // other tabs.
                if (texturemodel == null || !texturemodel.name.Contains("防火阀")) continue;
                var rule = rulelist.FirstOrDefault(predicate => predicate.textureid == texturemodel.ID && predicate.规格 == item.SpecificationsName && predicate.项目名称 == item.ProjectName);
                if (rule == null)
                {
                    rule = new RuleModel防火阀调试(texturemodel, item.SpecificationsName);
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
            tv.Name = "treeview_通风排烟-防火阀调试";
            var dgv = new DataGridView();
            dgv.Name = "dgv_通风排烟-防火阀调试";
            dgv.Tag = new Dictionary<string, object>
            {
                { "Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "multiple" } },
                { "Disable", new string[] { "材质", "规格", "项目名称" } }
            };
            // Rules that collected no 工程量 are not shown; in this grid the 工程量 column stays
            // editable.
            var source = rulelist.Where(predicate => !string.IsNullOrEmpty(predicate.工程量)).ToList();
            dgv.DataSource = source;
            DataDics["防火阀调试"] = source;
            AddRulePage("防火阀调试", "防火阀调试", tv, dgv, "Save_Wind_防火阀调试", "保存防火阀调试");

            // GetPracticeAndRules_防火阀调试 reads the checked nodes' Tag as texture IDs.
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "通风排烟" && predicate.textureType == "其他" && predicate.name.Contains("调试")))
                if (!tv.Nodes.ContainsKey(texturemodel.ID))
                    tv.Nodes.Add(texturemodel.ID, texturemodel.name).Tag = texturemodel.ID;
        }

        /// <summary>
        /// 勾选的调试材质ID
        /// </summary>
        List<string> GetPracticeAndRules_防火阀调试()
        {
            // The tree holds 调试 textures tagged by texture ID, so the tags returned here are
            // texture IDs rather than specification IDs.
            return GetSelectedTags("treeview_通风排烟-防火阀调试");
        }

        void Save_Wind_防火阀调试()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addprojectlist;
            List<WaterModel> addwaterlist;
            AddSave_防火阀调试(out addprojectlist, out addwaterlist);
            AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, 1, 2);
            if (!IsSave(savewaterlist)) return;
            BllInstance.Projectbll.ClearRepreject(ids, GetClearSpecificationids("treeview_通风排烟-防火阀调试", null, true).ToArray());
            Save("防火阀调试", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存通风排烟-防火阀调试数据完毕！");
        }
        #endregion

        #region 通风排烟-空调系统调试、风机检查接线
        /// <summary>
        /// 勾选的空调系统调试规格ID
        /// </summary>
        List<string> GetPracticeAndRules_空调系统调试()
        {
            // Returns the Tags of checked nodes in the 空调系统调试 tree, or null if that tree is not
            // found exactly once.
            return GetSelectedTags("treeview_通风排烟-空调系统调试");
        }

        /// <summary>
        /// For each system and project, one row per ticked specification summing the project's
        /// wiring quantities, times its multiple.
        /// </summary>
        void AddSave_风机检查接线(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            var data = GetData_风机检查接线();
            if (data == null || data.Count == 0) return;
            // The ticked Tags are used as specification IDs.
            var practices = GetSelectedTags("treeview_通风排烟-风机检查接线");
            foreach (var system in data)
            {
                AddProject(system.Item1, "通风排烟", saveprojectlist);
                foreach (var project in system.Item2)
                {
                    // Positions restart at 1 for every project, so two projects in one system each
                    // get rows numbered from 1.
                    int positionindex = 1;
                    foreach (var specificationid in practices)
                    {
                        var specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.ID == specificationid);
                        // Each row's expression is the project's values summed and then multiplied
                        // by its multiple: values {"4", "2"} with multiple 1.5 give "(4+2)*1.5".
                        savewaterlist.Add(NewWater(specificationsmodel.TextureID, specificationsmodel, system.Item1, SumCalc(project.Item2, project.Item3), positionindex++, StaticHelper.waterguids));
                    }
                }
            }
        }
        #endregion
    }
}
