/*
 * Turns the rule grids and trees on this panel into one "附属工程" project per system, together with
 * quantity rows for that project, and then stores them. Each Save_ method calls its AddSave_
 * builder and hands the built lists to AddSavewaterlist along with two empty lists. Those two
 * lists are then checked by IsSave and written by Save. When IsSave accepts them, the earlier rule
 * output for the tree's specifications is cleared through ClearRepreject before Save runs. The
 * GetData_ readers group grid rows by systemid and skip rows that have no system or no quantity.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel.Design;
namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        #region
        /// <summary>
        /// Builds one row for each pair of system and selected specification ID, and each row sums
        /// all of that system's expressions. For example, a system with expressions "2*3" and "5"
        /// and two selected specifications gives two rows whose calc is "(2*3)+(5)". Both out lists
        /// are assigned before the early return, so callers get empty lists rather than null when
        /// there is no data.
        /// </summary>
        private void AddSave_空调系统调试(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            Dictionary<string, List<string>> SystemProjectPractice = GetData_空调系统调试();
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            if (SystemProjectPractice == null || SystemProjectPractice.Count == 0) return;
            List<string> practices = GetPracticeAndRules_空调系统调试();
            int orderid = 1;
            foreach (var dic in SystemProjectPractice)
            {
                // A new project is created only when neither the stored projects nor this call's
                // list already holds a "附属工程" for the system.
                ProjectModel firstprojectmodel = allprojectlist.FirstOrDefault(x => x.SystemID == dic.Key && x.name == "附属工程");
                if (firstprojectmodel == null)
                {
                    firstprojectmodel = saveprojectlist.FirstOrDefault(x => x.SystemID == dic.Key && x.name == "附属工程");
                    if (firstprojectmodel == null)
                    {
                        firstprojectmodel = new ProjectModel { ID = Guid.NewGuid().ToString(), name = "附属工程", SystemID = dic.Key, systemType = "通风排烟", Unit = "倍" };
                        saveprojectlist.Add(firstprojectmodel);
                    }
                }
                foreach (var specificationid in practices)
                {
                    var firstspecificationsmodel = allspecificationslist.FirstOrDefault(x => x.ID == specificationid);
                    List<string> terms = new List<string>();
                    // Each expression is wrapped in parentheses before the join, so each term is
                    // evaluated on its own when the joined calc string is computed.
                    foreach (var s in dic.Value)
                        terms.Add(string.Format("({0})", s));

                    WaterModel watermodel = new WaterModel { ID = Guid.NewGuid().ToString(), TextureID = firstspecificationsmodel.TextureID, SpecificationsID = firstspecificationsmodel.ID, SpecificationsName = firstspecificationsmodel.name, ProjectName = "附属工程", SystemID = dic.Key, calc = string.Join("+", terms), ExtCalc = string.Join("+", terms), positionindex = orderid, orderID = orderid };
                    watermodel.name = string.Format("({0})", watermodel.orderID);
                    watermodel.oprationType = OprationType.AutoMatic.ToString();
                    // Produces "<texture orderID>.<specification orderID>1.1".
                    watermodel.OrderID = string.Format("{0}.{1}1.1", alltexturelist.FirstOrDefault(x => x.ID == firstspecificationsmodel.TextureID).orderID, firstspecificationsmodel.orderID);
                    savewaterlist.Add(watermodel);
                }
            }
            Console.WriteLine(saveprojectlist);
            Console.WriteLine(savewaterlist);
        }
        /// <summary>
        /// Clearing runs before Save, so this rule's earlier output for the tree's specifications
        /// is removed and does not sit beside the new rows. Nothing is cleared or saved when IsSave
        /// rejects the merged list.
        /// </summary>
        void Save_Wind_空调系统调试()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addsaveprojectlist;
            List<WaterModel> addsavewaterlist;
            AddSave_空调系统调试(out addsaveprojectlist, out addsavewaterlist);
            int orderid = 1;
            orderid = AddSavewaterlist(saveprojectlist, savewaterlist, addsaveprojectlist, addsavewaterlist, orderid, 2);
            var s = IsSave(savewaterlist);
            if (s)
            {
                var ids = GetClearSpecificationids("treeview_通风排烟-空调系统调试", null, true);
                BllInstance.Projectbll.ClearRepreject(this.ids, ids.ToArray());
                Save("空调系统调试", saveprojectlist, savewaterlist);
                NoticeBox.ShowBox("保存通风排烟-空调系统调试数据完毕！");
            }
        }
        #endregion


        #region
        /// <summary>
        /// Keeps only the string[] entries out of what GetAllSelectedKeys yields for every
        /// top-level node. Returns null instead of an empty list when the tree is missing or when
        /// the name matches more than one control.
        /// </summary>
        List<string[]> GetPracticeAndRules_桥架支架()
        {
            Control[] treeview_桥架支架 = this.Controls.Find("treeview_桥架-桥架支架", true);
            if (treeview_桥架支架.Length == 1)
            {
                var treeView = treeview_桥架支架.FirstOrDefault() as TreeView;
                List<string[]> needs = new List<string[]>();
                List<Object> temp = new List<object>();
                foreach (TreeNode node in treeView.Nodes)
                {
                    temp.AddRange(GetAllSelectedKeys(node));
                }
                foreach (var t in temp)
                {
                    var ss = t as string[];
                    if (ss != null)
                        needs.Add(ss);
                }
                return needs;
            }
            return null;
        }
        /// <summary>
        /// Maps systemid to (multiple to weights). For example, the rows (S1, 1.5, "10"), (S1, 1.5,
        /// "20") and (S1, 2, "") give S1 → {1.5: ["10", "20"]}. Returns null unless exactly one
        /// grid with this name is found.
        /// </summary>
        Dictionary<string, Dictionary<double, List<string>>> GetData_桥架支架()
        {
            Control[] dgv_桥架支架 = this.Controls.Find("dgv_桥架-桥架支架", true);
            if (dgv_桥架支架.Length == 1)
            {
                var dataGridView = dgv_桥架支架.FirstOrDefault() as DataGridView;
                List<RuleModel桥架支架> allmodel = dataGridView.DataSource as List<RuleModel桥架支架>;
                Dictionary<string, Dictionary<double, List<string>>> SystemDics = new Dictionary<string, Dictionary<double, List<string>>>();
                foreach (var group in allmodel.GroupBy(predicate => predicate.systemid))
                {
                    if (string.IsNullOrEmpty(group.Key)) continue;
                    if (!SystemDics.ContainsKey(group.Key)) SystemDics.Add(group.Key, new Dictionary<double, List<string>>());
                    // Rows with an empty 支架总重 are dropped before any multiple key is created. A
                    // system whose rows all lack a weight therefore still appears, with an empty
                    // inner dictionary.
                    foreach (var item in group.Where(predicate => !string.IsNullOrEmpty(predicate.支架总重)))
                    {
                        if (!SystemDics[group.Key].ContainsKey(item.multiple)) SystemDics[group.Key].Add(item.multiple, new List<string>());
                        SystemDics[group.Key][item.multiple].Add(item.支架总重);
                    }
                }
                return SystemDics;
            }
            return null;
        }
        void Save_Bridge_桥架支架()
        {
            List<ProjectModel> saveprojectlist = new List<ProjectModel>();
            List<WaterModel> savewaterlist = new List<WaterModel>();
            List<ProjectModel> addsaveprojectlist;
            List<WaterModel> addsavewaterlist;
            AddSave_桥架支架(out addsaveprojectlist, out addsavewaterlist);
            int orderid = 1;
            orderid = AddSavewaterlist(saveprojectlist, savewaterlist, addsaveprojectlist, addsavewaterlist, orderid, 2);
            var s = IsSave(savewaterlist);
            if (s)
            {
                // Unlike the other two saves, the IDs to clear here are chosen with a "桥架类型"
                // filter and false, rather than null and true.
                var ids = GetClearSpecificationids("treeview_桥架-桥架支架", new string[] { "桥架类型" }, false);
                BllInstance.Projectbll.ClearRepreject(this.ids, ids.ToArray());
                Save("桥架", saveprojectlist, savewaterlist);
                NoticeBox.ShowBox("保存桥架-桥架支架数据完毕！");
            }
        }
        #endregion


        #region
        /// <summary>
        /// Builds one row per grid row, numbered 1, 2, 3… in grid order across all systems. Every
        /// row uses the "金属复合材料" texture and the "桥架(复合材料)" specification. The first control that
        /// matches the grid name is used, without the exactly-one check the GetData_ readers make.
        /// </summary>
        void AddSave_电系统调试(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            Control[] dgv_桥架电系统调试 = this.Controls.Find("dgv_桥架-电系统调试", true);
            var dataGridView = dgv_桥架电系统调试.FirstOrDefault() as DataGridView;
            List<RuleModel电系统调试> allmodel = dataGridView.DataSource as List<RuleModel电系统调试>;
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            if (allmodel == null || allmodel.Count == 0) return;
            int orderid = 1;
            foreach (var item in allmodel)
            {
                // Several grid rows can share a systemid. The second lookup, in this call's list,
                // lets later rows reuse the project created for the first such row instead of
                // adding another one.
                var firstprojectmodel = allprojectlist.FirstOrDefault(x => x.SystemID == item.systemid && x.name == "附属工程");
                if (firstprojectmodel == null)
                {
                    firstprojectmodel = saveprojectlist.FirstOrDefault(x => x.SystemID == item.systemid && x.name == "附属工程");
                    if (firstprojectmodel == null)
                    {
                        firstprojectmodel = new ProjectModel { ID = Guid.NewGuid().ToString(), name = "附属工程", SystemID = item.systemid, systemType = "桥架", Unit = "倍" };
                        saveprojectlist.Add(firstprojectmodel);
                    }
                }

                var firsttexturemodel = alltexturelist.FirstOrDefault(x => x.name == "金属复合材料");
                var firstspecificationsmodel = allspecificationslist.FirstOrDefault(x => x.name == "桥架(复合材料)");
                // calc takes the row's 工程量 as it is, with no wrapping.
                WaterModel watermodel = new WaterModel { ID = Guid.NewGuid().ToString(), TextureID = firsttexturemodel.ID, SpecificationsID = firstspecificationsmodel.ID, SpecificationsName = firstspecificationsmodel.name, ProjectName = "附属工程", SystemID = item.systemid, calc = item.工程量, positionindex = orderid, orderID = orderid };
                watermodel.name = string.Format("({0})", watermodel.orderID);
                watermodel.oprationType = OprationType.AutoMatic.ToString();
                // The specification's orderID is 1-based, so order 1 takes bridgeguids[0]. A null
                // orderID throws here.
                watermodel.guid = StaticHelper.bridgeguids[firstspecificationsmodel.orderID.Value - 1];
                // For example, texture order 2 and specification order 4 give "2.41.1".
                watermodel.OrderID = string.Format("{0}.{1}1.1", firsttexturemodel.orderID, firstspecificationsmodel.orderID);
                savewaterlist.Add(watermodel);
                orderid++;
            }
        }
        /// <summary>
        /// Follows the same clear-then-save flow as the other saves, and stores its rows under
        /// "桥架".
        /// </summary>
        void Save_Bridge_电系统调试()
        {
            var saveprojectlist = new List<ProjectModel>();
            var savewaterlist = new List<WaterModel>();
            List<ProjectModel> addsaveprojectlist;
            List<WaterModel> addsavewaterlist;
            AddSave_电系统调试(out addsaveprojectlist, out addsavewaterlist);
            int orderid = 1;
            orderid = AddSavewaterlist(saveprojectlist, savewaterlist, addsaveprojectlist, addsavewaterlist, orderid, 2);
            var s = IsSave(savewaterlist);
            if (s)
            {
                var ids = GetClearSpecificationids("treeview_桥架-电系统调试", null, true);
                BllInstance.Projectbll.ClearRepreject(this.ids, ids.ToArray());
                Save("桥架", saveprojectlist, savewaterlist);
                NoticeBox.ShowBox("保存桥架-电系统调试数据完毕！");
            }
        }
        /// <summary>
        /// Groups rows the same way as GetData_桥架支架 but gives a flat list: each system maps to its
        /// non-empty 工程量 strings in grid order. Rows with an empty systemid are skipped, and null
        /// is returned unless exactly one grid matches.
        /// </summary>
        Dictionary<string, List<string>> GetData_接地系数()
        {
            Control[] dgv_桥架接地系数 = this.Controls.Find("dgv_桥架-接地系数", true);
            if (dgv_桥架接地系数.Length == 1)
            {
                var dataGridView = dgv_桥架接地系数.FirstOrDefault() as DataGridView;
                List<RuleModel接地系数> allmodel = dataGridView.DataSource as List<RuleModel接地系数>;
                Dictionary<string, List<string>> SystemDics = new Dictionary<string, List<string>>();
                foreach (var group in allmodel.GroupBy(predicate => predicate.systemid))
                {
                    if (string.IsNullOrEmpty(group.Key)) continue;
                    if (!SystemDics.ContainsKey(group.Key)) SystemDics.Add(group.Key, new List<string>());
                    foreach (var item in group.Where(predicate => !string.IsNullOrEmpty(predicate.工程量)))
                    {
                        SystemDics[group.Key].Add(item.工程量);
                    }
                }
                return SystemDics;
            }
            return null;
        }
        #endregion
    }
}
