/*
 * Describes the columns of the division-floor table and reads all of its rows from the local
 * SQLite database. GetTable builds a select-all query from the table's enum name and returns what
 * StaticHelper.ReaderToDataTable makes of the reader. The constructor creates the table in every file the
 * helper is pointed at, and BulkCopy replaces all rows with the given list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace ALRELIN._0._1
{
    public class DivisionFloorDal
    {
        /// <summary>
        /// Query helper that GetTable passes its select statement to.
        /// </summary>
        SqliteHelper cal;

        public DivisionFloorDal()
        {
            cal = SqliteHelper.Instance;
            cal.AgainLoad += () => cal.CreateTable(SqliteHelper.enum_TableName.tb_DivisionFloor, GetColumns());
            cal.OnAgainLoad();
        }

        /// <summary>
        /// 用列表替换表中全部数据
        /// </summary>
        public void BulkCopy(List<DivisionFloorModel> list)
        {
            var transaction = new List<SqliteHelper.SqlAndParameter>();
            transaction.Add(new SqliteHelper.SqlAndParameter(string.Format("delete from {0}", SqliteHelper.enum_TableName.tb_DivisionFloor)));
            string sql = string.Format("insert into {0} values(@ID,@name,@layerheight,@bottomlevation,@samenumberoflayers,@divisionscope,@areaofibuilding,@remark,@Handles)", SqliteHelper.enum_TableName.tb_DivisionFloor);
            foreach (var model in list)
            {
                var parameters = new List<SQLiteParameter>();
                parameters.Add(new SQLiteParameter("@ID", model.ID));
                parameters.Add(new SQLiteParameter("@name", model.name));
                parameters.Add(new SQLiteParameter("@layerheight", model.layerheight));
                parameters.Add(new SQLiteParameter("@bottomlevation", model.bottomlevation));
                parameters.Add(new SQLiteParameter("@samenumberoflayers", model.samenumberoflayers));
                parameters.Add(new SQLiteParameter("@divisionscope", model.divisionscope));
                parameters.Add(new SQLiteParameter("@areaofibuilding", model.areaofibuilding));
                parameters.Add(new SQLiteParameter("@remark", model.remark));
                parameters.Add(new SQLiteParameter("@Handles", model.Handles));
                transaction.Add(new SqliteHelper.SqlAndParameter(sql, parameters));
            }
            cal.SqlBulkCopy(transaction);
        }

        /// <summary>
        /// 获取标高表表头
        /// </summary>
        /// <returns></returns>
        private string[][] GetColumns()
        {
            // Each entry holds the column name, SQL type and length, in table order; every column,
            // including heights and counts, is stored as varchar.
            var liss = new List<string[]>();
            liss.Add(new string[] { "ID", "varchar", "(36)" });
            liss.Add(new string[] { "name", "varchar", "(2000)" });
            liss.Add(new string[] { "layerheight", "varchar", "(100)" });
            liss.Add(new string[] { "bottomlevation", "varchar", "(100)" });
            liss.Add(new string[] { "samenumberoflayers", "varchar", "(100)" });
            liss.Add(new string[] { "divisionscope", "varchar", "(100)" });
            liss.Add(new string[] { "areaofibuilding", "varchar", "(100)" });
            liss.Add(new string[] { "remark", "varchar", "(20000)" });
            liss.Add(new string[] { "Handles", "varchar", "(20000)" });
            return liss.ToArray();
        }

        /// <summary>
        /// 获取区域楼层易更改属性表表
        /// </summary>
        /// <returns></returns>
        public DataTable GetTable()
        {
            var parameters = new List<SQLiteParameter>();
            // Formatting the enum member writes its name, tb_DivisionFloor, as the table name; the
            // query has no parameters, so the list stays empty.
            string s = string.Format("select * from {0}", SqliteHelper.enum_TableName.tb_DivisionFloor);
            SQLiteDataReader dr = cal.GetDataReader(s, parameters.ToArray());
            DataTable dtbefore = StaticHelper.ReaderToDataTable(dr);
            return dtbefore;
        }
    }
}
