/*
 * Stores and maintains base records for low-voltage design data in a local SQLite database, keyed
 * by record ID, system ID and material (texture) ID. Every method builds SQL with string.Format,
 * putting a table name from SqliteHelper.enum_TableName into the text and passing values as named
 * SQLiteParameter objects, which it hands to the shared sqliteHelper. Queries that return sets
 * turn their reader into a DataTable through StaticHelper.ReaderToDataTable. ID lists are expanded into numbered
 * placeholders by JoinParameters, so several statements share that helper. Clear and
 * DeleteSwitchboard remove child rows in tb_WeakCurrent along with the base rows whose id those
 * rows hold in basicid, and Clear also removes project rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class WeakCurrentBasicDal
    {


        //sqlite帮助类
        private SqliteHelper sqliteHelper;
        //本表名称
        private SqliteHelper.enum_TableName TableName;

        public WeakCurrentBasicDal()
        {
            sqliteHelper = SqliteHelper.Instance;
            TableName = SqliteHelper.enum_TableName.tb_WeakBasicCurrent;
            sqliteHelper.AgainLoad += CreateTable;
            sqliteHelper.OnAgainLoad();
        }

        /// <summary>
        /// 建表的列定义，顺序与插入语句的值顺序相同
        /// </summary>
        private string[][] create语句()
        {
            List<string[]> list = new List<string[]>();
            list.Add(new string[] { "ID", "varchar", "(36)" });
            list.Add(new string[] { "Systemid", "varchar", "(36)" });
            list.Add(new string[] { "TextureID", "varchar", "(36)" });
            list.Add(new string[] { "layerHeight", "varchar", "(200)" });
            list.Add(new string[] { "Retain", "varchar", "(2000)" });
            list.Add(new string[] { "startpoint", "blob" });
            list.Add(new string[] { "Multiple", "varchar", "(2000)" });
            for (int i = 1; i <= 7; i++) list.Add(new string[] { "layer" + i, "varchar", "(200)" });
            list.Add(new string[] { "sign", "varchar", "(1024)" });
            return list.ToArray();
        }

        /// <summary>
        /// 按系统与材质更新图元
        /// </summary>
        public void Update(WeakCurrentBasicModel model)
        {
            string strSql = "update {0} set layerHeight=@layerHeight,Retain=@Retain,startpoint=@startpoint,Multiple=@Multiple,layer1=@layer1,layer2=@layer2,layer3=@layer3,layer4=@layer4,layer5=@layer5,layer6=@layer6,layer7=@layer7,sign=@sign where Systemid=@Systemid and TextureID=@TextureID";
            strSql = string.Format(strSql, TableName);
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("Systemid", model.systemid));
            pms.Add(new SQLiteParameter("TextureID", model.TextureID));
            pms.Add(new SQLiteParameter("layerHeight", model.layerHeight));
            pms.Add(new SQLiteParameter("Retain", model.Retain));
            pms.Add(new SQLiteParameter("startpoint", model.startpoint));
            pms.Add(new SQLiteParameter("Multiple", model.Multiple));
            for (int i = 1; i <= 7; i++)
                pms.Add(new SQLiteParameter("layer" + i, model.layers == null ? null : model.layers[i - 1]));
            pms.Add(new SQLiteParameter("sign", model.sign));
            sqliteHelper.ExecuteNonQuery(strSql, pms.ToArray());
        }

        /// <summary>
        /// 系统下的图元
        /// </summary>
        public DataRow GetModel(string systemid, string Id)
        {
            DataTable dt = GetSet(new SQLiteParameter("systemid", systemid), new SQLiteParameter("id", Id));
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 这些系统的图元的系统ID与材质ID
        /// </summary>
        public DataTable GetSystemIDsAndTextureIDs(string[] systemids)
        {
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            string strSql = string.Format("select systemid,textureid from {0} where systemid in({1})", TableName, JoinParameters(systemids, pms));
            return StaticHelper.ReaderToDataTable(sqliteHelper.GetDataReader(strSql, pms.ToArray()));
        }

        /// <summary>
        /// 材质的第一个图元ID；没有时为 null
        /// </summary>
        public string GetFirstIDByTextureID(string textureid)
        {
            object d = sqliteHelper.GetOnly(string.Format("select id from {0} where textureid=@textureid limit 1", TableName), new SQLiteParameter("textureid", textureid));
            return d != null && d != DBNull.Value ? d.ToString() : null;
        }

        /// <summary>
        /// 按系统内现有顺序把工程（图元）序号重排为 1、2、3…
        /// </summary>
        public void ResetOrderID(string systemid)
        {
            string strSql = string.Format("select ID from {0} where systemid=@systemid order by orderid", SqliteHelper.enum_TableName.tb_Project);
            DataTable dt = StaticHelper.ReaderToDataTable(sqliteHelper.GetDataReader(strSql, new SQLiteParameter("systemid", systemid)));
            if (dt == null) return;
            List<SqliteHelper.SqlAndParameter> sqlAndPms = new List<SqliteHelper.SqlAndParameter>();
            int orderid = 1;
            foreach (DataRow row in dt.Rows)
                sqlAndPms.Add(new SqliteHelper.SqlAndParameter(string.Format("update {0} set orderid=@orderid where ID=@ID", SqliteHelper.enum_TableName.tb_Project),
                    new List<SQLiteParameter> { new SQLiteParameter("orderid", orderid++), new SQLiteParameter("ID", row["ID"]) }));
            sqliteHelper.SqlBulkCopy(sqlAndPms);
        }

        /// <summary>
        /// 写入标记（键为图元ID或材质ID）；Default 存为 null
        /// </summary>
        internal void UpdateSigns(Dictionary<string, Sign> signs)
        {
            string strSql = string.Format("update {0} set sign=@sign where id=@id or textureid=@id", TableName);
            List<SqliteHelper.SqlAndParameter> sqlAndPms = new List<SqliteHelper.SqlAndParameter>();
            foreach (var item in signs)
                sqlAndPms.Add(new SqliteHelper.SqlAndParameter(strSql, new List<SQLiteParameter> { new SQLiteParameter("id", item.Key), new SQLiteParameter("sign", item.Value == Sign.Default ? null : (object)item.Value) }));
            sqliteHelper.SqlBulkCopy(sqlAndPms);
        }

        private void CreateTable()
        {
            // Passes this table's enum value and the statement returned by create语句 to the helper,
            // so the table's shape is defined in one place.
            sqliteHelper.CreateTable(TableName, create语句());
        }

        /// <summary>
        /// 从数据库提取表格并给datatable
        /// </summary>
        /// <param name="pms"></param>
        /// <returns></returns>
        public DataTable GetSet(params SQLiteParameter[] pms)
        {
            // The "where 1=1" lets every filter below be added with a leading " and". The project
            // join matches on both systemid and id, so texturename is null when no project row has
            // both values.
            string str = string.Format(@"select w.*,p.name texturename,t.textureType from tb_WeakBasicCurrent w
                                        left join tb_Project p on w.systemid=p.systemid and p.id=w.id
                                        left join tb_Texture t on t.ID=w.TextureID
                                        where 1=1", TableName);
            // Each parameter name becomes a column of w: a parameter named "id" adds " and w.id =
            // @id". Only equality filters joined by AND can be expressed.
            if (pms != null)
                foreach (var item in pms)
                    str += string.Format(" and w.{0} = @{0}", item.ParameterName);
            SQLiteDataReader da = sqliteHelper.GetDataReader(str, pms.ToArray());
            return StaticHelper.ReaderToDataTable(da);
        }


        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataRow GetModel(string Id)
        {
            // The name "id" filters on w.id through GetSet, so at most the row with that ID is
            // expected.
            SQLiteParameter[] pms = new SQLiteParameter[]{
                    new SQLiteParameter("id",Id)
                };
            DataTable dt = GetSet(pms);
            // Only the first row is returned, and null when nothing matches.
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }
        /// <summary>
        /// 检查系统和材料属性在表内是否有数据
        /// </summary>
        /// <param name="systemid"></param>
        /// <returns></returns>
        public bool Exists(string systemid, string textureid)
        {
            // count(1) returns the number of rows with this system and material pair, which the
            // helper hands back as a single value.
            string strSql = string.Format("select count(1) from {0} where systemid=@systemid and textureid=@textureid", TableName);
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("systemid", systemid));
            pms.Add(new SQLiteParameter("textureid", textureid));
            // The scalar is turned into text and parsed, so any count above zero means the pair
            // exists.
            int rowsAffected = int.Parse(sqliteHelper.GetOnly(strSql, pms.ToArray()).ToString());
            if (rowsAffected > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 插入新数据
        /// </summary>
        /// <param name="weakCurrentBasicModel"></param>
        public void Insert(WeakCurrentBasicModel model)
        {
            // No column list is given, so the fifteen values must follow the table's column order
            // exactly.
            string strSql = "insert into {0} values(@ID,@Systemid,@TextureID,@layerHeight,@Retain,@startpoint,@Multiple,@layer1,@layer2,@layer3,@layer4,@layer5,@layer6,@layer7,@sign)";
            strSql = string.Format(strSql, TableName);
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("ID", model.ID));
            pms.Add(new SQLiteParameter("Systemid", model.systemid));
            pms.Add(new SQLiteParameter("TextureID", model.TextureID));
            pms.Add(new SQLiteParameter("layerHeight", model.layerHeight));
            pms.Add(new SQLiteParameter("Retain", model.Retain));
            pms.Add(new SQLiteParameter("startpoint", model.startpoint));
            pms.Add(new SQLiteParameter("Multiple", model.Multiple));
            // When layers is null all seven layer columns are stored as NULL. Otherwise indexes 0
            // to 6 are read, so layers must hold at least seven entries.
            if (model.layers == null)
                for (int i = 1; i <= 7; i++)
                    pms.Add(new SQLiteParameter("layer" + i, DBNull.Value));
            else
                for (int i = 1; i <= 7; i++)
                    pms.Add(new SQLiteParameter("layer" + i, model.layers[i - 1]));
            pms.Add(new SQLiteParameter("sign", model.sign));
            int rowsAffected = sqliteHelper.ExecuteNonQuery(strSql, pms.ToArray());
            return;
        }
        /// <summary>
        /// 当CAD块中的材料改变时修改表数据
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="oldtextureid"></param>
        /// <param name="newtextureid"></param>
        public void UpdateTexture(string systemid, string oldtextureid, string newtextureid)
        {
            // Only rows of the given system that still carry the old material are changed. Other
            // systems using the same material stay as they are.
            string strSql = string.Format("update {0} set TextureID=@newtextureid where Systemid=@systemid and TextureID=@oldtextureid", TableName);
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("Systemid", systemid));
            pms.Add(new SQLiteParameter("oldtextureid", oldtextureid));
            pms.Add(new SQLiteParameter("newtextureid", newtextureid));
            int rowsAffected = sqliteHelper.ExecuteNonQuery(strSql, pms.ToArray());
            return;
        }
        public DataTable GetSetByDatasourceids(string[] datasourceids)
        {
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            // The inner query maps the given tb_WeakCurrent ids to their basicid values. The outer
            // query returns the base rows with those IDs, so two data rows sharing one base record
            // yield that record once.
            string strSql = @"select * from {0} where id in
                                    (select basicid from {1} where id in({2}))";
            strSql = string.Format(strSql, TableName, SqliteHelper.enum_TableName.tb_WeakCurrent, JoinParameters(datasourceids, pms));
            SQLiteDataReader sqlDa = sqliteHelper.GetDataReader(strSql, pms.ToArray());
            return StaticHelper.ReaderToDataTable(sqlDa);
        }
        /// <summary>
        /// 把一个表的数据给本数据表
        /// </summary>
        /// <param name="weakCurrentBasicModels"></param>
        public void BulkCopy(List<WeakCurrentBasicModel> weakCurrentBasicModels)
        {
            List<SqliteHelper.SqlAndParameter> sqlAndPms = new List<SqliteHelper.SqlAndParameter>();
            List<SQLiteParameter> deletePms = new List<SQLiteParameter>();
            // The first statement in the batch deletes every row whose ID is being copied, so each
            // ID ends with only the row inserted below. For IDs "a" and "b" this is "delete from
            // ... where id in (@in0,@in1)".
            string strSql = string.Format("delete from {0} where id in ({1})", TableName, JoinParameters(weakCurrentBasicModels.Select(x => x.ID), deletePms));
            sqlAndPms.Add(new SqliteHelper.SqlAndParameter(strSql, deletePms));
            strSql = "insert into {0} values(@id,@systemid,@textureid,@layerheight,@retain,@startpoint,@multiple,@layer1,@layer2,@layer3,@layer4,@layer5,@layer6,@layer7,@sign)";
            strSql = string.Format(strSql, TableName);
            // Every model gets its own parameter list but shares the same insert text. All
            // statements go to SqlBulkCopy together, after the delete.
            foreach (WeakCurrentBasicModel x in weakCurrentBasicModels)
            {
                List<SQLiteParameter> pms = new List<SQLiteParameter>();
                pms.Add(new SQLiteParameter("@id", x.ID));
                pms.Add(new SQLiteParameter("@systemid", x.systemid));
                pms.Add(new SQLiteParameter("@textureid", x.TextureID));
                pms.Add(new SQLiteParameter("@layerheight", x.layerHeight));
                pms.Add(new SQLiteParameter("@retain", x.Retain));
                pms.Add(new SQLiteParameter("@startpoint", x.startpoint));
                pms.Add(new SQLiteParameter("@multiple", x.Multiple));
                // As in Insert, a model without layers stores null in all seven layer columns.
                for (int i = 0; i < 7; i++)
                    pms.Add(new SQLiteParameter("@layer" + (i + 1), x == null || x.layers == null ? null : x.layers[i]));
                pms.Add(new SQLiteParameter("sign", x.sign));
                sqlAndPms.Add(new SqliteHelper.SqlAndParameter(strSql, pms));
            }
            this.sqliteHelper.SqlBulkCopy(sqlAndPms);
        }
        /// <summary>
        /// 合并后修改合并后的systemid
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="newsystemid"></param>
        public void UpdateSystemID(string projectid, string newsystemid)
        {
            // The row is found by its id column, which receives the projectid argument, and only
            // its systemid changes.
            string strSql = @"update {0} set systemid=@systemid where id=@projectid";
            strSql = string.Format(strSql, TableName);
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            ps.Add(new SQLiteParameter("@projectid", projectid));
            ps.Add(new SQLiteParameter("@systemid", newsystemid));
            sqliteHelper.ExecuteNonQuery(strSql, ps.ToArray());
            return;
        }
        /// <summary>
        /// 根据记录ID删除一条数据记录
        /// </summary>
        public void Delete(string ID)
        {
            string strSql = @"delete from {0} where id=@id";
            strSql = string.Format(strSql, TableName);
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            SQLiteParameter psm = new SQLiteParameter("@id", ID);
            ps.Add(psm);
            int rowsAffected = sqliteHelper.ExecuteNonQuery(strSql, ps.ToArray());
            return;
        }
        /// <summary>
        /// Removes all rows whose ID is in the array with a single statement, using numbered
        /// placeholders from JoinParameters.
        /// </summary>
        internal void DeleteByIds(string[] ids)
        {
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            string strSql = @"delete from {0} where id in ({1})";
            strSql = string.Format(strSql, TableName, JoinParameters(ids, pms));
            sqliteHelper.ExecuteNonQuery(strSql, pms.ToArray());
            return;
        }
        /// <summary>
        /// 根据systemid清除数据
        /// </summary>
        /// <param name="systemid"></param>
        public void Clear(string systemid)
        {
            // One parameter list is reused for all three deletes, since each filters only on
            // @systemid.
            List<SQLiteParameter> ps = new List<SQLiteParameter>();
            ps.Add(new SQLiteParameter("@systemid", systemid));
            // Child rows in tb_WeakCurrent are deleted first because their subquery looks up base
            // rows by systemid. If the base rows went first, the subquery would find nothing and
            // the child rows would stay.
            string strSql = string.Format(@"delete from {1} where basicid in
                                        (select id from {0} where systemid=@systemid)", this.TableName,SqliteHelper.enum_TableName.tb_WeakCurrent);
            sqliteHelper.ExecuteNonQuery(strSql, ps.ToArray());
            strSql = @"delete from {0} where systemid=@systemid";
            strSql = string.Format(strSql, TableName);
            sqliteHelper.ExecuteNonQuery(strSql, ps.ToArray());
            //项目
            strSql = @"delete from {0} where systemid=@systemid";
            // Project rows with the same systemid are deleted last. tb_Project is the table GetSet
            // joins to get the name.
            strSql = string.Format(strSql, SqliteHelper.enum_TableName.tb_Project);
            sqliteHelper.ExecuteNonQuery(strSql, ps.ToArray());
            return;
  
        }
        /// <summary>
        /// 批量更新起点
        /// </summary>
        public void UpdateStartpoint(SearchObject startpoint, List<string> ids)
        {
            // JoinParameters fills pms with @in0, @in1 and so on. @startpoint is added afterwards;
            // order does not matter because parameters are bound by name.
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            string strSql = "update {0} set startpoint=@startpoint where ID in ({1})";
            strSql = string.Format(strSql, TableName, JoinParameters(ids, pms));
            // The stored start point is the value StaticHelper.BinarySerialize makes from the SearchObject,
            // written to every listed ID.
            pms.Add(new SQLiteParameter("@startpoint", StaticHelper.BinarySerialize(startpoint)));
            int rowsAffected = sqliteHelper.ExecuteNonQuery(strSql, pms.ToArray());
            return;
        }

        //删除交换机
        public void DeleteSwitchboard(string id)
        {
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("@systemid", id));
            // Collects the IDs of tb_WeakCurrent rows of the switchboard data type whose base
            // record belongs to the given system. The table names are written out in this method
            // instead of taken from TableName.
            string strSql = string.Format(@"select ID from tb_WeakCurrent where DataType='弱电交换机数据'
                                        and basicid in(select id from tb_WeakBasicCurrent where Systemid=@systemid)");
            SQLiteDataReader sqlDa = sqliteHelper.GetDataReader(strSql, pms.ToArray());
            DataTable da = StaticHelper.ReaderToDataTable(sqlDa);
            List<string> basicids = null;
            if (da != null)
                basicids = da.AsEnumerable().Select(x => x["ID"].ToString()).ToList();
            // Collects the base record IDs of this system that switchboard rows point to. Both
            // lookups run before any delete because this subquery reads tb_WeakCurrent rows that
            // the first delete removes.
            strSql = @"select ID from tb_WeakBasicCurrent where ID in
                                    (select basicid from tb_WeakCurrent where DataType='弱电交换机数据')
                                    and Systemid=@systemid";
            strSql = string.Format(strSql);
            sqlDa = sqliteHelper.GetDataReader(strSql, pms.ToArray());
            da = StaticHelper.ReaderToDataTable(sqlDa);
            List<string> datasourceid = null;
            if (da != null)
                datasourceid = da.AsEnumerable().Select(x => x["ID"].ToString()).ToList();
            // The child rows are deleted first, then the base rows, each only when its list is not
            // empty.
            if (basicids.Count > 0)
            {
                List<SQLiteParameter> deletePms = new List<SQLiteParameter>();
                strSql = string.Format("delete from tb_WeakCurrent where id in({0})", JoinParameters(basicids, deletePms));
                sqliteHelper.ExecuteNonQuery(strSql, deletePms.ToArray());
            }
            if (datasourceid.Count > 0)
            {
                List<SQLiteParameter> deletePms = new List<SQLiteParameter>();
                strSql = string.Format("delete from tb_WeakBasicCurrent where id in({0})", JoinParameters(datasourceid, deletePms));
                sqliteHelper.ExecuteNonQuery(strSql, deletePms.ToArray());
            }
            return;

        }

        /// <summary>
        /// 批量修改名称
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        internal void UpdateName(string id, string name)
        {
            // Changes the name column in tb_Project, not in this table, for the row with the given
            // id.
            string strSql = "update {0} set name=@name where id=@id";
            strSql = string.Format(strSql, SqliteHelper.enum_TableName.tb_Project);
            SQLiteParameter[] ps = new SQLiteParameter[] { new SQLiteParameter("id", id), new SQLiteParameter("name", name) };
            int rowsAffected = sqliteHelper.ExecuteNonQuery(strSql, ps);
            return;
        }
        internal string GetTextureId(string id)
        {
            string strSql = "select textureid from {0} where id=@id";
            strSql = string.Format(strSql, this.TableName);
            SQLiteParameter[] ps = new SQLiteParameter[1];
            ps[0] = new SQLiteParameter("id", id);
            // GetOnly returns the first column of the first row.
            object d = sqliteHelper.GetOnly(strSql, ps);
            // Returns null both when no row matches and when the stored textureid is NULL.
            return d != null && d != DBNull.Value ? d.ToString() : null;
        }

        //生成in列表的参数占位符
        private static string JoinParameters(IEnumerable<string> values, List<SQLiteParameter> pms)
        {
            // Each value gets the next numbered name, so ["a","b","c"] yields "@in0,@in1,@in2" and
            // three parameters added to pms. An empty sequence yields an empty string. Because
            // numbering restarts at @in0 on every call, a statement should expand only one list
            // through this method.
            List<string> names = new List<string>();
            foreach (string value in values)
            {
                string name = "@in" + names.Count;
                names.Add(name);
                pms.Add(new SQLiteParameter(name, value));
            }
            return string.Join(",", names);
        }
    }
}
