/*
 * The data source of every DAL: the project file (.ccza, a SQLite database) that is open now. It
 * builds on DBHelper.SqliteHelper, which does the connection, query and transaction work. The
 * file path is shared by all instances, so Instance and any helper a DAL makes for itself read and
 * write the same file; each call opens a fresh connection on it. SetDataSourcePath points the
 * program at another file and raises AgainLoad, whose handlers (the DALs) create their tables in
 * it if they are missing. AgainLoadEvent and AgainLoaded are the same event under the names its
 * subscribers use. The program's SQL spells a parameter in one letter case and binds it in another
 * (@projectName bound as "@ProjectName"); SQLite binds names exactly, so before a statement runs
 * each parameter takes the spelling the statement uses.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    public class SqliteHelper : DBHelper.SqliteHelper
    {
        /// <summary>
        /// 工程文件中的表
        /// </summary>
        public enum enum_TableName
        {
            tb_Project,
            tb_System,
            tb_Texture,
            tb_Specifications,
            tb_Water,
            tb_Electrical,
            tb_ElectricalBasic,
            tb_WeakCurrent,
            tb_WeakBasicCurrent,
            tb_Lamps,
            tb_LampsRow,
            tb_LampsColumn,
            tb_LampsCells,
            tb_Summary,
            tb_Config,
            tb_Dictionary,
            tb_DivisionFloor,
            tb_FileInfo,
            tb_Setting
        }

        /// <summary>
        /// Sql语句及参数（SqlAand 与 AndParameter 是 Text 与 parameters 的另一组名字）
        /// </summary>
        public class SqlAndParameter : DBHelper.SqlAndParameter
        {
            public SqlAndParameter()
            {
            }

            public SqlAndParameter(string sql) : base(sql)
            {
            }

            public SqlAndParameter(string sql, List<SQLiteParameter> parameters) : base(sql, parameters)
            {
            }

            public string SqlAand
            {
                get { return Text; }
                set { Text = value; }
            }

            public List<SQLiteParameter> AndParameter
            {
                get { return parameters; }
                set { parameters = value; }
            }
        }

        public delegate void AgainLoadHandle();

        static SqliteHelper sqlitehelper;
        static string datasource;
        static AgainLoadHandle againload;

        /// <summary>
        /// 共用的实例
        /// </summary>
        public static SqliteHelper Instance
        {
            get
            {
                if (sqlitehelper == null) sqlitehelper = new SqliteHelper();
                return sqlitehelper;
            }
        }

        /// <summary>
        /// 当前工程文件路径
        /// </summary>
        public string path
        {
            get { return datasource; }
            set { datasource = value; }
        }

        /// <summary>
        /// 数据源切换后触发，订阅者在新文件中建表
        /// </summary>
        public event AgainLoadHandle AgainLoad
        {
            add { againload += value; }
            remove { againload -= value; }
        }

        public event AgainLoadHandle AgainLoadEvent
        {
            add { AgainLoad += value; }
            remove { AgainLoad -= value; }
        }

        public event AgainLoadHandle AgainLoaded
        {
            add { AgainLoad += value; }
            remove { AgainLoad -= value; }
        }

        public void OnAgainLoad()
        {
            againload?.Invoke();
        }

        /// <summary>
        /// 切换数据源
        /// </summary>
        public void SetDataSourcePath(string path)
        {
            this.path = path;
            Init();
            OnAgainLoad();
        }

        /// <summary>
        /// Builds the connection on the shared path, so every instance works on the open file.
        /// </summary>
        public override void Init()
        {
            SetConnstr(datasource);
            base.Init();
        }

        /// <summary>
        /// 所有用户表的名称
        /// </summary>
        public string[] GetAllTables()
        {
            DataTable table = GetSet("select name from sqlite_master where type='table' and name not like 'sqlite\\_%' escape '\\'").Tables[0];
            return table.AsEnumerable().Select(row => row["name"].ToString()).ToArray();
        }

        /// <summary>
        /// 表的列（pragma table_info：cid, name, type, notnull, dflt_value, pk）
        /// </summary>
        public new DataTable GetColumns(string tablename)
        {
            return base.GetColumns(tablename).Tables[0];
        }

        public bool IsExists(enum_TableName table)
        {
            return IsExists(table.ToString());
        }

        /// <summary>
        /// 表不存在时按列定义建表；每列为 {名称, 类型, "(长度)"}
        /// </summary>
        public bool CreateTable(enum_TableName table, string[][] columns)
        {
            var parameters = columns.Select(column => column.Length > 2 && column[2].Trim('(', ')').Length > 0
                ? new DBHelper.Parameter(column[0], column[1], int.Parse(column[2].Trim('(', ')')))
                : new DBHelper.Parameter(column[0], column[1])).ToArray();
            return CreateTable(table.ToString(), parameters);
        }

        public new SQLiteDataReader GetDataReader(string sql, params IDbDataParameter[] sqliteparameters)
        {
            return (SQLiteDataReader)base.GetDataReader(sql, MatchNames(sql, sqliteparameters));
        }

        public override DataSet GetSet(string sql, params IDbDataParameter[] sqliteparameters)
        {
            return base.GetSet(sql, MatchNames(sql, sqliteparameters));
        }

        public override object GetOnly(string sql, params IDbDataParameter[] sqliteparameters)
        {
            return base.GetOnly(sql, MatchNames(sql, sqliteparameters));
        }

        public override int ExecuteNonQuery(string sql, params IDbDataParameter[] sqlparameters)
        {
            return base.ExecuteNonQuery(sql, MatchNames(sql, sqlparameters));
        }

        /// <summary>
        /// 参数名按语句中的写法（大小写）绑定
        /// </summary>
        static IDbDataParameter[] MatchNames(string sql, IDbDataParameter[] parameters)
        {
            if (sql == null || parameters == null) return parameters;
            var names = Regex.Matches(sql, @"[@:$](\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            foreach (var parameter in parameters)
            {
                string name = parameter.ParameterName.TrimStart('@', ':', '$');
                if (names.Contains(name)) continue;
                string spelled = names.FirstOrDefault(n => string.Equals(n, name, System.StringComparison.OrdinalIgnoreCase));
                if (spelled != null) parameter.ParameterName = "@" + spelled;
            }
            return parameters;
        }

        /// <summary>
        /// select * from 表 where 列=@列 and …
        /// </summary>
        public SQLiteDataReader GetDataReader(enum_TableName table, params Parameter[] where)
        {
            return GetDataReader("select * from " + table + Where(where), Arguments(where));
        }

        /// <summary>
        /// 表中是否有满足全部条件的行
        /// </summary>
        public bool IsExists(enum_TableName table, Parameter[] where)
        {
            return int.Parse(GetOnly("select count(1) from " + table + Where(where), Arguments(where)).ToString()) > 0;
        }

        /// <summary>
        /// 删除行；keyvalues 为 {列, 值, 列, 值 …}
        /// </summary>
        public int Delete(enum_TableName table, string[] keyvalues)
        {
            var where = new List<Parameter>();
            for (int i = 0; i + 1 < keyvalues.Length; i += 2)
                where.Add(new Parameter(keyvalues[i], keyvalues[i + 1]));
            return ExecuteNonQuery("delete from " + table + Where(where.ToArray()), Arguments(where.ToArray()));
        }

        static string Where(Parameter[] where)
        {
            if (where == null || where.Length == 0) return string.Empty;
            return " where " + string.Join(" and ", where.Select(p => string.Format("{0}=@{0}", p.parameterName)));
        }

        static IDbDataParameter[] Arguments(Parameter[] where)
        {
            if (where == null) return null;
            return where.Select(p => (IDbDataParameter)new SQLiteParameter("@" + p.parameterName, p.parameterValue)).ToArray();
        }

        /// <summary>
        /// 在一个事务中执行全部语句
        /// </summary>
        public void SqlBulkCopy(List<SqlAndParameter> sqlsAndParameters)
        {
            foreach (var sqlAndParameter in sqlsAndParameters) MatchNames(sqlAndParameter.Text, sqlAndParameter.parameters?.ToArray());
            base.SqlBulkCopy(sqlsAndParameters.Cast<DBHelper.SqlAndParameter>().ToList());
        }
    }
}
