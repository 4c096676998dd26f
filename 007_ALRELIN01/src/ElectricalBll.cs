/*
 * Turns rows returned by ElectricalDal into ElectricalModel lists, and passes saves, renames,
 * formula edits, drawing re-links and SQLite imports straight through to that DAL. The readers (by
 * parameters, by project IDs, by data source IDs, and the weak-current set) copy the same columns
 * one by one. They differ in which columns they require, how ID, loop and sign are read, and what
 * they return for a null table. Binary columns (endpoint, lines, location, Result) become null
 * when the cell text is empty; otherwise they are cast to byte arrays.
 * GetDBResultByProjectIDsByac06 merges decoded location results from many rows into one dictionary
 * keyed by code.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ALRELIN._0._1
{
    public class ElectricalBll
    {
        /// <summary>
        /// Shared by every method below; each read and write is delegated to this instance.
        /// </summary>
        private ElectricalDal electricalDal;
        /// <summary>
        /// Holds the dictionary assigned through UpdateSignDics, keyed by string.
        /// </summary>
        private Dictionary<string, Sign> Updatesigndic;
        /// <summary>
        /// Write-only setter that replaces Updatesigndic with the caller's dictionary reference;
        /// there is no getter.
        /// </summary>
        public Dictionary<string, Sign> UpdateSignDics
        {
            set { Updatesigndic = value; }
        }

        public ElectricalBll()
        {
            electricalDal = new ElectricalDal();
            UpdateSignDics = new Dictionary<string, Sign>();
        }

        /// <summary>
        /// 删除：第一个参数为配电箱（工程）ID，第二个为序号
        /// </summary>
        public bool Delete(params string[] queryArgs)
        {
            return electricalDal.Delete(queryArgs);
        }

        /// <summary>
        /// 配电箱（工程）下电气管路的ID
        /// </summary>
        public List<string> GetIDsByProjectID(string projectID)
        {
            DataTable dt = electricalDal.GetSet(projectID);
            if (dt == null) return new List<string>();
            return dt.AsEnumerable().Select(row => row["ID"].ToString()).Distinct().ToList();
        }

        /// <summary>
        /// 批量保存配电箱的电气管路（表格的 model 列）
        /// </summary>
        public void ElectricBulk(string projectID, DataTable data, string systemID = null)
        {
            electricalDal.ElectricBulk(projectID, data, systemID);
        }

        /// <summary>
        /// 保存配电箱的回路：先删除该配电箱原有的电气管路，再写入 models
        /// </summary>
        public void SaveBoxLoops(string projectID, List<ElectricalModel> models, string systemID)
        {
            foreach (ElectricalModel model in models)
            {
                if (string.IsNullOrEmpty(model.ID)) model.ID = Guid.NewGuid().ToString();
                model.ProjectID = projectID;
                model.SystemID = systemID;
            }
            electricalDal.Delete(projectID);
            electricalDal.BulkCopy(models);
        }

        /// <summary>
        /// 电气管路的位置结果（见 GetDBResultByProjectIDsByac06）
        /// </summary>
        public Dictionary<string, List<DBResult>> GetLocationResults(params string[] ids)
        {
            return GetDBResultByProjectIDsByac06(ids);
        }

        /// <summary>
        /// 按ID批量修改计算式
        /// </summary>
        internal void UpdateCalcs(List<Tuple<string, string>> updatecalcs)
        {
            foreach (var updatecalc in updatecalcs) electricalDal.UpdateCalcByID(updatecalc.Item1, updatecalc.Item2);
        }

        /// <summary>
        /// 记下电气管路的标记，SaveChanges 时写入
        /// </summary>
        public void EditSingerMark(string id, Sign? sign)
        {
            if (Updatesigndic.ContainsKey(id)) Updatesigndic.Remove(id);
            Updatesigndic.Add(id, sign ?? Sign.Default);
        }

        /// <summary>
        /// 写入记下的标记并清空
        /// </summary>
        public void SaveChanges()
        {
            electricalDal.UpdateSign(Updatesigndic);
            Updatesigndic.Clear();
        }

        /// <summary>
        /// Reads rows for the given parameters and maps each one to an ElectricalModel. A null or
        /// empty table returns a new empty list rather than null, so callers can iterate the result
        /// directly.
        /// </summary>
        public List<ElectricalModel> GetList(params string[] ps)
        {
            DataTable dt = electricalDal.GetSet(ps);
            if (dt == null || dt.Rows.Count == 0) return new List<ElectricalModel>();
            List<ElectricalModel> modellist = new List<ElectricalModel>();
            foreach (DataRow entity in dt.Rows)
            {
                ElectricalModel model = new ElectricalModel();
                // When the result set has no ID column, each model gets a fresh GUID, so reading
                // the same rows twice gives two unrelated IDs for the same row.
                if (dt.Columns.Contains("ID")) model.ID = entity["ID"].ToString();
                else model.ID = System.Guid.NewGuid().ToString();
                // The ProjectID column fills TextureID.
                model.TextureID = entity["ProjectID"].ToString();
                model.SystemID = entity["SystemID"].ToString();
                model.loop = entity["loop"].ToString();
                model.specifications = entity["specifications"].ToString();
                model.endload = entity["endload"].ToString();
                model.Multiple = entity["Multiple"].ToString();
                // A database NULL reads as DBNull, whose ToString is empty, so the field becomes
                // null. Any non-empty value is cast directly to byte[], and that cast throws if
                // the cell holds some other type.
                model.endpoint = string.IsNullOrEmpty(entity["endpoint"].ToString()) ? null : (byte[])entity["endpoint"];
                model.lines = string.IsNullOrEmpty(entity["lines"].ToString()) ? null : (byte[])entity["lines"];
                model.location = string.IsNullOrEmpty(entity["location"].ToString()) ? null : (byte[])entity["location"];
                model.ExtName = entity["ExtName"].ToString();
                model.ExtCalc = entity["ExtCalc"].ToString();
                model.itemName = entity["itemName"].ToString();
                model.position = entity["position"].ToString();
                model.codename = entity["codename"].ToString();
                model.ExtUnit = entity["ExtUnit"].ToString();
                model.Remark = entity["Remark"].ToString();
                model.OrderID = entity["OrderID"].ToString();
                model.oprationType = entity["oprationType"].ToString();
                model.type = entity["type"].ToString();
                // Sign is read only when the column exists; otherwise model.sign keeps its
                // default. A NULL cell maps to 分标段1; any other value goes to StaticHelper.GetSign with
                // an empty first argument and the cell text.
                if (dt.Columns.Contains("Sign"))
                {
                    if (entity["sign"] == null || entity["sign"] == DBNull.Value) model.sign = Sign.分标段1;
                    else
                    {
                        model.sign = StaticHelper.GetSign(string.Empty, entity["sign"].ToString());
                    }
                }
                // Result is optional in this query; when the column is absent, Result is left
                // unset.
                if (dt.Columns.Contains("Result")) model.Result = string.IsNullOrEmpty(entity["Result"].ToString()) ? null : (byte[])entity["Result"];
                modellist.Add(model);
            }
            return modellist;
        }
        /// <summary>
        /// Same mapping as GetList but selected by project IDs. SystemID is not copied, so models
        /// from here keep SystemID at its default.
        /// </summary>
        public List<ElectricalModel> GetSetByProjectIDs(params string[] ps)
        {
            DataTable dt = electricalDal.GetSetByProjectIDs(ps);
            if (dt == null || dt.Rows.Count == 0) return new List<ElectricalModel>();
            List<ElectricalModel> modellist = new List<ElectricalModel>();
            foreach (DataRow entity in dt.Rows)
            {
                ElectricalModel model = new ElectricalModel();
                if (dt.Columns.Contains("ID")) model.ID = entity["ID"].ToString();
                else model.ID = System.Guid.NewGuid().ToString();
                model.TextureID = entity["ProjectID"].ToString();
                // A NULL loop becomes an empty string, the same text DBNull.ToString would give.
                string id = entity["loop"] == null || entity["loop"] == DBNull.Value ? string.Empty : entity["loop"].ToString();
                model.loop = id;
                model.specifications = entity["specifications"].ToString();
                model.endload = entity["endload"].ToString();
                model.Multiple = entity["Multiple"].ToString();
                model.endpoint = string.IsNullOrEmpty(entity["endpoint"].ToString()) ? null : (byte[])entity["endpoint"];
                model.lines = string.IsNullOrEmpty(entity["lines"].ToString()) ? null : (byte[])entity["lines"];
                model.location = string.IsNullOrEmpty(entity["location"].ToString()) ? null : (byte[])entity["location"];
                model.ExtName = entity["ExtName"].ToString();
                model.ExtCalc = entity["ExtCalc"].ToString();
                model.itemName = entity["itemName"].ToString();
                model.position = entity["position"].ToString();
                model.codename = entity["codename"].ToString();
                model.ExtUnit = entity["ExtUnit"].ToString();
                model.Remark = entity["Remark"].ToString();
                model.OrderID = entity["OrderID"].ToString();
                model.oprationType = entity["oprationType"].ToString();
                model.type = entity["type"].ToString();
                if (dt.Columns.Contains("Sign"))
                {
                    if (entity["sign"] == null || entity["sign"] == DBNull.Value) model.sign = Sign.分标段1;
                    else
                    {
                        model.sign = StaticHelper.GetSign(string.Empty, entity["sign"].ToString());
                    }
                }
                if (dt.Columns.Contains("Result"))
                {
                    model.Result = string.IsNullOrEmpty(entity["Result"].ToString()) ? null : (byte[])entity["Result"];
                }
                modellist.Add(model);
            }
            return modellist;
        }
        /// <summary>
        /// 获取工程量名称为大写的项
        /// </summary>
        public DataTable GetSetByProjectNameOrExtName()
        {
            // Returned as the raw DataTable, without mapping to models.
            var entrys = this.electricalDal.GetSetByProjectNameOrExtName();
            return entrys;
        }
        /// <summary>
        /// 根据ID修改工程量名或清单名
        /// </summary>
        public bool UpdateNameOrCalcByIDAndOrderID(string id, string name, string calc, bool IsExt)
        {
            // The id, name, calc and IsExt values pass through unchanged, and the DAL's success
            // flag is returned as is.
            bool result = this.electricalDal.UpdateNameOrCalcByIDAndOrderID(id, name, calc, IsExt);
            return result;
        }
        /// <summary>
        /// 单元格计算式栏修改
        /// </summary>
        public bool UpdateCalcByID(string id, string Calc)
        {
            // Returns the DAL's flag for whether the formula change was written.
            bool b = this.electricalDal.UpdateCalcByID(id, Calc);
            return b;
        }

        /// <summary>
        /// 获取弱电专业设备
        /// </summary>
        public List<ElectricalModel> GetWeakCurrentSet(string proIds = null)
        {
            var dt = electricalDal.GetWeakCurrentSet(proIds);
            if (dt != null)
            {
                var list = new List<ElectricalModel>();
                foreach (DataRow entity in dt.Rows)
                {
                    ElectricalModel model = new ElectricalModel();
                    model.ID = entity["ID"].ToString();
                    model.SystemID = entity["SystemID"].ToString();
                    model.TextureID = entity["ProjectID"].ToString();
                    model.loop = entity["loop"].ToString();
                    model.specifications = entity["specifications"].ToString();
                    model.endload = entity["endload"].ToString();
                    model.Multiple = entity["Multiple"].ToString();
                    model.endpoint = string.IsNullOrEmpty(entity["endpoint"].ToString()) ? null : (byte[])entity["endpoint"];
                    model.lines = string.IsNullOrEmpty(entity["lines"].ToString()) ? null : (byte[])entity["lines"];
                    model.location = string.IsNullOrEmpty(entity["location"].ToString()) ? null : (byte[])entity["location"];
                    model.ExtName = entity["ExtName"].ToString();
                    model.ExtCalc = entity["ExtCalc"].ToString();
                    model.itemName = entity["itemName"].ToString();
                    model.position = entity["position"].ToString();
                    model.codename = entity["codename"].ToString();
                    model.ExtUnit = entity["ExtUnit"].ToString();
                    model.Remark = entity["Remark"].ToString();
                    model.OrderID = entity["OrderID"].ToString();
                    model.oprationType = entity["oprationType"].ToString();
                    model.type = entity["type"].ToString();
                    // Unlike the other readers, sign is stored as bytes and decoded with
                    // StaticHelper.BinaryDeserialize. A null decode falls back to 分标段1; otherwise the object is
                    // cast to Sign, which throws if it is some other type.
                    if (entity["sign"] == null || entity["sign"] == DBNull.Value) model.sign = Sign.分标段1;
                    else
                    {
                        object temp = StaticHelper.BinaryDeserialize((byte[])entity["sign"]);
                        model.sign = temp == null ? Sign.分标段1 : (Sign)temp;
                    }
                    model.Result = string.IsNullOrEmpty(entity["Result"].ToString()) ? null : (byte[])entity["Result"];
                    list.Add(model);
                }
                return list;
            }
            return new List<ElectricalModel>();
        }


        /// <summary>
        /// Maps rows for the given data source IDs. ID, SystemID, sign and Result must all exist as
        /// columns, since they are read without a Contains check. A null table gives an empty list.
        /// </summary>
        public List<ElectricalModel> GetSetByDatasourceids(params string[] datasourceids)
        {
            var dt = electricalDal.GetSetByDatasourceids(datasourceids);
            if (dt == null) return new List<ElectricalModel>();
            List<ElectricalModel> list = new List<ElectricalModel>();
            foreach (DataRow entity in dt.Rows)
            {
                ElectricalModel model = new ElectricalModel();
                model.ID = entity["ID"].ToString();
                model.SystemID = entity["SystemID"].ToString();
                model.TextureID = entity["ProjectID"].ToString();
                model.loop = entity["loop"].ToString();
                model.specifications = entity["specifications"].ToString();
                model.endload = entity["endload"].ToString();
                model.Multiple = entity["Multiple"].ToString();
                model.endpoint = string.IsNullOrEmpty(entity["endpoint"].ToString()) ? null : (byte[])entity["endpoint"];
                model.lines = string.IsNullOrEmpty(entity["lines"].ToString()) ? null : (byte[])entity["lines"];
                model.location = string.IsNullOrEmpty(entity["location"].ToString()) ? null : (byte[])entity["location"];
                model.ExtName = entity["ExtName"].ToString();
                model.ExtCalc = entity["ExtCalc"].ToString();
                model.itemName = entity["itemName"].ToString();
                model.position = entity["position"].ToString();
                model.codename = entity["codename"].ToString();
                model.ExtUnit = entity["ExtUnit"].ToString();
                model.Remark = entity["Remark"].ToString();
                model.OrderID = entity["OrderID"].ToString();
                model.oprationType = entity["oprationType"].ToString();
                model.type = entity["type"].ToString();
                // Here sign is read as text and parsed by StaticHelper.GetSign, not decoded from bytes
                // as in GetWeakCurrentSet.
                if (entity["sign"] == null || entity["sign"] == DBNull.Value) model.sign = Sign.分标段1;
                else
                {
                    model.sign = StaticHelper.GetSign(string.Empty, entity["sign"].ToString());
                }
                model.Result = string.IsNullOrEmpty(entity["Result"].ToString()) ? null : (byte[])entity["Result"];
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public bool Save(BaseModel entity)
        {
            bool result;
            // Existence is tested on ProjectID equal to entity.ID together with the model's
            // OrderID. A match updates the row, and no match inserts a new one. The cast requires
            // entity to be an ElectricalModel for OrderID to be read.
            Parameter[] ps = new Parameter[]
            {
                new Parameter("ProjectID",entity.ID),
                new Parameter("orderID",(entity as ElectricalModel).OrderID)
            };
            if (!electricalDal.Exists(ps)) result = electricalDal.Insert(entity);
            else result = electricalDal.Update(entity);
            return result;
        }

        /// <summary>
        /// 导入到数据源，将数据写入本地sqlite数据
        /// </summary>
        /// <param name="projectPath">sqlite文件路径</param>
        /// <param name="list">数据</param>
        /// <param name="datasourceId">数据源id</param>
        internal void ImportToDBFile(string projectPath, List<ElectricalModel> list, string datasourceId = null)
        {
            // Writes the list into the SQLite file at projectPath; datasourceId is optional and
            // forwarded unchanged.
            this.electricalDal.ImportToDBFile(projectPath, list, datasourceId);
        }
        /// <summary>
        /// 根据工程id获取所有系统名
        /// </summary>
        public List<string> GetSystemIDs(string[] projectIds)
        {
            // Each row's systemid value becomes one string, in table order. A null or empty table
            // gives an empty list, and duplicate names are kept if the query returns them.
            var tb = this.electricalDal.GetSystemIDs(projectIds);
            if (tb == null || tb.Rows.Count == 0) return new List<string>();
            List<string> list = new List<string>();
            foreach (DataRow item in tb.Rows)
            {
                list.Add(item["systemid"].ToString());
            }
            return list;
        }
        /// <summary>
        /// 根据指定的ID修改图纸
        /// </summary>
        public void UpdateTexture(string id, string tectureId, string orderId)
        {
            // The id, the new drawing id and orderId are forwarded unchanged; nothing is returned
            // to report success.
            this.electricalDal.UpdateTexture(id, tectureId, orderId);
        }
        /// <summary>
        /// 根据工程id获取用于生成电力施工图/弱电施工图的数据明细
        /// </summary>
        public System.Data.DataTable GetTableByProjectIDs(params string[] projectIds)
        {
            // Passed through as a DataTable without mapping to models.
            var tb = electricalDal.GetTableByProjectIDs(projectIds);
            return tb;
        }


        /// <summary>
        /// Collects location results for the given projects into one dictionary keyed by code. It
        /// returns null, not an empty dictionary, when the DAL gives no table, so callers must
        /// check for null before iterating.
        /// </summary>
        internal Dictionary<string, List<DBResult>> GetDBResultByProjectIDsByac06(params string[] projectids)
        {
            var tb = electricalDal.GetLocation(projectids);
            if (tb != null)
            {
                var dbdic = new Dictionary<string, List<DBResult>>();
                foreach (System.Data.DataRow row in tb.Rows)
                {
                    // The location cell holds data decoded by StaticHelper.BinaryDeserialize. Rows whose decode
                    // is null or is not an object[] are skipped.
                    var datares = row["location"];
                    if (datares == null || datares == DBNull.Value) continue;
                    var source = StaticHelper.BinaryDeserialize((byte[])datares);
                    if (source == null || !(source is object[])) continue;
                    //经接口处理后的到的结果{dbcode:dbresults}
                    var set = (source as object[]).LastOrDefault() as Dictionary<string, List<DBResult>>;
                    foreach (var kv in set)
                    {
                        // Each code gets its list the first time it appears, so results from
                        // several rows accumulate under one key.
                        if (!dbdic.ContainsKey(kv.Key)) dbdic.Add(kv.Key, new List<DBResult>());
                        foreach (var result in kv.Value)
                        {
                            // Contains uses DBResult equality, so a result already present from an
                            // earlier row is skipped. For example, rows giving A,B and then B,C
                            // under one code leave A,B,C.
                            if (dbdic[kv.Key].Contains(result)) continue;
                            dbdic[kv.Key].Add(result);
                        }
                    }
                }
                // Every key in the returned dictionary has at least one result, because a list is
                // created only while iterating a non-empty source entry.
                return dbdic;
            }
            return null;
        }
    }
}
