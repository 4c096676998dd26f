/*
 * Keeps lighting fixtures as one serialized list per system and rebuilds them by deserializing
 * each row's "lamps" bytes. Fill splits fixtures by SystemID and hands each group to the data
 * layer; GetSet flattens every system's list into one, and GetSystemIDs searches those lists for
 * given fixture IDs. UpdateCalcs chains these: it loads everything, overwrites cell values, then
 * writes each system back through Fill. UpdateSignDics holds at most one Sign per system ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 灯具
    /// </summary>
    public class LampsBll
    {
        private LampsDal _dal;
        private Dictionary<string, Sign> m_UpdateSignDics;
        public Dictionary<string, Sign> UpdateSignDics
        {
            get
            {
                return m_UpdateSignDics;
            }
            set
            {
                m_UpdateSignDics = value;
            }
        }
        /// <summary>
        /// 初始化对象
        /// </summary>
        public LampsBll()
        {
            _dal = null;
            _dal = new LampsDal();

            // The local shares the property's name, so the property is assigned only through
            // "this." on the next line.
            var UpdateSignDics = new Dictionary<string, Sign>();

            this.UpdateSignDics = UpdateSignDics;
        }
        /// <summary>
        /// 填充
        /// </summary>
        public void Fill(List<LampsModel> lampses)
        {
            #region 验证
            // Null or empty input writes nothing, so it never reaches the data layer with an empty
            // list.
            if (lampses == null || lampses.Count == 0) return;
            #endregion
            #region 数据操作
            var ls = lampses;
            // For example, fixtures with SystemIDs A, A and B produce two calls: a list of two for
            // A and a list of one for B.
            var fc = ls.GroupBy(a => a.SystemID);
            foreach (var item in fc)
            {
                _dal.SerializableBySystemID(item.Key, item.ToList());
            }
            #endregion
        }
        /// <summary>
        /// 通过系统ID获取设计的数据集
        /// </summary>
        public List<LampsModel> GetSetBySystemID(string id)
        {
            // Returns null, not an empty list, when the table is absent, and the as-casts also
            // yield null if the bytes do not hold a List<LampsModel>, so callers must check.
            if (!SqliteHelper.Instance.IsExists(SqliteHelper.enum_TableName.tb_Lamps)) return null ;

            var lamps = _dal.GetSetBySystemID(id);

            var obj = StaticHelper.Util_DeserializeToObject(lamps as byte[]) as List<LampsModel>;
            return obj;
        }
        /// <summary>
        /// 获取所有系统的灯具数据
        /// </summary>
        public List<LampsModel> GetSet()
        {
            var dt = this._dal.GetSet();
            if (dt == null || dt.Rows.Count == 0)
            {
                return new List<LampsModel>();
            }
            var lampses = new List<LampsModel>();

            foreach (DataRow dr in dt.Rows)
            {
                var lampsObj = StaticHelper.Util_DeserializeToObject(dr["lamps"] as byte[]) as List<LampsModel>;
                // Lists are appended in table row order; each fixture keeps its own SystemID,
                // which UpdateCalcs relies on to regroup them.
                lampses.AddRange(lampsObj);
            }

            return lampses;
        }
        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="systemid">系统ID，注意是系统ID，不是灯具id</param>
        public bool Clear(string systemid)
        {
            return _dal.Clear(systemid);
        }
        /// <summary>
        /// 通过灯具的ID数组获取系统ID集合
        /// </summary>
        /// <returns>系统ID的ID集合,注意不是灯具的id，而是系统的ID</returns>
        public List<string> GetSystemIDs(string[] ids)
        {
            DataTable dt = _dal.GetSet();
            if (dt == null || dt.Rows.Count == 0) return new List<string>();
            var re = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                var systemid = dr["systemid"].ToString();
                var lamps = StaticHelper.Util_DeserializeToObject(dr["lamps"] as byte[]);
                if (lamps == null) continue;
                var lampsModel = lamps as List<LampsModel>;
                if (lampsModel == null) continue;
                // A system ID is added once even when several requested IDs match it; for example,
                // ids L1 and L2 both in system S give just [S], and the result follows row order.
                for (Int32 i = 0; i < ids.Length; i++)
                {
                    var id = ids[i];
                    var b = lampsModel.FirstOrDefault(a => a.ID == id);
                    if (b != null)
                        if (!re.Contains(systemid))
                            re.Add(systemid);
                }
            }
            return re;
        }
        /// <summary>
        /// 是否保存了该系统（或 系统ID.材质ID）的灯具
        /// </summary>
        public bool IsExists(string systemID)
        {
            return _dal.IsExists(systemID);
        }

        /// <summary>
        /// 记下灯具的标记，SaveChanges 时写入
        /// </summary>
        public void EditSingerMark(string id, Sign? sign)
        {
            SetUpdateSign(id, sign);
        }

        /// <summary>
        /// 把记下的标记写入对应ID（或系统ID）的灯具，再按系统写回，然后清空
        /// </summary>
        public void SaveChanges()
        {
            if (UpdateSignDics.Count == 0) return;
            List<LampsModel> lamps = this.GetSet();
            var changed = new List<string>();
            foreach (var lamp in lamps)
            {
                string key = UpdateSignDics.ContainsKey(lamp.ID ?? string.Empty) ? lamp.ID : UpdateSignDics.ContainsKey(lamp.SystemID ?? string.Empty) ? lamp.SystemID : null;
                if (key == null) continue;
                lamp.sign = UpdateSignDics[key];
                if (!changed.Contains(lamp.SystemID)) changed.Add(lamp.SystemID);
            }
            foreach (var item in lamps.Where(a => changed.Contains(a.SystemID)).GroupBy(a => a.SystemID))
            {
                this.Fill(item.ToList());
            }
            UpdateSignDics.Clear();
        }

        internal void SetUpdateSign(string systemID, Sign? UpdateSignDic)
        {
            Sign sign = new Sign();
            // A null argument stores a default Sign.
            if (UpdateSignDic.HasValue) sign = UpdateSignDic.Value;
            // Dictionary.Add throws on an existing key, so any earlier entry is removed first,
            // making this a replace.
            if (this.UpdateSignDics.ContainsKey(systemID))
            {
                this.UpdateSignDics.Remove(systemID);
            }
            this.UpdateSignDics.Add(systemID, sign);
        }
        internal void UpdateCalcs(List<Tuple<string, string>> updatecalcs)
        {
            // Works on freshly deserialized copies, so the changes below reach storage only when
            // Fill writes them back.
            List<LampsModel> lamps = this.GetSet();
            foreach (var updatecalc in updatecalcs)
            {
                // Only the first fixture with a matching ID is changed; IDs with no fixture here
                // are skipped.
                var one = lamps.FirstOrDefault(a => a.ID == updatecalc.Item1);
                if (one == null)
                {
                    continue;
                }
                one.cellValue = updatecalc.Item2;
            }
            var err = lamps.GroupBy(a => a.SystemID);
            // Every loaded system is rewritten, including systems with no changed fixture; each
            // group holds one SystemID, so each Fill call writes exactly one system.
            foreach (var item in err)
            {
                this.Fill(item.ToList());
            }
        }
    }
}
