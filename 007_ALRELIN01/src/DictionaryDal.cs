/*
 * Stores typed key/value entries in a SQLite table through the shared SqliteHelper instance, and
 * each entry is identified by its type and key pair. The constructor attaches a handler that
 * builds the table from a column list and then calls OnAgainLoad, so table setup runs through the
 * same path as later reloads. Reads return the first matching row. Saves replace an entry by
 * deleting and inserting in one batch, and deletes remove by the same type and key filter.
 */
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    public class DictionaryDal
    {
        private SqliteHelper sqlh;
        /// <summary>
        /// Table enum that every statement formats into its SQL text with string.Format.
        /// </summary>
        private SqliteHelper.enum_TableName tbname;

        public DictionaryDal()
        {
            sqlh = SqliteHelper.Instance;
            tbname = SqliteHelper.enum_TableName.tb_Dictionary;
            // The handler is attached before OnAgainLoad is called, so the table creation in
            // sqlh_OnAgainLoad is wired up ahead of that call.
            sqlh.AgainLoad+=new SqliteHelper.AgainLoadHandle(sqlh_OnAgainLoad);
            sqlh.OnAgainLoad();
        }

        void sqlh_OnAgainLoad()
        {
            string[][] col=GetcolDictionary();
            sqlh.CreateTable(tbname, col);
        }

        /// <summary>
        /// Each entry holds a column name, an SQL type and a length suffix. The order type, key,
        /// value, remark is the order that the positional insert in Save relies on.
        /// </summary>
        private string[][] GetcolDictionary()
        {
            List<string[]> cols = new List<string[]>();
            var tmpcol = new string[] { "type", "varchar", "(200)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "key", "varchar", "(1024)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "value", "blob", "(204800)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "remark", "varchar", "(2000)" };
            cols.Add(tmpcol);
            var col = cols.ToArray();
            return col;
        }

        public System.Data.DataRow GetModel(string type, string key)
        {
            string sql = "select * from {0} where type=@type and key=@key";
            sql = string.Format(sql, tbname);
            List<System.Data.SQLite.SQLiteParameter> pars = new List<System.Data.SQLite.SQLiteParameter>();
            pars.Add(new System.Data.SQLite.SQLiteParameter("type", type));
            pars.Add(new System.Data.SQLite.SQLiteParameter("key", key));

            var dr = sqlh.GetDataReader(sql, pars.ToArray());
            var dt = StaticHelper.FillData(dr);
            // A null table and an empty one both give null; when several rows match, only the
            // first row is returned.
            if (dt!=null&&dt.Rows.Count>0)
                return dt.Rows[0];
            else
                return null;
        }

        public void Save(string type, string key, byte[] value, string remark)   //保存同一键名的   先删除该键，然后添加新值
        {
            // The delete and the insert are handed to SqlBulkCopy together, so an entry saved
            // again under the same type and key replaces the old row. Each statement gets its own
            // parameter list.
            List<SqliteHelper.SqlAndParameter> sqlps = new List<SqliteHelper.SqlAndParameter>();
            string sql_delete =string.Format("delete from {0} where type=@type and key=@key",tbname);
            List<System.Data.SQLite.SQLiteParameter> pars = new List<System.Data.SQLite.SQLiteParameter>();
            pars.Add(new System.Data.SQLite.SQLiteParameter("type", type));
            pars.Add(new System.Data.SQLite.SQLiteParameter("key", key));
            sqlps.Add(new SqliteHelper.SqlAndParameter(sql_delete, pars));

            // The insert names no columns, so the values must stay in the column order type, key,
            // value, remark set by GetcolDictionary.
            string sql_add =string.Format("insert into {0} values(@type,@key,@value,@remark)",tbname);
            List<System.Data.SQLite.SQLiteParameter> pars1 = new List<System.Data.SQLite.SQLiteParameter>();
            pars1.Add(new System.Data.SQLite.SQLiteParameter("type", type));
            pars1.Add(new System.Data.SQLite.SQLiteParameter("key", key));
            pars1.Add(new System.Data.SQLite.SQLiteParameter("value", value));
            pars1.Add(new System.Data.SQLite.SQLiteParameter("remark", remark));
            sqlps.Add(new SqliteHelper.SqlAndParameter(sql_add, pars1));
            this.sqlh.SqlBulkCopy(sqlps);
        }

        internal void DelValueBykey(string type, string key)
        {
            // Uses the same type and key filter as the delete step in Save, so it removes every
            // row that Save would replace.
            string sql_delete =string.Format("delete from {0} where type=@type and key=@key",tbname);
            var pars = new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("type", type), new System.Data.SQLite.SQLiteParameter("key", key) };
            this.sqlh.ExecuteNonQuery(sql_delete, pars);
        }
    }
}
