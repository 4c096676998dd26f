/*
 * Turns rows from the water DAL into WaterModel and WaterViewModel objects and sends edits back
 * through it, deciding on each save whether an entry is inserted, updated or deleted. Automatic
 * entries are matched on system, project name, texture, specification and wall pipe guid, while
 * manual entries are matched on their ID. An empty calculation formula or an empty model leads to
 * a delete instead of a write. New rows take positionindex from GetMaxID, and Insert borrows a
 * wall pipe guid from the ordered guid lists in StaticHelper when the model has none. The internal
 * batch methods merge bracketed formula terms, rewrite calc and ExtCalc in one bulk call, and
 * gather location blobs per key; updateSignDics is shared state that RecordSign writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.IO;
using static ALRELIN._0._1.StaticHelper;
using System.Windows.Forms;
using ALRELIN._0._1.Properties;
using CADLocation;
using static ALRELIN._0._1.SqliteHelper;
using static ALRELIN._0._1.PBFunc;
using Transfer;
using static ALRELIN._0._1.WaterModel;
namespace ALRELIN._0._1
{
    public partial class WaterBll
    {
        /// <summary>
        /// Sign per guid. Only RecordSign reads or writes it here, and it can be replaced from outside
        /// only through the write-only UpdateSignDics property.
        /// </summary>
        private Dictionary<string, Sign> updateSignDics;

        /// <summary>
        /// 存放视图图例的字典，共享数据
        /// </summary>
        public Dictionary<string, Sign> UpdateSignDics
        {
            set { updateSignDics = value; }
        }
        private WaterDal waterDal = null;
        /// <summary>
        /// Every BLL instance gets its own WaterDal. The sign map starts empty, so RecordSign can add to
        /// it straight away.
        /// </summary>
        public WaterBll()
        {
            waterDal = new WaterDal();
            // The map is assigned through the property setter, which stores it in updateSignDics.
            // Without this line RecordSign would hit a null dictionary.
            UpdateSignDics = new Dictionary<string, Sign>();
        }
        /// <summary>
        /// Upserts the sign for a guid, so a guid keeps only its latest sign. A null sign is stored
        /// as Sign.Default. For example, RecordSign("g1", null) followed by RecordSign("g1", Sign.分标段1) leaves
        /// one entry, g1 → 分标段1.
        /// </summary>
        /// <summary>
        /// 下一个位置索引：系统、工程下最大的 positionindex 加一，没有时为 1
        /// </summary>
        public int GetMaxID(string SystemID, string ProjectName)
        {
            object max = waterDal.GetMaxPositionindex(SystemID, ProjectName);
            if (max == null || max == DBNull.Value || string.IsNullOrEmpty(max.ToString())) return 1;
            return int.Parse(max.ToString()) + 1;
        }

        /// <summary>
        /// 系统的视图模型：每个工程、材质、规格下每个构件一行（部位、计算式、位置索引取该构件），datasourceids 为该行的构件ID
        /// </summary>
        public List<WaterModel.WaterViewModel> GetView(string SystemID)
        {
            var views = waterDal.GetView(new SqlParameter("SystemID", SystemID)) as List<WaterModel.WaterViewModel>;
            if (views == null) return null;
            List<WaterModel> items = GetSet(SystemID);
            var rows = new List<WaterModel.WaterViewModel>();
            foreach (var view in views.Where(a => a.SystemID == SystemID))
            {
                if (string.IsNullOrEmpty(view.ProjectName)) { view.datasourceids = new List<string> { view.ID }; rows.Add(view); }
                else foreach (var item in items.Where(a => a.ProjectName == view.ProjectName && a.TextureID == view.TextureID && a.SpecificationsID == view.SpecificationsID))
                {
                    var row = CopyModel(view);
                    row.ID = item.ID; row.position = item.name; row.ExtCalc = item.calc; row.positionindex = item.positionindex ?? 0;
                    row.orderid = string.Format("{0}.{1}.{2}.{3}", row.texturetypeorderid ?? 0, row.textureorderid ?? 0, row.specificationsorderid ?? 0, row.positionindex);
                    row.datasourceids = new List<string> { item.ID };
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// 记下构件的标记，SaveChanges 时写入
        /// </summary>
        public void EditSingerMark(string id, Sign? sign)
        {
            RecordSign(id, sign);
        }

        /// <summary>
        /// 写入记下的标记并清空
        /// </summary>
        public void SaveChanges()
        {
            waterDal.UpdateSigns(updateSignDics);
            updateSignDics.Clear();
        }

        internal void RecordSign(string guid, Sign? sign)
        {
            Sign sig = Sign.Default;
            if(sign != null) sig = sign.Value;
            // Removing the old entry and adding the new one replaces it in place. A plain Add on a
            // key that already exists would throw.
            if(!updateSignDics.ContainsKey(guid)) updateSignDics.Add(guid, sig);
            else
            {
                updateSignDics.Remove(guid);
                updateSignDics.Add(guid, sig);
            }
        }
        //插入
        public bool Insert(WaterModel model)
        {
            //如果手动配管没有手动墙管guid  有可能是剪切过来的或者本来就没有 就自动配置管路 按照墙管顺序插入
            if (string.IsNullOrEmpty(model.guid))
            {
                // The specification lookup returns the system name at index 0 and an order number
                // held as text at index 1. That order number is used as a position into the
                // matching wall pipe guid list.
                string[] strs = BllInstance.Specificationsbll.GetSystemNameAndOrderID(model.SpecificationsID);
                if (strs != null)
                {
                    string systemname = strs[0];
                    string pname = strs[1];
                    int id = -1;
                    // If the order number is not an integer, the guid is left empty and the row is
                    // still inserted.
                    if (int.TryParse(pname, out id))
                    {
                        // Turns the 1-based order number into a 0-based list index. For example,
                        // order "3" becomes index 2 and picks the third guid in the list.
                        id--;
                        string result = null;
                        // Only the water supply and drainage system and the cable tray system have
                        // guid lists. For any other system name, result stays null.
                        if (systemname == "给排水")
                        {
                            // The Count check keeps the index inside the list. When the order
                            // number is beyond the list, no guid is taken.
                            if (StaticHelper.waterguids.Count > id) result = StaticHelper.waterguids[id];
                        }
                        else if (systemname == "桥架")
                        {
                            if (StaticHelper.bridgeguids.Count > id) result = StaticHelper.bridgeguids[id];
                        }
                        // This runs whenever the order number parses, so guid becomes null when no
                        // list entry was found.
                        model.guid = result;
                    }
                }
            }
            // 按照positionindex排序
            model.positionindex = GetMaxID(model.SystemID, model.ProjectName);
            bool iReturn = waterDal.Insert(model);
            return iReturn;
        }



        //根据ID串删除
        public bool Delete(params string[] strArr)
        {
            // Passes the ID strings straight to the DAL. Save and UpdateOrDeleteCalcs also use this overload with
            // other kinds of string arrays.
            return waterDal.Delete(strArr);
        }

        /// <summary>
        /// 按照SQLiteParameter批量删除数据
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        public bool Delete(params SQLiteParameter[] paras)
        {
            return waterDal.Delete(paras);
        }

        // 根据项目名称删除
        public string[] DeleteProjectByWaterList(string Pname)
        {
            // Returns whatever string array the DAL reports for the project name.
            return waterDal.DeleteProjectByWaterList(Pname);
        }

        //查询详细数据
        public WaterModel GetModel(string ID)
        {
            WaterModel mWater = waterDal.GetModel(ID);
            return mWater;
        }

        /// <summary>
        ///  获得视图模型
        /// </summary>
        public WaterModel.WaterViewModel GetViewModel(string ID)
        {
            WaterModel watermodel;
            // GetView is looked up with the stored row's SystemID, so the ID must already exist in
            // the database.
            watermodel = GetModel(ID);
            // View models group several source rows. The first one whose datasourceids contains
            // this ID is returned, or null when none does.
            WaterModel.WaterViewModel viewmodel = GetView(watermodel.SystemID).FirstOrDefault(t => t.datasourceids.Contains(ID));
            return viewmodel;
        }
        /// <summary>
        /// 获得一组
        /// </summary>
        public List<WaterModel> GetSet(params string[] strArr)
        {
            List<WaterModel> itemList = new List<WaterModel>();
            // When the DAL returns null, the list stays empty instead of becoming null. Callers
            // such as Update and Save can therefore check Count safely.
            DataTable dt = waterDal.GetSet(strArr);
            if (dt != null) FillModels(itemList, dt);
            return itemList;
        }



        // 根据textureid查询给排水系统
        public List<string> GetTextureidsBySystemID(string systemid)
        {
            DataTable dt = waterDal.GetTextureidsBySystemID(systemid);
            if (dt == null) return new List<string>();
            List<string> listString = new List<string>();
            // Keeps the first-seen order of distinct trimmed texture IDs. DBNull turns into an
            // empty string and is skipped along with blank values. For example, " t1", "t1", ""
            // and "t2" give [t1, t2].
            foreach (DataRow dr in dt.Rows)
            {
                object textureid = dr["textureid"];
                if (textureid == null || string.IsNullOrEmpty(textureid.ToString().Trim()) || listString.Contains(textureid.ToString().Trim())) continue;
                listString.Add(textureid.ToString().Trim());
            }
            return listString;
        }

        /// <summary>
        /// 根据项目id查询需要用到的给排水数据
        /// </summary>
        public List<string> GetIDsByProjectID(string projectid)
        {
            List<string> ids;
            DataTable dt = waterDal.GetIDsByProjectID(projectid);
            if (dt == null) ids = new List<string>();
            else
            {
                ids = new List<string>();
                // Gives distinct, non-blank IDs in row order, but without trimming, unlike
                // GetTextureidsBySystemID. The list is empty when the DAL returns null.
                foreach (DataRow dr in dt.Rows) if (dr["id"] != null && !string.IsNullOrEmpty(dr["id"].ToString()) && !ids.Contains(dr["id"].ToString())) ids.Add(dr["id"].ToString());
            }
            return ids;
        }

        /// <summary>
        /// 根据项目id查询DataTable
        /// </summary>
        public DataTable GetTableByProjectIDs(params string[] projectids)
        {
            return waterDal.GetTableByProjectID(projectids);
        }
        /// <summary>
        /// 查询详细数据
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public List<WaterModel.WaterViewModel> GetDetailSet(string typeid, params string[] projects)
        {
            // Returns null when the DAL returns null, but an empty list when the table simply has
            // no rows.
            DataTable dt = waterDal.GetDetailSet(typeid, projects);
            if (dt == null) return null;
            List<WaterModel.WaterViewModel> list = new List<WaterModel.WaterViewModel>();
            foreach (DataRow dr in dt.Rows)
            {
                WaterModel.WaterViewModel model = new WaterModel.WaterViewModel();
                model.ID = dr["ID"].ToString();
                model.ProjectID = dr["ProjectID"].ToString();
                model.SystemName = dr["SystemName"].ToString();
                model.ProjectName = dr["ProjectName"].ToString();
                model.TextureName = dr["TextureName"].ToString();
                model.SpecificationsName = dr["SpecificationsName"].ToString();
                model.name = dr["name"].ToString();
                model.ExtCalc = dr["calc"].ToString();
                // A multiplier that holds a '+' is wrapped in parentheses so that it multiplies as
                // one group. For example, "2+3" becomes "(2+3)", and "4" stays as it is.
                model.multiple = dr["multiple"].ToString().Contains('+') ? string.Format("({0})", dr["multiple"].ToString()) : dr["multiple"].ToString();
                // Every row in this detail view is marked as automatic, whatever the stored value
                // is.
                model.oprationType = OprationType.AutoMatic.ToString();
                model.systemtype = dr["systemtype"].ToString();
                model.SystemID = dr["SystemID"].ToString();
                model.TextureID = dr["TextureID"].ToString();
                model.SpecificationsID = dr["SpecificationsID"].ToString();
                // The order fields are set only when the column has text. int.Parse is used, so
                // the stored value must be an integer string.
                if (dr["textureorderid"] != null && !string.IsNullOrEmpty(dr["textureorderid"].ToString())) model.textureorderid = int.Parse(dr["textureorderid"].ToString());
                if (dr["texturetypeorderid"] != null && !string.IsNullOrEmpty(dr["texturetypeorderid"].ToString())) model.texturetypeorderid = int.Parse(dr["texturetypeorderid"].ToString());
                // A stored sign is converted through StaticHelper.GetSign. A missing or DBNull sign
                // falls back to Sign.分标段1, unlike RecordSign, which uses Sign.Default.
                if(dr["sign"] != null && dr["sign"] != DBNull.Value) model.sign = StaticHelper.GetSign(string.Empty, dr["sign"].ToString());
                else model.sign = Sign.分标段1;
                // The inner model carries only the three keys and the sign. The other WaterModel
                // fields stay at their defaults.
                model.watermodel = new WaterModel();
                model.watermodel.SystemID = model.SystemID;
                model.watermodel.TextureID = model.TextureID;
                model.watermodel.SpecificationsID = model.SpecificationsID;
                model.watermodel.sign = model.sign;
                list.Add(model);
            }
            List<WaterModel.WaterViewModel> result = new List<WaterModel.WaterViewModel>();
            // 按照项目顺序 排序
            List<ProjectModel> listmodel = BllInstance.Projectbll.GetSet(typeid);
            // Rows are regrouped by each project's orderID, and row order from the query is kept
            // within a project. Rows whose ProjectID is not among the projects of typeid are
            // dropped from the result.
            foreach (var project in listmodel.OrderBy(p => p.orderID))
            {
                foreach (var item in list.Where(a => a.ProjectID == project.ID))
                {
                    result.Add(item);
                }
            }
            return result;
        }
        /// <summary>
        /// 根据职场id和基础部分名称查询model
        /// </summary>
        public List<WaterModel> GetSetByTextureAndSpecificationsID(string textureid, string specificationsid)
        {
            var set = new List<WaterModel>();
            DataTable dt = waterDal.GetSetByTextureIDAndSpecificationsID(textureid, specificationsid);
            // Passes a fresh list to FillModels, so the result is null when the DAL returns null.
            return FillModels(set, dt);
        }

        /// <summary>
        /// 根据ids查询
        /// </summary>
        public List<WaterModel> GetSetByIDs(params string[] ids)
        {
            List<WaterModel> watersets = new List<WaterModel>();
            DataTable dt = waterDal.GetSetByIDs(ids);
            return FillModels(watersets, dt);
        }

        /// <summary>
        /// Returns the systemid column of every row as is, with no trimming and no removal of
        /// duplicates, or an empty list when nothing is found.
        /// </summary>
        public List<string> GetSystemIDs(params string[] systemids)
        {
            DataTable dt = waterDal.GetSystemIDs(systemids);
            if (dt != null && dt.Rows.Count != 0)
            {
                List<string> listID = new List<string>();
                foreach (DataRow dr in dt.Rows) listID.Add(dr["systemid"].ToString());
                return listID;
            }
            return new List<string>();
        }

        /// <summary>
        /// 获取手动配管数量
        /// </summary>
        public int GetManualCount(string ProjectID)
        {
            return waterDal.GetManualCount(ProjectID);
        }

        /// <summary>
        /// 查询所有手动配管数据
        /// </summary>
        public List<WaterModel> GetManualList(string ProjectID)
        {
            List<WaterModel> itemList = new List<WaterModel>();
            // The DAL table goes straight to FillModels, which fills itemList.
            FillModels(itemList, waterDal.GetManualList(ProjectID));
            return itemList;
        }

        /// <summary>
        /// 获取所有给排水自动配管model的guid
        /// </summary>
        /// <returns></returns>
        public string[] GetGuids(string projectname)
        {
            DataTable dt = waterDal.GetGuids(projectname);
            // Takes the first column of each row as a guid. A null table gives null, while a table
            // with no rows gives an empty array.
            return dt == null ? null : dt.AsEnumerable().Select(i => i[0].ToString()).ToArray();
        }

        /// <summary>
        /// 查询所有外墙管
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        public List<WaterModel> GetExteriorWalls(string ProjectID)
        {
            DataTable dt = waterDal.GetExteriorWalls(ProjectID);
            // Both a missing table and a table with no rows give null, so callers must check for
            // null and not only for an empty list.
            if (dt == null) return null;
            if ((dt.Rows.Count == 0)) return null;
            List<WaterModel> itemList = new List<WaterModel>();
            foreach (DataRow dr in dt.Rows)
            {
                WaterModel model = new WaterModel();
                model.ID = dr["ID"].ToString();
                model.ProjectID = dr["ProjectID"].ToString();
                model.ProjectName = dr["ProjectName"].ToString();
                model.SystemID = dr["SystemID"].ToString();
                model.TextureID = dr["TextureID"].ToString();
                model.TextureName = dr["TextureName"].ToString();
                model.TextureType = dr["texturetype"].ToString();
                model.SpecificationsID = dr["SpecificationsID"].ToString();
                model.SpecificationsName = dr["SpecificationsName"].ToString();
                model.guid = dr["guid"].ToString();
                model.name = dr["name"].ToString();
                model.calc = dr["calc"].ToString();
                model.OrderID = dr["OrderID"].ToString();
                model.Multiple = dr["Multiple"].ToString();
                // The nullable int columns are unboxed directly from the row when their text is
                // not empty. They must therefore be stored as boxed Int32 values.
                model.typeorderid = string.IsNullOrEmpty(dr["typeorderid"].ToString()) ? null : (int?)dr["typeorderid"];
                model.textureorderid = string.IsNullOrEmpty(dr["textureorderid"].ToString()) ? null : (int?)dr["textureorderid"];
                model.itemName = dr["itemName"].ToString();
                model.ExtName = dr["ExtName"].ToString();
                model.position = dr["position"].ToString();
                model.positionindex = string.IsNullOrEmpty(dr["positionindex"].ToString()) ? null : (int?)dr["positionindex"];
                model.codename = dr["codename"].ToString();
                model.ExtCalc = dr["ExtCalc"].ToString().Trim();
                model.ExtUnit = dr["ExtUnit"].ToString();
                model.Remark = dr["Remark"].ToString();
                // The location column is read as a raw byte array. Empty or DBNull becomes null.
                model.location = string.IsNullOrEmpty(dr["location"].ToString()) ? null : (byte[])dr["location"];
                model.oprationType = dr["oprationType"].ToString();
                model.systemtype = dr["systemtype"].ToString();
                itemList.Add(model);
            }
            return itemList;
        }
        /// <summary>
        /// 根据项目名称找到第一个给排水系统：返回的字符串数组即 名称 项目名称数组     
        /// </summary>
        public string[] GetFirstExistsProjectName(string systemid, string SystemName, string TexttureID)
        {
            DataTable dt = waterDal.GetFirstExistsProjectName(systemid, SystemName, TexttureID);
            if (dt == null)
                return null;
            if (0 == dt.Rows.Count)
                return null;
            // Only the first row counts. The pair is [system name, project name].
            return new string[2] { dt.Rows[0]["systemname"].ToString(), dt.Rows[0]["projectname"].ToString() };
        }

        /// <summary>
        /// 更新给排水项目相关的字段
        /// </summary>
        public bool UpdateWaterSpecifications(string watername, string oldprojectguid, string textureid, string systemid, string specificationsName, string SpecificationsCode = null)
        {
            SpecificationsModel m;
            SpecificationsModel fistspecification;
            // Looks up the specification by trimmed name among those under the texture. The first
            // match is reused, so duplicate names map to one ID.
            fistspecification = BllInstance.Specificationsbll.GetSet(textureid).FirstOrDefault(a => a.name == specificationsName.Trim());
            // When no specification has that name, one is created with a new GUID, owned by the
            // system, and saved before the water rows are pointed at it. UpdateSpecifications
            // would otherwise get an ID that does not exist.
            if (fistspecification == null)
            {
                m = new SpecificationsModel();
                m.ID = Guid.NewGuid().ToString();
                m.ascriptionID = systemid;
                m.TextureID = textureid;
                m.name = specificationsName;
                BllInstance.Specificationsbll.Save(m);
                // The arguments go to UpdateSpecifications in its parameter order: specification
                // ID, textuteID (here systemid), projectname (here oldprojectguid) and watername.
                return UpdateSpecifications(m.ID, systemid, oldprojectguid, watername);
            }
            else
            {
                m = fistspecification;
                // When the found specification ID equals systemid, nothing is written and the call
                // counts as successful.
                if (m.ID == systemid) return true;
                return UpdateSpecifications(m.ID, systemid, oldprojectguid, watername);
            }
        }

        // 根据项目名称修改
        public bool Update(string oldprojectguid, string SystemID, string textuteid, string Pname)
        {
            // Checks first that rows exist for the project name and old project guid. Update
            // returns false without touching the DAL when there are none.
            List<WaterModel> itemList = GetSet(Pname, oldprojectguid);
            if (itemList.Count > 0)
            {
                return (waterDal.UpdateProjectName(oldprojectguid, SystemID, textuteid, Pname));
            }
            return false;
        }

        /// <summary>
        /// 根据旧的systemid作为搜索修改projectname
        /// </summary>
        public void UpdateSystemID(string sysname, string systemid, params string[] ids)
        {
            waterDal.UpdateSystemID(sysname, systemid, ids);
        }

        /// <summary>
        /// 更新给排水大类多个条件修改名称
        /// </summary>
        /// <param name="oldprojectguid">项目</param>
        /// <param name="SystemID">系统id</param>
        /// <param name="textureid">职场id</param>
        /// <param name="name">名称</param>
        public bool UpdateTexture(string oldprojectguid, string SystemID, string textureid, string name)
        {
            return waterDal.UpdateTexture(oldprojectguid, SystemID, textureid, name);
        }

        /// <summary>
        /// 工程中旧材质、旧规格的构件改为新材质下复制出的新规格
        /// </summary>
        public bool UpdateTexture(string newTextureID, string oldTextureID, string oldSpecificationsID, string projectName, string SystemID)
        {
            return waterDal.UpdateTexture(newTextureID, oldTextureID, oldSpecificationsID, projectName, SystemID);
        }

        /// <summary>
        /// 把工程中旧材质的构件转到新材质，每个旧规格改为新材质下复制出的新规格
        /// </summary>
        public bool TransferData(string SystemID, string projectName, string oldTextureID, string newTextureID)
        {
            bool vo = false;
            foreach (var specificationsID in GetSet(SystemID, projectName).Where(predicate => predicate.TextureID == oldTextureID).Select(predicate => predicate.SpecificationsID).Distinct().ToList())
                vo |= waterDal.UpdateTexture(newTextureID, oldTextureID, specificationsID, projectName, SystemID);
            return vo;
        }

        /// <summary>
        /// 保存构件规格
        /// </summary>
        public bool SaveEquipment(string SystemID, string projectName, string textureID, string specificationID_old, string specificationID_new)
        {
            return waterDal.SaveEquipment(SystemID, projectName, textureID, specificationID_old, specificationID_new);
        }

        /// <summary>
        /// 删除工程（ID）的全部构件
        /// </summary>
        public void DeleteByProjectID(string ID)
        {
            waterDal.DeleteByProjectID(ID);
        }

        /// <summary>
        /// 按（系统ID、工程名称、材质ID、规格ID）批量删除构件
        /// </summary>
        public void Delete_system_project_texture_specifications(List<Tuple<string, string, string, string>> items)
        {
            string sql = string.Format("delete from {0} where SystemID=@SystemID and ProjectName=@ProjectName and TextureID=@TextureID and SpecificationsID=@SpecificationsID", enum_TableName.tb_Water);
            List<SqlAndParameter> sqlparameters = new List<SqlAndParameter>();
            foreach (var item in items)
            {
                SqlAndParameter sqlparameter = new SqlAndParameter(sql);
                sqlparameter.parameters.Add(new SQLiteParameter("SystemID", item.Item1));
                sqlparameter.parameters.Add(new SQLiteParameter("ProjectName", item.Item2));
                sqlparameter.parameters.Add(new SQLiteParameter("TextureID", item.Item3));
                sqlparameter.parameters.Add(new SQLiteParameter("SpecificationsID", item.Item4));
                sqlparameters.Add(sqlparameter);
            }
            SqliteHelper.Instance.SqlBulkCopy(sqlparameters);
        }

        /// <summary>
        /// 更新给排水计算公式
        /// </summary>
        public bool UpdateCalc(string watername, string calcstr)
        {
            return waterDal.UpdateCalc(watername, calcstr);
        }
        /// <summary>
        /// 更新基础部
        /// </summary>
        public bool UpdateSpecificationID(string watername, string oldprojectname, string SpecificationsID, string textureid, string SystemID, string SpecificationsCode = null)
        {
            return waterDal.UpdateSpecificationID(watername, oldprojectname, SpecificationsID, textureid, SystemID, SpecificationsCode);
        }
        /// <summary>
        ///  更新基础部编号
        /// </summary>
        public bool UpdateSpecifications(string SpecificationsID, string textuteID, string projectname, string watername)
        {
            return waterDal.UpdateSpecifications(SpecificationsID, textuteID, projectname, watername);
        }
        /// <summary>
        /// 判断两个字符串除了数字是否相同
        /// </summary>
        private bool IsSameExceptNumber(string namestr1, string namestr2)
        {
            // Two null or empty strings count as equal, and so do two identical strings, before
            // any regex runs.
            if (string.IsNullOrEmpty(namestr1) && string.IsNullOrEmpty(namestr2)) return true;
            if (namestr1 == namestr2) return true;
            string name1 = string.Empty;
            string name2 = string.Empty;
            // The class covers the CJK ideograph range U+4E00 to U+9FA5. Digits, Latin letters and
            // punctuation are dropped before the comparison.
            string regex2 = @"[一-龥]";
            Regex r2 = new Regex(regex2);
            if (r2.IsMatch(namestr1))
            {
                foreach (Match match in r2.Matches(namestr1)) name1 += match.Value;
            }
            if (r2.IsMatch(namestr2))
            {
                foreach (Match match in r2.Matches(namestr2)) name2 += match.Value;
            }
            // Compares only the joined CJK characters. For example, "给水管1" and "给水管2" both reduce
            // to "给水管" and match, while two strings with no CJK characters always match.
            return name1 == name2;
        }

        /// <summary>
        /// 保存给排水
        /// </summary>
        public bool Save(BaseModel model)
        {
            List<WaterModel> sets;
            WaterModel firstmodel;
            // Both branches read m, so the model must be a WaterModel.
            WaterModel m = model as WaterModel;
            // 自动配管
            if (m.oprationType == OprationType.AutoMatic.ToString())
            {
                // For automatic entries, a blank formula means the entry is removed. The delete
                // uses the composite key of project name, system, texture, specification and guid,
                // not the ID.
                if (m.calc == null || string.IsNullOrEmpty(m.calc.Trim()))
                {
                    // 没有计算式，直接删除
                    return waterDal.Delete(new string[] { m.ProjectName, m.SystemID, m.TextureID, m.SpecificationsID, m.guid });
                }
                // The existing entries for this system and project name decide between insert and
                // update.
                sets = GetSet(new string[] { m.SystemID, m.ProjectName });
                if (sets == null || sets.Count == 0)
                {
                    // 应该不会出现第一个数据排序值出错
                    m.positionindex = GetMaxID(m.SystemID, m.ProjectName);
                    return waterDal.Insert(m);
                }
                else
                {
                    firstmodel = null;
                    // 有规格算规格，无规格算职场！ 
                    if (string.IsNullOrEmpty(m.SpecificationsID)) firstmodel = sets.FirstOrDefault(a => a.TextureID == m.TextureID && a.guid == m.guid);
                    else firstmodel = sets.FirstOrDefault(a => a.TextureID == m.TextureID && a.SpecificationsID == m.SpecificationsID && a.guid == m.guid);
                    if (firstmodel == null)
                    {
                        // An unmatched entry is appended after the current maximum positionindex.
                        m.positionindex = GetMaxID(m.SystemID, m.ProjectName);
                        return waterDal.Insert(m);
                    }
                    else
                    {
                        string firstname = firstmodel.name;
                        string name = m.name;
                        // Writes only when the name or the formula changed. An unchanged entry
                        // returns false, so false here does not mean the save failed.
                        if (firstname != name || firstmodel.calc != m.calc) return waterDal.Update(m); //名称或计算式不同，更新
                        else return false;
                    }

                }
            }
            // 手动配管直接更新
            return waterDal.Update(m);
        }

        /// <summary>
        /// 更新扩展信息
        /// </summary>
        public bool SaveWind(WaterModel model)
        {
            if (model.oprationType == OprationType.AutoMatic.ToString())
            {
                // An automatic view entry can stand for several stored rows. Each one gets the
                // same position, codename, unit and remark, while ExtName and ExtCalc stay
                // unchanged.
                WaterModel[] models = waterDal.GetModels(model.ID);
                if (models == null) return false;
                int count = 0;
                foreach (WaterModel item in models)
                {
                    item.position = model.position;
                    item.codename = model.codename;
                    item.ExtUnit = model.ExtUnit;
                    item.Remark = model.Remark;
                    if (waterDal.UpdateBig(item)) count++;
                }
                // True only when every row was written. An empty array counts as success, because
                // 0 == 0.
                return count == models.Length;
            }
            // A manual entry is keyed by its own ID. A new, non-empty model is inserted, and a
            // stored row judged empty by StaticHelper.IsEmptyModel is deleted.
            WaterModel modelfirst = waterDal.GetModel(model.ID);
            if (modelfirst == null && !StaticHelper.IsEmptyModel(model)) return waterDal.Insert(model);
            if (StaticHelper.IsEmptyModel(modelfirst)) return waterDal.Delete(new string[] { model.ID });
            // Only the six extension fields are copied onto the stored row, so its keys, formula
            // and location stay as they were when UpdateBig writes it.
            modelfirst.ExtName = model.ExtName;
            modelfirst.ExtCalc = model.ExtCalc;
            modelfirst.position = model.position;
            modelfirst.codename = model.codename;
            modelfirst.ExtUnit = model.ExtUnit;
            modelfirst.Remark = model.Remark;
            return waterDal.UpdateBig(modelfirst);
        }

        /// <summary>
        /// 保存墙管
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="projectid"></param>
        /// <param name="model"></param>
        public string Save(string systemid, string projectid, WaterModel model)
        {
            // A blank ID means a new manual wall pipe. It gets a fresh GUID and is placed after
            // the current maximum index for projectid and the project name.
            if (string.IsNullOrEmpty(model.ID))
            {
                //Insert
                model.ID = Guid.NewGuid().ToString();
                model.positionindex = GetMaxID(projectid, model.ProjectName);
                model.oprationType = OprationType.Manual.ToString();
                waterDal.Insert(model);
            }
            else
            {
                //update
                WaterModel modelfirst = waterDal.GetModel(model.ID);
                // An ID that is not in the database is treated as new. The model is inserted as
                // manual, unless StaticHelper.IsEmptyModel judges it empty, in which case a delete by that
                // ID is issued instead.
                if (modelfirst == null)
                {
                    if (StaticHelper.IsEmptyModel(model)) waterDal.Delete(new string[] { model.ID });
                    else
                    {
                        model.oprationType = OprationType.Manual.ToString();
                        waterDal.Insert(model);
                    }
                }
                else
                {
                    if (StaticHelper.IsEmptyModel(model)) waterDal.Delete(new string[] { model.ID });
                    else
                    {
                        // StaticHelper.MergeWaterModel combines the incoming model with the stored row before
                        // the stored row is written back.
                        StaticHelper.MergeWaterModel(modelfirst, model);
                        waterDal.Update(modelfirst);
                    }
                }
            }
            // The DAL results are ignored. Callers receive only the ID, which is the new GUID when
            // one was made.
            return model.ID;
        }


        /// <summary>
        /// 根据水管dr获取给排水model
        /// </summary>
        private List<WaterModel> FillModels(List<WaterModel> models, DataTable dt)
        {
            // Returns null for a missing table. Otherwise it appends to the list it was given and
            // returns that same list.
            if (dt == null) return null;
            foreach (DataRow dr in dt.Rows)
            {
                WaterModel model = new WaterModel();
                model.ID = dr["ID"].ToString();
                // Optional columns are read only when the query returned them, so one filler
                // serves queries with different column sets.
                if (dt.Columns.Contains("ProjectID")) model.ProjectID = dr["ProjectID"].ToString();
                model.ProjectName = dr["ProjectName"].ToString();
                model.SystemID = dr["SystemID"].ToString();
                if (dt.Columns.Contains("SystemName")) model.SystemName = dr["SystemName"].ToString();
                model.TextureID = dr["TextureID"].ToString();
                if (dt.Columns.Contains("TextureName")) model.TextureName = dr["TextureName"].ToString();
                model.SpecificationsID = dr["SpecificationsID"].ToString();
                if (dt.Columns.Contains("SpecificationsName")) model.SpecificationsName = dr["SpecificationsName"].ToString();
                model.guid = dr["guid"].ToString();
                model.name = dr["name"].ToString();
                model.calc = dr["calc"].ToString();
                model.OrderID = dr["OrderID"].ToString();
                if (dt.Columns.Contains("Multiple")) model.Multiple = dr["Multiple"].ToString();
                if (dt.Columns.Contains("typeorderid")) model.typeorderid = string.IsNullOrEmpty(dr["typeorderid"].ToString()) ? null : (int?)dr["typeorderid"];
                if (dt.Columns.Contains("textureorderid")) model.textureorderid = string.IsNullOrEmpty(dr["textureorderid"].ToString()) ? null : (int?)dr["textureorderid"];
                if (dt.Columns.Contains("itemName")) model.itemName = dr["itemName"].ToString();
                model.ExtName = dr["ExtName"].ToString();
                model.position = dr["position"].ToString();
                model.positionindex = string.IsNullOrEmpty(dr["positionindex"].ToString()) ? null : (int?)dr["positionindex"];
                model.codename = dr["codename"].ToString();
                // ExtCalc is trimmed here, as in GetExteriorWalls. GetSetBySystemID keeps it
                // untrimmed.
                model.ExtCalc = dr["ExtCalc"].ToString().Trim();
                model.ExtUnit = dr["ExtUnit"].ToString();
                model.Remark = dr["Remark"].ToString();
                model.location = string.IsNullOrEmpty(dr["location"].ToString()) ? null : (byte[])dr["location"];
                model.oprationType = dr["oprationType"].ToString();
                if (dt.Columns.Contains("sign")) model.sign = dr["sign"] == DBNull.Value ? Sign.分标段1 : StaticHelper.GetSign(string.Empty, dr["sign"].ToString());
                models.Add(model);
            }
            return models;
        }



        /// <summary>
        /// 一次性更新多个
        /// </summary>
        public void WindBulk(string JudgeSystemname, string JudgeProjectGuid, string UpdateTypeName, DataTable dt)
        {
            // The system name and project guid are passed to the DAL as the conditions for the
            // update, and UpdateTypeName and the table as the update itself.
            waterDal.WindBulk(JudgeSystemname, JudgeProjectGuid, UpdateTypeName, dt);
        }

        /// <summary>
        /// 批量保存系统、工程下的构件及其需要新建的规格
        /// </summary>
        public void WindBulk(string SystemId, string ProjectName, List<WaterModel> list, List<SpecificationsModel> list2)
        {
            waterDal.WindBulk(SystemId, ProjectName, list, list2);
        }


        /// <summary>
        /// 根据系统id查询 更新名称使用
        /// </summary>
        public List<WaterModel> GetSetBySystemID(string SystemID)
        {
            DataTable dt = waterDal.GetSetBySystemID(SystemID);
            // A missing table gives an empty list, unlike FillModels, which gives null.
            if (dt == null) return new List<WaterModel>();
            List<WaterModel> models = new List<WaterModel>();
            foreach (DataRow dr in dt.Rows)
            {
                WaterModel model = new WaterModel();
                model.ID = dr["ID"].ToString();
                model.ProjectName = dr["ProjectName"].ToString();
                model.SystemID = dr["SystemID"].ToString();
                model.TextureID = dr["TextureID"].ToString();
                if (dt.Columns.Contains("TextureName")) model.TextureName = dr["TextureName"].ToString();
                model.SpecificationsID = dr["SpecificationsID"].ToString();
                if (dt.Columns.Contains("SpecificationsName")) model.SpecificationsName = dr["SpecificationsName"].ToString();
                model.guid = dr["guid"].ToString();
                model.name = dr["name"].ToString();
                model.calc = dr["calc"].ToString();
                model.OrderID = dr["OrderID"].ToString();
                if (dt.Columns.Contains("Multiple")) model.Multiple = dr["Multiple"].ToString();
                if (dt.Columns.Contains("typeorderid")) model.typeorderid = string.IsNullOrEmpty(dr["typeorderid"].ToString()) ? null : (int?)dr["typeorderid"];
                if (dt.Columns.Contains("textureorderid")) model.textureorderid = string.IsNullOrEmpty(dr["textureorderid"].ToString()) ? null : (int?)dr["textureorderid"];
                // Unlike FillModels, itemName is read without checking that the column exists, so
                // the query must return it.
                model.itemName = dr["itemName"].ToString();
                model.ExtName = dr["ExtName"].ToString();
                model.position = dr["position"].ToString();
                model.positionindex = string.IsNullOrEmpty(dr["positionindex"].ToString()) ? null : (int?)dr["positionindex"];
                model.codename = dr["codename"].ToString();
                model.ExtCalc = dr["ExtCalc"].ToString();
                model.ExtUnit = dr["ExtUnit"].ToString();
                model.Remark = dr["Remark"].ToString();
                model.location = string.IsNullOrEmpty(dr["location"].ToString()) ? null : (byte[])dr["location"];
                model.oprationType = dr["oprationType"].ToString();
                models.Add(model);
            }
            return models;
        }

        /// <summary>
        /// Merges the location blobs of the given systems into one map from key to DBResult list.
        /// Rows whose blob is null, or does not convert through StaticHelper.BinaryDeserialize to
        /// Dictionary&lt;string, List&lt;DBResult&gt;&gt;, are skipped.
        /// </summary>
        internal Dictionary<string, List<DBResult>> GetLocationsBySystemIDs(params string[] systemids)
        {
            DataTable dt = waterDal.GetLocationsByIDs(systemids);
            if (dt == null) return null;
            Dictionary<string, List<DBResult>> result = new Dictionary<string, List<DBResult>>();
            foreach (DataRow dr in dt.Rows)
            {
                object locationobj = dr["location"];
                if (locationobj == DBNull.Value) continue;
                object obj = StaticHelper.BinaryDeserialize((byte[])locationobj);
                if (null == obj) continue;
                Dictionary<string, List<DBResult>> dic = obj as Dictionary<string, List<DBResult>>;
                if (null == dic) continue;
                foreach (var kv in dic)
                {
                    // A key seen in several rows collects all its results. A result already in its
                    // list is not added again, as judged by List.Contains on DBResult.
                    if (!result.ContainsKey(kv.Key)) result.Add(kv.Key, new List<DBResult>());
                    foreach (var v in kv.Value)
                        if (!result[kv.Key].Contains(v)) result[kv.Key].Add(v);
                }
            }
            return result;
        }


        /// <summary>
        /// Each key identifies the row for Delete and UpdateCalc. An empty value deletes that row,
        /// and any other value becomes its new formula.
        /// </summary>
        internal void UpdateOrDeleteCalcs(Dictionary<string, string> updatecalc)
        {
            foreach (var item in updatecalc)
            {
                if (string.IsNullOrEmpty(item.Value))
                {
                    waterDal.Delete(new string[] { item.Key });
                    continue;
                }
                waterDal.UpdateCalc(item.Key, item.Value);
            }
        }

        internal void BulkSave(List<WaterModel> models)
        {
            // The whole list goes to the DAL in a single call.
            waterDal.WindBulk(models);
        }

        /// <summary>
        /// Merges incoming formulas into stored ones term by term. Stored entries are matched on
        /// system, project name, texture, specification and guid. Incoming models with no match are
        /// saved as they are.
        /// </summary>
        internal void MergeCalcsAndSave(List<WaterModel> savemodel)
        {
            List<WaterModel> allsets = GetSet();
            // The lazy pattern finds each bracketed tag on its own. For example, "[A]2+[B]3"
            // yields "[A]" and "[B]" and not a single "[A]2+[B]".
            Regex regex = new Regex(@"\[.*?\]");
            List<WaterModel> others = new List<WaterModel>();
            foreach (WaterModel savewatermodel in savemodel)
            {
                WaterModel sets = allsets.FirstOrDefault(a => a.SystemID == savewatermodel.SystemID && a.ProjectName == savewatermodel.ProjectName && a.TextureID == savewatermodel.TextureID && a.SpecificationsID == savewatermodel.SpecificationsID && a.guid == savewatermodel.guid);
                if (sets == null)
                {
                    others.Add(savewatermodel);
                    continue;
                }
                Dictionary<string, string> dicAlreadyinCalc = new Dictionary<string, string>();
                // Loads the stored formula's value for each tag. When a tag occurs more than once,
                // the first value is kept.
                foreach (Match match in regex.Matches(sets.calc))
                {
                    Dictionary<int, string> format = PBFunc.GetFormatValue(sets.calc.Trim(), match.Value);
                    foreach (var i in format)
                    {
                        if (!dicAlreadyinCalc.ContainsKey(match.Value)) dicAlreadyinCalc.Add(match.Value.ToString(), i.Value);
                    }
                }
                // Incoming values replace stored values for the same tag, and tags found only in
                // the incoming formula are added. Stored tags that the incoming formula lacks are
                // kept, so a merge never drops a term.
                foreach (Match match in regex.Matches(savewatermodel.calc))
                {
                    Dictionary<int, string> format = PBFunc.GetFormatValue(savewatermodel.calc.Trim(), match.Value);
                    foreach (var i in format)
                    {
                        if (dicAlreadyinCalc.ContainsKey(match.Value)) dicAlreadyinCalc.Remove(match.Value);
                        dicAlreadyinCalc.Add(match.Value, i.Value);
                    }
                }
                List<string> calcs = new List<string>();
                foreach (var i in dicAlreadyinCalc) calcs.Add(i.Value);
                // The merged values are joined with '+'. For example, stored [A] and [B] with
                // incoming [B] and [C] give the values for A, the incoming B and C.
                sets.calc = string.Join("+", calcs);
                others.Add(sets);
            }
            // Merged stored rows and unmatched new models are written together in one DAL call.
            waterDal.WindBulk(others);
        }

        /// <summary>
        /// 获取小区内给排水第一个系统id
        /// </summary>
        internal Tuple<string, string, string, string> GetExistsRow(string systemid, string systemname, string projectname, string result)
        {
            DataRow dr = waterDal.GetExistsRow(systemid, systemname, projectname, result);
            // Returns the first four columns of the row the DAL found, as text, or null when there
            // is no row.
            if (dr != null) return Tuple.Create(dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString());
            return null;
        }

        /// <summary>
        /// 批量更新计算式
        /// </summary>
        internal void UpdateCalcs(List<Tuple<string, string>> updatecalc)
        {
            // Each tuple holds an entry ID and its new formula. The stored rows are loaded to get
            // each entry's project name for ExtCalc.
            List<WaterModel> watermodels = GetSetByIDs(updatecalc.Select(a => a.Item1).ToArray());
            string sql = string.Format("update {0} set calc=@calc,ExtCalc=@ExtCalc where id=@id", enum_TableName.tb_Water);
            List<SqlAndParameter> sqlparameters = new List<SqlAndParameter>();
            foreach (var updatecalcinfo in updatecalc)
            {
                WaterModel water = watermodels.FirstOrDefault(a => a.ID == updatecalcinfo.Item1);
                // IDs with no stored row are skipped, so they make no statement.
                if (water == null) continue;
                SqlAndParameter sqlparameter = new SqlAndParameter();
                sqlparameter.Text = sql;
                sqlparameter.parameters.Add(new SQLiteParameter("id", updatecalcinfo.Item1));
                // ExtCalc is the formula prefixed by the bracketed project name. For example,
                // project "B1" with formula "2*3.5" gives "[B1]2*3.5".
                sqlparameter.parameters.Add(new SQLiteParameter("ExtCalc", string.Format("[{0}]{1}", water.ProjectName, updatecalcinfo.Item2)));
                sqlparameter.parameters.Add(new SQLiteParameter("calc", updatecalcinfo.Item2));
                sqlparameters.Add(sqlparameter);
            }
            // All the updates go to SqliteHelper in one SqlBulkCopy call instead of one call per
            // row.
            SqliteHelper.Instance.SqlBulkCopy(sqlparameters);
        }
    }
}
