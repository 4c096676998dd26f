/*
 * Stores and reads quantity item rows in one SQLite table through SqliteHelper. Every statement is
 * built as parameterised SQL text, with the table name from TableName formatted in. Read methods
 * left-join the texture, specification, project and system tables and turn the reader into a
 * DataTable through StaticHelper; a few of them map rows onto WaterModel or WaterViewModel
 * objects. Writes run either as single statements or as lists of SqlAndParameter that are handed
 * in order to SqlBulkCopy, usually a delete followed by inserts. Several write paths first create
 * missing specifications through BllInstance.Specificationsbll so that the inserted rows can refer
 * to their IDs, and every insert lists its values by position, so it depends on the table's column
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// Data access for the quantity item table. Apart from the helper and the table name it keeps
    /// no state between calls, so each method builds and runs its own statements from its arguments
    /// alone.
    /// </summary>
    public class WaterDal
    {
        /// <summary>
        /// Starts as null and every query method dereferences it, so it has to be assigned before
        /// any method of this class is called.
        /// </summary>
        SqliteHelper sqliteHelper = null;
        /// <summary>
        /// Formatted straight into the SQL text through string.Format or interpolation, so the enum
        /// value's name becomes the table identifier; it is never passed as a parameter.
        /// </summary>
        SqliteHelper.enum_TableName TableName { get; set; }

        /// <summary>
        /// Lists the columns as {name, type, size} arrays, where the size is left out for int, in
        /// the same order as the value lists of the positional insert statements below.
        /// positionindex is the ninth entry, and location is the only blob column. A column added
        /// to the table has to be added here and to every insert at the same position.
        /// </summary>
        private string[][] GetArray()
        {
            List<string[]> list = new List<string[]>();
            string[] waterOracleDatasourceId = { "ID", "varchar", "(36)" };
            string[] systemID = { "SystemID", "varchar", "(36)" };
            string[] ProjectName = { "ProjectName", "varchar", "(2000)" };
            string[] TextureID = { "TextureID", "varchar", "(36)" };
            string[] SpecificationsID = { "SpecificationsID", "varchar", "(36)" };
            string[] guid = { "guid", "varchar", "(36)" };
            string[] name = { "name", "varchar", "(2000)" };
            string[] calc = { "calc", "varchar", "(2000)" };
            string[] positionindex = { "positionindex", "int" };
            string[] ExtName = { "ExtName", "varchar", "(2000)" };
            string[] ExtCalc = { "ExtCalc", "varchar", "(2000)" };
            string[] itemName = { "itemName", "varchar", "(2000)" };
            string[] position = { "position", "varchar", "(2000)" };
            string[] codename = { "codename", "varchar", "(2000)" };
            string[] ExtUnit = { "ExtUnit", "varchar", "(2000)" };
            string[] Remark = { "Remark", "varchar", "(2000)" };
            string[] OrderID = { "orderID", "varchar", "(2000)" };
            string[] oprationType = { "oprationType", "varchar", "(2000)" };
            // location holds binary data, and the bulk and single inserts below bind
            // model.location to this column; sign is text of up to 1024 characters.
            string[] location = { "location", "blob", "(204800)" };//位置
            string[] sign = { "sign", "varchar", "(1024)" };//标记
            list.Add(waterOracleDatasourceId);
            list.Add(systemID);
            list.Add(ProjectName);
            list.Add(TextureID);
            list.Add(SpecificationsID);
            list.Add(guid);
            list.Add(name);
            list.Add(calc);
            list.Add(positionindex);
            list.Add(ExtName);
            list.Add(ExtCalc);
            list.Add(itemName);
            list.Add(position);
            list.Add(codename);
            list.Add(ExtUnit);
            list.Add(Remark);
            list.Add(OrderID);
            list.Add(oprationType);
            list.Add(location);
            list.Add(sign);
            // The result is jagged: most inner arrays have three elements, but positionindex has
            // only two.
            return list.ToArray();
        }

        /// <summary>
        /// Works on the shared project file. The table is created in every file the helper is
        /// pointed at, if it is missing there.
        /// </summary>
        public WaterDal()
        {
            sqliteHelper = SqliteHelper.Instance;
            TableName = SqliteHelper.enum_TableName.tb_Water;
            sqliteHelper.AgainLoad += () => sqliteHelper.CreateTable(TableName, GetArray());
            sqliteHelper.OnAgainLoad();
        }

        private static string GetInParameters(IEnumerable<string> values, List<SQLiteParameter> pars)
        {
            var names = new List<string>();
            foreach (var value in values)
            {
                string name = "@inid" + pars.Count;
                pars.Add(new SQLiteParameter(name, value));
                names.Add(name);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 根据系统名称获取不重复材质
        /// </summary>
        public DataTable GetTextureidsBySystemID(string systemID)
        {
            // Grouping by textureid returns each texture ID once for the system. Items without a
            // texture fall into a single null group.
            string sql = string.Format("select textureid  from {0} where systemid=@systemid group by textureid", TableName);
            var parms = new SQLiteParameter[]
             {
                new SQLiteParameter("@systemid", systemID),
             };
            var reader = sqliteHelper.GetDataReader(sql, parms);
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        /// <summary>
        /// Position 0 of the arguments filters by system ID and position 1 by project name. A
        /// missing or null entry drops that filter, so a call with no arguments returns every row,
        /// and entries after the second are ignored.
        /// </summary>
        public DataTable GetSet(params string[] ZYXT_XTMC)
        {
            // The "where 1=1" lets the optional conditions below be appended with " and". Projects
            // are joined by name plus system because items store the project name, not its ID, so
            // projectid is null for an item whose project row does not exist.
            string sql = string.Format(@"select w.*,p.id as projectid,t.name as TextureName,s.name as SpecificationsName,p.Multiple as Multiple,t.typeorderid,t.orderid textureorderid
                        from {0} w left join tb_Texture t on t.id=w.textureID
                        left join tb_Specifications s on s.id=w.specificationsid
                        left join tb_Project p on p.name=w.projectName and p.systemID=w.systemID
                        where 1=1 ", TableName);
            var parms = new List<SQLiteParameter>();
            if (ZYXT_XTMC.Length > 0)
            {
                if (ZYXT_XTMC[0] != null)
                {
                    sql += " and w.SystemID=@SystemID";
                    parms.Add(new SQLiteParameter("SystemID", ZYXT_XTMC[0]));
                }
            }
            if (ZYXT_XTMC.Length > 1)
            {
                if (ZYXT_XTMC[1] != null)
                {
                    sql += " and w.ProjectName=@ProjectName";
                    parms.Add(new SQLiteParameter("ProjectName", ZYXT_XTMC[1]));
                }
            }
            var reader = sqliteHelper.GetDataReader(sql, parms.ToArray());
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        public DataTable GetDetailSet(string systemID, params string[] projectNames)
        {
            List<string> projectNamewheres = new List<string>();
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("systemid", systemID));
            par.Add(new SQLiteParameter("oprationtype", OprationType.AutoMatic.ToString()));
            if (projectNames != null)
            {
                for (int i = 0; i < projectNames.Length; i++)
                {
                    par.Add(new SQLiteParameter("projectName" + i, projectNames[i]));
                    projectNamewheres.Add(string.Format("p.name=@projectName{0}", i));
                }
            }
            // Placeholders {0} to {4} take the table names, and {5} takes the optional project
            // filter built below. The "s.name is not null" condition drops items whose system ID
            // matches no system row. Results are sorted by project orderid, then project name,
            // then positionindex. The system joins before the project, whose ON clause reads it.
            string sql = @"select w.ID,w.systemid,s.name systemname,
                        w.projectname,p.id projectid,p.Multiple,p.systemtype,
                        w.textureid,t.name texturename,
                        w.specificationsid specificationsid,spe.name specificationsname,
                        w.name,w.calc,w.positionindex,w.sign,
                        t.typeorderid texturetypeorderid,t.orderid textureorderid
                        from {0} w
                        left join {2} s on s.id = w.systemid
                        left join {1} p on s.id=p.systemid and w.projectname=p.name
                        left join {3} t on w.textureid=t.id
                        left join {4} spe on w.specificationsid=spe.id
                        where w.systemid=@systemid and w.oprationtype=@oprationtype and s.name is not null {5}
                        order by p.orderid,p.name,w.positionindex";
            string where;
            if (projectNamewheres.Count > 0)
                where = string.Format(" and ({0})", string.Join(" or ", projectNamewheres));
            else where = string.Empty;

            // Enum values format to their member names, which are used here as the joined table
            // names.
            var result = string.Format(sql, TableName, SqliteHelper.enum_TableName.tb_Project, SqliteHelper.enum_TableName.tb_System, SqliteHelper.enum_TableName.tb_Texture,
                SqliteHelper.enum_TableName.tb_Specifications, where);
            var reader = sqliteHelper.GetDataReader(result, par.ToArray());
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        public DataTable GetManualList(string SystemID)
        {

            // Same joins and columns as GetSet, restricted to the given system and to rows whose
            // oprationtype is the literal 'Manual'.
            string sql = string.Format(@"select w.*,t.name as TextureName,s.name as SpecificationsName,p.Multiple as Multiple,t.typeorderid,t.orderid textureorderid
                        from {0} w left join tb_Texture t on t.id=w.textureID
                        left join tb_Specifications s on s.id=w.specificationsid
                        left join tb_Project p on p.name=w.projectName and p.systemID=w.systemID
                        where w.SystemID=@SystemID and w.oprationtype='Manual'", TableName);
            var parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@SystemID", SystemID));
            var reader = sqliteHelper.GetDataReader(sql, parms.ToArray());
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        /// <summary>
        /// 系统下手动配管的数量
        /// </summary>
        public int GetManualCount(string SystemID)
        {
            string sql = string.Format("select count(1) from {0} where SystemID=@SystemID and oprationtype='Manual'", TableName);
            var parms = new SQLiteParameter[] { new SQLiteParameter("@SystemID", SystemID) };
            return int.Parse(sqliteHelper.GetOnly(sql, parms).ToString());
        }

        /// <summary>
        /// 系统下的全部构件，列与 GetSet 相同
        /// </summary>
        public DataTable GetSetBySystemID(string SystemID)
        {
            return GetSet(SystemID);
        }

        /// <summary>
        /// 构件ID所在的系统
        /// </summary>
        public DataTable GetSystemIDs(params string[] ids)
        {
            var pars = new List<SQLiteParameter>();
            string sql = string.Format("select systemid from {0} where id in({1}) group by systemid", TableName, GetInParameters(ids, pars));
            var reader = sqliteHelper.GetDataReader(sql, pars.ToArray());
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        public DataTable GetSetByTextureIDAndSpecificationsID(string textureID, string specificationsID)
        {
            // Searches across all systems for items with exactly this texture and specification
            // pair, adding the system name and the project ID to each row.
            string sql = string.Format(@"select w.*,sys.name systemname,t.name as TextureName,s.name as SpecificationsName,p.Multiple as Multiple,t.typeorderid,t.orderid textureorderid,p.ID projectID
                        from {0} w left join tb_Texture t on t.id=w.textureID
                        left join tb_Specifications s on s.id=w.specificationsid
                        left join tb_Project p on p.name=w.projectName and p.systemID=w.systemID
                        left join tb_system sys on sys.id=w.systemid
                        where 1=1 and w.TextureID=@textureID and w.specificationsID=@specificationsID", TableName);
            var parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@textureID", textureID));
            parms.Add(new SQLiteParameter("@specificationsID", specificationsID));
            var reader = sqliteHelper.GetDataReader(sql, parms.ToArray());
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        public DataTable GetSetByIDs(params string[] ids)
        {
            var parms = new List<SQLiteParameter>();
            // The ID list is expanded into one placeholder per value by GetInParameters. An empty
            // ids array leaves the IN list empty.
            string sql = string.Format(@"select w.*,sys.name systemname,t.name as TextureName,s.name as SpecificationsName,p.Multiple as Multiple,t.typeorderid,t.orderid textureorderid,p.ID projectID
                        from {0} w left join tb_Texture t on t.id=w.textureID
                        left join tb_Specifications s on s.id=w.specificationsid
                        left join tb_Project p on p.name=w.projectName and p.systemID=w.systemID
                        left join tb_system sys on sys.id=w.systemid
                        where 1=1 and w.ID in ({1})", TableName, GetInParameters(ids, parms));
            var reader = sqliteHelper.GetDataReader(sql, parms.ToArray());
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        public DataTable GetIDsByProjectID(string projectid)
        {
            // The p.id condition discards items whose project name and system match no project
            // row, so the left join behaves like an inner join here.
            string sql = string.Format(@"select w.id from {0} w
                        left join tb_Project p on w.systemid=p.systemid and w.projectname=p.name
                        where p.id=@projectid", TableName);
            var par = new SQLiteParameter[1];
            par[0] = new SQLiteParameter("@projectid", projectid);
            var reader = sqliteHelper.GetDataReader(sql, par);
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        public DataTable GetTableByProjectID(params string[] ids)
        {
            // Builds a flat listing whose ids are project IDs, not item IDs. Each ID is bound as
            // projectid1, projectid2 and so on, counting from 1, and the conditions are OR'd
            // together. A null or empty array lists every item, ordered by system, project,
            // texture type, texture and specification order.
            string sql = string.Format(@"select w.id waterid,
                                        s.id systemid,s.name systemname,
                                        p.id projectid,p.name projectname,
                                        t.id textureid,t.name texturename,
                                        w.SpecificationsID,spe.name specificationname,
                                        w.name positionname,w.calc 
                                        from tb_Water w
                                        left join tb_Project p on w.systemid=p.systemid and w.projectname=p.name
                                        left join tb_system s on s.id=w.systemid
                                        left join tb_Texture t on t.id=w.textureid
                                        left join tb_Specifications spe on spe.id=w.SpecificationsID
                                        where 1 = 1");
            var par = new List<SQLiteParameter>();
            var wheres = new List<string>();
            if (ids != null)
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    wheres.Add(string.Format("p.id = @projectid{0}", i + 1));
                    par.Add(new SQLiteParameter("projectid" + (i + 1), ids[i]));
                }
            }
            if (wheres.Count > 0)
                sql += string.Format(" and ({0})", string.Join(" or ", wheres));
            sql += " order by s.orderid,p.orderid,t.typeorderid,t.orderid,spe.orderid";
            var reader = sqliteHelper.GetDataReader(sql, par.ToArray());
            return StaticHelper.ConvertTableFromDataReader(reader);
        }

        public DataTable GetSetByTextureAndSpecificationsName(string systemid, string ExtName)
        {
            // Matches items of one system whose stored ExtName equals the given text exactly, with
            // no trimming or pattern matching.
            string sql = string.Format(@"select w.*,t.name as TextureName,s.name as SpecificationsName,p.Multiple as Multiple,t.typeorderid,t.orderid textureorderid,p.ID projectID
                        from {0} w left join tb_Texture t on t.id=w.textureID
                        left join tb_Specifications s on s.id=w.specificationsid
                        left join tb_Project p on p.name=w.projectName and p.systemID=w.systemID
                        where 1=1 and w.systemid=@systemid and w.ExtName=@ExtName", TableName);
            var parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@systemid", systemid));
            parms.Add(new SQLiteParameter("@ExtName", ExtName));
            var reader = sqliteHelper.GetDataReader(sql, parms.ToArray());
            var result = StaticHelper.ConvertTableFromDataReader(reader);
            return result;
        }

        /// <summary>
        /// 按材质名称，系统中所有构件名称，材质构件名称
        /// </summary>
        public DataTable GetSetByTextureNameOrSpecificationsName(string systemId, string calc, bool isEqual, bool isequalTotal)
        {
            // TextureNameAndSpecificationsName joins the two names with a colon, for example
            // "T1:S1", and the name filters below compare against the same expression.
            string sql = string.Format(@"select w.*,t.name as TextureName,s.name as SpecificationsName,p.Multiple as Multiple,t.typeorderid,t.orderid textureorderid,p.ID projectID, t.name||':'||s.name TextureNameAndSpecificationsName
                        from {0} w left join tb_Texture t on t.id=w.textureID
                        left join tb_Specifications s on s.id=w.specificationsid
                        left join tb_Project p on p.name=w.projectName and p.systemID=w.systemID
                        where w.SystemID=@systemID", TableName);
            var list = new List<SQLiteParameter>();
            list.Add(new SQLiteParameter("@systemID", systemId));
            // When calc is null or empty only the system filter applies and no @name parameter is
            // added. isEqual chooses between the item's calc column and the texture and
            // specification names. isequalTotal chooses a substring LIKE over an exact match. For
            // example, calc "A1" with isEqual false and isequalTotal true matches any texture
            // name, specification name or "texture:specification" text that contains A1.
            if (!string.IsNullOrEmpty(calc))
            {
                if (isEqual)
                {
                    if (isequalTotal)
                        sql += " and w.calc like '%'||@name||'%'";
                    else sql += " and w.calc = @name";
                }
                else
                {
                    if (isequalTotal)
                        sql += " and (t.name like '%'||@name||'%' or s.name like '%'||@name||'%' or t.name||':'||s.name like '%'||@name||'%')";
                    else sql += " and (t.name = @name or s.name = @name or t.name||':'||s.name = @name)";
                }
                list.Add(new SQLiteParameter("@name", calc));
            }
            var reader = sqliteHelper.GetDataReader(sql, list.ToArray());
            var result = StaticHelper.ConvertTableFromDataReader(reader);
            return result;
        }

        public DataTable GetSetByTextureNameOrSpecificationsName()
        {
            // The same columns as the filtered overload, but with no where clause, so every item
            // of every system is returned.
            string format = "select w.*,t.name as TextureName,s.name as SpecificationsName,p.Multiple as Multiple,t.typeorderid,t.orderid textureorderid,p.ID projectID, t.name||':'||s.name TextureNameAndSpecificationsName\r\n                        from {0} w left join tb_Texture t on t.id=w.textureID\r\n                        left join tb_Specifications s on s.id=w.specificationsid\r\n                        left join tb_Project p on p.name=w.projectName and p.systemID=w.systemID";
            var sql = string.Format(format, TableName);
            var reader = sqliteHelper.GetDataReader(sql, new SQLiteParameter[0]);
            var result = StaticHelper.ConvertTableFromDataReader(reader);
            return result;
        }

        public DataTable GetGuids(string SystemType)
        {
            // Returns guids of AutoMatic items belonging to systems of the given system type, in
            // specification order. The same guid can appear more than once.
            string sql = string.Format(@"select guid from {0} w
                        left join tb_Specifications s on w.SpecificationsID=s.id
                        left join tb_System sys on sys.id=w.systemid
                        where sys.systemtype=@systemtype and oprationtype='AutoMatic'
                        order by s.orderid", TableName);
            var parms = new SQLiteParameter[1];
            parms[0] = new SQLiteParameter("@systemtype", SystemType);
            var reader = sqliteHelper.GetDataReader(sql, parms);
            DataTable result = StaticHelper.ConvertTableFromDataReader(reader);
            return result;
        }

        public DataTable GetExteriorWalls(string systemId)
        {
            // Returns every item of one system together with the texture's texturetype and the
            // system's systemtype, which the other queries here do not include.
            string format = "select w.*,\r\n                                        t.name texturename,t.typeorderid,t.orderid textureorderid,t.texturetype,\r\n                                        s.name specificationsname,\r\n                                        p.Multiple,p.id ProjectID,sys.systemtype from {0} w\r\n                                        left join tb_Texture t on t.id=w.textureid\r\n                                        left join tb_Specifications s on s.id=w.specificationsid\r\n                                        left join tb_Project p on p.systemid=w.systemid and p.name=w.ProjectName\r\n                                        left join tb_System sys on sys.id=w.systemid\r\n                                        where w.systemid=@systemid";
            string sql = string.Format(format, TableName);
            var parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@systemID", systemId));
            var reader = sqliteHelper.GetDataReader(sql, parms.ToArray());
            DataTable result = StaticHelper.ConvertTableFromDataReader(reader);
            return result;
        }

        public DataTable GetFirstExistsProjectName(string SystemType, string textureID, string projectName)
        {
            // Returns at most one row: the first project by project orderid with the given system
            // type, not named projectName, that holds an item with this texture. The result is an
            // empty table when no other project uses the texture.
            string sql = string.Format(@"select s.name systemname,p.name projectname from {0} w
                        left join tb_Project p on w.systemid=p.systemid and w.projectname=p.name
                        left join tb_system s on s.id=w.systemid
                        where textureid=@textureid and p.systemtype=@systemtype and p.name<>@thisprojectname
                        order by p.orderid
                        limit 1", TableName);
            var par = new SQLiteParameter[3];
            par[0] = new SQLiteParameter("@systemtype", SystemType);
            par[1] = new SQLiteParameter("@textureid", textureID);
            par[2] = new SQLiteParameter("@thisprojectname", projectName);
            var reader = sqliteHelper.GetDataReader(sql, par);
            DataTable dt = StaticHelper.ConvertTableFromDataReader(reader);
            return dt;
        }

        public WaterModel[] GetModels(string ID)
        {
            // The self-join returns every row sharing system, project, texture and specification
            // with the row whose ID is given, and that row is included. For example, an ID whose
            // group holds three items yields three models. A null in any of the four key columns
            // makes the equality fail, so such a row does not even return itself.
            string sql = string.Format(@"select a.* from  {0} a
                left join {0} b
                on a.SystemID=b.SystemID
                and a.ProjectName=b.ProjectName
                and a.TextureID=b.TextureID
                and a.SpecificationsID =b.SpecificationsID 
                where b.id=@id", TableName);
            List<SQLiteParameter> pars = new List<SQLiteParameter>();
            pars.Add(new SQLiteParameter("id", ID));
            var reader = sqliteHelper.GetDataReader(sql, pars.ToArray());
            DataTable dt = StaticHelper.ConvertTableFromDataReader(reader);
            // Returns null, not an empty array, when nothing matched.
            if (dt == null || dt.Rows.Count == 0) return null;
            List<WaterModel> list = new List<WaterModel>();
            foreach (DataRow dr in dt.Rows)
            {
                WaterModel model = new WaterModel();
                model.ID = dr["ID"].ToString();
                model.SystemID = dr["SystemID"].ToString();
                model.ProjectName = dr["ProjectName"].ToString();
                model.TextureID = dr["TextureID"].ToString();
                model.SpecificationsID = dr["SpecificationsID"].ToString();
                model.guid = dr["guid"].ToString();
                model.name = dr["name"].ToString();
                model.calc = dr["calc"].ToString();
                model.positionindex = string.IsNullOrEmpty(dr["positionindex"].ToString()) ? default(int?) : (int)dr["positionindex"];
                model.ExtName = dr["ExtName"].ToString();
                model.ExtCalc = dr["ExtCalc"].ToString();
                model.itemName = dr["itemName"].ToString();
                model.position = dr["position"].ToString();
                model.codename = dr["codename"].ToString();
                model.ExtUnit = dr["ExtUnit"].ToString();
                model.Remark = dr["Remark"].ToString();
                model.OrderID = dr["orderID"].ToString();
                model.oprationType = dr["oprationType"].ToString();
                // A null blob turns into an empty string through ToString, so location is left
                // unset in that case instead of being cast.
                if (!string.IsNullOrEmpty(dr["location"].ToString()))
                    model.location = (byte[])dr["location"];
                list.Add(model);
            }
            return list.ToArray();
        }

        public WaterModel GetModel(string ID)
        {
            // Looks up one row by primary ID and maps every column onto a WaterModel, or returns
            // null when the ID is not found.
            string sql = string.Format(@"select * from {0} where ID=@ID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@ID", ID));
            var reader = sqliteHelper.GetDataReader(sql, par.ToArray());
            DataTable dt = StaticHelper.ConvertTableFromDataReader(reader);
            if (dt != null && dt.Rows.Count != 0)
            {
                DataRow dr = dt.Rows[0];
                WaterModel model = new WaterModel();
                model.ID = dr["ID"].ToString();
                model.ProjectName = dr["ProjectName"].ToString();
                model.SystemID = dr["SystemID"].ToString();
                model.TextureID = dr["TextureID"].ToString();
                model.SpecificationsID = dr["SpecificationsID"].ToString();
                model.guid = dr["guid"].ToString();
                model.name = dr["name"].ToString();
                model.calc = dr["calc"].ToString();
                // A null positionindex becomes a null int? instead of reaching the cast.
                model.positionindex = string.IsNullOrEmpty(dr["positionindex"].ToString()) ? default(int?) : (int)dr["positionindex"];
                model.OrderID = dr["orderid"].ToString();
                model.itemName = dr["itemName"].ToString();
                model.ExtName = dr["ExtName"].ToString();
                model.position = dr["position"].ToString();
                model.codename = dr["codename"].ToString();
                model.ExtCalc = dr["ExtCalc"].ToString();
                model.ExtUnit = dr["ExtUnit"].ToString();
                model.Remark = dr["Remark"].ToString();
                // A missing sign maps to Sign.分标段1. Otherwise the stored text is converted back to
                // the enum by StaticHelper.GetEnum.
                if (dr["sign"] == null || dr["sign"] == DBNull.Value) model.sign = Sign.分标段1;
                else model.sign = StaticHelper.GetEnum(string.Empty, dr["sign"].ToString());
                model.oprationType = dr["oprationType"].ToString();
                return model;
            }
            else return null;
        }

        /// <summary>
        /// Builds one view row per system, project, texture and specification group by combining
        /// two queries: the grouped join for names and order fields, and a filtered plain query for
        /// the individual items.
        /// </summary>
        public object GetView(params SqlParameter[] pars)
        {
            // At least one filter parameter is required; with none the method throws before any
            // query runs.
            if (pars.Length == 0) throw new NullReferenceException("大系统名称不能为空.");
            // The group by yields one row per system, project, texture and specification
            // combination. In SQLite the other selected columns, such as ID and calc, come from
            // one row of each group.
            string format = "select w.*,system.name SystemName,t.name texturename,t.typeorderid texturetypeorderid,t.orderid textureorderid,\r\n                    s.name specificationsname,s.orderid specificationsorderid,\r\n                    p.multiple,p.unit,p.id projectid from {0} w\r\n                    left join {1} t on t.id=w.textureID\r\n                    left join {2} s on s.id=w.specificationsid\r\n                    left join tb_project p on p.name=w.ProjectName  and p.SystemID=w.SystemID\r\n                    left join tb_System system on system.ID=w.SystemID\r\n                    group by system.ID,w.ProjectName,w.textureID,w.specificationsid";
            string sql = string.Format(format, TableName, SqliteHelper.enum_TableName.tb_Texture, SqliteHelper.enum_TableName.tb_Specifications);
            var reader = sqliteHelper.GetDataReader(sql, new SQLiteParameter[0]);
            var list = StaticHelper.ConvertTableFromDataReader(reader);
            // Returns null when the table has no rows at all.
            if (list == null || list.Rows.Count == 0) return null;
            // Each SqlParameter's ParameterName is used both as a column name and as the SQLite
            // parameter name, and only its Value is copied. A parameter named SystemID appends "
            // and SystemID=@SystemID". The names go into the SQL text as they are.
            sql = string.Format("select * from {0} where 1=1", TableName);
            var par = new List<SQLiteParameter>();
            foreach (var p in pars)
            {
                sql += string.Format(" and {0}=@{0}", p.ParameterName);
                par.Add(new SQLiteParameter("@" + p.ParameterName, p.Value));
            }
            reader = sqliteHelper.GetDataReader(sql, par.ToArray());
            var list2 = StaticHelper.ConvertTableFromDataReader(reader);
            // When the filter matches nothing the result is null, even though the grouped query
            // found rows.
            if (list2.Rows.Count == 0) return null;

            var newList = new List<WaterModel.WaterViewModel>();
            foreach (DataRow dr in list.Rows)
            {
                try
                {
                    // A group with no project name does not become a view itself. Instead every
                    // filtered item without a project name becomes its own view. The Exists check
                    // on ID stops a second empty-project group from adding the same items again.
                    if (string.IsNullOrEmpty(dr["ProjectName"].ToString()))
                    {
                        foreach (DataRow dr2 in list2.Rows)
                        {
                            if (string.IsNullOrEmpty(dr2["ProjectName"].ToString()))
                            {
                                WaterModel.WaterViewModel val = new WaterModel.WaterViewModel();
                                val.ID = dr2[nameof(val.ID)].ToString();
                                if (newList.Exists(a => a.ID == val.ID)) continue;
                                val.SystemID = dr2[nameof(val.SystemID)].ToString();
                                val.itemName = dr2[nameof(val.itemName)].ToString();
                                val.ExtName = dr2[nameof(val.ExtName)].ToString();
                                val.position = dr2[nameof(val.position)].ToString();
                                val.positionindex = 0;
                                val.codename = dr2[nameof(val.codename)].ToString();
                                val.ExtCalc = dr2[nameof(val.ExtCalc)].ToString();
                                val.ExtUnit = dr2[nameof(val.ExtUnit)].ToString();
                                val.Remark = dr2[nameof(val.Remark)].ToString();
                                if (string.IsNullOrEmpty(dr2[nameof(val.orderid)].ToString()))
                                    val.orderid = string.Format("{0}.{1}.{2}.{3}", val.texturetypeorderid ?? 0, val.textureorderid ?? 0, val.specificationsorderid ?? 0, val.positionindex ?? 0);
                                else val.orderid = dr2[nameof(val.orderid)].ToString();
                                val.oprationType = dr2[nameof(val.oprationType)].ToString();
                                val.watermodel = StaticHelper.ConvertWaterModelFromDataRow(dr2);
                                newList.Add(val);
                            }
                        }
                    }
                    else
                    {
                        // A group with a project name becomes exactly one view, filled from the
                        // grouped row.
                        var val = new WaterModel.WaterViewModel();
                        val.ID = dr[nameof(val.ID)].ToString();
                        val.ProjectName = dr[nameof(val.ProjectName)].ToString();
                        val.ProjectID = dr[nameof(val.ProjectID)].ToString();
                        val.SystemID = dr[nameof(val.SystemID)].ToString();
                        val.SystemName = dr[nameof(val.SystemName)].ToString();
                        val.TextureID = dr[nameof(val.TextureID)].ToString();
                        val.TextureName = dr[nameof(val.TextureName)].ToString();
                        val.texturetypeorderid = string.IsNullOrEmpty(dr[nameof(val.texturetypeorderid)].ToString()) ? default(int?) : (int)dr[nameof(val.texturetypeorderid)];
                        val.textureorderid = string.IsNullOrEmpty(dr[nameof(val.textureorderid)].ToString()) ? default(int?) : (int)dr[nameof(val.textureorderid)];
                        val.SpecificationsID = dr[nameof(val.SpecificationsID)].ToString();
                        val.SpecificationsName = dr[nameof(val.SpecificationsName)].ToString();
                        val.specificationsorderid = string.IsNullOrEmpty(dr[nameof(val.specificationsorderid)].ToString()) ? default(int?) : (int)dr[nameof(val.specificationsorderid)];
                        val.multiple = dr[nameof(val.multiple)].ToString();
                        val.unit = dr[nameof(val.unit)].ToString();
                        val.itemName = dr[nameof(val.itemName)].ToString();
                        // ExtName is rebuilt as "TextureName:SpecificationsName" instead of being
                        // read from the column, and ExtCalc takes the calc column.
                        val.ExtName = string.Format("{0}:{1}", val.TextureName, val.SpecificationsName);
                        val.position = dr[nameof(val.position)].ToString();
                        val.codename = dr[nameof(val.codename)].ToString();
                        val.ExtCalc = dr["calc"].ToString();
                        val.ExtUnit = dr[nameof(val.ExtUnit)].ToString();
                        val.Remark = dr[nameof(val.Remark)].ToString();
                        val.positionindex = string.IsNullOrEmpty(dr[nameof(val.positionindex)].ToString()) ? 0 : (int)dr[nameof(val.positionindex)];
                        val.orderid = string.Format("{0}.{1}.{2}.{3}", val.texturetypeorderid ?? 0, val.textureorderid ?? 0, val.specificationsorderid ?? 0, val.positionindex ?? 0);
                        val.oprationType = dr[nameof(val.oprationType)].ToString();

                        // calcs collects {name, trimmed calc, positionindex} from filtered items
                        // with the same project, texture and specification and a non-empty name
                        // and calc. SystemID is not compared here.
                        val.calcs = new List<string[]>();
                        foreach (DataRow dr2 in list2.Rows)
                        {
                            if (dr2["ProjectName"].ToString() == dr["ProjectName"].ToString() && dr2["TextureID"].ToString() == dr["TextureID"].ToString() &&
                                dr2["SpecificationsID"].ToString() == dr["SpecificationsID"].ToString() &&
                                !string.IsNullOrEmpty(dr2["name"].ToString()) && !string.IsNullOrEmpty(dr2["calc"].ToString()))
                            {
                                val.calcs.Add(new string[] { dr2["name"].ToString(), dr2["calc"].ToString().Trim(), dr2["positionindex"].ToString() });
                            }
                            // watermodel is reassigned on every pass of the loop, so it ends as
                            // the conversion of the last row in list2.
                            val.watermodel = StaticHelper.ConvertWaterModelFromDataRow(dr2);
                        }
                        newList.Add(val);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // The List<WaterModel.WaterViewModel> is returned as object, and null stands for no
            // data, so callers must check for null and cast.
            return newList;
        }

        public object GetMaxPositionindex()
        {
            // Returns the largest positionindex across all items as a scalar. SQL max gives NULL
            // when the table is empty.
            var sql = string.Format("select max(positionindex) from {0}", TableName);
            var result = sqliteHelper.GetOnly(sql, new SQLiteParameter[] { });
            return result;
        }

        public object GetMaxPositionindex(string SystemID, string ProjectName)
        {
            var par = new List<SQLiteParameter>();
            // With an empty system ID no query runs: the method logs and returns 1. A null project
            // name matches no rows, because "= NULL" is never true, so max yields NULL.
            if (!string.IsNullOrEmpty(SystemID))
            {
                var sql = string.Format("select max(positionindex) from {0} where systemID=@systemID and projectName=@projectName", TableName);
                par.Add(new SQLiteParameter("@systemID", SystemID));
                par.Add(new SQLiteParameter("@ProjectName", ProjectName));
                return sqliteHelper.GetOnly(sql, par.ToArray());
            }
            else
            {
                StaticHelper.WriteLog("系统名称不能为空");
                return 1;
            }
        }

        public bool Insert(WaterModel model)
        {
            // Values are given by position with no column list, so the twenty placeholders must
            // follow the table's column order exactly, as listed in GetArray. The method returns
            // true when at least one row was written.
            string sql = string.Format("insert into {0} values (@ID,@SystemID,@ProjectName,@TextureID,@SpecificationsID,@guid,@name,@calc,@positionindex,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@orderID,@oprationType,@location,@sign)", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@ID", model.ID));
            par.Add(new SQLiteParameter("@SystemID", model.SystemID));
            par.Add(new SQLiteParameter("@ProjectName", model.ProjectName));
            par.Add(new SQLiteParameter("@TextureID", model.TextureID));
            par.Add(new SQLiteParameter("@SpecificationsID", model.SpecificationsID));
            par.Add(new SQLiteParameter("@guid", model.guid));
            par.Add(new SQLiteParameter("@name", model.name));
            par.Add(new SQLiteParameter("@calc", model.calc));
            par.Add(new SQLiteParameter("@positionindex", model.positionindex));
            par.Add(new SQLiteParameter("@ExtName", model.ExtName));
            par.Add(new SQLiteParameter("@ExtCalc", model.ExtCalc));
            par.Add(new SQLiteParameter("@itemName", model.itemName));
            par.Add(new SQLiteParameter("@position", model.position));
            par.Add(new SQLiteParameter("@codename", model.codename));
            par.Add(new SQLiteParameter("@ExtUnit", model.ExtUnit));
            par.Add(new SQLiteParameter("@Remark", model.Remark));
            par.Add(new SQLiteParameter("@positionindex", model.positionindex));
            par.Add(new SQLiteParameter("@orderID", model.OrderID));
            par.Add(new SQLiteParameter("@oprationType", model.oprationType));
            par.Add(new SQLiteParameter("@location", model.location));
            par.Add(new SQLiteParameter("@sign", model.sign));
            var vo = sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
            return vo;
        }

        /// <summary>
        /// 修改大系统、工程项目名称
        /// </summary>
        public bool UpdateProjectName(string newProjectName, string oldProjectName, string SystemID, string newSystemID)
        {
            // Moves every item of the old project to the new system and the new name in one
            // statement, matching on the old name and the old system. Passing the same system ID
            // twice only renames the project. Returns false when no item matched.
            string sql = string.Format("update {0} set SystemID=@newSystemID,ProjectName=@newProjectName where ProjectName=@oldProjectName and SystemID=@SystemID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@newProjectName", newProjectName));
            par.Add(new SQLiteParameter("@oldProjectName", oldProjectName));
            par.Add(new SQLiteParameter("@SystemID", SystemID));
            par.Add(new SQLiteParameter("@newSystemID", newSystemID));
            if (sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0) return true;
            else return false;
        }

        public bool UpdateTexture(string newTextureID, string oldTextureID, string oldSpecificationsID, string projectName, string SystemID)
        {
            // The specification of the old texture and specification pair serves as a template;
            // when none exists, a blank SpecificationsModel is used.
            var model = BllInstance.Specificationsbll.GetModel(oldTextureID, oldSpecificationsID);
            if (model == null)
            {
                model = new SpecificationsModel();
            }
            // The new ID and new texture turn the copy into a new specification under the new
            // texture. It is saved before the update so that the items are repointed to a
            // specification that already exists.
            model.ID = Guid.NewGuid().ToString();
            model.TextureID = newTextureID;
            BllInstance.Specificationsbll.Save(model);
            string sql = string.Format("update {0} set TextureID=@newTextureID,specificationsID=@newspecificationsID where TextureID=@oldTextureID and specificationsID=@oldspecificationsID and projectname=@projectName and systemID=@SystemID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@newTextureID", newTextureID));
            par.Add(new SQLiteParameter("@oldTextureID", oldTextureID));
            par.Add(new SQLiteParameter("@newspecificationsID", model.ID));
            par.Add(new SQLiteParameter("@oldspecificationsID", oldSpecificationsID));
            par.Add(new SQLiteParameter("@projectName", projectName));
            par.Add(new SQLiteParameter("@SystemID", SystemID));
            var vo = sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
            return vo;
        }

        public bool UpdateTexture(string newTextureID, string oldTextureID, string projectName, string SystemID)
        {
            // Changes only the texture of the matching items in one project; their specification
            // IDs stay as they were.
            string sql = string.Format("update {0} set TextureID=@newTextureID where TextureID=@oldTextureID and projectname=@projectName and systemID=@SystemID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@newTextureID", newTextureID));
            par.Add(new SQLiteParameter("@oldTextureID", oldTextureID));
            par.Add(new SQLiteParameter("@projectName", projectName));
            par.Add(new SQLiteParameter("@SystemID", SystemID));
            return sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
        }

        public bool UpdateSpecificationID(string SystemID, string projectName, string textureID, string oldspecificationID, string newspecificationID, string guid)
        {
            // The ",guid=@guid" clause is added only for a non-empty guid, and the parameter below
            // is added under the same condition, so the SQL text and the parameters always match.
            // An empty guid changes only specificationsID.
            string sql = string.Format("update {0} set specificationsID=@newspecificationsID{1} where systemID=@systemID and projectName=@projectName and textureID=@textureID and specificationsID=@oldspecificationsID", TableName, string.IsNullOrEmpty(guid) ? string.Empty : ",guid=@guid");
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@newspecificationsID", newspecificationID));
            par.Add(new SQLiteParameter("@systemID", SystemID));
            par.Add(new SQLiteParameter("@textureID", textureID));
            if (!string.IsNullOrEmpty(guid)) par.Add(new SQLiteParameter("@guid", guid));
            par.Add(new SQLiteParameter("@projectName", projectName));
            par.Add(new SQLiteParameter("@oldspecificationsID", oldspecificationID));
            var vo = sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
            return vo;
        }

        /// <summary>
        /// 按ID更新构件的全部列
        /// </summary>
        public bool Update(WaterModel model)
        {
            string sql = string.Format("update {0} set SystemID=@SystemID,ProjectName=@ProjectName,TextureID=@TextureID,SpecificationsID=@SpecificationsID,guid=@guid,name=@name,calc=@calc,positionindex=@positionindex,ExtName=@ExtName,ExtCalc=@ExtCalc,itemName=@itemName,position=@position,codename=@codename,ExtUnit=@ExtUnit,Remark=@Remark,orderID=@orderID,oprationType=@oprationType,location=@location,sign=@sign where ID=@ID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@ID", model.ID));
            par.Add(new SQLiteParameter("@SystemID", model.SystemID));
            par.Add(new SQLiteParameter("@ProjectName", model.ProjectName));
            par.Add(new SQLiteParameter("@TextureID", model.TextureID));
            par.Add(new SQLiteParameter("@SpecificationsID", model.SpecificationsID));
            par.Add(new SQLiteParameter("@guid", model.guid));
            par.Add(new SQLiteParameter("@name", model.name));
            par.Add(new SQLiteParameter("@calc", model.calc));
            par.Add(new SQLiteParameter("@positionindex", model.positionindex));
            par.Add(new SQLiteParameter("@ExtName", model.ExtName));
            par.Add(new SQLiteParameter("@ExtCalc", model.ExtCalc));
            par.Add(new SQLiteParameter("@itemName", model.itemName));
            par.Add(new SQLiteParameter("@position", model.position));
            par.Add(new SQLiteParameter("@codename", model.codename));
            par.Add(new SQLiteParameter("@ExtUnit", model.ExtUnit));
            par.Add(new SQLiteParameter("@Remark", model.Remark));
            par.Add(new SQLiteParameter("@orderID", model.OrderID));
            par.Add(new SQLiteParameter("@oprationType", model.oprationType));
            par.Add(new SQLiteParameter("@location", model.location));
            par.Add(new SQLiteParameter("@sign", model.sign));
            return sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
        }

        /// <summary>
        /// 按ID更新构件的扩展信息（名称、计算式、项、位置、编码名称、单位、备注）
        /// </summary>
        public bool UpdateBig(WaterModel model)
        {
            string sql = string.Format("update {0} set ExtName=@ExtName,ExtCalc=@ExtCalc,itemName=@itemName,position=@position,codename=@codename,ExtUnit=@ExtUnit,Remark=@Remark where ID=@ID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@ID", model.ID));
            par.Add(new SQLiteParameter("@ExtName", model.ExtName));
            par.Add(new SQLiteParameter("@ExtCalc", model.ExtCalc));
            par.Add(new SQLiteParameter("@itemName", model.itemName));
            par.Add(new SQLiteParameter("@position", model.position));
            par.Add(new SQLiteParameter("@codename", model.codename));
            par.Add(new SQLiteParameter("@ExtUnit", model.ExtUnit));
            par.Add(new SQLiteParameter("@Remark", model.Remark));
            return sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
        }

        /// <summary>
        /// 把所列工程（ID）及其构件从旧系统移到新系统；重名时工程名已加了“'”，构件随之改名
        /// </summary>
        public void UpdateSystemID(string oldSystemID, string newSystemID, params string[] projectIDs)
        {
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            var pars = new List<SQLiteParameter>();
            string inList = GetInParameters(projectIDs, pars);
            pars.Add(new SQLiteParameter("@oldSystemID", oldSystemID));
            pars.Add(new SQLiteParameter("@newSystemID", newSystemID));
            // A row belongs to a listed project whose name is its own, or its own with the "'"s
            // the move appended; a row named after an unlisted project of the system stays.
            string project = string.Format("from {0} p where p.SystemID=@oldSystemID and p.id in({1}) and rtrim(p.name,'''')=rtrim({2}.ProjectName,'''') and {2}.ProjectName not in(select name from {0} where SystemID=@oldSystemID and id not in({1}))", SqliteHelper.enum_TableName.tb_Project, inList, TableName);
            transaction.Add(new SqliteHelper.SqlAndParameter(string.Format("update {0} set SystemID=@newSystemID,ProjectName=(select coalesce(max(case when p.name={0}.ProjectName then p.name end),min(p.name)) {1}) where SystemID=@oldSystemID and exists(select 1 {1})", TableName, project), pars));
            transaction.Add(new SqliteHelper.SqlAndParameter(string.Format("update {0} set SystemID=@newSystemID where SystemID=@oldSystemID and id in({1})", SqliteHelper.enum_TableName.tb_Project, inList), pars.Select(p => (SQLiteParameter)p.Clone()).ToList()));
            sqliteHelper.SqlBulkCopy(transaction);
        }

        public bool UpdateCalc(string ID, string calc)
        {
            // Replaces the calc text of the single item with this ID.
            string sql = string.Format("update {0} set calc=@calc where id=@id", TableName);
            var pars = new List<SQLiteParameter>();
            pars.Add(new SQLiteParameter("@id", ID));
            pars.Add(new SQLiteParameter("@calc", calc));
            return sqliteHelper.ExecuteNonQuery(sql, pars.ToArray()) > 0;
        }

        public bool UpdateSpecifications(string newSpecificationID, string oldSpecificationID, string projectname, string systemID)
        {
            // Repoints every item of the project from the old specification to the new one,
            // whatever its texture.
            string sql = string.Format("update {0} set specificationsID=@newspecificationsID where specificationsID=@oldspecificationsID and projectname=@projectname and systemID=@systemID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@newspecificationsID", newSpecificationID));
            par.Add(new SQLiteParameter("@oldspecificationsID", oldSpecificationID));
            par.Add(new SQLiteParameter("@projectname", projectname));
            par.Add(new SQLiteParameter("@systemID", systemID));
            return sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
        }

        /// <summary>
        /// 1：主键
        /// 2：工程项目名称,系统名称
        /// 5：工程项目名称,系统名称,材质,规格,guid
        /// </summary>
        public bool Delete(params string[] pars)
        {
            // The number of arguments selects the filter: one value is the ID; two are project
            // name and system ID; five are project name, system ID, texture ID, specification ID
            // and guid. Any other count appends no condition, leaving only "1=1".
            string format = string.Format("delete from {0} where 1=1", TableName);
            var par = new List<SQLiteParameter>();
            if (pars.Length == 1)
            {
                par.Add(new SQLiteParameter("@ID", pars[0]));
                format += " and ID=@ID";
            }
            else if (pars.Length == 2)
            {
                par.Add(new SQLiteParameter("@ProjectName", pars[0]));
                par.Add(new SQLiteParameter("@SystemID", pars[1]));
                format += " and ProjectName=@ProjectName";
                format += " and SystemID=@SystemID";
            }
            else if (pars.Length == 5)
            {
                par.Add(new SQLiteParameter("@ProjectName", pars[0]));
                par.Add(new SQLiteParameter("@SystemID", pars[1]));
                par.Add(new SQLiteParameter("@TextureID", pars[2]));
                // In the five-value form a null specification ID drops both the condition and its
                // parameter, so items with any specification are matched.
                if (pars[3] != null) par.Add(new SQLiteParameter("@SpecificationsID", pars[3]));
                par.Add(new SQLiteParameter("@guid", pars[4]));
                format += " and ProjectName=@ProjectName";
                format += " and SystemID=@SystemID";
                format += " and TextureID=@TextureID";
                if (pars[3] != null) format += " and SpecificationsID=@SpecificationsID";
                format += " and guid=@guid";
            }
            // True when at least one row was deleted.
            var vo = sqliteHelper.ExecuteNonQuery(format, par.ToArray()) > 0;
            return vo;
        }

        /// <summary>
        /// 按参数删除：每个参数是一个条件（列=值）
        /// </summary>
        public bool Delete(params SQLiteParameter[] pars)
        {
            string sql = string.Format("delete from {0} where 1=1", TableName);
            foreach (var p in pars) sql += string.Format(" and {0}=@{0}", p.ParameterName.TrimStart('@'));
            return sqliteHelper.ExecuteNonQuery(sql, pars) > 0;
        }

        /// <summary>
        /// 保存构件规格
        /// </summary>
        public bool SaveEquipment(string SystemID, string projectName, string textureID, string specificationID_old, string specificationID_new)
        {
            // Same update as UpdateSpecificationID without the guid option: within one system,
            // project and texture, items move from the old specification ID to the new one.
            string sql = string.Format("update {0} set SpecificationsID=@newspecificationsID where systemID=@systemID and projectName=@projectName and textureID=@textureID and SpecificationsID=@oldspecificationsID", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("@systemID", SystemID));
            par.Add(new SQLiteParameter("@projectName", projectName));
            par.Add(new SQLiteParameter("@textureID", textureID));
            par.Add(new SQLiteParameter("@newspecificationsID", specificationID_new));
            par.Add(new SQLiteParameter("@oldspecificationsID", specificationID_old));
            return sqliteHelper.ExecuteNonQuery(sql, par.ToArray()) > 0;
        }
        /// <summary>
        /// Replaces all items of one texture within a project with the WaterModel objects carried
        /// in a DataTable. The delete and the inserts are queued together and handed to
        /// SqlBulkCopy.
        /// </summary>
        public void WindBulk(string textureID, string projectName, string SystemID, DataTable dt)
        {
            StaticHelper.WriteLog("【Transaction:】");
            List<SqliteHelper.SqlAndParameter> list = new List<SqliteHelper.SqlAndParameter>();
            SqliteHelper.SqlAndParameter delete = new SqliteHelper.SqlAndParameter();
            // The delete is queued first, so the inserts that follow replace every existing item
            // of this texture, project and system.
            delete.Text = string.Format("delete from {0} where textureID=@textureID and ProjectName=@ProjectName and SystemID=@SystemID", TableName);
            delete.parameters.Add(new SQLiteParameter("textureID", textureID));
            delete.parameters.Add(new SQLiteParameter("ProjectName", projectName));
            delete.parameters.Add(new SQLiteParameter("SystemID", SystemID));
            list.Add(delete);
            string sql = string.Format("insert into {0} values (@ID,@SystemID,@ProjectName,@TextureID,@SpecificationsID,@guid,@name,@calc,@positionindex,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@orderID,@oprationType,@location,@sign)", TableName);
            foreach (DataRow dr in dt.Rows)
            {
                // Each row carries its WaterModel in its last column. The "as" cast yields null
                // for any other value, and rows that StaticHelper.IsEmpty reports as empty are
                // skipped.
                var model = dr[dt.Columns.Count - 1] as WaterModel;

                if (StaticHelper.IsEmpty(model)) continue;
                // The specification is looked up by name among the specifications of the model's
                // texture. A missing one is created under a new GUID and inserted at once through
                // Specificationsbll, outside the queued statements.
                var list2 = BllInstance.Specificationsbll.GetSet(model.TextureID);
                if (list2 == null || list2.FirstOrDefault(a => a.name == model.SpecificationsName) == null)
                {
                    model.SpecificationsID = Guid.NewGuid().ToString();
                    var modelx = new SpecificationsModel(model.SpecificationsID, model.SpecificationsName, default(int?), model.TextureID, "手动添加的规格！");
                    BllInstance.Specificationsbll.Insert(modelx);
                }
                else model.SpecificationsID = list2.FirstOrDefault(a => a.name == model.SpecificationsName).ID;

                // A model without an ID aborts the whole method before SqlBulkCopy runs, although
                // a specification may already have been inserted for it.
                if (string.IsNullOrEmpty(model.ID)) throw new NullReferenceException("model.id is null .");
                // OrderID is derived by Helper.GetOrderID from system, texture and resolved
                // specification.
                model.OrderID = Helper.GetOrderID(model.SystemID, model.TextureID, model.SpecificationsID);
                // A model with an empty calc is not inserted. The delete queued above still
                // removes the earlier rows of the texture, so such an item disappears.
                if (string.IsNullOrEmpty(model.calc)) continue;
                var par = new List<SQLiteParameter>();
                par.Add(new SQLiteParameter("@ID", model.ID));
                par.Add(new SQLiteParameter("@SystemID", model.SystemID));
                par.Add(new SQLiteParameter("@ProjectName", model.ProjectName));
                par.Add(new SQLiteParameter("@TextureID", model.TextureID));
                par.Add(new SQLiteParameter("@SpecificationsID", model.SpecificationsID));
                par.Add(new SQLiteParameter("@guid", model.guid));
                par.Add(new SQLiteParameter("@name", model.name));
                par.Add(new SQLiteParameter("@calc", model.calc));
                par.Add(new SQLiteParameter("@positionindex", model.positionindex));
                par.Add(new SQLiteParameter("@ExtName", model.ExtName));
                par.Add(new SQLiteParameter("@ExtCalc", model.ExtCalc));
                par.Add(new SQLiteParameter("@itemName", model.itemName));
                par.Add(new SQLiteParameter("@position", model.position));
                par.Add(new SQLiteParameter("@codename", model.codename));
                par.Add(new SQLiteParameter("@ExtUnit", model.ExtUnit));
                par.Add(new SQLiteParameter("@Remark", model.Remark));
                par.Add(new SQLiteParameter("@positionindex", model.positionindex));
                par.Add(new SQLiteParameter("@orderID", model.OrderID));
                par.Add(new SQLiteParameter("@oprationType", model.oprationType));
                par.Add(new SQLiteParameter("@location", model.location));
                par.Add(new SQLiteParameter("@sign", model.sign));
                list.Add(new SqliteHelper.SqlAndParameter(sql, par));
            }
            // The queued delete and inserts are passed to SqlBulkCopy in the order they were
            // added.
            sqliteHelper.SqlBulkCopy(list);
        }

        /// <summary>
        /// Writes a list of models for a system. Each model replaces any stored row with its ID,
        /// and the specification of AutoMatic models is resolved against the given specification
        /// list.
        /// </summary>
        public void WindBulk(string SystemId, string ProjectName, List<WaterModel> list, List<SpecificationsModel> list2)
        {
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            // dt0 holds every item already stored for the system, the same as GetSet with only a
            // system ID.
            var dt0 = GetSet(SystemId);
            string sql = string.Format("insert into {0} values (@ID,@SystemID,@ProjectName,@TextureID,@SpecificationsID,@guid,@name,@calc,@positionindex,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@orderID,@oprationType,@location,@sign)", TableName);
            foreach (var model in list)
            {
                if (StaticHelper.IsEmpty(model)) continue;
                // Only AutoMatic models go through specification resolution, order ID calculation
                // and the empty-calc skip. All other models are written with the values they
                // already carry.
                if (model.oprationType == OprationType.AutoMatic.ToString())
                {
                    // The match uses the list2 passed in, by texture ID and specification name,
                    // not a fresh query. A new specification inserted here is not added to list2.
                    if (list2 == null || list2.FirstOrDefault(a => a.TextureID == model.TextureID && a.name == model.SpecificationsName) == null)
                    {
                        model.SpecificationsID = Guid.NewGuid().ToString();
                        var item = new SpecificationsModel(model.SpecificationsID, model.SpecificationsName, default(int?), model.TextureID, "手动添加的规格！");
                        BllInstance.Specificationsbll.Insert(item);
                    }
                    else
                    {
                        model.SpecificationsID = list2.FirstOrDefault(a => a.TextureID == model.TextureID && a.name == model.SpecificationsName).ID;
                        if (dt0 != null)
                        {
                            // Stored items of the same texture and specification, ordered by guid
                            // text, with a null guid treated as empty.
                            var dr = dt0.AsEnumerable().Where(a => a["Textureid"].ToString() == model.TextureID && a["SpecificationsID"].ToString() == model.SpecificationsID).OrderBy(on => on["guid"] == null ? string.Empty : on["guid"].ToString());
                            if (dr.Count() > 0)
                            {
                                WaterModel model0 = list.FirstOrDefault(a => a.TextureID == model.TextureID && a.SpecificationsID == model.SpecificationsID && a.guid == model.guid);
                                if (model0 == null)
                                {
                                    foreach (var dr2 in dr)
                                    {
                                        if (dr2["guid"] != null && !string.IsNullOrEmpty(dr2["guid"].ToString()))
                                        {
                                            model.guid = dr2["guid"].ToString();
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // OrderID is recomputed from system, texture and the resolved specification
                    // before the calc check.
                    model.OrderID = Helper.GetOrderID(model.SystemID, model.TextureID, model.SpecificationsID);
                    if (string.IsNullOrEmpty(model.calc)) continue;
                }
                var par = new List<SQLiteParameter>();
                par.Add(new SQLiteParameter("@ID", model.ID));
                par.Add(new SQLiteParameter("@SystemID", model.SystemID));
                par.Add(new SQLiteParameter("@ProjectName", model.ProjectName));
                par.Add(new SQLiteParameter("@TextureID", model.TextureID));
                par.Add(new SQLiteParameter("@SpecificationsID", model.SpecificationsID));
                par.Add(new SQLiteParameter("@guid", model.guid));
                par.Add(new SQLiteParameter("@name", model.name));
                par.Add(new SQLiteParameter("@calc", model.calc));
                par.Add(new SQLiteParameter("@positionindex", model.positionindex));
                par.Add(new SQLiteParameter("@ExtName", model.ExtName));
                par.Add(new SQLiteParameter("@ExtCalc", model.ExtCalc));
                par.Add(new SQLiteParameter("@itemName", model.itemName));
                par.Add(new SQLiteParameter("@position", model.position));
                par.Add(new SQLiteParameter("@codename", model.codename));
                par.Add(new SQLiteParameter("@ExtUnit", model.ExtUnit));
                par.Add(new SQLiteParameter("@Remark", model.Remark));
                par.Add(new SQLiteParameter("@positionindex", model.positionindex));
                par.Add(new SQLiteParameter("@orderID", model.OrderID));
                par.Add(new SQLiteParameter("@oprationType", model.oprationType));
                par.Add(new SQLiteParameter("@location", model.location));
                par.Add(new SQLiteParameter("@sign", model.sign));
                // Every written model queues a delete by its ID followed by its insert. An
                // existing row with that ID is replaced, a new ID is simply added, and items of
                // the system that are not in the list stay as they are.
                string sql1 = string.Format("delete from {0} where id=@id", TableName);
                transaction.Add(new SqliteHelper.SqlAndParameter(sql1, new List<SQLiteParameter> { new SQLiteParameter("@id", model.ID) }));
                transaction.Add(new SqliteHelper.SqlAndParameter(sql, par));
            }
            sqliteHelper.SqlBulkCopy(transaction);
        }

        public string[] DeleteProjectByWaterList(string SystemID)
        {
            // Finds projects of the system whose name is used by no item of that system.
            string sql = string.Format(@"select * from tb_Project where systemid=@systemID
                    and name not in (select projectname from {0} where systemid=@systemID and projectname is not null)", TableName);
            var par = new List<SQLiteParameter>();
            par.Add(new SQLiteParameter("systemID", SystemID));
            SQLiteDataReader reader = sqliteHelper.GetDataReader(sql, par.ToArray());
            DataTable dt = StaticHelper.ConvertTableFromDataReader(reader);
            // A null table returns null. An empty one leads to an empty IN list and an empty
            // array.
            if (dt == null) return null;

            var parms = new List<string>();
            var wheres = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                parms.Add(dr["id"].ToString());
                wheres.Add(dr["name"].ToString());
            }
            var deletePars = new List<SQLiteParameter>();
            // Deletes the orphaned projects by ID and returns their names, so callers know which
            // projects were removed.
            sql = string.Format("delete from tb_Project  where id in({0})", GetInParameters(parms, deletePars));
            var flag = sqliteHelper.ExecuteNonQuery(sql, deletePars.ToArray());
            return wheres.ToArray();
        }

        public DataTable GetSetBySystemIDAndTextureID(string systemID, string textureID)
        {
            // Every item of one system and texture, with its specification name joined in.
            string sql = @"select w.*,spe.name specificationsname from {0} w left join {1} spe on w.specificationsid=spe.id where w.systemid=@systemid and w.textureid=@textureid";
            var sql2 = string.Format(sql, TableName, SqliteHelper.enum_TableName.tb_Specifications);
            var parms = new SQLiteParameter[]
            {
                new SQLiteParameter("@systemid", systemID),
                new SQLiteParameter("@textureid", textureID),
            };
            var reader = sqliteHelper.GetDataReader(sql2, parms);
            var dt = StaticHelper.ConvertTableFromDataReader(reader);
            return dt;
        }

        public void WindBulk(List<WaterModel> list)
        {
            // Deletes all listed IDs with one IN statement, then inserts every model. The delete's
            // @inid placeholders and each insert's own parameter list are kept separate, so the
            // names cannot collide.
            IEnumerable<string> ids = list.Select(s => s.ID);
            if (ids != null)
            {
                var transaction = new List<SqliteHelper.SqlAndParameter>();
                var deletePars = new List<SQLiteParameter>();
                string deleteText = string.Format("delete from {0} where id in({1})", TableName, GetInParameters(ids, deletePars));
                transaction.Add(new SqliteHelper.SqlAndParameter(deleteText, deletePars));
                var sql = string.Format("insert into {0} values (@ID,@SystemID,@ProjectName,@TextureID,@SpecificationsID,@guid,@name,@calc,@positionindex,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@orderID,@oprationType,@location,@sign)", TableName);
                foreach (var m in list)
                {
                    var par = new List<SQLiteParameter>();
                    par.Add(new SQLiteParameter("@ID", m.ID));
                    par.Add(new SQLiteParameter("@SystemID", m.SystemID));
                    par.Add(new SQLiteParameter("@ProjectName", m.ProjectName));
                    par.Add(new SQLiteParameter("@TextureID", m.TextureID));
                    par.Add(new SQLiteParameter("@SpecificationsID", m.SpecificationsID));
                    par.Add(new SQLiteParameter("@guid", m.guid));
                    par.Add(new SQLiteParameter("@name", m.name));
                    par.Add(new SQLiteParameter("@calc", m.calc));
                    par.Add(new SQLiteParameter("@positionindex", m.positionindex));
                    par.Add(new SQLiteParameter("@ExtName", m.ExtName));
                    par.Add(new SQLiteParameter("@ExtCalc", m.ExtCalc));
                    par.Add(new SQLiteParameter("@itemName", m.itemName));
                    par.Add(new SQLiteParameter("@position", m.position));
                    par.Add(new SQLiteParameter("@codename", m.codename));
                    par.Add(new SQLiteParameter("@ExtUnit", m.ExtUnit));
                    par.Add(new SQLiteParameter("@Remark", m.Remark));
                    par.Add(new SQLiteParameter("@positionindex", m.positionindex));
                    par.Add(new SQLiteParameter("@orderID", m.OrderID));
                    par.Add(new SQLiteParameter("@oprationType", m.oprationType));
                    par.Add(new SQLiteParameter("@location", m.location));
                    par.Add(new SQLiteParameter("@sign", m.sign));
                    transaction.Add(new SqliteHelper.SqlAndParameter(sql, par));
                }
                sqliteHelper.SqlBulkCopy(transaction);
            }
        }

        public void DeleteByProjectID(string ID)
        {
            // The project is looked up by ID first, because items store the project name and
            // system ID rather than the project ID.
            var sql = "select name projectname,systemid from tb_Project where id=@projectid";
            var parms = new SQLiteParameter[]
            {
                new SQLiteParameter("projectid",ID),
            };
            var reader = sqliteHelper.GetDataReader(sql, parms);
            var dt = StaticHelper.ConvertTableFromDataReader(reader);
            if (dt != null && dt.Rows.Count != 0)
            {
                DataRow dr = dt.Rows[0];

                // Deletes the project's items only; the tb_Project row itself stays. When the
                // project ID is not found, nothing is deleted.
                sql = string.Format("delete from tb_Water where projectname=@projectname and systemid=@systemid");
                parms = new SQLiteParameter[]
                {
                    new SQLiteParameter("projectname",dr["projectname"].ToString()),
                    new SQLiteParameter("systemid",dr["systemid"].ToString()),
                };
                sqliteHelper.ExecuteNonQuery(sql, parms);
            }
        }

        public void DeleteByIDs(string[] ids)
        {
            var pars = new List<SQLiteParameter>();
            // Deletes items by ID through an IN list built by GetInParameters. An empty array
            // gives an empty list.
            var sql = string.Format("delete from tb_Water where id in({0})", GetInParameters(ids, pars));
            var i = sqliteHelper.ExecuteNonQuery(sql, pars.ToArray());
        }

        internal DataTable GetLocationsByIDs(params string[] ids)
        {
            var pars = new List<SQLiteParameter>();
            // Returns only the location blobs of the given items, one row per matched ID.
            string sql = string.Format("select location from {0} where id in({1})", TableName, GetInParameters(ids, pars));
            var reader = sqliteHelper.GetDataReader(sql, pars.ToArray());
            var dt1 = StaticHelper.ConvertTableFromDataReader(reader);
            return dt1;
        }

        /// <summary>
        /// Builds the view for one item in the same way as GetView, adding system type and the
        /// specification's ascription ID. It returns the first row that has a project name, or
        /// null.
        /// </summary>
        internal WaterModel.WaterViewModel GetViewModel(string id)
        {
            var pars = new List<SQLiteParameter>();

            var sb = new StringBuilder();
            sb.AppendLine("select w.*,system.name SystemName,system.SystemType,t.name texturename,t.typeorderid texturetypeorderid,t.orderid textureorderid,");
            sb.AppendLine("s.ascriptionID,s.name specificationsname,s.orderid specificationsorderid,");
            sb.AppendLine(string.Format("p.multiple,p.unit,p.id projectid from {0} w", TableName));
            sb.AppendLine(string.Format("left join {0} t on t.id=w.textureID", SqliteHelper.enum_TableName.tb_Texture));
            sb.AppendLine(string.Format("left join {0} s on s.id=w.specificationsid", SqliteHelper.enum_TableName.tb_Specifications));
            sb.AppendLine("left join tb_project p on p.name=w.ProjectName and p.SystemID=w.SystemID");
            sb.AppendLine("left join tb_System system on system.ID=w.SystemID");
            // An empty ID adds no where clause, so every item is read and the first one with a
            // project name decides the result.
            if (!string.IsNullOrEmpty(id))
            {
                sb.AppendLine("where w.ID=@id");
                pars.Add(new SQLiteParameter("id", id));
            }
            var reader = sqliteHelper.GetDataReader(sb.ToString(), pars.ToArray());
            DataTable list0 = StaticHelper.ConvertTableFromDataReader(reader);
            if (list0 == null || list0.Rows.Count == 0) return null;

            // The second query reads the whole table with no filter and is matched in memory
            // against the row found above.
            sb = new StringBuilder(string.Format("select * from {0}", TableName));
            reader = sqliteHelper.GetDataReader(sb.ToString(), pars.ToArray());
            var list2 = StaticHelper.ConvertTableFromDataReader(reader);
            if (list2.Rows.Count == 0) return null;

            var newList = new List<WaterModel.WaterViewModel>();
            foreach (DataRow dr in list0.Rows)
            {
                try
                {
                    // A row without a project name only fills the local newList here, so for a
                    // single ID this path ends by returning null.
                    if (string.IsNullOrEmpty(dr["ProjectName"].ToString()))
                    {
                        foreach (DataRow dr2 in list2.Rows)
                        {
                            if (string.IsNullOrEmpty(dr2["ProjectName"].ToString()))
                            {
                                WaterModel.WaterViewModel val = new WaterModel.WaterViewModel();
                                val.ID = dr2[nameof(val.ID)].ToString();
                                if (newList.Exists(a => a.ID == val.ID)) continue;
                                val.SystemID = dr2[nameof(val.SystemID)].ToString();
                                val.itemName = dr2[nameof(val.itemName)].ToString();
                                val.ExtName = dr2[nameof(val.ExtName)].ToString();
                                val.position = dr2[nameof(val.position)].ToString();
                                val.positionindex = 0;
                                val.codename = dr2[nameof(val.codename)].ToString();
                                val.ExtCalc = dr2[nameof(val.ExtCalc)].ToString();
                                val.ExtUnit = dr2[nameof(val.ExtUnit)].ToString();
                                val.Remark = dr2[nameof(val.Remark)].ToString();
                                if (string.IsNullOrEmpty(dr2[nameof(val.orderid)].ToString()))
                                    val.orderid = string.Format("{0}.{1}.{2}.{3}", val.texturetypeorderid ?? 0, val.textureorderid ?? 0, val.specificationsorderid ?? 0, val.positionindex ?? 0);
                                else val.orderid = dr2[nameof(val.orderid)].ToString();
                                val.oprationType = dr2[nameof(val.oprationType)].ToString();
                                // Here sign is read as bytes and deserialized by
                                // StaticHelper.BytesToObject. A null cell or a null result gives
                                // Sign.分标段1.
                                if (dr["sign"] == null || dr["sign"] == DBNull.Value) val.sign = Sign.分标段1;
                                else
                                {
                                    var vo = StaticHelper.BytesToObject((byte[])dr["sign"]);
                                    val.sign = vo == null ? Sign.分标段1 : (Sign)vo;
                                }
                                val.watermodel = StaticHelper.ConvertWaterModelFromDataRow(dr2);
                                newList.Add(val);
                            }
                        }
                    }
                    else
                    {
                        var val = new WaterModel.WaterViewModel();
                        val.ID = dr[nameof(val.ID)].ToString();
                        val.ProjectName = dr[nameof(val.ProjectName)].ToString();
                        val.ProjectID = dr[nameof(val.ProjectID)].ToString();
                        val.SystemID = dr[nameof(val.SystemID)].ToString();
                        val.SystemName = dr[nameof(val.SystemName)].ToString();
                        val.systemtype = dr[nameof(val.systemtype)].ToString();
                        val.TextureID = dr[nameof(val.TextureID)].ToString();
                        val.TextureName = dr[nameof(val.TextureName)].ToString();
                        val.texturetypeorderid = string.IsNullOrEmpty(dr[nameof(val.texturetypeorderid)].ToString()) ? default(int?) : (int)dr[nameof(val.texturetypeorderid)];
                        val.textureorderid = string.IsNullOrEmpty(dr[nameof(val.textureorderid)].ToString()) ? default(int?) : (int)dr[nameof(val.textureorderid)];
                        val.SpecificationsID = dr[nameof(val.SpecificationsID)].ToString();
                        val.SpecificationsName = dr[nameof(val.SpecificationsName)].ToString();
                        // ascriptionspecificationsID comes from the specification's ascriptionID
                        // column.
                        val.ascriptionspecificationsID = dr["ascriptionID"].ToString();
                        val.specificationsorderid = string.IsNullOrEmpty(dr[nameof(val.specificationsorderid)].ToString()) ? default(int?) : (int)dr[nameof(val.specificationsorderid)];
                        // A multiple that contains '+' is wrapped in parentheses: "2+3" becomes
                        // "(2+3)", while "4" stays "4".
                        val.multiple = dr[nameof(val.multiple)].ToString().Contains('+') ? string.Format("({0})", dr[nameof(val.multiple)].ToString()) : dr[nameof(val.multiple)].ToString();
                        val.unit = dr[nameof(val.unit)].ToString();
                        val.itemName = dr[nameof(val.itemName)].ToString();
                        val.ExtName = string.Format("{0}:{1}", val.TextureName, val.SpecificationsName);
                        val.position = dr[nameof(val.position)].ToString();
                        val.codename = dr[nameof(val.codename)].ToString();
                        val.ExtCalc = dr["calc"].ToString();
                        val.ExtUnit = dr[nameof(val.ExtUnit)].ToString();
                        val.Remark = dr[nameof(val.Remark)].ToString();
                        val.positionindex = string.IsNullOrEmpty(dr[nameof(val.positionindex)].ToString()) ? 0 : (int)dr[nameof(val.positionindex)];
                        val.orderid = string.Format("{0}.{1}.{2}.{3}", val.texturetypeorderid ?? 0, val.textureorderid ?? 0, val.specificationsorderid ?? 0, val.positionindex ?? 0);
                        val.oprationType = dr[nameof(val.oprationType)].ToString();

                        val.calcs = new List<string[]>();
                        foreach (DataRow dr2 in list2.Rows)
                        {
                            // Unlike GetView this also compares SystemID. Only the calc must be
                            // non-empty, a null name becomes an empty string, and each entry
                            // carries a fourth element, the item ID.
                            if (dr2["SystemID"].ToString() == dr["SystemID"].ToString() && dr2["ProjectName"].ToString() == dr["ProjectName"].ToString() &&
                                dr2["TextureID"].ToString() == dr["TextureID"].ToString() && dr2["SpecificationsID"].ToString() == dr["SpecificationsID"].ToString())
                            {
                                if (!string.IsNullOrEmpty(dr2["calc"].ToString()))
                                {
                                    val.calcs.Add(new string[] { dr2["name"] == null ? string.Empty : dr2["name"].ToString(), dr2["calc"].ToString().Trim(), dr2["positionindex"].ToString(), dr2["ID"].ToString() });
                                    if (val.datasourceids == null) val.datasourceids = new List<string>();
                                    // datasourceids is created on the first match and holds each
                                    // item ID once. It stays null when no item matches.
                                    if (!val.datasourceids.Contains(dr2["ID"].ToString())) val.datasourceids.Add(dr2["ID"].ToString());
                                }
                            }
                            val.watermodel = StaticHelper.ConvertWaterModelFromDataRow(dr2);
                        }
                        // Returns as soon as the first row with a project name has been built.
                        return val;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return null;
        }

        internal void UpdateSigns(Dictionary<string, Sign> newSignDic)
        {
            // Writes a new sign for each item ID in the dictionary, queuing one update per entry
            // for SqlBulkCopy.
            var sql = $"update {TableName} set sign=@sign where id=@id";
            var list = new List<SqliteHelper.SqlAndParameter>();
            foreach (var vv in newSignDic)
            {
                var item = vv.Value;
                // Each value is normalised by StaticHelper.GetEnum with Sign.Default before use.
                item = StaticHelper.GetEnum(Sign.Default, item);
                // XOR toggles the bit, so the HasFlag guard makes sure it only clears 需重新刷新. For
                // example, A combined with 需重新刷新 becomes A, while A alone stays A.
                if (StaticHelper.HasFlag(item, Sign.需重新刷新)) item ^= Sign.需重新刷新;
                var pars = new List<SQLiteParameter>();
                pars.Add(new SQLiteParameter("id", vv.Key));
                // Sign.Default is stored as NULL, which GetModel reads back as Sign.分标段1.
                if (item == Sign.Default)
                    pars.Add(new SQLiteParameter("sign", null));
                else pars.Add(new SQLiteParameter("sign", item));
                list.Add(new SqliteHelper.SqlAndParameter(sql, pars));
            }
            sqliteHelper.SqlBulkCopy(list);
        }

        internal void ReplaceSprinklerSystem(List<WaterModel> models)
        {
            // Replaces every item of one system with the given models. The delete and all inserts
            // are queued and handed to SqlBulkCopy together.
            string sql = string.Format("insert into {0} values(@ID,@SystemID,@ProjectName,@TextureID,@SpecificationsID,@guid,@name,@calc,@positionindex,@ExtName,@ExtCalc,@itemName,@position,@codename,@ExtUnit,@Remark,@orderID,@oprationType,@location,@sign)", TableName);
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            var sql2 = string.Format("delete from {0} where systemid=@systemid", TableName);
            // The system ID comes from Systembll.GetModel("给排水", "自动喷淋系统"). All items of that
            // system are deleted, whatever SystemID the given models carry.
            var SystemID = BllInstance.Systembll.GetModel("给排水", "自动喷淋系统").ID;
            transaction.Add(new SqliteHelper.SqlAndParameter(sql2, new List<SQLiteParameter> { new SQLiteParameter("SystemID", SystemID) }));
            foreach (var m in models)
            {
                var item = new SqliteHelper.SqlAndParameter();
                item.Text = sql;
                // Parameter names here are written without the @ prefix, and values are bound in
                // the same column order as the other inserts.
                item.parameters.Add(new SQLiteParameter("id", m.ID));
                item.parameters.Add(new SQLiteParameter("SystemID", m.SystemID));
                item.parameters.Add(new SQLiteParameter("ProjectName", m.ProjectName));
                item.parameters.Add(new SQLiteParameter("TextureID", m.TextureID));
                item.parameters.Add(new SQLiteParameter("SpecificationsID", m.SpecificationsID));
                item.parameters.Add(new SQLiteParameter("guid", m.guid));
                item.parameters.Add(new SQLiteParameter("name", m.name));
                item.parameters.Add(new SQLiteParameter("calc", m.calc));
                item.parameters.Add(new SQLiteParameter("positionindex", m.positionindex));
                item.parameters.Add(new SQLiteParameter("ExtName", m.ExtName));
                item.parameters.Add(new SQLiteParameter("ExtCalc", m.ExtCalc));
                item.parameters.Add(new SQLiteParameter("itemName", m.itemName));
                item.parameters.Add(new SQLiteParameter("position", m.position));
                item.parameters.Add(new SQLiteParameter("codename", m.codename));
                item.parameters.Add(new SQLiteParameter("ExtUnit", m.ExtUnit));
                item.parameters.Add(new SQLiteParameter("Remark", m.Remark));
                item.parameters.Add(new SQLiteParameter("orderID", m.orderID));
                item.parameters.Add(new SQLiteParameter("oprationType", m.oprationType));
                item.parameters.Add(new SQLiteParameter("location", m.location));
                item.parameters.Add(new SQLiteParameter("sign", m.sign));
                transaction.Add(item);
            }
            sqliteHelper.SqlBulkCopy(transaction);
        }

        internal DataRow GetExistsRow(string systemname, string projectname, string texturename, string specificationname)
        {
            // The values passed as systemname and texturename are compared with s.id and t.id, so
            // callers must put IDs in them. Only the specification is matched by name.
            var sql = string.Format(@"select s.name systemname,w.projectname,t.name texturename,spe.name specificationsname from tb_water w
                                            left join tb_system s on s.id=w.systemid
                                            left join tb_texture t on t.id=w.textureid
                                            left join tb_specifications spe on spe.id=w.SpecificationsID
                                            where s.id=@systemid and w.projectname=@projectname and t.id=@textureid and spe.name=@specificationsname");
            var reader = sqliteHelper.GetDataReader(sql, new SQLiteParameter[] { new SQLiteParameter("systemid", systemname), new SQLiteParameter("projectname", projectname),
                    new SQLiteParameter("textureid", texturename), new SQLiteParameter("specificationsname", specificationname)});
            var dt = StaticHelper.ConvertTableFromDataReader(reader);
            // Returns the first matching row, or null when no item has this system, project,
            // texture and specification name.
            if (dt != null && dt.Rows.Count != 0)
            {
                var row = dt.Rows[0];
                return row;
            }
            return null;
        }
    }
}
