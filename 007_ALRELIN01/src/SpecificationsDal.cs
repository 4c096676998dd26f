/*
 * Reads and writes rows of the tb_Specifications table through the helper from
 * SqliteHelper.Instance. Each method builds its own SQL with named parameters, and
 * StaticHelper.ConvertToDataTable turns the reader it gets back into a DataTable. Rows belong to a
 * texture through TextureID and are ranked within that texture by orderID. Insert works out both
 * the row ID and the next orderID before it writes. Several queries join tb_Texture to filter by
 * system name, texture type or a fixed list of specification names, while BulkCopyAll replaces the
 * whole table in one batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SQLite;
using System.Linq;
namespace ALRELIN._0._1
{
    /// <summary>
    /// Holds no state beyond the helper reference, so any two instances behave the same.
    /// </summary>
    public class SpecificationsDal
    {
        /// <summary>
        /// Set once in the constructor; every query and write in the class goes through this one
        /// helper object.
        /// </summary>
        SqliteHelper sqliteHelper;
        public SpecificationsDal()
        {
            sqliteHelper = SqliteHelper.Instance;
        }

        /// <summary>
        /// 获取规格表明细数据
        /// </summary>
        /// <param name="a">贴图组件ID</param>
        /// <returns></returns>
        public DataTable GetSet(params string[] a)
        {
            // The always-true 1==1 clause lets the optional textureid filter be added with a plain
            // "and", so a call with no arguments returns every specification row.
            string sql = string.Format("select * from {0} where 1==1", SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParas = new List<SQLiteParameter>();
            if (a != null && a.Length != 0)
            {
                // Each id gets its own numbered placeholder, so values stay out of the SQL text;
                // for example, two ids give the clause textureid in(@textureid0,@textureid1).
                List<string> paraNames = new List<string>();
                for (int i = 0; i < a.Length; i++)
                {
                    paraNames.Add("@textureid" + i);
                    sqlParas.Add(new SQLiteParameter("@textureid" + i, a[i]));
                }
                sql += string.Format(" and textureid in({0})", string.Join(",", paraNames));
            }

            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(sql, sqlParas.ToArray());
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);
            return dataTable;
        }

        /// <summary>
        /// 获取弱电智能化系统下的规格
        /// </summary>
        /// <returns></returns>
        public DataTable GetWeakCurrentSet()
        {
            // The subquery picks the ids of textures whose systemname equals the fixed system
            // value, so only specifications of those textures come back; the query takes no
            // parameters.
            string count = @"select * from tb_Specifications where textureid 
                        in(select id from tb_Texture where systemname='弱电智能化')";
            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(count);
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);
            return dataTable;
        }

        /// <summary>
        /// 通过规格的组件ID和规格明细名称获得其ＩＤ
        /// </summary>
        /// <param name="textureID">规格的组件ID</param>
        /// <param name="specificationsName">规格明细名称</param>
        /// <returns></returns>
        private object GetSpecificationsId(string textureID,string specificationsName)
        {
            // Matches on both texture and name, so it finds an existing row for the same component
            // and name; Insert uses the result to reuse that row's ID.
            string sql = string.Format("select ID from {0} where textureID=@textureID and name=@specificationsName", SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParas = new List<SQLiteParameter>();

            SQLiteParameter para1 = new SQLiteParameter("@textureID",textureID);
            sqlParas.Add(para1);
            SQLiteParameter para2 = new SQLiteParameter("@specificationsName", specificationsName);
            sqlParas.Add(para2);

            object specificationsID = sqliteHelper.GetOnly(sql, sqlParas.ToArray());
           
            return  specificationsID;
        }
        /// <summary>
        /// 通过系统名称获得其规格明细
        /// </summary>
        /// <param name="systemname">系统名称</param>
        /// <returns></returns>
        public DataTable GetSpecificationBySystemName(string systemname)
        {
            // Works like GetWeakCurrentSet, except that the system name is passed in as a
            // parameter instead of being fixed in the SQL.
            string sql = string.Format(@"select * from {0} where textureID in(select ID from tb_Texture where systemname=@systemname)", SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParas = new List<SQLiteParameter>();

            SQLiteParameter para1 = new SQLiteParameter("@systemname", systemname);
            sqlParas.Add(para1);

            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(sql, sqlParas.ToArray());
            return StaticHelper.ConvertToDataTable(dataReader);
        }

        /// <summary>
        /// 获取指定组件的下一个规格排序ID
        /// </summary>
        /// <param name="textureID"></param>
        /// <returns></returns>
        private int GetMaxOrderID(string textureID)
        {
            // The next order position for one texture is the largest stored orderID for that
            // texture plus one.
            string sql = string.Format("select max(orderID) from {0} where TextureID=@TextureID", SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParas = new List<SQLiteParameter>();
            SQLiteParameter para1 = new SQLiteParameter("@TextureID", textureID);
            sqlParas.Add(para1);

            object obj = sqliteHelper.GetOnly(sql,sqlParas.ToArray());
            // Empty result text, as when the texture has no rows yet, gives 1; otherwise a maximum
            // of 3 gives 4, and the text must parse as an integer.
            int MaxOrderID = string.IsNullOrEmpty(obj.ToString()) ? 1 : int.Parse(obj.ToString()) + 1;
            return MaxOrderID;
        }
        /// <summary>
        /// 材质下指定ID的规格；没有时为 null
        /// </summary>
        public SpecificationsModel GetModel(string textureID, string specificationID)
        {
            string sql = string.Format("select * from {0} where TextureID=@TextureID and ID=@ID", SqliteHelper.enum_TableName.tb_Specifications);
            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(sql, new SQLiteParameter("@TextureID", textureID), new SQLiteParameter("@ID", specificationID));
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);
            if (dataTable == null || dataTable.Rows.Count == 0) return null;
            DataRow row = dataTable.Rows[0];
            SpecificationsModel specification = new SpecificationsModel();
            specification.ID = row["ID"].ToString();
            specification.ascriptionID = row["ascriptionID"].ToString();
            specification.name = row["name"].ToString();
            specification.orderID = string.IsNullOrEmpty(row["orderID"].ToString()) ? default(int?) : Convert.ToInt32(row["orderID"]);
            specification.remark = row["remark"].ToString();
            specification.TextureID = row["TextureID"].ToString();
            return specification;
        }

        /// <summary>
        /// 按名称和材质更新规格的所属、排序和备注
        /// </summary>
        public bool Update(object content)
        {
            SpecificationsModel specifications = content as SpecificationsModel;
            string sql = string.Format("update {0} set ascriptionID=@ascriptionID,orderID=@orderID,remark=@remark where name=@name and TextureID=@TextureID", SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            sqlParams.Add(new SQLiteParameter("@ascriptionID", specifications.ascriptionID));
            sqlParams.Add(new SQLiteParameter("@orderID", specifications.orderID));
            sqlParams.Add(new SQLiteParameter("@remark", specifications.remark));
            sqlParams.Add(new SQLiteParameter("@name", specifications.name));
            sqlParams.Add(new SQLiteParameter("@TextureID", specifications.TextureID));
            return sqliteHelper.ExecuteNonQuery(sql, sqlParams.ToArray()) > 0;
        }

        /// <summary>
        /// 批量写入规格：同ID的行先删除再插入；没有排序号的规格排在其材质最后
        /// </summary>
        public void BulkCopy(List<SpecificationsModel> specifications)
        {
            List<SqliteHelper.SqlAndParameter> lstSqlAndParas = new List<SqliteHelper.SqlAndParameter>();
            Dictionary<string, int> nextOrderIDs = new Dictionary<string, int>();
            string sql = string.Format("insert into {0} values (@ID,@ascriptionID,@name,@orderID,@remark,@TextureID)", SqliteHelper.enum_TableName.tb_Specifications);
            foreach (SpecificationsModel item in specifications)
            {
                if (!item.orderID.HasValue)
                {
                    if (!nextOrderIDs.ContainsKey(item.TextureID ?? string.Empty)) nextOrderIDs.Add(item.TextureID ?? string.Empty, GetMaxOrderID(item.TextureID));
                    item.orderID = nextOrderIDs[item.TextureID ?? string.Empty]++;
                }
                lstSqlAndParas.Add(new SqliteHelper.SqlAndParameter(string.Format("delete from {0} where ID=@ID", SqliteHelper.enum_TableName.tb_Specifications), new List<SQLiteParameter> { new SQLiteParameter("@ID", item.ID) }));
                List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
                sqlParams.Add(new SQLiteParameter("@ID", item.ID));
                sqlParams.Add(new SQLiteParameter("@ascriptionID", item.ascriptionID));
                sqlParams.Add(new SQLiteParameter("@name", item.name));
                sqlParams.Add(new SQLiteParameter("@orderID", item.orderID));
                sqlParams.Add(new SQLiteParameter("@remark", item.remark));
                sqlParams.Add(new SQLiteParameter("@TextureID", item.TextureID));
                lstSqlAndParas.Add(new SqliteHelper.SqlAndParameter(sql, sqlParams));
            }
            sqliteHelper.SqlBulkCopy(lstSqlAndParas);
        }

        /// <summary>
        /// 检查是否存在该规格类型
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        public bool Exists(params Parameter[] paras)
        {
            // Hands the table name and the given Parameter filters to the helper's GetDataReader
            // overload that takes a table name.
            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(SqliteHelper.enum_TableName.tb_Specifications, paras);
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);
            // Gives true only when exactly one row matches; zero rows, several rows or a null
            // table all give false.
            return dataTable == null ? false : dataTable.Rows.Count == 1 ? true : false;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public Nullable<int> Insert(object content)
        {
         
             // The "as" cast yields null when the argument is not a SpecificationsModel.
             SpecificationsModel specifications = content as SpecificationsModel;
            // With no ID supplied, the ID of an existing row with the same texture and name is
            // reused if one is found, and that row is removed before the new one is written;
            // otherwise a new GUID string is generated.
            if(string.IsNullOrEmpty(specifications.ID))
            {
                object o = GetSpecificationsId(specifications.TextureID, specifications.name);
                specifications.ID = o != null && !string.IsNullOrEmpty(o.ToString()) ? o.ToString() : Guid.NewGuid().ToString();
                if (o != null && !string.IsNullOrEmpty(o.ToString()))
                    Delete(specifications.ID);
            }
            // No column names are listed, so the values must follow the table's column order: ID,
            // ascriptionID, name, orderID, remark, TextureID.
            string sql = string.Format("insert into {0} values (@ID,@ascriptionID,@name,@orderID,@remark,@TextureID)",
                                            SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            sqlParams.Add(new SQLiteParameter("@ID", specifications.ID));
            sqlParams.Add(new SQLiteParameter("@name", specifications.name));
            sqlParams.Add(new SQLiteParameter("@ascriptionID", specifications.ascriptionID));
            sqlParams.Add(new SQLiteParameter("@name", specifications.name));
            // orderID is always recomputed here, overwriting any value already on the model. The
            // assignment also stores it back on the model for the return; for example, a texture
            // whose highest orderID is 5 gets 6.
            sqlParams.Add(new SQLiteParameter("@orderID", specifications.orderID = this.GetMaxOrderID(specifications.TextureID)));
            sqlParams.Add(new SQLiteParameter("@remark", specifications.remark));
            sqlParams.Add(new SQLiteParameter("@TextureID", specifications.TextureID));

            sqliteHelper.ExecuteNonQuery(sql, sqlParams.ToArray());
            // Returns the order position that was assigned, not a success flag.
            return specifications.orderID;
        }
        /// <summary>
        /// 通过规格组件的ＩＤ字符串删除规格
        /// </summary>
        /// <param name="ID">规格组件的ＩＤ字符串</param>
        /// <returns></returns>
        public bool Delete(string ID)
        {
            string sql = string.Format("delete from {0} where ID=@ID", SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            sqlParams.Add(new SQLiteParameter("@ID", ID));
            // True when at least one row was removed; an ID with no matching row gives false.
            bool isDeleted = sqliteHelper.ExecuteNonQuery(sql, sqlParams.ToArray()) > 0;
            return isDeleted;
        }
        /// <summary>
        /// 通过规格组件的ＩＤ字符串和规格组件的明细名称删除相应的规格
        /// </summary>
        /// <param name="textureid">规格组件的ＩＤ字符串</param>
        /// <param name="specificationname">规格组件的明细名称</param>
        /// <returns></returns>
        public bool Delete(string textureid,string specificationname)
        {
            // Removes every row of that texture that carries the given name, so rows sharing that
            // name are all deleted together.
            string sql = string.Format("delete from {0} where textureid=@textureid and name=@specificationname", SqliteHelper.enum_TableName.tb_Specifications);
            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            sqlParams.Add(new SQLiteParameter("@textureid", textureid));
            sqlParams.Add(new SQLiteParameter("@specificationname", specificationname));
            bool isDeleted = sqliteHelper.ExecuteNonQuery(sql, sqlParams.ToArray()) > 0;
            return isDeleted;
        }
        public void BulkCopyAll(List<SpecificationsModel> specifications)
        {

            string sql = string.Format("");
            List<SqliteHelper.SqlAndParameter> lstSqlAndParas = new List<SqliteHelper.SqlAndParameter>();
            // The delete is queued first, so the batch empties the whole table before the inserts
            // run; any row not in the list is gone afterwards.
            lstSqlAndParas.Add(new SqliteHelper.SqlAndParameter("delete from tb_Specifications"));
            // Each insert keeps the caller's ID, ascriptionID and orderID.
            sql = "insert into tb_Specifications values (@ID,@ascriptionID,@name,@orderid,@remark,@TextureID)";

            // Rows are queued in ascending orderID, and those values are used as given rather than
            // recomputed as in Insert.
            foreach (SpecificationsModel item in specifications.OrderBy(x=>x.orderID))
            {
                List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
                sqlParams.Add(new SQLiteParameter("@ID", item.ID));
                sqlParams.Add(new SQLiteParameter("@ascriptionID", item.ascriptionID));
                sqlParams.Add(new SQLiteParameter("@name", item.name));
                sqlParams.Add(new SQLiteParameter("@orderid", item.orderID));
                sqlParams.Add(new SQLiteParameter("@remark", item.remark));
                sqlParams.Add(new SQLiteParameter("@TextureID", item.TextureID));
                lstSqlAndParas.Add(new SqliteHelper.SqlAndParameter(sql, sqlParams));
            }
            // Sends the queued delete and all the inserts to the helper together in one call.
            sqliteHelper.SqlBulkCopy(lstSqlAndParas);


        }
        /// <summary>
        /// 根据textureid获取规格明细ｌｉｓｔ
        /// </summary>
        /// <param name="textureids"></param>
        /// <returns></returns>
        public List<SpecificationsModel> GetListByTextureIDs(string[] textureids)
        {
            // A null array gives null straight away, without running a query.
            if (textureids == null)
                return null;
            List<string> paraNames = new List<string>();
            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            for (int i = 0; i < textureids.Length; i++)
            {
                paraNames.Add("@textureid" + i);
                sqlParams.Add(new SQLiteParameter("@textureid" + i, textureids[i]));
            }
            string sql = string.Format("select * from {0} where textureid in({1})", SqliteHelper.enum_TableName.tb_Specifications, string.Join(",", paraNames));

            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(sql, sqlParams.ToArray());
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);

            // No matching rows also gives null rather than an empty list, so callers must check
            // for null in both cases.
            if (dataTable == null || dataTable.Rows.Count == 0) return null;
            List<SpecificationsModel> specifications = new List<SpecificationsModel>();
            foreach (DataRow row in dataTable.Rows)
            {
                SpecificationsModel specification = new SpecificationsModel();
                specification.ID = row["ID"].ToString();
                // A database NULL comes back as DBNull rather than null, so the null test passes
                // it through and DBNull.ToString gives an empty string.
                specification.ascriptionID = row["ascriptionID"] == null ? null : row["ascriptionID"].ToString();
                specification.remark = row["remark"] == null ? null : row["remark"].ToString();
                specification.name = row["name"].ToString();
                // An empty or blank orderID becomes 0; any other value is unboxed directly as int.
                specification.orderID = new Nullable<int>(string.IsNullOrEmpty(row["orderID"].ToString().Trim()) ? 0 : (int)row["orderID"]);
                specification.TextureID = row["TextureID"].ToString();
                specifications.Add(specification);
            }
            return specifications;
        }
        /// <summary>
        /// 获取指定规格的系统名称和规格排序ＩＤ
        /// </summary>
        /// <param name="specificationID">规格ＩＤ</param>
        /// <returns>dataTable{systemname,orderid}</returns>
        public DataTable GetSystemNameAndOrderID(string specificationID)
        {
            // Although written as a left join, the where clause on s.id keeps only the texture row
            // joined to that one specification, giving its systemname and orderid.
            string sql = @"select t.systemname,s.orderid from tb_Texture t
                        left join tb_Specifications s on t.id=s.textureid
                        where s.id=@specificationID";

            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            sqlParams.Add(new SQLiteParameter("@specificationID", specificationID));

            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(sql, sqlParams.ToArray());
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);

            return dataTable;
        }
        /// <summary>
        /// 通过贴图ＩＤ讲规格明细中原名称改为新名称
        /// </summary>
        /// <param name="textureid">贴图ＩＤ</param>
        /// <param name="oldname">原名称</param>
        /// <param name="newname">新名称</param>
        /// <returns></returns>
        public bool UpdateSpecificationName(string textureid,string oldname,string newname)
        {
            // Renames only the rows of the given texture whose name equals oldname; returns true
            // when at least one row changed.
            string sql = @"update tb_Specifications  set name=@newspecificationname where textureid=@textureid and name=@oldspecificationname";
            sql=string.Format(sql);
            SQLiteParameter[] param = new SQLiteParameter[3];
            param[0] = new SQLiteParameter("@textureid", textureid);
            param[1] = new SQLiteParameter("@oldspecificationname", oldname);
            param[2] = new SQLiteParameter("@newspecificationname", newname);
            bool flag = sqliteHelper.ExecuteNonQuery(sql, param) > 0;
            return flag;
        }
        /// <summary>
        /// 通过贴图组件的ＩＤ和规格明细的ＩＤ获得规格明细表中的排序ｏｒｄｅｒｉｄ
        /// </summary>
        /// <param name="textureid">贴图组件的ｉｄ</param>
        /// <param name="specificationid">规格明细ｉｄ</param>
        /// <returns></returns>
        public object GetOrderID(string textureid, string specificationid)
        {
            // Both the texture and the specification id must match; the raw scalar from the helper
            // is returned unconverted, so the caller handles its type.
            string sql = @"select orderid from tb_Specifications where textureid=@textureid and id=@specificationid";
            SQLiteParameter[] param = new SQLiteParameter[2];
            param[0] = new SQLiteParameter("@textureid", textureid);
            param[1] = new SQLiteParameter("@specificationid", specificationid);

            object obj = sqliteHelper.GetOnly(sql, param);
            return obj;
        }
        /// <summary>
        /// 根据传入的配电间ＧＲＯＵＰＮＡＭＥ、规格等信息获取规格
        /// </summary>
        /// <param name="GroupName">配电间名称</param>
        /// <param name="specification">规格</param>
        /// <returns></returns>
        public List<string[]> GetSwitchboardSpecifications(string GroupName=null,params string[] specification)
        {
          
            StringBuilder sql = new StringBuilder();
            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>();
            // The query is built step by step: it is always limited to the floor-cabinet texture
            // type and is optionally narrowed to one texture name and to name patterns.
            sql.Append("select t.ID textureid,s.ID specificationid,s.name from tb_Texture t");
            sql.Append(" left join tb_Specifications s on t.ID=s.TextureID");
            sql.Append(" where t.textureType='楼层机柜'");
            if (!string.IsNullOrEmpty(GroupName))
            {
                // GroupName is compared with the texture's own name column.
                sql.Append(" and t.name =@groupname");
                sqlParams.Add(new SQLiteParameter("@groupname", GroupName));
            }
            if (specification != null)
            {
                List<string> specificationList = new List<string>();
                foreach (string item in specification)
                {
                    // Placeholders are numbered by the current list count; two patterns give
                    // "s.name like @specification0 or s.name like @specification1". The whole
                    // group is wrapped in parentheses so the "or" stays inside the earlier "and"
                    // conditions.
                    string paraName = "@specification" + specificationList.Count;
                    specificationList.Add($"s.name like {paraName}");
                    // Values go to "like" unchanged, so callers supply any % or _ wildcards
                    // themselves.
                    sqlParams.Add(new SQLiteParameter(paraName, item));
                }
                // An empty array adds no name filter, so every floor-cabinet row is returned.
                if (specificationList.Count > 0)
                    sql.Append($" and ({string.Join(" or ", specificationList)})");
            }

            // Sorting is by specification order only, across all matching cabinets.
            sql.Append(" order by s.orderid");
            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(sql.ToString(), sqlParams.ToArray());
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);

            if (dataTable == null) return null;
            List<string[]> result = new List<string[]>();
            foreach (DataRow row in dataTable.Rows)
            {
                // Each row becomes a fixed three-element array: texture ID, specification ID,
                // specification name. A cabinet with no specification gives empty strings in the
                // last two places, because DBNull converts to an empty string.
                string[] strs = new string[3];
                strs[0] = row["textureid"].ToString();
                strs[1] = row["specificationid"].ToString();
                strs[2] = row["name"].ToString();
                result.Add(strs);
            }
            return result;

           
        }
        /// <summary>
        /// 获取配电间的分布
        /// </summary>
        /// <returns></returns>
       public DataTable GetSwitchboardPositions()
        {
            // Returns the texture type, names and order values for specifications whose name is in
            // the fixed list of fibre and network cabling items. The filter on s.name drops
            // textures that have none of these items, and rows are sorted by texture order and
            // then by specification order.
            string sql= $@"select t.textureType textureType,t.name texturename,s.name specificationname,t.typeorderid typeorderid,t.orderid textureorderid,s.orderid specificationorderid from tb_Texture t
left join tb_Specifications s on t.ID=s.TextureID
where 
s.name in('光纤熔接 尾纤','光纤耦合器','光纤熔接 单模','光纤熔接 多模','光模块  单模','光模块  多模','跳线 光纤 单模','跳线 光纤 多模','跳线 网络','跳线 电话','链路测试 网线','链路测试 光纤 单模','链路测试 光纤 多模')
order by textureorderid,textureorderid,specificationorderid";
            SQLiteDataReader dataReader = sqliteHelper.GetDataReader(sql);
            DataTable dataTable = StaticHelper.ConvertToDataTable(dataReader);
            return dataTable;
        }
    }
}
