/*
 * Static extension helpers for the take-off models. The ToList overloads return field-by-field
 * copies of system, texture, specification, weak-current and summary records, and the AddRange
 * overloads copy selected fields from one water or electrical record into an existing one.
 * CalcValue walks the water view rows of one system, matches each row's ExtName against
 * ventilation keyword regexes, and hands the row to one of three calculation routines that all
 * append to the shared wind model list. Process-wide static state, notably CommunalTabledics keyed
 * by home path, must be filled before CalcValue runs. The remaining helpers test rows for
 * emptiness, normalise formula text, reduce text to Chinese characters and serialise objects to
 * bytes with BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;


namespace ALRELIN._0._1
{
    static partial class StaticHelper
    {
        #region 成员
        /// <summary>
        /// Texture names for weak-current wire stock and lamps; 热镀锌钢管 appears in both lists.
        /// </summary>
        public static string[] WeakCurrentWireStockTextures = new string[]
            {
                 "热镀锌钢管",
                 "电力金具",
                 "玻璃钢管"
            };
        public static string[] WeakCurrentLampTextures = new string[]
            {
                 "塑料管",
                "热镀锌钢管",
                "热镀锌钢管配管"
            };
        /// <summary>
        /// 静态属性，方便数据传递
        /// </summary>
        public static bool StaticFlag = false;
        /// <summary>
        /// Starts empty; CalcValue indexes it by home path, so it must already hold an entry for
        /// that path or the lookup throws. WindTabledics is read and filled by Open.
        /// </summary>
        public static Dictionary<string, CommunalTable> CommunalTabledics = new Dictionary<string, CommunalTable>();
        public static Dictionary<string, WindTable> WindTabledics = new Dictionary<string, WindTable>();
        /// <summary>记录数据 key为场景</summary>
        static Dictionary<string, List<string>> dics = new Dictionary<string, List<string>>();
        #region 给水计算用到
        /// <summary>
        /// Public and mutable, so a change made by any caller is seen by every other user of the
        /// list.
        /// </summary>
        public static List<string> waterguids = new List<string>()
        {
            "3B660B7E-0F28-477C-A8E0-D98FCF719D19",
            "3F9CEEB1-E0A1-40B6-9484-D5AF44487217",
            "807578C4-2CFB-4DD3-808E-78AAF30D5B33",
            "80A4D636-67EB-4A6A-9D25-71E0F4F1008F",
            "889BD3F0-BD37-4063-8BBF-E22C4D26A929",
            "9B64718E-4655-4A41-9D27-069B9F316E32",
            "A34E6112-76D2-4366-B300-5FBBEA648053",
            "5EFFE30A-3C66-41CD-A91D-B6B64922B1A0",
            "0D127D22-A4FB-4CAB-B728-B9EFC13D0B57",
            "0CAD3284-6B10-4C00-893B-3E6CE8624895",

            "19EC3D3E-4A81-4B57-B61E-6E5FECA9AE32",
            "0FDEDB21-679F-483B-96AE-35C81E4260FA",
            "DEE6D95F-B0CB-448F-87F6-FABF8CC6F236",
            "787AD32F-6B1F-4D4F-A23C-C10AE47AE04A"
        };
        public static List<string> bridgeguids = new List<string>()
        {
            "ED7D3BC2-76D4-4DD2-A39B-A56050833CA2",
            "02E275BC-BA40-4670-AADE-768B4F16212B",
            "5CC1F0F8-A651-4FC7-A3F4-42532B99D26B",
            "D69F3387-5B95-46AC-9BBA-C01F45C1A5D1",
            "223DEB81-4547-45EA-846B-45159B9AFA94",
            "2EE9BA0D-BB34-44C4-8009-B0F1C362ED93",
            "822F4B4D-4F8C-4BD0-8BE5-A4BBC09172D4",
            "6C9A0E08-4360-46E5-B6A0-EC31D7D682D2",
            "A490DDA2-9A01-4236-8DC4-E3B13DDAAFF3",
            "BF0E3B76-E1A0-4C22-9A38-2EA915D17D85",
            "11A3CD01-7EF9-4ABB-8A4F-C67DC07091F1",
            "D7D935BF-5E98-428F-99A2-B4BBE13AB8A4",
            "B777BCD1-5719-411C-B62E-55951B4B74F5",
            "B0F51EB3-987C-497B-B59D-28FA2A129428",
            "E03AB396-1D45-48CC-9358-E02D577C9EC0",
            "29BD9B2B-8E6C-430A-9863-F13FA2C7504F",
            "1A689415-DC01-48FC-BE50-A0B21E55DE29",
            "FD03FC86-8931-49B3-AACA-7DAFC21A71B9",
            "8A7CC80C-1C77-444C-AEE1-D26D4812C9EE",
            "5813ED6F-4A32-4266-A944-59352348D74B",
            "45ED64LD-17C0-4C3D-BC8F-E4AA3D45CA97",
            "85BF8879-2A08-4156-BD4E-A6E3DACAFFFC",
            "9E14B7A6-2166-44A9-B7B8-F71E753036CC",
            "0B3B8F64-309A-4495-B6F8-AC9DE0749B04",
            "1C73BCFF-47AD-418D-8794-016B002792CF",
            "F7F70AE9-69C0-4621-8559-84EE3DB505D6",
            "787ad32f-6b1f-4d4f-a23c-c10ae47ae04a"
        };
        #endregion
        #endregion
        #region 空调之类的计算
        #region ToList扩展
        /// <summary>
        /// Copies through the constructor; orderID is read with .Value, so a record whose orderID
        /// is null throws InvalidOperationException here.
        /// </summary>
        public static SystemModel ToList(this SystemModel a)
        {
            return new SystemModel(a.ID, a.name, a.orderID.Value, a.systemtype, a.systemtypeorderid);
        }
        public static TextureModel ToList(this TextureModel a)
        {
            // systemID is not a constructor argument, so it is set in the initializer to keep the
            // copy complete.
            return new TextureModel(a.ID, a.name, a.textureType, a.orderID, a.systemName, a.typeorderid) { systemID = a.systemID };
        }
        public static SpecificationsModel ToList(this SpecificationsModel a)
        {
            // A null source yields a default-constructed model instead of null, and the third
            // constructor argument is passed as null rather than copied from the source.
            return a == null ? new SpecificationsModel() : new SpecificationsModel(a.ID, a.name, null, a.TextureID, a.remark) { ascriptionID = a.ascriptionID };
        }
        #endregion

        public static void AddRange(this WaterModel a, WaterModel c)
        {
            a.ID = c.ID;
            a.itemName = c.itemName;
            a.position = c.position;
            a.codename = c.codename;
            a.ExtUnit = c.ExtUnit;
            a.Remark = c.Remark;
            a.oprationType = c.oprationType;
            // oprationType has just been copied from c, so ExtName and ExtCalc are taken only for
            // manual rows; for any other type the target keeps its own formula text.
            if (a.oprationType != OprationType.Manual.ToString()) return;
            a.ExtName = c.ExtName;
            a.ExtCalc = c.ExtCalc;
        }
        public static void AddRange(this WaterModel a, WaterModel.WaterViewModel c)
        {
            // Copies only the identity, project, system and order fields from the view row; the
            // view's orderid feeds the model's OrderID.
            a.ID = c.ID;
            a.ProjectName = c.ProjectName;
            a.oprationType = c.oprationType;
            a.SystemID = c.SystemID;
            a.OrderID = c.orderid;
        }
        /// <summary>
        /// 判断 WaterModel 是否是系统行
        /// </summary>
        /// <returns> 是 或 否 </returns>
        public static bool IsSystemWater(this WaterModel a)
        {
            // A missing row is treated as a system row.
            if (a == null)
                return true;
            // Counts the public properties whose value is null, using reflection; the row is a
            // system row only when exactly 20 are null, so adding or removing a property on
            // WaterModel changes the result.
            return a.GetType().GetProperties().Count(x => x.GetValue(a) == null) == 20;
        }

        /// <summary>
        /// 给水项目 识别并计算数据 有专业内识别 也有用语言中枢的关键字
        /// </summary>
        public static void CalcValue(this List<WaterModel.WaterViewModel> a, SystemModel systemModel, ref List<WindModel> windModels, List<TextureModel> texturemodels,
            List<SpecificationsModel> specificationss, string homepath)
        {
            // Plenum, silencer, valve and outlet keywords; the parentheses in the sealed-valve
            // entry are escaped because the list is joined into one regex alternation below.
            List<string> patternstr = new List<string>()
            {
                //静压箱
                "静压箱",
                //消声器
                "微穿孔板消声器",
                "复合阻抗消声器",
                "消声弯头",
                //防火阀
                "70℃防火阀",
                "150℃防火阀",
                "280℃防火阀",
                //阀部
                "70℃电动防火阀",
                "150℃电动防火阀",
                "280℃电动防火阀",
                "风管止回阀",
                "对开式多叶调节阀",
                "排烟防火阀",
                "70℃电动调节阀",
                "280℃电动调节阀",
                "电动双位调节风口风阀",
                "电动多叶调节阀",
                "电动防烟防火阀",
                "手\\(电\\)动密闭阀",
                "定风量阀",
                "插板阀",
                "蝶阀",
                "余压阀",
                //风口
                "单层百叶风口",
                "双层百叶风口",
                "防雨百叶风口",
                "垂直百叶风口",
                "多叶排烟口",
                "多叶送风口",
                "方形散流器",
                "圆形散流器",
                "侧球形喷口",
                "旋流风口",
                "筒形喷口",
                "导流叶片",
                "防虫网"
            };
            // Duct-material keywords; a row whose name contains one of these is computed against a
            // width table.
            Regex regX = new Regex("(镀锌钢板|玻璃钢|玻镁复合型风管|双面铝箔复合型风管)");
            // The alternation is not anchored, so a keyword anywhere in ExtName matches.
            Regex reg = new Regex(@"(" + string.Join("|", patternstr) + ")");

            // Throws if CommunalTabledics is null or lacks homepath. The system-specific width
            // table is chosen by matching CompatibleID to the system's ID, and it may be null.
            WindTable windtable = CommunalTabledics[homepath].windtable;
            WindSystemWidthTable windsystemtable = windtable.dt_SystemWidths.FirstOrDefault(x => x.CompatibleID == systemModel.ID);
            foreach (WaterModel.WaterViewModel f in a)
            {
                // Row ids in a fixed order (system, project, texture, specification) followed by
                // the data source ids; datasourceids must not be null or Concat throws.
                List<string> ids = new[] { f.SystemID, f.ProjectID, f.TextureID, f.SpecificationsID }.ToList().Concat(f.datasourceids).ToList();

                // Keyword rows are tested before material rows, so a name containing both, such as
                // a fire damper in galvanised sheet, goes to CalcAccessory only.
                if (!string.IsNullOrEmpty(reg.Match(f.ExtName).Value))
                {
                    // A null multiple is passed as "1". When CalcAccessory reports failure the user is told
                    // the formula is wrong, but the loop still moves on to the next row.
                    if (!CalcAccessory(f.ExtName, f.ExtCalc, f.multiple == null ? "1" : f.multiple.ToString(), ids.ToArray(), f.datasourceids, ref windModels, homepath))
                        NoticeBox.ShowBox(string.Format("当前数据:{0} 计算式有误", f.ExtName), null);
                    continue;
                }

                string key = regX.Match(f.ExtName).Value;
                if (!string.IsNullOrEmpty(key))
                {
                    // Uses the system's own width table when one was found, and otherwise falls
                    // back to the basic width table of the same wind table.
                    if (windsystemtable != null)
                        CalcDuctArea(f.ExtName, f.ExtCalc, f.multiple == null ? "1" : f.multiple.ToString(), ids.ToArray(), f.datasourceids, windsystemtable.dt_Width, ref windModels, homepath);
                    else
                        CalcDuctArea(f.ExtName, f.ExtCalc, f.multiple == null ? "1" : f.multiple.ToString(), ids.ToArray(), f.datasourceids, windtable.dt_BasicWidth, ref windModels, homepath);
                    continue;
                }
                // Rows matching neither regex go to CalcOtherItem together with the full system, texture and
                // specification lists.
                CalcOtherItem(systemModel, f, ids.ToArray(), ref windModels, texturemodels, specificationss, homepath);

            }
        }

        #endregion

        #region 电气
        #region ToList扩展
        /// <summary>
        /// Unlike the other copies there is no null check here, so a null source throws
        /// NullReferenceException.
        /// </summary>
        public static WeakCurrentBasicModel ToList(this WeakCurrentBasicModel a)
        {
            return new WeakCurrentBasicModel()
            {
                ID = a.ID,
                systemid = a.systemid,
                TextureID = a.TextureID,
                layerHeight = a.layerHeight,
                Retain = a.Retain,
                startpoint = a.startpoint,
                Multiple = a.Multiple,
                layers = a.layers
            };
        }

        public static WeakCurrentModel ToList(this WeakCurrentModel a)
        {
            // Null in, null out.
            if (a == null)
                return null;
            // Scalar fields are copied by value, but ids and calcs are the same list instances as
            // the source, so mutating one list changes both records.
            WeakCurrentModel model = new WeakCurrentModel()
            {
                ID = a.ID,
                basicid = a.basicid,
                TextureID = a.TextureID,
                SystemID = a.SystemID,
                loop = a.loop,
                specifications = a.specifications,
                endload = a.endload,
                endpoint = a.endpoint,
                lines = a.lines,
                ExtName = a.ExtName,
                ExtCalc = a.ExtCalc,
                location = a.location,
                OrderID = a.OrderID,

                type = a.type,
                DataType = a.DataType,
                sign = a.sign,
                Result = a.Result,
                ids = a.ids,
                name = a.name,
                position = a.position,
                calcs = a.calcs,
                oprationType = a.oprationType
            };
            // Missing lists are replaced with empty ones so callers can add to the copy without a
            // null check.
            if (model.ids == null)
                model.ids = new List<string>();
            if (model.calcs == null)
                model.calcs = new List<string>();
            return model;
        }

        public static SummaryModel ToList(this SummaryModel a)
        {
            if (a == null)
                return null;
            SummaryModel r = new SummaryModel()
            {
                ID = a.ID,
                originalorderid = a.originalorderid,
                orderid = a.orderid,
                originalname = a.originalname,
                engineeringquantity = a.engineeringquantity,
                code = a.code,
                summaryname = a.summaryname,
                summaryquantity = a.summaryquantity,
                engineeringquantity_flag = a.engineeringquantity_flag,
                price = a.price,
                reconciliationsquantity = a.reconciliationsquantity,
                reconciliationotherorderid = a.reconciliationotherorderid,
                reconciliationothername = a.reconciliationothername,
            };
            // Several fields go through Add methods rather than direct assignment; the single
            // values reconciliationothersquantity and systemids are each wrapped in a one-element
            // array.
            r.AddBCalc(new[] { a.reconciliationothersquantity });
            r.differencesquantity = a.differencesquantity;
            r.differencesquantitypercentage = a.differencesquantitypercentage;
            r.confirmationsquantity = a.confirmationsquantity;
            r.notsummaryname = a.notsummaryname;
            r.notsummaryquantity = a.notsummaryquantity;
            r.subsectionname1 = a.subsectionname1;
            r.subsectionquantity1 = a.subsectionquantity1;
            r.subsectionname2 = a.subsectionname2;
            r.subsectionquantity2 = a.subsectionquantity2;
            r.subsectionname3 = a.subsectionname3;
            r.subsectionquantity3 = a.subsectionquantity3;
            r.remark = a.remark;
            r.showmsg = a.showmsg;
            r.sign = a.sign;
            r.systemtype = a.systemtype;
            r.datatype = a.datatype;
            r.datasourceids = a.datasourceids;
            r.AddSystemid(new[] { a.systemids });
            // calclist, joinnamelist and sumresultlist must be non-null, since ToArray is called
            // on each of them.
            r.AddCalc(a.calclist.ToArray());
            r.AddJoinName(a.joinnamelist.ToArray());
            r.AddSumResultModel(a.sumresultlist.ToArray());
            // SetMark is called last, after sign has already been assigned from the source.
            r.SetMark(a.sign);
            return r;
        }
        #endregion
        /// <summary>
        /// 复制电气数据的回路、规格、末端及线路等信息
        /// </summary>
        public static void AddRange(this ElectricalModel a, ElectricalModel c)
        {
            // ID is copied too, so the target takes on the source's identity along with its loop,
            // specification, end and line data.
            a.ID = c.ID;
            a.loop = c.loop;
            a.oprationType = c.oprationType;
            a.specifications = c.specifications;
            a.endload = c.endload;
            a.endpoint = c.endpoint;
            a.lines = c.lines;
            a.OrderID = c.OrderID;
        }

        /// <summary>
        /// 弱电基础 数据是否为空
        /// </summary>
        /// <returns></returns>
        public static bool IsEmptyCalcElectricalData(this WeakCurrentModel a)
        {
            // A null record counts as empty.
            if (a == null)
                return true;
            // For automatic rows only the formula matters, so the row is empty when ExtCalc is
            // null or empty.
            if (a.oprationType == OprationType.AutoMatic.ToString())
            {
                if (!string.IsNullOrEmpty(a.ExtCalc))
                    return false;
                return true;
            }
            // Manual rows are empty only when both name and formula are empty; any other
            // oprationType, including null, is never empty.
            return a.oprationType == OprationType.Manual.ToString() ? (string.IsNullOrEmpty(a.ExtName) && string.IsNullOrEmpty(a.ExtCalc)) : false;
        }
        #endregion

        #region 全局函数

        /// <summary>
        ///  判断DataRow 是否全部单元格都是空值
        /// </summary>
        /// <param name="a">数据对象</param>
        /// <param name="ci">末尾不参与判断的列数</param>
        /// <returns></returns>
        public static bool IsAllNull(this DataRow a, int ci = 0)
        {
            // A null row is reported as not all-empty.
            if (a == null)
                return false;
            // Only the first Count - ci columns are checked; for example, 5 columns with ci = 1
            // checks columns 0 to 3. If ci equals the column count nothing is checked and the
            // result is true; if ci is larger, y is negative and the result is false.
            int y = a.Table.Columns.Count - ci;
            int q = 0;
            for (int i = 0; i < y; i++)
                q += a[i] == null || string.IsNullOrEmpty(a[i].ToString().Trim()) ? 1 : 0;
            return q == y;
        }


        /// <summary>
        /// 统一计算式格式 [ 小数点前补0 全角括号替换为半角并补齐括号 全角方括号替换为半角 直径符号统一为D ]
        /// </summary>
        public static string FormatExpression(this string a)
        {
            // A null input throws here.
            a = a.Trim();
            var lists = a.ToList();
            for (int i = 0; i < lists.Count; i++)
            {
                if (lists[i] != '.')
                    continue;
                bool y = i == 0;
                // A leading dot gets a 0 in front.
                if (y)
                {
                    lists.Insert(0, '0');
                    continue;
                }
                // Inserting a '0' shifts the dot to i + 1, which the loop visits next and then
                // skips because its predecessor is now a digit; for example, ".5+.3" becomes
                // "0.5+0.3".
                if (lists[i - 1] < '0' || lists[i - 1] > '9')
                    lists.Insert(i, '0');
            }
            a = string.Join("", lists);
            a = a.Replace('（', '(').Replace('）', ')');
            // Brackets are counted after full-width ones are converted, so both forms are balanced
            // together.
            int l = a.Count(x => x == '(');
            int r = a.Count(x => x == ')');
            // Balancing is by count only: missing closing brackets are appended and missing
            // opening ones prepended, so "(1+2" and "1+2)" both become "(1+2)". Brackets that are
            // out of order, such as ")1(", are left as they are.
            for (int i = 0; i < Math.Abs(l - r); i++)
                a = l > r ? a + ')' : '(' + a;
            // Full-width square brackets become half-width, and the diameter signs ∅, Φ, φ and ф
            // all become D.
            return a.Replace("【", "[").Replace("】", "]").Replace("（", "(").Replace("）", ")").Replace("∅", "D").Replace("Φ", "D").Replace(@"φ", "D").Replace(@"ф", "D");
        }
        /// <summary>
        /// 只保留中文字符,不含中文时原样返回
        /// </summary>
        public static string KeepChinese(this string a)
        {
            string value = a;
            // Null or empty input returns an empty string, not null.
            bool x = !string.IsNullOrEmpty(value);
            if (!x)
                return string.Empty;
            // Text with no character in the basic CJK range is returned unchanged.
            x = !Regex.IsMatch(a, @"[\u4e00-\u9fa5]");
            if (x)
                return value;
            value = string.Empty;
            var chars = a.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // 19968 and 40869 are the decimal forms of the regex bounds 0x4E00 and 0x9FA5, so
                // the loop keeps exactly the characters the regex matched; for example, "风管ABC12"
                // gives "风管".
                if (chars[i] < 19968 || chars[i] > 40869)
                    continue;
                value += chars[i];
            }
            return value;

        }
        /// <summary>
        /// 以二进制的形式复制对象数据 以便复制加字段的数据时导致的sql不匹配问题
        /// </summary>
        public static byte[] ToBytes(this object a)
        {
            byte[] buffer = null;
            // Null input yields null.
            if (a == null)
                return null;
            using (MemoryStream stream = new MemoryStream())
            {
                try
                {
                    // The object graph must be serializable; otherwise Serialize throws and the
                    // method returns null.
                    IFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(stream, a);
                    // ToArray returns only the bytes actually written.
                    buffer = stream.ToArray();
                }
                catch (Exception ex)
                {
                    // Failures are logged as a warning, and the method returns null instead of
                    // throwing.
                    LogException(ex, null, EventLogEntryType.Warning);
                }
            }
            return buffer;
        }
        #endregion

        /// <summary>
        /// A point's coordinates joined with commas, without a zero last coordinate: {12.5, 3, 0}
        /// gives "12.5,3" and {100, 200, 30} stays "100,200,30".
        /// </summary>
        public static string PointText(double[] centerPt)
        {
            string joined = string.Join(",", centerPt);
            return joined.EndsWith(",0") ? joined.Substring(0, joined.Length - 2) : joined;
        }
    }
}
