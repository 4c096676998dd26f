/*
 * Turns a wire or cable designation into priced quantity entries inside a list of per-type totals.
 * The three Match methods each search with their own regular expression for a copper, aluminium or
 * branch cable name, then pass the match to AddCable with group "203", "204" or "205".
 * AddOtherCable does the same work from a plain start position, and AddWireData handles single
 * wire sizes under group "202". Every path looks for an existing total by name and type, creates
 * one with a code and price from the price table when none exists, then appends an entry carrying
 * the data ID. The cable methods shrink the name passed by ref to the text after the size they
 * used and set the shared havegetvalue flag, so repeated calls can walk through several sizes in
 * one designation.
 */
using CADLocation;
using EnumCollection;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using Jalrelio;
using System.Text.RegularExpressions;
using System.Security.AccessControl;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HPSF;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic;

namespace ALRELIN._0._1
{
    public partial class DefineForm:System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Adds one quantity entry to the total whose Name and Type both match, so the same name
        /// under another type gets its own total. The quantity is a formula string built from
        /// multiple and count; for example, multiple 2 and count 3 give "2*3".
        /// </summary>
        private void AddWireData(List<SumResultModel> results,string newname,string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, DataTable dt,int count,double aera)
        {
            string code = "";
            string price = "";
            var result = results.Find(p => p.Name == newname && p.Type == type);
            if (result==null)
            {
                // Only rows whose third column, as text, equals the text form of the area are
                // kept, so an area of 2.5 matches "2.5" but not "2.50".
                var rs1 = dt.AsEnumerable().Where(pre => pre[2].ToString() == aera.ToString()).OrderByDescending(pre => double.Parse(pre[2].ToString()));
                var rs2 = rs1.ToList();
                if (rs2 != null)
                {
                    // The price comes from the first kept row, the one for this area. If no row
                    // is kept, code and price stay empty and the total is still created.
                    var model = rs2.FirstOrDefault();
                    if (model != null)
                    {
                        code = model["Code"] == null ? "" : model["Code"].ToString();
                        price = model["Price"] == null ? "" : model["Price"].ToString();
                    }
                }
                result = new SumResultModel(systemID, projectID, null, "202", code, newname, type, price, sign);//202：电线类型编号
                results.Add(result);
            }
            // This entry is added whether the total was just created or already existed.
            result.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, string.Format("{0}*{1}", multiple, count.ToString())));
        }
        //电缆处理
        private void AddCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, Match match,string groupindex, DataTable dt,ref bool havegetvalue)
        {
            var newname = name;
            int ConnIndex = match.Index;
            // GetSpecific may move ConnIndex to where the size starts, and the substrings below
            // depend on that updated position.
            string specific = GetSpecific(name, ref ConnIndex);
            string code = "";
            string price = "";
            // Designations marked Sign.只计配管 add no cable entry, and clearing name stops any
            // further parsing of them.
            if (StaticHelper.HasSign(sign, Sign.只计配管))
            {
                name = "";
                return;
            }
            if (!string.IsNullOrEmpty(specific))
            {
                string newSpecific = "";
                {
                    int FirstCount;
                    double FirstAera;
                    int SecondCount;
                    double SecondAera;
                    PBFunc.OutSpeficif(reg_eleSpecific, specific, out FirstCount, out FirstAera, out SecondCount, out SecondAera);
                    // The total's name joins the text before the size, stripped of parentheses,
                    // hyphens and spaces, to the size with a hyphen. For example, a prefix "AB ("
                    // and a size "S" give "AB-S", so spacing variants of one cable land in the
                    // same total.
                    newname = name.Substring(0, ToNameIndex(name, ConnIndex)).ToString().Replace("(", "").Replace(")", "").Replace("-", string.Empty).Replace(" ", string.Empty) + "-" + specific;
                    // For example, counts 4 and 1 give "4+1芯", while counts 3 and 0 give "3+0芯",
                    // which the Replace shortens to "3芯".
                    newSpecific = FirstCount.ToString() + "+" + SecondCount + "芯";
                    newSpecific = newSpecific.Replace("+0", "");
                    name = name.Substring(ToNameIndex(name, ConnIndex + specific.Length)).Trim(' ', '+');
                    var needrs = results.Find(p => p.Name == newname && p.Type == type);
                    if (needrs == null)
                    {
                        // Candidate rows have "电缆" in the first column. Their second column must
                        // parse as a number, or double.Parse throws. The order puts smaller values
                        // first, and the chosen row is the first one in that order whose second
                        // column reaches the first area parsed from the size, so with rows for
                        // 25, 35 and 50 an area of 35 takes the 35 row and 40 the 50 row.
                        var rs1 = dt.AsEnumerable().Where(pre => pre[0].ToString().Contains("电缆")).ToList();
                        if (rs1 != null)
                        {
                            var model = rs1.OrderBy(pre => double.Parse(pre[1].ToString())).FirstOrDefault(pre => double.Parse(pre[1].ToString()) >= FirstAera);
                            if (model != null)
                            {
                                code = model["Code"] == null ? "" : model["Code"].ToString();
                                price = model["Price"] == null ? "" : model["Price"].ToString();
                            }
                        }
                        needrs = new SumResultModel(systemID, projectID, null, groupindex, code, newname, type, price, sign);
                        results.Add(needrs);
                    }
                    havegetvalue = true;
                    // The quantity here is multiple alone, with no count factor as in wire
                    // entries.
                    needrs.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, multiple.ToString()));
                }
            }
            else
            {
                // With no size left, the whole remaining name becomes a total with empty code and
                // price, but only if no size from this designation was recorded earlier.
                if (!havegetvalue)
                {
                    var needrs = results.Find(p => p.Name == newname && p.Type == type);
                    if (needrs == null)
                    {
                        needrs = new SumResultModel(systemID, projectID, null, groupindex, code, name, type, price, sign);
                        results.Add(needrs);
                    }
                    needrs.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, multiple.ToString()));
                }
                name = "";
            }
        }
        /// <summary>
        /// Uses up sizes the same way as AddCable, but starts from a given index, with no regex
        /// match and no Sign check. The total's name keeps the original text up to the end of the
        /// size without normalising it. The fallback with no size records a quantity of "1" instead
        /// of multiple.
        /// </summary>
        private void AddOtherCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID,int index, string groupindex, DataTable dt, ref bool havegetvalue)
        {
            int ConnIndex = index;
            string specific = GetSpecific(name, ref ConnIndex);
            string newname = name;
            string code = "";
            string price = "";
            if (string.IsNullOrEmpty(specific))
            {
                if (!havegetvalue)
                {
                    var needrs = results.Find(p => p.Name == newname && p.Type == type);
                    if (needrs == null)
                    {
                        needrs = new SumResultModel(systemID, projectID, null, groupindex, code, name, type, price, sign);
                        results.Add(needrs);
                    }
                    needrs.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, "1"));
                }
                name = "";
            }
            else
            {
                newname = name.Substring(0, ToNameIndex(name, ConnIndex + specific.Length));
                int FirstCount;
                int SecondCount;
                double FirstAera;
                double SecondAera;
                PBFunc.OutSpeficif(reg_eleSpecific, specific, out FirstCount, out FirstAera, out SecondCount, out SecondAera);
                var needrs = results.Find(p => p.Name == newname && p.Type == type);
                if (needrs == null)
                {
                    // The price row is the first whose first column is exactly "电缆" and whose
                    // second column text equals the first area parsed from the size. No ordering
                    // is applied, so table order decides among duplicates.
                    var rs1 = dt.AsEnumerable().FirstOrDefault(pre => pre[0].ToString() == "电缆" && pre[1].ToString() == FirstAera.ToString());
                    if (rs1 != null)
                    {
                        code = rs1["Code"] == null ? "" : rs1["Code"].ToString();
                        price = rs1["Price"] == null ? "" : rs1["Price"].ToString();
                    }
                    needrs = new SumResultModel(systemID, projectID, null, groupindex, code, newname, type, price, sign);
                    results.Add(needrs);
                }
                havegetvalue = true;
                needrs.Results.Add(new SumResultBaseModel(new List<string>() { dataID }, calc, scale, multiple.ToString()));
                // Shortening name after the entry is recorded lets the next call start at the
                // following size.
                name = name.Substring(ToNameIndex(name, ConnIndex + specific.Length)).Trim(' ', '+');
            }
        }
        //获取值
        private void MatchCopperCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID,int index, DataTable dt, ref bool flag,ref bool havegetvalue)
        {
            Regex re = reg_copper_Cable;
            {
                Match m = re.Match(name, index);
                if (!string.IsNullOrEmpty(m.Value))
                {
                    if (CableType.Copper_Cable.Split('|').Contains(m.Value))
                    {
                        flag = true;
                        AddCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, m, "203", dt,ref havegetvalue);
                        index = m.Index + 1;
                        return;
                    }
                }

            }
        }
        /// <summary>
        /// Works like the copper search but uses the aluminium expression and list and records
        /// under group 204. The copies rename and rei only feed the regex search, while AddCable
        /// still changes name itself.
        /// </summary>
        private void MatchAluminiumCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, int index, DataTable dt, ref bool flag,ref bool havegetvalue)
        {
            Regex re = reg_aluminium_Cable;
            string rename = name;
            int rei = index;
            Match m = re.Match(rename, rei);
            if (!string.IsNullOrEmpty(m.Value))
            {
                if (CableType.Aluminium_Cable.Split('|').Contains(m.Value))
                {
                    flag = true;
                    AddCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, m, "204", dt,ref havegetvalue);
                    index = m.Index + 1;
                    return;
                }
            }
        }
        //获取分支电缆值
        private void MatchBranchCable(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID,int index, DataTable dt, ref bool flag,ref bool havegetvalue)
        {
            Match m = reg_branch_Cable.Match(name, index);
            if (!string.IsNullOrEmpty(m.Value))
            {
                if (CableType.Branch_Cable.Split('|').Contains( m.Value))
                {
                    flag = true;
                    AddCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, m, "205", dt,ref havegetvalue);
                    index = m.Index + 1;
                    return;
                }

            }
        }
    }
}
