/*
 * Finds template and code-table files, keeps distinct entries per category in the shared dics
 * dictionary, and turns ventilation annotations into WindModel quantity lines that carry budget
 * codes. ExtensionFilePath maps an enum value to a fixed file name in the Extension folder next to the
 * executable. RecordDistinct records a string under a category key. CalcOtherItem and CalcDuctArea each take one annotation and
 * work out its quantity with Calculator.GetCalc. They then look up a code row in the
 * CommunalTabledics entry chosen by keys, and either append a new WindModel to winds or extend a
 * matching one by adding "+value*multiplier" to its count string, so counts stay as formulas. Both
 * need CommunalTabledics to already hold an entry for keys.
 */
using Jalrelio;
using NPOI.SS.Util;
using NPOI.XSSF.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace ALRELIN._0._1
{
    static partial class StaticHelper
    {
        #region 获取模板地址
        /// <summary>
        /// Builds Application.StartupPath\Extension\&lt;name&gt; from the enum value. An enum
        /// member with no case below leaves name empty, so the result falls back to the Extension
        /// folder path itself.
        /// </summary>
        public static string ExtensionFilePath(ExtensionEnum e)
        {
            string name = string.Empty;
            switch (e)
            {
                case ExtensionEnum.强电模板:
                    name = "{80C71A1B-8D5A-44E1-8D80-968EDC09BE76}";
                    break;
                case ExtensionEnum.弱电模板:
                    name = "{75D63E0E-6A08-4FCC-8401-D3E2F1ECEFE6}";
                    break;
                case ExtensionEnum.回路识别的控制条件:
                    name = "{9912974F-06E1-41FB-AF71-14183A35722A}";
                    break;
                case ExtensionEnum.附属工程计算规则:
                    name = "{E354FCDE-C644-4BC8-8710-3F19FAF091BC}";
                    break;
                case ExtensionEnum.WaterRule:
                case ExtensionEnum.喷淋规则:
                    name = "{618E2C91-BFB6-459D-A8ED-F6E4FFFC486A}";
                    break;
                case ExtensionEnum.历史打开文件记录:
                    name = "{16898213-43B4-48A4-A2DB-2AB17481BCE7}";
                    break;
                case ExtensionEnum.CAD属性设置:
                    name = "{5BD4B97E-29E6-4448-95D8-2BF50486C2D3}";
                    break;
                case ExtensionEnum.CAD图元数据:
                    name = "{79FFB5F5-116E-4E6E-8EB2-806AB8845E44}";
                    break;
                // Each 13/18 pair of enum members maps to two distinct files, so callers choose
                // the file by passing the matching member.
                case ExtensionEnum.编码13:
                    name = "{21D78CFA-ACD9-4EEF-BA45-33FD2126999E}";
                    break;
                case ExtensionEnum.编码18:
                    name = "{C3924B7B-3C96-42B5-9213-D56F6F2CDFF9}";//编码模板18
                    break;
                case ExtensionEnum.灯具编码13:
                    name = "{69E71FE7-333A-4C16-9C03-7D844B835621}";//灯具编码模板里面
                    break;
                case ExtensionEnum.灯具编码18:
                    name = "{AC0F0E6F-3179-468C-9C2C-E2DCD377F4E1}";//灯具编码模板里面，18版
                    break;
                case ExtensionEnum.给排水编码13:
                    name = "{4bad8042-3e18-4331-8f58-c9aa8d80e0b9}";
                    break;
                case ExtensionEnum.给排水编码18:
                    name = "{8ae98bdd-f46d-4402-be55-5e23fe95277c}";
                    break;
                case ExtensionEnum.弱电智能化编码18:
                    name = "{270c7f04-46d8-4060-ae8d-d31cc398ab47}";
                    break;
                case ExtensionEnum.电气编码价格表13:
                    name = "{753F9F42-010A-49E8-85E2-1BC90987C975}";
                    break;
                case ExtensionEnum.电气编码价格表18:
                    name = "{8A5AAC19-8632-4662-A856-EB51A423C100}";
                    break;
                case ExtensionEnum.弱电智能化编码13:
                    name = "{ed8e8493-fbba-4f9b-b088-601a900a7d09}";
                    break;
                case ExtensionEnum.外墙保温编码13:
                    name = "{54a3da0e-e711-4669-8472-136d5467b45a}";
                    break;
                case ExtensionEnum.外墙保温编码18:
                    name = "{143be264-0926-41b7-9687-2b62c7e5eb91}";
                    break;
                case ExtensionEnum.强电编码13:
                    name = "{84aa9a02-3c77-42b4-bf57-2ac6efffb474}";
                    break;
                case ExtensionEnum.强电编码18:
                    name = "{071b997c-e65b-4fc7-b224-2e6fc00f2b12}";//编码模板18
                    break;
                case ExtensionEnum.通风排烟编码13:
                    name = "{2aac52b4-6248-4b08-9e00-6e945bb435dd}";
                    break;
                case ExtensionEnum.通风排烟编码18:
                    name = "{4df13a2d-3d08-4a66-a5d7-a206e29b3fed}";
                    break;

                case ExtensionEnum.桥架编码13:
                    name = "{c2164967-1f59-44c5-9296-98cd9af94495}";
                    break;
                case ExtensionEnum.桥架编码18:
                    name = "{33a887d1-3f49-48d0-bd00-a4099ef479ab}";
                    break;
                case ExtensionEnum.风口风阀规格与编码表13:
                    name = "{D363BB2B-9213-4B9F-97D0-2C00FB3C5BFF}";
                    break;
                case ExtensionEnum.风口风阀规格与编码表18:
                    name = "{499A12B0-FD8D-47DA-A217-190AE1C288E9}";
                    break;
                case ExtensionEnum.导流叶片设置13:
                    name = "{58F11F86-F203-4D63-A96C-4176F57BAC7C}";
                    break;
                case ExtensionEnum.导流叶片设置18:
                    name = "{CD081CC5-0F62-4DA9-A638-B09072BB73CF}";
                    break;

            }
            // The path is built from the executable's folder, not the current working directory,
            // so the files must ship in an Extension subfolder beside the program.
            return Path.Combine(Application.StartupPath, "Extension", name);
        }
        #endregion

        /// <summary>
        /// Keeps the first-seen order of values under each key and ignores a repeated value. The
        /// comparison is the default case-sensitive string equality of List.Contains.
        /// </summary>
        public static void RecordDistinct(string typename, string ds)
        {
            // Creating the list first is what lets the indexer below read the key without a
            // KeyNotFoundException.
            if (!dics.ContainsKey(typename))
            {
                dics[typename] = new List<string>();
            }
            if (!dics[typename].Contains(ds))
            {
                dics[typename].Add(ds);
            }
        }

        /// <summary>
        /// Adds one accessory quantity to winds. Flexible joints (软接头) get a quantity computed from
        /// their section size and length. Every other item uses the formula result directly, with a
        /// code looked up by its root material and top specification. winds is only mutated here,
        /// never reassigned.
        /// </summary>
        private static void CalcOtherItem(SystemModel summodel, WaterModel.WaterViewModel calculatminfo, string[] ids, ref List<WindModel> winds, List<TextureModel> textures, List<SpecificationsModel> SpecificationsInfos, string keys)
        {
            bool isnumber = false;
            // calc is the evaluated formula as text. The joint branch parses it as a length, and
            // the other branch copies it into count unchanged.
            var calc = Calculator.Calculator.GetCalc(calculatminfo.ExtCalc, ref isnumber);
            if (calculatminfo.ExtName.IndexOf("软接头") > -1)
            {
                #region 软接头
                // The alternatives cover width-by-height sizes written with *, × or x, with or
                // without an L= part, plus a D followed by a diameter. Only the first match in the
                // name is used.
                string pattern = @"(\d+)\s*\*\s*(\d+)\s*L\s*=\s*(\d+)|(\d+)\s*×\s*(\d+)\s*L\s*=\s*(\d+)|(\d+)\s*x\s*(\d+)\s*L\s*=\s*(\d+)|(\d+)\s*\*\s*(\d+)|(\d+)\s*x\s*(\d+)|(\d+)\s*×\s*(\d+)|D\s*(\d+)";
                // Takes runs of two to five digits from the matched size text, so single digits
                // are ignored.
                string DNpattern = @"[0-9]{2,5}";
                var rex = new Regex(pattern, RegexOptions.IgnoreCase);
                var rexDN = new Regex(DNpattern, RegexOptions.IgnoreCase);
                var tempdatetime = rex.Matches(calculatminfo.ExtName);
                var ss = "";
                if (tempdatetime.Count > 0)
                {
                    ss = tempdatetime[0].Value;
                    var tempdatetime2 = rexDN.Matches(ss);
                    // A match yielding one number is treated as round and two or more as rectangular,
                    // using the first two. No number or a non-numeric formula leaves DN at 0, which
                    // still produces an entry.
                    var DN = 0.0d;
                    if (isnumber && tempdatetime2.Count == 1)
                        DN = double.Parse(tempdatetime2[0].Value) * 3.14 * 0.3 * double.Parse(calc) / 1000;//计算式是3.14×DN×0.3×L/1000（L为计算式结果）
                    else if (isnumber && tempdatetime2.Count >= 2)
                        DN = ((double.Parse(tempdatetime2[0].Value) + double.Parse(tempdatetime2[1].Value)) * double.Parse(calc) * 2 * 0.3) / 1000; //若为矩形，则DN为长和宽相加
                    // All flexible joints share one aggregated entry, found by the exact name 软接头.
                    var exten = winds.FirstOrDefault(s => s.name == "软接头");
                    // Selects code rows whose 系统 is 通风排烟 and whose trimmed 材质 is 软接头.
                    var model = CommunalTabledics[keys].Alltable.AsEnumerable().Where(s => s["材质"] != null && s["系统"].ToString() == "通风排烟" && s["材质"].ToString().Trim() == "软接头");//查找该编码的材质是软接头的数据
                    if (model.Any())
                    {
                        // The first matching row supplies the code.
                        var code = model.FirstOrDefault();
                        if (code != null)
                        {
                            if (exten == null)
                            {
                                if (code != null)
                                {
                                    // The count starts as "DN*multiple", with the multiple
                                    // defaulting to 1, e.g. "0.96*2".
                                    exten = new WindModel()
                                    {
                                        datasourceids = calculatminfo.datasourceids,
                                        ids = ids,
                                        name = "软接头",
                                        code = code["编码"].ToString().Trim(),
                                        count = string.Format("{0}*{1}", DN, string.IsNullOrEmpty(calculatminfo.multiple) ? "1" : calculatminfo.multiple)
                                    };
                                    winds.Add(exten);
                                }
                            }
                            else
                            {
                                // Unions the new ids into the existing array in first-seen order.
                                // When the existing ids are null, only the count is extended.
                                if (exten.ids != null)
                                {
                                    var exten_ids = exten.ids.ToList();
                                    if (exten_ids == null) exten_ids = new List<string>();
                                    foreach (var item in ids)
                                    {
                                        if (!exten_ids.Contains(item)) exten_ids.Add(item);
                                    }
                                    exten.ids = exten_ids.ToArray();
                                }
                                // The count accumulates as a formula string, e.g.
                                // "0.2826*1+0.96*2".
                                exten.count += string.Format("+{0}*{1}", DN, string.IsNullOrEmpty(calculatminfo.multiple) ? "1" : calculatminfo.multiple);
                            }
                        }
                    }
                    else
                    {
                        if (exten == null)
                        {
                            // Falls back to the first row whose 支持 column equals 软接头 and names the
                            // entry after the full annotation text.
                            var tempmodel = CommunalTabledics[keys].Alltable.AsEnumerable().FirstOrDefault(s => s["支持"].ToString() == "软接头");
                            if (tempmodel != null)
                            {
                                exten = new WindModel()
                                {
                                    datasourceids = calculatminfo.datasourceids,
                                    ids = ids,
                                    name = calculatminfo.ExtName,
                                    code = tempmodel["编码"].ToString().Trim(),
                                    count = string.Format("{0}*{1}", DN, string.IsNullOrEmpty(calculatminfo.multiple) ? "1" : calculatminfo.multiple)
                                };
                                winds.Add(exten);
                            }
                        }
                        else
                        {
                            var tempids = exten.ids;
                            // Merges by comma-joining the fourth id slot rather than the whole
                            // array, so both arrays need at least four elements.
                            if (!tempids[3].Split(',').Contains(ids[3]))
                            {
                                tempids[3] = tempids[3] + "," + ids[3];
                            }
                            exten.ids = tempids;
                            exten.count += string.Format("+{0}*{1}", DN, string.IsNullOrEmpty(calculatminfo.multiple) ? "1" : calculatminfo.multiple);
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Resolves the texture to the top of its ascriptionID chain and the specification
                // to the name at the top of its chain.
                var textureid = calculatminfo.TextureID;
                var specificationsid = calculatminfo.SpecificationsID;
                var specificationname = string.Empty;
                // Example: texture A has ascriptionID B, and B has an empty ascriptionID; the
                // first pass moves to B, and the second breaks, leaving B. The loop ends only when
                // the chain reaches an empty ascriptionID or an ID missing from textures.
                while (true)
                {
                    var texture = textures.FirstOrDefault(s => s.ID == textureid);
                    if (texture == null || string.IsNullOrEmpty(texture.ascriptionID)) break;
                    textureid = texture.ascriptionID;
                    var parent = textures.FirstOrDefault(s => s.ID == textureid);
                    if (parent != null)
                    {
                        textureid = parent.ID;
                    }
                    else
                    {
                        // When the parent is missing, the last texture that was found is kept.
                        textureid = texture.ID;
                        break;
                    }
                }
                // Ends with the name of the last specification found. A starting ID that is not in
                // the list leaves specificationname empty.
                while (true)
                {
                    var specifications = SpecificationsInfos.FirstOrDefault(s => s.ID == specificationsid);
                    if (specifications == null) break;
                    specificationname = specifications.name;
                    specificationsid = specifications.ascriptionID;
                }
                // Matches the resolved texture ID against the trimmed 材质 text and the
                // specification name against 规格. With no row, the code becomes an empty string.
                var row = CommunalTabledics[keys].Alltable.AsEnumerable().FirstOrDefault(s => s["材质"].ToString().Trim() == textureid && s["规格"].ToString().Trim() == specificationname);
                // Non-joint items are never merged: each call appends its own entry with count
                // "calc*multiple".
                var wind = new WindModel()
                {
                    ids = ids,
                    code = row != null && row["编码"] != null && !string.IsNullOrEmpty(row["编码"].ToString().Trim()) ? row["编码"].ToString() : "",
                    name = calculatminfo.ExtName,
                    count = string.Format("{0}*{1}", calc, string.IsNullOrEmpty(calculatminfo.multiple) ? "1" : calculatminfo.multiple),
                    datasourceids = calculatminfo.datasourceids
                };
                winds.Add(wind);
            }
        }
        /// <summary>
        /// Turns one duct annotation into an area entry. name carries the size and material text,
        /// calcTableName is the length formula, widths is the multiplier, and constTable maps sizes
        /// to a width class. Entries with the same code and class name accumulate into one count.
        /// </summary>
        private static void CalcDuctArea(string name, string calcTableName, string widths, string[] ids, List<string> datasourceids, DataTable constTable, ref List<WindModel> winds, string keys)
        {
            #region 计算式处理
            #region 计算结果的判断
            bool isNumber = false;//计算式是否是数值
            string calcCount = Calculator.Calculator.GetCalc(calcTableName, ref isNumber);//计算结果--必须计算成功才做后续判断
            #endregion
            // A failed formula still adds an entry, marked by placeholder text in code and count,
            // so it is not silently dropped.
            if (!isNumber)//计算式计算有误
            {
                winds.Add(new WindModel() { datasourceids = datasourceids, name = name, code = "计算编码有误", count = "计算式有误" });
            }
            else
            {
                #region 材质判定
                // Only the first size match is used. The material keyword that appears earliest in
                // the name wins, and the texture is empty when there is none.
                string pattern = @"(\d+\s*(\*|X|x|×)\s*\d+)|((D|φ|∅)\s*[0-9]{2,5})";
                string pattern1 = @"[0-9]{2,5}";
                var rex = new Regex(pattern, RegexOptions.IgnoreCase);
                var rex1 = new Regex(@"(风管|镀锌钢板|玻璃钢|玻镁复合型风管|双面铝箔复合型风管)", RegexOptions.IgnoreCase);

                var m = rex.Match(name);
                var yinhao = m.Value;//获取括号内的直径
                var texture = rex1.Match(name).Value;//材质
                if (yinhao != null && !string.IsNullOrEmpty(yinhao))
                {
                    var rexnumber = new Regex(pattern1, RegexOptions.IgnoreCase);
                    var ma = rexnumber.Matches(yinhao);//匹配风管的管径
                    var type = "";
                    var width = "";
                    var compareValue = -1.00;
                    var dynamicCount = -1.00;
                    if (ma.Count == 1)//圆形风管
                    {
                        // Example: φ200 with length 10 gives 10*200*3.14/1000 = 6.28.
                        var jianchabi = double.Parse(ma[0].Value);//计算式中风管的比
                        compareValue = jianchabi;
                        dynamicCount = double.Parse(calcCount) * compareValue * 3.14 / 1000;//管道面积 计算式=长米数*比*3.14/1000
                        type = "圆形";
                        // Takes the last 圆形风管 row, in table order, whose size does not exceed the
                        // diameter. It gives the largest such size only if the rows are sorted
                        // ascending. Rows with an empty first or second column are skipped.
                        var Lastmodel = constTable.AsEnumerable().LastOrDefault(s => !string.IsNullOrEmpty(s[0].ToString()) && !string.IsNullOrEmpty(s[1].ToString()) && s[0].ToString().Replace(".00", "").Trim() == "圆形风管" && double.Parse(s[1].ToString()) <= compareValue);//查找 圆形风管表中小于等于该比的最后一个数据，防止大于，找不到匹配项
                        if (Lastmodel != null)
                        {
                            width = Lastmodel[1].ToString();
                        }
                    }
                    else if (ma.Count >= 2)//矩形风管
                    {
                        var B = double.Parse(ma[0].Value);
                        var height = double.Parse(ma[1].Value);
                        // Swaps the two sides so that B is always the larger one before the lookup
                        // below.
                        if (B < height)
                        {
                            var x = height;
                            height = B;
                            B = x;
                        }
                        var jianchabi = B + height;
                        compareValue = jianchabi * 2;
                        type = "矩形";
                        // Example: 500x300 with length 4 gives 2*(500+300)*4/1000 = 6.4.
                        dynamicCount = double.Parse(calcCount) * compareValue / 1000;
                        // Scans every row regardless of shape and keeps the last one whose third
                        // column is not above B. Every row's third column must parse as a number.
                        var Lastmodel = constTable.AsEnumerable().LastOrDefault(s => B >= double.Parse(s[2].ToString()));
                        if (Lastmodel != null)
                        {
                            width = Lastmodel[1].ToString();
                        }
                    }
                    // When the shape or width class is unresolved, an entry without a code is
                    // added or extended, and the method returns before any code lookup.
                    if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(width) || compareValue == -1)
                    {
                        var model = winds.FirstOrDefault(s => s.name == string.Format("{0}:{1} φ{2}mm", texture, type, width).ToString().Trim());//检索构件的名称是否已经加载过
                        if (model == null)
                        {
                            model = new WindModel()
                            {
                                name = string.Format("{0}:{1} φ{2}mm", texture, type, width).ToString().Trim(),
                                count = string.Format("{0}*{1}", dynamicCount, widths).ToString().Trim(),
                                ids = ids
                            };
                            winds.Add(model);
                        }
                        else
                        {
                            var tempids = model.ids;
                            if (!tempids[3].Split(',').Contains(ids[3])) tempids[3] = tempids[3] + "," + ids[3];
                            model.ids = tempids;
                            model.count = model.count + string.Format("+{0}*{1}", dynamicCount, widths);
                        }
                        return;
                    }
                    #region
                    List<System.Data.DataRow> alltypes = null;
                    DataRow alltype = null;
                    // 风管 and 镀锌钢板 accept any 材质类型 containing the shape word, while other materials
                    // need an exact match. Both require 风道做法 to contain 合成筒状.
                    if (texture == "风管" || texture == "镀锌钢板")
                    {
                        alltypes = CommunalTabledics[keys].windtable.dt_Code.AsEnumerable().Where(s => !string.IsNullOrEmpty(s["风道做法"].ToString()) && s["风道做法"].ToString().IndexOf("合成筒状") > -1 && s["材质类型"].ToString().IndexOf(type) > -1).ToList();
                    }
                    else
                    {
                        alltypes = CommunalTabledics[keys].windtable.dt_Code.AsEnumerable().Where(s => !string.IsNullOrEmpty(s["风道做法"].ToString()) && s["风道做法"].ToString().IndexOf("合成筒状") > -1 && s["材质类型"].ToString() == type).ToList();
                    }
                    if (alltypes != null && alltypes.Count > 0)
                    {
                        // Picks the last candidate whose (大于, 小于] interval holds the width,
                        // otherwise the last candidate. Example: width 320 fits a row with 大于 0
                        // and 小于 320.
                        alltype = alltypes.LastOrDefault(s => double.Parse(s["大于"].ToString()) < double.Parse(width) && (string.IsNullOrEmpty(s["小于"].ToString()) || double.Parse(s["小于"].ToString()) >= double.Parse(width)));
                        if (alltype == null){ alltype = alltypes.LastOrDefault();}
                        var code = alltype["编码"].ToString();
                        // The merge key is the same code plus a name starting with "material:shape
                        // φwidthmm", so equal duct classes sum into one count.
                        var model = winds.FirstOrDefault(s => s.code == code && s.name != null && s.name.StartsWith(string.Format("{0}:{1} φ{2}mm", texture, type, width)));//检索构件的名称是否已经加载过
                        if (model == null)
                        {
                            // Example: "风管:矩形 φ320mm 0mm<C≤320mm". An empty 小于 yields
                            // "…250mm<C≤mm", and the Replace trims that to "…250mm<C".
                            var modelName = string.Format("{0}:{1} φ{2}mm {3}mm<C≤{4}mm", texture, type, width, alltype["大于"], alltype["小于"]).ToString().Replace("≤mm", "").Trim();
                            model = new WindModel()
                            {
                                name = modelName,
                                code = code.ToString().Trim(),
                                count = string.Format("{0}*{1}", dynamicCount, widths).ToString().Trim(),
                                ids = ids
                            };
                            model.datasourceids = datasourceids;
                            winds.Add(model);
                        }
                        else
                        {
                            // Comma-joins the fourth id slot, adds any new data source IDs and
                            // appends "+area*widths" to the count.
                            var tempids = model.ids;
                            if (!tempids[3].Split(',').Contains(ids[3])) tempids[3] = tempids[3] + "," + ids[3];
                            model.ids = tempids;
                            foreach (var item in datasourceids)
                            {
                                if (!model.datasourceids.Contains(item)) model.datasourceids.Add(item);
                            }
                            model.count = model.count + string.Format("+{0}*{1}", dynamicCount, widths);
                        }
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }
    }
}
