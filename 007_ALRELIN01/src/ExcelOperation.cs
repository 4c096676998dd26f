/*
 * Loads Excel 97-2003 workbooks through the Jet OLE DB provider and writes a DataTable back out as
 * an .xls file with NPOI. Each reader opens a connection on the given path, lists the sheets from
 * the provider's table schema and fills one DataTable per sheet with a select-all query. ReadGV
 * returns only Sheet1, ReadGVS and ReadWeakGVS hand every sheet to the
 * StaticHelper.CommunalTabledics entry named by table, and ReadExcel gathers them into one
 * DataSet.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using NPOI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public static class ExcelOperation
    {
        public static DataTable ReadGV(string pw)
        {
            // The path goes into the connection string as is, and by default the provider takes
            // the sheet's first row as the column names.
            string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + pw + ";Extended Properties=Excel 8.0;";
            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
            DataSet ds=new DataSet();
            conn.Open();
            DataTable tableSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            string strSql = "select * from [Sheet1$]";//通过工作簿名得到工作簿里面的内容
            OleDbCommand cmd = new OleDbCommand(strSql, conn);
            OleDbDataAdapter da = new OleDbDataAdapter(strSql, conn);
            da.Fill(ds, "[Sheet1$]");//查询的表名
            DataTable dtChanSha = ds.Tables[0];
            return dtChanSha;
            }
        }
        public static void ReadGVS(string pw, string table)
        {
            string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + pw + ";Extended Properties=Excel 8.0;";
            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
            conn.Open();
            DataTable tableSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            // Column 2 of each schema row is the sheet name, such as Sheet1$; the query uses it as
            // is, while the DataSet name drops spaces and dollar signs from both ends, so Sheet1$
            // gives the table [Sheet1].
            for (int i = 0; i < tableSchema.Rows.Count; i++)
            {
                using (DataSet ds = new DataSet())
                {
                    string strSql = "select * from [" + tableSchema.Rows[i][2].ToString().Trim() + "]";
                    OleDbCommand cmd = new OleDbCommand(strSql, conn);
                    OleDbDataAdapter da = new OleDbDataAdapter(strSql, conn);
                    da.Fill(ds, "[" + tableSchema.Rows[i][2].ToString().Trim(' ', '$') + "]");
                    // SetTable gets the untrimmed schema name, for example Sheet1$, not the
                    // DataSet name.
                    StaticHelper.CommunalTabledics[table].electricTable.SetTable(tableSchema.Rows[i][2].ToString(), ds.Tables[0]);
                }
            }
            }
        }
        /// <summary>
        /// Repeats ReadGVS step for step, storing into the same electricTable of the entry keyed by
        /// table.
        /// </summary>
        public static void ReadWeakGVS(string pw, string table)
        {
            string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + pw + ";Extended Properties=Excel 8.0;";
            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
            conn.Open();
            DataTable tableSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            for (int i = 0; i < tableSchema.Rows.Count; i++)
            {
                using (DataSet ds = new DataSet())
                {
                    string strSql = "select * from [" + tableSchema.Rows[i][2].ToString().Trim() + "]";
                    OleDbCommand cmd = new OleDbCommand(strSql, conn);
                    OleDbDataAdapter da = new OleDbDataAdapter(strSql, conn);
                    da.Fill(ds, "[" + tableSchema.Rows[i][2].ToString().Trim(' ', '$') + "]");
                    StaticHelper.CommunalTabledics[table].electricTable.SetTable(tableSchema.Rows[i][2].ToString(), ds.Tables[0]);
                }
            }
            }
        }
        /// <summary>
        /// A sheet that fails to load is shown in a message box and skipped, so the result holds
        /// only the sheets that loaded.
        /// </summary>
        public static DataSet ReadExcel(string pw)
        {
            string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + pw + ";Extended Properties=Excel 8.0;";
            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
            conn.Open();
            DataTable tableSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            DataSet NewDS = new DataSet();
            for (int i = 0; i < tableSchema.Rows.Count; i++)
            {
                using (DataSet ds = new DataSet())
                {
                    try
                    {
                        string strSql = "select * from [" + tableSchema.Rows[i][2].ToString().Trim() + "]";
                        OleDbCommand cmd = new OleDbCommand(strSql, conn);
                        OleDbDataAdapter da = new OleDbDataAdapter(strSql, conn);
                        da.Fill(ds, "[" + tableSchema.Rows[i][2].ToString().Trim(' ', '$') + "]");
                        // Copy is needed because a DataTable can belong to only one DataSet, and
                        // ds.Tables[0] still belongs to ds.
                        NewDS.Tables.Add(ds.Tables[0].Copy());
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            return NewDS;
            }
        }
        /// <summary>
        /// 每个表写为一个工作表（以表名命名），写成一个 .xls 文件
        /// </summary>
        public static void WriteExcel(string filePath, params DataTable[] tables)
        {
            if (string.IsNullOrEmpty(filePath) || tables == null) return;
            HSSFWorkbook workbook = new HSSFWorkbook();
            foreach (DataTable table in tables.Where(t => t != null))
            {
                string name = NPOI.SS.Util.WorkbookUtil.CreateSafeSheetName(string.IsNullOrEmpty(table.TableName) ? "Sheet" : table.TableName);
                string sheetName = name;
                for (int n = 1; workbook.GetSheet(sheetName) != null; n++) sheetName = name + n;
                ISheet sheet = workbook.CreateSheet(sheetName);
                IRow header = sheet.CreateRow(0);
                for (int col = 0; col < table.Columns.Count; col++)
                    header.CreateCell(col).SetCellValue(table.Columns[col].ColumnName);
                for (int row = 0; row < table.Rows.Count; row++)
                {
                    IRow dataRow = sheet.CreateRow(row + 1);
                    for (int col = 0; col < table.Columns.Count; col++)
                        dataRow.CreateCell(col).SetCellValue(Convert.ToString(table.Rows[row][col]));
                }
            }
            if (workbook.NumberOfSheets == 0) workbook.CreateSheet("Sheet1");
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }
        public static void WriteExcel(DataTable table, string filePath)
        {
            // Nothing is written when the path is null or empty, the table is null or it has no
            // rows, so a table with columns but no rows does not produce even a header.
            bool skip = !(!string.IsNullOrEmpty(filePath) && table != null && table.Rows.Count > 0);
            if (!skip)
            {
                NPOI.HSSF.UserModel.HSSFWorkbook workbook = new HSSFWorkbook();
                NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("Sheet1");
                NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(0);
                for (int dataint = 0; dataint < table.Columns.Count; ++dataint)
                {
                    dataRow.CreateCell(dataint).SetCellValue(table.Columns[dataint].ColumnName);
                }
                // Data rows start one below the header, so a table of three rows fills sheet rows
                // 0 to 3; every value is written as text, and DBNull becomes an empty string.
                for (int intROW = 0; intROW < table.Rows.Count; ++intROW)
                {
                    NPOI.SS.UserModel.IRow row = sheet.CreateRow(intROW + 1);
                    for (int intCol = 0; intCol < table.Columns.Count; ++intCol)
                    {
                        row.CreateCell(intCol).SetCellValue(Convert.ToString(table.Rows[intROW][intCol]));
                    }
                }
                // The workbook is built in memory first and then copied to the file, which
                // FileMode.Create replaces if it already exists.
                using (var ms = new MemoryStream())
                {
                    workbook.Write(ms);
                    using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        byte[] data = ms.ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();

                    }
                    workbook = null;
                }
            }
            else
                return;
        }

    }
}
