/*
 * Upgrades a project database file by moving its data into a fresh copy of a built-in template
 * database. UpgradeFile backs up the user's file, writes the template bytes to a temporary file,
 * reads every table of the old file with GetTableData, and reads the template's columns with
 * GetTableStructure. It then builds delete and insert statements, runs them against the template,
 * and copies the template over the original. All database calls go through the shared
 * SqliteHelper.Instance connection, whose data source each helper switches, so the order of the
 * calls decides which file is read or written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public class UpgradeFileHelper
    {
        /// <summary>
        /// 文件升级
        /// </summary>
        /// <param name="path">需要升级的路径</param>
        public void UpgradeFile(string path)
        {
            //1.旧的数据库复制到旧的文件夹
            //2.获取旧文件的表结构信息
            //3.根据表结构信息生成insert的Sql语句
            //4.查询旧数据库的数据存储在内存中
            //5.将查询出来的数据插入到模板文件中
            //6，使用模板文件代替用户的文件以完成升级
            FileInfo fi = new FileInfo(path);
            // The extension is stripped from the file name and a timestamp down to ten-thousandths
            // of a second is appended, so repeated upgrades of the same file get separate backups
            // in the bak folder under the startup path.
            string backUpPath = $"{Application.StartupPath}\\bak\\{Path.GetFileNameWithoutExtension(fi.Name)}_{DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ffff")}（升级文件备份）.ccza.bak";
            bool isExit = Directory.Exists(new FileInfo(backUpPath).DirectoryName);
            if (!isExit) Directory.CreateDirectory(new FileInfo(backUpPath).DirectoryName);
            File.Copy(fi.FullName, backUpPath, true);
            //生成模板文件
            var templatepath = $"{Application.StartupPath}\\{Guid.NewGuid().ToString()}";
            try
            {
                // Only the exact setting value "18" selects the second template; a missing record
                // or any other value keeps housedata true and the first template.
                var tmpmodel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
                bool housedata = true;
                if (tmpmodel != null)
                {
                    var value = tmpmodel.value.As<string>();
                    if (value == "18") housedata = false;
                }
                byte[] executableTemplate = housedata ? Properties.Resources.框架表13 : Properties.Resources.框架表18;
                // The template bytes go to a GUID-named file in the startup folder, so the
                // template can be written without touching the user's file.
                FileStream fs = new FileStream(templatepath, FileMode.OpenOrCreate);
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(executableTemplate, 0, executableTemplate.Length);
                bw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                // On failure nothing has been changed except the backup copy, so returning here
                // leaves the user's file as it was.
                StaticHelper.ShowSysLog(ex, "模板生成失败", EventLogEntryType.Warning);
                NoticeBox.ShowBox("模板生成失败", ex.Message);
                return;
            }

            //开始升级文件
            DataSet sourceData = GetTableData(fi.FullName);
            var structure = GetTableStructure(templatepath);
            StringBuilder logStringBuilder = new StringBuilder();
            List<SqliteHelper.SqlAndParameter> sqs = new List<SqliteHelper.SqlAndParameter>();
            // Only template tables are filled; tables that exist only in the old file are dropped,
            // and template tables absent from the old file keep their template rows.
            foreach (var item in structure)
            {
                if (!sourceData.Tables.Contains(item.Key)) continue;
                var needData = sourceData.Tables[item.Key];
                //插入数据之前，先清空模板表中的数据
                if (sourceData.Tables.Contains(item.Key)) sqs.Add(new SqliteHelper.SqlAndParameter($"Delete from {QuoteName(item.Key)};"));
                StringBuilder insertsb = new StringBuilder();
                // The insert has no column list, so values bind by position in template column
                // order; for template columns (id, name, price) it reads insert into "tbl"
                // values(@id,@name,@price);.
                insertsb.AppendFormat("insert into {0} values(", QuoteName(item.Key));
                List<string> keys = new List<string>();
                foreach (var itemKey in item.Value)
                {
                    keys.Add("@" + itemKey.name);
                }
                insertsb.Append(string.Join(",", keys));
                insertsb.AppendLine(");");

                var dt = needData.Copy();
                //清空一些防止表数据为空情况下的误报
                if (item.Key.ToLower() == "tb_setting")
                {
                    // The connection now points at the template, so tb_Setting is refilled with
                    // the template's own settings rather than the old file's.
                    var sqr = SqliteHelper.Instance.GetDataReader("select * from tb_Setting");
                    var dttmp = sqr.To_DataTable();
                    dt = dttmp.Copy();
                }
                foreach (DataRow row in dt.Rows)
                {
                    SqliteHelper.SqlAndParameter sq = new SqliteHelper.SqlAndParameter();
                    sq.Text = insertsb.ToString();
                    List<SQLiteParameter> pars = new List<SQLiteParameter>();
                    foreach (var itemKey in item.Value)
                    {
                        // Template columns missing from the old table get NULL, and old columns
                        // the template lacks are ignored; old (id,name) into template
                        // (id,name,price) binds @price to DBNull.
                        if (dt.Columns.Contains(itemKey.name))
                            pars.Add(new SQLiteParameter("@" + itemKey.name, row[itemKey.name]));
                        else
                            pars.Add(new SQLiteParameter("@" + itemKey.name, DBNull.Value));
                    }
                    sq.parameters = pars;
                    sqs.Add(sq);
                }
            }
            // The connection is closed after the bulk run so the template file is released before
            // it overwrites the user's file.
            SqliteHelper.Instance.SqlBulkCopy(sqs);
            SqliteHelper.Instance.CloseConnection();
            File.Copy(templatepath, path, true);
            #region 删除生成的模板文件

            // Retries the delete until the file is gone; any exception, such as the file still
            // being held, loops again at once, and running it on a separate thread keeps the
            // caller from waiting.
            void deletetemplate()
            {
                while (File.Exists(templatepath))
                {
                    try
                    {
                        File.Delete(templatepath);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        continue;
                    }
                    return;
                }
            }

            #endregion

            new Thread(deletetemplate).Start();
            // Points the shared connection back at the upgraded file, so the log entry and the
            // settings read below act on it.
            SqliteHelper.Instance.SetDataSourcePath(fi.FullName);
            BllInstance.Fileinfobll.Add(new FileInfoModel("文件版本升级"));
            var cableTypes = BllInstance.Settingbll.GetDataByName("电线电缆");
            if (cableTypes != null)
            {
                // The setting value is read as an array whose positions map to fixed cable and
                // conduit categories, and at least seventeen entries are read.
                var cableparameters = cableTypes as object[];
                CableType.Electric_Wire = cableparameters[0].ToString();
                CableType.Copper_Cable = cableparameters[1].ToString();
                CableType.Aluminium_Cable = cableparameters[2].ToString();
                CableType.Branch_Cable = cableparameters[3].ToString();
                CableType.Vertical_Cable = cableparameters[4].ToString();
                CableType.Mineral_Insulated_Cable = cableparameters[5].ToString();
                CableType.Control_Cable = cableparameters[6].ToString();
                CableType.Cabtyre_Cable = cableparameters[7].ToString();
                CableType.Electric_MultiWire = cableparameters[8].ToString();
                CableType.PipeCodes = cableparameters[9].ToString();
                CableType.LoopCodes = cableparameters[10].ToString();
                CableType.Pipe_Bright = cableparameters[11].ToString();
                CableType.Pipe_Layingceiling = cableparameters[12].ToString();
                CableType.Pipe_Burying = cableparameters[13].ToString();
                CableType.Pipe_Steelstructurepiping = cableparameters[14].ToString();
                CableType.Pipe_Dark = cableparameters[15].ToString();
                CableType.Cable = cableparameters[16].ToString();
            }
        }

        /// <summary>
        /// 获取数据库中所有表的结构
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <returns>某个表对应的所有列</returns>
        private Dictionary<string, List<ColumnModel>> GetTableStructure(string path)
        {
            // Switches the shared connection to the template; every database call after this, up
            // to the switch back in UpgradeFile, targets the template.
            SqliteHelper.Instance.SetDataSourcePath(path);
            WaterBll waterbll = BllInstance.Waterbll;
            ElectricalBasicBll electricalBasicbll = BllInstance.Electricalbasicbll;
            ElectricalBll electricalbll = BllInstance.Electricalbll;
            WeakCurrentBasicBll weakcurrentbasicbll = BllInstance.Weakcurrentbasicbll;
            WeakCurrentBll weakcurrentbll = BllInstance.Weakcurrentbll;
            SummaryBll summarybll = BllInstance.Summarybll;
            ConfigBll configbll = BllInstance.Configbll;
            ConfigBll configbPll1 = configbll;
            FileInfoBll fileinfoBll = BllInstance.Fileinfobll;
            SettingBll settingbll = BllInstance.Settingbll;
            LampsBll lampsbll = BllInstance.Lampsbll;
            DictionaryBll dictionarybll = BllInstance.Dictionarybll;
            DivisionFloorBll divisionfloorbll = BllInstance.Divisionfloorbll;
            string[] tables = SqliteHelper.Instance.GetAllTables();
            Dictionary<string, List<ColumnModel>> pairs = new Dictionary<string, List<ColumnModel>>();
            foreach (string table in tables)
            {
                var tableInfo = SqliteHelper.Instance.GetColumns(table);
                var cols = new List<ColumnModel>();
                foreach (DataRow row in tableInfo.Rows)
                {
                    var columnmodel = new ColumnModel();
                    // Only the column index and name are kept from each column row; types and
                    // defaults are not needed because the inserts bind by name.
                    columnmodel.cid = int.Parse(row["cid"].ToString());
                    columnmodel.name = row["name"].ToString();
                    cols.Add(columnmodel);
                }
                pairs.Add(table, cols);
            }
            return pairs;
        }
        /// <summary>
        /// 获取数据库中所有表的数据
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <returns>所有表的数据</returns>
        private DataSet GetTableData(string path)
        {
            // Every table of the old file is loaded fully into memory before the template is
            // opened, since the connection can point at only one file at a time.
            SqliteHelper.Instance.SetDataSourcePath(path);
            string[] tables = SqliteHelper.Instance.GetAllTables();
            var ds = new DataSet();
            foreach (string table in tables)
            {
                string sql = $"select * from {QuoteName(table)};";
                var dr = SqliteHelper.Instance.GetDataReader(sql);
                var dt = dr.To_DataTable();
                dt.TableName = table;
                // The table is added as a copy, so the DataSet holds its own independent table.
                ds.Tables.Add(dt.Copy());
            }
            return ds;
        }

        private static string QuoteName(string name)
        {
            // Wraps the identifier in double quotes and doubles any inner quote, so my"tab becomes
            // "my""tab" and names with spaces or keywords stay valid in the SQL.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Holds only the schema index and name of one template column, as used to build parameter
        /// names.
        /// </summary>
        class ColumnModel
        {
            private int _cid;
            private string _name;
            public int cid { get => _cid; set => _cid = value; }
            public string name { get => _name; set => _name = value; }
        }
    }
}
