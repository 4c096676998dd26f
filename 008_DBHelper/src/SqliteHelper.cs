using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace DBHelper
{
    public class SqliteHelper : DBHelper
    {
        /// <summary>
        /// Returns the helper stored in instance, creating a new SqliteHelper there on the first
        /// call. The object returned is that stored helper, not this one.
        /// </summary>
        public override DBHelper GetInstance()
        {
            if (instance == null)
                instance = new SqliteHelper();
            return instance;
        }
        public override void SetConnstr(string path, string password = null)
        {
            this.connstr = CreateSQLiteConnectionString(path, password);
        }
        public override void Init()
        {
            conn = new SQLiteConnection(connstr);
        }
        /// <summary>
        /// Stores the password in the field as well as in the connection string, then builds a
        /// fresh connection.
        /// </summary>
        public override void Init(string path, string password = null)
        {
            this.password = password;
            SetConnstr(path, password);
            Init();
        }
        public override void Use(string databasename)
        {
            // The new string holds only the path and version, so a password given earlier is no
            // longer part of it. Example: Use("b.db") gives "Data Source = b.db;version = 3".
            connstr = string.Format("Data Source = {0};version = 3", databasename);
            Init();
        }
        public override void OpenConnection()
        {
            Init();
            if (conn.State != ConnectionState.Open)
                conn.Open();
        }
        public override void CloseConnection()
        {
            // The queries dispose the connection they used, and a disposed SQLiteConnection throws
            // on State and Close, so it is disposed here as well: that closes an open one and does
            // nothing to one already disposed. The next call opens a new connection.
            conn.Dispose();
        }
        public override IDbTransaction BeginTrancation()
        {
            // conn must already be open; SqlBulkCopy ensures this by calling OpenConnection first.
            return conn.BeginTransaction();
        }
        public override bool Commit(IDbTransaction trancation)
        {
            try
            {
                trancation.Commit();
                return true;
            }
            catch (Exception)
            {
                instance.RollBack(trancation);
                return false;
            }
        }
        public override bool RollBack(IDbTransaction trancation)
        {
            try
            {
                trancation.Rollback();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override bool IsExists(string tablename)
        {
            // sqlite_master lists tables, indexes, views and triggers, so a matching name of any
            // of these counts. ExecuteScalar returns the count, which is parsed back to an int
            // through its text.
            string sql = "select count(1) from sqlite_master where name=@name";
            SQLiteParameter[] sqliteparameters = new SQLiteParameter[] { new SQLiteParameter("@name", tablename) };
            return !(int.Parse(GetOnly(sql, sqliteparameters).ToString()) == 0);
        }
        public override bool IsExists(string tablename, string columnname)
        {
            string sql = string.Format("pragma table_info({0})", QuoteIdentifier(tablename));
            DataSet dataSet = GetSet(sql);
            if (dataSet == null || dataSet.Tables.Count == 0) return false;
            return dataSet.Tables[0].AsEnumerable().Any(predicate => predicate["name"].ToString() == columnname);
        }
        public override DataSet GetDataBase()
        {
            throw new NotSupportedException();
        }
        public override void CreateDataBase(string databasename, string path = null, string password = null)
        {
            if (string.IsNullOrEmpty(path)) throw new FileNotFoundException("Sqlite必须指定文件路径");
            // An existing file is kept and reopened rather than recreated.
            if (!File.Exists(path))
                SQLiteConnection.CreateFile(path);
            Init(path, password);
            // auto_vacuum takes effect on a database only before its first table is created, so it
            // is set right after the file is made. The second Init then gives later calls a new
            // connection object.
            ExecuteNonQuery("PRAGMA auto_vacuum = 1");
            Init(path, password);
        }
        public override bool CreateTable(string tablename, params Parameter[] parameters)
        {
            // If a table, index, view or trigger already has this name, the call ends with true
            // and makes no change.
            if (IsExists(tablename)) return true;
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.AppendLine(string.Format("create table {0}", tablename));
            sqlStr.AppendLine("(");
            foreach (Parameter parameter in parameters)
            {
                sqlStr.AppendFormat("\t{0} {1} ", parameter.columnName, parameter.columnType);
                if (parameter.Length != -1)
                    sqlStr.AppendFormat(" ({0}) ", parameter.Length);
                sqlStr.AppendFormat(" {0},\n", parameter.isNull ? "Null" : "Not Null");
            }
            // Trim removes the trailing newline and then Trim(',') removes the comma left after
            // the last column. Example: a column Name text (20) ends as "\tName text  (20)  Null"
            // before ")" is appended.
            sqlStr = new StringBuilder(sqlStr.ToString().Trim().Trim(','));
            sqlStr.AppendLine(")");
            // auto_vacuum is set again before the table is created, while the database may still
            // hold no tables.
            ExecuteNonQuery("PRAGMA auto_vacuum = 1");
            ExecuteNonQuery(sqlStr.ToString());
            return true;
        }
        public override void DropTable(string tablename)
        {
            // The name is concatenated into the statement as given, so it must already be a valid
            // identifier.
            string sql = string.Format("Drop table " + tablename + "");
            ExecuteNonQuery(sql);
        }
        public override DataSet GetSet(string sql, params IDbDataParameter[] sqliteparameters)
        {
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                using (SQLiteCommand sqlCommand = (SQLiteCommand)conn.CreateCommand())
                {
                    sqlCommand.CommandText = sql;
                    if (sqliteparameters != null)
                        sqlCommand.Parameters.AddRange(sqliteparameters.ToArray());
                    DataSet dataset = new DataSet();
                    SQLiteDataAdapter sqlDataAdapter = new SQLiteDataAdapter(sqlCommand);
                    // Fill adds one DataTable to the set for each result set the statement
                    // returns.
                    sqlDataAdapter.Fill(dataset);
                    if (dataset.Tables == null)
                        throw new IndexOutOfRangeException();
                    return dataset;
                }
            }
        }
        public override object GetOnly(string sql, params IDbDataParameter[] sqliteparameters)
        {
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                using (SQLiteCommand sqlCommand = (SQLiteCommand)conn.CreateCommand())
                {
                    sqlCommand.CommandText = sql;
                    if (sqliteparameters != null)
                        sqlCommand.Parameters.AddRange(sqliteparameters.ToArray());
                    // ExecuteScalar returns the first column of the first row, or null when the
                    // query returns no rows.
                    return sqlCommand.ExecuteScalar();
                }
            }
        }
        public override int ExecuteNonQuery(string sql, params IDbDataParameter[] sqlparameters)
        {
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                using (SQLiteCommand sqlCommand = (SQLiteCommand)conn.CreateCommand())
                {
                    sqlCommand.CommandText = sql;
                    if (sqlparameters != null && sqlparameters.Length > 0)
                        sqlCommand.Parameters.AddRange(sqlparameters.ToArray());
                    return sqlCommand.ExecuteNonQuery();
                }
            }
        }
       

        public override void DBBulkCopy(DataTable table,string sql, string tablename, List<IDbDataParameter> idbparameters)
        {
            DataSet dataSet = GetColumns(tablename);
            List<SqlAndParameter> sqlsAndParameters = new List<SqlAndParameter>();
            sql = string.Empty;
            // Builds a positional insert from the column names in their declared order. Example: a
            // table with columns Id and Name gives "insert into T values(@Id,@Name)".
            sql += string.Format("insert into {0} values(", tablename);
            foreach (DataRow drow in dataSet.Tables[0].Rows)
            {
                sql += "@" + drow["name"] + ",";
            }
            sql = sql.Trim(',') + ")";
            foreach (DataRow drow in table.Rows)
            {
                List<System.Data.SQLite.SQLiteParameter> pars = new List<SQLiteParameter>();
                // Each source row must have a column for every target column name, because the
                // DataRow indexer throws for a missing one.
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    pars.Add(new SQLiteParameter(dataRow["name"].ToString(), drow[dataRow["name"].ToString()]));
                sqlsAndParameters.Add(new SqlAndParameter(sql, pars));
            }
            SqlBulkCopy(sqlsAndParameters);
        }
        /// <summary>
        /// 大批量插入时较快
        /// </summary>
        /// <param name="sqlsAndParameters"></param>
        public void SqlBulkCopy(List<SqlAndParameter> sqlsAndParameters)
        {
            if (sqlsAndParameters == null)
                throw new NullReferenceException();
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                // All inserts share one transaction, so either every row is committed, or the
                // first failure rolls all of them back and rethrows.
                SQLiteTransaction trans = (SQLiteTransaction)BeginTrancation();
                try
                {
                    foreach (SqlAndParameter sqlAndParamer in sqlsAndParameters)
                    {
                        using (SQLiteCommand cmd = (SQLiteCommand)conn.CreateCommand())
                        {
                            cmd.CommandText = sqlAndParamer.Text;
                            if (sqlAndParamer.parameters != null)
                                cmd.Parameters.AddRange(sqlAndParamer.parameters.ToArray());
                            // Each command has to be enlisted in the open transaction explicitly.
                            cmd.Transaction = trans;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }
        public override DataSet GetTables()
        {
            // Returns every row of sqlite_master, whether it describes a table, index, view or
            // trigger.
            string sql = "select * from sqlite_master";
            DataSet dataset = GetSet(sql);
           
            return dataset;
        }
        public override DataSet GetColumns(string tablename)
        {
            string sql = string.Format("pragma table_info({0})", QuoteIdentifier(tablename));
            return GetSet(sql);
        }

        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in double quotes and doubles any inner quote, so my"t becomes
            // "my""t". A null name becomes an empty quoted name.
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        public override IDataReader GetDataReader(string sql, params IDbDataParameter[] sqliteparameters)
        {
            // The connection is left open for the returned reader, and DataReaderToDataTable
            // closes it after reading.
            OpenConnection();
            using (SQLiteCommand cmd = (SQLiteCommand)conn.CreateCommand())
            {
                cmd.CommandText = sql;
                if (sqliteparameters != null)
                    cmd.Parameters.AddRange(sqliteparameters);
                return cmd.ExecuteReader();
            }
        }
        public override DataTable DataReaderToDataTable(IDataReader idatareader)
        {
            DataTable dataTable = new DataTable();
            for (int i = 0; i < idatareader.FieldCount; i++)
                dataTable.Columns.Add(idatareader.GetName(i), typeof(object));
            while (idatareader.Read())
            {
                DataRow dr = dataTable.NewRow();
                for (int i = 0; i < idatareader.FieldCount; i++)
                    dr[i] = idatareader.GetValue(i);
                dataTable.Rows.Add(dr);
            }
            // Closes this helper's connection and disposes the reader after the last row, so the
            // reader cannot be used again.
            CloseConnection();
            idatareader.Dispose();
            return dataTable;
        }
        public override void Init(string servername, string databasename, string uid, string pwd)
        {
            throw new NotSupportedException();
        }
        private string CreateSQLiteConnectionString(string sqlitePath, string password = null)
        {
            SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder() { DataSource = sqlitePath };
            // Only null skips the password; an empty string is still assigned.
            if (password != null)
                sb.Password = password;
            sb.Version = 3;
            return sb.ConnectionString;
        }

        public override void ChangePassword(string newpwd)
        {
            // Opens a new connection, as the queries dispose theirs, re-keys the database with
            // newpwd and closes it. Init then stores newpwd in the password field and connstr for
            // the same file, so the next OpenConnection opens the re-keyed database.
            OpenConnection();
            SQLiteConnection sqliteconn = (SQLiteConnection)conn;
            sqliteconn.ChangePassword(newpwd);
            conn.Close();
            Init(new SQLiteConnectionStringBuilder(connstr).DataSource, newpwd);
        }
    }
}
