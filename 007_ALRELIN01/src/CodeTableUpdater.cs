/*
 * Builds one nine-column table of cost-estimate item codes by reading a spreadsheet workbook for
 * each trade and mapping every recognised sheet's rows into a shared column layout. UpdateAllTable
 * first picks the quota edition from a stored dictionary value. It then points SqliteHelper at a
 * freshly prepared database file to load the material and specification lists, and points it back
 * at the saved path at the end. Each sheet's name selects a case that sets the display system and
 * material type text and decides how the material and specification strings are built. GetTable
 * supplies the optional hint column for every row. For edition 18 the first character of each code
 * is rewritten, and the table is then written to the desktop, stored in
 * StaticHelper.CommunalTabledics and serialized.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 修改编码配置,增加代码复用性
    /// </summary>
    public partial class  CodeTableUpdater
    {
        public string[] elevalues;
        public string[] weakvalues;

        /// <summary>
        /// 更新表单
        /// </summary>
        public void UpdateAllTable()
        {
            // The edition string defaults to "13" and is kept when no dictionary record exists or
            // StaticHelper.BinaryDeserialize returns null. The final value names the code folder and the
            // workbook suffix, and it also serves as the cache key and export file suffix.
            var path = "13";
            // This lookup runs before the data source is switched below, so it reads from
            // whichever database SqliteHelper was using when the method was called.
            var dictionary = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionary != null)
            {
                var value = StaticHelper.BinaryDeserialize(dictionary.value);
                if (value != null) path = value.ToString();
            }
            // num collects one "sheet name and row count" line per sheet, and num2 sums those
            // counts. Both count every row as read, including sheets that fall into the default
            // case and rows that a case later skips, so they can exceed the number of rows added
            // to dataTable.
            var num = "";
            int num2 = 0;
            // With the default edition this is the startup folder followed by Code\编码\13.
            var dicPath = Application.StartupPath + "\\Code\\编码\\" + path;
            // Each entry is the prefix of a workbook file name. Trades are read in this order, so
            // their rows appear in the output in the same order.
            var types = new string[] { "给排水", "电气", "桥架", "弱电智能化","通风排烟","外墙保温","灯具"};
            
            // Captures a number that follows a '<' sign, with an optional decimal part. For
            // example, in "截面积<0.5" the match is "<0.5"; the 风口风阀 case trims the '<' and keeps
            // "0.5".
            var regex = new System.Text.RegularExpressions.Regex(@"\<(\d+(\.\d+)?)");
            // Every Rows.Add below passes a positional object array, so each array must list its
            // nine values in exactly this column order.
            DataTable dataTable = new DataTable("所有编码表");
            {
                dataTable.Columns.Add("系统", typeof(string));
                dataTable.Columns.Add("显示系统", typeof(string));
                dataTable.Columns.Add("材质类型", typeof(string));
                dataTable.Columns.Add("材质", typeof(string));
                dataTable.Columns.Add("材质ID", typeof(string));
                dataTable.Columns.Add("规格", typeof(string));
                dataTable.Columns.Add("规格ID", typeof(string));
                dataTable.Columns.Add("编码", typeof(string));
                dataTable.Columns.Add("信息提示", typeof(string));
            }
            // The current database path is saved here so that it can be restored after the import
            // lists have been read.
            var OldSqldatapath = SqliteHelper.Instance.path;//当时使用的sqldata
            // A GUID file name gives each run its own file in the startup folder. The file is
            // deleted again near the end of the method.
            var NewSqlPath = Application.StartupPath + "\\" + Guid.NewGuid().ToString();//导入用的sqldata
            SerializableHelp.ReadFrameworkSqlData(NewSqlPath);//读取配置
            try
            {
            // The data source is switched and initialised before the two lists are loaded, so both
            // lists come from the new file rather than from the database in use before.
            SqliteHelper.Instance.SetDataSourcePath(NewSqlPath);
            SqliteHelper.Instance.Init();

            // The "as" casts yield null if GetSet returns a different collection type.
            var texturelist = BllInstance.Texturebll.GetSet();
            var Specificationslist = BllInstance.Specificationsbll.GetSet();
            foreach (var type in types)
            {
                // For the 给排水 trade with edition 13 this reads 给排水13.et from the edition folder.
                var excelDs = ExcelOperation.ReadExcel(dicPath + "\\" + type + path + ".et");
                foreach (DataTable dt in excelDs.Tables)
                {                    
                    // Both values are reset to empty for every sheet and are changed only by
                    // SetTyp. Cases that never call SetTyp therefore write empty strings into the
                    // 材质ID and 规格ID columns.
                    var tableType = string.Empty;
                    var specificationsTpye = string.Empty;
                    num += string.Format("{0}  {1}\n", dt.TableName, dt.Rows.Count);
                    num2 += dt.Rows.Count;
                    // Square brackets are trimmed from both ends before matching, so "[供水]" and
                    // "供水" select the same case. The same trimmed name is reused below as the
                    // material type text.
                    switch (dt.TableName.Trim(new char[] { '[', ']' }))
                    {
                        // All water-supply and drainage sheets share one layout: display system
                        // 给排水工程, the sheet name as material type, and the 材质, 规格 and 编码 columns
                        // copied as they are.
                        case "供水":
                        case "排水":
                        case "阀门":
                        case "洁具":
                        case "附件":
                        case "设备":
                        case "消防水":
                        case "室外":
                        case "土方":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    var str3 = GetTable(dt, dataRow);
                                    // The out values from SetTyp fill the 材质ID and 规格ID positions
                                    // of the row added next. SetTyp receives the trimmed sheet
                                    // name together with the 材质 and 规格 column names.
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    dataTable.Rows.Add(new object[]
                                    {

                                        type,
                                        "给排水工程",
                                        dt.TableName.Trim(new char[] { '[', ']' }),
                                        dataRow["材质"],
                                        tableType,
                                        dataRow["规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        str3
                                    });
                                }
                                break;
                            }
                        // Fan sheets use the same plain copy as the water cases, with 通风排烟工程 as
                        // the display system.
                        case "风机":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    var str3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "通风排烟工程",
                                        dt.TableName.Trim(new char[] { '[', ']' }),
                                        dataRow["材质"],
                                        tableType,
                                        dataRow["规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        str3
                                    });
                                }
                            }
                                break;
                        // Duct rows combine 材质 and 类型2, separated by a space, into the material
                        // text. The specification is built from the perimeter bound columns, with
                        // the wall thickness prefixed when 规格 is present.
                        case "风管":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    var str3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    // A missing cell in a DataRow reads as DBNull rather than
                                    // null. Such a cell converts to an empty string, so the
                                    // emptiness test is what routes it into this branch.
                                    if (dataRow["规格"] == null || string.IsNullOrEmpty(dataRow["规格"].ToString().Trim()))
                                    {
                                        // Only spaces and '≤' at either end are trimmed. With the
                                        // lower bound 200 and an empty upper bound, "200＜周长≤"
                                        // becomes "200＜周长". The full-width '＜' is not trimmed, so
                                        // an empty lower bound with an upper bound of 630 keeps
                                        // "＜周长≤630".
                                        dataTable.Rows.Add(new object[]
                                        {
                                            type,
                                            "通风排烟工程",
                                            dt.TableName.Trim(new char[] { '[', ']' }),
                                            string.Format("{0} {1}",dataRow["材质"],dataRow["类型2"]),
                                            tableType,
                                            string.Format("{0}＜周长≤{1}",dataRow["A<周长"],dataRow["周长≤B"]).Trim(new char[]{ ' ','≤' }),
                                            specificationsTpye,
                                            dataRow["编码"],
                                            str3
                                        });
                                    }
                                    else
                                    {
                                        // With a thickness of 1.2, a lower bound of 200 and an
                                        // empty upper bound, the text becomes "壁厚1.2mm以内  200＜周长".
                                        dataTable.Rows.Add(new object[]
                                        {
                                            type,
                                            "通风排烟工程",
                                            dt.TableName.Trim(new char[] { '[', ']' }),
                                            string.Format("{0} {1}",dataRow["材质"],dataRow["类型2"]),
                                            tableType,
                                            string.Format("壁厚{0}mm以内  {1}＜周长≤{2}",dataRow["规格"],dataRow["A<周长"],dataRow["周长≤B"]).Trim(new char[]{ ' ','≤'}),
                                            specificationsTpye,
                                            dataRow["编码"],
                                            str3
                                        });
                                    }
                                }
                                break;
                            }
                        case "风口风阀":
                            {
                                foreach(DataRow dataRow in dt.Rows)
                                {
                                    string str3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    // A diversion-vane row keeps only its material name and gets
                                    // an empty specification. It does not use 类型1 or the regex.
                                    if (dataRow["材质"].ToString() == "导流叶片")
                                    {
                                        dataTable.Rows.Add(new object[]
                                        {
                                            type,
                                            "通风排烟工程",
                                            dt.TableName.Trim(new char[]{ '[',']'}),
                                            dataRow["材质"],
                                            tableType,
                                            "",
                                            specificationsTpye,
                                            dataRow["编码"],
                                            str3
                                        });
                                        continue;
                                    }
                                    else
                                    {
                                        // The specification keeps only the number captured by the
                                        // regex. If 规格 has no '<' followed by digits, nothing
                                        // follows the '＜' in the resulting text.
                                        dataTable.Rows.Add(new object[]
                                        {
                                            type,
                                            "通风排烟工程",
                                            dt.TableName.Trim(new char[]{ '[',']'}),
                                            string.Format("{0} {1}",dataRow["材质"],dataRow["类型1"]),
                                            tableType,
                                            string.Format("截面积/周长＜{0}",regex.Match(dataRow["规格"].ToString()).Value.Trim(new char[]{'<'})),
                                            specificationsTpye,
                                            dataRow["编码"],
                                            str3
                                        });
                                    }
                                }
                                break;
                            }
                        // The material type is always the fixed text 其他 here, whatever the sheet
                        // name looks like.
                        case "其他":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "通风排烟工程",
                                        "其他",
                                        dataRow["材质"],
                                        tableType,
                                        dataRow["规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        ds3
                                    });
                                }
                                break;
                            }
                        // Both the material type and the material are fixed to 电缆沟; only the
                        // specification and code come from the sheet.
                        case "电缆沟":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "桥架、防雷接地",
                                        "电缆沟",
                                        "电缆沟",
                                        tableType,
                                        dataRow["规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        ds3
                                    });
                                }
                                break;
                            }
                        // The sheet name 桥架类型 is shortened to 桥架 for the material type.
                        case "桥架类型":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "桥架、防雷接地",
                                        "桥架",
                                        dataRow["材质"],
                                        tableType,
                                        dataRow["规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        ds3
                                    });
                                }
                                break;
                            }
                        case "防雷接地":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "桥架、防雷接地",
                                        "防雷接地",
                                        dataRow["材质"],
                                        tableType,
                                        dataRow["规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        ds3
                                    });
                                }
                                break;
                            }
                        // Exterior-wall sheets are matched on material only. SetTyp receives null
                        // for the specification list and column, and the rows store null for both
                        // 规格 and 规格ID.
                        case "涂料":
                        case "石材":
                        case "保温":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, null, dt.TableName.Trim(new char[] { '[', ']' }), "材质", null, dataRow, out tableType,out specificationsTpye);
                                    // Only rows for which SetTyp produced a non-empty material ID
                                    // are kept. Other rows are counted in num2 but dropped from
                                    // the table.
                                    if (!string.IsNullOrEmpty(tableType))
                                    {
                                        dataTable.Rows.Add(new object[]
                                        {
                                            type,
                                            "外墙工程",
                                            "外墙",
                                            dataRow["材质"],
                                            tableType,
                                            null,
                                            null,                                            
                                            dataRow["编码"],
                                            ds3
                                        });
                                    }
                                }
                                break;
                            }
                        // Distribution-box sheets use the 名称 and 型号规格 columns. SetTyp is not
                        // called here, so both ID columns stay empty.
                        case "配电箱编码表":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "电气工程",
                                        "配电箱",
                                        dataRow["名称"],
                                        tableType,
                                        dataRow["型号规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        ds3
                                    });
                                }
                                break;
                            }
                        // Conduit rows copy 材质 and 规格 directly, and the ID columns stay empty for
                        // this sheet.
                        case "配管":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "电气工程",
                                        "电气配管",
                                        dataRow["材质"],
                                        tableType,
                                        dataRow["规格"],
                                        specificationsTpye,
                                        dataRow["编码"],
                                        ds3
                                    });
                                }
                                break;
                            }
                        case "电缆头编码表":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string ds3 = GetTable(dt, dataRow);
                                    // The column check is made for every row but depends only on
                                    // the sheet. A sheet without a 材质 column adds no rows at all,
                                    // although its rows are still counted.
                                    if(dataRow.Table.Columns.Contains("材质"))
                                    {
                                        // Material type and specification are joined with a space
                                        // and trimmed, and the exact text "MM2" is lowered. For
                                        // example, "铜芯 4×50MM2" becomes "铜芯 4×50mm2". The Replace
                                        // is case-sensitive, so forms such as "Mm2" stay as they
                                        // are.
                                        dataTable.Rows.Add(new object[]
                                        {
                                            type,
                                            "电气工程",
                                            "电缆头",
                                            dataRow["材质"],
                                            tableType,
                                            string.Format("{0} {1}",dataRow["材质类型"],dataRow["规格"]).Trim().Replace("MM2","mm2"),
                                            specificationsTpye,
                                            dataRow["编码"],
                                            ds3
                                        });
                                    }
                                }
                                break;
                            }
                        // Cable sheets use the English headers Specific, Aera and Code. Removing
                        // 编码表 from the sheet name gives the material type, so "铜芯电缆编码表" becomes
                        // "铜芯电缆".
                        case "铜芯电缆编码表":
                        case "铝芯电缆编码表":
                        case "预分支电缆编码表":
                        case "竖直通道电缆编码表":
                        case "矿物绝缘电力电缆编码表":
                        case "控制电缆编码表":
                        case "橡套电缆编码表":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    var str3 = GetTable(dt, dataRow);
                                    // An Aera value of 35 gives the specification "35mm2以内". An
                                    // empty Aera still produces "mm2以内", because Trim removes only
                                    // surrounding spaces.
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "电气工程",
                                        dt.TableName.Trim(new char[]{ '[',']'}).Replace("编码表",""),
                                        dataRow["Specific"],
                                        tableType,
                                        string.Format("{0}mm2以内",dataRow["Aera"]).Trim(),
                                        specificationsTpye,
                                        dataRow["Code"],
                                         str3
                                    });
                                }
                                break;
                            }
                        case "电线编码表":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string str3 = GetTable(dt, dataRow);
                                    // The wire material joins Name and Specific with no separator
                                    // between them.
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "电气工程",
                                        dt.TableName.Trim(new char[]{ '[',']'}).Replace("编码表",""),
                                        string.Format("{0}{1}",dataRow["Name"],dataRow["Specific"]).Trim(),
                                        tableType,
                                        string.Format("{0}mm2以内",dataRow["Aera"]).Trim(),
                                        specificationsTpye,
                                        dataRow["Code"],
                                         str3
                                    });
                                }
                                break;
                            }
                        // The weak-current sheets share the plain copy layout under 弱电智能化工程. Their
                        // 规格 text is trimmed of surrounding whitespace before it is stored.
                        case "报警线材计算":
                        case "弱电线材计算":
                        case "消防设备":
                        case "消防点位计算":
                        case "弱电点位计算":
                        case "机房设备":
                        case "楼层机柜":
                        case "会议广播":
                        case "楼宇对讲":
                        case "楼控":
                        case "智能照明":
                        case "停车管理":
                        case "有线电视":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string str3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "弱电智能化工程",
                                        dt.TableName.Trim(new char[]{ '[',']'}).Replace("编码表",""),
                                        dataRow["材质"],
                                        tableType,
                                        dataRow["规格"].ToString().Trim(),
                                        specificationsTpye,
                                        dataRow["编码"],
                                        str3
                                    });
                                }
                                break;
                            }
                        
                        case "多股软线编码表":
                            {
                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    string str3 = GetTable(dt, dataRow);
                                    SetTyp(texturelist, Specificationslist, dt.TableName.Trim(new char[] { '[', ']' }), "材质", "规格", dataRow, out tableType, out specificationsTpye);
                                    // Multi-strand cord rows store Aera as the specification
                                    // exactly as read, without the "mm2以内" suffix used for cables
                                    // and wires.
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "弱电智能化工程",
                                        dt.TableName.Trim(new char[]{ '[',']'}).Replace("编码表",""),
                                        dataRow["Specific"],
                                        tableType,
                                        dataRow["Aera"].ToString().Trim(),                                        
                                        specificationsTpye,
                                        dataRow["Code"],
                                        str3
                                    });
                                }
                                break;
                            }
                        case "灯具编码表":
                            {
                                foreach(DataRow dataRow in dt.Rows)
                                {
                                    string str3 = GetTable(dt, dataRow);
                                    // Lamp rows take their material type from the 灯具类型 column and
                                    // their material from 名称及规格. The specification and both ID
                                    // columns are set to empty strings.
                                    dataTable.Rows.Add(new object[]
                                    {
                                        type,
                                        "灯具",
                                        dataRow["灯具类型"],
                                        dataRow["名称及规格"],
                                        "",
                                        "",
                                        "",
                                        dataRow[ "编码"],
                                        str3
                                    });
                                }
                                break;
                            }
                        // Sheets whose names match no case contribute nothing to the table beyond
                        // the counts in num and num2.
                        default:
                            break;
                    }
                }
            }
            // This edition step runs after all trades are collected, so it applies to every row
            // regardless of its sheet.
            if(path == "18")//18的编码表得将1修改成2
            {
                foreach(DataRow dr in dataTable.Rows)
                {
                    var code = dr["编码"];
                    // The DataRow indexer returns DBNull for an empty cell. That converts to an
                    // empty string and is skipped by the length check below.
                    if (code == null) continue;
                    var x = code.ToString().ToArray();
                    if (x.Length == 0) continue;
                    // Only the first character is changed, and only when it is '1'. For example,
                    // "1001" becomes "2001", while codes that start with any other character are
                    // written back unchanged.
                    if (x[0] == '1') x[0] = '2';
                    dr["编码"] = string.Join(string.Empty, x);
                }
            }
            // StaticHelper.DebugPrint receives the total row count first and then the per-sheet text.
            StaticHelper.DebugPrint(num2);
            StaticHelper.DebugPrint(num);
            // The export file name carries the edition, for example 所有编码_13.xls on the current
            // user's desktop.
            ExcelOperation.WriteExcel(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\所有编码_" + path + ".xls", new DataTable[]
            {
                dataTable
            });
            // The cache entry for an edition is created only the first time. Later runs keep the
            // existing CommunalTable object and replace only its Alltable.
            if (!StaticHelper.CommunalTabledics.ContainsKey(path))
            {
                StaticHelper.CommunalTabledics.Add(path, new CommunalTable());
            }
            StaticHelper.CommunalTabledics[path].Alltable = dataTable;
            // Every edition other than "13" is serialized to the 编码18 target, including any
            // unexpected value read from the dictionary.
            var serpath = StaticHelper.ExtensionFilePath(ExtensionEnum.编码18);
            if(path == "13")
            {
                serpath = StaticHelper.ExtensionFilePath(ExtensionEnum.编码13);
            }
            SerializableHelp.Write(serpath, dataTable);
            // The temporary database file is deleted and SqliteHelper is pointed back at the path
            // saved before the switch. Without this step, later queries would keep using the
            // import file's path.
            }
            finally
            {
                SqliteHelper.Instance.SetDataSourcePath(OldSqldatapath);
                SerializableHelp.DeleteFile(NewSqlPath);
            }
        }
        /// <summary>
        /// Returns the row's 信息提示 text, or an empty string when the sheet has no such column.
        /// Checking the column first avoids the exception the DataRow indexer throws for an unknown
        /// column name, and a DBNull cell converts to an empty string.
        /// </summary>
        private string GetTable(DataTable tabel, DataRow datarow)
        {
            string result = string.Empty;
            if (tabel.Columns.Contains("信息提示") && datarow["信息提示"] != null)
            {
                result = datarow["信息提示"].ToString();
            }
            return result;
        }

        /// <summary>
        /// The IDs of the row's material (by sheet name and the material column) and of its
        /// specification under that material (by the specification column); a null list or
        /// column gives no specification ID.
        /// </summary>
        private void SetTyp(List<TextureModel> texturelist, List<SpecificationsModel> Specificationslist, string tableName, string texturecolumnname, string specificationscolumnname, DataRow row, out string textureid, out string specificationsid)
        {
            textureid = GetTextureID(texturelist, tableName, texturecolumnname, row);
            specificationsid = Specificationslist == null || specificationscolumnname == null ? null : GetSpecificationsID(Specificationslist, textureid, texturecolumnname, specificationscolumnname, row);
        }

        /// <summary>
        /// 获取特定材质
        /// </summary>
        /// <param name="texturelist"></param>
        /// <param name="tableName"></param>
        /// <param name="texturecolumnname"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetTextureID(List<TextureModel> texturelist,string tableName,string texturecolumnname,DataRow row)
        {
            // Returns the ID of the first texture whose textureType equals the sheet name and
            // whose name equals the row's text in the given column, or null when none matches. The
            // row indexer throws if that column does not exist in the row's table.
            return texturelist.FirstOrDefault((a) => a.textureType == tableName && a.name == row[texturecolumnname].ToString())?.ID;
        }

        /// <summary>
        /// 获取特定规格
        /// </summary>
        /// <param name="Specificationslist"></param>
        /// <param name="textureid"></param>
        /// <param name="specificationscolumnname"></param>
        /// <param name="texturecolumnname"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetSpecificationsID(List<SpecificationsModel> Specificationslist,string textureid,string texturecolumnname,string specificationscolumnname, DataRow row)
        {
            // A null texture ID returns null at once, so a specification is never looked up
            // without the texture it belongs to.
            if (textureid == null) return null;
            // The first specification with both the given texture ID and a name equal to the row's
            // specification cell is chosen. When several specifications share the same name under
            // one texture, later ones are ignored.
            var model = Specificationslist.FirstOrDefault((a) => a.TextureID == textureid && a.name == row[specificationscolumnname].ToString());
            return model?.ID;
        }

    }
}
