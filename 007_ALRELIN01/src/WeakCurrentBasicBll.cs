/*
 * Lists, saves, fetches, deletes and reorders low-voltage base records by passing each call to one
 * WeakCurrentBasicDal instance and turning returned DataRows into WeakCurrentBasicModel objects.
 * DeleteSwitchboard ties the records together. It matches base records by system and texture, then
 * finds their specification records, and passes both ID sets on to Projectbll and Weakcurrentbll.
 * Per-texture update markers live only in this instance's dictionary.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;


namespace ALRELIN._0._1
{
    public class WeakCurrentBasicBll
    {
        /// <summary>
        /// Every data call in this class goes through this one instance.
        /// </summary>
        private WeakCurrentBasicDal dal = new WeakCurrentBasicDal();
        /// <summary>
        /// Holds at most one marker per texture ID, because RecordSign replaces any existing entry.
        /// </summary>
        private Dictionary<string, Sign> UpdateSignDics = new Dictionary<string, Sign>();
        
        /// <summary>
        /// With no SystemID, no parameter is added and the dal receives an empty array. A null
        /// table gives null rather than an empty list, so callers must check for it.
        /// </summary>
        public List<WeakCurrentBasicModel> GetSet(string SystemID = null)
        {
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            if (!string.IsNullOrEmpty(SystemID)) ps.Add(new SQLiteParameter("SystemID", SystemID));
            var dt = dal.GetSet(ps.ToArray());
            if (dt == null) return null;
            else
            {
                List<WeakCurrentBasicModel> li = new List<WeakCurrentBasicModel>();
                foreach (DataRow item in dt.Rows)
                {
                    WeakCurrentBasicModel model = StaticHelper.DataRowToWeakCurrentBasicModel(item);
                    li.Add(model);
                }
                return li;
            }
        }

        /// <summary>
        /// Existence is judged by the system ID and texture ID pair, not by the model's ID. A model
        /// with a new ID but an existing pair therefore updates that row.
        /// </summary>
        public void Save(WeakCurrentBasicModel model)
        {
            if (!dal.Exists(model.systemid, model.TextureID)) dal.Insert(model);
            else dal.Update(model);
        }

        public WeakCurrentBasicModel GetModel(string SystemId, string BasicId)
        {
            
                DataRow dr = dal.GetModel(SystemId, BasicId);
                WeakCurrentBasicModel m = StaticHelper.DataRowToWeakCurrentBasicModel(dr);
                return m;
            
        }

        /// <summary>
        /// 获取二维数组，systemid和textureid
        /// </summary>
        public object[] GetSystemIDsAndTextureIDs(params string[] systemids)
        {
            DataTable dt = dal.GetSystemIDsAndTextureIDs(systemids);
            // No rows gives null, not two empty lists.
            if (dt == null || dt.Rows.Count == 0) return null;
            List<string> li = new List<string>();
            List<string> li2 = new List<string>();
            // The two lists are de-duplicated separately in first-seen order, so their positions
            // do not pair up. For example, rows (S1,T1), (S1,T2) and (S2,T1) give [S1,S2] and
            // [T1,T2].
            foreach (DataRow item in dt.Rows)
            {
                var bx = item["systemid"];
                var by = item["textureid"];
                if (bx != null)
                    if (!li.Contains(bx.ToString())) li.Add(bx.ToString());
                if (by != null)
                    if (!li2.Contains(by.ToString())) li2.Add(by.ToString());
            }
            return new object[] { li, li2 };
        }

        public void Delete(string BasicId)
        {
            dal.Delete(BasicId);
        }

        public void BulkCopy(List<WeakCurrentBasicModel> models)
        {
            dal.BulkCopy(models);
        }

        /// <summary>
        /// 将被覆盖的配线条数：系统中这些材质的图元下、这些规格的配线
        /// </summary>
        public int GetSwitchboard(string systemid, Dictionary<string, List<string>> DicTextureIDandSpecificationName)
        {
            var weakcurrentbasics = this.GetSet();
            var weakcurrentTextures = BllInstance.Weakcurrentbll.GetSet();
            int count = 0;
            foreach (var item in DicTextureIDandSpecificationName)
            {
                var firstweakcurrentbasicmodel = weakcurrentbasics.FirstOrDefault(a => a.systemid == systemid && a.TextureID == item.Key);
                if (firstweakcurrentbasicmodel == null) continue;
                count += weakcurrentTextures.Count(a => a.basicid == firstweakcurrentbasicmodel.ID && item.Value.Contains(a.specifications));
            }
            return count;
        }

        public string GetTexutreID(string basicid) => dal.GetTextureId(basicid);

        public void UpdateBasicNameByID(string id, string name) => dal.UpdateName(id, name);

        public void UpdateSystemID(string projectid, string newsystemid) => dal.UpdateSystemID(projectid, newsystemid);

        public void UpdateTexture(string systemid, string oldtextureid, string newtextureid) => dal.UpdateTexture(systemid, oldtextureid, newtextureid);

        /// <summary>
        /// 记下图元的标记，SaveChanges 时写入
        /// </summary>
        public void EditSingerMark(string id, Sign? sign) => RecordSign(id, sign);

        /// <summary>
        /// 写入记下的标记并清空
        /// </summary>
        public void SaveChanges()
        {
            dal.UpdateSigns(UpdateSignDics);
            UpdateSignDics.Clear();
        }

        public void DeleteSwitchboard(string systemid, Dictionary<string, List<string>> DicTextureIDandSpecificationName)
        {
            // Both collections are full snapshots taken once, before any deletion, and every
            // lookup below searches them in memory.
            var weakcurrentbasics = this.GetSet();
            var weakcurrentTextures = BllInstance.Weakcurrentbll.GetSet();
            List<string> lstweakcurrentbasics = new List<string>();
            List<string> lstweakcurrent = new List<string>();
            foreach (var item in DicTextureIDandSpecificationName)
            {
                // Only the first base record matching this system and texture is used. A key with
                // no match is skipped together with all its specification names.
                var firstweakcurrentbasicmodel = weakcurrentbasics.FirstOrDefault(a => a.systemid == systemid &&
                a.TextureID == item.Key);
                //先判断是否存在
                if (firstweakcurrentbasicmodel == null) continue;
                lstweakcurrentbasics.Add(firstweakcurrentbasicmodel.ID);
                foreach (var specificationname in item.Value)
                {
                    // A specification name with no record under this base ID is dropped. Repeated
                    // names add the same ID more than once.
                    WeakCurrentModel firstweakcurrentmodel = weakcurrentTextures.FirstOrDefault(a =>
                    a.basicid == firstweakcurrentbasicmodel.ID &&
                    a.specifications == specificationname);
                    if (firstweakcurrentmodel == null) continue;
                    else lstweakcurrent.Add(firstweakcurrentmodel.ID);
                }

            }

            // The base IDs and specification record IDs collected above are handed on to
            // Projectbll and Weakcurrentbll respectively.
            BllInstance.Projectbll.HandleProjectIDs(lstweakcurrentbasics.ToArray());
            BllInstance.Weakcurrentbll.DeleteByIDs(lstweakcurrent.ToArray());

            List<string> lst = new List<string>();
            List<string> deleteweakcurrentids = new List<string>();
            foreach (var deleteweakcurrentid in lstweakcurrent)
            {
                var m = weakcurrentTextures.FirstOrDefault(a => a.ID == deleteweakcurrentid);
                if (m == null)
                {
                    if (deleteweakcurrentids.Contains(deleteweakcurrentid)) continue;
                    deleteweakcurrentids.Add(deleteweakcurrentid);
                }
            }
            this.DeleteWeakCurrents(deleteweakcurrentids.ToArray());
        }
        private void DeleteWeakCurrents(string[] p)
        {
            dal.DeleteByIds(p);
        }
        public void DeleteSwitchboard(string deleteBasicId)
        {
            dal.DeleteSwitchboard(deleteBasicId);
        }

        //设置OrderID顺序
        public void ResetOrderID(string SystemID)
        {
            dal.ResetOrderID(SystemID);
        }
        internal void RecordSign(string textureid, Sign? UpdateSignList)
        {
            var sign = Sign.Default;
            // A null argument stores Sign.Default.
            if (UpdateSignList.HasValue) sign = UpdateSignList.Value;
            // Removing first means a repeated texture ID overwrites its marker instead of throwing
            // on a duplicate key.
            if (this.UpdateSignDics.ContainsKey(textureid)) this.UpdateSignDics.Remove(textureid);
            this.UpdateSignDics.Add(textureid, sign);
        }
        internal string GetFirstIDByTextureID(string textureid)
        {
            // Returns the dal's string for this texture ID unchanged.
            var firstWeakCurrentbasicid = this.dal.GetFirstIDByTextureID(textureid);
            return firstWeakCurrentbasicid;
        }
    }
}
