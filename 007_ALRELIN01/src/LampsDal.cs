/*
 * Stores and reads each device's lamp grid in SQLite through the SqliteHelper held in helper. Column
 * definitions, rows and cells live in tb_LampsColumn, tb_LampsRow and tb_LampsCells, each filtered
 * by SystemID. tb_Lamps holds one serialized blob of a whole LampsModel list per SystemID. Readers
 * load a table into a DataTable via StaticHelper.ExecuteDataTable and map each record onto the
 * LampsModel constructor overload for that kind of entry. Single inserts look up the key first and
 * report true if it is already there; deleting a row renumbers the later rows and cells to close
 * the gap.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 地区数据庫操作
    /// </summary>
    public class LampsDal
    {
        /// <summary>
        /// 数据庫操作 单例
        /// </summary>
        SqliteHelper helper;

        /// <summary>
        /// The table is created in every file the helper is pointed at, if it is missing there.
        /// </summary>
        public LampsDal()
        {
            helper = SqliteHelper.Instance;
            helper.AgainLoad += CreateTable;
            helper.OnAgainLoad();
        }

        /// <summary>
        /// 建表
        /// </summary>
        private void CreateTable()
        {
            helper.CreateTable(SqliteHelper.enum_TableName.tb_Lamps, CreateTables());
        }

        /// <summary>
        /// 建表格式
        /// </summary>
        /// <returns></returns>
        private string[][] CreateTables()
        {
            // Each entry is a {name, type, size} triple: SystemID as varchar(36) and the
            // serialized lamp list as a blob sized 102400; the positional insert in
            // SerializableBySystemID expects SystemID first and lamps second.
            List<string[]> lt = new List<string[]>();

            string[] s0 = new string[] { "SystemID", "varchar", "(36)" };
            lt.Add(s0);

            string[] s1 = new string[] { "lamps", "blob", "(102400)" };
            lt.Add(s1);

            helper.CreateTable(SqliteHelper.enum_TableName.tb_Lamps, lt.ToArray());

            return lt.ToArray();
        }

        /// <summary>
        /// 获取设备表内容
        /// </summary>
        /// <returns></returns>
        public DataTable GetSet()
        {
            // No filter parameters are passed here, unlike the other readers, which pass SystemID.
            SQLiteDataReader dr = helper.GetDataReader(SqliteHelper.enum_TableName.tb_Lamps, new Parameter[] { });
            DataTable dt = StaticHelper.ExecuteDataTable(dr);
            return dt;
        }

        /// <summary>
        /// 设备是否存在
        /// </summary>
        /// <param name="systemID">设备ID</param>
        /// <returns></returns>
        public bool IsExists(string systemID)
        {
            string sql = string.Format("select count(1) from {0} where systemid=@systemid", SqliteHelper.enum_TableName.tb_Lamps);
            List<SQLiteParameter> lt = new List<SQLiteParameter>();

            lt.Add(new SQLiteParameter("systemid", systemID));

            // GetOnly returns the scalar count, which is turned into text and parsed back, so its
            // string form must be an integer.
            var colum = int.Parse(helper.GetOnly(sql, lt.ToArray()).ToString());

            bool isb = colum > 0;
            return isb;
        }

        /// <summary>
        /// 按设备id获取表头格式
        /// </summary>
        /// <param name="systemID">设备ID</param>
        /// <returns></returns>
        public List<LampsModel> GetColumns(string systemID)
        {
            List<LampsModel> lt = new List<LampsModel>();

            // When the helper reports that tb_LampsColumn is absent, an empty list is returned
            // without querying it.
            if (!helper.IsExists(SqliteHelper.enum_TableName.tb_LampsColumn))
                return lt;

            SQLiteDataReader dr = helper.GetDataReader(SqliteHelper.enum_TableName.tb_LampsColumn, new Parameter[] { new Parameter("SystemID", systemID) });
            DataTable dt = StaticHelper.ExecuteDataTable(dr);

            if (dt == null || dt.Rows == null)
                return lt;

            foreach (DataRow dw in dt.Rows)
            {
                // The int casts unbox directly, so columnIndex must come back as Int32; ColumnTag
                // goes through StaticHelper.ConvertByte, the helper that also turns the lamp list
                // into a blob in SerializableBySystemID.
                LampsModel RFIDs = new LampsModel(systemID, dw["columnName"].ToString(), dw["columnType"].ToString(), (int)dw["columnIndex"], StaticHelper.ConvertByte(dw["ColumnTag"]));
                lt.Add(RFIDs);
            }

            return lt;
        }

        /// <summary>
        /// 添加行
        /// </summary>
        /// <param name="model">数据包</param>
        /// <returns></returns>
        public bool AddRow(LampsModel model)
        {
            // A row is keyed by SystemID plus rowindex; if one already exists nothing is written
            // and true is returned, so the stored rowtag is kept, not replaced.
            bool fext = helper.IsExists(SqliteHelper.enum_TableName.tb_LampsRow, new Parameter[] { new Parameter("SystemID", model.SystemID), new Parameter("rowindex", model.rowindex) });
            if (fext)
                return true;

            // Values are positional, so tb_LampsRow must have the columns SystemID, rowindex and
            // rowtag in that order.
            string sql = string.Format("insert into {0} values(@SystemID,@rowindex,@rowtag)", SqliteHelper.enum_TableName.tb_LampsRow);

            List<SQLiteParameter> lt = new List<SQLiteParameter>();
            lt.Add(new SQLiteParameter("SystemID", model.SystemID));
            lt.Add(new SQLiteParameter("rowindex", model.rowindex));
            lt.Add(new SQLiteParameter("rowtag", model.rowtag));

            // True only when the insert affected at least one record.
            bool reb = helper.ExecuteNonQuery(sql,lt.ToArray()) > 0;
            return reb;
        }

        /// <summary>
        /// 删除行
        /// </summary>
        /// <param name="systemID">设备ID</param>
        /// <param name="rowindex">行号</param>
        /// <returns>true</returns>
        public bool DeleteRow(string systemID,int rowindex)
        {
            // The same parameter list serves all four statements below.
            List<SQLiteParameter> lt = new List<SQLiteParameter>();
            lt.Add(new SQLiteParameter("@SystemID", systemID));
            lt.Add(new SQLiteParameter("@rowIndex", rowindex));

            //删除内容
            string sql = string.Format("delete from {0} where SystemID=@SystemID and rowindex=@rowindex", SqliteHelper.enum_TableName.tb_LampsRow);
            // The delete must come before the shift: shifting first would move row rowindex+1 down
            // onto rowindex, and the delete would then remove it instead. Example: with rows
            // 0,1,2,3 and rowindex 1, row 1 is deleted and rows 2 and 3 then become 1 and 2.
            int iint = helper.ExecuteNonQuery(sql, lt.ToArray());

            // The removed row's cells go too, before their own shift, for the same reason.
            sql = string.Format("delete from {0} where SystemID=@SystemID and rowindex=@rowindex", SqliteHelper.enum_TableName.tb_LampsCells);
            helper.ExecuteNonQuery(sql, lt.ToArray());

            //修改内容号索引
            sql = string.Format("update {0} set rowindex=rowindex-1 where SystemID=@SystemID and rowindex>@rowindex", SqliteHelper.enum_TableName.tb_LampsRow);
            // Only rows above the deleted index move down by one, so lower rows keep their
            // numbers.
            helper.ExecuteNonQuery(sql, lt.ToArray());

            sql = string.Format("update {0} set rowindex=rowindex-1 where SystemID=@SystemID and rowindex>@rowindex", SqliteHelper.enum_TableName.tb_LampsCells);
            // Cells get the same shift, so each cell's rowindex still matches its row.
            helper.ExecuteNonQuery(sql, lt.ToArray());

            // Returns true whatever number of records the statements affected.
            return true;
        }

        /// <summary>
        /// 按系统id获取行包
        /// </summary>
        /// <param name="systemID">系统ID</param>
        /// <returns>行包表</returns>
        public List<LampsModel> GetRows(string systemID)
        {
            List<LampsModel> lt = new List<LampsModel>();
            // Same guard as in GetColumns: if the helper reports no tb_LampsRow, an empty list is
            // returned.
            bool fsb = helper.IsExists(SqliteHelper.enum_TableName.tb_LampsRow);
            if (!fsb)
                return lt;

            SQLiteDataReader dr = helper.GetDataReader(SqliteHelper.enum_TableName.tb_LampsRow, new Parameter[] { new Parameter("SystemID", systemID) });

            DataTable dt = StaticHelper.ExecuteDataTable(dr);

            bool fsb1 = dt != null && dt.Rows != null;
            if (!fsb1)
                return lt;

            foreach (DataRow dw in dt.Rows)
            {
                // This constructor overload builds a row entry from rowIndex and the converted
                // rowTag bytes; rowIndex must come back as Int32 for the unbox cast.
                LampsModel RFIDs = new LampsModel(systemID, (int)dw["rowIndex"], StaticHelper.ConvertByte(dw["rowTag"]));
                lt.Add(RFIDs);
            }

            return lt;
        }

        public void BulkRows(List<LampsModel> values)
        {
            List<SqliteHelper.SqlAndParameter> lt = new List<SqliteHelper.SqlAndParameter>();

            // All models share one insert text, each with its own parameter list, and the whole
            // batch goes to SqlBulkCopy in one call. Unlike AddRow, nothing checks for an existing
            // row first, and an empty list sends an empty batch.
            string sql = string.Format("insert into {0} values(@SystemID,@Rowindex,@RowTag)", SqliteHelper.enum_TableName.tb_LampsRow);
            foreach (LampsModel v in values)
            {
                List<SQLiteParameter> lt1 = new List<SQLiteParameter>();
                lt1.Add(new SQLiteParameter("@SystemID", v.SystemID));
                lt1.Add(new SQLiteParameter("@Rowindex", v.rowindex));
                lt1.Add(new SQLiteParameter("@RowTag", v.rowtag));
                lt.Add(new SqliteHelper.SqlAndParameter { AndParameter = lt1, SqlAand = sql });
            }

            helper.SqlBulkCopy(lt);
        }


        /// <summary>
        /// 添加单元格
        /// </summary>
        /// <param name="model">数据包</param>
        /// <returns></returns>
        public bool AddCell(LampsModel model)
        {
            // A cell is keyed by SystemID, rowindex and columnIndex; an existing one is left
            // untouched and reported as true.
            bool fext = helper.IsExists(SqliteHelper.enum_TableName.tb_LampsCells, new Parameter[] { new Parameter("SystemID", model.SystemID), new Parameter("rowindex", model.rowindex
                ), new Parameter("columnIndex", model.columnIndex) });
            if (fext)
                return true;

            // Positional insert: tb_LampsCells columns must run SystemID, rowindex, columnIndex,
            // cellValue, cellImage and cellTag in that order.
            string sql = string.Format("insert into {0} values(@SystemID,@rowindex,@columnIndex,@cellValue,@cellImage,@cellTag)", SqliteHelper.enum_TableName.tb_LampsCells);

            List<SQLiteParameter> lt = new List<SQLiteParameter>();
            lt.Add(new SQLiteParameter("SystemID", model.SystemID));
            lt.Add(new SQLiteParameter("rowindex", model.rowindex));
            lt.Add(new SQLiteParameter("columnIndex", model.columnIndex));
            lt.Add(new SQLiteParameter("cellValue", model.cellValue));
            lt.Add(new SQLiteParameter("cellImage", model.cellImage));
            lt.Add(new SQLiteParameter("cellTag", model.cellTag));

            bool reb = helper.ExecuteNonQuery(sql, lt.ToArray()) > 0;
            return reb;
        }

        /// <summary>
        /// 按系统id获取单元格包
        /// </summary>
        /// <param name="systemID">系统ID</param>
        /// <returns>单元格包表</returns>
        public List<LampsModel> GetCells(string systemID)
        {
            List<LampsModel> lt = new List<LampsModel>();
            bool fsb = helper.IsExists(SqliteHelper.enum_TableName.tb_LampsCells);
            if (!fsb)
                return lt;

            SQLiteDataReader dr = helper.GetDataReader(SqliteHelper.enum_TableName.tb_LampsCells, new Parameter[] { new Parameter("SystemID", systemID) });

            DataTable dt = StaticHelper.ExecuteDataTable(dr);
            if (dt == null || !(dt.Rows != null))
                return lt;

            foreach (DataRow dw in dt.Rows)
            {
                // cellValue is passed as the raw field object, while cellImage and celltag go
                // through StaticHelper.ConvertByte; both indexes must come back as Int32 for the
                // unbox casts.
                LampsModel RFIDs = new LampsModel(systemID, (int)dw["rowIndex"], (int)dw["columnIndex"], dw["CellValue"], StaticHelper.ConvertByte(dw["cellImage"]), StaticHelper.ConvertByte(dw["celltag"]));
                lt.Add(RFIDs);
            }

            return lt;
        }


        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="systemId">系统ID</param>
        /// <param name="lt">对象包</param>
        public void SerializableBySystemID(string systemId,List<LampsModel> lt)
        {
            //删除
            helper.Delete(SqliteHelper.enum_TableName.tb_Lamps, new string[2] { "SystemID", systemId });

            // The delete by SystemID just before this insert makes each call replace the device's
            // earlier record; the whole list becomes one byte array via StaticHelper.ConvertByte
            // and is stored as lamps.
            string sql = string.Format("insert into {0} values(@systemID,@lamps)", SqliteHelper.enum_TableName.tb_Lamps);
            SQLiteParameter[] lt1 = new SQLiteParameter[] { new SQLiteParameter("@systemID", systemId), new SQLiteParameter("@lamps", StaticHelper.ConvertByte(lt)) };
            int iint = helper.ExecuteNonQuery(sql, lt1);
        }

        public object GetSetBySystemID(string systemId)
        {
            // Returns the scalar lamps value as GetOnly gives it, which is the blob written by
            // SerializableBySystemID, for the caller to convert.
            string sql = string.Format("select lamps from {0} where systemid=@systemid", SqliteHelper.enum_TableName.tb_Lamps);
            SQLiteParameter[] lt1 = new SQLiteParameter[] { new SQLiteParameter("@systemID", systemId) };
            object obj = helper.GetOnly(sql, lt1);
            return obj;
        }

        /// <summary>
        /// 清空
        /// </summary>
        public bool Clear(string columStr)
        {
            // Only tb_Lamps is listed, so the device's rows, cells and columns are kept; adding a
            // table name here extends the clearing to that table.
            SqliteHelper.enum_TableName[] tes = new SqliteHelper.enum_TableName[] { 
                SqliteHelper.enum_TableName.tb_Lamps 
                    
                    };

            for (int i = 0; i < tes.Length; i++)
            {
                SqliteHelper.enum_TableName tn = tes[i];
                // Each listed table loses every record whose SystemID equals columStr; true is
                // returned whatever was deleted.
                helper.Delete(tn, new string[2] { "SystemID", columStr });
            }

            return true;
        }
    }
}
