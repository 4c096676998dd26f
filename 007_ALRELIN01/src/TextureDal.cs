/*
 * Reads and writes material-type rows in one SQLite table, where each row carries a system name, a
 * texture type, its own orderID and a typeorderid shared by every row of the same type within a
 * system. Insert derives both sort numbers from rows already stored, while the update methods
 * write caller-supplied numbers back either one row at a time or in batches queued through
 * SqlBulkCopy. BulkCopyAll replaces the whole table with a delete followed by one insert per
 * model. GetSprayTables joins material types to their specifications and returns three fixed
 * groups that are selected by name patterns.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace ALRELIN._0._1
{
    public partial class TextureDal
    {

        /// <summary>
        /// Every query and batch in the class goes through this helper.
        /// </summary>
        private SqliteHelper db = null;

        /// <summary>
        /// Target table for every statement here except BulkCopyAll and GetSprayTables, which name
        /// their tables directly in the SQL.
        /// </summary>
        private SqliteHelper.enum_TableName tablename = SqliteHelper.enum_TableName.tb_Texture;

        public TextureDal()
        {
            db = SqliteHelper.Instance;
        }

        /// <summary>
        /// 按列条件查询材质行
        /// </summary>
        public DataTable GetView(params Parameter[] parms)
        {
            var reader = db.GetDataReader(tablename, parms);
            return StaticHelper.dtFromReader(reader);
        }

        /// <summary>
        /// 是否有满足全部条件的材质
        /// </summary>
        public bool Exists(params Parameter[] parms)
        {
            return db.IsExists(tablename, parms);
        }

        /// <summary>
        /// A null or empty systemname adds no parameter, so the reader covers every row; otherwise
        /// only rows whose SystemName matches are returned.
        /// </summary>
        public DataTable GetSet(string systemname = null)
        {
            var parms = new List<Parameter>();
            if (!string.IsNullOrEmpty(systemname))
                parms.Add(new Parameter("SystemName", systemname));
            var sql = db.GetDataReader(tablename, parms.ToArray());
            return StaticHelper.dtFromReader(sql);
        }

        /// <summary>
        /// Returns the first row of GetView's result for the given parameters, or null when that
        /// result is null or has no rows.
        /// </summary>
        public DataRow GetModel(params Parameter[] parms)
        {
            var dt = GetView(parms);
            if (dt != null && dt.Rows.Count > 0)
                return dt.Rows[0];
            return null;
        }

        /// <summary>
        /// Gives the next orderID within a texture type, counted across all systems. When the type
        /// has no rows, max() yields DBNull, its ToString is empty, and the method returns 1. When
        /// the current maximum is 4, it returns 5.
        /// </summary>
        private int GetMaxTypeID(string textureType)
        {
            var sql = string.Format("select max(orderID) from {0} where textureType=@textureType", tablename);
            var plist = new List<SQLiteParameter>();
            plist.Add(new SQLiteParameter("@textureType", textureType));

            var obj = db.GetOnly(sql, plist.ToArray());
            if (!string.IsNullOrEmpty(obj.ToString()))
                return int.Parse(obj.ToString()) + 1;
            else
                return 1;
        }

        /// <summary>
        /// Finds the typeorderid for a type within a system. An empty system gives 1. If a row of
        /// the same type already has a value, that value is reused, so all rows of one type share
        /// it. Otherwise one more than the largest typeorderid in the system is returned: with type A
        /// at 1 and type B at 2, adding a new type C gives 3.
        /// </summary>
        private int GetMaxTypeOrderID(string textureType, string systemname)
        {
            var sql = string.Format("select * from {0} where systemname=@systemname", tablename);
            var plist = new List<SQLiteParameter>();
            plist.Add(new SQLiteParameter("@systemname", systemname));
            var sql2 = db.GetDataReader(sql, plist.ToArray());
            var dt = StaticHelper.dtFromReader(sql2);
            if (dt == null || dt.Rows.Count == 0)
            {
                return 1;
            }
            // The texture type is compared in memory as text, and only the first matching row is
            // consulted.
            var rows = from a in dt.AsEnumerable()
                       where a["textureType"].ToString() == textureType
                       select a;
            var row = rows.FirstOrDefault();
            if (row != null && !string.IsNullOrEmpty(row["typeorderid"].ToString()))
            {
                var typeorderid = row["typeorderid"].ToString();
                return int.Parse(typeorderid);
            }
            var rowsordered = dt.AsEnumerable().Max(a => int.Parse(a["typeorderid"].ToString()));
            return rowsordered + 1;
        }

        /// <summary>
        /// Both sort numbers are computed here and also assigned back onto the model, so after the
        /// call the caller's object holds the values that were stored. The VALUES list is
        /// positional, so the parameter order must match the table's column order.
        /// </summary>
        public bool Insert(object o)
        {
            var tex = o as TextureModel;
            var sql = string.Format("insert into {0} values (@ID,@ascriptionID,@name,@textureType,@orderID,@SystemName,@typeorderid)", tablename);
            var plist = new List<SQLiteParameter>();
            plist.Add(new SQLiteParameter("@ID", tex.ID));
            plist.Add(new SQLiteParameter("@ascriptionID", tex.ascriptionID));
            plist.Add(new SQLiteParameter("@name", tex.name));
            plist.Add(new SQLiteParameter("@textureType", tex.textureType));
            plist.Add(new SQLiteParameter("@orderID", tex.orderID = this.GetMaxTypeID(tex.textureType)));
            plist.Add(new SQLiteParameter("@SystemName", tex.systemName));
            plist.Add(new SQLiteParameter("@typeorderid", tex.typeorderid = this.GetMaxTypeOrderID(tex.textureType, tex.systemName)));
            return db.ExecuteNonQuery(sql, plist.ToArray()) > 0;
        }

        /// <summary>
        /// Overwrites every column except id with the model's current values; nothing is
        /// recomputed. The result is true only when some row has the given id.
        /// </summary>
        public bool Update(object o)
        {
            var tex = o as TextureModel;
            var sql = string.Format("update {0} set name=@name,ascriptionID=@ascriptionID,textureType=@textureType,orderid=@orderid,systemName=@systemName,typeorderid=@typeorderid where id=@id", tablename);
            var plist = new List<SQLiteParameter>();
            plist.Add(new SQLiteParameter("@ID", tex.ID));
            plist.Add(new SQLiteParameter("@ascriptionID", tex.ascriptionID));
            plist.Add(new SQLiteParameter("@name", tex.name));
            plist.Add(new SQLiteParameter("@textureType", tex.textureType));
            plist.Add(new SQLiteParameter("@orderID", tex.orderID));
            plist.Add(new SQLiteParameter("@systemName", tex.systemName));
            plist.Add(new SQLiteParameter("@typeorderid", tex.typeorderid));
            var affectedRows = db.ExecuteNonQuery(sql, plist.ToArray());
            return affectedRows > 0;
        }

        /// <summary>  
        /// 使用Sql批量导入数据  
        /// ---------------------效率很高  
        /// </summary>  
        public void BulkCopyAll(List<TextureModel> list)
        {
            var sql = string.Format("insert into tb_Texture values (@ID,@ascriptionID,@name,@textureType,@orderid,@SystemName,@typeorderid)");
            var splist = new List<SqliteHelper.SqlAndParameter>();
            splist.Add(new SqliteHelper.SqlAndParameter("delete from tb_Texture"));
            // LINQ's OrderBy is stable, so the second call makes typeorderid the primary key and
            // leaves orderID deciding ties.
            foreach (var modle in list.OrderBy(a => a.orderID).OrderBy(a => a.typeorderid))
            {
                var plist = new List<SQLiteParameter>();
                plist.Add(new SQLiteParameter("@ID", modle.ID));
                plist.Add(new SQLiteParameter("@ascriptionID", modle.ascriptionID));
                plist.Add(new SQLiteParameter("@name", modle.name));
                plist.Add(new SQLiteParameter("@textureType", modle.textureType));
                plist.Add(new SQLiteParameter("@orderid", modle.orderID));
                plist.Add(new SQLiteParameter("@SystemName", modle.systemName));
                plist.Add(new SQLiteParameter("@typeorderid", modle.typeorderid));
                splist.Add(new SqliteHelper.SqlAndParameter(sql, plist));
            }
            db.SqlBulkCopy(splist);
        }

        /// <summary>
        /// Queues one orderid update per model, matched by ID, and sends them as a single batch.
        /// Models whose ID matches no row change nothing.
        /// </summary>
        public void UpdateOrderID(params TextureModel[] list)
        {
            var splist = new List<SqliteHelper.SqlAndParameter>();
            var sql = string.Format("update {0} set orderid=@orderid where id=@id", tablename);
            foreach (var tex in list)
            {
                var plist = new List<SQLiteParameter>();
                plist.Add(new SQLiteParameter("@ID", tex.ID));
                plist.Add(new SQLiteParameter("@orderID", tex.orderID));
                splist.Add(new SqliteHelper.SqlAndParameter(sql, plist));
            }
            db.SqlBulkCopy(splist);

        }

        /// <summary>
        /// 根据类型和系统更新typeorderid
        /// </summary>
        /// <param name="list"></param>
        public void UpdateTypeOrderID(params TextureModel[] list)
        {
            var splist = new List<SqliteHelper.SqlAndParameter>();
            var sql = string.Format("update {0} set typeorderid=@typeorderid where systemname=@systemname and texturetype=@texturetype", tablename);
            for (var i = 0; i < list.Length; i++)
            {
                var tex = list[i];
                var plist = new List<SQLiteParameter>();
                plist.Add(new SQLiteParameter("@typeorderid", tex.typeorderid));
                plist.Add(new SQLiteParameter("@systemname", tex.systemName));
                plist.Add(new SQLiteParameter("@texturetype", tex.textureType));
                splist.Add(new SqliteHelper.SqlAndParameter(sql, plist));
            }
            db.SqlBulkCopy(splist);
        }

        /// <summary>
        /// Returns false when no row has the given id.
        /// </summary>
        public bool UpdateTextureNameByID(string id, string name)
        {
            var sql = string.Format("update {0} set name=@name where id=@id", tablename);
            var plist = new List<SQLiteParameter>();
            plist.Add(new SQLiteParameter("@id", id));
            plist.Add(new SQLiteParameter("@name", name));
            var i = this.db.ExecuteNonQuery(sql, plist.ToArray());
            return i > 0;
        }

        public DataTable GetSetbyTextureids(string[] textureids)
        {
            var sql = "select * from {0} where id in({1})";
            var tableid = tablename;
            var plist = new List<SQLiteParameter>();
            var names = new string[textureids.Length];
            for (var i = 0; i < textureids.Length; i++)
            {
                names[i] = "@id" + i;
                plist.Add(new SQLiteParameter(names[i], textureids[i]));
            }
            var idstr = string.Join(",", names);
            sql = string.Format(sql, tableid, idstr);
            var reader = db.GetDataReader(sql, plist.ToArray());
            return StaticHelper.dtFromReader(reader);
        }


        /// <summary>
        /// Has the same effect as UpdateOrderID: each model's orderID is written to the row with
        /// its ID, and all the statements are sent as one batch.
        /// </summary>
        public void ResetOrderID(List<TextureModel> list)
        {
            const string sql = "update {0} set orderid=@order where id=@id";
            var sql2 = string.Format(sql, tablename);
            var sarr = new List<SqliteHelper.SqlAndParameter>();
            foreach (var tex in list)
            {
                var plist = new List<SQLiteParameter>();
                plist.Add(new SQLiteParameter("@id", tex.ID));
                plist.Add(new SQLiteParameter("@order", tex.orderID));
                sarr.Add(new SqliteHelper.SqlAndParameter(sql2, plist));
            }
            this.db.SqlBulkCopy(sarr);
        }

        /// <summary>
        /// 获取所有喷洒
        /// </summary>
        /// <returns></returns>
        public DataTable[] GetSprayTables()
        {
            var dts = new DataTable[3];
            var sql = "select a.id textureid,a.name texturename,a.orderid textureorderid,b.id specificationid,b.name specificationname,b.orderid specificationorderid from tb_Texture a left join tb_Specifications b on a.id=b.textureid where a.name='喷头末端' and a.systemname='给排水' order by b.orderid;";
            var reader = db.GetDataReader(sql);
            dts[0] = StaticHelper.dtFromReader(reader);
            // Callers can tell the tables apart by TableName as well as by their position in the
            // array.
            dts[0].TableName = "喷头末端";

            sql = "select a.id textureid,a.name texturename,a.orderid textureorderid,b.id specificationid,b.name specificationname,b.orderid specificationorderid from tb_Texture a left join tb_Specifications b on a.id=b.textureid where a.name like '%(喷淋)%' and a.systemname='给排水' order by b.orderid;";
            reader = db.GetDataReader(sql);
            dts[1] = StaticHelper.dtFromReader(reader);
            dts[1].TableName = "喷淋";

            // Unlike the first two queries, this one also filters on texturetype, leaving out two
            // types even when the name matches.
            sql = "select a.id textureid,a.name texturename,a.orderid textureorderid,b.id specificationid,b.name specificationname,b.orderid specificationorderid from tb_Texture a left join tb_Specifications b on a.id=b.textureid where a.name like '管件-%' and a.systemname='给排水' and texturetype <>'洁具' and texturetype <>'消防水' order by b.orderid;";
            reader = db.GetDataReader(sql);
            dts[2] = StaticHelper.dtFromReader(reader);
            dts[2].TableName = "管件";
            return dts;
        }
    }
}
