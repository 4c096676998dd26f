/*
 * Keeps settings as key, value and remark rows in the tb_Config table through the shared SQLite
 * helper. The constructor creates the table before any read or write. GetOnly reads one value by
 * key. Save replaces a key's row by deleting it and inserting it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace ALRELIN._0._1
{
    /// <summary>
    /// 相关配置（数据存储）
    /// </summary>
    public class ConfigDal
    {
        SqliteHelper SQLiteHelper = SqliteHelper.Instance;
        public ConfigDal()
        {
            // Runs on every helper reload, so the table is set up again after each reload.
            SQLiteHelper.AgainLoadEvent += () =>
            {
                SQLiteHelper.CreateTable(SqliteHelper.enum_TableName.tb_Config, new string[][]
                {
                    new string[]{"key","varchar","(1024)" },
                    new string[]{"value","varchar","(20480)" },
                    new string[]{"remark","varchar","(2000)" },
                });
            };
            // Raising the event here creates the table right away instead of at the next reload.
            SQLiteHelper.OnAgainLoad();
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public object GetOnly(string a)
        {
            string sql = $"select value from {(nameof(SqliteHelper.enum_TableName.tb_Config))} where key=@key";
            var p1 = a;
            // A null or empty key is refused before any query runs.
            if (string.IsNullOrEmpty(p1)) throw new NullReferenceException("查询的参数 @key 为空!");
            List<System.Data.SQLite.SQLiteParameter> listparam = new List<System.Data.SQLite.SQLiteParameter>();
            listparam.Add(new System.Data.SQLite.SQLiteParameter("key", p1));
            var value = SQLiteHelper.GetOnly(sql, listparam.ToArray());
            return value;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        public void Save(string a, string b,string c)
        {
            // a is the key, b the value and c the remark.
            var p1 =a;
            var p2 = b;
            var p3 = c;

            List<SqliteHelper.SqlAndParameter> allModel = new List<SqliteHelper.SqlAndParameter>();
            
            {
                // Deleting first leaves one row per key, whether or not the key already existed.
                string sql = string.Format("delete from {0} where key=@key",SqliteHelper.enum_TableName.tb_Config);
                List<System.Data.SQLite.SQLiteParameter> listparam = new List<System.Data.SQLite.SQLiteParameter>();
                listparam.Add(new System.Data.SQLite.SQLiteParameter("key", p1));
                allModel.Add(new SqliteHelper.SqlAndParameter(sql, listparam));
            }


            {
                // No column names are listed, so the values must follow the key, value, remark
                // order from the constructor.
                string sql = string.Format("insert into {0} values(@key,@value,@remark)", SqliteHelper.enum_TableName.tb_Config);
                List<System.Data.SQLite.SQLiteParameter> listparam = new List<System.Data.SQLite.SQLiteParameter>();
                listparam.Add(new System.Data.SQLite.SQLiteParameter("key", p1));
                listparam.Add(new System.Data.SQLite.SQLiteParameter("value", p2));
                listparam.Add(new System.Data.SQLite.SQLiteParameter("remark", p3));
                allModel.Add(new SqliteHelper.SqlAndParameter(sql, listparam));
            }
            // Both statements go to the helper together, the delete before the insert.
            SQLiteHelper.SqlBulkCopy(allModel);
        }
    }
}
