/*
 * Converts rows from the lighting-system data layer into SystemModel objects and works out which
 * system type a light belongs to. Listing and detail calls pass straight through to the single
 * SystemDal made in the constructor, and the list methods map each DataRow field by field. Save
 * looks for an existing system by name and system type, then updates or inserts. GetSystemTypeByID
 * first asks the data layer directly and, if that yields nothing, falls back to the shared
 * BllInstance lists of all systems and all lamps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 体系业务操作层
    /// </summary>
    public class SystemBll
    {
        #region 属性集合 - private各机员属性集合
        /// <summary>
        /// 体系数据库操作对象
        /// </summary>
        private SystemDal SystemDalobj = null;

        #endregion

        #region 方法集合
        /// <summary>
        /// 体系业务操作 构造方法
        /// </summary>
        public SystemBll()
        {
            // Every public method goes through this data-layer object, so it is created once here
            // rather than per call.
            SystemDalobj = new SystemDal();
        }

        /// <summary>
        /// 拿 体系集合
        /// </summary>
        /// <param name="items">ID[]</param>
        /// <returns></returns>
        public List<SystemModel> GetSet(params string[] items)
        {
            // A null table from the data layer becomes an empty list below, so callers never
            // receive null.
            var v1 = SystemDalobj.GetAll(items);
            if (v1 != null)
            {
                List<SystemModel> romplist = new List<SystemModel>();
                SystemModel newmode = new SystemModel();
                foreach (DataRow item in v1.Rows)
                {
                    // The (int) casts unbox directly, so orderID and systemtypeorderid must come
                    // back as Int32 values or the cast throws InvalidCastException.
                    newmode = new SystemModel
                    {
                        ID = item["ID"].ToString(),
                        name = item["name"].ToString(),
                        orderID = (int)item["orderID"],
                        systemtype = item["systemtype"].ToString(),
                        systemtypeorderid = (int)item["systemtypeorderid"],
                    };
                    romplist.Add(newmode);
                }

                return romplist;
            }
            return new List<SystemModel>();
        }



        /// <summary>
		/// 保存 （如果有实例则更新，没有实例则新增）
		/// </summary>
		/// <param name="basemodel"></param>
		/// <returns></returns>
		public bool Save(BaseModel basemodel)
        {

            // Existence is keyed on name plus system type, not on ID, so two systems that share a
            // name but differ in type count as separate records.
            Parameter[] parameters = new Parameter[2];

            int i = 0;
            Parameter par = new Parameter("name", basemodel.name);
            parameters[i] = par;

            int index = 1;

            // basemodel must be a SystemModel: with any other BaseModel the as-cast yields null
            // and reading systemtype throws NullReferenceException.
            Parameter par2 = new Parameter("systemtype", (basemodel as SystemModel).systemtype);
            parameters[index] = par2;



            bool succeed;
            //如果有实例则更新，没有实例则新增
            if (SystemDalobj.Exists(parameters))
            {
                succeed = SystemDalobj.Update(basemodel);            //更新
            }
            else
            {
                succeed = SystemDalobj.Insert(basemodel);            //新增
            }

            return succeed;
        }


        /// <summary>
        /// 拿 体系详情
        /// </summary>
        /// <param name="ID">体系类型</param>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public SystemModel GetModel(string ID, string name)
        {
            return SystemDalobj.GetOne(ID, name);
        }

        /// <summary>
        /// 拿 体系详情（按ID）
        /// </summary>
        public SystemModel GetModel(string ID)
        {
            return GetSetbySystemids(ID).FirstOrDefault();
        }

        /// <summary>
        /// 新增体系
        /// </summary>
        public void Insert(List<SystemModel> items)
        {
            foreach (var item in items) SystemDalobj.Insert(item);
        }

        /// <summary>
        /// 更新体系
        /// </summary>
        public void Update(List<SystemModel> items)
        {
            foreach (var item in items) SystemDalobj.Update(item);
        }

        /// <summary>
        /// 删除体系的全部数据
        /// </summary>
        public void Clear(SystemModel model)
        {
            SystemDalobj.Clear(model.ID);
        }

        /// <summary>
        /// 校验体系 方法（）
        /// </summary>
        private bool CheckSystem(SqliteHelper.enum_TableName table)
        {
            // Checks that the table named by the enum value exists, by comparing the enum member's
            // name with every table name the shared SqliteHelper reports.
            var sqliteenv = SqliteHelper.Instance;
            string[] allTables = sqliteenv.GetAllTables();

            var newrompname = table;
            return allTables.Contains(newrompname.ToString());
        }
        /// <summary>
        /// 拿 体系集合
        /// </summary>
        /// <param name="items">ID[]</param>
        /// <returns></returns>
        public List<SystemModel> GetSetbySystemids(params string[] items)
        {
            var _getbackdata = SystemDalobj.GetSetbySystemids(items);

            if (_getbackdata != null)
            {
                List<SystemModel> _wanttoback = new List<SystemModel>();
                SystemModel _newmode;
                foreach (DataRow item in _getbackdata.Rows)
                {
                    _newmode = new SystemModel();

                    _newmode.ID = item["ID"].ToString();
                    _newmode.name = item["name"].ToString();
                    // Same mapping as GetSet, and the same unboxing rule applies to orderid and
                    // systemtypeorderid.
                    _newmode.orderID = (int)item["orderid"];
                    _newmode.systemtype = item["systemtype"].ToString();
                    _newmode.systemtypeorderid = (int)item["systemtypeorderid"];


                    _wanttoback.Add(_newmode);
                }
                return  _wanttoback;
            }
            return new List<SystemModel>();
        }




        /// <summary>
        /// 根据灯具编号拿 体系类型
        /// </summary>
        /// <param name="items">灯具ID集合</param>
        /// <returns></returns>
        public string GetSystemTypeByID(params string[] items)
        {
            // Fast path: the data layer resolves the type from the lamp IDs, and only the first
            // returned row is used even if several lamps match.
            var _getbackdata = SystemDalobj.GetSystemTypeByLampIDs(items);//拿到灯具操作数据

            if (_getbackdata != null && _getbackdata.Rows.Count != 0)
            {
                //如果有获取到数据，就直接返回体系
                return _getbackdata.Rows[0]["SystemType"].ToString();
            }


            SystemModel newsystem;
            // Fallback path: loads every system and every lamp, then resolves only the first ID in
            // items and ignores the rest.
            var systemmodelgetbackdata = BllInstance.Systembll.GetSet();//所有体系

            var lampsmodel = BllInstance.Lampsbll.GetSet().FirstOrDefault(a=>a.ID== items.FirstOrDefault());//拿到对应灯具
            if (lampsmodel == null) return null;
            // A dotted SystemID carries the owning system ID before the first dot, so "S1.3" looks
            // up system "S1". An undotted ID is used as it stands.
            if (lampsmodel.SystemID.Contains('.'))
            {
                //非系统应用灯具
                newsystem = systemmodelgetbackdata.FirstOrDefault(a => a.ID == lampsmodel.SystemID.Split('.').FirstOrDefault());
            }
            else
            {
                //系统应用灯具
                newsystem = systemmodelgetbackdata.FirstOrDefault(a => a.ID == lampsmodel.SystemID);
            }
            // Returns null either when no lamp matches the first ID or when its system ID matches
            // no loaded system.
            if (newsystem == null) return null;

            return newsystem.systemtype;
        }
        #endregion


    }
}
