/*
 * Keeps named settings as name, data and creation-time rows in the tb_Setting table through the
 * shared SQLite helper. The constructor creates the table in every file the helper is pointed at.
 * GetOnly reads the data of one name; Save replaces a name's row by deleting it and inserting it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 参数设置（数据存储）
    /// </summary>
    public class SettingDal
    {
        SqliteHelper sqliteHelper = SqliteHelper.Instance;
        public SettingDal()
        {
            sqliteHelper.AgainLoad += () =>
            {
                sqliteHelper.CreateTable(SqliteHelper.enum_TableName.tb_Setting, new string[][]
                {
                    new string[]{"name","varchar","(1024)" },
                    new string[]{"data","blob","(2048000)" },
                    new string[]{"createdatetime","datetime" },
                });
            };
            sqliteHelper.OnAgainLoad();
        }

        /// <summary>
        /// 获取参数数据
        /// </summary>
        public object GetOnly(string name)
        {
            string sql = string.Format("select data from {0} where name=@name", SqliteHelper.enum_TableName.tb_Setting);
            return sqliteHelper.GetOnly(sql, new SQLiteParameter("name", name));
        }

        /// <summary>
        /// 保存参数数据
        /// </summary>
        public void Save(string name, byte[] data)
        {
            List<SqliteHelper.SqlAndParameter> allModel = new List<SqliteHelper.SqlAndParameter>();
            allModel.Add(new SqliteHelper.SqlAndParameter(string.Format("delete from {0} where name=@name", SqliteHelper.enum_TableName.tb_Setting),
                new List<SQLiteParameter> { new SQLiteParameter("name", name) }));
            allModel.Add(new SqliteHelper.SqlAndParameter(string.Format("insert into {0} values(@name,@data,@createdatetime)", SqliteHelper.enum_TableName.tb_Setting),
                new List<SQLiteParameter> { new SQLiteParameter("name", name), new SQLiteParameter("data", data), new SQLiteParameter("createdatetime", DateTime.Now) }));
            sqliteHelper.SqlBulkCopy(allModel);
        }
    }
}
