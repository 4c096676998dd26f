/*
 * Gives drawings and entities persistent string tags via AutoCAD extended data and the named
 * objects dictionary. SetDocTag stores a one-row table under a fixed dictionary key, and GetDocTag
 * and the DocTag property read it back. The XData methods write and read groups of ASCII strings
 * under a registered application name, and CheckRegAppName registers every name in AppNames so
 * those writes are accepted. GetHandles reads a binary chunk back into a dictionary through
 * DataHelp.ToObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

namespace CADLocation
{
    public static class XDataHelp
    {
        /// <summary>
        /// Gives the document an identifying string once; if the dictionary entry already exists it
        /// is left untouched, so repeated calls keep the same tag.
        /// </summary>
        public static void SetDocTag(Document e)
        {
            // Read-only documents are skipped, so they never get a tag and GetDocTag returns an
            // empty string for them.
            if (e.IsReadOnly) return;
            string DictIndex = "CCZA_YYH_GUID";
            // The document must be locked to change its database when this runs outside a command
            // context.
            DocumentLock l = e.LockDocument();
            {
                Database DB = e.Database;
                using (Transaction trans = DB.StartTransaction())
                {
                    DBDictionary dictionary = trans.GetObject(DB.NamedObjectsDictionaryId, OpenMode.ForWrite) as DBDictionary;
                    if (!dictionary.Contains(DictIndex))
                    {
                        DataTable table = new DataTable();
                        table.TableName = DictIndex;
                        table.AppendColumn(CellType.CharPtr, "Guid");
                        DataCellCollection cells = new DataCellCollection();
                        DataCell cell = new DataCell();
                        // A new GUID, the literal "-YYH" and the current local time text go into
                        // the table's only cell, at row 0, column 0.
                        cell.SetString(Guid.NewGuid().ToString() + "-YYH" + System.DateTime.Now.ToString());
                        cells.Add(cell);
                        table.AppendRow(cells, true);
                        dictionary.SetAt(DictIndex, table);
                        // Registers the new table with the transaction so that it is saved when
                        // the transaction commits.
                        trans.AddNewlyCreatedDBObject(table, true);
                        table.Dispose();
                    }
                    trans.Commit();
                }
            }
            l.Dispose();
            return;
        }
        /// <summary>
        /// Reads the cell that SetDocTag wrote at row 0, column 0; it returns an empty string when
        /// the document is read-only or the entry is missing.
        /// </summary>
        public static string GetDocTag(Document e)
        {
            if(e.IsReadOnly) return "";
            string DictIndex = "CCZA_YYH_GUID";
            string tag = "";
            Database DB = e.Database;
            using (Transaction trans = DB.StartTransaction())
            {
                DBDictionary dictionary = trans.GetObject(DB.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                if (dictionary.Contains(DictIndex))
                {
                    DataTable table = trans.GetObject(dictionary.GetAt(DictIndex), OpenMode.ForRead) as DataTable;
                    tag = table.GetCellAt(0,0).Value.ToString();
                    table.Dispose();
                }
            }
            
            return tag;
        }
       
        /// <summary>
        /// Builds a DefineXData from the ASCII strings stored under appname, or returns null when
        /// there is no data for that name.
        /// </summary>
        public static DefineXData GetXdata(this Entity e,string appname)
        {
            ResultBuffer rb=e.GetXDataForApplication(appname);
            if (rb == null) return null;
            List<string> values = new List<string>();
            bool catched = false;
            
            foreach (TypedValue  trb in  rb)
            {
                // An application-name group (1001) sets or clears the flag, so only strings that
                // follow a matching name are collected.
                if (trb.TypeCode == 1001)
                {
                    string appN =trb.Value.ToString();
                    catched = appN == appname;
                }
                else if (trb.TypeCode == (Int16)DxfCode.ExtendedDataAsciiString && catched)
                {
                        values.Add(trb.Value.ToString());
                   
                }
            }
            // Exactly four strings are required, in order; for example "A", "3", "2.8", "0" become
            // LayerName "A", LayerCount "3", LayerHeight "2.8" and DownHeight "0". Any other count
            // yields null.
            if (values.Count == 4)
            {
                DefineXData dxd = new DefineXData();
                dxd.LayerName = values[0];
                dxd.LayerCount = values[1];
                dxd.LayerHeight = values[2];
                dxd.DownHeight = values[3];
                return dxd;
            }
            return null;
        }

        /// <summary>
        /// Returns null when appname has no data on the object, otherwise every non-null 1000
        /// string in order, which may be an empty list.
        /// </summary>
        public static List<string> GetXData(this string appname, DBObject e)
        {
            //获得一个Entity身上的XData chuanru  app的名字 和  idbobeject
            //返回 该App 挂在该 Idbojbjet身上的队友的string

           List<string> values = null;

            ResultBuffer rb = e.GetXDataForApplication(appname);
            if (rb != null)
            {
                values = new List<string>();

                foreach (TypedValue trb in rb)
                {
                    if (trb.TypeCode== 1000 &&trb.Value != null)
                    {
                        values.Add(trb.Value.ToString());
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// A null or empty list writes nothing.
        /// </summary>
        public static void SetXData(string appname, DBObject idbo,List<string> values)
        {//给定一个IDobject 给它设置 符合XData的特征
         //把一个 string的值 存储到挂在idbo身上

            if (values != null)
            {
                int valuesCount = values.Count;
                if (valuesCount>0)
                {
                     // Starts from the XData the object already carries for all applications and
                     // appends a new group for appname. The object must be open for write, and
                     // appname must be registered, as CheckAppName does.
                     ResultBuffer rb =idbo.XData;
                     
                    if (rb == null)
                        rb = new ResultBuffer();
                    //再添加一次
                    rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, appname));
                    
                    foreach (string value in values)
                    {
                        rb.Add(new TypedValue((Int16)DxfCode.ExtendedDataAsciiString, value));
                    }
                    // The whole buffer is assigned back, because entries added to the read buffer
                    // are not stored on the object until XData is set.
                    idbo.XData = rb;
                }
            }
        }
        
        /// <summary>
        /// 存储一个字符串
        /// </summary>
        public static void SetXData(this string appname, DBObject idbo, string value)
        {
            // Wraps the single value in a one-item list, so it is stored as one ASCII string in
            // its own group.
            SetXData(appname, idbo, new List<string> { value });
        }

        /// <summary>
        /// The application names the add-in and the program attach extended data under.
        /// </summary>
        public static readonly string[] AppNames = { "CCZA", "CCZA楼层数据", "CCZA垂直高度", "图块识别关联图元", "垂直高度标记", "图元类型标记" };

        /// <summary>
        /// 注册扩展数据应用程序名
        /// </summary>
        public static void CheckRegAppName(Database db)
        {
            // Each name is committed in its own transaction through CheckAppName.
            foreach (string appname in AppNames)
            {
                CheckAppName(db, appname);
            }
        }

        /// <summary>
        /// Registers appname in db when it is missing, in a transaction of its own.
        /// </summary>
        public static void CheckAppName(Database db, string appname)
        {
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                RegAppTable rat = trans.GetObject(db.RegAppTableId, OpenMode.ForWrite) as RegAppTable;
                BasicMethod.CheckAppName(trans, rat, appname);
                trans.Commit();
            }
        }

        /// <summary>
        /// 当前图纸的标记
        /// </summary>
        public static string DocTag
        {
            // Evaluated on every access against whichever document is active at that moment.
            get { return GetDocTag(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument); }
        }

        /// <summary>
        /// Returns the dictionary held in the first binary chunk (1004) under appname, or null when
        /// there is no XData or no chunk decodes to an object.
        /// </summary>
        public static Dictionary<string, List<DataCollection>> GetHandles(string appname, Entity e)
        {
            //把该对象身上的XDAata信息拿出来 用appname拿
            if (e.XData != null)
            {
                ResultBuffer rb = e.GetXDataForApplication(appname);
                if (rb != null)
                {
                    // 使用TypedValue 取得实例对象的TypeCode值 用以甄别Xdata内容
                    TypedValue[] TVS = rb.AsArray();
                    TypedValue TV;
                    for (int i = 0; i < TVS.Length; i++)
                    {
                        TV = TVS[i];

                        if (TV.TypeCode == 1004)
                        {
                            byte[] bytes = TV.Value as byte[];
                            object ob = DataHelp.ToObject(bytes);
                            if (ob != null)
                            {

                                // If the first decoded object is of another type, the "as" cast
                                // gives null and the loop stops there, so later chunks are not
                                // read.
                                return ob as Dictionary<string, List<DataCollection>>;
                            }

                        }
                    }
                }
            }
            return null;
        }
    }
}
