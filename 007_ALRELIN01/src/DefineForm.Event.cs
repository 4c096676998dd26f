/*
 * Works out cost codes, standard names, perimeter factors and price formulas for ducts, valves,
 * guide vanes and flexible joints. Each method reads the size numbers out of an item name with the
 * form's regular expressions, then looks up rows in DataTables held in
 * StaticHelper.CommunalTabledics under the current quotatype. Results come back through ref
 * parameters. A ref parameter is left as it was when no row matches, so callers should preset it.
 * The duct method also returns a perimeter factor, and one GetOtherCode overload returns an area
 * factor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Jalrelio;
using EnumCollection;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class DefineForm
    {
        #region <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<< 风管计算 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        /// <summary>
        /// Returns the duct perimeter divided by 1000, or 1 when no size can be read or the
        /// province is not "鄂". It also sets code and newname from the code row picked for the
        /// texture and shape. newname starts as name, so it is unchanged when no row is found. The
        /// width text is only filled when getWidth is true.
        /// </summary>
        private double GetWindPipeCodeAndName(string province, string fileVersion, string name, string texture, List<System.Data.DataRow> dt_width, List<System.Data.DataRow> dt_code, bool getWidth, ref string code, ref string newname)
        {
            newname = name;
            if (!string.IsNullOrEmpty(name))
            {
                System.Data.DataRow foundrow = null;
                // The size part is cut out of the name first, and its numbers decide the shape.
                // One number means round and two numbers mean rectangular; any other count leaves
                // type empty, and the method returns 1.
                string temp_specific = reg_WindPipeSpecific.Match(name).Value;
                MatchCollection m = reg_Num.Matches(temp_specific);
                if (!string.IsNullOrEmpty(temp_specific))
                {
                    string type = ""; string width = ""; double round = 1.0f; double max = -1; double compare = round;
                    if (m.Count == 1)
                    {
                        Match temp_first = m[0]; double dd = double.Parse(temp_first.Value);
                        // The perimeter is the diameter times 3.14. For example, 500 gives 1570,
                        // so the method returns 1.57.
                        type = "圆形"; round = dd * 3.14; max = dd;
                    }
                    else if (m.Count == 2)
                    {
                        double a = double.Parse(m[0].Value), b = double.Parse(m[1].Value);
                        // The perimeter is twice the sum of the sides, and max is the longer side.
                        // For example, 400 and 200 give round 1200 and max 400, so the method
                        // returns 1.2.
                        type = "矩形"; round = (a + b) * 2; max = a > b ? a : b;
                    }
                    if (!string.IsNullOrEmpty(type) && round > 0)
                    {
                        // The width is taken from the last dt_width row whose second column is not
                        // "90°".
                        if (getWidth) { System.Data.DataRow tem = dt_width.LastOrDefault(t => t[1].ToString() != "90°"); if (tem != null) width = tem[1].ToString(); }
                        string unit = "C"; List<System.Data.DataRow> w = null;
                        if (province == "鄂")
                        {
                            if (fileVersion == "2018")
                            {
                                // For the "2018" version, rows are compared against the longest
                                // side, and "L" is written into the name. The "2013" version
                                // compares against the perimeter and writes "C".
                                unit = "L"; compare = max;
                                if (texture.Contains("玻璃钢风管") || texture.Contains("复合型风管")) { w = dt_code.Where(t => t["材识别"].ToString() == texture && t["类别"].ToString() == type).ToList(); if (!string.IsNullOrEmpty(width)) { List<System.Data.DataRow> temp = w.Where(t => t["特征值"].ToString() == width).ToList(); if (temp.Count > 0) w = temp; else if (w.Count > 1) w.RemoveRange(0, w.Count - 1); } }
                                else if (texture.Contains("柔性软风管")) w = dt_code.Where(t => t["识别"].ToString() == texture).ToList();
                                else w = dt_code.Where(t => t["特征值"].ToString() == width).ToList();
                            }
                            else if (fileVersion == "2013")
                            {
                                unit = "C"; compare = round;
                                if (texture.Contains("风管") || texture.Contains("镀锌钢板"))
                                {
                                    w = dt_code.Where(t => t["材识别"].ToString() == texture).ToList();
                                    if (!string.IsNullOrEmpty(width)) { var temp = w.Where(t => t["类别"].ToString() == type).ToList(); if (temp.Count > 0) w = temp; else if (w.Count > 1) w.RemoveRange(0, w.Count - 1); }
                                }
                                else
                                    w = dt_code.Where(t => t["材识别"].ToString() == texture && t["类别"].ToString() == type).ToList();
                            }
                        }
                        else
                        {
                            return 1;
                        }
                        // When no rows are selected (including a "鄂" file version other than
                        // "2018" or "2013"), code is left alone. The name is rebuilt only if a
                        // width is known, and the perimeter is still returned.
                        if (w != null && w.Count > 0)
                        {
                            if (w.Count == 1)
                            {
                                if (w[0]["取值下限"] == null || string.IsNullOrEmpty(w[0]["取值下限"].ToString())) { foundrow = w[0]; }
                            }
                            else
                            {
                                // Picks the last row in list order whose lower bound is empty or
                                // not above compare. For example, with lower bounds 0, 320 and 630
                                // and compare 400, the 320 row is chosen.
                                foundrow = w.FindLast(t => (t["取值下限"] == null || string.IsNullOrEmpty(t["取值下限"].ToString())) || double.Parse(t["取值下限"].ToString()) <= compare);
                            }
                            if (foundrow == null) foundrow = w.LastOrDefault();
                            code = foundrow["编码"].ToString();
                            string temp_low_data = "";
                            if (foundrow["取值下限"] != null && !string.IsNullOrEmpty(foundrow["取值下限"].ToString())) temp_low_data = foundrow["取值下限"].ToString().Trim(); else temp_low_data = "";
                            // With no lower bound, the name carries only texture, shape and width.
                            if (string.IsNullOrEmpty(temp_low_data))
                            {
                                if (!string.IsNullOrEmpty(width)) newname = $"{texture}:{type} φ{width}mm";
                            }
                            else
                            {
                                if (foundrow["取值上限"] == null || string.IsNullOrEmpty(foundrow["取值上限"].ToString())) // 无上限
                                {
                                    if (temp_low_data == "0") // 值0 
                                    {
                                        newname = $"{texture}:{type} φ{width}mm";
                                    }
                                    else
                                    {
                                        // A filled lower bound with no upper bound gives, for
                                        // example, "…φ{width}mm 320mm<L". A lower bound of "0"
                                        // instead drops the range part.
                                        newname = string.Format("{0}:{1} φ{2}mm {3}mm<{4}", texture, type, width, temp_low_data, unit);
                                    }
                                }
                                else // 有上限
                                {
                                    // With both bounds, the name gets a closed range, for example
                                    // "320mm<C≤630mm".
                                    newname = string.Format("{0}:{1} φ{2}mm {3}mm<{4}≤{5}mm", texture, type, width, temp_low_data, unit, foundrow["取值上限"].ToString().Trim());
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(width)) newname = $"{texture}:{type} φ{width}mm";
                        }
                        return round / 1000;
                    }
                }
            }
            return 1;
        }
        #endregion

        #region <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<< 阀件、设备、定额计算 >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
        /// <summary>
        /// Fills code, price and calc for a valve or fitting named by name and texture. Guide vanes
        /// ("导流叶片") take their own path, which rewrites calc. Every other texture gets a price
        /// formula from valvetable. Outputs stay untouched when the size is missing or no row
        /// matches.
        /// </summary>
        private void GetWindValveCode(string name, string texture, ref string calc, ref string code, ref string price)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string temp_specific = reg_WindPipeSpecific.Match(name).Value;
                if (!string.IsNullOrEmpty(temp_specific))
                {
                    MatchCollection m = reg_Num.Matches(temp_specific);
                    string A = "", B = "", C = "";
                    if (texture == "导流叶片")  // 导流叶片计算风速
                    {
                        // Guide vanes need exactly two sizes. Any other count leaves all outputs
                        // unchanged.
                        if (m.Count == 2)
                        {
                            A = m[0].Value; B = m[1].Value;
                            // The product A×B is matched against the dt_Count bounds multiplied by
                            // 1,000,000. For example, 1000 and 500 give 500000, which falls in a
                            // row spanning 0.4 to 0.6. The last matching row wins.
                            var temp1 = StaticHelper.CommunalTabledics[quotatype].guidevanetable.dt_Count.AsEnumerable().LastOrDefault(t => (double.Parse(t[1].ToString()) * 1000000 <= Double.Parse(A) * Double.Parse(B) && Double.Parse(A) * Double.Parse(B) <= double.Parse(t[2].ToString()) * 1000000));
                            // A divided by 1000 picks the dt_Aera row. For example, 1000 becomes
                            // 1.0, which is checked against columns 1 and 2.
                            var temp2 = StaticHelper.CommunalTabledics[quotatype].guidevanetable.dt_Aera.AsEnumerable().LastOrDefault(t => double.Parse(t[1].ToString()) <= Double.Parse(A) / 1000 && Double.Parse(A) / 1000 <= double.Parse(t[2].ToString()));
                            if (temp1 != null && temp2 != null)
                            {
                                var temp_Row = StaticHelper.CommunalTabledics[quotatype].valvetable.dt.AsEnumerable().FirstOrDefault(t => t[0] != null && t[0].ToString() == texture && t[1] != null && t[2] != null && !string.IsNullOrEmpty(t[1].ToString()) && !string.IsNullOrEmpty(t[2].ToString()) && double.Parse(t[1].ToString()) <= Double.Parse(A) / 1000 && Double.Parse(A) / 1000 <= double.Parse(t[2].ToString()));
                                if (temp_Row != null)
                                {
                                    code = temp_Row[3].ToString().Trim(); // 财务编码
                                    // The two looked-up factors are put in front of the existing
                                    // calc text. For example, calc "L" becomes "{count}*{area}*L".
                                    calc = string.Format("{0}*{1}*{2}", temp1[0].ToString(), temp2[0].ToString(), calc);
                                }
                            }
                        }
                    }
                    else
                    {
                        List<System.Data.DataRow> temp_list;
                        string type = "";
                        if (m.Count == 1) { A = m[0].Value; type = "圆形"; }
                        else if (m.Count == 2)
                        {
                            A = m[0].Value; B = m[1].Value;
                            // For these textures, a two-number size also sets C to the larger
                            // side. For example, 800 and 400 give C = 800, so rows bounded on C
                            // can match.
                            if (texture.Contains("静压箱") || texture.Contains("消声弯头") || texture.Contains("微穿孔板消声器") || texture.Contains("复合阻抗消声器"))
                            {
                                if (double.Parse(A) > double.Parse(B)) { C = A.ToString(); } else { C = B.ToString(); }
                            }
                            type = "矩形";
                        }
                        else if (m.Count == 3) { A = m[0].Value; B = m[1].Value; C = m[2].Value; type = "矩形"; }
                        DataTable dt = StaticHelper.CommunalTabledics[quotatype].valvetable.dt;
                        temp_list = dt.AsEnumerable().Where(t => t[0] != null && t[0].ToString() == texture).ToList();
                        if (temp_list != null && temp_list.Count > 0)
                        {
                            // Takes the first row of this texture where A, B and C each lie within
                            // the bound pair in columns 1–2, 3–4 and 5–6. An empty bound always
                            // passes.
                            System.Data.DataRow row = temp_list.FirstOrDefault(t =>
                            ((t[1] == null || string.IsNullOrEmpty(t[1].ToString()) || double.Parse(t[1].ToString()) <= double.Parse(A)) && (t[2] == null || string.IsNullOrEmpty(t[2].ToString()) || double.Parse(A) <= double.Parse(t[2].ToString()))) &&
                            ((t[3] == null || string.IsNullOrEmpty(t[3].ToString()) || double.Parse(t[3].ToString()) <= double.Parse(B)) && (t[4] == null || string.IsNullOrEmpty(t[4].ToString()) || double.Parse(B) <= double.Parse(t[4].ToString()))) &&
                            ((t[5] == null || string.IsNullOrEmpty(t[5].ToString()) || double.Parse(t[5].ToString()) <= double.Parse(C)) && (t[6] == null || string.IsNullOrEmpty(t[6].ToString()) || double.Parse(C) <= double.Parse(t[6].ToString()))));
                            if (row is null)
                                return;
                            code = row[3].ToString();
                            // The unit-price formula is filled in by text replacement. For
                            // example, "A*B" with sizes 800 and 400 becomes "800*400".
                            price = row["单价"].ToString().Replace("A", A).Replace("B", B).Replace("C", C);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns an area factor for a flexible joint: the perimeter from the size numbers times
        /// length, divided by 1000; of more than two numbers the first two are taken. It returns 1
        /// when the size cannot be read. When getCode is true, code is set from the first "软接头" row in Alltable.
        /// </summary>
        private double GetOtherCode(string name, double length, bool getCode, ref string code)
        {
            double a; a = 1; string specific = reg_WindValveSpecific.Match(name).Value;
            if (!string.IsNullOrEmpty(specific))
            {
                MatchCollection m = reg_Num.Matches(specific);
                if (m.Count > 0)
                {
                    switch (m.Count)
                    {
                        // For example, diameter 200 and length 1.5 give 200 × 3.14 × 1.5 / 1000 =
                        // 0.942.
                        case 1: a = ((double.Parse(m[0].Value) * 3.14 * length) / 1000); break;
                        default: a = (((double.Parse(m[0].Value) + double.Parse(m[1].Value)) * 2 * length) / 1000); break;
                    }
                }
                if (getCode == true)
                {
                    DataRow dr = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault(predicate: predicate => predicate["材质"] != null && predicate["材质"].ToString().Trim() == "软接头");
                    if (dr != null)
                        code = dr["编码"].ToString().Trim();
                }
                return a;
            }
            return a;
        }
        /// <summary>
        /// Sets code to the first Alltable row matching the system type, the resolved texture ID
        /// and the resolved specification ID. code is left unchanged when no row matches.
        /// </summary>
        private void GetOtherCode(string systemType, string textureID, string specificID, ref string code)
        {
            string temp_textureid = textureID;
            string specificname = string.Empty;

            var f_tureName = texturelist.FirstOrDefault(p => p.ID == temp_textureid);
            // A texture that has an ascription ID is replaced by that parent ID. It only keeps the
            // parent when the parent exists in texturelist; otherwise it reverts to its own ID.
            if (f_tureName != null && !string.IsNullOrEmpty(f_tureName.ascriptionID))
            {
                temp_textureid = f_tureName.ascriptionID;
                var found = texturelist.FirstOrDefault(p => p.ID == temp_textureid);
                if (found != null)
                    temp_textureid = found.ID;
                else
                    temp_textureid = f_tureName.ID;
            }
            var f_specificID = specificationslist.FirstOrDefault(p => p.ID == specificID);
            if (f_specificID != null)
            {
                specificname = f_specificID.name;
                // The specification ID is swapped for its ascription ID before the lookup, so
                // Alltable is searched by the parent specification.
                specificID = f_specificID.ascriptionID;
            }

            DataRow dr = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault(predicate: predicate => predicate["属系统类型"] != null && predicate["属系统类型"].ToString() == systemType && predicate["材质"] != null && predicate["材质"].ToString() == temp_textureid && predicate["规格"] != null && predicate["规格"].ToString() == specificID);

            if (dr != null)
                code = dr["编码"].ToString().Trim();
        }



        #endregion
    }
}
