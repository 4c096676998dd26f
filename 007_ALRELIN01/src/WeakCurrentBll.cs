/*
 * Turns rows from WeakCurrentDal into WeakCurrentModel lists and passes writes back to it, so
 * callers work with models instead of DataTables. Each read method copies the same columns into a
 * model, maps empty blob cells to null and a null sign to Sign.分标段1; the read methods differ only
 * in the query used and in which optional columns they read. Sign changes are queued in memory by
 * AddUpdateSign and written in one batch by SaveUpdateSigns, which then empties the queue.
 * UpdatePositonNumber collects the items of every given system, renumbers positions and the "(n)"
 * marks in endload per system, and writes all changes in one DAL call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class WeakCurrentBll
    {
        /// <summary>
        /// Data access object that every method here delegates to; it is created in the constructor
        /// and never replaced.
        /// </summary>
        private WeakCurrentDal dal;
        /// <summary>
        /// Pending sign updates keyed by item ID, filled by AddUpdateSign and flushed by
        /// SaveUpdateSigns; it is only reachable through the write-only UpdateSignDics setter.
        /// </summary>
        private Dictionary<string, Sign> dics;
        public WeakCurrentBll()
        {
            dal=null;
            if (dal == default)
                dal = new WeakCurrentDal();
            // Starts with an empty queue so AddUpdateSign can be called before anything else.
            UpdateSignDics= new Dictionary<string,Sign>();
        }

        public Dictionary<string,Sign> UpdateSignDics { set => dics = value; }

        public List<WeakCurrentModel> GetList(string systemId, OprationType? oprationType = null)
        {
            var dt = dal.GetWeakCurrentSetBySystemID(systemId, oprationType);
            // A null table or a table with no rows both give an empty list, never null.
            if(dt==null||dt.Rows.Count==0)return new List<WeakCurrentModel>();
            var list = new List<WeakCurrentModel>();
            foreach (DataRow item in dt.Rows)
            {
                var model = new WeakCurrentModel();
                // When the query returns no ID column, each call produces a fresh GUID, so IDs
                // from this path are not stable between calls.
                model.ID = dt.Columns.Contains("ID") ? item["ID"].ToString() : Guid.NewGuid().ToString();
                model.basicid = item["basicid"].ToString();
                model.loop = item["loop"].ToString();
                model.specifications = item["specifications"].ToString();
                model.endload = item["endload"].ToString();
                model.Multiple = item["Multiple"].ToString();
                // A DBNull cell turns into an empty string, which maps to null here; any other
                // value is cast directly to byte[].
                model.endpoint = string.IsNullOrEmpty(item["endpoint"].ToString()) ? null : (byte[])item["endpoint"];
                model.lines = string.IsNullOrEmpty(item["lines"].ToString()) ? null : (byte[])item["lines"];
                model.location = string.IsNullOrEmpty(item["location"].ToString()) ? null : (byte[])item["location"];
                model.ExtName = item["ExtName"].ToString();
                model.ExtCalc = item["ExtCalc"].ToString();
                model.itemName = item["itemName"].ToString();
                model.position = item["position"].ToString();
                model.codename = item["codename"].ToString();
                model.ExtUnit = item["ExtUnit"].ToString();
                model.Remark = item["Remark"].ToString();
                model.OrderID = item["OrderID"].ToString();
                model.oprationType = item["oprationType"].ToString();
                model.type = item["type"].ToString();
                // Sign and Result are read only when the query returns those columns; otherwise
                // the model keeps its default values for them.
                if (dt.Columns.Contains("Sign"))
                {
                    if (item["sign"] == null || item["sign"] == DBNull.Value)
                        model.sign = Sign.分标段1;
                    else
                    {
                        model.sign = StaticHelper.GetSign<Sign>(string.Empty, item["sign"].ToString());
                    }
                }
                if (dt.Columns.Contains("Result"))
                    model.Result = string.IsNullOrEmpty(item["Result"].ToString()) ? null : (byte[])item["Result"];
                list.Add(model);
            }
            return list;
        }

        public List<string> GetLocationids(string orderName, string extname)
        {
            DataTable dt = dal.GetLocationids(orderName, extname);
           
            // Returns an empty list both for a null table and for one with no rows.
            if (dt == null? true:dt.Rows.Count == 0) return new List<string>();
            List<string> result = new List<string>();

            foreach (DataRow item in dt.Rows)
            {
                object obj = item["id"];
                // Blank IDs are skipped and repeated IDs are dropped, so the result keeps the
                // first-seen order of the distinct IDs.
                if (obj == null || string.IsNullOrEmpty(obj.ToString())) continue;
                if (result.Contains(obj.ToString())) continue;
                result.Add(obj.ToString());
            }
            return result;
        }

        public DataTable GetSetByProjectNameOrExtName()
        {

            DataTable dt = dal.GetSetByProjectNameOrExtName();
            return dt;
        }

        public bool UpdateNameOrCalcByIDAndOrderID(string oldName, string newValue,string oldValue, bool isExtName)
        {
            bool isSuccess=dal.UpdateNameOrCalcByIDAndOrderID(oldName, newValue,oldValue,  isExtName);
            return isSuccess;
        }

        public List<WeakCurrentModel> GetSet()
        {
            DataTable dt = dal.GetSet();
            // Only a null table is special-cased here; an empty table simply gives an empty list
            // through the loop.
            if (dt == null) return new List<WeakCurrentModel>();
            List<WeakCurrentModel> list = new List<WeakCurrentModel>();
            foreach (DataRow item in dt.Rows)
            {
                WeakCurrentModel model = new WeakCurrentModel();
                model.ID = item["ID"].ToString();
                model.basicid = item["basicid"].ToString();
                model.loop = item["loop"].ToString();
                model.specifications = item["specifications"].ToString();
                model.endload = item["endload"].ToString();
                model.Multiple = item["Multiple"].ToString();
                model.endpoint = string.IsNullOrEmpty(item["endpoint"].ToString()) ? null : (byte[])(item["endpoint"]);
                model.lines = string.IsNullOrEmpty(item["lines"].ToString()) ? null : (byte[])item["lines"];
                model.location = string.IsNullOrEmpty(item["location"].ToString()) ? null : (byte[])item["location"];
                model.ExtName = item["ExtName"].ToString();
                model.ExtCalc = item["ExtCalc"].ToString();
                model.itemName = item["itemName"].ToString();
                model.position = item["position"].ToString();
                model.codename = item["codename"].ToString();
                model.ExtUnit = item["ExtUnit"].ToString();
                model.Remark = item["Remark"].ToString();
                model.OrderID = item["OrderID"].ToString();
                model.oprationType =item["oprationType"].ToString();
                model.type = item["type"].ToString();
                model.TextureID = item["TextureID"].ToString();
                // A null sign becomes Sign.分标段1; any other value is parsed from its text by
                // StaticHelper.GetSign.
                if (item["sign"] == null || item["sign"] == DBNull.Value)
                    model.sign = Sign.分标段1;
                else
                {
                    model.sign =StaticHelper.GetSign<Sign>(string.Empty, item["sign"].ToString());
                }
                
                model.Result = string.IsNullOrEmpty(item["Result"].ToString()) ? null : (byte[])item["Result"];

                list.Add(model);
            }
            return list;
        }

        public List<WeakCurrentModel> GetWeakCurrentSetBySystemID(string systemId, OprationType? oprationType = null)
        {
            DataTable dt = dal.GetWeakCurrentSetBySystemID(systemId, oprationType);
            if (dt == null) return new List<WeakCurrentModel>();
            List<WeakCurrentModel> list = new List<WeakCurrentModel>();
            foreach (DataRow item in dt.Rows)
            {
                WeakCurrentModel model = new WeakCurrentModel();
                model.ID = item["ID"].ToString();
                model.basicid = item["basicid"].ToString();
                model.loop = item["loop"].ToString();
                model.specifications = item["specifications"].ToString();
                model.endload = item["endload"].ToString();
                model.Multiple = item["Multiple"].ToString();
                model.endpoint = string.IsNullOrEmpty(item["endpoint"].ToString()) ? null : (byte[])(item["endpoint"]);
                model.lines = string.IsNullOrEmpty(item["lines"].ToString()) ? null : (byte[])item["lines"];
                model.location = string.IsNullOrEmpty(item["location"].ToString()) ? null : (byte[])item["location"];
                model.ExtName = item["ExtName"].ToString();
                model.ExtCalc = item["ExtCalc"].ToString();
                model.itemName = item["itemName"].ToString();
                model.position = item["position"].ToString();
                model.codename = item["codename"].ToString();
                model.ExtUnit = item["ExtUnit"].ToString();
                model.Remark = item["Remark"].ToString();
                model.OrderID = item["OrderID"].ToString();
                model.oprationType = item["oprationType"].ToString();
                model.type = item["type"].ToString();
                // DataType is optional in this query, so it is read only when the column exists.
                if (dt.Columns.Contains("DataType"))
                    model.DataType = item["DataType"].ToString();
                
                if (item["sign"]==null|| item["sign"]==DBNull.Value)
                    model.sign = Sign.分标段1;
                else
                {
                    model.sign= StaticHelper.GetSign<Sign>(string.Empty, item["sign"].ToString());
                }
                
                model.Result = string.IsNullOrEmpty(item["Result"].ToString()) ? null : (byte[])item["Result"];
                // SystemID is not taken from the row; it is filled from the argument, so every
                // model carries the requested system.
                model.SystemID = systemId;
                model.TextureID = item["TextureID"].ToString();
                list.Add(model);
            }
            return list;
        }

        public List<WeakCurrentModel> GetWeakCurrentSetBybasicID(string basicId, OprationType? oprationType=null)
        {
            DataTable dt = dal.GetWeakCurrentSetBybasicID(basicId, oprationType);
            if (dt == null) return new List<WeakCurrentModel>();
            List<WeakCurrentModel> list = new List<WeakCurrentModel>();
            foreach (DataRow item in dt.Rows)
            {
                WeakCurrentModel model = new WeakCurrentModel();
                model.ID = item["ID"].ToString();
                model.basicid = item["basicid"].ToString();
                model.loop = item["loop"].ToString();
                model.specifications = item["specifications"].ToString();
                model.endload = item["endload"].ToString();
                model.Multiple = item["Multiple"].ToString();
                model.endpoint = string.IsNullOrEmpty(item["endpoint"].ToString()) ? null : (byte[])(item["endpoint"]);
                model.lines = string.IsNullOrEmpty(item["lines"].ToString()) ? null : (byte[])item["lines"];
                model.location = string.IsNullOrEmpty(item["location"].ToString()) ? null : (byte[])item["location"];
                model.ExtName = item["ExtName"].ToString();
                model.ExtCalc = item["ExtCalc"].ToString();
                model.itemName = item["itemName"].ToString();
                model.position = item["position"].ToString();
                model.codename = item["codename"].ToString();
                model.ExtUnit = item["ExtUnit"].ToString();
                model.Remark = item["Remark"].ToString();
                model.OrderID = item["OrderID"].ToString();
                // Unlike the system-based read, this query must return DataType, and the models
                // get neither SystemID nor TextureID.
                model.DataType = item["DataType"].ToString();
                model.oprationType = item["oprationType"].ToString();
                model.type = item["type"].ToString();

                if (item["sign"] == null || item["sign"] == DBNull.Value)
                    model.sign = Sign.分标段1;
                else
                {
                    model.sign = StaticHelper.GetSign<Sign>(string.Empty, item["sign"].ToString());
                }

                model.Result = string.IsNullOrEmpty(item["Result"].ToString()) ? null : (byte[])item["Result"];

                list.Add(model);
            }
            return list;
        }

        public void ElectricBulk(string systemid,DataTable dt)
        {
           
            dal.ElectricBulk(systemid,dt);
           
        }

        /// <summary>
        /// 根据id修改材质
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="weakcurremtID"></param>
        /// <param name="texturetID"></param>
        public void UpdateTexture(string systemid, string weakcurremtID,string texturetID) => dal.UpdateTexture(systemid, weakcurremtID,texturetID);

        /// <summary>
        /// 保存手动添加数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool SaveManual(WeakCurrentModel model)
        {
            // When StaticHelper.IsEmptyModel reports true, the row is deleted by ID, and the result is true
            // only if at least one row was removed.
            bool isnull = StaticHelper.IsEmptyModel(model);
            if (isnull) return dal.Delete(model.ID) > 0;
            // A model that is not empty is updated if its ID already exists and inserted
            // otherwise, so one call covers both create and edit.
            bool islrhave = dal.ExistsManual(model.ID);
            if (islrhave==true)
                return dal.UpdateManual(model);

            return dal.Insert(model);
        }


        /// <summary>
        /// 根据系统id，材质id，图元型号找到第一个出现的名称和计算式
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="textureid"></param>
        /// <param name="specificationName"></param>
        /// <returns>返回空则没有找到，或者返回长度为2的数组，第一个为名称，第二个为计算式</returns>
        public string[] GetFirstExistsSystemNameAndTextureModelAndSpecificationName(string systemid,string textureid,string specificationName)
        {
            DataTable dataTable = dal.GetFirstExistsSystemNameAndTextureModelAndSpecificationName(systemid, textureid, specificationName);
            // Null means no match; otherwise the first row's first two columns are returned as
            // name and formula.
            if(dataTable==null|| dataTable.Rows.Count == 0)return null;
            string[] result = new string[2];
            result[0] = dataTable.Rows[0][0].ToString();
            result[1] = dataTable.Rows[0][1].ToString();
            return result;
        }

        public bool UpdateSpecificationName(string systemId, string basicId, string specification,string newSpecificationName)=>dal.UpdateSpecificationName(systemId, basicId, specification,newSpecificationName);

        internal void DeleteBySystemIDs(string[] systemIds) => dal.DeleteBySystemIDs(systemIds);

        public List<string> GetSystemIDs(string[] tables)
        {
            DataTable dt = dal.GetSystemIDs(tables);
            if (dt == null || dt.Rows.Count == 0) return new List<string>();
            List<string> result = new List<string>();
            foreach (DataRow item in dt.Rows)
            {
                // One entry is added per row, with no deduplication, in the order the DAL returns
                // them.
                result.Add(item["systemid"].ToString());
            }
            return result;
        }

        public int GetMaxPositionIndex(string systemId)
        {
            object obj = dal.GetMaxPositionIndex(systemId);
            // With no stored maximum, numbering starts at 1.
            if (obj == null) return 1;
            int result = 0;
            int.TryParse(obj.ToString(), out result);
            // A value that fails to parse, or a stored 0, also gives 1; otherwise the next index
            // follows, for example "7" gives 8.
            return result == 0 ? 1 : result + 1;
        }
        public List<int> GetAllPositionIndexs(string systemId)
        {
            DataTable dt = dal.GetAllPositionIndexs(systemId);
            // No rows yields a list holding only 0 rather than an empty list.
            if (dt == null || dt.Rows.Count == 0) return new List<int> { 0 };
            List<int> result = new List<int>();
            foreach (DataRow item in dt.Rows)
            {
                object obj = item["position"];
                int intresult = -1;
                // Non-numeric positions are skipped, and repeated numbers are kept once.
                if (!int.TryParse(obj.ToString(), out intresult)) continue;
                if(!result.Contains(intresult))
                    result.Add(intresult);
            }
            // The distinct positions are returned in ascending order, for example "3","1","3"
            // gives 1,3.
            return result.OrderBy(a=>a).ToList();
        }

        public void BulkCopy(List<WeakCurrentModel> models) => dal.BulkCopy(models);

        public bool UpdateCalcByID(string id,string newcalc) => dal.UpdateCalcByID(id, newcalc);

        /// <summary>
        /// 按ID取配线
        /// </summary>
        public List<WeakCurrentModel> GetSetByDatasourceids(params string[] datasourceids)
        {
            return GetSet().Where(a => datasourceids.Contains(a.ID)).ToList();
        }

        /// <summary>
        /// 工程（图元）下配线的ID
        /// </summary>
        public List<string> GetIDsByProjectID(string projectid, string systemid)
        {
            DataTable dt = dal.GetIDsByProjectID(projectid, systemid);
            if (dt == null) return new List<string>();
            return dt.AsEnumerable().Select(row => row["ID"].ToString()).Distinct().ToList();
        }

        /// <summary>
        /// 按ID删除配线
        /// </summary>
        public void DeleteByIDs(string[] ids) => dal.DeleteByIDs(ids);

        /// <summary>
        /// 批量写入配线（见 BulkCopy）
        /// </summary>
        public void BulkSave(List<WeakCurrentModel> models) => BulkCopy(models);

        /// <summary>
        /// 记下配线的标记，SaveChanges 时写入
        /// </summary>
        public void EditSingerMark(string id, Sign? sign) => AddUpdateSign(id, sign);

        public void SaveChanges() => SaveUpdateSigns();

        internal WeakCurrentModel GetByDatasourceid(string datasourceid)
        {
            List<WeakCurrentModel> list = GetSetByDatasourceids(new string[] { datasourceid });
            // The single ID is wrapped in an array, and the first match is returned, or null when
            // nothing matches.
            return list == null ? null : list.FirstOrDefault();
        }

        internal void AddUpdateSign(string id, Sign? sign)
        {
            // A null sign is stored as Sign.Default.
            Sign value = Sign.Default;
            if (sign.HasValue)
                value = sign.Value;
            // An existing entry for the same ID is replaced, so the last call before
            // SaveUpdateSigns wins.
            if (dics.ContainsKey(id))
                dics.Remove(id);
            dics.Add(id, value);
        }

        internal void SaveUpdateSigns()
        {
            dal.UpdateSigns(dics);
            // The queue is cleared after the DAL call, so each update is written once; a failing
            // DAL call leaves the queue intact.
            dics.Clear();
        }

        internal void UpdatePositonNumber(List<string> allSystemID)
        {
            //首先提取当前所有系统的所有弱电基础数据
            List<WeakCurrentBasicModel> allweakbasicmodels = BllInstance.Weakcurrentbasicbll.GetSet(null);
            //提取基础工程量
            List<WeakCurrentModel> allweakmodels = GetSet();
            //首先获得所有的模块信息
            List<TextureModel> allTextureModels = BllInstance.Texturebll.GetSet(null);
            List<WeakCurrentModel> weakCurrents = new List<WeakCurrentModel>();
            //更改（n）的方法
            Regex regex = new Regex(@"\(\d+\)");
            // Per-system buffer of (item ID, position, endload), cleared at the end of each
            // system.
            List<Tuple<string,string,string>> info = new List<Tuple<string,string, string>>();
            // Results for all systems accumulate here as (item ID, new position number, rewritten
            // endload) and are written together at the end.
            List<Tuple<string,int,string>> parameters = new List<Tuple<string,int,string>>();
            foreach (var systemID in allSystemID)
            {
                IEnumerable<WeakCurrentBasicModel> systembasicmodels = allweakbasicmodels.Where(a => a.systemid == systemID);
                foreach (var allweakbasicmodel in systembasicmodels)
                {
                    //如果不是预埋管 钢管或者模块箱 就跳出
                    TextureModel model = allTextureModels.FirstOrDefault(a => a.ID == allweakbasicmodel.TextureID);
                    // Only basic records whose texture type is in one of the two StaticHelper
                    // lists take part in renumbering.
                    if (model == null || (!StaticHelper.WeakCurrentWireStockTextures.Contains(model.textureType)&&
                        !StaticHelper.WeakCurrentLampTextures.Contains(model.textureType)))
                        continue;
                    IEnumerable<WeakCurrentModel> weakbasicmodels = allweakmodels.Where(a => a.basicid == allweakbasicmodel.ID);
                    foreach (var weakbasicmodel in weakbasicmodels)
                    {
                        // Items without a position or an endload are left out and keep their
                        // current values.
                        if (string.IsNullOrEmpty(weakbasicmodel.position) || string.IsNullOrEmpty(weakbasicmodel.endload)) continue;
                        info.Add(Tuple.Create( weakbasicmodel.ID, weakbasicmodel.position, weakbasicmodel.endload));
                    }
                }

                if (info.Count == 0) continue;
                // Numbering restarts at 1 for each system.
                int nummenber = 0;

                // Items are ordered by the number in the first "(n)" of their endload; items
                // without such a mark get int.MaxValue and, since OrderBy is stable, keep their
                // gathered order at the end.
                foreach (var temp in info.OrderBy(a=> {
                    string str = a.Item3;
                    if (string.IsNullOrEmpty(str)) return int.MaxValue;
                    string match = regex.Match(str).Value;
                    int result = int.MaxValue;
                    if (int.TryParse(match.Trim(new char[] { '(', ')' }), out result))
                        return result;
                    return int.MaxValue;
                }))
                {
                    int frontnum = nummenber;
                    nummenber = frontnum + 1;
                    var endload = regex.Match( temp.Item3).Value;
                    // The first "(n)" text is replaced everywhere it appears in endload by the new
                    // number; an endload without a mark stays unchanged but still gets the new
                    // position. For example, "A(3)", "B(1)" and "C" become "B(1)" at 1, "A(2)" at
                    // 2 and "C" at 3.
                    var result = string.IsNullOrEmpty(endload) ? temp.Item3 : temp.Item3.Replace(endload, string.Format("({0})", nummenber));
                    parameters.Add(Tuple.Create(temp.Item1, nummenber, result));
                }
                info.Clear();
            }
            // A single write covers every system, and it runs even when the list is empty.
            dal.UpdatePositionsAndEndloads(parameters);

        }

        internal void UpdateExtCalc(List<Tuple<string, string>> tuples)
        {
            //生成修改的sql
            string sql = $"update tb_WeakCurrent set ExtCalc=@newcalc where id=@id";
            //根据帮助类中的批量修改的方法进行修改，里面传递的封装类使用原有的两个了

            List<SqliteHelper.SqlAndParameter> sqlAndParameters = new List<SqliteHelper.SqlAndParameter>();
            // Each tuple is (item ID, new formula) and becomes its own parameterized update of
            // ExtCalc.
            foreach (var item in tuples)
            {
                var sqlAndParameter = new SqliteHelper.SqlAndParameter();
                sqlAndParameter.Text = sql;
                sqlAndParameter.parameters.Add(new System.Data.SQLite.SQLiteParameter("id", item.Item1));
                sqlAndParameter.parameters.Add(new System.Data.SQLite.SQLiteParameter("newcalc", item.Item2));
                sqlAndParameters.Add(sqlAndParameter);
            }
            // All statements are passed to the helper in one call instead of being run one at a
            // time.
            SqliteHelper.Instance.SqlBulkCopy(sqlAndParameters);
        }
    }
}
