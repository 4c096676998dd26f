/*
 * Turns one annotated accessory line into entries in a WindModel list that the caller owns, and
 * also provides a few small text and data helpers. check splits the text at its first size pattern
 * into a part name and its size numbers. It then branches on whether the name contains "导流叶片",
 * "软接头" or neither, and looks up a row in that area's CommunalTabledics tables. Each hit either
 * adds a new WindModel or appends a "+term" to the count formula of an existing one, while merging
 * ids and data source ids. GetAllParams and GetTherKindParams strip "(digits)" groups from text,
 * GetWhiteList reads a stored file dictionary, and FillDataTable maps rows through FillModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    static partial class StaticHelper
    {
        /// <summary>
        /// Returns false only when countstr cannot be evaluated. Every other path returns true,
        /// including text with no size pattern or no matching row, so true means "handled", not
        /// "added". winds is updated in place. area must be a key of CommunalTabledics whenever a
        /// size is found, because the indexer is used directly.
        /// </summary>
        private static bool check(string name, string countstr, string scale
            , string[] ids, List<string> datasourceids, ref List<WindModel> winds, string area)
        {
            bool isCheck = false;
            // countstr is evaluated first, and isCheck reports whether that worked. The result
            // countA is used as a text factor in the count formulas and is parsed as a number in
            // the soft joint area.
            var countA = Calculator.Calculator.GetCalc(countstr, ref isCheck);
            if (!isCheck)
            {
                return false;
            }
            // The alternatives are tried left to right at each position: "a*b L=c" in its *, × and
            // x forms, then plain "a*b" in the same three forms, then "D" followed by a diameter.
            // IgnoreCase also lets X and d match. Only the first match in name is used.
            string pat= "(\\d+)\\s*\\*\\s*(\\d+)\\s*L\\s*=\\s*(\\d+)|(\\d+)\\s*×\\s*(\\d+)\\s*L\\s*=\\s*(\\d+)|(\\d+)\\s*x\\s*(\\d+)\\s*L\\s*=\\s*(\\d+)|(\\d+)\\s*\\*\\s*(\\d+)|(\\d+)\\s*x\\s*(\\d+)|(\\d+)\\s*×\\s*(\\d+)|D\\s*(\\d+)";
            // Size numbers are runs of 2 to 5 digits, so a one-digit value such as "D 8" gives no
            // parameter.
            string patParam = "[0-9]{2,5}";

            Regex rg = new Regex(pat, RegexOptions.IgnoreCase);
            Regex rgParam = new Regex(patParam, RegexOptions.IgnoreCase);
            var matchCollection = rg.Matches(name);
            string match2 = "";
            if (matchCollection.Count > 0)//说明有查到个数量
            {
                
                // The name is everything before the first occurrence of the matched size text. For
                // example, "导流叶片 800×1200" gives the match "800×1200" and the name "导流叶片".
                match2 = matchCollection[0].Value;//(1号-2:L=(800×1200))
                //找到名称
                string textureName = name.Substring(0, name.IndexOf(match2)).Trim();

                // For "800×1200 L=300" this yields 800, 1200 and 300. The branches below choose a
                // formula by how many numbers were found.
                var matchCollectionParam = rgParam.Matches(match2);
                string param1 = "";
                string param2 = "";
                if (textureName.IndexOf("导流叶片") > -1)
                {
                    // Guide vanes need exactly two numbers. With any other count nothing is
                    // recorded, and the method still returns true.
                    if (matchCollectionParam.Count == 2)
                    {

                        param1 = matchCollectionParam[0].Value;
                        param2 = matchCollectionParam[1].Value;
                        // Takes the last count-table row whose 起始值 is at most param1 and whose
                        // 结束值 is at least param1. Column 0 of that row becomes a factor
                        // of the count. The area table is searched the same way with param2.
                        var dtCountLast = CommunalTabledics[area].guidevanetable.dt_Count.AsEnumerable().LastOrDefault(a => double.Parse(param1) >= Convert.ToDouble(a["起始值"]) &&
                                                       double.Parse(param1) <= Convert.ToDouble(a["结束值"]));
                        var dtAreaLast = CommunalTabledics[area].guidevanetable.dt_Aera.AsEnumerable().LastOrDefault(a => double.Parse(param2) >= Convert.ToDouble(a["起始值"]) &&
                                                       double.Parse(param2) <= Convert.ToDouble(a["结束值"]));
                        if (dtCountLast != null && dtAreaLast != null)
                        {
                            // Entries are keyed by part name alone, so every size of the same vane
                            // adds up in one WindModel whose count is a sum of products.
                            var wind = winds.FirstOrDefault(a => a.name == textureName.Trim(new char[] { ':', ' ' }));
                            if (wind == null)
                            {
                                // A valve row qualifies when its column 0 contains "/" and the
                                // name contains column 2 with "Φ" removed and "内衬A=" turned into
                                // "/". Column 3 supplies the code. If no row qualifies, the item
                                // is dropped.
                                var dtRow = CommunalTabledics[area].valvetable.dt.AsEnumerable().FirstOrDefault(a => 
                                                   a[0].ToString().Contains("/")&&
                                                   textureName.Contains(a[2].ToString().Replace("Φ","").Replace("内衬A=","/")));
                                if (dtRow != null)
                                {
                                    var jie = new WindModel();
                                    // The caller's datasourceids list itself is stored, so later
                                    // merges add to that same list object.
                                    jie.datasourceids = datasourceids;
                                    jie.name = textureName.Trim(new char[] { ':', ' ' });
                                    // The count is a formula string built from the two table
                                    // values, the evaluated quantity and the scale. For example,
                                    // table values 2 and 3 give "2*3*countA*scale". It is not
                                    // computed here.
                                    jie.count = string.Format("{0}*{1}*{2}*{3}", dtCountLast[0].ToString(), dtAreaLast[0].ToString(), countA, scale);
                                    jie.code = dtRow[3].ToString().Trim();
                                    wind = jie;
                                    winds.Add(wind);
                                }
                            }
                            else
                            {
                                // Each further occurrence appends a "+a*b*c*d" term. New data
                                // source ids are added only if they are not already present.
                                wind.count = wind.count + string.Format("+{0}*{1}*{2}*{3}", dtCountLast[0].ToString(), dtAreaLast[0].ToString(), countA, scale);
                                foreach (var item in datasourceids)
                                {
                                    if (!wind.datasourceids.Contains(item))
                                        wind.datasourceids.Add(item);
                                }

                            }
                        }
                    }
                }
                else if (textureName.IndexOf("软接头") > -1)
                {
                    //计算面积
                    double area2 = 0;
                    // With one number the part is treated as round: diameter × 3.14 × 0.3 ×
                    // quantity / 1000, so 400 with countA "2" gives 0.7536. With two or more numbers
                    // (an L= length adds a third) it is (a + b) × 2 × 0.3 × quantity / 1000 on the
                    // first two, so 800 and 400 with countA "1" give 0.72. No number leaves the area
                    // at 0.
                    if (matchCollectionParam.Count == 1)
                        area2 = double.Parse(matchCollectionParam[0].Value) * 3.14 * 0.3
                            * double.Parse(countA) / 1000;
                    else if (matchCollectionParam.Count >= 2)
                        area2 = (double.Parse(matchCollectionParam[0].Value) + double.Parse(matchCollectionParam[1].Value)) * 2 * 0.3
                            * double.Parse(countA) / 1000;

                    var wind = winds.FirstOrDefault(a => a.name == textureName.Trim(new char[] { ':', ' ' }));
                    if (wind == null)
                    {
                        // The lookup drops "/400" from the name and takes the first row whose
                        // column 0 contains the rest. Without such a row nothing is added.
                        var dtRow = CommunalTabledics[area].valvetable.dt.AsEnumerable().FirstOrDefault(a =>
                                      a[0].ToString().Contains(textureName.Replace("/400", "")));
                        if (dtRow != null)
                        {
                            var jie = new WindModel();

                            jie.datasourceids = datasourceids;
                            // ids is stored by reference, and its element 3 later grows into a
                            // comma-separated list.
                            jie.ids = ids;
                            jie.name = textureName.Trim(new char[] { ':', ' ' });
                            jie.code = dtRow[3].ToString().Trim();
                            // Here the count is "area2*scale", for example "0.7536*1".
                            jie.count = string.Format("{0}*{1}", area2, scale);

                            wind = jie;
                            winds.Add(wind);
                        }
                    }
                    else
                    {

                        // ids2 is the same array the model holds, so appending to element 3
                        // changes it in place. An id is appended only when the comma-split list
                        // does not already contain it.
                        var ids2 = wind.ids;
                        if (!ids2[3].Split(new char[] { ',' }).Contains(ids[3]))
                            ids2[3] = ids2[3] + "," + ids[3];
                        wind.ids = ids2;
                        wind.count = wind.count + string.Format("+{0}*{1}", area2, scale);
                        foreach (var item in datasourceids)
                        {
                            if (!wind.datasourceids.Contains(item))
                                wind.datasourceids.Add(item);
                        }

                    }
                }
                else
                {
                    
                    string A = "";
                    string B = "";
                    string C = "";
                    string type = "";
                    // One number means a round part (圆形) with diameter A. Two or three numbers
                    // mean a rectangular part (矩形) with sides A, B and possibly C. With zero or
                    // more than three numbers, type stays empty.
                    if (matchCollectionParam.Count == 1)
                    {
                        A = matchCollectionParam[0].Value;
                        type = "圆形";
                    }
                    else if (matchCollectionParam.Count == 2)
                    {
                        A = matchCollectionParam[0].Value;
                        B = matchCollectionParam[1].Value;

                        // For these four parts only, C is set to the larger side, so 800 and 1200
                        // give C = 1200. Otherwise, with two numbers, C stays empty.
                        if (textureName.IndexOf("静压箱") > -1 || textureName.IndexOf("消声弯头") > -1
                                   || textureName.IndexOf("微穿孔板消声器") > -1 || textureName.IndexOf("复合阻抗消声器") > -1)
                        {
                            if (double.Parse(A) > double.Parse(B))
                            {
                                C = A.ToString();
                            }
                            else
                            {
                                C = B.ToString();
                            }
                        }
                        type = "矩形";
                    }
                    else if (matchCollectionParam.Count == 3)
                    {
                        A = matchCollectionParam[0].Value;
                        B = matchCollectionParam[1].Value;
                        C = matchCollectionParam[2].Value;
                        type = "矩形";
                    }

                    // Candidate rows have "/" or "=" in column 0, and the name must contain their
                    // column 2 with "/" turned into "=".
                    var countLast = CommunalTabledics[area].valvetable.dt.AsEnumerable().Where(a => (a[0].ToString().Contains("/") || a[0].ToString().Contains("="))&&
                                      textureName.Contains(a[2].ToString().Replace("/", "=")))
                                      .ToList();

                    // When no candidate row exists, the item is still recorded. It is keyed by the
                    // full original text, with an empty code and price and the count
                    // "quantity*scale".
                    if (countLast == null || countLast.Count == 0)
                    {
                        var wind = winds.FirstOrDefault(a => a.name == name);
                        if (wind == null)
                        {
                            var jie = new WindModel();
                            jie.name = name;
                            jie.code = "";
                            jie.count = string.Format("{0}*{1}", countA, scale);
                            jie.price = "";
                            jie.ids = ids;
                            jie.datasourceids = datasourceids;
                            winds.Add(jie);
                        }
                        else
                        {
                            var ids2 = wind.ids;
                            if (!ids2[3].Split(',').Contains(ids[3]))
                                ids2[3] = ids2[3] + "," + ids[3];
                            wind.ids = ids2;
                            wind.count = wind.count + string.Format("+{0}*{1}", countA, scale);
                            foreach (var item in datasourceids)
                            {
                                if (!wind.datasourceids.Contains(item))
                                    wind.datasourceids.Add(item);
                            }
                        }
                        return true;
                    }

                    // Keeps only rows whose column 0 contains the shape word. When type is empty
                    // every candidate passes, because any string contains the empty string.
                    var typeLast = countLast.Where(a => a[0].ToString().Contains(type)).ToList();
                    if (typeLast == null || typeLast.Count == 0)
                    {
                        // Same handling as when no candidate row was found: the item is keyed by
                        // full text with an empty code and price.
                        var wind = winds.FirstOrDefault(a => a.name == name);
                        if (wind == null)
                        {
                            var jie = new WindModel();
                            jie.name = name;
                            jie.code = "";
                            jie.count = string.Format("{0}*{1}", countA, scale);
                            jie.price = "";
                            jie.ids = ids;
                            jie.datasourceids = datasourceids;
                            winds.Add(jie);
                        }
                        else
                        {
                            var ids2 = wind.ids;
                            if (!ids2[3].Split(',').Contains(ids[3]))
                                ids2[3] = ids2[3] + "," + ids[3];
                            wind.ids = ids2;
                            wind.count = wind.count + string.Format("+{0}*{1}", countA, scale);
                            foreach (var item in datasourceids)
                            {
                                if (!wind.datasourceids.Contains(item))
                                    wind.datasourceids.Add(item);
                            }
                        }
                        return true;
                    }

                    // A row whose converted column 2 equals the name exactly is preferred.
                    // Otherwise the last row that matches the shape is used.
                    var row = typeLast.FirstOrDefault(a => a[2].ToString().Replace("/", "=") == textureName);
                    if (row == null)
                        row = typeLast[typeLast.Count - 1];

                    if (row != null)
                    {
                        var wind = winds.FirstOrDefault(a => a.name == name);
                        if (wind == null)
                        {
                            var jie = new WindModel();
                            jie.name = name;
                            jie.code = row[3].ToString().Trim();
                            jie.count = string.Format("{0}*{1}", countA, scale);
                            // 单价 is a template in which the letters A, B and C are replaced by the
                            // sizes in that order. For example, "A*B" with 800 and 1200 becomes
                            // "800*1200". Any of those letters anywhere in the template is
                            // replaced.
                            jie.price = row["单价"].ToString().Replace("A", A).Replace("B", B).Replace("C", C);
                            jie.ids = ids;
                            wind = jie;
                            wind.datasourceids = datasourceids;
                            winds.Add(wind);
                        }
                        else
                        {
                            var ids2 = wind.ids;
                            if (!ids2[3].Split(',').Contains(ids[3]))
                                ids2[3] = ids2[3] + "," + ids[3];
                            wind.ids = ids2;
                            // Later occurrences of the same full text add a "+quantity*scale"
                            // term. The code and price from the first occurrence are kept.
                            wind.count = wind.count + string.Format("+{0}*{1}", countA, scale);
                            foreach (var second in datasourceids)
                            {
                                if (!wind.datasourceids.Contains(second))
                                    wind.datasourceids.Add(second);
                            }
                        }
                    }
                    else
                    {
                        var wind = winds.FirstOrDefault(a => a.name == name);
                        if (wind == null)
                        {
                            var jie = new WindModel();
                            jie.name = name;
                            jie.code = "";
                            jie.count = string.Format("{0}*{1}", countA, scale);
                            jie.price = "";
                            jie.ids = ids;
                            jie.datasourceids = datasourceids;
                            winds.Add(jie);
                        }
                        else
                        {
                            var ids2 = wind.ids;
                            if (!ids2[3].Split(',').Contains(ids[3]))
                                ids2[3] = ids2[3] + "," + ids[3];
                            wind.ids = ids2;
                            wind.count = wind.count + string.Format("+{0}*{1}", countA, scale);
                            foreach (var item in datasourceids)
                            {
                                if (!wind.datasourceids.Contains(item))
                                    wind.datasourceids.Add(item);
                            }
                        }
                        return true;
                    }

                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// 获取所有括号内的参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static List<string> GetAllParams(string param)
        {
            // Bracketed segments are scanned right to left, so results come out in reverse text
            // order. Only segments containing a character in the U+4E00–U+9FA5 range are
            // considered.
            List<string> vs = new List<string>();
            Regex rgParam = new Regex(@"(\(\d+\))");
            Regex rg = new Regex(@"(\[.*?\])", RegexOptions.RightToLeft);
            Regex rgch = new Regex("[\u4e00-\u9fa5]");  // 验证中文


            var macreoMatch = rg.Matches(param);
            bool isMacro = false;

            foreach (Match macro in macreoMatch)
            {
                var curMacro = macro.Value;
                if (rgch.IsMatch(curMacro))
                {
                    // Each "(digits)" group is removed from the segment and spaces are stripped,
                    // so "[风量 (12)]" becomes "[风量]". isMacro is set by the first such group and
                    // stays set for later segments.
                    var paramsMatch = rgParam.Matches(curMacro);
                    foreach (Match paramMatch in paramsMatch)
                    {
                        isMacro = true;
                        curMacro = (curMacro.Replace(paramMatch.Value, ""));
                        curMacro = curMacro.Replace(" ", "");
                    }

                    if (isMacro)
                    {
                        // The brackets are trimmed, and the name is added once. An empty name is
                        // skipped.
                        if (!(vs.Contains(curMacro.Trim(new char[] { '[', ']' })) || string.IsNullOrEmpty(curMacro.Trim(new char[] { '[', ']' }))))
                            vs.Add(curMacro.Trim(new char[] { '[', ']' }));

                    }

                }
            }
            return vs;
        }
        /// <summary>
        /// 将括号内的数字都去掉
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetTherKindParams(string param)
        {
            // Every "(digits)" group is removed, while parentheses around other text stay. For
            // example, "L(12)W(3)(a)" becomes "LW(a)".
            string pat = "(\\(\\d+\\))";
            Regex rgParam = new Regex(pat);
            foreach (Match match in rgParam.Matches(param))
            {
                param = param.Replace(match.Value, "");
            }
            return param;
        }

        public static void CloseConnect(object obj = null)
        {
        }

        public static Dictionary<int, FileInfo> GetWhiteList()
        {
            // A missing history file gives an empty dictionary rather than an error.
            string path = GetWhiteListPath(ExtensionEnum.历史打开文件记录);
            if (!File.Exists(path))
            {
                return new Dictionary<int, FileInfo>();
            }

            var bytes = File.ReadAllBytes(path);
            var obj = ConvertToObjectData(bytes);
            // The bytes are turned back into an object by ConvertToObjectData. If that object is
            // not a Dictionary<int, FileInfo>, as yields null and an empty dictionary is returned.
            var files = obj as Dictionary<int, FileInfo> ?? new Dictionary<int, FileInfo>();
            // Mono hands back a deserialized FileInfo whose file state is unread (Exists false,
            // Length 0), so each one reads it afresh.
            foreach (FileInfo file in files.Values) file.Refresh();
            return files;
        }

        /// <summary>
        /// Builds one model per row through FillModel and keeps row order. An empty table gives an
        /// empty list.
        /// </summary>
        public static List<T> FillDataTable<T>(DataTable dt)
        {
            var models = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                models.Add(FillModel<T>(row));
            }
            return models;
        }
    }
}
