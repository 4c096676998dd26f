/*
 * Turns parsed drawing data into priced quantity lines for an electrical estimate. Weak-current
 * rows get their equipment name and specification joined into one text, their per-floor counts
 * joined into one formula, a quota code looked up, and duplicates merged. Distribution boxes get
 * one line each, with a size band taken from a numeric field. Cable and wire text is handled
 * piping first, then trunking, then by name: a chain of matchers repeatedly removes the recognised
 * cable type and specification from the front of the shared name string until nothing more
 * matches. All quota lookups read the table StaticHelper.CommunalTabledics[quotatype].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using Transfer;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using Calculator;
using System.Text.RegularExpressions;
using Jalrelio;
 
namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// 弱电
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private List<SummaryModel> SumWeakCurrentLamps(SystemModel model)
        {
            Dictionary<string, int> noKeywords = new Dictionary<string, int>();
            noKeywords.Add("六十",60);
            noKeywords.Add("五十", 50);
            noKeywords.Add("四十", 40);
            noKeywords.Add("三十", 30);
            noKeywords.Add("二十", 20);
            noKeywords.Add("一十", 10);
            noKeywords.Add("十", 10);
            noKeywords.Add("九", 9);
            noKeywords.Add("八", 8);
            noKeywords.Add("七", 7);
            noKeywords.Add("六", 6);
            noKeywords.Add("五", 5);
            noKeywords.Add("四", 4);
            noKeywords.Add("三", 3);
            noKeywords.Add("二", 2);
            noKeywords.Add("一", 1);
            noKeywords.Add("首层", 1);
            List<string> terms = new List<string>() { "至", "到","-","~","—"}; 
            List<string> keywords = terms;

            List<SummaryModel> summaryModels1 = new List<SummaryModel>();
            // Each lamp table stored for the given system is summed once, on its own, so the column
            // map below is rebuilt per table: 灯具计算窗口 keys it by the system's ID, the low-voltage
            // lamp panel by 系统ID.材质ID.
            foreach (var lampskey in alllampslist.Select(c => c.SystemID).Distinct().Where(c => c.Split('.')[0] == model.ID))
            {
                var lamps = alllampslist.Where(c => c.SystemID == lampskey);
                // Maps a column index to the ID of the first qualifying column with that index;
                // later columns with an index already seen are ignored.
                Dictionary<int, string> nameid = new Dictionary<int, string>();
                foreach (var lampsmodel in lamps.Where(predicate => predicate.modeltype == "column"))
                {
                    // A column counts as a floor column if its name contains "层" or if its tag
                    // decodes through StaticHelper.BinaryDeserialize to a non-null object; every other column is
                    // skipped.
                    if (!lampsmodel.columnName.Contains("层") && StaticHelper.BinaryDeserialize(lampsmodel.columnTag) == null)
                    {
                        continue;
                    }

                    if (nameid.ContainsKey(lampsmodel.columnIndex))
                    {
                        continue;
                    }
                    nameid.Add(lampsmodel.columnIndex, lampsmodel.ID);
                }

                foreach (LampsModel lampsrowmodel in lamps.Where(predicate => predicate.modeltype == "row"))
                {
                    // Name indices are inserted at the front and specification indices appended,
                    // so the joined product name always reads name first, then specification,
                    // whatever the column order.
                    List<int> equipmentnamesortindex = new List<int>();
                    //设备名称和型号规格的列序号
                    foreach (var collectionmodel in lamps.Where(predicate => predicate.modeltype == "column" && (predicate.columnName == "设备名称" || predicate.columnName == "型号规格")))
                    {
                        switch (collectionmodel.columnName)
                        {
                            case "设备名称":
                                equipmentnamesortindex.Insert(0, collectionmodel.columnIndex);
                                break;
                            case "型号规格":
                                equipmentnamesortindex.Add(collectionmodel.columnIndex);
                                break;
                            default:
                                break;
                        }
                    }

                    List<string> equipmentNames = new List<string>();
                    foreach (var item in equipmentnamesortindex)
                    {
                        // The row's cell in that column; a missing cell or a null cell value adds
                        // nothing to the product name.
                        var equipmentname = lamps.FirstOrDefault(predicate => predicate.modeltype == "cell" && predicate.columnIndex == item && predicate.rowIndex == lampsrowmodel.rowIndex);
                        if (equipmentname == null || equipmentname.cellValue == null)
                        {
                            continue;
                        }
                        equipmentNames.Add(equipmentname.cellValue.ToString());
                    }

                    List<string> results = new List<string>();
                    foreach (var nameidColumn in nameid)
                    {
                        var name= PBFunc.Trim_Brackets(nameidColumn.Value,"[","]");
                        // The column entry (its tag) and the row's cell in that column (the count).
                        LampsModel column = lamps.FirstOrDefault(predicate => predicate.modeltype == "column" && predicate.columnIndex == nameidColumn.Key);
                        LampsModel Countrow = lamps.FirstOrDefault(predicate => predicate.modeltype == "cell" && predicate.columnIndex == nameidColumn.Key && predicate.rowIndex == lampsrowmodel.rowIndex);
                        if (Countrow == null || Countrow.cellValue == null)
                        {
                            continue;
                        }
                        // Values that are only whitespace are skipped, so an empty floor cell adds
                        // no term to the formula.
                        String s = Countrow.cellValue.ToString().Trim();
                        if (!string.IsNullOrEmpty(s))
                        {
                            string value = $"({Countrow.cellValue})";
                            // The multiplier defaults to 1 and stays 1 when the tag decodes to
                            // nothing or its Count text does not parse as a number.
                            double scale = 1;
                            if (column.columnTag != null)
                            {
                                var tag = StaticHelper.BinaryDeserialize(column.columnTag);
                                if (tag != null)
                                {
                                    var interoplayer = tag as CADLocation.InteropLayer;
                                    if (!double.TryParse(interoplayer.Count, out scale))
                                        scale = 1;
                                }
                            }

                            // Both branches build the same term, "[id](value)*scale"; for example
                            // column ID "c7", cell "3+2" and a layer Count of "2" give "[c7](3+2)*2".
                            if (scale>1)
                            {
                                results.Add($"[{nameidColumn.Value}]{value}*{scale}");
                            }
                            else
                            {
                                results.Add($"[{nameidColumn.Value}]{value}*{scale}");
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // A row with neither name text nor any floor count produces no summary line.
                    if (equipmentNames.Count == 0 && results.Count == 0)
                    {
                        continue;
                    }

                    SummaryModel tempmodel = new SummaryModel();

                    // The parts are joined with no separator for the table match but with a space
                    // for the display name, so "灯" and "20W" match a table name "灯20W" and display
                    // as "灯 20W".
                    string productname = string.Join(string.Empty, equipmentNames);

                    // Table names are trimmed and cut at the first '[', so an entry such as
                    // "灯20W[暗装]" still matches "灯20W"; the first matching row wins.
                    DataRow nameandputin = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault(d => d["名称"] != DBNull.Value && d["名称"].ToString().Trim().Split('[')[0] == productname);
                    if (nameandputin != null && nameandputin["编码"] != null && nameandputin["编码"] != DBNull.Value)
                    {
                        tempmodel.code = nameandputin["编码"].ToString();
                    }
                    else
                    {
                        tempmodel.code = string.Empty;
                    }
                    tempmodel.originalname = string.Join(" ", equipmentNames);
                    bool havecalcsign = false;
                    // The floor terms are joined with "+" into one expression, for example
                    // "[c7](3)*2+[c8](4)*1", before Calculator turns it into a formula string.
                    string calc = Calculator.Calculator.GetCalc(string.Join("+", results), ref havecalcsign);
                    tempmodel.AddCalc(calc);
                    tempmodel.AddDataSourceID(lampsrowmodel.ID);
                    tempmodel.AddSumResultModel(new SumResultModel(model.ID, null, null, null, tempmodel.code, tempmodel.originalname, null, "", default(Sign)) { Results = { new SumResultBaseModel(new List<string> { lampsrowmodel.ID }, calc, "1", "1") } });
                    tempmodel.AddSystemid(model.ID);
                    tempmodel.datatype = "WeakCurrentModel";
                    summaryModels1.Add(tempmodel);
                }
            }

            List<SummaryModel> summaryModels2 = new List<SummaryModel>();
            // The second pass drops lines whose engineeringquantity is empty and merges lines with
            // the same textureid and originalname into the first one kept, appending the formulas,
            // source row IDs and terms.
            foreach (SummaryModel tempmodel in summaryModels1)
            {
                if (string.IsNullOrEmpty(tempmodel.engineeringquantity))
                {
                    continue;
                }
                var existtempmodel = summaryModels2.FirstOrDefault(p => p.textureid == tempmodel.textureid && p.originalname == tempmodel.originalname);
                if (existtempmodel == null)
                {
                    summaryModels2.Add(tempmodel);
                }
                else
                {
                    existtempmodel.AddCalc(tempmodel.calclist.ToArray());
                    existtempmodel.AddDataSourceID(tempmodel.datasourceidlist.ToArray());
                    existtempmodel.AddSumResultModel(tempmodel.sumresultlist.ToArray());
                }
            }

            return summaryModels2;
        }

        private void SumEleBox(List<SumResultModel> results, ProjectModel project, ElectricalBasicModel basicmodel)
        {
            // Every box line gets datatype "201"; with no base model nothing is added at all.
            string datatype = "201";//配电箱
            string _halfsurroundlength = "半周长0.5m";
            if (basicmodel != null)
            {
                // A value that fails to parse stays 0 and falls through to the smallest band,
                // "半周长0.5m".
                double retain = 0;
                double.TryParse(basicmodel.Retain, out retain);
                // Bands are checked from largest down, so each threshold is exclusive: 1.2 gives
                // "半周长1.5m", exactly 1.5 also gives "半周长1.5m", 2.6 gives "落地".
                if (retain > 2.5)
                {
                    _halfsurroundlength = "落地";
                }
                else if (retain > 1.5)
                {
                    _halfsurroundlength = "半周长2.5m";
                }
                else if (retain > 1)
                {
                    _halfsurroundlength = "半周长1.5m";
                }
                else if (retain > 0.5)
                {
                    _halfsurroundlength = "半周长1m";
                }

                // Square brackets in the table name are turned into parentheses before comparing,
                // so "配电箱[半周长1m]" matches the built text "配电箱(半周长1m)"; no match leaves the code
                // empty.
                var eleminfo = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault((DataRow d) => d["名称"] != DBNull.Value && d["名称"].ToString().Replace("[", "(").Replace("]", ")") == "配电箱(" + _halfsurroundlength + ")");
                string code = "";
                if (eleminfo != null)
                    code = eleminfo["编码"].ToString();
                string name = "配电箱";
                SumResultModel sumResultModel = new SumResultModel(project.SystemID, project.ID, null, datatype, code, project.name, name, "", basicmodel.sign);
                results.Add(sumResultModel);
                // Each box counts as quantity 1 for this project, with the project's Multiple
                // passed as the multiplier.
                sumResultModel.Results.Add(new SumResultBaseModel(new List<string>() { project.ID }, "1", project.Multiple.ToString(), "1"));
            }
        }

        /// <summary>
        /// 匹配管线
        /// </summary>
        private void MatchElectric( List<SumResultModel> results, string name, string pipeName,string calc, string scale, Sign sign, string type,string systemID, string projectID, string dataID)

        {

            // The value 1 is passed as the multiple argument to all three summing steps.
            int index = 1;
            // Pipe and trunking quantities are summed from the pipe text even when there is no
            // wire or cable name.
            SumPipe(results, pipeName, calc, scale, index, sign, systemID,  projectID, dataID);

            SumKaiCao(results, pipeName, calc, scale, index, sign, systemID, projectID, dataID);

            if (String.IsNullOrEmpty(name))
            {
                return;
            }
            SumByName(results, name, calc, scale,index, sign, type, systemID, projectID, dataID);


        }
        /// <summary>
        /// 汇总管线中的内容
        /// </summary>
        void SumByName(List<SumResultModel> results, string name, string calc, string scale, int multiple, Sign sign, string type,string systemID, string projectID, string dataID)

        {
            bool havegetvalue = false;

            bool isEnd = false;

            // Each matcher receives name by ref and, when it recognises something, sets isEnd and
            // shortens name; the loop then restarts from the first matcher on the rest of the
            // text. This stops only because every successful match must shorten name.
            while (true&&!isEnd)
            {

                isEnd = false;

                // Matchers are tried in a fixed order, ordinary wire first, then the cable
                // families, multi-core wire last, so a text fragment is taken by the first family
                // that recognises it.
                MatchWire( results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0, StaticHelper.CommunalTabledics[quotatype].electricTable.Electric_Wire_Table, ref isEnd, ref havegetvalue);

                if (isEnd)
                {
                   isEnd = false;
                    continue;
                }

                MatchCopperCable( results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0,StaticHelper.CommunalTabledics[quotatype].electricTable.Copper_Cable_Table, ref isEnd, ref havegetvalue);


                if (isEnd)
                {
                    isEnd = false;
                    continue;
                }

                MatchAluminiumCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0, StaticHelper.CommunalTabledics[quotatype].electricTable.Aluminium_Cable_Table, ref isEnd, ref havegetvalue);


                if (isEnd)
                {
                    isEnd = false;
                    continue;
                }

                MatchBranchCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0, StaticHelper.CommunalTabledics[quotatype].electricTable.Branch_Cable_Table, ref isEnd, ref havegetvalue);


                if (isEnd)
                {
                    isEnd = false;
                    continue;
                }

                MatchMineralCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0,StaticHelper.CommunalTabledics[quotatype].electricTable.Mineral_Insulated_Cable_Table, ref isEnd, ref havegetvalue);


                if (isEnd)
                {
                    isEnd = false;
                    continue;
                }

                MatchControlCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0, StaticHelper.CommunalTabledics[quotatype].electricTable.Control_Cable_Table, ref isEnd, ref havegetvalue);


                if (isEnd)
                {
                    isEnd = false;
                    continue;
                }

                MatchCabtyreCable(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0, StaticHelper.CommunalTabledics[quotatype].electricTable.Cabtyre_Cable_Table, ref isEnd, ref havegetvalue);


                if (isEnd)
                {
                    isEnd = false;
                    continue;
                }

                MatchElectricMultiWire(results, ref name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0, StaticHelper.CommunalTabledics[quotatype].electricTable.Electric_MultiWire_Table, ref isEnd, ref havegetvalue);

                if (isEnd)
                {
                    isEnd = false;
                    continue;
                }

                // Once any matcher has produced a quantity, leftover text that no matcher
                // recognises is dropped rather than sent to the general lookup.
                if (havegetvalue)
                {
                    break;
                }

                // Only when nothing matched in the whole text does MatchEither run once against
                // the full quota table with the original name.
                MatchEither(results, name, calc, scale, multiple, sign, type, systemID, projectID, dataID, 0, StaticHelper.CommunalTabledics[quotatype].Alltable, ref isEnd);
                break;
            }
        }

        private void MatchWire(List<SumResultModel> results, ref string name, string calc, string scale, int multiple, Sign sign, string type, string systemID, string projectID, string dataID, int index, DataTable dt, ref bool flag,ref bool havegetvalue)
        {
            Match match = this.reg_electric_Wire.Match(name, index);
            // A regex hit is accepted only if it equals one of the '|'-separated entries of
            // CableType.Electric_Wire, so partial or unlisted hits leave flag and name unchanged.
            if (!string.IsNullOrEmpty(match.Value) && CableType.Electric_Wire.Split('|').Contains(match.Value))
            {
                string newName = name;
                flag = true;
                int num = match.Index;
                // GetSpecific reads the specification that follows the match and receives num by
                // ref, so num may be moved to where the specification starts.
                string specific = this.GetSpecific(name, ref num);
                // With the 只计配管 sign only piping is counted: the wire text is consumed and no wire
                // line is added.
                if (StaticHelper.HasSign(sign, Sign.只计配管))
                {
                    name = "";
                    return;
                }
                // Without a specification the whole remaining name becomes one line with datatype
                // "202" and no code, reused for the same name and sign; it is skipped if an
                // earlier fragment already produced a value.
                if (string.IsNullOrEmpty(specific))
                {
                    if (havegetvalue)
                    {
                        name = "";
                        return;
                    }
                    SumResultModel sumResultModel = results.Find((SumResultModel p) => p.Specificationname.Equals(newName) && p.Sign == sign);
                    if (sumResultModel == null)
                    {
                        sumResultModel = new SumResultModel(systemID, projectID, null, "202", "", name, type, "", sign);
                        results.Add(sumResultModel);
                    }
                    sumResultModel.Results.Add(new SumResultBaseModel(new List<string>
                    {
                        dataID
                    }, calc, scale, "1"));
                    name = "";
                }
                else
                {
                    int num2;
                    double num3;
                    int num4;
                    double num5;
                    // The specification is split into two count and size pairs, num2 with num3 and
                    // num4 with num5; the second pair is used only when both of its parts are
                    // positive.
                    PBFunc.OutSpeficif(this.reg_eleSpecific, specific, out num2, out num3, out num4, out num5);
                    string text = calc;
                    string str = "";
                    string str2 = "";
                    // Every "[走配管部分]" segment is moved from the formula into str, joined with '+',
                    // so those lengths go to conduit wiring and the rest to trunking wiring; the
                    // loop stops if GetFormatValue finds no segment, so it cannot spin forever.
                    while (text.Contains("[走配管部分]"))
                    {
                        Dictionary<int, string> formatValue = PBFunc.GetFormatValue(text, "走配管部分");
                        if (formatValue.Count <= 0)
                        {
                            break;
                        }
                        str += formatValue.FirstOrDefault<KeyValuePair<int, string>>().Value + "+";
                        text = text.Remove(formatValue.FirstOrDefault<KeyValuePair<int, string>>().Key, formatValue.FirstOrDefault<KeyValuePair<int, string>>().Value.Length);
                    }
                    str = str.Trim(new char[]
                    {
                        '+'
                    });
                    // Removing segments leaves dangling operators, for example "3++4" becomes
                    // "3+4" and "(+5)" becomes "(5)".
                    text = (text.Replace("++", "+").Replace("(+", "(").Replace("+)", ")").Replace("(-", "(").Replace("-)", ")"));
                    str2 = text.Trim(new char[]
                    {
                        '+',
                        '-',
                        '*',
                        '/'
                    });
                    // If the remainder starts with "[预留]", no trunking line is made and the whole
                    // original formula is treated as conduit wiring.
                    if (str2.IndexOf("[预留]") == 0)
                    {
                        str2 = null;
                        str = calc;
                    }
                    // The wire's own name is the text from index up to the specification start,
                    // trimmed of spaces, '-' and '+'; name keeps only what follows the
                    // specification for the next pass of the loop.
                    newName = newName.Substring(index, ToNameIndex(newName, num) - index);
                    char[] array = new char[]
                    {
                        ' ',
                        '-',
                        '+'
                    };
                    newName = newName.Trim(array);
                    name = name.Substring(ToNameIndex(name, num + specific.Length)).Trim(new char[]
                    {
                        ' ',
                        '+'
                    });
                    if (!string.IsNullOrEmpty(str2))
                    {
                        // Trunking lines are labelled "线槽配线 name-size"; for example newName "BV"
                        // and num3 2.5 give "线槽配线 BV-2.5".
                        this.AddWireData(results, string.Format("线槽配线 {0}-{1}", newName, num3), str2, scale, multiple, sign, "线槽配线", systemID, projectID, dataID, dt, num2, num3);
                        if (num5 > 0.0 && num4 > 0)
                        {
                            this.AddWireData(results, string.Format("线槽配线 {0}-{1}", newName, num5), str2, scale, multiple, sign, "线槽配线", systemID, projectID, dataID, dt, num4, num5);
                        }
                    }
                    if (!string.IsNullOrEmpty(str))
                    {
                        // Conduit lines use the caller's type as the prefix, for example "穿管
                        // BV-2.5" when type is "穿管".
                        this.AddWireData(results, string.Format("{0}-{1}", type + " " + newName, num3), str, scale, multiple, sign, type, systemID, projectID, dataID, dt, num2, num3);
                        if (num5 > 0.0 && num4 > 0)
                        {
                            this.AddWireData(results, string.Format("{0}-{1}", type + " " + newName, num5), str, scale, multiple, sign, type, systemID, projectID, dataID, dt, num4, num5);
                        }
                    }
                    // Setting this makes later fragments without a specification get dropped, and
                    // stops SumByName from falling back to MatchEither.
                    havegetvalue = true;
                }
            }
        }


    }
}
