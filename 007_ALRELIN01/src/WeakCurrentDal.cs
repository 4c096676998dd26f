/*
 * Stores and queries the wiring rows of the low-voltage table in one SQLite table, reached through
 * the shared SqliteHelper instance. The constructor hands the column definitions to the helper,
 * and every later query or update is built around the table name it fixes, but UpdateTexture,
 * which changes the rows' texture on their basic rows in tb_WeakBasicCurrent. Reads return DataTables
 * filtered by group (basicid), by system through tb_WeakBasicCurrent or tb_Project, or by a list
 * of row ids. Writes are either single statements or lists of statements handed to SqlBulkCopy,
 * and a list always puts its delete before its inserts. Both insert paths rely on the column order
 * defined in 创建表命令.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SQLite;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 弱电工程线材表
    /// </summary>
    public class WeakCurrentDal
    {

        /// <summary>
        /// Shared helper instance that runs every command issued by this class.
        /// </summary>
        SqliteHelper sqliteHelp;
        /// <summary>
        /// Fills the {0} placeholder of the SQL strings below, so their statements act on
        /// tb_WeakCurrent; UpdateTexture's acts on the rows' basic rows in tb_WeakBasicCurrent.
        /// </summary>
        SqliteHelper.enum_TableName tableName;
        /// <summary>
        /// 构造方法
        /// </summary>
        public WeakCurrentDal()
        {
            // The constructor registers the table creation from 创建表命令 as the AgainLoad handler
            // and then raises the event at once, so the table exists as soon as the object is
            // built.
            sqliteHelp = SqliteHelper.Instance;
            tableName = SqliteHelper.enum_TableName.tb_WeakCurrent;
            sqliteHelp.AgainLoad += () => sqliteHelp.CreateTable(tableName, 创建表命令());
            sqliteHelp.OnAgainLoad();
        }

        /// <summary>
        /// 获取创建表格语句的数组
        /// </summary>
        /// <returns></returns>
        private string[][] 创建表命令()
        {
            // Each entry is a column name, a type and, for varchar, a length. Blob entries have
            // only two elements. The order of the list is also the column order that the
            // positional "insert into ... values (...)" statements in ElectricBulk and BulkCopy
            // depend on. Adding or moving a column here means changing both of those value lists
            // to match.
            List<string[]> list = new List<string[]>();
            list.Add(new string[] { "ID", "varchar", "(36)" });//主键
            list.Add(new string[] { "basicid", "varchar", "(36)" });//该组电流的编号
            list.Add(new string[] { "loop", "varchar", "(2000)" });//线路编号
            list.Add(new string[] { "specifications", "varchar", "(2000)" });//线材规格 例：10*RVS-2*1.5
            list.Add(new string[] { "endload", "varchar", "(2000)" });//终端负荷值
            list.Add(new string[] { "Multiple", "varchar", "(100)" });//穿线管的数量倍数
            list.Add(new string[] { "endpoint", "blob" });//终点元件
            list.Add(new string[] { "lines", "blob" });//穿线的点的集合
            list.Add(new string[] { "location", "blob" });//位置集合

            list.Add(new string[] { "ExtName", "varchar", "(2000)" });//扩展名
            list.Add(new string[] { "ExtCalc", "varchar", "(2000)" });//扩展值

            list.Add(new string[] { "itemName", "varchar", "(2000)" });//支线名称，同镜头不能重复
            list.Add(new string[] { "position", "varchar", "(2000)" });//支线所处的位置
            list.Add(new string[] { "codename", "varchar", "(2000)" });//支线对象的标签中额编号
            list.Add(new string[] { "ExtUnit", "varchar", "(2000)" });//扩展单位


            list.Add(new string[] { "Remark", "varchar", "(2000)" });//备注 可在材料表中输入该存储字段的信息 例：{"管径","32"},{"规格","RVV-4*4+1*2.5”SC40」}
            list.Add(new string[] { "OrderID", "varchar", "(2000)" });//序号
            list.Add(new string[] { "oprationType", "varchar", "(2000)" });//操作类型 自动 手动
            list.Add(new string[] { "DataType", "varchar", "(2000)" });//数据来源类型
            list.Add(new string[] { "type", "varchar", "(2000)" });//动力配线 照明配线 控制配线
            list.Add(new string[] { "Sign", "varchar", "(1024)" });//写入配线表格的后续处理：合并上部标签、合并下部标签、写入底下部分
            list.Add(new string[] { "Result", "blob" });//计算结果集
            list.Add(new string[] { "CellInfo", "blob" });
            return list.ToArray();
        }

        /// <summary>
        /// 查询该镜头的所有的配线
        /// </summary>
        /// <returns></returns>
        public DataTable GetSet(string basicid)
        {
            // The group id goes to the helper as a name–value pair instead of as SQL text, so the
            // helper's table-based reader builds the filter on basicid.
            List<Parameter> pms = new List<Parameter>();
            pms.Add(new Parameter("basicid", basicid));
            var sqlReader = sqliteHelp.GetDataReader(tableName, pms.ToArray());
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// 全部配线，带所属图元的材质ID
        /// </summary>
        public DataTable GetSet()
        {
            string sql = string.Format("select w.*,b.TextureID from {0} w left join {1} b on b.ID=w.basicid", tableName, SqliteHelper.enum_TableName.tb_WeakBasicCurrent);
            var sqlReader = sqliteHelp.GetDataReader(sql);
            return sqlReader.ReaderToDataTable();
        }

        /// <summary>
        /// 新增一条配线
        /// </summary>
        public bool Insert(WeakCurrentModel model)
        {
            string sql = string.Format("insert into {0} (ID,basicid,loop,specifications,endload,Multiple,endpoint,lines,location,ExtName,ExtCalc,itemName,position,codename,ExtUnit,Remark,OrderID,oprationType,DataType,type,Sign,Result,CellInfo) values (@ID,@basicid,@loop,@specifications,@endload,@Multiple,@endpoint,@lines,@location,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@OrderID,@oprationType,@DataType,@type,@Sign,@Result,@CellInfo)", tableName);
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("@ID", model.ID));
            pms.Add(new SQLiteParameter("@basicid", model.basicid));
            pms.Add(new SQLiteParameter("@loop", model.loop));
            pms.Add(new SQLiteParameter("@specifications", model.specifications));
            pms.Add(new SQLiteParameter("@endload", model.endload));
            pms.Add(new SQLiteParameter("@Multiple", model.Multiple));
            pms.Add(new SQLiteParameter("@endpoint", model.endpoint));
            pms.Add(new SQLiteParameter("@lines", model.lines));
            pms.Add(new SQLiteParameter("@location", model.location));
            pms.Add(new SQLiteParameter("@ExtName", model.ExtName));
            pms.Add(new SQLiteParameter("@ExtCalc", model.ExtCalc));
            pms.Add(new SQLiteParameter("@itemName", model.itemName));
            pms.Add(new SQLiteParameter("@position", model.position));
            pms.Add(new SQLiteParameter("@codename", model.codename));
            pms.Add(new SQLiteParameter("@ExtUnit", model.ExtUnit));
            pms.Add(new SQLiteParameter("@Remark", model.Remark));
            pms.Add(new SQLiteParameter("@OrderID", model.OrderID));
            pms.Add(new SQLiteParameter("@oprationType", model.oprationType));
            pms.Add(new SQLiteParameter("@DataType", model.DataType));
            pms.Add(new SQLiteParameter("@type", model.type));
            pms.Add(new SQLiteParameter("@Sign", model.sign));
            pms.Add(new SQLiteParameter("@Result", model.Result));
            pms.Add(new SQLiteParameter("@CellInfo", model.CellInfo));
            return sqliteHelp.ExecuteNonQuery(sql, pms.ToArray()) > 0;
        }

        /// <summary>
        /// 删除这些系统的配线
        /// </summary>
        public void DeleteBySystemIDs(string[] systemIds)
        {
            string[] names = systemIds.Select((s, i) => "@id" + i).ToArray();
            string sql = string.Format("delete from {0} where basicid in(select ID from {1} where systemid in({2}))", tableName, SqliteHelper.enum_TableName.tb_WeakBasicCurrent, string.Join(",", names));
            sqliteHelp.ExecuteNonQuery(sql, systemIds.Select((s, i) => new SQLiteParameter(names[i], s)).ToArray());
        }

        /// <summary>
        /// 按ID删除配线
        /// </summary>
        public void DeleteByIDs(string[] ids)
        {
            string[] names = ids.Select((s, i) => "@id" + i).ToArray();
            string sql = string.Format("delete from {0} where id in({1})", tableName, string.Join(",", names));
            sqliteHelp.ExecuteNonQuery(sql, ids.Select((s, i) => new SQLiteParameter(names[i], s)).ToArray());
        }

        /// <summary>
        /// 配线ID或图元ID所在的系统
        /// </summary>
        public DataTable GetSystemIDs(string[] ids)
        {
            string[] names = ids.Select((s, i) => "@id" + i).ToArray();
            string inList = string.Join(",", names);
            string sql = string.Format("select b.systemid from {1} b where b.ID in({2}) or b.ID in(select basicid from {0} where id in({2})) group by b.systemid", tableName, SqliteHelper.enum_TableName.tb_WeakBasicCurrent, inList);
            var sqlReader = sqliteHelp.GetDataReader(sql, ids.Select((s, i) => new SQLiteParameter(names[i], s)).ToArray());
            return sqlReader.ReaderToDataTable();
        }

        public DataTable GetIDsByProjectID(string projectid, string systemid)
        {
            // The project must match both the row's basicid and @projectid in the join. The where
            // clause on p.systemid then keeps only rows whose joined project belongs to @systemid.
            // Rows with no matching project have a null p.systemid and are dropped.
            string sql = string.Format(@"select weak.ID from {0} weak
                    left join tb_Project p on weak.basicid=p.id and p.id=@projectid
                    where p.systemid=@systemid", tableName);
            System.Data.SQLite.SQLiteParameter[] sQLiteParameters = new System.Data.SQLite.SQLiteParameter[]
            {
                new System.Data.SQLite.SQLiteParameter("@projectid",projectid),
                new System.Data.SQLite.SQLiteParameter("@systemid",systemid)
            };
            var sqlReader = sqliteHelp.GetDataReader(sql, sQLiteParameters);
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// 查询任务中的配电线表信息
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="oprationType1"></param>
        /// <returns></returns>
        public DataTable GetWeakCurrentSetBySystemID(string systemid, OprationType? oprationType1)
        {
            // Adds textureid from the group row to every wiring row. The where clause tests a
            // weakbasic column, so wiring rows whose group is missing are left out.
            string sql = @"select weak.*,weakbasic.textureid from {0} weak
left join {1} weakbasic on weakbasic.id=weak.basicid
where weakbasic.systemid=@systemid";
            sql = string.Format(sql, tableName, SqliteHelper.enum_TableName.tb_WeakBasicCurrent);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("@systemid", systemid));
            // A null operation type means no filter. Otherwise the enum's ToString name is
            // compared with the stored text, so the stored values must be exact member names such
            // as the 'AutoMatic' literal used elsewhere in this class.
            if (oprationType1 != null)
            {
                sql = sql + " and weak.oprationtype=@oprationtype";
                parameters.Add(new System.Data.SQLite.SQLiteParameter("@oprationtype", oprationType1.ToString()));
            }
            var sqlReader = sqliteHelp.GetDataReader(sql, parameters.ToArray());
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }


        /// <summary>
        /// 查询任务中的配电线表信息
        /// </summary>
        /// <param name="basicid"></param>
        /// <param name="oprationType1"></param>
        /// <returns></returns>
        public DataTable GetWeakCurrentSetBybasicID(string basicid, OprationType? oprationType1)
        {
            // Same optional operation-type filter as the system query, but it reads this table
            // alone, without the group's textureid.
            string sql = string.Format("select * from {0} where basicid = @basicid", tableName);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("@basicid", basicid));
            if (oprationType1 != null)
            {
                sql = sql + " and oprationtype=@oprationtype";
                parameters.Add(new System.Data.SQLite.SQLiteParameter("@oprationtype", oprationType1.ToString()));
            }
            var sqlReader = sqliteHelp.GetDataReader(sql, parameters.ToArray());
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }


        /// <summary>
        /// 查询工作区表格内是否存在
        /// </summary>
        /// <returns></returns>
        public DataTable GetSetByProjectNameOrExtName(string systemID, string name, bool includePNameIfIsPnameType, bool isPnameType)
        {
            string sql = string.Format(@"select p.ID TextureID,s.name systemname,p.systemid,p.name projectname,e.extname,e.extcalc,e.OrderID from
                        {0} e
                        left join tb_Project p on e.TextureID=p.ID
                        left join tb_System s on s.ID=p.systemID
                        where p.systemID=@systemID", tableName);
            List<System.Data.SQLite.SQLiteParameter> ps = new List<System.Data.SQLite.SQLiteParameter>();
            ps.Add(new System.Data.SQLite.SQLiteParameter("@systemID", systemID));
            // A null or empty name applies no name filter, so every row of the system is returned.
            if (!string.IsNullOrEmpty(name))
            {
                // The two flags pick one of four filters. If includePNameIfIsPnameType is false,
                // the name is matched against the project name or ExtName, exactly when
                // isPnameType is false and as a substring when it is true. If
                // includePNameIfIsPnameType is true, only ExtCalc is matched, with the same exact
                // or substring choice.
                if (includePNameIfIsPnameType == false)
                {
                    if (isPnameType == false)
                        sql = sql + " and (p.name = @name or e.extname = @name)";
                    else
                        sql = sql + " and (p.name like '%'||@name||'%' or e.extname like '%'||@name||'%')";
                }
                else
                {
                    if (isPnameType == false)//精确搜索
                    {
                        sql = sql + " and e.extcalc = @name";
                    }
                    else//模糊搜索
                    {
                        sql = sql + " and e.extcalc like '%'||@name||'%'";
                    }
                }
                ps.Add(new System.Data.SQLite.SQLiteParameter("@name", name));
            }
            var sqlReader = sqliteHelp.GetDataReader(sql, ps.ToArray());
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// 查询工作区表格内所有的
        /// </summary>
        /// <returns></returns>
        public DataTable GetSetByProjectNameOrExtName()
        {
            // Same columns and joins as the filtered overload, with no where clause. The helper is
            // therefore given null parameters.
            string sql = @"select p.ID TextureID,s.name systemname,p.systemid,p.name projectname,e.extname,e.extcalc,e.OrderID from
                        {0} e
                        left join tb_Project p on e.TextureID=p.ID
                        left join tb_System s on s.ID=p.systemID";
            sql = string.Format(sql, tableName);
            var sqlReader = sqliteHelp.GetDataReader(sql, null);
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// 根据工作区规格表中的ID更新名称
        /// </summary>
        /// <param name="id"></param>
        /// <param name="orderID"></param>
        /// <param name="nameOrCalc"></param>
        /// <param name="update_is_PName"></param>
        /// <returns></returns>
        public bool UpdateNameOrCalcByIDAndOrderID(string id, string orderID, string nameOrCalc, bool update_is_PName)
        {
            // The {1} slot holds a column-name suffix, not a value, so it is formatted into the
            // text. Only "Name" or "Calc" can reach it, which gives ExtName or ExtCalc.
            string sql;
            List<System.Data.SQLite.SQLiteParameter> ps = new List<System.Data.SQLite.SQLiteParameter>();
            ps.Add(new System.Data.SQLite.SQLiteParameter("@id", id));
            ps.Add(new System.Data.SQLite.SQLiteParameter("@nameOrCalc", nameOrCalc));
            ps.Add(new System.Data.SQLite.SQLiteParameter("@OrderID", orderID));
            // Only automatic rows with the matching OrderID change; manual rows are never touched
            // here. The method returns true when at least one row was updated.
            sql = "update {0} set Ext{1}=@nameOrCalc where TextureID=@id and oprationtype='AutoMatic' and OrderID=@OrderID";
            if (update_is_PName == true)
            {
                sql = string.Format(sql, tableName, "Name");
            }
            else
            {
                sql = string.Format(sql, tableName, "Calc");
            }

            return sqliteHelp.ExecuteNonQuery(sql, ps.ToArray()) > 0;
        }
        /// <summary>
        /// 查询是否存在手动添加的表格
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool ExistsManual(String ID)
        {
            // string.Format ignores the extra table-name argument because the text has only {0}.
            // The count is read as a scalar, turned into a string and parsed, so any positive
            // count means the id exists.
            string sql = "select count(1) from {0} where id=@id";
            sql = string.Format(sql, tableName, SqliteHelper.enum_TableName.tb_WeakBasicCurrent);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("id", ID));
            string isexists = sqliteHelp.GetOnly(sql, parameters.ToArray()).ToString();
            bool isExists = int.Parse(isexists) > 0;
            return isExists;
        }

        /// <summary>
        /// 更新弱电工程线材手动添加的对象
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateManual(WeakCurrentModel model)
        {
            // Rewrites every column except ID, basicid, OrderID and DataType, so a row keeps its
            // group, sequence number and data source. The method returns true only when the row
            // with that id was found and updated.
            string sql = string.Format(@"update {0} set loop=@loop,specifications=@specifications,endload=@endload,Multiple=@Multiple,endpoint=@endpoint,lines=@lines,location=@location,ExtName=@ExtName,ExtCalc=@ExtCalc,itemName=@itemName,position=@position,codename=@codename,ExtUnit=@ExtUnit,Remark=@Remark,oprationType=@oprationType,type=@type,Sign=@Sign,Result=@Result,CellInfo=@CellInfo where id=@id", tableName);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("id", model.ID));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("loop", model.loop));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("specifications", model.specifications));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("endload", model.endload));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("Multiple", model.Multiple));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("endpoint", model.endpoint));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("lines", model.lines));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("location", model.location));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("ExtName", model.ExtName));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("ExtCalc", model.ExtCalc));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("itemName", model.itemName));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("position", model.position));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("codename", model.codename));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("ExtUnit", model.ExtUnit));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("Remark", model.Remark));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("orderID", model.OrderID));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("oprationType", model.oprationType));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("type", model.type));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("Sign", model.sign));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("Result", model.Result));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("CellInfo", model.CellInfo));
            bool isOK = sqliteHelp.ExecuteNonQuery(sql, parameters.ToArray()) > 0;
            return isOK;
        }

        /// <summary>
        /// 根据集合id和规格名删除
        /// </summary>
        /// <param name="basicid"></param>
        /// <param name="specificationname"></param>
        /// <returns></returns>
        public int Delete(string basicid, string specificationname)
        {
            // Removes every row of the group whose specification text matches exactly, whatever
            // its operation type. The return value is the number of rows removed, and 0 when
            // nothing matched.
            string sql = String.Format("delete from {0} where basicid =@basicid and specifications=@specificationname", tableName);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("@basicid", basicid));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("@specificationname", specificationname));
            int count = sqliteHelp.ExecuteNonQuery(sql, parameters.ToArray());
            return count;
        }

        /// <summary>
        /// Removes a single row by primary key and returns 1, or 0 when the id is unknown.
        /// </summary>
        public int Delete(String id)
        {
            string sql = string.Format("delete from {0} where id=@id", tableName);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("@id", id));
            int count = sqliteHelp.ExecuteNonQuery(sql, parameters.ToArray());
            return count;
        }


        /// <summary>
        /// 根据Excel表格插入数据
        /// </summary>
        /// <param name="basicID"></param>
        /// <param name="newdatatable"></param>
        public void ElectricBulk(string basicID, DataTable newdatatable)
        {
            // The command list starts with a delete of the group's automatic rows only. Manually
            // added rows survive the rebuild, and the inserts that follow supply the new automatic
            // set.
            List<SqliteHelper.SqlAndParameter> sqlAndPs = new List<SqliteHelper.SqlAndParameter>();
            SqliteHelper.SqlAndParameter delSqlAndPs = new SqliteHelper.SqlAndParameter();
            delSqlAndPs.Text = string.Format("delete from {0} where basicid=@basicid and oprationtype='AutoMatic'", tableName);
            delSqlAndPs.parameters.Add(new System.Data.SQLite.SQLiteParameter("basicid", basicID));
            sqlAndPs.Add(delSqlAndPs);
            // The values are positional, so the placeholders must follow the column order in 创建表命令
            // exactly.
            string sqlStr = string.Format("insert into {0} values (@ID,@basicid,@loop,@specifications,@endload,@Multiple,@endpoint,@lines,@location,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@OrderID,@oprationType,@DataType,@type,@Sign,@Result,@CellInfo)", tableName);
            // All texture records are loaded once, before the loop, so each row's texture type is
            // looked up in memory.
            List<TextureModel> textures = BllInstance.Texturebll.GetSet(null);
            foreach (DataRow dr in newdatatable.Rows)
            {
                var model = dr["model"] as WeakCurrentModel;
                // A row is skipped when the value at index 1 is null or when its "model" cell does
                // not hold a WeakCurrentModel.
                if (!dr.IsDBNull(1) && model != null)
                {
                    // A row is kept when its texture type is in WeakCurrentWireStockTextures or
                    // when it has a non-empty ExtCalc. Only rows that fail both tests are dropped.
                    if (!StaticHelper.WeakCurrentWireStockTextures.Contains(textures.FirstOrDefault(t => t.ID == model.TextureID)?.textureType) && string.IsNullOrEmpty(model.ExtCalc))
                        continue;
                    List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
                    // A new GUID is written back into the model, so the caller's object carries
                    // the id that was inserted.
                    if (string.IsNullOrEmpty(model.ID))
                        model.ID = Guid.NewGuid().ToString();
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@ID", model.ID));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@basicid", model.basicid));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@loop", model.loop));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@specifications", model.specifications));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@endload", model.endload));//终端负荷值
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("Multiple", model.Multiple));//穿线管的数量倍数
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@endpoint", model.endpoint));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@lines", model.lines));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@location", model.location));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@ExtName", model.ExtName));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@ExtCalc", model.ExtCalc));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@itemName", model.itemName));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@position", model.position));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@codename", model.codename));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@ExtUnit", model.ExtUnit));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@Remark", model.Remark));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@OrderID", model.OrderID));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@oprationType", model.oprationType));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@DataType", model.DataType));
                    // An empty or null type is stored as "动力配线", so every row written by this path
                    // has a type.
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@type", string.IsNullOrEmpty(model.type) ? "动力配线" : model.type));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@Sign", model.sign));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@Result", model.Result));
                    parameters.Add(new System.Data.SQLite.SQLiteParameter("@CellInfo", model.CellInfo));
                    sqlAndPs.Add(new SqliteHelper.SqlAndParameter(sqlStr, parameters));
                }
            }
            // The delete and all the inserts go to the helper together as one list, in the order
            // they were added.
            sqliteHelp.SqlBulkCopy(sqlAndPs);
        }


        /// <summary>
        /// 更新某个材料表中的型材
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="oldTextureID"></param>
        /// <param name="newTextureID"></param>
        public void UpdateTexture(string systemid, string oldTextureID, string newTextureID)
        {
            // The rows carry their texture through their basic row (basicid), so the texture id is
            // replaced on every basic row of the system that still carries the old one. The
            // affected-row count is not returned.
            string sql = string.Format("update {0} set TextureID=@newtextureid where Systemid=@systemid and TextureID=@oldtextureid", SqliteHelper.enum_TableName.tb_WeakBasicCurrent);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("Systemid", systemid));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("oldtextureid", oldTextureID));
            parameters.Add(new System.Data.SQLite.SQLiteParameter("newtextureid", newTextureID));
            sqliteHelp.ExecuteNonQuery(sql, parameters.ToArray());
        }

        /// <summary>
        /// 查询某个外部系统中与其他系统同名的规格使用的所在系统的数据
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="textureModelID"></param>
        /// <param name="specifications"></param>
        /// <returns></returns>
        public DataTable GetFirstExistsSystemNameAndTextureModelAndSpecificationName(string systemid, string textureModelID, string specifications)
        {
            // Looks for rows of other systems that use the same texture and specification text,
            // and returns each row's system name and texture name.
            string sql = string.Format(@"select sys.name systemname,t.name texturename from {0} weak
                                    left join tb_System sys on weak.systemid=sys.id
                                    left join tb_Texture t on weak.TextureID=t.id
                                    where systemid<>@systemid and TextureID=@textureid and specifications =@specificationname;", tableName);
            var sqlReader = sqliteHelp.GetDataReader(sql, new System.Data.SQLite.SQLiteParameter[]
            {
                new System.Data.SQLite.SQLiteParameter("@systemid",systemid),
                new System.Data.SQLite.SQLiteParameter("@textureid",textureModelID),
                new System.Data.SQLite.SQLiteParameter("@specificationname",specifications)
            });
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// 更新规格模板修改的规格名称
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="textureid"></param>
        /// <param name="oldspecificationname"></param>
        /// <param name="newspecificationname"></param>
        /// <returns></returns>
        public bool UpdateSpecificationName(string systemid, string textureid, string oldspecificationname, string newspecificationname)
        {
            string sql = string.Format("update {0} set specifications=@newspecificationname where basicid in(select id from tb_WeakBasicCurrent where systemid=@systemid and textureid=@textureid) and specifications=@oldspecificationname", tableName);
            int count = sqliteHelp.ExecuteNonQuery(sql, new System.Data.SQLite.SQLiteParameter[]
                        {
                            new System.Data.SQLite.SQLiteParameter("@systemid",systemid),
                            new System.Data.SQLite.SQLiteParameter("@textureid",textureid),
                            new System.Data.SQLite.SQLiteParameter("@oldspecificationname",oldspecificationname),
                            new System.Data.SQLite.SQLiteParameter("@newspecificationname",newspecificationname),
                        });
            // True when at least one row was changed.
            bool isOk = count > 0;
            return isOk;
        }

        /// <summary>
        /// 获取工作区表格中的最大的位置，为了设置默认值
        /// 最大的位置以整数类型进行解析
        /// </summary>
        /// <param name="systemid"></param>
        /// <returns></returns>
        public object GetMaxPositionIndex(string systemid)
        {
            // Casting to int makes the maximum numeric: positions '3', '10' and '2' give 10, where
            // a text comparison would give '3'. Text that does not start with digits casts to 0 in
            // SQLite. When the system has no rows, max yields SQL NULL, so the caller receives
            // whatever the helper returns for that.
            string sql = "select max(cast(position as int)) maxpositionindex from {0} where basicid in (select id from {1} where systemid=@systemid)";
            sql = string.Format(sql, tableName, SqliteHelper.enum_TableName.tb_WeakBasicCurrent);
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("@systemid", systemid));
            var objMaxPositionIndex = sqliteHelp.GetOnly(sql, parameters.ToArray());
            return objMaxPositionIndex;
        }

        /// <summary>
        /// 查询配线表中的开始配线的坐标系
        /// </summary>
        /// <param name="datasourceids"></param>
        /// <returns></returns>
        public DataTable GetSetByDatasourceids(string[] datasourceids)
        {
            // One placeholder is made per id. For ids {"a","b"} the statement becomes "select *
            // from tb_WeakCurrent where id in(@id0,@id1)", with @id0 bound to "a" and @id1 to "b".
            string[] names = datasourceids.Select((s, i) => "@id" + i).ToArray();
            string sql = "select * from {0} where id in({1})";
            sql = string.Format(sql, tableName, string.Join(",", names));
            System.Data.SQLite.SQLiteParameter[] ps = datasourceids.Select((s, i) => new System.Data.SQLite.SQLiteParameter(names[i], s)).ToArray();
            var reader = sqliteHelp.GetDataReader(sql, ps);
            var dt = reader.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// Replaces whole groups. Every existing row of each group in the list is deleted, manual
        /// and automatic alike, and the given models are inserted in their place.
        /// </summary>
        public void BulkCopy(List<WeakCurrentModel> WeakCurrents)
        {
            List<SqliteHelper.SqlAndParameter> sqlAndPs = new List<SqliteHelper.SqlAndParameter>();
            //先删除涉及的所有组编号下的弱电电流
            List<string> basicids = WeakCurrents.GroupBy(s => s.basicid).Select(a => a.Key).ToList();
            List<System.Data.SQLite.SQLiteParameter> delPms = new List<System.Data.SQLite.SQLiteParameter>();
            for (int i = 0; i < basicids.Count; i++)
                delPms.Add(new System.Data.SQLite.SQLiteParameter("@basicid" + i, basicids[i]));
            sqlAndPs.Add(new SqliteHelper.SqlAndParameter(string.Format(@"delete from {0} where basicid in ({1})", tableName, string.Join(",", delPms.Select(p => p.ParameterName))), delPms));
            // Same positional column order as in ElectricBulk. Unlike that path, IDs are not
            // generated and an empty type is stored as given.
            string sqlStr = string.Format(@"insert into {0} values(@id,@basicid,@loop,@specifications,@endload,@Multiple,@endpoint,@lines,@location,@extname,@extcalc,@itemname,@position,@codename,@extunit,@remark,@orderid,@oprationtype,@DataType,@type,@sign,@result,@CellInfo)", this.tableName);
            foreach (var model in WeakCurrents)
            {
                List<System.Data.SQLite.SQLiteParameter> pms = new List<System.Data.SQLite.SQLiteParameter>();
                pms.Add(new System.Data.SQLite.SQLiteParameter("@id", model.ID));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@basicid", model.basicid));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@loop", model.loop));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@specifications", model.specifications));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@endload", model.endload));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@Multiple", model.Multiple));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@endpoint", model.endpoint));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@lines", model.lines));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@location", model.location));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@extname", model.ExtName));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@extcalc", model.ExtCalc));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@itemname", model.itemName));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@position", model.position));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@codename", model.codename));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@extunit", model.ExtUnit));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@remark", model.Remark));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@orderid", model.OrderID));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@oprationtype", model.oprationType));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@DataType", model.DataType));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@type", model.type));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@sign", model.sign));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@result", model.Result));
                pms.Add(new System.Data.SQLite.SQLiteParameter("@CellInfo", model.CellInfo));
                sqlAndPs.Add(new SqliteHelper.SqlAndParameter(sqlStr, pms));
            }
            // The delete comes first in the list, so the inserts of the same ids do not meet the
            // rows they replace.
            sqliteHelp.SqlBulkCopy(sqlAndPs);
        }

        /// <summary>
        /// 只能修改表格名时异步使用
        /// </summary>
        /// <param name="id"></param>
        /// <param name="calc"></param>
        /// <returns></returns>
        public bool UpdateCalcByID(string id, String calc)
        {
            // Changes ExtCalc on one row by id whatever its operation type, unlike
            // UpdateNameOrCalcByIDAndOrderID, which only touches automatic rows.
            List<System.Data.SQLite.SQLiteParameter> pms = new List<System.Data.SQLite.SQLiteParameter>();
            pms.Add(new System.Data.SQLite.SQLiteParameter("@id", id));
            pms.Add(new System.Data.SQLite.SQLiteParameter("@calc", calc));
            string sql = string.Format(@"update {0} set ExtCalc=@calc where id=@id", tableName);
            int count = sqliteHelp.ExecuteNonQuery(sql, pms.ToArray());
            return count > 0;
        }

        /// <summary>
        /// 查询某个系统下所有的序号
        /// </summary>
        /// <param name="systemid"></param>
        /// <returns></returns>
        public DataTable GetAllPositionIndexs(string systemid)
        {
            // Returns the raw position text of every row whose group belongs to the system. There
            // is no ordering and no cast, so values come back as stored.
            string sql = "select position from {0} where basicid in(select id from tb_WeakBasicCurrent where systemid=@systemid)";
            sql = string.Format(sql, tableName);
            List<System.Data.SQLite.SQLiteParameter> pms = new List<System.Data.SQLite.SQLiteParameter>();
            pms.Add(new System.Data.SQLite.SQLiteParameter("@systemid", systemid));
            var sqlReader = sqliteHelp.GetDataReader(sql, pms.ToArray());
            DataTable dt = sqlReader.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// 查询某个系统下，某个型材下的所有定位点编号
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="textureid"></param>
        /// <returns></returns>
        public DataTable GetLocationids(string systemid, string textureid)
        {
            // The subquery picks the groups that match both the system and the texture, and only
            // the ids of their wiring rows are returned.
            string sql = string.Format(@"select id from {0} where basicid in(select id from tb_WeakBasicCurrent where systemid=@systemid and textureid=@textureid); ", tableName);
            List<System.Data.SQLite.SQLiteParameter> pms = new List<System.Data.SQLite.SQLiteParameter>();
            pms.Add(new System.Data.SQLite.SQLiteParameter("@systemid", systemid));
            pms.Add(new System.Data.SQLite.SQLiteParameter("@textureid", textureid));
            var sqlReader = sqliteHelp.GetDataReader(sql, pms.ToArray());
            return sqlReader.ReaderToDataTable();
        }

        /// <summary>
        /// 批量更新配线的后续处理标记
        /// </summary>
        /// <param name="signs">配线编号与标记</param>
        internal void UpdateSigns(Dictionary<string, Sign> signs)
        {
            // One update statement per entry is queued, and the whole list is sent through
            // SqlBulkCopy in one call.
            string sql = string.Format("update {0} set Sign=@sign where id=@id", tableName);
            List<SqliteHelper.SqlAndParameter> sqlAndPs = new List<SqliteHelper.SqlAndParameter>();
            foreach (var item in signs)
            {
                Sign sign = StaticHelper.GetSign(default(Sign), new Sign?(item.Value));
                // XOR toggles a flag, so the needs-refresh bit is cleared only after the check
                // shows it is set. Without the check, a sign lacking the bit would gain it. For
                // example, a sign holding that bit plus one other flag is saved with only the
                // other flag.
                if (StaticHelper.HasSign(sign, Sign.需重新刷新))
                    sign ^= Sign.需重新刷新;
                List<System.Data.SQLite.SQLiteParameter> pms = new List<System.Data.SQLite.SQLiteParameter>();
                pms.Add(new System.Data.SQLite.SQLiteParameter("id", item.Key));
                // Once the refresh bit is gone, a sign equal to Default is stored as NULL rather
                // than as an enum value, so unmarked rows have an empty Sign column.
                if (sign == Sign.Default)
                    pms.Add(new System.Data.SQLite.SQLiteParameter("sign", null));
                else
                    pms.Add(new System.Data.SQLite.SQLiteParameter("sign", sign));
                sqlAndPs.Add(new SqliteHelper.SqlAndParameter(sql, pms));
            }
            sqliteHelp.SqlBulkCopy(sqlAndPs);
        }

        /// <summary>
        /// 批量更新配线的位置和终端负荷值
        /// </summary>
        /// <param name="items">配线编号、位置、终端负荷值</param>
        internal void UpdatePositionsAndEndloads(List<Tuple<string, int, string>> items)
        {
            // Each tuple is the row id, the new position and the new end-load value.
            string sql = string.Format("update {0} set endload=@endload,position=@position where id=@id", tableName);
            List<SqliteHelper.SqlAndParameter> sqlAndPs = new List<SqliteHelper.SqlAndParameter>();
            foreach (var item in items)
            {
                SqliteHelper.SqlAndParameter sqlAndP = new SqliteHelper.SqlAndParameter();
                sqlAndP.Text = sql;
                sqlAndP.parameters.Add(new System.Data.SQLite.SQLiteParameter("id", item.Item1));
                // The int position goes into a column declared varchar, which has text affinity in
                // SQLite, so 5 is stored as '5'. GetMaxPositionIndex casts it back to an int.
                sqlAndP.parameters.Add(new System.Data.SQLite.SQLiteParameter("position", item.Item2));
                sqlAndP.parameters.Add(new System.Data.SQLite.SQLiteParameter("endload", item.Item3));
                sqlAndPs.Add(sqlAndP);
            }
            sqliteHelp.SqlBulkCopy(sqlAndPs);
        }
    }
}
