/*
 * Reads and writes project rows in an SQLite database, joining each project to its system's name
 * and ordering values. Lookups share one base query and append optional equality filters by
 * position: system ID, then project name, then project ID. Most writes are single parameterized
 * statements whose affected-row count becomes a bool. Renaming by ID is the exception: it first
 * renames the matching water rows under the old project name and then renames the project itself.
 * Every method sends its SQL through the helper field, which the constructor points at the shared
 * project file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace ALRELIN._0._1
{
    public partial class ProjectDal
    {
        /// <summary>
        /// Runs every query and statement here; each method builds its SQL and parameter list and
        /// hands both to it.
        /// </summary>
        SqliteHelper helper;

        public ProjectDal()
        {
            helper = SqliteHelper.Instance;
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
        /// 按ID取工程行
        /// </summary>
        public DataTable GetModelByID(params string[] ids)
        {
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            string strsql = string.Format("select * from {0} where ID in({1})", SqliteHelper.enum_TableName.tb_Project, JoinParameters(ids, pams));
            SQLiteDataReader reader = helper.GetDataReader(strsql, pams.ToArray());
            return StaticHelper.ReadForDataTable(reader);
        }

        /// <summary>
        /// 新增工程
        /// </summary>
        public bool Insert(ProjectModel model)
        {
            return helper.ExecuteNonQuery(InsertSql, InsertParameters(model).ToArray()) > 0;
        }

        static readonly string InsertSql = string.Format("insert into {0} (ID,name,SystemID,SystemType,Unit,Multiple,Multiplelocation,orderID) values (@ID,@name,@SystemID,@SystemType,@Unit,@Multiple,@Multiplelocation,@orderID)", SqliteHelper.enum_TableName.tb_Project);

        static List<SQLiteParameter> InsertParameters(ProjectModel model)
        {
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            pams.Add(new SQLiteParameter("@ID", model.ID));
            pams.Add(new SQLiteParameter("@name", model.name));
            pams.Add(new SQLiteParameter("@SystemID", model.SystemID));
            pams.Add(new SQLiteParameter("@SystemType", model.systemType));
            pams.Add(new SQLiteParameter("@Unit", model.Unit));
            pams.Add(new SQLiteParameter("@Multiple", model.Multiple));
            pams.Add(new SQLiteParameter("@Multiplelocation", model.Multiplelocation));
            pams.Add(new SQLiteParameter("@orderID", model.orderID));
            return pams;
        }

        /// <summary>
        /// 批量写入工程：同ID的行先删除再插入
        /// </summary>
        public void BulkCopy(List<ProjectModel> list)
        {
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            foreach (var model in list)
            {
                transaction.Add(new SqliteHelper.SqlAndParameter(string.Format("delete from {0} where ID=@ID", SqliteHelper.enum_TableName.tb_Project), new List<SQLiteParameter> { new SQLiteParameter("@ID", model.ID) }));
                transaction.Add(new SqliteHelper.SqlAndParameter(InsertSql, InsertParameters(model)));
            }
            helper.SqlBulkCopy(transaction);
        }

        /// <summary>
        /// 批量删除工程
        /// </summary>
        public void DeleteByIDs(string[] ids)
        {
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            string strsql = string.Format("delete from {0} where ID in({1})", SqliteHelper.enum_TableName.tb_Project, JoinParameters(ids, pams));
            helper.ExecuteNonQuery(strsql, pams.ToArray());
        }

        /// <summary>
        /// 工程移到另一系统
        /// </summary>
        public void UpdateSystemID(string projectID, string newSystemID)
        {
            string strsql = string.Format("update {0} set SystemID=@SystemID where ID=@ID", SqliteHelper.enum_TableName.tb_Project);
            helper.ExecuteNonQuery(strsql, new SQLiteParameter("@ID", projectID), new SQLiteParameter("@SystemID", newSystemID));
        }

        /// <summary>
        /// 按ID的顺序重排工程序号，从 firstOrderID 起
        /// </summary>
        public void UpdateOrderID(string[] ids, int firstOrderID)
        {
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            string strsql = string.Format("update {0} set orderID=@orderID where ID=@ID", SqliteHelper.enum_TableName.tb_Project);
            foreach (var id in ids)
                transaction.Add(new SqliteHelper.SqlAndParameter(strsql, new List<SQLiteParameter> { new SQLiteParameter("@ID", id), new SQLiteParameter("@orderID", firstOrderID++) }));
            helper.SqlBulkCopy(transaction);
        }

        /// <summary>
        /// 清除附属工程规则生成的数据。ids 为系统ID或构件ID（取其所在系统），specificationIDs 为要清除的规格；
        /// 不给 ids 时清除全部附属工程的数据和工程
        /// </summary>
        public void ClearRepreject(string[] ids, string[] specificationIDs)
        {
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            var pams = new List<SQLiteParameter> { new SQLiteParameter("@name", "附属工程") };
            if (ids == null)
            {
                transaction.Add(new SqliteHelper.SqlAndParameter(string.Format("delete from {0} where ProjectName=@name", SqliteHelper.enum_TableName.tb_Water), pams));
                transaction.Add(new SqliteHelper.SqlAndParameter(string.Format("delete from {0} where name=@name", SqliteHelper.enum_TableName.tb_Project), new List<SQLiteParameter> { new SQLiteParameter("@name", "附属工程") }));
            }
            else
            {
                string idlist = JoinParameters(ids, pams);
                string strsql = string.Format("delete from {0} where ProjectName=@name and (SystemID in({1}) or SystemID in(select SystemID from {0} where ID in({1})))", SqliteHelper.enum_TableName.tb_Water, idlist);
                if (specificationIDs != null) strsql += string.Format(" and SpecificationsID in({0})", JoinParameters(specificationIDs, pams));
                transaction.Add(new SqliteHelper.SqlAndParameter(strsql, pams));
            }
            helper.SqlBulkCopy(transaction);
        }

        /// <summary>
        /// Returns all matching rows, possibly none. Arguments are positional: system ID, project
        /// name, project ID. For example, GetSet("3", null, "7") filters on SystemID 3 and ID 7 and
        /// skips the name.
        /// </summary>
        public DataTable GetSet(params string[] str)
        {
            // The left join keeps projects whose system row is missing, with SystemName,
            // systemtypeid and systemorderid then null. The where 1=1 lets each filter be appended
            // as " and ..." without checking whether it is the first.
            string strsql = string.Format("select p.*, s.name SystemName,s.systemtypeorderid systemtypeid,s.orderid systemorderid from tb_Project p left join tb_System s on p.systemid=s.id where 1=1"
                , SqliteHelper.enum_TableName.tb_Water
                , SqliteHelper.enum_TableName.tb_Project);
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            // The system ID filter is added whenever a first argument is given, even a null one;
            // in SQL an = comparison with null matches no rows, so the result is then empty.
            if (str.Length > 0)
            {
                pams.Add(new SQLiteParameter("SystemID", str[0]));
                strsql = strsql + " and p.SystemID=@SystemID";
            }
            if (str.Length > 1)
            {
                // Unlike the system ID, the name and ID are skipped when null, so callers can pass
                // null to leave a position out.
                if (str[1] != null)
                {
                    pams.Add(new SQLiteParameter("ProjectName", str[1]));
                    strsql = strsql + " and p.name=@ProjectName";
                }
            }
            if (str.Length > 2)
            {
                if (str[2] != null)
                {
                    pams.Add(new SQLiteParameter("ProjectID", str[2]));
                    strsql = strsql + " and p.ID=@ProjectID";
                }
            }
            // The reader is read into a DataTable, and that table is the whole result.
            SQLiteDataReader reader = helper.GetDataReader(strsql, pams.ToArray());
            DataTable dt = StaticHelper.ReadForDataTable(reader);
            return dt;
        }

        /// <summary>
        /// Works like GetSet, but null and empty strings are skipped at every position, and only a
        /// single match counts. Zero rows or two or more rows give null, so GetModel("3", "A")
        /// finds nothing if two projects in system 3 are named A.
        /// </summary>
        public DataRow GetModel(params string[] str)
        {
            string s = "select p.*, s.name SystemName,s.systemtypeorderid systemtypeid,s.orderid systemorderid from tb_Project p left join tb_System s on p.systemid=s.id where 1=1";
            string strSQL = string.Format(s
                , SqliteHelper.enum_TableName.tb_Water
                , SqliteHelper.enum_TableName.tb_Project);

            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            if (str.Length > 0)
            {
                if (!string.IsNullOrEmpty(str[0]))
                {
                    pams.Add(new SQLiteParameter("SystemID", str[0]));
                    strSQL = strSQL + " and p.SystemID=@SystemID";
                }
            }

            if (str.Length > 1)
            {
                if (!string.IsNullOrEmpty(str[1]))
                {
                    pams.Add(new SQLiteParameter("ProjectName", str[1]));
                    strSQL = strSQL + " and p.name=@ProjectName";
                }
            }

            if (str.Length > 2)
            {
                if (!string.IsNullOrEmpty(str[2]))
                {
                    pams.Add(new SQLiteParameter("ProjectID", str[2]));
                    strSQL = strSQL + " and p.ID=@ProjectID";
                }
            }
            SQLiteDataReader reader = helper.GetDataReader(strSQL, pams.ToArray());
            DataTable dt = StaticHelper.ReadForDataTable(reader);
            // A null table from the read step is treated the same as no match.
            if (dt != null)
            {
                int Count = dt.Rows.Count;
                bool success = Count == 1;
                if (success)
                {
                    DataRow dr = dt.Rows[0];
                    return dr;
                }
            }
            return null;
        }

        /// <summary>
        /// True only when exactly one tb_Project row matches the given parameters; no match and a
        /// duplicate match both give false.
        /// </summary>
        public bool Exists(params Parameter[] pms)
        {
            SQLiteDataReader reader = helper.GetDataReader(SqliteHelper.enum_TableName.tb_Project, pms);
            DataTable dt = StaticHelper.ReadForDataTable(reader);
            if (dt != null)
            {
                int Count = dt.Rows.Count;
                bool success = Count == 1;
                return success;
            }
            return false;
        }
        public bool Update(object model)
        {
            // The model must be a ProjectModel; anything else makes the cast give null, and the
            // first property read then throws NullReferenceException.
            ProjectModel justBGmodel = model as ProjectModel;
            // Rows are found by SystemID, name and SystemType, and ID is among the columns set, so
            // a row's ID can change here. True means at least one row was changed.
            string strsql = string.Format("update {0} set orderID=@orderID,ID=@ID,Multiple=@Multiple,Unit=@Unit,Multiplelocation=@Multiplelocation where SystemID=@SystemID and name=@name and SystemType=@SystemType"
                , SqliteHelper.enum_TableName.tb_Project);
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            pams.Add(new SQLiteParameter("@ID", justBGmodel.ID));
            pams.Add(new SQLiteParameter("@name", justBGmodel.name));
            pams.Add(new SQLiteParameter("@orderID", justBGmodel.orderID));
            pams.Add(new SQLiteParameter("@SystemID", justBGmodel.SystemID));
            pams.Add(new SQLiteParameter("@SystemType", justBGmodel.systemType));
            pams.Add(new SQLiteParameter("@Multiple", justBGmodel.Multiple));
            pams.Add(new SQLiteParameter("@Unit", justBGmodel.Unit));
            pams.Add(new SQLiteParameter("@Multiplelocation", justBGmodel.Multiplelocation));
            bool success = helper.ExecuteNonQuery(strsql, pams.ToArray()) > 0;
            return success;
        }


        public bool UpdateWeakCurrent(object model)
        {
            // Changes only the multiple, unit and multiple location of the one project found by
            // its ID; order and name stay as they are.
            ProjectModel justBGmodel = model as ProjectModel;
            string strsql = string.Format("update {0} set Multiple=@Multiple,Unit=@Unit,Multiplelocation=@Multiplelocation where  id=@id"
                , SqliteHelper.enum_TableName.tb_Project);
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            pams.Add(new SQLiteParameter("@ID", justBGmodel.ID));
            pams.Add(new SQLiteParameter("@Multiple", justBGmodel.Multiple));
            pams.Add(new SQLiteParameter("@Multiplelocation", justBGmodel.Multiplelocation));
            pams.Add(new SQLiteParameter("@Unit", justBGmodel.Unit));
            bool success = helper.ExecuteNonQuery(strsql, pams.ToArray()) > 0;
            return success;
        }


        #region 修改工程名
        /// <summary>
        /// 修改工程名
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public bool Update(string ID, string newName)
        {
            // Rows for the project are read before any update, so each row still carries the old
            // name that is used to find its water records.
            var list = GetModelByID(new string[] { ID });
            Console.WriteLine(BllInstance.Waterbll);
            string strSQL;
            List<SQLiteParameter> pms = null;


            // Each water row whose systemid and projectname equal a project row's old values takes
            // the new name; with no project rows, no water rows change.
            foreach (DataRow dr in list.Rows)
            {
                pms = new List<SQLiteParameter>();
                pms.Add(new SQLiteParameter("newname", newName));
                pms.Add(new SQLiteParameter("systemid", dr["systemid"]));
                pms.Add(new SQLiteParameter("projectname", dr["name"]));
                strSQL = string.Format("update {0} set projectname=@newname where systemid=@systemid and projectname=@projectname"
                   , SqliteHelper.enum_TableName.tb_Water);
                helper.ExecuteNonQuery(strSQL, pms.ToArray());
            }



            // The project row is renamed last, after its water rows.
            pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("ID", ID));
            pms.Add(new SQLiteParameter("newname", newName));
            strSQL = string.Format("update {0} set name=@newname where ID=@ID"
                    , SqliteHelper.enum_TableName.tb_Project);

            // Only the project row count is checked, so the result is false when no project has
            // this ID.
            int success = helper.ExecuteNonQuery(strSQL, pms.ToArray());
            return success > 0;
        }
        #endregion
        /// <summary>
        /// 修改工程名
        /// </summary>
        /// <param name="systemid"></param>
        /// <param name="bgMOdel"></param>
        /// <param name="newgcName"></param>
        /// <returns></returns>
        public bool UpdateProjectName(string systemid, ProjectModel bgMOdel, string newgcName)
        {
            // Finds the project by the model's current SystemID and name, then moves it to
            // systemid and renames it in one statement. Only tb_Project rows change here. True
            // when at least one row changed.
            string strsql = string.Format("update {0} set SystemID=@newSystemID,name=@newname where SystemID=@SystemID and name=@oldname"
              , SqliteHelper.enum_TableName.tb_Project);
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            pams.Add(new SQLiteParameter("@SystemID", bgMOdel.SystemID));
            pams.Add(new SQLiteParameter("@newSystemID", systemid));
            pams.Add(new SQLiteParameter("@newname", newgcName));
            pams.Add(new SQLiteParameter("@oldname", bgMOdel.name));
            bool success = helper.ExecuteNonQuery(strsql, pams.ToArray()) > 0;
            return success;
        }

        internal void Updateerror(string value, string val)
        {
            // Sets the name of the project whose ID is value to val; the affected row count is
            // discarded.
            string strSQL = string.Format("update {0} set name=@name where id=@id"
                   , SqliteHelper.enum_TableName.tb_Project);
            List<SQLiteParameter> pms = new List<SQLiteParameter>();
            pms.Add(new SQLiteParameter("@id", value));
            pms.Add(new SQLiteParameter("@name", val));
            helper.ExecuteNonQuery(strSQL, pms.ToArray());
        }

        public bool Delete(string ID)
        {
            // Removes the row with this ID from tb_Project only; true when a row was deleted,
            // false when none had the ID.
            string strsql = string.Format("delete from {0} where ID=@ID"
                , SqliteHelper.enum_TableName.tb_Project);
            List<SQLiteParameter> pams = new List<SQLiteParameter>();
            pams.Add(new SQLiteParameter("@ID", ID));
            bool success = helper.ExecuteNonQuery(strsql, pams.ToArray()) > 0;
            return success;
        }

        /// <summary>
        /// 获取工程最小排序号
        /// </summary>
        public object GetMinOrderidBySystemID(string systemid)
        {
            // For a system with no projects, MIN returns a single NULL rather than no row. The
            // value comes back as an object, and the caller must convert it.
            string strsql = string.Format("select min(orderid) from tb_project where systemid=@systemid");
            SQLiteParameter[] pms = new SQLiteParameter[1];
            pms[0] = new SQLiteParameter("systemid", systemid);
            object obm = helper.GetOnly(strsql, pms);
            return obm;

        }
    }
}
