/*
 * Records file operation entries in a SQLite table through the shared SqliteHelper instance and
 * reads them back under display column names. As with the dictionary table, the constructor
 * attaches the reload handler before calling OnAgainLoad. GetcolDictionary supplies the thirteen
 * columns. Add inserts one row with an ID one above GetmaxId, and GetTable returns a subset of
 * columns only when the view permission is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace ALRELIN._0._1
{
    public partial class FileInfoDal
    {
        SqliteHelper sqlhelper;
        /// <summary>
        /// Table enum formatted into the insert statement; GetTable names tb_FileInfo literally
        /// instead.
        /// </summary>
        SqliteHelper.enum_TableName flieinfo;

        public FileInfoDal()
        {
            sqlhelper = SqliteHelper.Instance;
            flieinfo = SqliteHelper.enum_TableName.tb_FileInfo;
            sqlhelper.AgainLoad += sqlhelper_OnAgainLoad;
            sqlhelper.OnAgainLoad();          
        }

        /// <summary>
        /// 数据源切换后：表不存在时建表
        /// </summary>
        void sqlhelper_OnAgainLoad()
        {
            sqlhelper.CreateTable(flieinfo, GetcolDictionary());
        }

        /// <summary>
        /// 最大的记录ID；没有记录时为 0
        /// </summary>
        int GetmaxId()
        {
            object obj = sqlhelper.GetOnly(string.Format("select max(ID) from {0}", flieinfo));
            return obj == null || obj == System.DBNull.Value ? 0 : System.Convert.ToInt32(obj);
        }

        /// <summary>
        /// 某操作类型的最后一条记录
        /// </summary>
        public DataTable GetModel(string oprationtype)
        {
            string sql = string.Format("select * from {0} where oprationtype=@oprationtype order by ID desc limit 1", flieinfo);
            SQLiteDataReader sdr = sqlhelper.GetDataReader(sql, new SQLiteParameter("@oprationtype", oprationtype));
            return StaticHelper.FillData(sdr);
        }

        private string[][] GetcolDictionary()
        {
            List<string[]> cols = new List<string[]>();
            // ID carries no length suffix, so this entry has two elements where the others have
            // three.
            var tmpcol = new string[] { "ID", "int" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "encryptedaccount", "varchar", "(100)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "PCMachineName", "varchar", "(200)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "PCUserName", "varchar", "(200)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "oprationtype", "varchar", "(20)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "oprationtime", "datetime" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "versionnum", "varchar", "(20)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "IntranetIP", "varchar", "(100)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "ExternalNetworkIP", "varchar", "(100)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "MacAddress", "varchar", "(100)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "phoneNum", "varchar", "(100)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "filesize", "varchar", "(100)" };
            cols.Add(tmpcol);
            tmpcol = new string[] { "filepath", "varchar", "(10240)" };
            cols.Add(tmpcol);
            var col = cols.ToArray();
            return col;
        }

        public DataTable GetTable()
        {
            string sql;
            sql = string.Empty;

            // Without HaveInternetViewPermission, sql stays the empty string set above and is
            // passed to GetDataReader as is. With it, eight of the thirteen columns are selected,
            // each aliased to a Chinese display heading, and encryptedaccount, PCUserName,
            // ExternalNetworkIP, MacAddress and phoneNum are left out.
            if (StaticHelper.HaveInternetViewPermission)
                sql = "select id as 序号,PCMachineName as 计算机名,oprationtype as 文件操作类型,oprationtime as 文件操作时间,versionnum as 所在软件的版本号,IntranetIP as 内网IP,filesize as 文件大小,filepath as 文件路径 "
                            + " from tb_FileInfo";

            // The reader goes through StaticHelper.FillData to become the returned DataTable, the
            // same path GetModel in DictionaryDal uses.
            SQLiteDataReader sdr =sqlhelper.GetDataReader(sql, new SQLiteParameter[0]);
            var dt = StaticHelper.FillData(sdr);
            return dt;
        }

        public void Add(FileInfoModel file)
        {
            // The insert lists no column names, so the thirteen parameters must stay in the order
            // of GetcolDictionary.
            string sql = string.Format("insert into {0} values(@ID,@encryptedaccount,@PCMachineName,@PCUserName,@oprationtype,@oprationtime,@versionnum,@IntranetIP,@ExternalNetworkIP,@MacAddress,@phoneNum,@filesize,@filepath)", this.flieinfo);
            List<SQLiteParameter> pars = new List<SQLiteParameter>();
            // ID is computed here rather than by the database; for example, if GetmaxId returns
            // 41, the new row gets 42.
            pars.Add(new SQLiteParameter("ID", GetmaxId()+1));
            pars.Add(new SQLiteParameter("encryptedaccount", file.encryptedaccount));
            pars.Add(new SQLiteParameter("PCMachineName", file.PCMachineName));
            pars.Add(new SQLiteParameter("PCUserName", file.PCUserName));
            pars.Add(new SQLiteParameter("oprationtype", file.oprationtype));
            pars.Add(new SQLiteParameter("oprationtime", file.oprationtime));
            pars.Add(new SQLiteParameter("versionnum", file.versionnum));
            pars.Add(new SQLiteParameter("IntranetIP", file.IntranetIP));
            pars.Add(new SQLiteParameter("ExternalNetworkIP", file.ExternalNetworkIP));
            pars.Add(new SQLiteParameter("MacAddress", file.MacAddress));
            pars.Add(new SQLiteParameter("phoneNum", file.phoneNum));
            pars.Add(new SQLiteParameter("filesize", file.filesize));
            pars.Add(new SQLiteParameter("filepath", file.filepath));
            // Each Add runs as a single statement through ExecuteNonQuery rather than through the
            // SqlBulkCopy batch used by DictionaryDal.Save.
            sqlhelper.ExecuteNonQuery(sql, pars.ToArray());
        }
    }
}
