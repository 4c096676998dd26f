/*
 * Pairs one SQL text with the SQLite parameters it needs. SqliteHelper.DBBulkCopy builds one of
 * these per source row, and its batch method SqlBulkCopy runs them all inside a single transaction.
 */
using System.Collections.Generic;

namespace DBHelper
{
    /// <summary>
    /// Sql语句参数
    /// </summary>
    public class SqlAndParameter
    {
        /// <summary>
        /// sql语句
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// sql语句所需参数
        /// </summary>
        public List<System.Data.SQLite.SQLiteParameter> parameters { get; set; }
        /// <summary>
        /// sql语句参数
        /// </summary>
        public SqlAndParameter()
        {
            parameters = new List<System.Data.SQLite.SQLiteParameter>();
        }
        /// <summary>
        /// sql语句参数
        /// </summary>
        /// <param name="sql"></param>
        public SqlAndParameter(string sql) : this()
        {
            this.Text = sql;
        }
        public SqlAndParameter(string sql, List<System.Data.SQLite.SQLiteParameter> parameters) : this(sql)
        {
            // Copies the given items into the list made by the parameterless constructor. A null
            // list adds nothing and leaves the list empty.
            this.parameters.AddRange(parameters ?? new List<System.Data.SQLite.SQLiteParameter>());
        }
    }
}
