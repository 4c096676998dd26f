/*
 * Sorts one takeoff item's text into cable groups and adds its quantities to the shared results
 * list. The Match* methods each test one cable family by regex and a '|'-separated list in
 * CableType; they record the outcome through the ref flag, and through the ref name, which is
 * shortened to the text still left to read. Mineral cables are priced here from the catalogue
 * DataTable, while control, rubber-sheathed and multi-wire cables go to AddOtherCable under sites
 * 208, 209 and 210. MatchEither handles cable heads. GetSpecific and GetRegexs pull the size
 * specification out of a name by trying the reg_GetSpecifics patterns in order.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;


namespace ALRELIN._0._1
{
    public partial class DefineForm
    {
        /// <summary>
        /// Handles one mineral-insulated cable match and files it under site 207. On return, name
        /// holds whatever text follows the consumed specification, or is empty once nothing is
        /// left. havegetvalue becomes true as soon as one specification has been parsed for this
        /// item.
        /// </summary>
        private void MatchMineralCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, int index, DataTable dt, ref bool flag,ref bool havegetvalue)
        {
            // The regex must match and its text must also appear in the configured mineral cable
            // list; otherwise the method does nothing.
            Match match = reg_mineral_Cable.Match(name, index);
            // The list is split on '|', so an entry counts only on an exact, whole-value match.
            if (!string.IsNullOrEmpty(match.Value)&& CableType.Mineral_Insulated_Cable.Split('|').Contains(match.Value))
            {
                // Wraps sign and type in a dynamic object, so the comparisons against it further
                // down are resolved at run time.
                dynamic signAndType = new
                {
                    sign = sign,
                    type = type
                };
                flag = true;
                string code = "";
                string price = "";
                bool iscalcbytwo = false;
                  // This is the section threshold. A core area above it switches counting to
                  // single-core groups; it throws if CableType.Cable is not numeric.
                  double baseSection = double.Parse(CableType.Cable);
                  int ind = 0;
                  // ind starts at 0, so the specification is searched for from the start of the
                  // name. On return, ind gives the position where it begins.
                  string specific = GetSpecific(name, ref ind);
                  var newname = name;
                // Items flagged as conduit-only add no cable quantity; clearing name marks the
                // text as fully consumed.
                if (StaticHelper.InTheCategory(signAndType.sign, Sign.只计配管))
                {
                    name = "";
                    return;
                }
                //无规格型号
                if (string.IsNullOrEmpty(specific))
                {
                    // With no specification, a fixed quantity of "1" is added only if no
                    // specification was parsed earlier for this item. Leftover type text after a
                    // counted size therefore adds nothing.
                    if (!havegetvalue)
                    {
                        // The group key here includes the empty code and price along with name,
                        // type and sign, so repeated unsized items share one group.
                        var result = results.Find(delegate (SumResultModel pre)
                        {
                            return pre.ConstructionSite == "207" && pre.ResourcesCode == code && pre.ResourcesName == newname && pre.ResoucesType == signAndType.type && pre.MaterialPrice == price && pre.Sign == signAndType.sign;
                        });
                        if (result == null)
                        {
                            result = new SumResultModel(systemID, projectID, null, "207", code, name, signAndType.type, price, signAndType.sign);
                            results.Add(result);
                        }
                        // Each SumResultBaseModel records the source data ID, the calc and scale
                        // strings and a multiplier expression.
                        result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, "1"));
                    }
                    // The whole name is treated as consumed, so no further match is tried on it.
                    name = "";
                }
                else
                {
                    
                    int shape, twoShape;
                    double oneSection, twoAera;
                    // Splits the specification into core count and area for the main part and the
                    // optional second part, e.g. the 4 and 300 part and the 1 and 150 part of a
                    // "+"-joined size.
                    PBFunc.OutSpeficif(reg_eleSpecific, specific, out shape, out oneSection, out twoShape, out twoAera);
                    // Marked before any group is written, so any later unsized leftover on this
                    // item is not counted again.
                    havegetvalue = true;
                    // Only when counting by core is switched off ("否") can a large cable be broken
                    // into single-core groups.
                    if (CableType.CalcByOre == "否")
                    {
                        // Example: with a threshold of 240, parts 4×300 and 1×150 trigger the
                        // split. The result is group prefix-300 with quantity "4*multiple" and
                        // group prefix-150 with "1*multiple".
                        if (oneSection > baseSection || twoAera > baseSection)
                        {
                            iscalcbytwo = true;
                            string count = "1芯(水平)";
                            // newname is the cable type text before the specification, with spaces
                            // and dashes trimmed; each part's section is appended to it.
                            newname = name.Substring(0, ToNameIndex(name, ind)).Trim( ' ', '-');
                            List<DataRow> results_temp = null;
                           
                            if (oneSection > 0 && shape > 0)
                            {
                                // A double is formatted with its default string form, so 300 gives
                                // "-300" and 2.5 gives "-2.5".
                                var oneName = newname + "-" + oneSection;
                                // Single-core groups are keyed by site, name and type only, not by
                                // sign. The catalogue is queried only when the group is new.
                                var result = results.Find(delegate (SumResultModel pre){return pre.ConstructionSite == "207" && pre.ResourcesName == oneName && pre.ResoucesType == signAndType.type;});
                                if (result == null)
                                {
                                    // Keeps single-circuit mineral catalogue rows of the required
                                    // insulation material with at least the needed section and 6
                                    // to 14 insulating cores. The section and core columns must
                                    // parse as numbers or this throws.
                                    results_temp = dt.AsEnumerable().Where(delegate (DataRow pre){
                                         return pre["大分类"].ToString()=="矿物电缆" &&  double.Parse(pre["截面积"].ToString()) >= oneSection  && pre["回路数"].ToString() == count  && double.Parse(pre["绝缘介质线芯数"].ToString()) >= 6 && double.Parse(pre["绝缘介质线芯数"].ToString()) <= 14 && pre["绝缘介质材料"].ToString() == "无纳米防腐涂层";
                                    }
                                    ).ToList();
                                    if (results_temp != null)
                                    {
                                        // Rows are ordered by their second column, read as a
                                        // number, in descending order. The first row whose section
                                        // equals the part's area exactly and whose core count
                                        // covers the part's core count supplies code and price.
                                        var row = results_temp.OrderByDescending(pre => double.Parse(pre[1].ToString()))
                                            .FirstOrDefault(delegate (DataRow pre)
                                            {
                                                return double.Parse(pre["截面积"].ToString()) == oneSection && double.Parse(pre["绝缘介质线芯数"].ToString()) >= shape;
                                            });
                                        if (row != null)
                                        {
                                            code = row["Code"] == null ? "" : row["Code"].ToString();
                                            price = row["Price"] == null ? "" : row["Price"].ToString();
                                        }
                                    }
                                    result = new SumResultModel(systemID, projectID, null, "207", code == "" ? "" : code, oneName, signAndType.type, price == "" ? "" : price, signAndType.sign);
                                    results.Add(result);
                                }
                                // The quantity expression multiplies the part's core count by the
                                // item multiplier, so each core is counted as its own cable run.
                                result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, string.Format("{0}*{1}", shape, multiple)));
                            }
                            if (twoAera > 0 && twoShape > 0)
                            {
                                
                                var twoName = newname + "-" + twoAera;
                                var result = results.Find(delegate (SumResultModel pre) { return pre.ConstructionSite == "207" && pre.ResourcesName == twoName && pre.ResoucesType == signAndType.type; });
                                if (result == null)
                                {
                                    // The row list is filtered again on the second part's
                                    // section, and code and price start empty.
                                    results_temp = null;
                                    code = "";
                                    price = "";
                                    if (results_temp == null)
                                    {
                                        results_temp = dt.AsEnumerable().Where(delegate (DataRow pre) {
                                            return pre["大分类"].ToString()=="矿物电缆" && double.Parse(pre["截面积"].ToString()) >= twoAera  &&  pre["回路数"].ToString() == count  && double.Parse(pre["绝缘介质线芯数"].ToString()) >= 6 && double.Parse(pre["绝缘介质线芯数"].ToString()) <= 14 && pre["绝缘介质材料"].ToString() == "无纳米防腐涂层";
                                        }
                                        ).ToList();
                                    }
                                    if (results_temp != null)
                                    {
                                        var row = results_temp.OrderByDescending(pre => double.Parse(pre[1].ToString())).FirstOrDefault(delegate (DataRow pre) { return double.Parse(pre["截面积"].ToString()) == twoAera && double.Parse(pre["绝缘介质线芯数"].ToString()) >= twoShape; });
                                        if (row != null)
                                        {
                                            code = row["Code"] == null ? "" : row["Code"].ToString();
                                            price = row["Price"] == null ? "" : row["Price"].ToString();
                                        }
                                    }
                                    result = new SumResultModel(systemID, projectID, null, "207", code == "" ? "" : code, twoName, signAndType.type, price == "" ? "" : price, signAndType.sign);
                                    results.Add(result);
                                }
                                // Same rule as the first part: the second part's core count times
                                // the multiplier.
                                result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, string.Format("{0}*{1}", twoShape, multiple)));

                            }
                        }
                    }
                    if (!iscalcbytwo)
                    {
                        // Without a split, the group name is the type prefix joined to the full
                        // specification text, e.g. "prefix-4*300".
                        newname = name.Substring(0, ToNameIndex(name, ind)).Trim(' ', '-') + "-" + specific;
                        var result = results.Find(delegate (SumResultModel pre) { return pre.Sign == signAndType.sign && pre.ConstructionSite == "207" && pre.ResourcesName == newname && pre.ResoucesType == signAndType.type; });
                        if (result == null)
                        {
                            // Whole cables are looked up as four-core horizontal rows with 4 to 8
                            // insulating cores and a section of at least the main part's area.
                            var count = "4芯(水平)";
                            var results_temp = dt.AsEnumerable().Where(delegate (DataRow pre)
                            {
                                return pre["大分类"].ToString() == "矿物电缆" && pre["绝缘介质材料"].ToString() == "无纳米防腐涂层" &&  double.Parse(pre["截面积"].ToString()) >= oneSection  && pre["回路数"].ToString() == count && double.Parse(pre["绝缘介质线芯数"].ToString()) >= 4 && double.Parse(pre["绝缘介质线芯数"].ToString()) <= 8;
                            }).ToList();
                            if (results_temp != null)
                            {
                                // Takes the row with the largest second-column value among the
                                // candidates; no exact-section match is required here.
                                var row = results_temp.OrderByDescending(pre => double.Parse(pre[1].ToString())).FirstOrDefault();
                                if (row != null)
                                {
                                    code = row["Code"] == null ? "" : row["Code"].ToString();
                                    price = row["Price"] == null ? "" : row["Price"].ToString();
                                }
                            }

                            result = new SumResultModel(systemID, projectID, null, "207", code == "" ? "" : code, newname, signAndType.type, price=="" ? "" : price, signAndType.sign);
                            results.Add(result);
                        }
                        // A whole cable counts once per multiplier, unlike the per-core
                        // expressions used for split cables.
                        result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, multiple.ToString()));
                    }
                    // Drops everything up to the end of the consumed specification, plus leading
                    // and trailing spaces and '+', so the caller can match the remainder.
                    name = name.Substring(ToNameIndex(name, ind + specific.Length)).Trim(' ', '+');
                }
                index = match.Index + 1;
                return;
            }

        }
        /// <summary>
        /// Control cables are matched in the same way as mineral cables, but the grouping is left
        /// to AddOtherCable under site 208, starting from the matched position.
        /// </summary>
        private void MatchControlCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, int index, DataTable dt, ref bool flag, ref bool havegetvalue)
        {
            Match match = reg_control_Cable.Match(name, index);
            if (!string.IsNullOrEmpty(match.Value)&& CableType.Control_Cable.Split('|').Contains(match.Value) )
            {
                flag = true;
                // match.Index is passed as the start position, so AddOtherCable reads from where
                // the type token was found.
                AddOtherCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, match.Index, "208", dt,ref havegetvalue);
                index = match.Index + 1;
            }

        }
        /// <summary>
        /// Rubber-sheathed cables follow the control-cable path, but are grouped under site 209.
        /// </summary>
        private void MatchCabtyreCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, int index, DataTable dt, ref bool flag,ref bool havegetvalue)
        {
            Regex regex = reg_cbtyre_Cable;
            Match match = regex.Match(name, index);
            if (!string.IsNullOrEmpty(match.Value) && CableType.Cabtyre_Cable.Split('|').Contains(match.Value))
            {
                flag = true;
                AddOtherCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, match.Index, "209", dt, ref havegetvalue);
                index = match.Index + 1;
            }

        }

        /// <summary>
        /// Multi-wire cables follow the same path under site 210.
        /// </summary>
        private void MatchElectricMultiWire(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, int index, DataTable dt, ref bool flag,ref bool havegetvalue)
        {
            Regex regex = reg_electric_MultiWire;
            Match match = regex.Match(name, index);
            if (!string.IsNullOrEmpty(match.Value) && CableType.Electric_MultiWire.Split('|').Contains(match.Value))
            {
                flag = true;
                AddOtherCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, match.Index, "210", dt, ref havegetvalue);
            }

        }


        /// <summary>
        /// Counts cable heads. Large mineral cable heads are split into one group per single-core
        /// size under site 212. Every other head is grouped by its full name under site 214, with a
        /// code taken from the cable-head rows of the catalogue.
        /// </summary>
        private void MatchEither(List<SumResultModel> results, string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, int index, DataTable dt,ref bool flag)
        {
            dynamic all = new { name = name, sign = sign, type = type };
            if (!string.IsNullOrEmpty(all.name))
            {
                string code = "";
                bool iscalcbytwo = false; string specific = "";
                // The split applies only to names containing the mineral cable head text, and only
                // when counting by core is off.
                if (all.name.Contains("矿物电缆头"))
                {
                    if (CableType.CalcByOre == "否")
                    {
                        // Matches a size such as "4芯 4*300mm2+1*150mm2", with an optional second
                        // "+" part; each gap between tokens may hold at most one space.
                        string pattern = @"\d+\s?芯\s?\d+\s?\*\s?\d+\s?mm2(\+\s?\d+\s?\*\s?\d+\s?mm2)?";
                        Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
                        Match match = regex.Match(all.name);
                        if (!string.IsNullOrEmpty(match.Value))
                        {
                            string specificname = match.Value;
                            // Keeps the text after the last '芯' and removes "mm2" on the next
                            // step, leaving e.g. "4*300+1*150" for OutSpeficif.
                            string sigleSpecifi = specificname.Split(new char[] { '芯' }).LastOrDefault();
                            if (!string.IsNullOrEmpty(sigleSpecifi))
                            {
                                sigleSpecifi = sigleSpecifi.Replace("mm2", "");
                                int shape, twoShape;
                                double oneSection, twoSection;

                                PBFunc.OutSpeficif(reg_eleSpecific, sigleSpecifi, out shape, out oneSection, out twoShape, out twoSection);
                                // The name text before the matched size becomes the prefix of each
                                // single-core group name.
                                specific = all.name.Substring(0, match.Index);
                                // Uses the same CableType.Cable threshold as mineral cables;
                                // either part being larger splits the whole head.
                                if (oneSection > double.Parse(CableType.Cable) || twoSection > double.Parse(CableType.Cable))
                                {
                                    iscalcbytwo = true;
                                    if (oneSection > 0)
                                    {
                                        if (shape > 0)
                                        {
                                            // Example: prefix "矿物电缆头 " with a 300 section gives
                                            // "矿物电缆头 1芯 300mm2".
                                            var onename = specific + "1芯 " + oneSection + "mm2";

                                            // Site 212 groups are keyed by name alone. code is
                                            // still empty on this path, so these groups have no
                                            // code or price.
                                            var result = results.Find(delegate (SumResultModel pre) { return pre.ConstructionSite == "212" && pre.ResourcesName == onename; });
                                            if (result == null)
                                            {
                                                result = new SumResultModel(systemID, projectID, null, "212", code, onename, all.type, "", all.sign);
                                                results.Add(result);
                                            }
                                            // Quantity is the multiplier times the part's core
                                            // count, i.e. one head per core.
                                            result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, string.Format("{0}*{1}", multiple, shape)));

                                        }
                                    }
                                    if (twoSection > 0 && twoShape > 0)
                                    {
                                        var twoname = specific + "1芯 " + twoSection + "mm2";

                                        var result = results.Find(pre => pre.ConstructionSite == "212" && pre.ResourcesName == twoname);
                                        if (result == null)
                                        {
                                            result = new SumResultModel(systemID, projectID, null, "212", code, twoname, all.type, "", all.sign);
                                            results.Add(result);
                                        }
                                        result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, string.Format("{0}*{1}", multiple, twoShape)));

                                    }

                                }
                            }
                        }
                    }

                }
                if (!iscalcbytwo)
                {
                    // Unsplit heads share a group only when site, sign, full name and type all
                    // match.
                    var result = results.FirstOrDefault(pre => pre.ConstructionSite == "214" && pre.Sign == all.sign && pre.ResourcesName == all.name && pre.ResoucesType == all.type);
                    if (result == null)
                    {
                        // Only catalogue rows whose material type is the cable-head type are
                        // candidates for a code.
                        var rows = dt.AsEnumerable().Where(pre => pre["材质类型"].ToString() == "电缆头").ToList();
                        if (rows != null)
                        {
                            // The first row wins whose core count followed by "芯", and whose crimp
                            // section, both occur anywhere in the name. Row order decides when
                            // several fit.
                            var row = rows.FirstOrDefault(delegate (DataRow pre) { return all.name.Contains(pre["芯数"].ToString() + "芯") && all.name.Contains(pre["压接截面"].ToString()); });
                            if (row != null)
                            {
                                code = row["编码"].ToString();
                            }
                        }
                        result = new SumResultModel(systemID, projectID, null, "214", code, all.name, all.type, "", all.sign);
                        results.Add(result);
                    }
                    // One head per multiplier. The code stays empty when no row matched.
                    result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, multiple.ToString()));
                }

            }

        }

        /// <summary>
        /// Maps a position in GetSpecific's cleaned copy of name back to name: the cleaning keeps
        /// every character in place but drops spaces beside '*', which are skipped here. For
        /// example, position 5, the end of "4*300" in "4*300+1", is 7 in "4 x 300+1".
        /// </summary>
        private int ToNameIndex(string name, int index)
        {
            string clean = reg_replace.Replace(name, "*").Replace("（", "(").Replace("）", ")").Replace("* ", "*").Replace(" *", "*");
            int i = 0;
            for (int j = 0; j < index && i < name.Length; i++)
                if (name[i] != ' ' || clean[j] == ' ') j++;
            return i;
        }

        /// <summary>
        /// Returns the first size specification found in a cleaned copy of name, or null. index is
        /// both the search start and, on return, the position of that specification in the cleaned
        /// text.
        /// </summary>
        private string GetSpecific(string name, ref int index)
        {
            // reg_replace matches become '*', full-width brackets become ASCII, and spaces on
            // either side of '*' are removed, so "4 * 300" and "4*300" read the same.
            name = reg_replace.Replace(name, "*");
            name = name.Replace("（", "(").Replace("）", ")");
            string calc = name.Replace("* ", "*");
            name = calc.Replace(" *", "*");
            string[] results = GetRegexs(name, index);
            if (results == null)
            {
                return null;
            }
            // GetRegexs returns a single element whenever it finds anything, so the join yields
            // that one match unchanged.
            var specific = string.Join("|", results);
            // The position is measured in the cleaned string; callers map it back to the name they
            // passed in with ToNameIndex.
            index = name.IndexOf(specific);
            return specific;
        }

        /// <summary>
        /// Tries reg_GetSpecifics in order from patternsindex and returns the matches of the first
        /// pattern that finds any, or null once every pattern has failed. The recursion depth is at
        /// most the number of patterns.
        /// </summary>
        private string[] GetRegexs(string calc, int startIndex, int patternsindex = 0)
        {
            var reg = reg_GetSpecifics[patternsindex];
            MatchCollection ms = reg.Matches(calc, startIndex);
            // Moving on to the next pattern only when this one found nothing makes earlier
            // patterns take priority.
            if (ms.Count == 0)
            {
                patternsindex++;
                if (reg_GetSpecifics.Length == patternsindex)
                {
                    return null;
                }
                return GetRegexs(calc, startIndex, patternsindex);
            }
            // When a pattern matches several times, only the first match is kept.
            if (ms.Count > 1)
            {
                return new string[1]
                {
                    ms[0].Value
                };
            }
            List<string> ls = new List<string>();
            foreach (Match match in ms)
            {
                // An empty match raises NullReferenceException instead of returning an empty
                // specification.
                if (string.IsNullOrEmpty(match.Value.ToString()))
                {
                    throw new NullReferenceException();
                }

                ls.Add(match.Value);
            }
            return ls.ToArray();
        }
    }
}
