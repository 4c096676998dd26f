/*
 * Works out quantity lines for one circuit: mineral-insulated cable, other wires, other cables,
 * conduit runs and wall slotting. Each summary item is looked up by name in a caller-owned bucket
 * and created on first use, taking its code and price from the reference tables in
 * CommunalTabledics[DirName]; every run then adds a line through AddCalc. The other-wire and
 * other-cable paths first call the conduit and slotting helpers on the same circuit text, so one
 * run can fill buckets 4 or 5 plus 10 and 11. CutSpecific and MatchSpecific pull the conductor
 * size from the circuit name.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using System.Linq;
using System.IO.Compression;

namespace ALRELIN._0._1
{
    static partial class StaticHelper
    {
        /// <summary>
        /// Does nothing when both Area and CoreNumber are zero. Large sections, or any section when
        /// issenio is set, are tallied as single-core lengths with CoreNumber as the multiplier.
        /// Smaller sections are tallied once per run under a 1-core or 4-core label.
        /// </summary>
        private static void CalcMineralCableBusway(string curPath, string ProjectName, int LoopRow, string kongzhi, string aeraName, string kind, string specific, double Area, int CoreNumber, string loopCircle, bool issenio, List<ElectSumType> ls, string DirName, string pip="")
        { 

            if (Area !=0||CoreNumber!=0 )
            {

                string typeName="";
                // The threshold is parsed from CableType.Cable on every call, so that value must
                // be numeric text or this line throws.
                if (Area >= double.Parse(CableType.Cable)  || issenio)
                {
                    typeName = string.Format("1芯({0})", kind == "矿物水平" ? "水平" : "垂直");

                    // One summary item exists per area name and size. For example, aeraName "B1"
                    // and Area 240 give the key "矿物电缆B1-240", and later runs of that size add to
                    // the same item.
                    var subMineral = ls.FirstOrDefault(t => t.Name == "矿物电缆" + aeraName + "-" + Area);
                     if(subMineral==null)
                    {
                        //汇总
                        subMineral = new ElectSumType("矿物电缆" + aeraName + "-" + Area, "", typeName, specific,Area.ToString());
                       //从数据库获取价格
                        var dgv = CommunalTabledics[DirName].electricTable.Mineral_Insulated_Cable_Table.AsEnumerable().OrderBy((dr) => double.Parse(dr[1].ToString())).FirstOrDefault(t => double.Parse(t[1].ToString()) >= Area);
                        // The rows are sorted by column 1 ascending, so the row taken has the
                        // smallest column-1 value that is still at least Area. With no such row,
                        // Code and Price keep the values set by the constructor.
                        if (dgv != null)
                        {
                            subMineral.Code = dgv["Code"] == null ? "" : dgv["Code"].ToString();
                            subMineral.Price = dgv["Price"] == null ? "" : dgv["Price"].ToString();
                        }
                        ls.Add(subMineral);
                    }
                    // Multiplying by CoreNumber turns one 4-core run of a large section into four
                    // single-core lengths.
                    subMineral.AddCalc(curPath, loopCircle, kongzhi, ProjectName, CoreNumber, LoopRow);

                    

                }
                else
                {
                    // Below the threshold the label records the core build: more than one core is
                    // labelled 4-core, otherwise 1-core.
                    if (CoreNumber > 1)
                        typeName = string.Format("4芯({0})", kind == "矿物水平" ? "水平" : "垂直");
                    else
                        typeName = string.Format("1芯({0})", kind == "矿物水平" ? "水平" : "垂直");

                    //汇总
                    string _name;
                    // A non-empty pip replaces the area-and-size key, so every run with the same
                    // pip shares one item whatever its size.
                    if (!string.IsNullOrEmpty(pip))
                    {
                        _name = "矿物电缆" + pip;
                    }
                    else
                    {
                        _name = "矿物电缆" + aeraName + "-" + Area;
                    }
                    var subMineral = ls.FirstOrDefault(t => t.Name == _name);
                    if(subMineral==null)
                    {
                        subMineral = new ElectSumType(_name
                                   , "", typeName, specific, Area.ToString());
                        //从数据库获取价格
                        var dgv = CommunalTabledics[DirName].electricTable.Mineral_Insulated_Cable_Table.AsEnumerable().OrderBy((dr) => double.Parse(dr[1].ToString())).FirstOrDefault(t => double.Parse(t[1].ToString()) >= Area);
                        if (dgv != null)
                        {
                            subMineral.Code = dgv["Code"] == null ? "" : dgv["Code"].ToString();
                            subMineral.Price = dgv["Price"] == null ? "" : dgv["Price"].ToString();
                        }
                        ls.Add(subMineral);
                    }



                    // Small sections count one length per run, whatever CoreNumber is.
                    subMineral.AddCalc(curPath, loopCircle, kongzhi, ProjectName, 1, LoopRow);

                }
            }
            


        }
        /// <summary>
        /// Handles control, rubber-sheathed and multi-strand wire. An empty circuit name only shows
        /// a notice. A name from which no size can be cut throws.
        /// </summary>
        private static void CalcOtherWire(string curPath, Regex mptLen, Regex mptName, string ProjectName, int LoopRow, string kongzhi, string kind, string type, string pipeType, string zhuangjxiulan, string loopcircle, Dictionary<int, List<ElectSumType>> ls, string DirName)
        {
            string LoopName = kind;
            if (string.IsNullOrEmpty(LoopName))
            {
                NoticeBox.ShowBox("当前数据回路名称为空");
                return;
            }
            // Bucket 4 holds these wires. It is created on first use so the lookup below cannot
            // hit a missing key.
            if (!ls.ContainsKey(4))

            {
                ls.Add(4, new List<ElectSumType>());
            }

            // LoopName is passed by ref, so the size cutting and the item key below use whatever
            // text GetLoopScale leaves in it.
            int loopLen = Helper.GetLoopScale(ref LoopName);
            double FirstAera = 0;
            //取回路的规格

            int index = 0;
            string specificValue = CutSpecific(LoopName, ref index);

            if (string.IsNullOrEmpty(specificValue))
                throw new Exception("当前规格截取有误");

            //取平方
            int tiaoshu, perAera;
            double singleAera;
            // Splits the size text into the counts and areas used for the core label and the table
            // lookup. FirstAera is the value matched against column 1 of the price tables.
            PBFunc.OutSpeficif(mptName, specificValue, out tiaoshu, out FirstAera, out perAera, out singleAera);

            // Slotting and conduit are recorded from the circuit text before the wire item, so
            // they are counted even on the run that first creates the wire item.
            CalcKaocao(curPath, ProjectName, LoopRow, kongzhi, loopcircle, ls);
            CalcDetaisAndWireMeter(curPath, ProjectName, LoopRow, kongzhi, pipeType, loopcircle, ls, DirName);

            // Items are keyed by name and type together, so the same name under two cable types
            // gives two separate lines.
            ElectSumType otherWires = ls[4].FirstOrDefault(t => t.Name == LoopName && t.type == type);
            if (otherWires == null)
            {
                // The core label adds the two counts. For example, tiaoshu 3 and perAera 2 give
                // "5芯".
                otherWires = new ElectSumType(LoopName, type, string.Format("{0}芯", tiaoshu + perAera), specificValue, FirstAera.ToString());

                ls[4].Add(otherWires);
                DataRow dt = null;
                // Unlike the mineral lookup, this takes the first row in table order whose column
                // 1 reaches FirstAera. A type outside these three leaves Code and Price unset.
                if (type == "控制电缆")
                    dt = CommunalTabledics[DirName].electricTable.Control_Cable_Table.AsEnumerable().FirstOrDefault(t => double.Parse(t[1].ToString()) >= FirstAera);
                else if (type == "橡套电缆")
                    dt = CommunalTabledics[DirName].electricTable.Cabtyre_Cable_Table.AsEnumerable().FirstOrDefault(t => double.Parse(t[1].ToString()) >= FirstAera);
                else if (type == "多股软线")
                    dt = CommunalTabledics[DirName].electricTable.Electric_MultiWire_Table.AsEnumerable().FirstOrDefault(t => double.Parse(t[1].ToString()) >= FirstAera);
                if (dt != null)
                {
                    otherWires.Code = dt["Code"] == null ? "" : dt["Code"].ToString();
                    otherWires.Price = dt["Price"] == null ? "" : dt["Price"].ToString();
                }
            }

            otherWires.AddCalc(curPath, loopcircle, kongzhi, ProjectName, 1, LoopRow, null);
        }
        /// <summary>
        /// Records conduit and slotting for the run, then adds one length to a bucket-5 item named
        /// after the circuit. That item's code comes from the general table and it gets no price.
        /// </summary>
        private static void CalcOtherCable(string curPath, string projectName, int groupLen, string kongzhi, string loopname, string specific, string pipeType, string type, string zhuangjiaxiushi, Dictionary<int, List<ElectSumType>> ls, string DirName)
        {

            ElectSumType elcCable;

            CalcDetaisAndWireMeter(curPath, projectName, groupLen, kongzhi, pipeType, zhuangjiaxiushi, ls, DirName);
            CalcKaocao(curPath, projectName, groupLen, kongzhi, zhuangjiaxiushi, ls);

            if (!ls.ContainsKey(5))
            {
                ls.Add(5, new List<ElectSumType>());
            }

            // Only the name is the key here; type and size are not stored on these items.
            elcCable = ls[5].FirstOrDefault(t => t.Name == loopname);
            if (elcCable == null)
            {
                elcCable = new ElectSumType(loopname, "", "", "", "");
                var dgv = CommunalTabledics[DirName].Alltable.AsEnumerable().FirstOrDefault(t => t["名称"].ToString() == loopname);
                if (dgv != null)
                    elcCable.Code = dgv["编码"].ToString();

                ls[5].Add(elcCable);
            }

            elcCable.AddCalc(curPath, zhuangjiaxiushi, kongzhi, projectName, 1, groupLen, null);

        }
        /// <summary>
        /// kind, name and PertiaoshuLen are passed straight through to AddCalc. LoopName is the
        /// circuit text holding the conduit parts and the run multiplier.
        /// </summary>
        private static void CalcDetaisAndWireMeter(string curPath, string kind, int PertiaoshuLen, string name, string pipeType, string LoopName, Dictionary<int, List<ElectSumType>> ls2, string DirName)
        {
            var Detail = LoopName;
            string tioashu = "1";
            // Finds a multiplier written after a closing bracket, with one or two factors, such as
            // ")*2" or ")*2*4".
            var regex_matched = new Regex("\\)\\*\\d+\\*\\d+|\\)\\*\\d+", RegexOptions.IgnoreCase);
            foreach (Match ss in regex_matched.Matches(Detail))
            {
                //以最后为主
                int indexOf = Detail.LastIndexOf(ss.Value);
                // Only a match that ends the text counts. For example, "…(3*2.5)*2*4" gives "2*4",
                // while a ")*2" in the middle is ignored and the multiplier stays "1".
                if ((indexOf + ss.Value.Length) == Detail.Length)//)*2*4
                {
                    tioashu = ss.Value.Replace(")*", string.Empty);
                    break;
                }
            }

            // Without a pipe type no conduit is recorded; only the multiplier above has been
            // worked out.
            if (string.IsNullOrEmpty(pipeType)) return;
            if (!ls2.ContainsKey(10))
            {
                ls2.Add(10, new List<ElectSumType>());
            }

            // The conduit parts are joined with "+" into one length expression. For example, parts
            // 3.5 and 2 give "3.5+2+", and the trailing "+" is trimmed later.
            var detailPipeTypeAndLength = PBFunc.GetFormatValue(LoopName, "走配管部分");
            if (detailPipeTypeAndLength != null && detailPipeTypeAndLength.Count > 0)
            {
                string _totalstr = "";
                foreach (var item in detailPipeTypeAndLength) _totalstr += $"{item.Value}+";
                // A ceiling run is split in two. The first part of the cut goes to the ceiling
                // item and the second to the same pipe type with "吊顶内敷设" replaced by "暗配". If
                // CutValue returns null, nothing is recorded.
                if (pipeType.IndexOf("吊顶内敷设") > -1)
                {
                    var arrs = PBFunc.CutValue(_totalstr, "[配管水平]");
                    if (arrs != null)
                    {
                        //明+暗
                        ElectSumType elsc = ls2[10].FirstOrDefault(t => t.Name == pipeType && t.type == "电气配管");
                        if (elsc == null)
                        {
                            elsc = new ElectSumType(pipeType, "电气配管", "", null, "0");

                            var dgv = CommunalTabledics[DirName].Alltable.AsEnumerable().FirstOrDefault(t => t["名称"].ToString() == pipeType);
                            if (dgv != null)
                                elsc.SetCode(dgv["编码"].ToString());

                            ls2[10].Add(elsc);
                        }
                        // Both halves of the split use the circuit multiplier found above. If
                        // evaluation does not match, one length is counted.
                        bool isMatched = false;
                        int numberOfPipeLength = 1;
                        var result1 = Calculator.Calculator.GetCalc(tioashu, ref isMatched);
                        if (isMatched) numberOfPipeLength = int.Parse(result1.ToString());
                        elsc.AddCalc(curPath, arrs[0], name, kind, numberOfPipeLength, PertiaoshuLen);

                        elsc = ls2[10].FirstOrDefault(t => t.Name == pipeType.Replace("吊顶内敷设", "暗配") && t.type == "电气配管");
                        if (elsc == null)
                        {
                            elsc = new ElectSumType(pipeType.Replace("吊顶内敷设", "暗配"), "电气配管", "", null, "0");
                            var dgv = CommunalTabledics[DirName].Alltable.AsEnumerable().FirstOrDefault(t => t["名称"].ToString() == pipeType.Replace("吊顶内敷设", "暗配"));
                            if (dgv != null)
                                elsc.SetCode(dgv["编码"].ToString());

                            ls2[10].Add(elsc);
                        }
                        elsc.AddCalc(curPath, arrs[1], name, kind, numberOfPipeLength, PertiaoshuLen);


                    }

                }
                else
                {
                    ElectSumType elsc = ls2[10].FirstOrDefault(t => t.Name == pipeType && t.type == "电气配管");
                    if (elsc == null)
                    {
                        elsc = new ElectSumType(pipeType, "电气配管", "", null, "0");

                        var dgv = CommunalTabledics[DirName].Alltable.AsEnumerable().FirstOrDefault(t => t["名称"].ToString() == pipeType);
                        if (dgv != null)
                            elsc.SetCode(dgv["编码"].ToString());

                        ls2[10].Add(elsc);
                    }

                    // The multiplier text is evaluated, so "2*4" gives 8 lengths. If evaluation
                    // does not match, one length is counted.
                    bool isMatched = false;
                    int numberOfPipeLength = 1;
                    var result1 = Calculator.Calculator.GetCalc(tioashu, ref isMatched);
                    if (isMatched) numberOfPipeLength = int.Parse(result1.ToString());
                    elsc.AddCalc(curPath, _totalstr.Trim('+'), name, kind, numberOfPipeLength, PertiaoshuLen, null);
                }
            }




        }
        /// <summary>
        /// Adds slotting lengths to a single shared item in bucket 11, but only for circuit text
        /// containing "[开槽]".
        /// </summary>
        private static void CalcKaocao(string curPath, string projectName, int len, string name, string kind, Dictionary<int, List<ElectSumType>> m)
        {
            int LoopLen = 1;
            // This takes the first ")*n" or ")*n*m" in the text and multiplies its factors. For
            // ")*2*4" that is 8, as conduit counts.
            Regex regex_LoopName = new Regex("\\)\\*\\d+(\\*\\d+)?", RegexOptions.IgnoreCase);
            var LoopValue = regex_LoopName.Match(kind).Value;
            if (!string.IsNullOrEmpty(LoopValue))
            {
                LoopLen = LoopValue.Substring(2).Split('*').Aggregate(1, (p, f) => p * int.Parse(f));
            }
            // The multiplier is read before this check, but it is used only when the marker is
            // present.
            if (kind.IndexOf("[开槽]") <= -1)
                return;
            if (!m.ContainsKey(11))
            {
                m.Add(11, new List<ElectSumType>());
            }

            var detail = PBFunc.GetFormatValue(kind, "开槽");
            if (detail == null || !(detail.Count > 0))
                return;

            string detialData = "";
            foreach (var item in detail)
            {
                detialData = $"{detialData}{item.Value}+";
            } //foreach
            // All circuits add to the one item named "开槽", so slotting ends up as a single total
            // line.
            ElectSumType elec = m[11].FirstOrDefault(ds => ds.Name == "开槽");
            if (elec == null)
            {
                elec = new ElectSumType("开槽", "", "", null, "0");
                m[11].Add(elec);
            }
            // The parts are wrapped in brackets so the multiplier applies to their sum. For
            // example, parts 1.2 and 0.8 with multiplier 3 give "(1.2+0.8)" counted 3 times.
            elec.AddCalc(curPath, $"({detialData.Trim('+')})", name, projectName, LoopLen, len, null);

        }

        /// <summary>
        /// Returns the size text cut from the circuit name, or null. index receives where that text
        /// starts in the normalised name, not in the caller's original string.
        /// </summary>
        private static string CutSpecific(string LoopName, ref int index)
        {
            string[] patterns = new string[6];
            patterns[0] = "\\d+(\\*|x|×)\\(\\d+(\\.\\d+)?(\\*|x|×)\\d+(\\.\\d+)?\\)\\+\\d+(\\*|x|×)\\(\\d+(\\.\\d+)?(\\*|x|×)\\d+(\\.\\d+)?\\)";
            patterns[1] = "\\d+(\\.\\d+)?(\\*|x|×)\\d+(\\.\\d+)?\\+E\\d+(\\.\\d+)?";
            patterns[2] = "\\d+(\\*|x|×)\\(\\d+(\\.\\d+)?(\\*|x|×)\\d+(\\.\\d+)?\\)";
            patterns[3] = "\\d+(\\.\\d+)?(\\*|x|×)\\d+(\\.\\d+)?\\+\\d+(\\.\\d+)?(\\*|x|×)\\d+(\\.\\d+)?";
            patterns[4] = "\\d+(\\.\\d+)?(\\*|x|×)\\d+(\\.\\d+)?";
            patterns[5] = "\\d+(\\.\\d+)?";

            // Every x, X or × becomes "*", which includes those letters anywhere else in the name.
            // Full-width brackets and spaces next to "*" are also normalised, so the patterns only
            // need ASCII forms.
            Regex regex_multiply = new Regex("\\*|x|×", RegexOptions.IgnoreCase);
            LoopName = regex_multiply.Replace(LoopName, "*");
            LoopName = LoopName.Replace("（", "(").Replace("）", ")");
            LoopName = LoopName.Replace("* ", "*").Replace(" *", "*");

            // The patterns run from most to least detailed: two bracketed groups, size plus earth,
            // one bracketed group, two sizes, one size, then any number. For example, "RVV
            // 3*1.5+1*1.0" stops at the two-size pattern and gives "3*1.5+1*1.0".
            string[] matched = MatchSpecific(LoopName, patterns, 0);
            if (matched == null)
                return null;

            // MatchSpecific never returns more than one value, so the join is just that value and
            // IndexOf finds it in the normalised name.
            string specificValue = string.Join("|", matched);
            index = LoopName.IndexOf(specificValue);
            return specificValue;
        }

        /// <summary>
        /// Tries patterns[patternIndex] and moves on to the next pattern only when it finds no
        /// match at all. It returns null after the last pattern.
        /// </summary>
        private static string[] MatchSpecific(string LoopName, string[] patterns, int patternIndex = 0)
        {
            Regex regex_specific = new Regex(patterns[patternIndex], RegexOptions.IgnoreCase);
            MatchCollection matches = regex_specific.Matches(LoopName);

            if (matches.Count == 0)
            {
                patternIndex = patternIndex + 1;
                if (patterns.Length == patternIndex)
                    return null;
                return MatchSpecific(LoopName, patterns, patternIndex);
            }

            // When a pattern matches more than once, only the leftmost match is kept. For example,
            // "2.5 and 4" under the plain-number pattern gives "2.5".
            if (matches.Count > 1)
                return new string[] { matches[0].Value };

            List<string> values = new List<string>();
            foreach (Match item in matches)
            {
                if (string.IsNullOrEmpty(item.Value))
                    throw new NullReferenceException();
                values.Add(item.Value);
            }
            return values.ToArray();
        }
    }
}
