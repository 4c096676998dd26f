/*
 * Builds the pipe support records and reads the pipe insulation and duct insulation tabs.
 * AddSave_管道支架 takes grouped weights from GetData_管道支架 and ticked pairs from
 * GetPracticeAndRules_管道支架. From them it yields at most one new parent project per system and one
 * calculation record per project-name entry and ticked pair. The pipe insulation readers split
 * ticked specifications into area and volume groups and filter grid rows by the matching quantity
 * column. Save_Water_管道保温 passes its records through AddSavewaterlist and clears earlier entries
 * only once IsSave accepts them. Every method finds its controls by name and reads class-level
 * lists.
 */
using System.Linq;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : System.Windows.Forms.UserControl
    {
        #region 通风排烟
        #region 风管保温
        /// <summary>
        /// 获取需要保存的数据
        /// </summary>
        private void AddSave_管道支架(out System.Collections.Generic.List<ProjectModel> saveprojectlist, out System.Collections.Generic.List<WaterModel> savewaterlist)
        {
            // Each entry pairs a system id with project-name entries, and each entry holds its 水平
            // and 垂直 weight lists and the multiple taken from its first row.
            System.Collections.Generic.List<System.Tuple<string, System.Collections.Generic.List<System.Tuple<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>, double>>>> 系统材料映射关系 = GetData_管道支架();
            saveprojectlist = new System.Collections.Generic.List<ProjectModel>();
            savewaterlist = new System.Collections.Generic.List<WaterModel>();
            // The out lists are assigned before this check, so an empty or missing grid still
            // gives callers empty, non-null lists.
            if (系统材料映射关系 == null || 系统材料映射关系.Count == 0)
            {
                return;
            }
            // Each array is one ticked key of the pipe support tree; its first element is read as
            // the texture id and its last as the specification id.
            System.Collections.Generic.List<string[]> 贴图与规则列表 = GetPracticeAndRules_管道支架();
            System.Collections.Generic.IEnumerable<string> 特性分类列表 = 贴图与规则列表.Select(textureidandspecificationidmodel => textureidandspecificationidmodel.FirstOrDefault());
            // The filter is stored in waterTextureFilter the first time it is null and reused on
            // later calls.
            System.Collections.Generic.IEnumerable<TextureModel> 贴图分类列表 = alltexturelist.Where(waterTextureFilter ?? (waterTextureFilter = IsWaterTexture));

            // models gathers the specifications of every ticked texture; a texture ticked for
            // several specifications adds its list once per tick, and the FirstOrDefault lookups
            // below still find the first match.
            System.Collections.Generic.List<SpecificationsModel> models = new System.Collections.Generic.List<SpecificationsModel>();
            foreach (var textureid in 特性分类列表)
            {
                foreach (var specificationsModel in allspecificationslist.Where(predicate =>
                {
                    return predicate.textureID == textureid;
                }))
                {
                    models.Add(specificationsModel);
                }
            }
            foreach (var systemtype in 系统材料映射关系)
            {
                // These predicates are declared per system, so each one captures this system's
                // tuple1 and is built at most once for it.
                System.Func<ProjectModel, bool> item = null;
                System.Func<ProjectModel, bool> item1 = null;
                System.Tuple<string, System.Collections.Generic.List<System.Tuple<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>, double>>> tuple1 = systemtype;
                foreach (var item2 in tuple1.Item2)
                {
                    // Existing projects are searched first, then those made in this run, so a
                    // system gets at most one new 附属工程 parent however many project-name entries it
                    // has.
                    var project = allprojectlist.FirstOrDefault(item ?? (item = p => p.SystemID == tuple1.Item1 && p.name == "附属工程"));//如果现有的工程表里有附属工程的话，
                    if (project == null)
                    {
                        project = saveprojectlist.FirstOrDefault(item1 ?? (item1 = p => p.SystemID == tuple1.Item1 && p.name == "附属工程"));//如果列表里先增加了附属工程的话
                        if (project == null)
                        {
                            project = new ProjectModel
                            {
                                ID = System.Guid.NewGuid().ToString(),
                                name = "附属工程",
                                SystemID = tuple1.Item1,
                                systemType = "给排水",
                                Unit = "倍"
                            };

                            saveprojectlist.Add(project);//增加附属工程
                        }

                    }
                    // Numbering restarts at 1 for each project-name entry, so two entries in one
                    // system both produce records named (1), (2) and so on.
                    int orderId = 1;
                    foreach (var textureidandspecificationidmodel in 贴图与规则列表)
                    {
                        System.Func<SpecificationsModel, bool> item3 = null;
                        System.Func<SpecificationsModel, bool> item4 = null;
                        System.Func<TextureModel, bool> item5 = null;
                        var water = new WaterModel
                        {
                            ID = System.Guid.NewGuid().ToString(),
                            TextureID = textureidandspecificationidmodel.FirstOrDefault(),
                            SpecificationsID = textureidandspecificationidmodel.LastOrDefault(),
                            SpecificationsName = models.FirstOrDefault(item3 ?? (item3 = predicate => predicate.ID == textureidandspecificationidmodel.LastOrDefault())).name,
                            ProjectName = "附属工程",
                            SystemID = tuple1.Item1
                        };
                        // The formula depends only on the entry's weights and multiple, so every
                        // ticked pair of one entry gets the same calc.
                        System.Collections.Generic.List<string> tmpList = new System.Collections.Generic.List<string>();
                        // Example: 水平 [H1, H2] and 垂直 [V1] with multiple 2 give
                        // "[水平支架](H1+H2)*2+[垂直支架](V1)*2"; with a multiple of 1 or less they give
                        // "[水平支架]H1+H2+[垂直支架]V1".
                        if (item2.Item2.ContainsKey("水平"))
                        {
                            //水平支架
                            if (item2.Item3 <= 1)
                            {
                                tmpList.Add("[水平支架]" + string.Join("+", item2.Item2["水平"]));
                            }
                            else
                            {
                                tmpList.Add($"[水平支架]({string.Join("+", item2.Item2["水平"])})*{item2.Item3}");
                            }
                        }
                        if (item2.Item2.ContainsKey("垂直"))
                        {
                            if (item2.Item3 <= 1)
                            {
                                tmpList.Add("[垂直支架]" + string.Join("+", item2.Item2["垂直"]));
                            }
                            else
                            {
                                tmpList.Add($"[垂直支架]({string.Join("+", item2.Item2["垂直"])})*{item2.Item3}");
                            }
                        }
                        // GetData_管道支架 makes an entry with neither key for rows where both weights
                        // are empty; that entry leaves tmpList empty and calc an empty string.
                        water.calc = string.Join("+", tmpList);
                        water.positionindex = orderId;
                        water.orderID = orderId;
                        water.name = string.Format("({0})", water.orderID);
                        water.oprationType = OprationType.AutoMatic.ToString();
                        // The specification's 1-based orderID selects the StaticHelper.waterguids
                        // entry, and the texture's orderID leads OrderID; texture orderID 1 and
                        // specification orderID 4 give "1.41.1".
                        var orderID = models.FirstOrDefault(item4 ?? (item4 = predicate => predicate.ID == textureidandspecificationidmodel.LastOrDefault())).orderID;
                        water.guid = StaticHelper.waterguids[orderID.Value - 1];
                        water.OrderID = string.Format("{0}.{1}1.1", 贴图分类列表.FirstOrDefault(item5 ?? (item5 = predicate => predicate.ID == textureidandspecificationidmodel.FirstOrDefault())).orderID, orderID);

                        savewaterlist.Add(water);
                        orderId++;
                    }
                }
            }
        }
        /// <summary>
        /// 获得做法与规则
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string[]>> GetPracticeAndRules_管道保温()
        {
            // Only an exactly-one match is used; any other count makes the method return null.
            var treecontrol = this.Controls.Find("treeview_给排水-管道保温", true);
            if (treecontrol.Length == 1)
            {
                var dic = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string[]>>();
                System.Windows.Forms.TreeView treeControl = treecontrol.FirstOrDefault() as System.Windows.Forms.TreeView;
                var keyList = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<object> selectedKeys = new System.Collections.Generic.List<object>();
                System.Windows.Forms.TreeNodeCollection treeControlNodes = treeControl.Nodes;
                //获取treeControl中选中的节点
                foreach (System.Windows.Forms.TreeNode node in treeControlNodes)
                {
                    // Only checked root nodes are read, not their children, and each Tag's
                    // ToString value is used as a texture id.
                    if (node.Checked)
                        selectedKeys.Add(node.Tag);
                }
                //将选中节点的某属性值加入到最终返回的list集合中
                foreach (var key in selectedKeys)
                {
                    keyList.Add(key.ToString());
                }
                //选中的规则节点
                System.Collections.Generic.List<TextureModel> textures = new System.Collections.Generic.List<TextureModel>();
                foreach (var textureid in keyList)
                {
                    textures.Add(alltexturelist.FirstOrDefault(p => p.ID == textureid));
                }
                System.Collections.Generic.List<SpecificationsModel> models = new System.Collections.Generic.List<SpecificationsModel>();
                foreach (var textureid in keyList)
                {
                    foreach (var specificationsModel in allspecificationslist.Where(p =>
                    {
                        return p.textureID == textureid;
                    }))
                    {
                        models.Add(specificationsModel);
                    }
                }
                // The 保温后面积 checkbox is found by name anywhere in the control, and its state
                // decides whether area specifications are kept.
                var chk_bwhmj = this.Controls.Find("ck_保温后面积", true).FirstOrDefault() as System.Windows.Forms.CheckBox;


                foreach (var texture in textures)
                {
                    foreach (var item in models.Where(predicate =>
                    {
                        return predicate.textureID == texture.ID;
                    }))
                    {
                        // Specifications named 管道保温后面积 go under 面积 only while the checkbox is
                        // ticked, and every other one goes under 体积. Each key is added with its
                        // first pair, so the dictionary can come back empty.
                        if (item.name == "管道保温后面积")
                        {
                            if (!chk_bwhmj.Checked) continue;
                            if (!dic.ContainsKey("面积")) dic.Add("面积", new System.Collections.Generic.List<string[]>());
                            dic["面积"].Add(new[] { texture.ID, item.ID });
                        }
                        else
                        {
                            if (!dic.ContainsKey("体积")) dic.Add("体积", new System.Collections.Generic.List<string[]>());
                            dic["体积"].Add(new[] { texture.ID, item.ID });
                        }
                    }
                }
                return dic;
            }
            return null;
        }
        /// <summary>
        /// 获取需要保存的数据
        /// </summary>
        private System.Collections.Generic.List<RuleModel管道保温> GetData_管道保温(bool is面积 = false)
        {
            var dataControls = this.Controls.Find("dgv_给排水-管道保温", true);
            if (dataControls.Length == 1)
            {
                var dataControl = dataControls.FirstOrDefault() as System.Windows.Forms.DataGridView;
                System.Collections.Generic.List<RuleModel管道保温> dataSource = dataControl.DataSource as System.Collections.Generic.List<RuleModel管道保温>;
                System.Collections.Generic.List<RuleModel管道保温> reslut = new System.Collections.Generic.List<RuleModel管道保温>();
                foreach (var item in dataSource)
                {
                    // In area mode the continue skips the volume test, so each row is judged by
                    // one quantity column only.
                    if (is面积)
                    {
                        if (!string.IsNullOrEmpty(item.保温面积工程量)) reslut.Add(item);
                        continue;
                    }
                    if (!string.IsNullOrEmpty(item.保温体积工程量)) reslut.Add(item);

                }
                return reslut;
            }
            return null;
        }
        /// <summary>
        /// 管道保温_保存平台数据并保存
        /// </summary>
        private void Save_Water_管道保温()
        {
            System.Collections.Generic.List<ProjectModel> saveprojectlist = new System.Collections.Generic.List<ProjectModel>();
            System.Collections.Generic.List<WaterModel> savewaterlist = new System.Collections.Generic.List<WaterModel>();
            System.Collections.Generic.List<ProjectModel> projectlist;
            System.Collections.Generic.List<WaterModel> waterlist;
            AddSave_管道保温(out projectlist, out waterlist);
            // Returning when nothing was built leaves stored data untouched.
            if (projectlist.Count == 0 && waterlist.Count == 0) return;
            AddSavewaterlist(saveprojectlist, savewaterlist, projectlist, waterlist, 1, 4);
            // IsSave checks the list that AddSavewaterlist filled, and this return comes before
            // anything is cleared.
            if (!IsSave(savewaterlist)) return;

            // Earlier entries for the specifications of the pipe insulation tree are cleared
            // before the new records are saved; this call passes true where the pipe painting save
            // passes false.
            var keyList = GetClearSpecificationids("treeview_给排水-管道保温", null, true);
            BllInstance.Projectbll.ClearRepreject(ids, keyList.ToArray());
            Save("管道保温", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存给排水-管道保温数据完毕！");
        }

        /// <summary>
        /// 获得做法与规则
        /// </summary>
        private System.Collections.Generic.List<string> GetPracticeAndRules_风管保温()
        {
            var treecontrol = this.Controls.Find("treeview_通风排烟-风管保温", true);
            if (treecontrol.Length == 1)
            {
                System.Windows.Forms.TreeView treeControl = treecontrol.FirstOrDefault() as System.Windows.Forms.TreeView;
                System.Collections.Generic.List<string> keyList = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<object> selectedKeys = new System.Collections.Generic.List<object>();
                System.Windows.Forms.TreeNodeCollection treeControlNodes = treeControl.Nodes;
                //获取treeControl中选中的节点
                foreach (System.Windows.Forms.TreeNode node in treeControlNodes)
                {
                    // Unlike the pipe support reader, every root node is walked, and each key is
                    // turned into a string with ToString instead of being cast to string[].
                    selectedKeys.AddRange(GetAllSelectedKeys(node));
                }
                //将选中节点的某属性值加入到最终返回的list集合中
                foreach (var key in selectedKeys)
                {
                    keyList.Add(key.ToString());
                }
                return keyList;
            }
            return null;
        }
        /// <summary>
        /// 获取需要保存的数据
        /// </summary>
        private System.Collections.Generic.List<RuleModel风管保温> GetData_风管保温()
        {
            var dataControls = this.Controls.Find("dgv_通风排烟-风管保温", true);
            if (dataControls.Length == 1)
            {
                var dataControl = dataControls.FirstOrDefault() as System.Windows.Forms.DataGridView;
                System.Collections.Generic.List<RuleModel风管保温> dataSource = dataControl.DataSource as System.Collections.Generic.List<RuleModel风管保温>;
                // ToList returns a new list, so the caller does not get the grid's data source
                // list, though both hold the same row objects.
                return dataSource.Where(predicate => !string.IsNullOrEmpty(predicate.保温工程量)).ToList();
            }
            return null;
        }
        #endregion
        #endregion
    }
}
