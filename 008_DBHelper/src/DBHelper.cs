/*
 * Defines the contract that SqliteHelper and SqlServerHelper both fulfil, so callers can hold one
 * DBHelper and switch back ends. The implementations keep their state in the public fields. An
 * Init overload or SetConnstr fills connstr, Init builds conn from it, and each query, command or
 * bulk load reopens through OpenConnection. A back end that lacks an operation throws
 * NotSupportedException: SQLite does so for GetDataBase and the four-argument Init, and SQL Server
 * for GetDataReader, DataReaderToDataTable and ChangePassword. DataType gives each kind a distinct
 * power-of-two value, but only SqlServer and SqlLite lead to a helper.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Data.SqlClient;

namespace DBHelper
{
    /// <summary>
    /// 数据库操作
    /// </summary>
    public abstract class DBHelper
    {
        /// <summary>
        /// Holds the helper returned by GetInstance. Each implementation's GetInstance creates a
        /// new helper of its own type here when this is null and returns it on later calls.
        /// DBHelperInstance assigns it once after choosing the back end, and SqliteHelper.Commit
        /// sends its rollback through it.
        /// </summary>
        public DBHelper instance;
        /// <summary>
        /// 数据库操作连接对象
        /// </summary>
        public IDbConnection conn;
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string connstr;
        /// <summary>
        /// 原始密码
        /// </summary>
        public string password;
        /// <summary>
        /// 获取数据库实例，保证数据库操作都是一个对象，保证数据库整体事务性
        /// </summary>
        /// <returns></returns>
        public abstract DBHelper GetInstance();
        /// <summary>
        /// 设置数据库连接字符串
        /// </summary>
        /// <param name="connstr"></param>
        public abstract void SetConnstr(string connstr, string password = null);
        /// <summary>
        /// 连接数据库(Sqlite必须设置数据库文件路径，Sqlserver必须设置数据库名称和服务器名称)
        /// </summary>
        public abstract void Init();
        /// <summary>
        /// 连接数据库(Sqlite必须设置数据库文件路径，Sqlserver必须设置数据库名称和服务器名称)
        /// </summary>
        public abstract void Init(string connstr, string password = null);
        /// <summary>
        /// 连接Sqlserver数据库，会自动生成数据库连接字符串
        /// </summary>
        /// <param name="servername">数据库服务器名称</param>
        /// <param name="databasename">数据库名称</param>
        /// <param name="uid">登录数据库账户</param>
        /// <param name="pwd">登录数据库密码</param>
        public abstract void Init(string servername, string databasename, string uid, string pwd);
        /// <summary>
        /// 使用(创建)别的数据库
        /// </summary>
        /// <param name="databasename">数据库名称/数据库路径</param>
        public abstract void Use(string databasename);
        /// <summary>
        /// 打开数据库连接
        /// </summary>
        public abstract void OpenConnection();
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public abstract void CloseConnection();
        /// <summary>
        /// 创建事务
        /// </summary>
        /// <returns></returns>
        public abstract IDbTransaction BeginTrancation();
        /// <summary>
        /// 提交操作
        /// </summary>
        /// <param name="trancation"></param>
        /// <returns></returns>
        public abstract bool Commit(IDbTransaction trancation);
        /// <summary>
        /// 回滚操作
        /// </summary>
        /// <param name="trancation"></param>
        /// <returns></returns>
        public abstract bool RollBack(IDbTransaction trancation);
        /// <summary>
        /// 获取数据库列表
        /// </summary>
        /// <returns></returns>
        public abstract DataSet GetDataBase();
        /// <summary>
        /// 获取所有的表
        /// </summary>
        /// <returns></returns>
        public abstract DataSet GetTables();
        /// <summary>
        /// 获取表的所有列
        /// </summary>
        /// <returns></returns>
        public abstract DataSet GetColumns(string tablename);
        /// <summary>
        ///返回Datareader
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="sqliteparameters"></param>
        /// <returns></returns>
        public abstract IDataReader GetDataReader(string sql, params IDbDataParameter[] sqliteparameters);
        /// <summary>
        /// datareader转DataTable
        /// </summary>
        /// <param name="idatareader"></param>
        /// <returns></returns>
        public abstract DataTable DataReaderToDataTable(IDataReader idatareader);
        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public abstract bool IsExists(string tablename);
        /// <summary>
        /// 判断表的列是否存在
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="columnname"></param>
        /// <returns></returns>
        public abstract bool IsExists(string tablename, string columnname);
        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="databasename"></param>
        public abstract void CreateDataBase(string databasename, string path = null, string password = null);
        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="tablename"></param>
        public abstract bool CreateTable(string tablename, params Parameter[] parameters);
        /// <summary>
        /// 删除表
        /// </summary>
        /// <param name="tablename"></param>
        public abstract void DropTable(string tablename);
        /// <summary>
        /// 查询（返回DataSet）
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="idbparameters"></param>
        /// <returns></returns>
        public abstract DataSet GetSet(string sql, params IDbDataParameter[] idbparameters);
        /// <summary>
        /// 查询（返回查询的第一个对象数据）
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="idbparameters"></param>
        /// <returns></returns>
        public abstract object GetOnly(string sql, params IDbDataParameter[] idbparameters);
        /// <summary>
        /// 执行sql
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="idbparameters"></param>
        /// <returns></returns>
        public abstract int ExecuteNonQuery(string sql, params IDbDataParameter[] idbparameters);
        /// <summary>
        /// 数据大量插入
        /// </summary>
        /// <param name="table"></param>
        public abstract void DBBulkCopy(DataTable table, string sql, string tablename, List<IDbDataParameter> idbparameters);
        /// <summary>
        /// 数据库更改密码
        /// </summary>
        /// <param name="newpwd"></param>
        public abstract void ChangePassword(string newpwd);
    }

    /// <summary>
    /// 支持的数据库类型
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        UnKnow = 0x00000000,
        /// <summary>
        /// SqlServer类型
        /// </summary>
        SqlServer = 0x00000001,
        /// <summary>
        /// Sqlite类型
        /// </summary>
        SqlLite = 0x00000002,
        /// <summary>
        /// Oracle类型
        /// </summary>
        Oracle = 0x00000004,
        /// <summary>
        /// Access类型
        /// </summary>
        Access = 0x00000008,
    }
}
