/*
 * Keeps summary records in the tb_Summary SQLite table, sending every statement through one shared
 * SqliteHelper. GetCreateTableColumn fixes a 31-column order, and BulkCopy and AddSummary insert
 * by position with placeholders in that same order, so the three must be changed together.
 * BulkCopy replaces all rows by queuing a delete ahead of the inserts. The other methods each run
 * one parameterized statement: shifting order numbers, deleting by id, condition, system id or
 * name list, clearing codes, and reading order columns or a maximum back as a DataTable or scalar.
 * CkNull turns null fields into database nulls before they are bound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SQLite;

namespace ALRELIN._0._1
{
    public class SummaryDal
    {
        /// <summary>
        /// Shared by every method here; all SQL text and parameters are handed to it, and the table
        /// name always comes from SqliteHelper.enum_TableName.tb_Summary.
        /// </summary>
        private SqliteHelper sqliteHelper;

        /// <summary>
        /// The table is created in every file the helper is pointed at, if it is missing there.
        /// </summary>
        public SummaryDal()
        {
            sqliteHelper = SqliteHelper.Instance;
            sqliteHelper.AgainLoad += CreateTable;
            sqliteHelper.OnAgainLoad();
        }

        /// <summary>
        /// 全部记录
        /// </summary>
        public DataTable GetSet()
        {
            var reader = sqliteHelper.GetDataReader(string.Format("select * from {0}", SqliteHelper.enum_TableName.tb_Summary));
            return reader.ReaderToDataTable();
        }

        /// <summary>
        /// 是否有记录
        /// </summary>
        public bool ExistsData()
        {
            var obj = sqliteHelper.GetOnly(string.Format("select count(1) from {0}", SqliteHelper.enum_TableName.tb_Summary));
            return int.Parse(obj.ToString()) > 0;
        }

        /// <summary>
        /// Builds tb_Summary from the column definitions returned by GetCreateTableColumn.
        /// </summary>
        private void CreateTable()
        {
            sqliteHelper.CreateTable(SqliteHelper.enum_TableName.tb_Summary, GetCreateTableColumn());
        }
        /// <summary>
        /// Each entry is name, type and size, and the list order becomes the table's column order.
        /// The inserts in BulkCopy and AddSummary name no columns, so their 31 placeholders bind to
        /// these positions: adding, removing or reordering an entry here without matching the
        /// inserts shifts values into the wrong columns.
        /// </summary>
        private string[][] GetCreateTableColumn()
        {
            List<string[]> columnList = new List<string[]>();
            columnList.Add(new string[] { "ID", "varchar", "(36)" });
            columnList.Add(new string[] { "originalorderid", "varchar", "(8)" });
            columnList.Add(new string[] { "orderid", "varchar", "(8)" });
            columnList.Add(new string[] { "originalname", "varchar", "(200)" });
            columnList.Add(new string[] { "engineeringquantity", "varchar", "(200)" });
            columnList.Add(new string[] { "code", "varchar", "(200)" });
            columnList.Add(new string[] { "summaryname", "varchar", "(2000)" });
            columnList.Add(new string[] { "summaryquantity", "varchar", "(200)" });
            columnList.Add(new string[] { "price", "varchar", "(200)" });
            columnList.Add(new string[] { "reconciliationsquantity", "varchar", "(200)" });
            columnList.Add(new string[] { "reconciliationotherorderid", "varchar", "(8)" });
            columnList.Add(new string[] { "reconciliationothername", "varchar", "(2000)" });
            columnList.Add(new string[] { "reconciliationothersquantity", "varchar", "(200)" });
            columnList.Add(new string[] { "differencesquantity", "varchar", "(200)" });
            columnList.Add(new string[] { "differencesquantitypercentage", "varchar", "(200)" });
            columnList.Add(new string[] { "confirmationsquantity", "varchar", "(200)" });
            columnList.Add(new string[] { "notsummaryname", "varchar", "(2000)" });
            columnList.Add(new string[] { "notsummaryquantity", "varchar", "(200)" });
            columnList.Add(new string[] { "subsectionname1", "varchar", "(2000)" });
            columnList.Add(new string[] { "subsectionquantity1", "varchar", "(200)" });
            columnList.Add(new string[] { "subsectionname2", "varchar", "(2000)" });
            columnList.Add(new string[] { "subsectionquantity2", "varchar", "(200)" });
            columnList.Add(new string[] { "subsectionname3", "varchar", "(2000)" });
            columnList.Add(new string[] { "subsectionquantity3", "varchar", "(200)" });
            columnList.Add(new string[] { "remark", "varchar", "(2000)" });
            columnList.Add(new string[] { "showmsg", "varchar", "(2000)" });
            columnList.Add(new string[] { "systemids", "varchar", "(20000)" });
            // The only non-text column; it receives the value produced by sm.sign.BinarySerialize() in both
            // insert paths.
            columnList.Add(new string[] { "sign", "blob", "(1024)" });
            columnList.Add(new string[] { "systemtype", "varchar", "(2000)" });
            columnList.Add(new string[] { "datatype", "varchar", "(2000)" });
            columnList.Add(new string[] { "datasourceids", "varchar", "(20000)" });
            return columnList.ToArray();
        }

        /// <summary>
        /// Replaces the whole table with Lists: one delete-all statement followed by one insert per
        /// model, handed to SqlBulkCopy together. An empty list leaves the table empty, and a list
        /// of three models queues four statements.
        /// </summary>
        public void BulkCopy(List<SummaryModel> Lists)
        {
            List<SqliteHelper.SqlAndParameter> sqlAndParameterList = new List<SqliteHelper.SqlAndParameter>();
            string stringdel = string.Format("delete from {0}", SqliteHelper.enum_TableName.tb_Summary);
            // The delete is queued first so it runs before the inserts; placed after them, it
            // would remove the rows just added.
            sqlAndParameterList.Add(new SqliteHelper.SqlAndParameter(stringdel));
            // Values are bound by position, so this placeholder order must follow
            // GetCreateTableColumn exactly.
            string String1 = string.Format(@"insert into {0} values(@ID,@originalorderid,@orderid,@originalname,@engineeringquantity,@code,@summaryname,@summaryquantity,@price,@reconciliationsquantity,@reconciliationotherorderid,@reconciliationothername,@reconciliationothersquantity,@differencesquantity,@differencesquantitypercentage,@confirmationsquantity,@notsummaryname,@notsummaryquantity,@subsectionname1,@subsectionquantity1,@subsectionname2,@subsectionquantity2,@subsectionname3,@subsectionquantity3,@remark,@showmsg,@systemids,@sign,@systemtype,@datatype,@datasourceids)"
                        , SqliteHelper.enum_TableName.tb_Summary);
            // A fresh parameter array is built for each model because the same SQL text is queued
            // once per row, with that row's values.
            foreach (SummaryModel sm in Lists)
            {
                // Every field except ID and sign goes through CkNull, so a null property is stored
                // as a database NULL; ID is bound as it stands.
                SQLiteParameter[] SQLiteParameterList = new SQLiteParameter[]{
                            new SQLiteParameter("@ID",sm.ID),
                            new SQLiteParameter("@originalorderid",CkNull(sm.originalorderid)),
                            new SQLiteParameter("@orderid", CkNull(sm.orderid)),
                            new SQLiteParameter("@originalname", CkNull(sm.originalname)),
                            new SQLiteParameter("@engineeringquantity", CkNull(sm.engineeringquantity)),
                            new SQLiteParameter("@code", CkNull(sm.code)),
                            new SQLiteParameter("@summaryname", CkNull(sm.summaryname)),
                            new SQLiteParameter("@summaryquantity", CkNull(sm.summaryquantity)),
                            new SQLiteParameter("@price", CkNull(sm.price)),
                            new SQLiteParameter("@reconciliationsquantity", CkNull(sm.reconciliationsquantity)),
                            new SQLiteParameter("@reconciliationotherorderid", CkNull(sm.reconciliationotherorderid)),
                            new SQLiteParameter("@reconciliationothername", CkNull(sm.reconciliationothername)),
                            new SQLiteParameter("@reconciliationothersquantity", CkNull(sm.reconciliationothersquantity)),
                            new SQLiteParameter("@differencesquantity", CkNull(sm.differencesquantity)),
                            new SQLiteParameter("@differencesquantitypercentage", CkNull(sm.differencesquantitypercentage)),
                            new SQLiteParameter("@confirmationsquantity", CkNull(sm.confirmationsquantity)),
                            new SQLiteParameter("@notsummaryname", CkNull(sm.notsummaryname)),
                            new SQLiteParameter("@notsummaryquantity", CkNull(sm.notsummaryquantity)),
                            new SQLiteParameter("@subsectionname1", CkNull(sm.subsectionname1)),
                            new SQLiteParameter("@subsectionquantity1", CkNull(sm.subsectionquantity1)),
                            new SQLiteParameter("@subsectionname2", CkNull(sm.subsectionname2)),
                            new SQLiteParameter("@subsectionquantity2", CkNull(sm.subsectionquantity2)),
                            new SQLiteParameter("@subsectionname3", CkNull(sm.subsectionname3)),
                            new SQLiteParameter("@subsectionquantity3", CkNull(sm.subsectionquantity3)),
                            new SQLiteParameter("@remark", CkNull(sm.remark)),
                            new SQLiteParameter("@showmsg", CkNull(sm.showmsg)),
                            new SQLiteParameter("@systemids", CkNull(sm.systemids)),
                            new SQLiteParameter("@sign", sm.sign.BinarySerialize()),
                            new SQLiteParameter("@systemtype", CkNull(sm.systemtype)),
                            new SQLiteParameter("@datatype", CkNull(sm.datatype)),
                            new SQLiteParameter("@datasourceids", CkNull(sm.datasourceids))
                        };
                sqlAndParameterList.Add(new SqliteHelper.SqlAndParameter(String1, SQLiteParameterList.ToList()));
            }
            sqliteHelper.SqlBulkCopy(sqlAndParameterList);
        }
        /// <summary>
        /// Inserts a single row immediately, with the same positional binding as BulkCopy but
        /// without clearing the table first.
        /// </summary>
        public void AddSummary(SummaryModel sm)
        {
            string json = string.Format(@"insert into {0} values(@ID,@originalorderid,@orderid,@originalname,@engineeringquantity,@code,@summaryname,@summaryquantity,@price,@reconciliationsquantity,@reconciliationotherorderid,@reconciliationothername,@reconciliationothersquantity,@differencesquantity,@differencesquantitypercentage,@confirmationsquantity,@notsummaryname,@notsummaryquantity,@subsectionname1,@subsectionquantity1,@subsectionname2,@subsectionquantity2,@subsectionname3,@subsectionquantity3,@remark,@showmsg,@systemids,@sign,@systemtype,@datatype,@datasourceids)"
                            , SqliteHelper.enum_TableName.tb_Summary);
            SQLiteParameter[] SQLiteParameterList = new SQLiteParameter[]{
                            new SQLiteParameter("@ID",sm.ID),
                            new SQLiteParameter("@originalorderid",CkNull(sm.originalorderid)),
                            new SQLiteParameter("@orderid", CkNull(sm.orderid)),
                            new SQLiteParameter("@originalname", CkNull(sm.originalname)),
                            new SQLiteParameter("@engineeringquantity", CkNull(sm.engineeringquantity)),
                            new SQLiteParameter("@code", CkNull(sm.code)),
                            new SQLiteParameter("@summaryname", CkNull(sm.summaryname)),
                            new SQLiteParameter("@summaryquantity", CkNull(sm.summaryquantity)),
                            new SQLiteParameter("@price", CkNull(sm.price)),
                            new SQLiteParameter("@reconciliationsquantity", CkNull(sm.reconciliationsquantity)),
                            new SQLiteParameter("@reconciliationotherorderid", CkNull(sm.reconciliationotherorderid)),
                            new SQLiteParameter("@reconciliationothername", CkNull(sm.reconciliationothername)),
                            new SQLiteParameter("@reconciliationothersquantity", CkNull(sm.reconciliationothersquantity)),
                            new SQLiteParameter("@differencesquantity", CkNull(sm.differencesquantity)),
                            new SQLiteParameter("@differencesquantitypercentage", CkNull(sm.differencesquantitypercentage)),
                            new SQLiteParameter("@confirmationsquantity", CkNull(sm.confirmationsquantity)),
                            new SQLiteParameter("@notsummaryname", CkNull(sm.notsummaryname)),
                            new SQLiteParameter("@notsummaryquantity", CkNull(sm.notsummaryquantity)),
                            new SQLiteParameter("@subsectionname1", CkNull(sm.subsectionname1)),
                            new SQLiteParameter("@subsectionquantity1", CkNull(sm.subsectionquantity1)),
                            new SQLiteParameter("@subsectionname2", CkNull(sm.subsectionname2)),
                            new SQLiteParameter("@subsectionquantity2", CkNull(sm.subsectionquantity2)),
                            new SQLiteParameter("@subsectionname3", CkNull(sm.subsectionname3)),
                            new SQLiteParameter("@subsectionquantity3", CkNull(sm.subsectionquantity3)),
                            new SQLiteParameter("@remark", CkNull(sm.remark)),
                            new SQLiteParameter("@showmsg", CkNull(sm.showmsg)),
                            new SQLiteParameter("@systemids", CkNull(sm.systemids)),
                            new SQLiteParameter("@sign", sm.sign.BinarySerialize()),
                            new SQLiteParameter("@systemtype", CkNull(sm.systemtype)),
                            new SQLiteParameter("@datatype", CkNull(sm.datatype)),
                            new SQLiteParameter("@datasourceids", CkNull(sm.datasourceids))
            };
            sqliteHelper.ExecuteNonQuery(json, SQLiteParameterList);
        }
        /// <summary>
        /// 按ID修改一条记录的全部列
        /// </summary>
        public void UpdateSummary(SummaryModel sm)
        {
            string json = string.Format(@"update {0} set originalorderid=@originalorderid,orderid=@orderid,originalname=@originalname,engineeringquantity=@engineeringquantity,code=@code,summaryname=@summaryname,summaryquantity=@summaryquantity,price=@price,reconciliationsquantity=@reconciliationsquantity,reconciliationotherorderid=@reconciliationotherorderid,reconciliationothername=@reconciliationothername,reconciliationothersquantity=@reconciliationothersquantity,differencesquantity=@differencesquantity,differencesquantitypercentage=@differencesquantitypercentage,confirmationsquantity=@confirmationsquantity,notsummaryname=@notsummaryname,notsummaryquantity=@notsummaryquantity,subsectionname1=@subsectionname1,subsectionquantity1=@subsectionquantity1,subsectionname2=@subsectionname2,subsectionquantity2=@subsectionquantity2,subsectionname3=@subsectionname3,subsectionquantity3=@subsectionquantity3,remark=@remark,showmsg=@showmsg,systemids=@systemids,sign=@sign,systemtype=@systemtype,datatype=@datatype,datasourceids=@datasourceids where ID=@ID"
                            , SqliteHelper.enum_TableName.tb_Summary);
            SQLiteParameter[] SQLiteParameterList = new SQLiteParameter[]{
                            new SQLiteParameter("@ID",sm.ID),
                            new SQLiteParameter("@originalorderid",CkNull(sm.originalorderid)),
                            new SQLiteParameter("@orderid", CkNull(sm.orderid)),
                            new SQLiteParameter("@originalname", CkNull(sm.originalname)),
                            new SQLiteParameter("@engineeringquantity", CkNull(sm.engineeringquantity)),
                            new SQLiteParameter("@code", CkNull(sm.code)),
                            new SQLiteParameter("@summaryname", CkNull(sm.summaryname)),
                            new SQLiteParameter("@summaryquantity", CkNull(sm.summaryquantity)),
                            new SQLiteParameter("@price", CkNull(sm.price)),
                            new SQLiteParameter("@reconciliationsquantity", CkNull(sm.reconciliationsquantity)),
                            new SQLiteParameter("@reconciliationotherorderid", CkNull(sm.reconciliationotherorderid)),
                            new SQLiteParameter("@reconciliationothername", CkNull(sm.reconciliationothername)),
                            new SQLiteParameter("@reconciliationothersquantity", CkNull(sm.reconciliationothersquantity)),
                            new SQLiteParameter("@differencesquantity", CkNull(sm.differencesquantity)),
                            new SQLiteParameter("@differencesquantitypercentage", CkNull(sm.differencesquantitypercentage)),
                            new SQLiteParameter("@confirmationsquantity", CkNull(sm.confirmationsquantity)),
                            new SQLiteParameter("@notsummaryname", CkNull(sm.notsummaryname)),
                            new SQLiteParameter("@notsummaryquantity", CkNull(sm.notsummaryquantity)),
                            new SQLiteParameter("@subsectionname1", CkNull(sm.subsectionname1)),
                            new SQLiteParameter("@subsectionquantity1", CkNull(sm.subsectionquantity1)),
                            new SQLiteParameter("@subsectionname2", CkNull(sm.subsectionname2)),
                            new SQLiteParameter("@subsectionquantity2", CkNull(sm.subsectionquantity2)),
                            new SQLiteParameter("@subsectionname3", CkNull(sm.subsectionname3)),
                            new SQLiteParameter("@subsectionquantity3", CkNull(sm.subsectionquantity3)),
                            new SQLiteParameter("@remark", CkNull(sm.remark)),
                            new SQLiteParameter("@showmsg", CkNull(sm.showmsg)),
                            new SQLiteParameter("@systemids", CkNull(sm.systemids)),
                            new SQLiteParameter("@sign", sm.sign.BinarySerialize()),
                            new SQLiteParameter("@systemtype", CkNull(sm.systemtype)),
                            new SQLiteParameter("@datatype", CkNull(sm.datatype)),
                            new SQLiteParameter("@datasourceids", CkNull(sm.datasourceids))
            };
            sqliteHelper.ExecuteNonQuery(json, SQLiteParameterList);
        }
        /// <summary>
        /// Adds one to both originalorderid and orderid in every row whose originalorderid is at or
        /// above the given value. For example, rows with 3, 4 and 5 and an argument of "4" become
        /// 3, 5 and 6, leaving 4 unused. The columns are varchar, so both sides are cast to integers
        /// for the comparison, making 10 count as above 4; the +1 is also computed numerically and
        /// stored back.
        /// </summary>
        public void UpdateOrderID(string OriginalorderID)
        {
            string strGetOnly = @"update {0} set originalorderid=originalorderid+1,orderid=orderid+1 where cast(originalorderid as integer)>=cast(@originalorderid as integer)";
            strGetOnly = string.Format(strGetOnly, SqliteHelper.enum_TableName.tb_Summary);
            sqliteHelper.ExecuteNonQuery(strGetOnly, new SQLiteParameter("@originalorderid", OriginalorderID));
        }
        public void DeleteSummary(params string[] ids)
        {
            List<SQLiteParameter> idParameters = new List<SQLiteParameter>();
            List<string> idNames = new List<string>();
            for (int i = 0; i < ids.Length; i++)
            {
                string idName = "@id" + i;
                idNames.Add(idName);
                idParameters.Add(new SQLiteParameter(idName, ids[i]));
            }
            // With no ids, "in ()" would not be valid SQL, so an empty-string literal is used
            // instead; the statement then removes only rows whose id is the empty string.
            if (idNames.Count == 0)
                idNames.Add("''");
            string delStr = @"delete from {0} where id in ({1})";
            delStr = string.Format(delStr, SqliteHelper.enum_TableName.tb_Summary, string.Join(",", idNames));
            sqliteHelper.ExecuteNonQuery(delStr, idParameters.ToArray());
        }
        /// <summary>
        /// Maps a null reference to DBNull.Value, the ADO.NET value for SQL NULL; any other value
        /// is returned unchanged.
        /// </summary>
        private object CkNull(object o)
        {
            object o2;
            if (o == null)
                o2 = DBNull.Value;
            else
                o2 = o;
            return o2;
        }
        /// <summary>
        /// Removes every row whose thatname is an empty string or NULL; isnull is SQLite's postfix
        /// form of IS NULL.
        /// </summary>
        public void DeleteEmpty()
        {
            string strGetOnly = string.Format("delete from {0} where thatname ='' or thatname isnull", SqliteHelper.enum_TableName.tb_Summary);
            sqliteHelper.ExecuteNonQuery(strGetOnly);
        }
        /// <summary>
        /// Returns true straight away when no row has this id, so a missing row counts as success.
        /// </summary>
        public bool DeleteEmpty(string id)
        {
            List<SQLiteParameter> sQLiteParameters = new List<SQLiteParameter>();
            sQLiteParameters.Add(new SQLiteParameter("@id", id));
            string sql = "select count(1) from {0} where id=@id";
            sql = string.Format(sql, SqliteHelper.enum_TableName.tb_Summary);
            var obj = sqliteHelper.GetOnly(sql, sQLiteParameters.ToArray());
            var delresult = int.Parse(obj.ToString()) == 0;
            if (delresult)
            {
                return true;
            }
            // Deletes the row only when thissum is NULL, thisorderid is non-zero and thatorderid
            // is NULL. A NULL thisorderid fails the <>0 test, so such a row is kept. The result is
            // true only if a row was actually removed.
            sql = "Delete from tb_Summary where thissum isnull and thisorderid<>0 and thatorderid isnull and id=@id";
            var result = sqliteHelper.ExecuteNonQuery(sql, sQLiteParameters.ToArray()) > 0;
            return result;
        }
        /// <summary>
        /// Applies the same three conditions as the per-id overload, but selects rows by systemid
        /// and thisname. Returns true when at least one row was deleted.
        /// </summary>
        public bool DeleteEmpty(string systemid, string extname)
        {
            string json = $"Delete from {SqliteHelper.enum_TableName.tb_Summary} where thissum isnull and thisorderid<>0 and thatorderid isnull and systemid=@systemid and thisname=@extname";
            List<SQLiteParameter> SQLiteParameterList = new List<SQLiteParameter>();
            SQLiteParameterList.Add(
                new SQLiteParameter("@systemid", systemid)
            );
            SQLiteParameterList.Add(
                new SQLiteParameter("@extname", extname)
            );
            bool result = sqliteHelper.ExecuteNonQuery(json, SQLiteParameterList.ToArray()) > 0;
            return result;
        }
        /// <summary>
        /// Deletes every row whose comma-separated systemids list holds systemid as a whole id, so
        /// "12" matches "12" and "3,12,5" but not "120"; SQLite's LIKE ignores ASCII case. A null
        /// argument becomes an empty string, which matches only rows with an empty id in the list.
        /// </summary>
        public bool DeleteSystem(string systemid)
        {
            string json = @"Delete from {0} where ',' || systemids || ',' like '%,' || @systemid || ',%'";
            json = string.Format(json, SqliteHelper.enum_TableName.tb_Summary);
            bool result = sqliteHelper.ExecuteNonQuery(json, new SQLiteParameter("@systemid", systemid ?? string.Empty)) > 0;
            return result;
        }
        /// <summary>
        /// Empties the table unconditionally, passing no parameters.
        /// </summary>
        public void Clear()
        {
            string ProjectRowDeleteStr = @"delete from {0}";
            ProjectRowDeleteStr = string.Format(ProjectRowDeleteStr, SqliteHelper.enum_TableName.tb_Summary);
            sqliteHelper.ExecuteNonQuery(ProjectRowDeleteStr, null);
        }


        /// <summary>
        /// max() over an empty table yields NULL, and the scalar is returned without conversion, so
        /// callers must handle a null or DBNull result as well as a number.
        /// </summary>
        public object GetMaxGroupID()
        {
            string GetMaxGroupIDsql = string.Format("select max(groupid) from {0};", SqliteHelper.enum_TableName.tb_Summary);
            var obj = sqliteHelper.GetOnly(GetMaxGroupIDsql, null);
            return obj;
        }
        /// <summary>
        /// 返回某张表里面的所有组orderid和与其相反的两组orderid
        /// </summary>
        /// <returns></returns>
        public DataTable Getthisorderidsandthatorderids()
        {
            // Reads both columns from every row, with no filter or ordering: a row's own order
            // number (序号) as thisorderid and the other unit's (B单位序号) as thatorderid.
            var strsql = $"select orderid thisorderid,reconciliationotherorderid thatorderid from {SqliteHelper.enum_TableName.tb_Summary}";
            var sqlite = sqliteHelper.GetDataReader(strsql);
            var dt = sqlite.ReaderToDataTable();
            return dt;
        }

        /// <summary>
        /// Builds one delete whose where clause starts with "1 = 0", so each key's group can be
        /// appended with a leading " or". An empty dictionary therefore deletes nothing. Each
        /// group tests systemids against the key and originalname against that key's list, and a
        /// row is deleted when it meets any one group.
        /// </summary>
        internal void Updatepredefinedcorrespondencesql(Dictionary<string, List<string>> dicpredefinedcorrespondence)
        {
            string strsql = $"delete from {SqliteHelper.enum_TableName.tb_Summary} where 1 = 0";
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            int index = 0;
            foreach (var kvp in dicpredefinedcorrespondence)
            {
                // The running index keeps parameter names unique across keys. For example, key
                // "S1" with names "a" and "b" at index 0 gives "or (systemids =@systemids0  and
                // originalname in(@originalname0_0,@originalname0_1))".
                string keyName = "@systemids" + index;
                parameterList.Add(new SQLiteParameter(keyName, kvp.Key));
                List<string> valueNames = new List<string>();
                for (int i = 0; i < kvp.Value.Count; i++)
                {
                    string valueName = "@originalname" + index + "_" + i;
                    valueNames.Add(valueName);
                    parameterList.Add(new SQLiteParameter(valueName, kvp.Value[i]));
                }
                // An empty name list would produce "in()", so an empty-string literal stands in;
                // that group then matches only rows whose originalname is the empty string.
                if (valueNames.Count == 0)
                    valueNames.Add("''");
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(" or (");
                stringBuilder.AppendFormat("systemids ={0} ", keyName);
                stringBuilder.AppendFormat(" and originalname in({0})", string.Join(",", valueNames));
                stringBuilder.Append(")");
                strsql += stringBuilder.ToString();
                index++;
            }

            sqliteHelper.ExecuteNonQuery(strsql, parameterList.ToArray());
        }

        /// <summary>
        /// Sets code to NULL in every row and keeps all other columns.
        /// </summary>
        internal void Cancelcorrespondencesql()
        {
            string strsql = $"update {SqliteHelper.enum_TableName.tb_Summary} set code=null";

            sqliteHelper.ExecuteNonQuery(strsql);
        }
    }
}
