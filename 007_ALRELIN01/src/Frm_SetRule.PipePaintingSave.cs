/*
 * Turns the water-supply pipe painting and pipe support settings into records. The pipe painting
 * path reads rule rows per system and the texture/specification pairs ticked in a tree. From them
 * it produces one parent project per system and one calculation record per rule row and ticked
 * pair. Save_Water_管道刷油 drives that path and passes the result through AddSavewaterlist; only when
 * IsSave accepts it are earlier entries cleared and the new ones saved. The pipe support readers
 * pull ticked keys from one tree and grid rows grouped by system and project name. All methods
 * rely on class-level lists and on controls found by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EnumCollection;
using Calculator;
using System.Data;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        void AddSave_管道刷油(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            // Each entry pairs a system id with rule rows whose Item2 holds formula terms and
            // whose Item3 holds the multiple.
            List<Tuple<string, List<Tuple<string, List<string>, double>>>> listdata = GetData_管道刷油();
            // Both out lists are assigned before the early return, so on missing or empty data
            // callers get empty, non-null lists.
            saveprojectlist = new List<ProjectModel>(); savewaterlist = new List<WaterModel>();
            if (listdata == null || listdata.Count == 0) return;
            // Each array is one ticked tree key; its first element is used as the texture id and
            // its last as the specification id.
            List<string[]> textureidandspecificationidmodels_form_treeview = GetPracticeAndRules_管道刷油();
            var newtextureidandspecificationids = textureidandspecificationidmodels_form_treeview.Select(textureidandspecificationidmodel => textureidandspecificationidmodel.FirstOrDefault()); //新增不能用LastorDefault()
            var texture_filter_system = alltexturelist.Where(predicate => predicate.systemName == "给排水");
            var same_texture_specifications_filter_systems = new List<SpecificationsModel>();
            foreach (var textureid in newtextureidandspecificationids)
                foreach (var spc in allspecificationslist.Where(itm => itm.textureid == textureid))
                    same_texture_specifications_filter_systems.Add(spc);

            foreach (var dic in listdata)
            {
                ProjectModel allpro = null, localpro = null;
                foreach (var lis in dic.Item2)//主体说明
                {
                    // The parent "附属工程" project is looked up first among existing projects, then
                    // among those made in this run, so a system gets at most one new parent
                    // however many rule rows it has.
                    allpro = allprojectlist.FirstOrDefault(predicate => predicate.name == "附属工程" && predicate.SystemID == dic.Item1);
                    if (allpro == null)
                    {
                        localpro = saveprojectlist.FirstOrDefault(predicate => predicate.name == "附属工程" && predicate.SystemID == dic.Item1);//再根据 /规则数据 保存的项目防止重复，
                        if (localpro == null)
                        {
                            ProjectModel pro = new ProjectModel();
                            pro.ID = Guid.NewGuid().ToString();
                            pro.name = "附属工程";
                            pro.SystemID = dic.Item1;
                            pro.systemType = "给排水";
                            pro.Unit = "倍";
                            saveprojectlist.Add(pro);
                        }
                    }

                    // Numbering restarts at 1 for every rule row, so positionindex, orderID and
                    // the "(n)" name count the ticked pairs within one row.
                    int positionindex = 1;
                    foreach (var textureidandspecificationidmodel in textureidandspecificationidmodels_form_treeview)
                    {
                        WaterModel water = new WaterModel();
                        water.ID = Guid.NewGuid().ToString();
                        water.TextureID = textureidandspecificationidmodel.FirstOrDefault();

                        water.SpecificationsID = textureidandspecificationidmodel.LastOrDefault();
                        water.SpecificationsName = same_texture_specifications_filter_systems.FirstOrDefault(itm => itm.ID == water.SpecificationsID).name;
                        water.ProjectName = "附属工程";
                        water.SystemID = dic.Item1;
                        // Example: terms ["A","B"] with multiple 2 give "(A+B)*2"; a multiple of 1
                        // or less, including 0 or negative, gives plain "A+B".
                        if (lis.Item3 <= 1) water.calc = string.Join("+", lis.Item2);// 倍数
                        else water.calc = string.Format("({0})*{1}", string.Join("+", lis.Item2), lis.Item3);// 倍数
                        water.positionindex = positionindex;
                        water.orderID = positionindex;
                        water.name = string.Format("({0})", water.orderID);
                        water.oprationType = OprationType.AutoMatic.ToString();
                        int? specificationsorderid = same_texture_specifications_filter_systems.FirstOrDefault(itm => itm.ID == water.SpecificationsID).orderID;
                        // The specification's orderID is 1-based and selects the matching entry of
                        // StaticHelper.waterguids.
                        water.guid = StaticHelper.waterguids[specificationsorderid.Value - 1];
                        // Example: texture orderID 3 and specification orderID 2 give "3.21.1",
                        // because a literal 1 follows the specification order.
                        water.OrderID = String.Format("{0}.{1}1.1", texture_filter_system.FirstOrDefault(predicate => predicate.ID == water.TextureID).orderID, specificationsorderid);
                        savewaterlist.Add(water);
                        positionindex++;
                    }
                }

            }
        }
        void Save_Water_管道刷油()
        {
            List<ProjectModel> saveprojectlist = new List<ProjectModel>(); List<WaterModel> savewaterlist = new List<WaterModel>();
            List<ProjectModel> addprojectlist; List<WaterModel> addwaterlist;

            this.AddSave_管道刷油(out addprojectlist, out addwaterlist);
            int positionindex = 1;
            // The save lists start empty and are handed to AddSavewaterlist with the newly built
            // records; the check and save below use these lists, not the add lists.
            AddSavewaterlist(saveprojectlist, savewaterlist, addprojectlist, addwaterlist, positionindex, 2);
            // Returning here leaves stored data untouched, since nothing has been cleared yet.
            if (!IsSave(savewaterlist)) return;
            // Earlier entries for the specifications in the pipe painting tree are cleared first,
            // then the new records are written.
            BllInstance.Projectbll.ClearRepreject(ids, GetClearSpecificationids("treeview_给排水-管道刷油", null, false).ToArray());
            this.Save("管道刷油", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存给排水-管道刷油数据完毕！", null);
        }

        List<string[]> GetPracticeAndRules_管道支架()
        {
            // Find also searches nested controls; anything other than exactly one match yields
            // null instead of a list.
            Control[] controls = this.Controls.Find("treeview_给排水-管道支架水平And垂直", true);
            if (controls.Length != 1) return null;
            TreeView treeview = controls.FirstOrDefault() as TreeView;
            List<string[]> result = new List<string[]>();
            List<object> keys = new List<object>();
            // Only the children of the "管道支架" node are walked, each contributing its selected
            // keys.
            foreach (TreeNode node in treeview.Nodes["管道支架"].Nodes)
                keys.AddRange(GetAllSelectedKeys(node));
            foreach (object key in keys)
                result.Add(key as string[]);
            return result;
        }

        List<Tuple<string, List<Tuple<string, Dictionary<string, List<string>>, double>>>> GetData_管道支架()
        {
            Control[] controls = this.Controls.Find("dgv_给排水-管道支架水平And垂直", true);
            if (controls?.Length == 1)
            {
                DataGridView dgv = controls.FirstOrDefault() as DataGridView;
                // A data source of another type casts to null and, like an empty list, makes the
                // method return null.
                List<RuleModel管道支架水平And垂直> datasource = dgv.DataSource as List<RuleModel管道支架水平And垂直>;
                if (datasource == null || datasource?.Count == 0) return null;
                else
                {
                    List<Tuple<string, List<Tuple<string, Dictionary<string, List<string>>, double>>>> data = new List<Tuple<string, List<Tuple<string, Dictionary<string, List<string>>, double>>>>();
                    // Rows are grouped by system id, and groups with an empty id are skipped.
                    foreach (var groupbysystemid in datasource.GroupBy(predicate => predicate.systemid))
                    {
                        if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                        var firstDic = data.FirstOrDefault(predicate => predicate.Item1 == groupbysystemid.Key);
                        int positionindex = 0;
                        if (firstDic == null)
                        {
                            firstDic = Tuple.Create(groupbysystemid.Key, new List<Tuple<string, Dictionary<string, List<string>>, double>>());
                            // positionindex records where this system's entry sits in data, for
                            // the rewrite below.
                            data.Add(firstDic); positionindex = data.IndexOf(firstDic);
                        }
                        foreach (var model in groupbysystemid)
                        {
                            var list = firstDic.Item2;
                            var thisDic = list.FirstOrDefault(predicate => predicate.Item1 == model.项目名称);
                            // A project name's multiple is taken from its first row; later rows
                            // with the same name do not change it.
                            if (thisDic == null) { thisDic = Tuple.Create(model.项目名称, new Dictionary<string, List<string>>(), model.multiple); list.Add(thisDic); }
                            // Example: rows (X, 2, "H1", "") and (X, 2, "H2", "V1") in one system
                            // give (X, {水平: [H1, H2], 垂直: [V1]}, 2); a key exists only if some row
                            // filled that weight.
                            if (!string.IsNullOrEmpty(model.水平管支架总重))
                            {
                                if (!thisDic.Item2.ContainsKey("水平")) thisDic.Item2.Add("水平", new List<string>());
                                thisDic.Item2["水平"].Add(model.水平管支架总重);
                            }
                            if (!string.IsNullOrEmpty(model.垂直管支架总重))
                            {
                                if (!thisDic.Item2.ContainsKey("垂直")) thisDic.Item2.Add("垂直", new List<string>());
                                thisDic.Item2["垂直"].Add(model.垂直管支架总重);
                            }
                            var tuple = data[positionindex];
                            // The entry is rebuilt from its own key and the same list object,
                            // which already holds this row's weights.
                            data[positionindex] = Tuple.Create(tuple.Item1, list);
                        }
                    }
                    return data;
                }
            }
            else return null;
        }


    }
}
