/*
 * Converts rows from ProjectDal into ProjectModel objects and adds rules on top of its raw calls.
 * GetSet and GetModel map columns the same way: a missing orderID becomes 1, and an empty
 * systemtypeid or systemorderid becomes 0. Most methods first load a system's items through
 * GetSet, decide in memory, and only then write through the DAL. New items get their order number
 * from GetOrderID, which reuses the order of a same-named item or appends after the highest one.
 * GetSearcher joins systems, items, textures and weak-current basics from BllInstance into one
 * SearcherModel group per system type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ALRELIN._0._1
{
    //SystemProject 一些操作逻辑方法
    public partial class ProjectBll
    {
        /// <summary>
        /// Created once in the constructor; every read and write in this class goes through it.
        /// </summary>
        private ProjectDal projectDal = null;

        public ProjectBll() => projectDal = new ProjectDal();

        /// <summary>
        /// The parameters go unchanged to the DAL; callers pass a system ID, or nothing to get
        /// every item. A null table gives an empty list, so callers can enumerate the result
        /// without a null check.
        /// </summary>
        public List<ProjectModel> GetSet(params string[] parameters)
        {
            DataTable dataTable = projectDal.GetSet(parameters);
            if(dataTable == null)
            {
                return new List<ProjectModel>();
            }
            List<ProjectModel> projectModels = new List<ProjectModel>();
            foreach(DataRow dataRow in dataTable.Rows)
            {
                ProjectModel projectModel = new ProjectModel();
                projectModel.ID = dataRow["ID"].ToString();
                projectModel.name = dataRow["name"].ToString();
                projectModel.SystemID = dataRow["SystemID"].ToString();
                projectModel.SystemName = dataRow["SystemName"].ToString();
                // Defaulting to 1 means every model from GetSet has an orderID, which GetOrderID
                // depends on when it reads .Value.
                if(dataRow["orderID"] == null || dataRow["orderID"] == DBNull.Value)
                {
                    projectModel.orderID = 1;
                }
                else
                {
                    projectModel.orderID = (int)dataRow["orderID"];
                }
                projectModel.systemType = dataRow["SystemType"].ToString();
                projectModel.Multiple = dataRow["Multiple"].ToString();
                // DBNull.ToString() is empty, so a null column maps to 0; any other value must be
                // a boxed int, or the cast throws.
                projectModel.systemtypeid = (string.IsNullOrEmpty(dataRow["systemtypeid"].ToString())) ? 0 : (int)dataRow["systemtypeid"];
                projectModel.systemorderid = (string.IsNullOrEmpty(dataRow["systemorderid"].ToString())) ? 0 : (int)dataRow["systemorderid"];
                projectModel.Unit = dataRow["Unit"].ToString();
                // Checking the column first lets GetSet accept tables without Multiplelocation;
                // the field then keeps its default.
                if(dataTable.Columns.Contains("Multiplelocation"))
                {
                    if(dataRow["Multiplelocation"] != null && !string.IsNullOrEmpty(dataRow["Multiplelocation"].ToString()))
                    {
                        // An empty or DBNull value is skipped; any other value must already be a
                        // byte array.
                        projectModel.Multiplelocation = (byte[])dataRow["Multiplelocation"];
                    }
                }
                projectModels.Add(projectModel);
            }
            return projectModels;
        }

        public bool Exists(string systemID, string name) => projectDal.Exists(new Parameter("systemid", systemID), new Parameter("name", name));

        /// <summary>
        /// Maps a single row the same way GetSet does and returns null when no row comes back;
        /// unlike GetSet, it reads Multiplelocation without checking that the column exists.
        /// </summary>
        public ProjectModel GetModel(params string[] parameters)
        {
            DataRow dataRow = projectDal.GetModel(parameters);
            if(dataRow == null)
            {
                return null;
            }
            ProjectModel projectModel = new ProjectModel();
            projectModel.ID = dataRow["ID"].ToString();
            projectModel.name = dataRow["name"].ToString();
            projectModel.SystemID = dataRow["SystemID"].ToString();
            projectModel.SystemName = dataRow["SystemName"].ToString();
            if(dataRow["orderID"] == null || dataRow["orderID"] == DBNull.Value)
            {
                projectModel.orderID = 1;
            }
            else
            {
                projectModel.orderID = (int)dataRow["orderID"];
            }
            projectModel.systemType = dataRow["SystemType"].ToString();
            projectModel.Multiple = dataRow["Multiple"].ToString();
            projectModel.systemtypeid = (string.IsNullOrEmpty(dataRow["systemtypeid"].ToString())) ? 0 : (int)dataRow["systemtypeid"];
            projectModel.systemorderid = (string.IsNullOrEmpty(dataRow["systemorderid"].ToString())) ? 0 : (int)dataRow["systemorderid"];
            projectModel.Unit = dataRow["Unit"].ToString();
            if(dataRow["Multiplelocation"] != null && !string.IsNullOrEmpty(dataRow["Multiplelocation"].ToString()))
            {
                projectModel.Multiplelocation = (byte[])dataRow["Multiplelocation"];
            }
            return projectModel;
        }

        /// <summary>
        /// Example: a system with orders 1, 3 and 4 gives 3 for a name already held by the order-3
        /// item, 5 for a new name, and 1 when the system has no items. The name match is exact,
        /// while Save compares trimmed names.
        /// </summary>
        private int GetOrderID(string systemID, string projectName)
        {
            List<ProjectModel> list = GetSet(systemID);
            int num;
            if(list == null || list.Count == 0)
            {
                num = 1;
            }
            else
            {
                ProjectModel projectModel = list.FirstOrDefault(p => p.SystemID == systemID && p.name == projectName);
                if(projectModel != null)
                {
                    num = projectModel.orderID.Value;
                }
                else
                {
                    // GetSet always fills orderID, so Max sees no nulls, and the next free number
                    // is one past the highest.
                    return list.Max(SelectOrderID).Value + 1;
                }
            }
            return num;
        }

        /// <summary>
        /// Loads the whole system and filters in memory; the Where is lazy, so it runs each time
        /// the result is enumerated.
        /// </summary>
        public IEnumerable<ProjectModel> GetSetByType(string systemID, string type = "给排水")
        {
            List<ProjectModel> list = GetSet(systemID);
            return list.Where(p => p.systemType == type);
        }

        /// <summary>
        /// baseModel must be a ProjectModel. byID chooses whether an existing item is matched by
        /// trimmed ID or by trimmed name within the same system. When nothing matches, the item is
        /// inserted and keeps any orderID already set.
        /// </summary>
        public bool Save(BaseModel baseModel, bool byID = true)
        {
            ProjectModel model = baseModel as ProjectModel;
            List<ProjectModel> list = GetSet(model.SystemID);
            int num = 0;
            num = ((byID) ? list.Count(p => p.ID.Trim() == model.ID.Trim() && p.SystemID == model.SystemID) : list.Count(p => p.name.Trim() == model.name.Trim() && p.SystemID == model.SystemID));
            if(num == 0)
            {
                if(!model.orderID.HasValue)
                {
                    model.orderID = GetOrderID(model.SystemID, model.name);
                }
                return projectDal.Insert(model);
            }
            foreach(ProjectModel item in list)
            {
                // Only a same-named item whose Multiple or Unit differs triggers a write. Example:
                // an existing "A" with Unit "m", saved again with Unit "m2", is updated; if both
                // are unchanged the loop just moves on.
                if((model.Multiple == item.Multiple && model.Unit == item.Unit) || (model.name != item.name))
                {
                    continue;
                }
                if(!model.orderID.HasValue)
                {
                    model.orderID = GetOrderID(model.SystemID, model.name);
                }
                projectDal.Update(model);
                return true;
            }
            // Returns true even when no row was written, so the result means "stored or already
            // current" rather than "changed".
            return true;
        }

        /// <summary>
        /// Unlike Save, this always overwrites orderID; projectModel is the same reference, so the
        /// caller's model is changed too.
        /// </summary>
        public bool Insert(ProjectModel model)
        {
            ProjectModel projectModel = model;
            int value = GetOrderID(model.SystemID, model.name);
            projectModel.orderID = value;
            return projectDal.Insert(model);
        }

        /// <summary>
        /// Refuses the rename, returning false, when the list loaded for the target system
        /// already has an item with newProjectName under newsystemID. Otherwise the result is
        /// whatever the DAL's rename reports.
        /// </summary>
        public bool Update(string newsystemID, ProjectModel projectModel, string newProjectName)
        {
            List<ProjectModel> list = GetSet(newsystemID);
            if(list.Count(p => p.name == newProjectName && p.SystemID == newsystemID) > 0)
            {
                return false;
            }
            if(projectDal.UpdateProjectName(newsystemID, projectModel, newProjectName))
            {
                return true;
            }
            return false;
        }

        public void UpdateNameByID(string id, string name) => projectDal.Updateerror(id, name);

        internal void HandleProjectIDs(string[] ids)
        {
            projectDal.DeleteByIDs(ids);
        }

        /// <summary>
        /// 修改工程名（同时修改其构件的工程名）
        /// </summary>
        public bool Update(string ID, string newName) => projectDal.Update(ID, newName);

        public bool Delete(string ID) => projectDal.Delete(ID);

        /// <summary>
        /// 按ID取工程
        /// </summary>
        public List<ProjectModel> GetSetByIDs(params string[] ids) => GetSet().Where(p => ids.Contains(p.ID)).ToList();

        /// <summary>
        /// 按ID的顺序重排工程序号，从该系统最小的序号起
        /// </summary>
        public void ResetOrderID(params string[] ids)
        {
            ProjectModel first = GetSetByIDs(ids).FirstOrDefault();
            if (first == null) return;
            projectDal.UpdateOrderID(ids, GetMinOrderidBySystemID(first.SystemID));
        }

        /// <summary>
        /// 灯具系统的工程（见 EnsureLampProject）
        /// </summary>
        public void DelProject(string systemid) => EnsureLampProject(systemid);

        /// <summary>
        /// 删除自动喷淋末端部分的工程（见 RemoveSprinklerEndProjects）
        /// </summary>
        public void DeleteSprinklerEndProjects() => RemoveSprinklerEndProjects();

        /// <summary>
        /// projectIDs is optional; null is passed through to the DAL as is.
        /// </summary>
        public void ClearRepreject(string[] systemIDs = null, string[] projectIDs = null)
        {
            projectDal.ClearRepreject(systemIDs, projectIDs);
        }

        public void BulkCopy(List<ProjectModel> projectList)
        {
            projectDal.BulkCopy(projectList);
        }

        public void UpdateSystemID(string oldSystemID, string newSystemID)
        {
            projectDal.UpdateSystemID(oldSystemID, newSystemID);
        }

        /// <summary>
        /// A lighter mapping than GetModel: SystemName, systemtypeid, systemorderid and
        /// Multiplelocation are left unset. orderID is parsed with int.Parse, so an empty value
        /// throws instead of defaulting to 1.
        /// </summary>
        public ProjectModel GetModelByID(string id)
        {
            DataTable dataTable = projectDal.GetModelByID(id);
            DataRow dataRow;
            ProjectModel projectModel;
            if(dataTable == null || dataTable.Rows.Count == 0)
            {
                projectModel = null;
            }
            else
            {
                dataRow = dataTable.Rows[0];
                ProjectModel projectModel2 = new ProjectModel();
                projectModel = projectModel2;
                projectModel.ID = dataRow["ID"].ToString();
                projectModel.name = dataRow["name"].ToString();
                projectModel.SystemID = dataRow["SystemID"].ToString();
                projectModel.orderID = int.Parse(dataRow["orderID"].ToString());
                projectModel.systemType = dataRow["SystemType"].ToString();
                projectModel.Multiple = dataRow["Multiple"].ToString();
                projectModel.Unit = dataRow["Unit"].ToString();
            }
            return projectModel;
        }

        /// <summary>
        /// A null or blank result falls back to 1, the same default GetSet uses; any other text
        /// must parse as an int, or a FormatException is thrown.
        /// </summary>
        public int GetMinOrderidBySystemID(string systemid)
        {
            object minOrderidBySystemID = projectDal.GetMinOrderidBySystemID(systemid);
            if(minOrderidBySystemID != null)
            {
                object obj = minOrderidBySystemID;
                string text = obj.ToString();
                if(!string.IsNullOrEmpty(text.Trim()))
                {
                    return int.Parse(minOrderidBySystemID.ToString());
                }
            }
            return 1;
        }

        /// <summary>
        /// All four lists are loaded once and then joined in memory. LINQ's OrderBy is a stable
        /// sort, so chaining two of them sorts by the second key and breaks ties by the first.
        /// Systems therefore run in systemtypeorderid order, then orderID; items run in orderID
        /// order, then name.
        /// </summary>
        public List<SearcherModel> GetSearcher()
        {
            List<SystemModel> list = BllInstance.Systembll.GetSet();
            List<ProjectModel> list2 = GetSet();
            List<TextureModel> list3 = BllInstance.Texturebll.GetSet(null);
            List<WeakCurrentBasicModel> list4 = BllInstance.Weakcurrentbasicbll.GetSet(null);
            List<SearcherModel> list5 = new List<SearcherModel>();
            ProjectModel projectModel;
            SearcherModel searcherModel;
            TextureModel textureModel;
            foreach(SystemModel item in list.OrderBy(a => a.orderID).OrderBy(a => a.systemtypeorderid))
            {
                switch(item.systemtype)
                {
                    // These five types list items directly under the system name. A system with no
                    // matching items adds nothing, so its type group is only created once it has
                    // an item.
                    case "给排水":
                    case "通风排烟":
                    case "桥架":
                    case "外墙保温":
                    case "电气":
                        foreach(ProjectModel project in list2.Where(b => b.systemType == item.systemtype && b.SystemID == item.ID).OrderBy(b => b.name).OrderBy(b => b.orderID))
                        {
                            searcherModel = list5.FirstOrDefault(s => s.systemtype == item.systemtype);
                            if(searcherModel == null)
                            {
                                searcherModel = new SearcherModel(item.systemtype);
                                list5.Add(searcherModel);
                            }
                            searcherModel.AddSystemName(item.name);
                            searcherModel.AddProject(item.name, project.ID, project.name);
                        }
                        break;
                    // Weak-current items are also grouped by texture type. An item with an empty
                    // name uses the last dot-separated part of its ID as a texture ID (for example
                    // "x.T1" gives "T1") and shows that texture's name. A named item finds its
                    // texture through the weak-current basic with the same ID.
                    case "弱电智能化":
                        foreach(ProjectModel project in list2.Where(b => b.systemType == item.systemtype && b.SystemID == item.ID).OrderBy(b => b.name).OrderBy(b => b.orderID))
                        {
                            searcherModel = list5.FirstOrDefault(s => s.systemtype == item.systemtype);
                            if(searcherModel == null)
                            {
                                searcherModel = new SearcherModel(item.systemtype);
                                list5.Add(searcherModel);
                            }
                            searcherModel.AddSystemName(item.name);
                            if(string.IsNullOrEmpty(project.name))
                            {
                                textureModel = list3.FirstOrDefault(t => t.ID == project.ID.Split('.').LastOrDefault());
                                if(textureModel == null)
                                {
                                    continue;
                                }
                                searcherModel.AddTextureType(item.systemtype, item.name, textureModel.textureType);
                                searcherModel.AddProject(item.name, textureModel.textureType, project.ID, textureModel.name);
                                continue;
                            }
                            WeakCurrentBasicModel weakCurrentBasicModel = list4.FirstOrDefault(w => w.ID == project.ID);
                            textureModel = (weakCurrentBasicModel == null) ? null : list3.FirstOrDefault(t => t.ID == weakCurrentBasicModel.TextureID);
                            if(textureModel == null)
                            {
                                continue;
                            }
                            searcherModel.AddTextureType(item.systemtype, item.name, textureModel.textureType);
                            searcherModel.AddProject(item.name, textureModel.textureType, project.ID, project.name);
                        }
                        break;
                    // Only the first item of each lighting system is used, and its ID is attached
                    // to the system name instead of being added as a project entry. A lighting
                    // system without an item is skipped; EnsureLampProject is what creates that
                    // item.
                    case "灯具":
                        projectModel = list2.FirstOrDefault(b => b.SystemID == item.ID);
                        if(projectModel == null)
                        {
                            continue;
                        }
                        searcherModel = list5.FirstOrDefault(s => s.systemtype == item.systemtype);
                        if(searcherModel == null)
                        {
                            searcherModel = new SearcherModel(item.systemtype);
                            list5.Add(searcherModel);
                        }
                        searcherModel.AddSystemName(item.name, projectModel.ID);
                        break;
                    // Inside the switch, continue moves on to the next system, so other system
                    // types never produce a group.
                    default:
                        continue;
                }
            }
            return list5;
        }

        /// <summary>
        /// Finds the single system for the sprinkler-end sub-system of "给排水". For each of its
        /// items, the linked water records are deleted before the item itself.
        /// </summary>
        internal void RemoveSprinklerEndProjects()
        {
            List<ProjectModel> list = GetSet();
            SystemBll systembll = BllInstance.Systembll;
            string sys = "给排水";
            string sub = "自动喷淋末端部分";
            string systemid = systembll.GetModel(sys, sub).ID;
            foreach(ProjectModel item in list)
            {
                if(item.SystemID == systemid)
                {
                    BllInstance.Waterbll.DeleteByProjectID(item.ID);
                    Delete(item.ID);
                }
            }
        }

        /// <summary>
        /// Makes sure each lighting system has exactly the one item GetSearcher needs. The new GUID
        /// matches no existing ID, so Save with byID true always inserts it and gives it the next
        /// free order number.
        /// </summary>
        internal void EnsureLampProject(string systemid)
        {
            List<ProjectModel> list = GetSet();
            ProjectModel projectModel = list.FirstOrDefault(p => p.SystemID == systemid);
            if(projectModel == null)
            {
                Guid guid = Guid.NewGuid();
                //如果此地方没有的话，就要加上去。
                projectModel = new ProjectModel(guid.ToString(), null, null, systemid, "灯具", null, "1");
                Save(projectModel, true);
            }
        }

        /// <summary>
        /// Selector for the Max call in GetOrderID; it returns int? so Max works over nullable
        /// values.
        /// </summary>
        private static int? SelectOrderID(ProjectModel model) => model.orderID;
    }
}
