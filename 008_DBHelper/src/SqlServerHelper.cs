/*
 * Implements the helper for SQL Server through System.Data.SqlClient. The connection string is
 * taken as given or built from a server, a database and credentials. As in the SQLite helper,
 * OpenConnection creates a new SqlConnection from connstr each time before opening it. Catalog
 * lookups query sys.databases, sys.tables and sys.columns with bound parameters, while database
 * and table creation build DDL text from the names given. DBBulkCopy streams a DataTable through
 * SqlBulkCopy, mapping columns by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace DBHelper
{
    public class SqlServerHelper : DBHelper
    {
        /// <summary>
        /// Returns the helper held in instance, creating a new SqlServerHelper there on the first
        /// call.
        /// </summary>
        public override DBHelper GetInstance()
        {
            if (instance == null)
                instance = new SqlServerHelper();
            return instance;
        }
        public override void SetConnstr(string connstr, string password = null)
        {
            this.connstr = connstr;
        }

        public override void Init()
        {
            conn = new SqlConnection(connstr);
        }
        public override void Init(string connstr, string password = null)
        {
            SetConnstr(connstr, password);
            Init();
        }
        public override void Init(string servername, string databasename, string uid, string pwd)
        {
            // Both uid and pwd must be non-empty to get SQL Server authentication; otherwise
            // integrated security is used. Example: ("srv", "Shop", "sa", "x") gives
            // "server=srv;database=Shop;uid=sa;pwd=x".
            if (!string.IsNullOrEmpty(uid) && !string.IsNullOrEmpty(pwd))
                connstr = string.Format("server={0};database={1};uid={2};pwd={3}", servername, databasename, uid, pwd);
            else
                connstr = string.Format("Data Source={0};database={1};Integrated security=true", servername, databasename);
            SetConnstr(this.connstr);
            Init();
        }
        public override void Use(string databasename)
        {
            // Rewrites Initial Catalog through the builder, so later connections from
            // OpenConnection start in the new database.
            SqlConnectionStringBuilder sqlc = new SqlConnectionStringBuilder();
            sqlc.ConnectionString = connstr;
            sqlc.InitialCatalog = databasename;
            connstr = sqlc.ConnectionString;
            // ChangeDatabase needs an open connection and throws InvalidOperationException
            // otherwise, so it switches only a current conn object that a caller holds open.
            if (conn.State == ConnectionState.Open) conn.ChangeDatabase(databasename);
        }
        public override void OpenConnection()
        {
            Init();
            if (conn.State != ConnectionState.Open)
                conn.Open();
        }
        public override void CloseConnection()
        {
            if (conn.State != ConnectionState.Closed)
                conn.Close();
        }
        public override IDbTransaction BeginTrancation()
        {
            // Starts the transaction on the current conn object, which must be open.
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
                // A failed commit is followed by a rollback attempt, and the result is false
                // either way.
                RollBack(trancation);
                return false;
            }
        }
        public override bool RollBack(IDbTransaction trancation)
        {
            try
            {
                // Any rollback error is caught and reported as false.
                trancation.Rollback();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override DataSet GetDataBase()
        {
            // Lists every database on the server, one row per database.
            string sql = "select * from sys.databases";
            return GetSet(sql);
        }
        public override DataSet GetTables()
        {
            string sql = "select * from sys.tables";
            return GetSet(sql);
        }
        public override DataSet GetColumns(string tablename)
        {
            // Matches the table by name only, so columns from same-named tables in different
            // schemas are all returned.
            string sql = string.Format(@"select * from sys.columns where object_id in
                    (select object_id from sys.tables where name=@tablename)");
            List<SqlParameter> sqlparameters = new List<SqlParameter>();
            sqlparameters.Add(new SqlParameter("@tablename", tablename));
            return GetSet(sql, sqlparameters.ToArray());
        }

        
       public override bool IsExists(string tablename)
        {
            string sql = string.Format(@"select count(1) from sys.tables where name=@tablename");
            List<SqlParameter> sqlparameters = new List<SqlParameter>();
            sqlparameters.Add(new SqlParameter("@tablename", tablename));
            object o = GetOnly(sql, sqlparameters.ToArray());
            // A null scalar counts as not found; otherwise the count is parsed through its text.
            if (o == null) return false;
            return int.Parse(o.ToString()) > 0;
        }
        public override bool IsExists(string tablename, string columnname)
        {
            // Counts the columns named columnname in any table with the given name.
            string sql = string.Format(@"select count(1) from sys.columns where object_id in
                                        (select object_id from sys.tables where name=@tablename)
                                        and name=@name");
            List<SqlParameter> sqlparameters = new List<SqlParameter>();
            sqlparameters.Add(new SqlParameter("@tablename", tablename));
            sqlparameters.Add(new SqlParameter("@name", columnname));
            object o = GetOnly(sql, sqlparameters.ToArray());
            if (o == null) return false;
            return int.Parse(o.ToString()) > 0;
        }
        public override void CreateDataBase(string databasename, string path = null, string password = null)
        {
            StringBuilder sqlStr = new StringBuilder();
            // Without a path, the server chooses where the files go; with one, the data and log
            // files go in that folder. Example: databasename Shop and path D:\Data give
            // filename='D:\Data\Shop.mdf' and 'D:\Data\Shop.ldf'.
            sqlStr.AppendLine(string.Format("create database {0}", databasename));
            if (!string.IsNullOrEmpty(path))
            {
                sqlStr.AppendLine("on primary");
                sqlStr.AppendLine("(");
                sqlStr.AppendFormat("\tname={0}_Data,", databasename);
                sqlStr.AppendFormat("\tfilename='{0}\\{1}.mdf'", path, databasename);
                sqlStr.AppendLine(")");
                sqlStr.AppendLine("log on");
                sqlStr.AppendLine("(");
                sqlStr.AppendFormat("\tname={0}_Log,", databasename);
                sqlStr.AppendFormat("\tfilename='{0}\\{1}.ldf'", path, databasename);
                sqlStr.AppendLine(")");
            }
            ExecuteNonQuery(sqlStr.ToString());
            CloseConnection();
            // Points the helper at the new database by setting Initial Catalog through the builder,
            // as Use does, so the other keys stay as they are and a connstr without a database gets
            // one. Example: "server=s;database=master" becomes "Data Source=s;Initial Catalog=Shop".
            Init(new SqlConnectionStringBuilder(connstr) { InitialCatalog = databasename }.ConnectionString, null);
        }
        public override bool CreateTable(string tablename, params Parameter[] parameters)
        {
            StringBuilder sqlStr = new StringBuilder();
            // There is no existence check here, unlike the SQLite helper, so a table that already
            // exists makes the server raise an error.
            sqlStr.AppendLine(string.Format("create table {0}", tablename));
            sqlStr.AppendLine("(");
            foreach (Parameter parameter in parameters)
            {
                // Example: new Parameter("Name", "nvarchar", 50, false) writes "\tName nvarchar
                // (50) Not Null,".
                sqlStr.AppendFormat("\t{0} {1}", parameter.columnName, parameter.columnType);
                if (parameter.Length != -1)
                    sqlStr.AppendFormat(" ({0})", parameter.Length);
                sqlStr.AppendFormat(" {0},\n", parameter.isNull ? "Null" : "Not Null");
            }
            sqlStr.AppendLine(")");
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
        public override DataSet GetSet(string sql, params IDbDataParameter[] sqlparameters)
        {
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                using (SqlCommand sqlCommand = (SqlCommand)conn.CreateCommand())
                {
                    sqlCommand.CommandText = sql;
                    if (sqlparameters != null)
                        sqlCommand.Parameters.AddRange(sqlparameters.ToArray());
                    DataSet dataset = new DataSet();
                    SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                    sqlDataAdapter.Fill(dataset);
                    if (dataset.Tables == null)
                        throw new IndexOutOfRangeException();
                    return dataset;
                }
            }
        }
        public override object GetOnly(string sql, params IDbDataParameter[] sqlparameters)
        {
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                using (SqlCommand sqlCommand = (SqlCommand)conn.CreateCommand())
                {
                    sqlCommand.CommandText = sql;
                    if (sqlparameters != null)
                        sqlCommand.Parameters.AddRange(sqlparameters.ToArray());
                    return sqlCommand.ExecuteScalar();
                }
            }
        }
        public override int ExecuteNonQuery(string sql, params IDbDataParameter[] sqlparameters)
        {
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                using (SqlCommand sqlCommand = (SqlCommand)conn.CreateCommand())
                {
                    sqlCommand.CommandText = sql;
                    if (sqlparameters != null)
                        sqlCommand.Parameters.AddRange(sqlparameters.ToArray());
                    return sqlCommand.ExecuteNonQuery();
                }
            }
        }
      
        public override void DBBulkCopy(DataTable table, string sql, string tablename, List<IDbDataParameter> sqlparameters)
        {
            OpenConnection();
            using (IDbConnection conn = this.conn)
            {
                // SqlBulkCopy writes over the already open conn, and each parameter's
                // ParameterName serves as both the source and the destination column name. With an
                // empty list no mappings are added and SqlBulkCopy matches columns by position. A
                // null list makes the foreach throw NullReferenceException.
                using (SqlBulkCopy copy = new SqlBulkCopy((SqlConnection)conn))
                {
                    copy.DestinationTableName = tablename;
                    foreach (IDbDataParameter sqlparameter in sqlparameters)
                        copy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(sqlparameter.ParameterName, sqlparameter.ParameterName));
                    copy.WriteToServer(table);
                }
            }
        }

        public override IDataReader GetDataReader(string sql, params IDbDataParameter[] sqliteparameters)
        {
            throw new NotSupportedException();
        }

        public override DataTable DataReaderToDataTable(IDataReader idatareader)
        {
            throw new NotSupportedException();
        }

        public override void ChangePassword(string newpwd)
        {
            throw new NotSupportedException();
        }
    }
}
