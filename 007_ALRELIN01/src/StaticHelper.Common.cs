/*
 * The StaticHelper members that the rest of the program calls and no other part holds. Blobs in the
 * project file and in the Extension files are BinaryFormatter streams: BinarySerialize writes one and BinaryDeserialize reads
 * it back, and the other serialize/deserialize names below are the same two steps. ReaderToDataTable and its
 * namesakes turn a SQLite reader into a DataTable. GetSign/HasSign apply and test Sign flags, LogException and its
 * namesakes append to the daily error log, ApplyNightMode applies the night colours, IsRelease tells a release run
 * from a debugging one, AddManualInputMarkers/DeleteTagEntities keep a multiplier box's hand-typed terms and their CAD marker blocks
 * in step, and AddRecentFile/RemoveRecentFile/GetRecentFiles/ClearRecentFiles keep the recent-files list.
 */
using AutoCAD;
using CADLocation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    static partial class StaticHelper
    {
        #region 序列化
        /// <summary>
        /// 将对象序列化为字节数组（BinaryFormatter），null 返回 null
        /// </summary>
        public static byte[] BinarySerialize(this object a)
        {
            // A null input returns null without calling the formatter. A type that BinaryFormatter
            // cannot write throws inside Serialize, which is logged as a warning and also gives
            // null. A null result therefore does not tell the caller which of the two cases
            // happened.
            if (a == null) return null;
            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    new BinaryFormatter().Serialize(ms, a);
                }
                catch (Exception ex)
                {
                    LogException(ex, null, EventLogEntryType.Warning);
                    return null;
                }
                // ToArray copies only the bytes written, not the stream's spare buffer capacity,
                // so the blob is exactly the serialized length.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 将 BinarySerialize 写出的字节数组还原为对象；空数组或无法还原的数据返回 null
        /// </summary>
        public static object BinaryDeserialize(this byte[] a)
        {
            // Null and zero-length arrays return null at once, so an empty blob column reads back
            // as "no object" rather than throwing.
            if (a == null || a.Length == 0) return null;
            using (MemoryStream ms = new MemoryStream(a))
            {
                try
                {
                    // A truncated or foreign byte array, or a stored type that can no longer be
                    // loaded, throws here. That is logged as a warning and turned into null, so
                    // callers check for null instead of catching.
                    return new BinaryFormatter().Deserialize(ms);
                }
                catch (Exception ex)
                {
                    LogException(ex, null, EventLogEntryType.Warning);
                    return null;
                }
            }
        }

        /// <summary>
        /// Every name from here to toBinary forwards to BinarySerialize or BinaryDeserialize
        /// unchanged. They share its null, empty and failure rules, and the Json, Base64 and
        /// Encryption names still produce or read raw BinaryFormatter bytes, not text.
        /// </summary>
        public static byte[] Serialize(this object a) { return BinarySerialize(a); }
        public static object Deserialize(this byte[] a) { return BinaryDeserialize(a); }
        public static object DeSerialize(this byte[] a) { return BinaryDeserialize(a); }
        public static byte[] SerializeObject(object a) { return BinarySerialize(a); }
        public static object DeserializeObject(byte[] a) { return BinaryDeserialize(a); }
        public static object BytesToObject(byte[] a) { return BinaryDeserialize(a); }
        public static object Util_DeserializeToObject(byte[] a) { return BinaryDeserialize(a); }
        public static byte[] GetBase64FromObject(object a) { return BinarySerialize(a); }
        public static object GetObjectFromBase64(byte[] a) { return BinaryDeserialize(a); }
        public static byte[] EncryptionObjectData(object a) { return BinarySerialize(a); }
        public static object DecryptionObjectBase64(byte[] a) { return BinaryDeserialize(a); }
        public static byte[] message_advancedserialize(object a) { return BinarySerialize(a); }
        public static object message_advanceddeserialize(byte[] a) { return BinaryDeserialize(a); }
        public static byte[] OASetObject(object a) { return BinarySerialize(a); }
        public static object OAGetObject(byte[] a) { return BinaryDeserialize(a); }
        public static object JsonToObject(byte[] a) { return BinaryDeserialize(a); }
        public static object GetText(byte[] a) { return BinaryDeserialize(a); }
        public static object GetQuotaType(byte[] a) { return BinaryDeserialize(a); }
        public static object convertor_tag(byte[] a) { return BinaryDeserialize(a); }
        /// <summary>
        /// The two TagConvert overloads are chosen by the static argument type. A byte[] argument
        /// reads an object back, while anything else, including a byte[] held in an object
        /// variable, is serialized.
        /// </summary>
        public static object TagConvert(byte[] a) { return BinaryDeserialize(a); }
        public static byte[] TagConvert(object a) { return BinarySerialize(a); }
        private static object ConvertToObjectData(byte[] a) { return BinaryDeserialize(a); }
        public static object DBToObject(this byte[] a) { return BinaryDeserialize(a); }
        public static byte[] DBToString(this object a) { return BinarySerialize(a); }
        public static object StaticHelperReadObjFromStream(this byte[] a) { return BinaryDeserialize(a); }
        public static byte[] StaticHelperWriteObjToStream(this object a) { return BinarySerialize(a); }
        public static object DZDeserialize(this byte[] a) { return BinaryDeserialize(a); }
        public static byte[] DZSerialize(this object a) { return BinarySerialize(a); }
        public static byte[] toBinary(this Dictionary<int, FileInfo> a) { return BinarySerialize(a); }

        /// <summary>
        /// 还原为 T，不是 T 时返回 default(T)
        /// </summary>
        public static T As<T>(this byte[] a)
        {
            object o = BinaryDeserialize(a);
            // A value of another type, or null from a failed read, gives default(T): null for
            // classes and zero for numbers. For example, a blob holding an int read with
            // As<string>() returns null.
            return o is T ? (T)o : default(T);
        }

        /// <summary>
        /// 还原保存的数值（如定额类型 "18"）
        /// </summary>
        public static decimal Decimal(this byte[] a)
        {
            // Convert.ToDecimal returns 0 for a null result, so an empty blob and a stored 0 read
            // the same. A stored string such as "18" is parsed with the current culture to 18, and
            // non-numeric text throws FormatException.
            return Convert.ToDecimal(BinaryDeserialize(a));
        }

        /// <summary>
        /// 数据库单元格或对象转为字节数组：空值为 null，字节数组原样返回，其它对象序列化
        /// </summary>
        public static byte[] ConvertByte(object a)
        {
            // Both null and DBNull mean an empty cell. A byte[] is passed through as is rather
            // than serialized again, so a blob read from the database round-trips unchanged.
            if (a == null || a == DBNull.Value) return null;
            return a as byte[] ?? BinarySerialize(a);
        }
        #endregion

        #region DataReader 转 DataTable
        /// <summary>
        /// 读出 reader 的全部行后关闭它。列类型为声明的类型；保存的值与之不符时取值的类型，值的类型不一时为 object
        /// </summary>
        public static DataTable ReaderToDataTable(this SQLiteDataReader a)
        {
            // Rows are buffered into object arrays before any column is defined, because each
            // column's type is chosen from the values actually read and not only from the declared
            // type. A null reader yields a table with no columns.
            DataTable table = new DataTable();
            if (a == null) return table;
            List<object[]> rows = new List<object[]>();
            while (a.Read())
            {
                object[] values = new object[a.FieldCount];
                // GetValues fills the array in column order and puts DBNull.Value in cells that
                // hold SQL NULL.
                a.GetValues(values);
                rows.Add(values);
            }
            for (int i = 0; i < a.FieldCount; i++)
            {
                // ToList runs inside the loop body, which matters because the lambdas capture i.
                // The list holds the distinct runtime types of the column, ignoring null and
                // DBNull.
                List<Type> types = rows.Where(r => r[i] != null && r[i] != DBNull.Value).Select(r => r[i].GetType()).Distinct().ToList();
                Type type = a.GetFieldType(i);
                // Example: a column declared Int64 whose stored values are all strings becomes a
                // string column, and one holding both Int64 and string values becomes object. A
                // column with no non-null values keeps its declared type.
                if (types.Count > 1 || (types.Count == 1 && types[0] != type)) type = types.Count == 1 ? types[0] : typeof(object);
                string name = a.GetName(i);
                // A repeated column name (e.g. two "id" of a join) gets a numbered name.
                for (int n = 1; table.Columns.Contains(name); n++) name = a.GetName(i) + n;
                // DataColumnCollection compares names case-insensitively, so "ID" and "id" also
                // count as repeats. The second becomes "id1", and "id2" is used if "id1" is taken.
                table.Columns.Add(name, type);
            }
            // Because each column type was taken from the values, Rows.Add does not have to
            // convert a value to a type it does not match.
            foreach (object[] values in rows) table.Rows.Add(values);
            // The reader is closed only after every row is copied, so callers must not read from
            // it afterwards.
            a.Close();
            return table;
        }

        /// <summary>
        /// Each alias closes the reader exactly as ReaderToDataTable does.
        /// </summary>
        public static DataTable ToDataTable(this SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable To_DataTable(this SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable ConvertTableFromDataReader(SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable dtFromReader(SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable ConvertToDataTable(SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable ExecuteDataTable(SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable ReadForDataTable(SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable FillData(SQLiteDataReader a) { return ReaderToDataTable(a); }
        public static DataTable GetData(SQLiteDataReader a) { return ReaderToDataTable(a); }
        #endregion

        #region DataRow 转模型
        /// <summary>
        /// 列值，列不存在或为空时返回 null
        /// </summary>
        private static object ColumnValue(DataRow a, string column)
        {
            // DataRow column lookup by name is case-insensitive, so "orderid" below also matches
            // an "OrderID" column. A null row, a missing column and DBNull all give null.
            if (a == null || !a.Table.Columns.Contains(column) || a[column] == DBNull.Value) return null;
            return a[column];
        }

        private static string ColumnText(DataRow a, string column)
        {
            object value = ColumnValue(a, column);
            return value == null ? null : value.ToString();
        }

        private static int? ColumnInt(DataRow a, string column)
        {
            int value;
            // A null or non-integer text such as "3.5" gives null rather than 0.
            return int.TryParse(ColumnText(a, column), out value) ? value : default(int?);
        }

        /// <summary>
        /// 读取标记列：空为分标段1，字节数组按序列化对象还原，其它按文本（名称或数值）解析
        /// </summary>
        private static Sign ColumnSign(DataRow a, string column)
        {
            object value = ColumnValue(a, column);
            // An empty cell counts as 分标段1. Text that fails to parse on the last line instead
            // gives the zero value of Sign, so the two kinds of missing value differ.
            if (value == null) return Sign.分标段1;
            if (value is byte[]) return BinaryDeserialize((byte[])value) is Sign ? (Sign)BinaryDeserialize((byte[])value) : Sign.分标段1;
            // GetEnum(string.Empty, text) parses the text itself, accepting a member name or its
            // numeric value.
            return GetEnum(string.Empty, value.ToString());
        }

        /// <summary>
        /// Returns the ModelType of a type: enums, strings, other value types, object itself, and
        /// every other type.
        /// </summary>
        private static ModelType GetModelType(Type a)
        {
            // Enum is tested before IsValueType because enums are value types too. byte[] is
            // grouped with object.
            if (a.IsEnum) return ModelType.Enum;
            if (a == typeof(string)) return ModelType.String;
            if (a.IsValueType) return ModelType.Struct;
            if (a == typeof(object) || a == typeof(byte[])) return ModelType.Object;
            return ModelType.Else;
        }

        /// <summary>
        /// Forwards to RowToModel, so the row's column mapping is whatever that method does.
        /// </summary>
        private static T FillModel<T>(DataRow row) { return RowToModel<T>(row); }

        /// <summary>
        /// 弱电基础数据行转模型（tb_WeakBasicCurrent 及其联查列）
        /// </summary>
        public static WeakCurrentBasicModel DataRowToWeakCurrentBasicModel(DataRow a)
        {
            if (a == null) return null;
            // Columns absent from the row, such as joined columns a query did not select, leave
            // their properties null.
            WeakCurrentBasicModel model = new WeakCurrentBasicModel();
            model.ID = ColumnText(a, "ID");
            model.systemid = ColumnText(a, "systemid");
            model.TextureID = ColumnText(a, "TextureID");
            // The name property is filled from the texturename column, not from a column called
            // name.
            model.name = ColumnText(a, "texturename");
            model.textureType = ColumnText(a, "textureType");
            model.layerHeight = ColumnText(a, "layerHeight");
            model.Retain = ColumnText(a, "Retain");
            model.startpoint = ColumnValue(a, "startpoint") as byte[];
            model.Multiple = ColumnText(a, "Multiple");
            model.Multiplelocation = ColumnValue(a, "Multiplelocation") as byte[];
            // There are exactly seven layers, filled from layer1 to layer7. Index 0 holds layer1.
            model.layers = new string[7];
            for (int i = 1; i <= 7; i++) model.layers[i - 1] = ColumnText(a, "layer" + i);
            model.sign = ColumnSign(a, "sign");
            return model;
        }

        /// <summary>
        /// tb_Water 的行转 WaterModel
        /// </summary>
        public static WaterModel ConvertWaterModelFromDataRow(DataRow a)
        {
            if (a == null) return null;
            // Blob columns such as location stay as raw bytes and are not deserialized here.
            WaterModel model = new WaterModel();
            model.ID = ColumnText(a, "ID");
            model.ProjectName = ColumnText(a, "ProjectName");
            model.SystemID = ColumnText(a, "SystemID");
            model.TextureID = ColumnText(a, "TextureID");
            model.SpecificationsID = ColumnText(a, "SpecificationsID");
            model.guid = ColumnText(a, "guid");
            model.name = ColumnText(a, "name");
            model.calc = ColumnText(a, "calc");
            model.positionindex = ColumnInt(a, "positionindex");
            model.OrderID = ColumnText(a, "orderid");
            model.itemName = ColumnText(a, "itemName");
            model.ExtName = ColumnText(a, "ExtName");
            model.position = ColumnText(a, "position");
            model.codename = ColumnText(a, "codename");
            model.ExtCalc = ColumnText(a, "ExtCalc");
            model.ExtUnit = ColumnText(a, "ExtUnit");
            model.Remark = ColumnText(a, "Remark");
            model.location = ColumnValue(a, "location") as byte[];
            model.sign = ColumnSign(a, "sign");
            model.oprationType = ColumnText(a, "oprationType");
            return model;
        }

        /// <summary>
        /// tb_Texture 的行转 TextureModel，行为 null 时返回 null
        /// </summary>
        public static TextureModel DataRowToTextureModel(DataRow a)
        {
            if (a == null) return null;
            // typeorderid falls back to 0 when empty or non-numeric, while orderID stays null in
            // that case.
            return new TextureModel()
            {
                ID = ColumnText(a, "ID"),
                name = ColumnText(a, "name"),
                orderID = ColumnInt(a, "orderID"),
                systemName = ColumnText(a, "systemName"),
                ascriptionID = ColumnText(a, "ascriptionID"),
                textureType = ColumnText(a, "textureType"),
                typeorderid = ColumnInt(a, "typeorderid") ?? 0
            };
        }

        /// <summary>
        /// 列值是否为真（1、True），空值为假
        /// </summary>
        public static bool CovertDbToBool(DataRow a, string column)
        {
            string text = ColumnText(a, column);
            bool value;
            // "True" and "false" are parsed case-insensitively by bool.TryParse.
            if (bool.TryParse(text, out value)) return value;
            int number;
            // Other text is tried as an integer: "1" and "2" are true, "0" is false, and "abc" or
            // an empty cell is false.
            return int.TryParse(text, out number) && number != 0;
        }

        public static bool IsDBNull(this DataRow a, int column)
        {
            // The index must be within the row's columns, or DataRow.IsNull throws.
            return a.IsNull(column);
        }

        /// <summary>
        /// 视图是否为空（null 或没有行）
        /// </summary>
        public static bool IsNull(this DataView a)
        {
            // DataView.Count counts only the rows passing its current RowFilter, so a view
            // filtered to nothing is empty too.
            return a == null || a.Count == 0;
        }
        #endregion

        #region 复制模型
        /// <summary>
        /// 复制模型：可序列化的类型深复制，其它类型逐字段复制；给出 type 时新模型的 oprationType 取它
        /// </summary>
        public static T CloneModel<T>(this T a, OprationType? type = null) where T : class
        {
            if (a == null) return null;
            // Serializable types are deep-copied by a BinaryFormatter round trip, so nested
            // objects are not shared with the original. If that round trip fails, it logs a
            // warning and returns null.
            T copy = a.GetType().IsSerializable ? BinaryDeserialize(BinarySerialize(a)) as T : null;
            // This is the fallback for non-serializable types or a failed round trip.
            // MemberwiseClone, reached by reflection because it is protected, copies fields
            // shallowly, so referenced lists and objects stay shared with the original.
            if (copy == null) copy = (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(a, null);
            // The stored operation type is the enum member's name text, and it is applied only
            // when the copy is a BaseModel.
            if (type != null && copy is BaseModel) (copy as BaseModel).oprationType = type.ToString();
            return copy;
        }

        /// <summary>
        /// These aliases pass no operation type, so the copy keeps the original's oprationType.
        /// </summary>
        public static T JsonDeepClone<T>(T a) where T : class { return CloneModel(a); }
        public static T cloneobj<T>(T a) where T : class { return CloneModel(a); }
        public static T CloneObject<T>(T a) where T : class { return CloneModel(a); }
        public static T CopyModel<T>(T a) where T : class { return CloneModel(a); }
        public static T CopyTextureModel<T>(T a) where T : class { return CloneModel(a); }

        /// <summary>
        /// 将界面上的数据合并到数据库中的给水模型
        /// </summary>
        public static void MergeWaterModel(WaterModel a, WaterModel c)
        {
            // a is changed in place with c's data added through AddRange, and c is left as the
            // source.
            a.AddRange(c);
        }

        /// <summary>
        /// 模型是否为空：null、没有行的表或视图、空文本、名称和计算式都为空的数据行
        /// </summary>
        public static bool IsEmptyModel(object a)
        {
            // The specific cases must come before the BaseModel case so that a type matching both
            // uses its own rule. Any other non-null object counts as not empty.
            if (a == null) return true;
            if (a is DataTable) return (a as DataTable).Rows.Count == 0;
            if (a is DataView) return (a as DataView).Count == 0;
            if (a is string) return string.IsNullOrWhiteSpace(a as string);
            if (a is WeakCurrentModel) return (a as WeakCurrentModel).IsEmptyCalcElectricalData();
            if (a is DefineCodeModel)
            {
                DefineCodeModel code = a as DefineCodeModel;
                return string.IsNullOrEmpty(code.code) && string.IsNullOrEmpty(code.name) && string.IsNullOrEmpty(code.count);
            }
            if (a is WaterModel)
            {
                WaterModel water = a as WaterModel;
                // Unlike the BaseModel rule below, a water row also needs an empty calc to count
                // as empty.
                return string.IsNullOrEmpty(water.ExtName) && string.IsNullOrEmpty(water.ExtCalc) && string.IsNullOrEmpty(water.calc);
            }
            if (a is BaseModel)
            {
                BaseModel model = a as BaseModel;
                return string.IsNullOrEmpty(model.ExtName) && string.IsNullOrEmpty(model.ExtCalc);
            }
            return false;
        }

        public static bool IsEmpty(this object a) { return IsEmptyModel(a); }

        /// <summary>
        /// a 中的每个 id 是否都在 b 中
        /// </summary>
        public static bool CheckInclusionOf(string[] a, string[] b)
        {
            // An empty a returns false rather than the vacuous true All would give.
            if (a == null || b == null || a.Length == 0) return false;
            // Example: a {"1","2"} and b {"2","1","3"} give true. Order and duplicates in a do not
            // matter.
            return a.All(b.Contains);
        }
        #endregion

        #region 标记
        /// <summary>
        /// 在 a 上执行标记操作 hc（见 ToSign）
        /// </summary>
        public static Sign GetSign(Sign a, Sign? hc)
        {
            // Both GetSign(…, Sign?) overloads go through the string form of ToSign, so a Sign and
            // its text give the same result.
            return a.ToSign(hc);
        }

        public static Sign GetSign(string a, Sign? hc)
        {
            return a.ToSign(hc);
        }

        /// <summary>
        /// 解析保存的标记文本（名称或数值）；b 为空时解析 a
        /// </summary>
        public static Sign GetSign(string a, string b)
        {
            return GetSign<Sign>(a, b);
        }

        public static T GetSign<T>(string a, string b) where T : struct
        {
            T result;
            // Enum.TryParse accepts member names, comma-separated names and numeric text, and it
            // is case-sensitive here. On failure result stays default(T). Example: GetSign("2",
            // "") parses "2", because b is empty.
            Enum.TryParse(string.IsNullOrEmpty(b) ? a : b, out result);
            return result;
        }

        /// <summary>
        /// GetEnum keeps GetSign's argument order: a is the fallback text and b is preferred when
        /// not empty.
        /// </summary>
        public static Sign GetEnum(string a, string b) { return GetSign(a, b); }
        public static Sign GetEnum(Sign a, Sign? hc) { return GetSign(a, hc); }

        public static Sign ToSign(this Sign a, Sign? hc)
        {
            // The value is turned into its enum text and passed with the same hc to the string
            // overload, so both overloads share one rule.
            return a.ToString().ToSign(hc);
        }

        /// <summary>
        /// 拆分出组合标记中的每一个单独标记
        /// </summary>
        public static Sign[] TransitionSign(this Sign a)
        {
            // Returns every defined member other than Default whose bits are all set in a, in
            // ascending value order. This includes any named combination members as well as the
            // single flags.
            return Enum.GetValues(typeof(Sign)).Cast<Sign>().Where(item => item != Sign.Default && (a & item) == item).ToArray();
        }

        /// <summary>
        /// a 是否含有标记 b
        /// </summary>
        public static bool HasSign(this Sign a, Sign b)
        {
            // Every bit of b must be present in a. Example: for a made of flags X and Y, b = X is
            // true, but b = X combined with Z is false. Default is never reported as present.
            return b != Sign.Default && (a & b) == b;
        }

        /// <summary>
        /// Has, HasFlag and InTheCategory all follow HasSign, not Enum.HasFlag, so Default gives
        /// false.
        /// </summary>
        public static bool Has(this Sign a, Sign b) { return HasSign(a, b); }
        public static bool HasFlag(Sign a, Sign b) { return HasSign(a, b); }
        public static bool InTheCategory(Sign a, Sign b) { return HasSign(a, b); }
        #endregion

        #region 日志
        /// <summary>
        /// 追加到 ErrorLog\errorlog_yyyyMMdd(工程文件名).log
        /// </summary>
        private static void WriteErrorLog(string text)
        {
            // The log folder is created on first use next to the executable, not in the user's
            // profile.
            string logDir = Path.Combine(Application.StartupPath, "ErrorLog");
            if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);
            // One file is used per local day. When a project database is open its file name is
            // appended, as in errorlog_yyyyMMdd(name.ext).log, so each project logs separately.
            string logFileName = "errorlog_" + DateTime.Now.ToString("yyyyMMdd");
            if (!String.IsNullOrEmpty(SqliteHelper.Instance.path)) logFileName += "(" + new FileInfo(SqliteHelper.Instance.path).Name + ")";
            // Each entry starts with a blank line and a local timestamp with four fractional
            // digits. AppendAllText creates the file if needed, and write failures are not caught
            // here.
            File.AppendAllText(Path.Combine(logDir, logFileName + ".log"), string.Format("\n\n{0} {1}\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff"), text));
        }

        /// <summary>
        /// 记录异常
        /// </summary>
        public static void LogException(Exception ex, string title = null, EventLogEntryType type = EventLogEntryType.Error)
        {
            // The entry text is the level followed directly by the title, then the exception's
            // ToString with its stack trace. For example, a null title gives "Warning:" and the
            // CAD deletions below give "Information【CAD】:".
            WriteErrorLog(string.Format("{0}{1}:\n{2}", type, title, ex));
        }

        public static void WriteLog(Exception ex, string title = null, EventLogEntryType type = EventLogEntryType.Error) { LogException(ex, title, type); }
        /// <summary>
        /// Writes the text as given, with no level or title prefix.
        /// </summary>
        public static void WriteLog(string text) { WriteErrorLog(text); }
        public static void ShowSysLog(Exception ex, string title = null, EventLogEntryType type = EventLogEntryType.Error) { LogException(ex, title, type); }
        public static void logging(this Exception ex, string title = null, EventLogEntryType type = EventLogEntryType.Error) { LogException(ex, title, type); }
        public static void OAEnqueue(this Exception ex) { LogException(ex); }

        /// <summary>
        /// 调试输出
        /// </summary>
        public static void DebugPrint(object a)
        {
            // Console output is only visible when a console or debugger output is attached.
            Console.WriteLine(a);
        }

        /// <summary>
        /// Both forward the text unchanged to NoticeBox.ShowBox.
        /// </summary>
        public static void ShowErrorMessage(string a) { NoticeBox.ShowBox(a); }
        public static void OAMsgBox(string a) { NoticeBox.ShowBox(a); }
        #endregion

        #region 窗体
        /// <summary>
        /// 发布运行（没有附加调试器）时为真：隐藏开发用菜单，计算窗口默认置顶
        /// </summary>
        public static bool IsRelease
        {
            // Reads the debugger state on every access, not the build configuration, so attaching
            // a debugger at run time flips it.
            get { return !Debugger.IsAttached; }
        }

        /// <summary>
        /// Both are plain aliases of IsRelease.
        /// </summary>
        public static bool fixedChecked { get { return IsRelease; } }
        public static bool IsFixed { get { return IsRelease; } }

        /// <summary>
        /// 附加了调试器时为真
        /// </summary>
        public static bool debug
        {
            get { return Debugger.IsAttached; }
        }

        /// <summary>
        /// 以管理员身份运行时才可查看文件的操作记录
        /// </summary>
        public static bool HaveInternetViewPermission
        {
            // With Windows UAC, a process that is not elevated is not in the Administrator role
            // even for an administrator account, so this is true only when running elevated.
            get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
        }

        /// <summary>
        /// 夜间模式：19:00 至次日 7:00 打开的窗体及其控件用深色
        /// </summary>
        public static void ApplyNightMode(Control a)
        {
            // Hours 7 to 18 return unchanged, so dark colours apply from 19:00 to 06:59. The check
            // happens only at this call, and nothing switches the colours back later.
            if (DateTime.Now.Hour >= 7 && DateTime.Now.Hour < 19) return;
            SetNightColor(a);
        }

        private static void SetNightColor(Control a)
        {
            // Colours are set on the control first and then on every child recursively, so nested
            // panels and their contents all turn dark.
            a.BackColor = Color.FromArgb(45, 45, 48);
            a.ForeColor = Color.Gainsboro;
            // A grid's background and default cell colours are separate from BackColor, so they
            // are set explicitly. The cells use a darker shade than the surrounding control.
            if (a is DataGridView)
            {
                DataGridView dgv = a as DataGridView;
                dgv.BackgroundColor = a.BackColor;
                dgv.DefaultCellStyle.BackColor = Color.FromArgb(30, 30, 30);
                dgv.DefaultCellStyle.ForeColor = Color.Gainsboro;
            }
            foreach (Control item in a.Controls) SetNightColor(item);
        }

        /// <summary>
        /// These aliases get the same time-of-day check.
        /// </summary>
        public static void ApplyFormStyle(Control a) { ApplyNightMode(a); }
        public static void Added(Control a) { ApplyNightMode(a); }
        public static void Translationaction(Control a) { ApplyNightMode(a); }
        #endregion

        #region 倍数与CAD标记
        /// <summary>
        /// 文本框 Tag 中的CAD结果：Tag 为字典，或 object[] 的第3项为字典
        /// </summary>
        private static Dictionary<string, List<DBResult>> TagResults(object tag)
        {
            object[] array = tag as object[];
            // For an object[] Tag, only the third item is used, and an array of two or fewer items
            // leaves the array itself, which is not a dictionary. Any other Tag type yields null.
            if (array != null && array.Length > 2) tag = array[2];
            return tag as Dictionary<string, List<DBResult>>;
        }

        /// <summary>
        /// 文本框中手动输入、还没有对应CAD结果的项，在CAD中放置标记块，结果记在 Tag 的"手动输入"下
        /// </summary>
        /// <param name="a">倍数文本框，Tag 为 Dictionary&lt;string, List&lt;DBResult&gt;&gt;</param>
        /// <param name="key">Tag 中量取结果的键</param>
        /// <param name="name">标记块名称（系统）</param>
        /// <param name="spec">标记块材质及规格</param>
        /// <param name="text">规格后的附加文字</param>
        /// <param name="unit">单位</param>
        /// <param name="step">布置点</param>
        public static void AddManualInputMarkers(TextBox a, string key, string name, string spec, string text, string unit = null, Step step = null)
        {
            // Nothing is placed without a layout point or text to mark.
            if (a == null || step == null || string.IsNullOrEmpty(a.Text)) return;
            Dictionary<string, List<DBResult>> dic = TagResults(a.Tag) ?? new Dictionary<string, List<DBResult>>();
            // Example: "3 + 5 ++2" gives the terms "3", "5" and "2".
            List<string> terms = a.Text.Split('+').Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
            foreach (DBResult result in dic.Values.SelectMany(list => list))
            {
                // Terms that already match a recorded result text are dropped, one term per
                // result, since List.Remove removes only the first match. With results "5", the
                // terms 3, 5 and 2 leave 3 and 2.
                if (result != null && result.Result != null) terms.Remove(result.Result.Trim());
            }
            // If every term is already covered, no block is placed.
            if (terms.Count == 0) return;
            // One marker block carries all remaining terms joined again with "+", for example
            // "3+2".
            DBResult res = DBFunction.func_AddBlockToCenter(name, spec, text, string.Join("+", terms), unit, step);
            // A failed or absent result records nothing, so the Tag is left as it was.
            if (res == null || res.state != DBResultState.Success) return;
            if (!dic.ContainsKey("手动输入")) dic.Add("手动输入", new List<DBResult>());
            dic["手动输入"].Add(res);
            // When the dictionary came from inside an object[] Tag, the Add above already changed
            // it in place. Only other Tags are replaced with the dictionary.
            if (!(a.Tag is object[])) a.Tag = dic;
        }

        /// <summary>
        /// Both aliases pass every argument through in the same order.
        /// </summary>
        public static void SetValue(TextBox a, string key, string name, string spec, string text, string unit = null, Step step = null) { AddManualInputMarkers(a, key, name, spec, text, unit, step); }
        public static void updateformulacell(TextBox a, string key, string name, string spec, string text, string unit = null, Step step = null) { AddManualInputMarkers(a, key, name, spec, text, unit, step); }

        /// <summary>
        /// 删除文本框 Tag 中记录的、当前CAD文档里的图元，并清空 Tag
        /// </summary>
        public static void DeleteTagEntities(TextBox a)
        {
            Dictionary<string, List<DBResult>> dic = TagResults(a.Tag);
            // Without a running CAD application nothing is deleted, yet the Tag is still cleared
            // below.
            if (dic != null && DBFunction.app != null)
            {
                AcadDocument doc = DBFunction.app.ActiveDocument;
                foreach (DBResult result in dic.Values.SelectMany(list => list))
                {
                    // Handles only mean something in the drawing they came from, so results
                    // recorded in another document are skipped.
                    if (result == null || result.Handles == null || result.DocumentName != doc.Name) continue;
                    foreach (string handle in result.Handles)
                    {
                        // A failed lookup or delete is logged at Information level, and the loop
                        // moves on to the remaining handles.
                        try
                        {
                            (doc.HandleToObject(handle) as AcadEntity).Delete();
                        }
                        catch (Exception ex)
                        {
                            // The entity may already be gone from the drawing.
                            LogException(ex, "【CAD】", EventLogEntryType.Information);
                        }
                    }
                }
                // The display is refreshed once after all deletions rather than once per entity.
                DBFunction.app.Update();
            }
            // The Tag is cleared in every path, so the records of entities in other documents are
            // dropped as well.
            a.Tag = null;
        }

        /// <summary>
        /// Both aliases have the same effect, including clearing the Tag.
        /// </summary>
        public static void updateratio(TextBox a) { DeleteTagEntities(a); }
        public static void ClearTextBoxBasic(TextBox a) { DeleteTagEntities(a); }
        #endregion

        #region 最近打开的文件
        /// <summary>
        /// Both forward to ExtensionFilePath, so they give the same path for the same ExtensionEnum
        /// value.
        /// </summary>
        private static string GetWhiteListPath(ExtensionEnum a) { return ExtensionFilePath(a); }

        public static string ToPath(this ExtensionEnum a) { return ExtensionFilePath(a); }

        /// <summary>
        /// 添加到最近打开的文件
        /// </summary>
        public static void AddRecentFile(FileInfo a) { a.AddHistories(); }

        /// <summary>
        /// 从最近打开的文件中删除
        /// </summary>
        public static void RemoveRecentFile(FileInfo a) { a.RemoveHistories(); }

        /// <summary>
        /// 最近打开的文件，键越大越近
        /// </summary>
        public static Dictionary<int, FileInfo> GetRecentFiles() { return GetWhiteList(); }

        /// <summary>
        /// 清空最近打开的文件
        /// </summary>
        public static void ClearRecentFiles()
        {
            string path = ExtensionFilePath(ExtensionEnum.历史打开文件记录);
            // Deleting the history file clears the whole list, and a missing file is simply left
            // alone.
            if (File.Exists(path)) File.Delete(path);
        }

        /// <summary>
        /// isOpen 为真时把文件加入最近打开的文件，否则从中删除
        /// </summary>
        public static void Observers(string filename, bool isOpen)
        {
            // A FileInfo is built from the name either way. An empty name makes the FileInfo
            // constructor throw.
            if (isOpen) AddRecentFile(new FileInfo(filename));
            else RemoveRecentFile(new FileInfo(filename));
        }

        /// <summary>
        /// RecordDistinct 按场景记录的数据，没有时返回 null
        /// </summary>
        public static List<string> GetRecorded(string typename)
        {
            // Returns the list object held in dics itself, not a copy, so changes to it are seen
            // by later callers.
            return dics.ContainsKey(typename) ? dics[typename] : null;
        }
        #endregion

        #region 剪贴板
        private static void CopyedText(string a)
        {
            // Clipboard.SetText throws on null or empty text, so an empty copy clears the
            // clipboard instead.
            if (string.IsNullOrEmpty(a)) Clipboard.Clear();
            else Clipboard.SetText(a);
        }

        /// <summary>
        /// 放到剪贴板，b 为真时程序退出后仍保留
        /// </summary>
        public static void PutOnClipboard(object a, bool b)
        {
            // Clipboard calls need an STA thread, as on a normal WinForms UI thread.
            Clipboard.SetDataObject(a, b);
        }

        /// <summary>
        /// The builder's current text is copied.
        /// </summary>
        public static void SetTextToClipboard(StringBuilder a, bool b) { PutOnClipboard(a.ToString(), b); }

        /// <summary>
        /// 选中单元格按行（Tab 分隔列）复制到剪贴板
        /// </summary>
        public static void CopySelectedCell(DataGridViewSelectedCellCollection a)
        {
            // Cells are grouped by row, rows are ordered top to bottom and cells left to right,
            // and null values become empty fields. Unselected cells are not padded, so a row with
            // columns 0 and 2 selected gives two fields.
            var rows = a.Cast<DataGridViewCell>().GroupBy(c => c.RowIndex).OrderBy(g => g.Key)
                .Select(g => string.Join("\t", g.OrderBy(c => c.ColumnIndex).Select(c => c.Value == null ? "" : c.Value.ToString())));
            // Example: cells "a" and null in row 0 and "b" in row 1 give "a\t\r\nb". An empty
            // selection clears the clipboard.
            CopyedText(string.Join("\r\n", rows));
        }
        #endregion

        #region 文字
        /// <summary>
        /// 统一计算式格式（见 FormatExpression）
        /// </summary>
        public static string NormalizeExpression(this string a) { return a.FormatExpression(); }

        /// <summary>
        /// 全角字符转半角
        /// </summary>
        public static string ToHalfWidth(this string a)
        {
            // Null passes through as null.
            if (a == null) return null;
            char[] chars = a.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // The ideographic space becomes an ASCII space. The full-width block U+FF01 to
                // U+FF5E maps to ASCII by subtracting 0xFEE0, so U+FF21 'Ａ' becomes 'A'.
                if (chars[i] == '\u3000') chars[i] = ' ';
                else if (chars[i] > '\uFF00' && chars[i] < '\uFF5F') chars[i] = (char)(chars[i] - 0xFEE0);
            }
            return new string(chars);
        }

        public static string OAConvertToDBC(this string a) { return ToHalfWidth(a); }
        public static string ElementNameMatching(this string a) { return ToHalfWidth(a); }

        /// <summary>
        /// 转半角并去掉末尾的括号部分，如 "AL1(2)" 为 "AL1"
        /// </summary>
        public static string DBTrimEndNumOrBracket(this string a)
        {
            // Only the last trailing group in round or square brackets is removed, along with its
            // surrounding spaces. "AL1 (2)" gives "AL1", and "A(1)(2)" gives "A(1)".
            return Regex.Replace(ToHalfWidth(a), @"\s*(\([^()]*\)|\[[^\[\]]*\])\s*$", string.Empty);
        }

        /// <summary>
        /// 把计算式中的每个数保留 b 位小数（b 为空时 2 位）
        /// </summary>
        public static string RoundNumbers(string a, int? b)
        {
            if (string.IsNullOrEmpty(a)) return a;
            // Each unsigned number is rounded on its own, and signs and operators stay as they
            // are. Example: "1.2345+2" with b null gives "1.23+2".
            return Regex.Replace(a, @"\d+(\.\d+)?", m => Math.Round(double.Parse(m.Value), b ?? 2).ToString());
        }

        /// <summary>
        /// 转为可用于 DataView 过滤条件的文字：单引号加倍，like 时通配符和方括号放进方括号
        /// </summary>
        public static string Strtolikablestr(string a, bool like)
        {
            // Null passes through as null.
            if (a == null) return null;
            if (like)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in a)
                {
                    // Wrapping each wildcard or bracket in brackets makes a DataView LIKE filter
                    // treat it literally. Example: "a*b" gives "a[*]b".
                    if (c == '*' || c == '%' || c == '[' || c == ']') sb.Append('[').Append(c).Append(']');
                    else sb.Append(c);
                }
                a = sb.ToString();
            }
            // Quotes are doubled in both modes, so "b's" becomes "b''s" inside a quoted filter
            // literal.
            return a.Replace("'", "''");
        }

        /// <summary>
        /// Same rules as Strtolikablestr.
        /// </summary>
        public static string AddEscapeChar(string a, bool like) { return Strtolikablestr(a, like); }

        public static int ToInt32(this string a)
        {
            int value;
            // Failure leaves value at 0, so null, "" and "12a" all give 0.
            int.TryParse(a, out value);
            return value;
        }

        /// <summary>
        /// 规格名称按其中的数字排序，如 DN15、DN20、DN100
        /// </summary>
        public static List<string> func_OrderSpecifications(this List<string> a)
        {
            // Sorting uses the first number in each name, then the full text to break ties.
            // Example: DN100, DN15 and DN20 give keys 100, 15 and 20, so the order is DN15, DN20,
            // DN100. Names with no digits go last.
            return a.OrderBy(s => Regex.Matches(s ?? "", @"\d+(\.\d+)?").Cast<Match>().Select(m => double.Parse(m.Value)).DefaultIfEmpty(double.MaxValue).First()).ThenBy(s => s).ToList();
        }

        /// <summary>
        /// 弱电计算窗口中需要统计的数据所在列的前一列
        /// </summary>
        public const int SupplyCalculateColumnIndex = 0;
        #endregion

        #region 树节点
        /// <summary>
        /// Each child-node name forwards to SetChildNodeCheckedState and each parent-node name to
        /// SetParentNodeCheckedState, with the same arguments.
        /// </summary>
        public static void DoWithNoEvent(TreeNode a, bool check, TreeViewEventHandler callback = null) { a.SetChildNodeCheckedState(check, callback); }
        public static void DoWithNoAllParentNode(TreeNode a, TreeViewEventHandler callback) { a.SetParentNodeCheckedState(callback); }
        public static void AllChildNodesCheckedState(TreeNode a, bool check, TreeViewEventHandler callback = null) { a.SetChildNodeCheckedState(check, callback); }
        public static void AllParentNodesCheckedState(TreeNode a, TreeViewEventHandler callback) { a.SetParentNodeCheckedState(callback); }
        public static void CheckChildNodes(this TreeNode a, bool check, TreeViewEventHandler callback) { a.SetChildNodeCheckedState(check, callback); }
        public static void CheckParentNodes(this TreeNode a, TreeViewEventHandler callback) { a.SetParentNodeCheckedState(callback); }
        #endregion

        #region 线缆汇总
        /// <summary>
        /// The ref list is passed straight through, so a list the callee replaces reaches the
        /// caller.
        /// </summary>
        private static bool CalcAccessory(string name, string countstr, string scale, string[] ids, List<string> datasourceids, ref List<WindModel> winds, string area)
        {
            return check(name, countstr, scale, ids, datasourceids, ref winds, area);
        }

        /// <summary>
        /// specIndex is passed by ref, so the callee's change to it is seen by the caller.
        /// </summary>
        private static string CutLoopSpecification(string loopName, ref int specIndex) { return CutSpecific(loopName, ref specIndex); }

        /// <summary>
        /// This and the wrappers below pass every argument unchanged and in the same order to their
        /// Calc methods.
        /// </summary>
        private static void AddSlotting(string sourceName, string itemName, int count, string groupName, string laying, Dictionary<int, List<ElectSumType>> summary)
        {
            CalcKaocao(sourceName, itemName, count, groupName, laying, summary);
        }

        private static void AddConduit(string sourceName, string itemName, int count, string groupName, string remark, string laying, Dictionary<int, List<ElectSumType>> summary, string tableKey)
        {
            CalcDetaisAndWireMeter(sourceName, itemName, count, groupName, remark, laying, summary, tableKey);
        }

        private static void AddMineralCableItem(string sourceName, string itemName, int count, string groupName, string name, string kind, string specification, double area, int cores, string laying, bool single, List<ElectSumType> items, string tableKey, string loopName)
        {
            CalcMineralCableBusway(sourceName, itemName, count, groupName, name, kind, specification, area, cores, laying, single, items, tableKey, loopName);
        }

        private static void AddOtherWire(string sourceName, Regex specRegex, Regex numberRegex, string itemName, int count, string groupName, string loopName, string cableType, string remark, string spare, string laying, Dictionary<int, List<ElectSumType>> summary, string tableKey)
        {
            CalcOtherWire(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, cableType, remark, spare, laying, summary, tableKey);
        }

        private static void AddOtherCable(string sourceName, string itemName, int count, string groupName, string loopName, string cableType, string remark, string spare, string laying, Dictionary<int, List<ElectSumType>> summary, string tableKey)
        {
            CalcOtherCable(sourceName, itemName, count, groupName, loopName, cableType, remark, spare, laying, summary, tableKey);
        }
        #endregion
    }
}
