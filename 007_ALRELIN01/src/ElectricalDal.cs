/*
 * Reads and writes the wiring and conduit rows of distribution boxes in the SQLite table held in
 * tableName, returning query results as DataTables. Every method builds its SQL text, either with
 * bound SQLite parameters or with ID lists embedded through JoinIds, and passes it to the shared
 * sqliteHelper. The bulk saves queue a delete for the affected boxes, then one insert per model,
 * and hand the whole list to SqlBulkCopy in that order so that saved rows replace the old ones.
 * UpdateSign and the two update methods change single columns of rows that already exist, matched
 * by row ID or by box ID plus OrderID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 电气管路数据处理
    /// </summary>
    public partial class ElectricalDal
    {
        /// <summary>
        /// One helper instance serves every query and command of this object.
        /// </summary>
        private SqliteHelper sqliteHelper = new SqliteHelper();
        /// <summary>
        /// Formatted into the {0} placeholder of most statements below, so all of them target the
        /// same table.
        /// </summary>
        private SqliteHelper.enum_TableName tableName = SqliteHelper.enum_TableName.tb_Electrical;
        /// <summary>
        /// 创建表
        /// </summary>
        private void CreateTable()
        {
            // Builds the table from the column definition that GetColumns() returns.
            sqliteHelper.CreateTable(tableName, GetColumns());
        }

        /// <summary>
        /// The table is created in every file the helper is pointed at, if it is missing there.
        /// </summary>
        public ElectricalDal()
        {
            sqliteHelper.AgainLoad += CreateTable;
            sqliteHelper.OnAgainLoad();
        }

        /// <summary>
        /// 列定义 {名称, 类型, 长度}，顺序与插入语句的值顺序相同
        /// </summary>
        private string[][] GetColumns()
        {
            return new string[][]
            {
                new string[] { "ID", "varchar", "(36)" },
                new string[] { "SystemID", "varchar", "(36)" },
                new string[] { "ProjectID", "varchar", "(36)" },
                new string[] { "loop", "varchar", "(2000)" },
                new string[] { "specifications", "varchar", "(2000)" },
                new string[] { "endload", "varchar", "(2000)" },
                new string[] { "Multiple", "varchar", "(2000)" },
                new string[] { "endpoint", "blob", "(204800)" },
                new string[] { "lines", "blob", "(204800)" },
                new string[] { "location", "blob", "(204800)" },
                new string[] { "ExtName", "varchar", "(2000)" },
                new string[] { "ExtCalc", "varchar", "(2000)" },
                new string[] { "itemName", "varchar", "(2000)" },
                new string[] { "position", "varchar", "(2000)" },
                new string[] { "codename", "varchar", "(2000)" },
                new string[] { "ExtUnit", "varchar", "(2000)" },
                new string[] { "Remark", "varchar", "(2000)" },
                new string[] { "OrderID", "varchar", "(2000)" },
                new string[] { "oprationType", "varchar", "(2000)" },
                new string[] { "type", "varchar", "(2000)" },
                new string[] { "sign", "varchar", "(1024)" },
                new string[] { "Result", "blob", "(204800)" },
                new string[] { "CellInfo", "blob", "(204800)" },
            };
        }

        /// <summary>
        /// 是否有满足全部条件的行
        /// </summary>
        public bool Exists(params Parameter[] ps)
        {
            return sqliteHelper.IsExists(tableName, ps);
        }

        /// <summary>
        /// 新增一行：ProjectID 取自 model.ID（与 Update 相同），行ID为新的GUID
        /// </summary>
        public bool Insert(object item)
        {
            ElectricalModel model = item as ElectricalModel;
            string sqlStr = $"insert into {tableName} values(@ID,@SystemID,@ProjectID,@loop,@specifications,@endload,@Multiple,@endpoint,@lines,@location,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@OrderID,@oprationType,@type,@sign,@Result,@CellInfo)";
            return sqliteHelper.ExecuteNonQuery(sqlStr, InsertParameters(model, System.Guid.NewGuid().ToString(), model.ID).ToArray()) > 0;
        }

        private static List<SQLiteParameter> InsertParameters(ElectricalModel model, string id, string projectID)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter("@ID", id));
            parameters.Add(new SQLiteParameter("@SystemID", model.SystemID));
            parameters.Add(new SQLiteParameter("@ProjectID", projectID));
            parameters.Add(new SQLiteParameter("@loop", model.loop));
            parameters.Add(new SQLiteParameter("@specifications", model.specifications));
            parameters.Add(new SQLiteParameter("@endload", model.endload));
            parameters.Add(new SQLiteParameter("@Multiple", model.Multiple));
            parameters.Add(new SQLiteParameter("@endpoint", model.endpoint));
            parameters.Add(new SQLiteParameter("@lines", model.lines));
            parameters.Add(new SQLiteParameter("@location", model.location));
            parameters.Add(new SQLiteParameter("@ExtName", model.ExtName));
            parameters.Add(new SQLiteParameter("@ExtCalc", model.ExtCalc));
            parameters.Add(new SQLiteParameter("@itemName", model.itemName));
            parameters.Add(new SQLiteParameter("@position", model.position));
            parameters.Add(new SQLiteParameter("@codename", model.codename));
            parameters.Add(new SQLiteParameter("@ExtUnit", model.ExtUnit));
            parameters.Add(new SQLiteParameter("@Remark", model.Remark));
            parameters.Add(new SQLiteParameter("@OrderID", model.OrderID));
            parameters.Add(new SQLiteParameter("@oprationType", model.oprationType));
            parameters.Add(new SQLiteParameter("@type", model.type));
            parameters.Add(new SQLiteParameter("@sign", model.sign));
            parameters.Add(new SQLiteParameter("@Result", model.Result));
            parameters.Add(new SQLiteParameter("@CellInfo", model.CellInfo));
            return parameters;
        }

        /// <summary>
        /// 按ID修改计算式
        /// </summary>
        public bool UpdateCalcByID(string id, string calc)
        {
            string sql = string.Format("update {0} set ExtCalc=@calc where id=@id", tableName);
            return sqliteHelper.ExecuteNonQuery(sql, new SQLiteParameter("@id", id), new SQLiteParameter("@calc", calc)) > 0;
        }

        /// <summary>
        /// 配电箱（工程）下的全部电气管路
        /// </summary>
        public DataTable GetSetByProjectIDs(params string[] projectIDs)
        {
            var parameters = new List<SQLiteParameter>();
            string sql = string.Format("select * from {0} where ProjectID in({1})", tableName, JoinParameters(projectIDs, parameters));
            var data = sqliteHelper.GetDataReader(sql, parameters.ToArray());
            return data.ToDataTable();
        }

        /// <summary>
        /// 工程ID或电气管路ID所在的系统
        /// </summary>
        public DataTable GetSystemIDs(params string[] ids)
        {
            var parameters = new List<SQLiteParameter>();
            string inList = JoinParameters(ids, parameters);
            string sql = string.Format("select p.systemid from {0} p where p.id in({1}) or p.id in(select ProjectID from {2} where id in({1})) group by p.systemid", SqliteHelper.enum_TableName.tb_Project, inList, tableName);
            var data = sqliteHelper.GetDataReader(sql, parameters.ToArray());
            return data.ToDataTable();
        }

        /// <summary>
        /// 把电气管路移到另一配电箱（工程），并设置其序号
        /// </summary>
        public void UpdateTexture(string id, string projectID, string orderID)
        {
            string sql = string.Format("update {0} set ProjectID=@ProjectID,OrderID=@OrderID where ID=@ID", tableName);
            sqliteHelper.ExecuteNonQuery(sql, new SQLiteParameter("@ID", id), new SQLiteParameter("@ProjectID", projectID), new SQLiteParameter("@OrderID", orderID));
        }

        /// <summary>
        /// 把电气管路写入另一个工程文件的同名表；给出 datasourceId 时各行归入该配电箱
        /// </summary>
        public void ImportToDBFile(string projectPath, List<ElectricalModel> list, string datasourceId = null)
        {
            var fileHelper = new DBHelper.SqliteHelper();
            fileHelper.Init(projectPath);
            string insertSql = $"insert into {tableName} values(@ID,@SystemID,@ProjectID,@loop,@specifications,@endload,@Multiple,@endpoint,@lines,@location,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@OrderID,@oprationType,@type,@sign,@Result,@CellInfo)";
            var transaction = new List<DBHelper.SqlAndParameter>();
            foreach (ElectricalModel model in list)
                transaction.Add(new DBHelper.SqlAndParameter(insertSql, InsertParameters(model, model.ID, datasourceId ?? model.ProjectID)));
            fileHelper.SqlBulkCopy(transaction);
        }

        //生成in列表的参数占位符
        private static string JoinParameters(IEnumerable<string> values, List<SQLiteParameter> pms)
        {
            List<string> names = new List<string>();
            foreach (string value in values)
            {
                string name = "@in" + pms.Count;
                names.Add(name);
                pms.Add(new SQLiteParameter(name, value));
            }
            return string.Join(",", names);
        }
        /// <summary>
        /// 获取系统下某楼层的配电箱
        /// </summary>
        /// <param name="queryArgs">工程ID、系统ID</param>
        public DataTable GetSet(params string[] queryArgs)
        {
            // Arguments are positional: the first filters ProjectID and the second filters
            // systemid. Further arguments are ignored, and null or no arguments adds no filter at
            // all.
            List<Parameter> list = new List<Parameter>();
            if (queryArgs != null)
            {
                if (queryArgs.Length >= 1)
                    list.Add(new Parameter("ProjectID", queryArgs[0]));
                if (queryArgs.Length >= 2)
                    list.Add(new Parameter("systemid", queryArgs[1]));
            }
            // Example: GetSet("P1", "S1") passes ProjectID = P1 and systemid = S1 as the two
            // filters.
            var data = sqliteHelper.GetDataReader(tableName, list.ToArray());
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 获取系统下某楼层的配电箱
        /// </summary>
        /// <param name="systemids">系统ID</param>
        public DataTable GetSetBySystemIDs(params string[] systemids)
        {
            // The IDs go straight into the SQL text as a quoted in-list, so JoinIds must double
            // any quote inside them. This query reads tb_Project, not tableName.
            string sql = "select * from tb_Project where systemid in('" + JoinIds(systemids) + "')";
            var data = sqliteHelper.GetDataReader(sql);
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 获取系统下某楼层弱电配管的数据
        /// </summary>
        public DataTable GetWeakCurrentSet(string systemid)
        {
            // The always-true 1==1 condition lets each optional filter be appended with a plain "
            // and ..." clause.
            string sql = "select * from {0} where 1==1";
            string sqloder = string.Format(sql, tableName);
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            if (!string.IsNullOrEmpty(systemid))
            {
                // With a null or empty systemid, no filter is appended and every row of the table
                // is returned.
                sqloder += " and systemid = @systemid";
                parameters.Add(new SQLiteParameter("@systemid", systemid));
            }
            var data = sqliteHelper.GetDataReader(sqloder, parameters.ToArray());
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 获取系统下某楼层的数据
        /// </summary>
        /// <param name="systemID">系统ID</param>
        /// <param name="name">配电箱名称</param>
        /// <param name="isonlyname">是否精确匹配配电箱名称</param>
        /// <param name="isonlynamecalc">true表示匹配拓展名字或计算，false表示匹配计算</param>
        public DataTable GetSetByProjectNameOrExtName()
        {
            // The same columns and joins as the filtered overload, for every system.
            string sql = @"select p.ID projectID,s.name systemname,p.systemid,p.name projectname,e.extname,e.extcalc,e.OrderID from
                        {0} e
                        left join tb_Project p on e.ProjectID=p.ID
                        left join tb_System s on s.ID=p.systemID";
            var data = sqliteHelper.GetDataReader(string.Format(sql, tableName));
            return data.ToDataTable();
        }

        public DataTable GetSetByProjectNameOrExtName(string systemID, string name, bool isonlyname, bool isonlynamecalc)
        {
            // The where clause on p.systemID drops electrical rows with no matching project, even
            // though the join is a left join. OrderID is selected so that a row can later be
            // addressed by UpdateNameOrCalcByIDAndOrderID.
            string sql = @"select p.ID projectID,s.name systemname,p.systemid,p.name projectname,e.extname,e.extcalc,e.OrderID from
                        {0} e
                        left join tb_Project p on e.ProjectID=p.ID
                        left join tb_System s on s.ID=p.systemID
                        where p.systemID=@systemID";
            var sqlString = string.Format(sql, tableName);
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter("@systemID", systemID));
            // A null or empty name adds no name filter, so every row of the system is returned.
            if (!string.IsNullOrEmpty(name))
            {
                // isonlyname false matches only the formula column extcalc, while true matches the
                // project name or the extension name. isonlynamecalc then picks a substring LIKE
                // match when true and exact equality when false. Example: name "WL1" with false
                // and true gives "e.extcalc like '%WL1%'".
                if (!isonlyname)
                {
                    if (isonlynamecalc)
                        sqlString += " and e.extcalc like '%'||@name||'%'";
                    else
                        sqlString += " and e.extcalc = @name";
                }
                else
                {
                    if (isonlynamecalc)
                        sqlString += " and (p.name like '%'||@name||'%' or e.extname like '%'||@name||'%')";
                    else
                        sqlString += " and (p.name = @name or e.extname = @name)";
                }
                // The same @name parameter serves both sides of the or-clauses, so it is added
                // once, after the clause has been chosen.
                parameters.Add(new SQLiteParameter("@name", name));
            }
            var data = sqliteHelper.GetDataReader(sqlString, parameters.ToArray());
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 更新电气管路数据
        /// </summary>
        /// <param name="projectID">配电箱ID</param>
        /// <param name="orderID">参数OrderID</param>
        /// <param name="nameOrCalc">修改后的值</param>
        /// <param name="isExtOrCalc">true为拓展列否则为计算</param>
        public bool UpdateNameOrCalcByIDAndOrderID(string projectID, string orderID, string nameOrCalc, bool isExtOrCalc)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter("@id", projectID));
            parameters.Add(new SQLiteParameter("@OrderID", orderID));
            parameters.Add(new SQLiteParameter("@nameOrCalc", nameOrCalc));
            // Only rows with oprationtype 'AutoMatic' are changed, so a matching row of any other
            // type is left as it is and the method returns false. The {1} placeholder picks the
            // column: ExtName when isExtOrCalc is true and ExtCalc when it is false.
            string sql = "update {0} set Ext{1}=@nameOrCalc where projectID=@id and oprationtype='AutoMatic' and OrderID=@OrderID";
            string sqlStr = string.Format(sql, tableName, isExtOrCalc ? "Name" : "Calc");
            int rows = sqliteHelper.ExecuteNonQuery(sqlStr, parameters.ToArray());
            // True when at least one row was updated.
            return rows > 0;
        }
        /// <summary>
        /// 获取工程下电气管路数据
        /// </summary>
        /// <param name="list">配电箱ID</param>
        public DataTable GetSet(List<string> list)
        {
            // Box IDs are embedded as a quoted in-list through JoinIds. Each row is joined to the
            // tb_ElectricalBasic record whose id equals its projectid, and that record's name is
            // exposed as elename.
            string sql = "select {0}.*,a.name elename,a.Multiple,a.* from {0} left join {1} a on a.id={0}.projectid where {0}.ProjectID in ('{2}')";
            string sqlstr = string.Format(sql, tableName, SqliteHelper.enum_TableName.tb_ElectricalBasic, JoinIds(list));
            var data = sqliteHelper.GetDataReader(sqlstr, new SQLiteParameter[0]);
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 更新图元表
        /// </summary>
        /// <param name="item">电气管路模型</param>
        public bool Update(object item)
        {
            // item must be an ElectricalModel, otherwise model is null and the first read of
            // model.ID throws.
            ElectricalModel model = item as ElectricalModel;
            // The row is located by ProjectID, taken from model.ID, together with orderID. All
            // listed columns are overwritten, including with null values.
            string sqlStr = string.Format("update {0} set loop=@loop,specifications=@specifications,endload=@endload,endpoint=@endpoint,lines=@lines,location=@location,ExtName=@ExtName,ExtCalc=@ExtCalc,itemName=@itemName,position=@position,codename=@codename,ExtUnit=@ExtUnit,Remark=@Remark,oprationType=@oprationType,type=@type,Result=@Result,CellInfo=@CellInfo,sign=@sign where ProjectID=@ProjectID and orderID=@orderID",tableName);
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter("ProjectID", model.ID));
            parameters.Add(new SQLiteParameter("loop", model.loop));
            parameters.Add(new SQLiteParameter("specifications", model.specifications));
            parameters.Add(new SQLiteParameter("endload", model.endload));
            parameters.Add(new SQLiteParameter("endpoint", model.endpoint));
            parameters.Add(new SQLiteParameter("lines", model.lines));
            parameters.Add(new SQLiteParameter("location", model.location));
            parameters.Add(new SQLiteParameter("ExtName", model.ExtName));
            parameters.Add(new SQLiteParameter("ExtCalc", model.ExtCalc));
            parameters.Add(new SQLiteParameter("itemName", model.itemName));
            parameters.Add(new SQLiteParameter("position", model.position));
            parameters.Add(new SQLiteParameter("codename", model.codename));
            parameters.Add(new SQLiteParameter("ExtUnit", model.ExtUnit));
            parameters.Add(new SQLiteParameter("Remark", model.Remark));
            parameters.Add(new SQLiteParameter("orderID", model.OrderID));
            parameters.Add(new SQLiteParameter("oprationType", model.oprationType));
            parameters.Add(new SQLiteParameter("type", model.type));
            parameters.Add(new SQLiteParameter("Result", model.Result));
            parameters.Add(new SQLiteParameter("CellInfo", model.CellInfo));
            parameters.Add(new SQLiteParameter("sign", model.sign));
            int result = sqliteHelper.ExecuteNonQuery(sqlStr, parameters.ToArray());
            return result > 0;
        }

        /// <summary>
        /// 根据名称 编号等删除避免版块一些数据
        /// </summary>
        /// <param name="queryArgs">准备的众多参数 </param>
        public bool Delete(params string[] queryArgs)
        {
            // With no arguments only the 1=1 condition remains and every row of the table is
            // deleted.
            string sql = string.Format("delete from {0} where 1=1",tableName);
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // The first argument narrows the delete to one box (ProjectID).
            if(queryArgs.Length>0)
            {
                sql += " and ProjectID=@ProjectID";
                parameters.Add(new SQLiteParameter("ProjectID", queryArgs[0]));
            }
            // The second argument narrows it further to one OrderID within that box. Later
            // arguments are ignored.
            if (queryArgs.Length > 1)
            {
                sql += " and OrderID=@OrderID";
                parameters.Add(new SQLiteParameter("OrderID", queryArgs[1]));
            }
            var i1 = sqliteHelper.ExecuteNonQuery(sql, parameters.ToArray());
            return i1 > 0;
        }
        /// <summary>
        /// 批量保存电气管路创建的数据
        /// </summary>
        public void ElectricBulk(string projectID, DataTable data, string systemID = null)
        {
            List<SqliteHelper.SqlAndParameter> parametersList = new List<SqliteHelper.SqlAndParameter>();
            SqliteHelper.SqlAndParameter delSql = new SqliteHelper.SqlAndParameter();
            // The delete is queued first, so every existing row of the box is removed before the
            // rows below are inserted.
            delSql.Text = $"delete from {tableName} where projectID=@projectID";
            delSql.parameters.Add(new SQLiteParameter("projectID", projectID));
            parametersList.Add(delSql);
            // The insert gives no column list, so its 23 placeholders must stay in the table's
            // physical column order.
            string insertSql = $@"insert into {tableName} values (@ID,@SystemID,@projectID,@loop,@specifications,@endload,@Multiple,@endpoint,@lines,@location,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@OrderID,@oprationType,@type,@sign,@Result,@CellInfo)";
            foreach (DataRow dr in data.Rows)
            {
                //删除的sign为1的数据，然后添加的数据全部为自动
                if (StaticHelper.CovertDbToBool(dr, "SIGN"))
                    continue;
                // Rows without an ElectricalModel in their "model" column are skipped.
                var temp = dr["model"] as ElectricalModel;
                if (temp==null)
                    continue;
                List<SQLiteParameter> eleParameters = new List<SQLiteParameter>();
                // A model without an ID gets a new GUID. The ID is written back onto the model
                // itself, so the caller sees the same ID that was stored.
                if (string.IsNullOrEmpty(temp.ID))
                    temp.ID = System.Guid.NewGuid().ToString();
                eleParameters.Add(new SQLiteParameter("@ID", temp.ID));
                eleParameters.Add(new SQLiteParameter("@SystemID", systemID));
                eleParameters.Add(new SQLiteParameter("@projectID", projectID));
                eleParameters.Add(new SQLiteParameter("@loop", temp.loop));
                eleParameters.Add(new SQLiteParameter("@specifications", temp.specifications));
                eleParameters.Add(new SQLiteParameter("@endload", temp.endload));
                eleParameters.Add(new SQLiteParameter("@Multiple", temp.Multiple));
                eleParameters.Add(new SQLiteParameter("@endpoint", temp.endpoint));
                eleParameters.Add(new SQLiteParameter("@lines", temp.lines));
                eleParameters.Add(new SQLiteParameter("@location", temp.location));
                eleParameters.Add(new SQLiteParameter("@ExtName", temp.ExtName));
                eleParameters.Add(new SQLiteParameter("@ExtCalc", temp.ExtCalc));
                eleParameters.Add(new SQLiteParameter("@itemName", temp.itemName));
                eleParameters.Add(new SQLiteParameter("@position", temp.position));
                eleParameters.Add(new SQLiteParameter("@codename", temp.codename));
                eleParameters.Add(new SQLiteParameter("@ExtUnit", temp.ExtUnit));
                eleParameters.Add(new SQLiteParameter("@Remark", temp.Remark));
                eleParameters.Add(new SQLiteParameter("@OrderID", temp.OrderID));
                eleParameters.Add(new SQLiteParameter("@oprationType", temp.oprationType));
                // An empty type is stored as "动力配线".
                eleParameters.Add(new SQLiteParameter("@type", string.IsNullOrEmpty(temp.type)?"动力配线":temp.type));
                eleParameters.Add(new SQLiteParameter("@Sign", temp.sign));
                eleParameters.Add(new SQLiteParameter("@Result", temp.Result));
                eleParameters.Add(new SQLiteParameter("@CellInfo", temp.CellInfo));
                parametersList.Add(new SqliteHelper.SqlAndParameter(insertSql, eleParameters));
            }
            // The queued list holds the delete followed by the inserts, run in that order.
            // Example: two unsigned rows give three statements.
            sqliteHelper.SqlBulkCopy(parametersList);
        }
        /// <summary>
        /// 批量保存电气管路模型列到数据库
        /// </summary>
        /// <param name="models">电气管路模型</param>
        public void BulkCopy(List<ElectricalModel> models)
        {
            List<string> projectIDs = new List<string>();
            // The queued delete matches ProjectID against each model's TextureID, the same value
            // each inserted row takes as its ProjectID.
            var ids = models.Select(y => y.TextureID);
            string delsql = "delete from {0} where ProjectID in ('{1}')";
            string sqlStr = string.Format(delsql, tableName, JoinIds(ids));
            List<SqliteHelper.SqlAndParameter> parametersList = new List<SqliteHelper.SqlAndParameter>();
            // The delete has its IDs embedded in the text, so it is queued with no parameters.
            parametersList.Add(new SqliteHelper.SqlAndParameter(sqlStr, null));
            string insertSql = $"insert into {tableName} values(@ID,@SystemID,@ProjectID,@loop,@specifications,@endload,@Multiple,@endpoint,@lines,@location,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@OrderID,@oprationType,@type,@sign,@Result,@CellInfo)";
            foreach (ElectricalModel item in models)
            {
                List<SQLiteParameter> parameters = new List<SQLiteParameter>();
                parameters.Add(new SQLiteParameter("@ID", item.ID));
                parameters.Add(new SQLiteParameter("@SystemID", item.SystemID));
                // Bound under @projectID, while the SQL text uses @ProjectID.
                parameters.Add(new SQLiteParameter("@projectID", item.TextureID));
                parameters.Add(new SQLiteParameter("@loop", item.loop));
                parameters.Add(new SQLiteParameter("@specifications", item.specifications));
                parameters.Add(new SQLiteParameter("@endload", item.endload));
                parameters.Add(new SQLiteParameter("@Multiple", item.Multiple));
                parameters.Add(new SQLiteParameter("@endpoint", item.endpoint));
                parameters.Add(new SQLiteParameter("@lines", item.lines));
                parameters.Add(new SQLiteParameter("@location", item.location));
                parameters.Add(new SQLiteParameter("@ExtName", item.ExtName));
                parameters.Add(new SQLiteParameter("@ExtCalc", item.ExtCalc));
                parameters.Add(new SQLiteParameter("@itemName", item.itemName));
                parameters.Add(new SQLiteParameter("@position", item.position));
                parameters.Add(new SQLiteParameter("@codename", item.codename));
                parameters.Add(new SQLiteParameter("@ExtUnit", item.ExtUnit));
                parameters.Add(new SQLiteParameter("@Remark", item.Remark));
                parameters.Add(new SQLiteParameter("@OrderID", item.OrderID));
                parameters.Add(new SQLiteParameter("@oprationType", item.oprationType));
                parameters.Add(new SQLiteParameter("@type", item.type));
                parameters.Add(new SQLiteParameter("@sign", item.sign));
                parameters.Add(new SQLiteParameter("@Result", item.Result));
                parameters.Add(new SQLiteParameter("@CellInfo", item.CellInfo));
                parametersList.Add(new SqliteHelper.SqlAndParameter(insertSql, parameters));
            }
            var sqliteHelper = this.sqliteHelper;
            sqliteHelper.SqlBulkCopy(parametersList);
        }
        /// <summary>
        /// 获取系统下某楼层的数据
        /// </summary>
        public DataTable GetSetByDatasourceids(params string[] datasourceids)
        {
            
            // Looks rows up by their own row ID. SystemID is read from the joined project rather
            // than from the electrical row, and the column list follows the insert order used by
            // the bulk saves.
            string sql = string.Format("select ele.ID,p.SystemID,ele.ProjectID,ele.loop,ele.specifications,ele.endload,ele.Multiple,ele.endpoint,ele.lines,ele.location,ele.ExtName,ele.ExtCalc,ele.itemName,ele.position,ele.codename,ele.ExtUnit,ele.Remark,ele.OrderID,ele.oprationType,ele.type,ele.sign,ele.Result,ele.CellInfo from tb_Electrical ele\r\nleft join tb_project p on ele.projectid=p.id where ele.id in('{0}')", JoinIds(datasourceids));
            var data = sqliteHelper.GetDataReader(sql);
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 获取工程下的电气管路数据
        /// </summary>
        public System.Data.DataTable GetTableByProjectIDs(params string[] proids)
        {
            string sql = string.Format(@"select ele.id eleid,
                                        s.id systemid,s.name systemname,
                                        p.id projectid,p.name projectname,
                                        ele.loop loop,ele.extname name,ele.specifications catheterspecification,ele.endload endload,ele.extcalc calc
                                        from tb_Electrical ele
                                        left join tb_ElectricalBasic basic on basic.projectid=ele.projectid
                                        left join tb_Project p on p.id=basic.projectid
                                        left join tb_System s on s.id=p.systemid
                                        where 1 = 1");
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            List<string> list = new List<string>();
            if (proids!=null)
            {
                // Each project ID gets its own numbered parameter. Example: two IDs give "and
                // (p.id = @projectid1 or p.id = @projectid2)".
                var i = 1;
                foreach (var item in proids)
                {
                    list.Add(string.Format($"p.id = @projectid{i}"));
                    parameters.Add(new SQLiteParameter($"projectid{i}", item));
                    i++;
                }
            }
            // With null or no IDs no filter is added and rows of every project are returned.
            if (list.Count > 0)
                sql += string.Format(" and ({0})", string.Join(" or ", list));
            // Results are grouped by system order first, then by project order within a system.
            sql += " order by s.orderid,p.orderid";
            var data = sqliteHelper.GetDataReader(sql, parameters.ToArray());
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 获取电气管路location去重
        /// </summary>
        /// <param name="loops">电气管路ID</param>
        internal DataTable GetLocation(string[] loops)
        {
            // Returns the location of each row whose ID is in the list, one result row per match.
            string sql = string.Format("select location from {0} where id in('{1}')", tableName, JoinIds(loops));
            var data = sqliteHelper.GetDataReader(sql, new SQLiteParameter[0]);
            var dt = data.ToDataTable();
            return dt;
        }
        /// <summary>
        /// 批量更新差标识，调整完差标识后且操作为智能计算时更改差标识
        /// </summary>
        /// <param name="dic">ID与差标识</param>
        internal void UpdateSign(Dictionary<string, Sign> dic)
        {
            string sql = "update {0} set Sign=@sign where id=@id";
            string sqlStr = string.Format(sql, tableName);
            List<SqliteHelper.SqlAndParameter> parameters = new List<SqliteHelper.SqlAndParameter>();
            foreach (var item in dic)
            {
                var value = item.Value;
                // The 需重新刷新 flag is set here, so the XOR clears it and leaves the other flags
                // unchanged.
                if(value.Has(Sign.需重新刷新))
                {
                    value ^= Sign.需重新刷新;
                }
                List<SQLiteParameter> parameters1 = new List<SQLiteParameter>();
                parameters1.Add(new SQLiteParameter("id", item.Key));
                // When no flag remains (Sign.Default), Sign is written as null instead of the enum
                // value.
                if (value == Sign.Default)
                    parameters1.Add(new SQLiteParameter("sign", null));
                else
                    parameters1.Add(new SQLiteParameter("sign", value));
                parameters.Add(new SqliteHelper.SqlAndParameter(sqlStr, parameters1));
            }
            sqliteHelper.SqlBulkCopy(parameters);
        }

        private static string JoinIds(IEnumerable<string> ids)
        {
            // Single quotes are doubled so that each ID stays inside its quoted literal, and the
            // IDs are joined with "','" for the caller's surrounding ('…'). Example: a and b'c
            // give a','b''c. A null ID is joined as an empty string.
            return string.Join("','", ids.Select(id => id == null ? null : id.Replace("'", "''")));
        }
    }
}
