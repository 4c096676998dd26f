/*
 * Reads and writes each project's electrical settings row through the shared SqliteHelper
 * instance. The constructor registers Clear to run whenever the helper raises AgainLoad, then
 * raises that event at once; Clear creates the table in the new file if it is missing there.
 * Reads return raw DataTable or DataRow results. Update writes one model back, Insert adds one. BulkInsert rewrites only the sign column for many projects. GetSystemIDs maps
 * project or electrical item IDs to the systems that own them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SQLite;
using Jalrelio;
namespace ALRELIN._0._1
{
    public partial class ElectricalBasicDal
    {
        SqliteHelper helper;
        /// <summary>
        /// Settings table that every query here reads or writes, unless it names another table.
        /// </summary>
        SqliteHelper.enum_TableName tableName;
        public ElectricalBasicDal()
        {
            this.helper = SqliteHelper.Instance;
            tableName = SqliteHelper.enum_TableName.tb_ElectricalBasic;
            helper.AgainLoad+=()=>{
                 Clear();
            };
            helper.OnAgainLoad();
        }
        /// <summary>
        /// 数据源切换后：表不存在时建表
        /// </summary>
        void Clear()
        {
            helper.CreateTable(tableName, new string[][]
            {
                new string[] { "ProjectID", "varchar", "(36)" },
                new string[] { "startpoint", "blob", "(204800)" },
                new string[] { "layer1", "varchar", "(200)" },
                new string[] { "layer2", "varchar", "(200)" },
                new string[] { "layer3", "varchar", "(200)" },
                new string[] { "layer4", "varchar", "(200)" },
                new string[] { "layer5", "varchar", "(200)" },
                new string[] { "layer6", "varchar", "(200)" },
                new string[] { "layer7", "varchar", "(200)" },
                new string[] { "layerHeight", "varchar", "(200)" },
                new string[] { "Multiple", "varchar", "(2000)" },
                new string[] { "Retain", "varchar", "(2000)" },
                new string[] { "sign", "varchar", "(1024)" },
            });
        }

        /// <summary>
        /// 配电箱设置行；不给工程ID时为全部
        /// </summary>
        public DataTable GetSet(params string[] projectIDs)
        {
            var parameters = new List<SQLiteParameter>();
            string sql = $"select * from {tableName}";
            if (projectIDs != null && projectIDs.Length > 0)
                sql += " where ProjectID in(" + string.Join(",", projectIDs.Select((id, i) => "@id" + i)) + ")";
            if (projectIDs != null) parameters.AddRange(projectIDs.Select((id, i) => new SQLiteParameter("id" + i, id)));
            return helper.GetDataReader(sql, parameters.ToArray()).ToDataTable();
        }

        /// <summary>
        /// 新增一个配电箱的设置（ProjectID 取自 model.ID）
        /// </summary>
        public bool Insert(ElectricalBasicModel item)
        {
            var sql = $"insert into {tableName} (ProjectID,layerHeight,Retain,startpoint,Multiple,layer1,layer2,layer3,layer4,layer5,layer6,layer7,sign) values (@ProjectID,@layerHeight,@Retain,@startpoint,@Multiple,@layer1,@layer2,@layer3,@layer4,@layer5,@layer6,@layer7,@sign)";
            var parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter("ProjectID", item.ID));
            parameters.Add(new SQLiteParameter("layerHeight", item.layerHeight));
            parameters.Add(new SQLiteParameter("Retain", item.Retain));
            parameters.Add(new SQLiteParameter("startpoint", item.startpoint));
            parameters.Add(new SQLiteParameter("Multiple", item.Multiple));
            for (int i = 1; i <= 7; i++)
            {
                parameters.Add(new SQLiteParameter($"layer{i}", item.layers != null ? item.layers[i - 1] : null));
            }
            parameters.Add(new SQLiteParameter("sign", item.sign));
            return helper.ExecuteNonQuery(sql, parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 删除配电箱的设置
        /// </summary>
        public bool Delete(params string[] projectIDs)
        {
            var sql = $"delete from {tableName} where ProjectID in(" + string.Join(",", projectIDs.Select((id, i) => "@id" + i)) + ")";
            return helper.ExecuteNonQuery(sql, projectIDs.Select((id, i) => new SQLiteParameter("id" + i, id)).ToArray()) > 0;
        }

        public DataTable GetSetBySystemID(string systemID)
        {
            // The where condition on p.systemid removes settings rows that have no matching
            // project, so only rows joined to a project in this system come back.
            string sql = $@"select basic.*,p.name,p.orderid,p.Multiplelocation from {tableName} basic
                                        left join {SqliteHelper.enum_TableName.tb_Project} p on basic.projectid=p.id
                                        where p.systemid=@systemid";
            SQLiteParameter[] parameters = new SQLiteParameter[]
            {
                new SQLiteParameter("systemid",systemID)
            };
            var dataReader = helper.GetDataReader(sql, parameters);
            return dataReader.ToDataTable();
        }


        public DataRow GetModel(params string[] projectIDs)
        {
            List<Parameter> parameters = new List<Parameter>();
            // The ProjectID filter is added only for exactly one ID; with none or several IDs no
            // filter parameter is passed, and the first row returned is used.
            if (projectIDs!= null && projectIDs.Length==1)
            {
                parameters.Add(new Parameter("ProjectID",projectIDs[0]));
            }
            var dataReader = helper.GetDataReader(tableName, parameters.ToArray());
            DataTable data = dataReader.ToDataTable();
            if (data == null || data.Rows.Count == 0)
            {
                return null;
            }
            return data.Rows[0];
        }

        public bool Update(object model)
        {
            // The as cast yields null for any other type, and reading item.ID then throws
            // NullReferenceException.
            var item = model as ElectricalBasicModel;
            var sql = $"update {tableName} set layerHeight=@layerHeight,Retain=@Retain,startpoint=@startpoint,Multiple=@Multiple,layer1=@layer1,layer2=@layer2,layer3=@layer3,layer4=@layer4,layer5=@layer5,layer6=@layer6,layer7=@layer7,sign=@sign where ProjectID=@ProjectID";
            var parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter("ProjectID", item.ID));
            parameters.Add(new SQLiteParameter("layerHeight", item.layerHeight));
            parameters.Add(new SQLiteParameter("Retain", item.Retain));
            parameters.Add(new SQLiteParameter("startpoint", item.startpoint));
            parameters.Add(new SQLiteParameter("Multiple", item.Multiple));
            // layer1..layer7 come from layers[0]..layers[6], so a non-null layers array needs at
            // least seven entries; a null array writes null into all seven columns.
            for (int i = 1; i <= 7; i++)
            {
                parameters.Add(new SQLiteParameter($"layer{i}", item.layers != null?item.layers[i-1]:null));
            }
            parameters.Add(new SQLiteParameter($"sign", item.sign));

            // True only when a row with this ProjectID already existed; a missing row is not
            // inserted.
            bool r = helper.ExecuteNonQuery(sql, parameters.ToArray()) > 0;

            return r;
        }

        public DataTable GetSystemIDs(params string[] ids)
        {
            // For ids {"a","b"} this builds "@id0,@id1", bound by the matching parameters named
            // id0 and id1.
            var inList = string.Join(",", ids.Select((id, i) => "@id" + i));
            var sql = $"select systemid from {SqliteHelper.enum_TableName.tb_Project} where id in({inList}) group by systemid";
            var data1 = helper.GetDataReader(sql, ids.Select((id, i) => new SQLiteParameter("id" + i, id)).ToArray());
            var dt1 = data1.ToDataTable();
            // The same IDs are looked up as electrical item IDs, and each item's system is found
            // through its project.
            sql = $"select p.systemid from {SqliteHelper.enum_TableName.tb_Electrical} ele left join {SqliteHelper.enum_TableName.tb_Project} p on p.id=ele.projectid where ele.id in({inList}) group by p.systemid";
            var data2 = helper.GetDataReader(sql, ids.Select((id, i) => new SQLiteParameter("id" + i, id)).ToArray());
            var dt2 = data2.ToDataTable();
            // Rows from both queries are appended without merging, so a system found by both
            // appears twice; each query groups only its own results.
            DataTable To = new DataTable();
            To.Columns.Add("SystemID");
            if (dt1 != null)
            {
                foreach (DataRow item in dt1.Rows)
                {
                    var backItem = To.Rows.Add(item.ItemArray);
                }
            }
            if (dt2 != null)
            {
                foreach (DataRow item in dt2.Rows)
                {
                    var backItem = To.Rows.Add(item.ItemArray);
                }

            }

            return To;
        }
        internal void BulkInsert(Dictionary<string, Sign> signDic)
        {
            var sql = $"update {tableName} set sign=@sign where projectid=@id";
            var parameters = new List<SqliteHelper.SqlAndParameter>();
            foreach (var item in signDic)
            {
                var origiSign = item.Value;
                origiSign = origiSign == null?Sign.Default:origiSign;
                var containsFresh = origiSign.HasFlag(Sign.需重新刷新);
                // Runs once when the refresh flag is set, and the XOR clears it, so that flag is
                // never stored.
                for (int i = 0; i < (containsFresh ? 1 : 0); i++)
                {
                    origiSign ^= Sign.需重新刷新;
                }
                var p = new List<SQLiteParameter>();
                p.Add(new SQLiteParameter("id",item.Key));
                // A sign left at Default is stored as null rather than as its value.
                if (origiSign == Sign.Default)
                    p.Add(new SQLiteParameter("sign", null));
                else
                    p.Add(new SQLiteParameter("sign", origiSign));
                parameters.Add(new SqliteHelper.SqlAndParameter(sql,p));
            }
            // All per-project updates are handed to the helper in one call.
            helper.SqlBulkCopy(parameters);
        }

        /// <summary>
        /// Keys a model by ID, the same value Update binds as ProjectID.
        /// </summary>
        static Func<ElectricalBasicModel, string> cacheKeyHandle = a => a.ID;
    }
}
