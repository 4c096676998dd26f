/*
 * Stores categorised lookup entries in one SQLite table through a shared helper instance. Entries
 * can be listed by category, fetched by category and name, inserted or deleted. An insert asks the
 * table for the highest order number in that category before it writes. A separate query finds
 * which project records in the water, electrical and low-voltage tables match a set of
 * identifiers.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace ALRELIN._0._1
{
    class SystemDal
    {
        SqliteHelper sqlitehelper;
        SqliteHelper.enum_TableName tableName;

        public SystemDal()
        {
            sqlitehelper = SqliteHelper.Instance;
            tableName = SqliteHelper.enum_TableName.tb_System;
        }

        public System.Data.DataTable GetAll(params string[] ids)
        {
            List<Parameter> list = new List<Parameter>() { };
            // The category filter applies only when exactly one argument is given; with none or
            // several, the query has no conditions and returns every row.
            if (ids.Length == 1)
            {
                list.Add(new Parameter("systemtype", ids[0]));
            }
            var reader = sqlitehelper.GetDataReader(this.tableName, list.ToArray());
            return StaticHelper.GetData(reader);
        }

        public SystemModel GetOne(string systemtype,string name)
        {
            var reader = sqlitehelper.GetDataReader(this.tableName, new Parameter[] { new Parameter("systemtype", systemtype), new Parameter("name", name) });
            var ds = StaticHelper.GetData(reader);
            // Only the first matching row is mapped; a result with no rows gives null.
            if (ds != null && ds.Rows.Count != 0)
            {
                DataRow dr = ds.Rows[0];
                var single = new SystemModel();
                single.ID = dr["ID"].ToString();
                single.name = dr["name"].ToString();
                single.orderID = (int?)dr["orderid"];
                single.systemtype = dr["systemtype"].ToString();
                single.systemtypeorderid = (int)dr["systemtypeorderid"];
                return single;
            }
            return null;
        }

        /// <summary>
        /// Returns the next order number for a category: if the highest is 4, this returns 5. A
        /// category with no rows makes max() yield no value, whose text is empty, so numbering
        /// starts at 1.
        /// </summary>
        int GetMaxOrderID(string SystemType)
        {
            var sql = string.Format("select max(orderID) from {0} where systemtype=@systemtype", this.tableName);
            var para = new SQLiteParameter[1] { new SQLiteParameter("@systemtype", SystemType) };
            object obj = sqlitehelper.GetOnly(sql, para);
            if (!string.IsNullOrEmpty(obj.ToString()))
            {
                return int.Parse(obj.ToString()) + 1;
            }
            else
            {
                return 1;
            }
        }
        
        /// <summary>
        /// Any order number already set on the model is replaced by the next free one in its
        /// category. The values are matched to the table's columns by position, so their order must
        /// follow the table's column order.
        /// </summary>
        public bool Insert(object obj)
        {
            var single = obj as SystemModel;
            var sql = string.Format(@"insert into {0} values (@ID,@name,@orderID,@systemtype,@systemtypeorderid)", this.tableName);
            List<SQLiteParameter> list = new List<SQLiteParameter>() {    new SQLiteParameter("@ID",single.ID),
                    new SQLiteParameter("@name",single.name),
                    new SQLiteParameter("@orderID",GetMaxOrderID(single.systemtype)),
                    new SQLiteParameter("@systemtype",single.systemtype),
                    new SQLiteParameter("@systemtypeorderid",single.systemtypeorderid),};
            return sqlitehelper.ExecuteNonQuery(sql, list.ToArray()) > 0;
        }

 
        /// <summary>
        /// Only the first identifier is deleted and the rest are ignored; at least one must be
        /// passed.
        /// </summary>
        public bool Delete(params string[] ids)
        {
            var sql = @"delete from {0} where ID=@ID";
            sql = string.Format(sql, tableName);
            List<SQLiteParameter> paras = new List<SQLiteParameter>() { new SQLiteParameter("@ID", ids[0]) };
            return sqlitehelper.ExecuteNonQuery(sql, paras.ToArray()) > 0;
        }
        /// <summary>
        /// 是否有满足全部条件的系统
        /// </summary>
        public bool Exists(params Parameter[] parameters)
        {
            return sqlitehelper.IsExists(this.tableName, parameters);
        }

        /// <summary>
        /// 按ID更新系统的名称、类型与顺序
        /// </summary>
        public bool Update(object obj)
        {
            var single = obj as SystemModel;
            var sql = string.Format("update {0} set name=@name,orderID=@orderID,systemtype=@systemtype,systemtypeorderid=@systemtypeorderid where ID=@ID", this.tableName);
            List<SQLiteParameter> list = new List<SQLiteParameter>() {    new SQLiteParameter("@ID",single.ID),
                    new SQLiteParameter("@name",single.name),
                    new SQLiteParameter("@orderID",single.orderID),
                    new SQLiteParameter("@systemtype",single.systemtype),
                    new SQLiteParameter("@systemtypeorderid",single.systemtypeorderid),};
            return sqlitehelper.ExecuteNonQuery(sql, list.ToArray()) > 0;
        }

        /// <summary>
        /// 按ID取系统
        /// </summary>
        public DataTable GetSetbySystemids(params string[] ids)
        {
            var names = ids.Select((e, i) => "@id" + i).ToArray();
            var sql = string.Format("select * from {0} where ID in({1})", this.tableName, string.Join(",", names));
            var reader = sqlitehelper.GetDataReader(sql, ids.Select((e, i) => new SQLiteParameter(names[i], e)).ToArray());
            return StaticHelper.GetData(reader);
        }

        /// <summary>
        /// 由工程ID（灯具所属工程）取系统类型
        /// </summary>
        public DataTable GetSystemTypeByLampIDs(params string[] ids)
        {
            var names = ids.Select((e, i) => "@id" + i).ToArray();
            var sql = string.Format("select s.SystemType from {0} p left join {1} s on s.ID=p.SystemID where p.ID in({2})", SqliteHelper.enum_TableName.tb_Project, this.tableName, string.Join(",", names));
            var reader = sqlitehelper.GetDataReader(sql, ids.Select((e, i) => new SQLiteParameter(names[i], e)).ToArray());
            return StaticHelper.GetData(reader);
        }

        /// <summary>
        /// 删除系统的全部数据（构件、电气、弱电、灯具、工程），系统本身仍可再添加；只处理文件中已有的表
        /// </summary>
        public void Clear(string systemid)
        {
            var tables = sqlitehelper.GetAllTables();
            var projects = string.Format("select ID from {0} where SystemID=@systemid", SqliteHelper.enum_TableName.tb_Project);
            var statements = new List<string[]>
            {
                new[] { "tb_Water", "delete from tb_Water where SystemID=@systemid" },
                new[] { "tb_Electrical", "delete from tb_Electrical where SystemID=@systemid or ProjectID in(" + projects + ")" },
                new[] { "tb_ElectricalBasic", "delete from tb_ElectricalBasic where ProjectID in(" + projects + ")" },
                new[] { "tb_WeakCurrent", "delete from tb_WeakCurrent where basicid in(select ID from tb_WeakBasicCurrent where systemid=@systemid)" },
                new[] { "tb_WeakBasicCurrent", "delete from tb_WeakBasicCurrent where systemid=@systemid" },
                new[] { "tb_Lamps", "delete from tb_Lamps where SystemID=@systemid or SystemID in(" + projects + ")" },
                new[] { "tb_LampsRow", "delete from tb_LampsRow where SystemID=@systemid" },
                new[] { "tb_LampsColumn", "delete from tb_LampsColumn where SystemID=@systemid" },
                new[] { "tb_LampsCells", "delete from tb_LampsCells where SystemID=@systemid" },
                new[] { "tb_Project", "delete from tb_Project where SystemID=@systemid" },
            };
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            foreach (var statement in statements.Where(s => tables.Contains(s[0], System.StringComparer.OrdinalIgnoreCase)))
                transaction.Add(new SqliteHelper.SqlAndParameter(statement[1], new List<SQLiteParameter> { new SQLiteParameter("@systemid", systemid) }));
            sqlitehelper.SqlBulkCopy(transaction);
        }

        /// <summary>
        /// 获取升级后的主构件ID
        /// </summary>
        public DataTable GetAllNews(params string[] elements)
        {
            // Each identifier gets its own named parameter, so two identifiers give "@id0,@id1".
            // The same placeholder list is reused in every in() clause below.
            var names = elements.Select((e, i) => "@id" + i).ToArray();
            var paras = elements.Select((e, i) => new SQLiteParameter(names[i], e)).ToArray();
            var ids = string.Join(",", names);
            // Every project is left-joined to each table, and water rows match on system and
            // project name rather than project ID. A join that finds nothing leaves NULL, and a
            // comparison with NULL is not true, so the where clause keeps only projects with at
            // least one matching record.
            var sql = string.Format(@"select w.ID waterid,ele.ID eleid,elebasic.ProjectID elebasicid,weak.ID weakid,weakbasic.ID weakbasicid,p.SystemType from tb_project p
                                        left join tb_Water w on p.SystemID=w.SystemID and p.name=w.ProjectName and w.ID in({0})
                                        left join tb_Electrical ele on p.ID=ele.ProjectID and ele.ID in({0})
                                        left join tb_ElectricalBasic elebasic on p.ID=elebasic.ProjectID and elebasic.ProjectID in({0})
                                        left join tb_WeakCurrent weak on p.ID=weak.basicid and weak.ID in({0})
                                        left join tb_WeakBasicCurrent weakbasic on p.ID=weakbasic.ID and weakbasic.ID in({0})
                                        where w.ID <>'' or ele.ID<>'' or elebasic.ProjectID<>'' or weak.ID <>'' or weakbasic.ID<>''", ids);
            var reader = this.sqlitehelper.GetDataReader(sql, paras);
            return StaticHelper.GetData(reader);
        }
    }
}
