/*
 * Turns cable specification text into per-size termination figures and writes computed text into
 * the selected grid cell. GetSum runs each input line through a fixed series of cable-type
 * patterns from CableType. For each match, GetSumByMathches normalises the text and GetRegexs
 * picks the first spec pattern that fits. PBFunc.OutSpeficif then splits the spec into four
 * numbers, and a CalcCableHead variant turns them into a keyed value that AddToTempDics files
 * under the matched type text. Values are merged across lines and formatted as "value*multiplier"
 * strings. GetText hands a list of strings to the UI thread, where GetTextMethod appends it to the
 * selected cell and reruns the cell-end-edit handler.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        #region 重量计算

        /// <summary>
        /// Groups a list of texture-type models under one system id.
        /// </summary>
        private class SearchObjctModel
        {
            /// <summary>
            /// Backing field for SystemID; the constructor sets it and nothing here checks it for
            /// null or empty.
            /// </summary>
            private string _SystemID;
            /// <summary>
            /// Backing field for TexturetypeModels; the constructor fills it with an empty list, so
            /// it is non-null until a caller assigns null.
            /// </summary>
            private List<SearchObjctTexturetypeModel> _TexturetypeModels;

            /// <summary>
            /// Plain get/set wrapper over _SystemID with no validation.
            /// </summary>
            public string SystemID
            {
                get { return _SystemID; }
                set { _SystemID = value; }
            }

            /// <summary>
            /// Settable, so a caller can replace the list set up by the constructor, including with
            /// null.
            /// </summary>
            public List<SearchObjctTexturetypeModel> TexturetypeModels
            {
                get { return _TexturetypeModels; }
                set { _TexturetypeModels = value; }
            }

            /// <summary>
            /// Stores the id and starts an empty model list, so callers can Add to
            /// TexturetypeModels straight away.
            /// </summary>
            public SearchObjctModel(string systemid)
            {
                SystemID = systemid;
                TexturetypeModels = new List<SearchObjctTexturetypeModel>();
            }
        }

        private partial class SearchObjctTexturetypeModel
        {
            /// <summary>
            /// Backing field for TexturetypeName, the only member of this part that is exposed.
            /// </summary>
            private string _TexturetypeName;
            /// <summary>
            /// Held here with no accessor in this part of the class.
            /// </summary>
            private SearchObject _Search;
            /// <summary>
            /// Held here with no accessor in this part of the class.
            /// </summary>
            private List<string> _Namelist;

            /// <summary>
            /// Plain get/set wrapper over _TexturetypeName.
            /// </summary>
            public string TexturetypeName
            {
                get { return _TexturetypeName; }
                set { _TexturetypeName = value; }
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        private List<string[]> GetSum(string[] names, Regex reg_CutSpecific)
        {
            string calc = "";

            // Size tables handed to the CalcCableHead variants, one per cable family. The three SL
            // tables hold the same values but are separate list objects, and so are the MT and LT
            // tables.
            List<double> cableHeadSpecificationByHP = new List<double>(new double[] { 10, 16, 25, 35, 50, 70, 120, 185, 240, 300, 400 })
        , cableHeadSpecificationBySL = new List<double>(new double[] { 2.5, 6 })
        , cableHeadSpecificationBySLAndP = new List<double>(new double[] { 2.5, 6 })
        , cableHeadSpecificationBySLAndPAndFH = new List<double>(new double[] { 2.5, 6 })
        , cableMTHeadSpecificationByHP = new List<double>(new double[] { 10, 25, 35, 120, 240, 300, 400 })
        , cableLTHeadSpecificationByHP = new List<double>(new double[] { 10, 25, 35, 120, 240, 300, 400 })
        , cableMIHeadSpecificationByHP = new List<double>(new double[] { 25, 35, 50, 70, 95, 120, 150, 240, 300 })
        , cableControlHeadSpecificationByHPX = new List<double>(new double[] { 6, 14, 24, 37, 48 });

            // Declared once outside the loop, so each keeps the value from the latest OutSpeficif
            // call until that call runs again, across both type blocks and input lines.
            int cut = 0;
            int cut_C = 0;
            double cut_f = 0;
            double cut_C_f = 0;
            // Collects results from every input line: key from a CalcCableHead result, value the
            // list of all numbers stored under that key.
            Dictionary<string, List<double>> Texturedic = new Dictionary<string, List<double>>();
            foreach (var item in names)
            {
                // The default pair has a null Key; each Calc result is checked for a null Key
                // before it is stored.
                KeyValuePair<string, double> searchModel = default(KeyValuePair<string, double>);
                if (!string.IsNullOrEmpty(item.Trim()))
                {
                    // Fresh for each line and keyed by the matched type text, so results from
                    // different lines only meet in Texturedic.
                    var tempdics = new Dictionary<string, Dictionary<string, List<double>>>();
                    // Parentheses in the type text are escaped so they match literally instead of
                    // forming regex groups.
                    string regex_copy_wire = CableType.Electric_Wire.Replace("(", @"\(").Replace(")", @"\)");

                    // Value is the first match or an empty string; only a non-empty match runs the
                    // block below.
                    string match_Texure = new Regex(regex_copy_wire).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        // Null when none of the spec patterns match, which skips the whole
                        // calculation for this type.
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);

                            // The two number pairs are handled on their own, and each only when
                            // both its numbers are positive, so a spec with one group adds one
                            // entry.
                            if (cut_f > 0 && cut > 0)
                            {
                                searchModel = CalcCableHead(cableHeadSpecificationByHP, cableHeadSpecificationBySL, cut, cut_f);
                                if (searchModel.Key != null)
                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                            }
                            if (cut_C_f > 0 && cut_C > 0)
                            {
                                searchModel = CalcCableHead(cableHeadSpecificationByHP, cableHeadSpecificationBySL, cut_C, cut_C_f);
                                if (searchModel.Key != null)
                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                            }
                        }
                    }

                    // These blocks are separate ifs, not else-ifs, so one line matching several
                    // type patterns adds entries for each match.
                    string regex_electric_wire = CableType.Copper_Cable.Replace("(", @"\(").Replace(")", @"\)");
                    match_Texure = new Regex(regex_electric_wire).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);
                            // The copper path passes three numbers to a different overload and
                            // stores any non-null result without the positivity checks used above.
                            searchModel = CalcCableHead(cableMTHeadSpecificationByHP, cut, cut_f, cut_C);
                            if (searchModel.Key != null)
                                searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                        }
                    }

                    string regex_electric_wire_A = CableType.Aluminium_Cable.Replace("(", @"\(").Replace(")", @"\)");
                    match_Texure = new Regex(regex_electric_wire_A).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);
                            searchModel = CalcCableHead_A(cableLTHeadSpecificationByHP, cut, cut_f);
                            if (searchModel.Key != null)
                                searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                        }
                    }

                    string regex_electric_wire_B = CableType.Branch_Cable.Replace("(", @"\(").Replace(")", @"\)");
                    match_Texure = new Regex(regex_electric_wire_B).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            // The numbers are parsed here, but no CalcCableHead call or store
                            // follows in this block.
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);
                        }
                    }

                    string regex_electric_wire_M = CableType.Mineral_Insulated_Cable.Replace("(", @"\(").Replace(")", @"\)");
                    match_Texure = new Regex(regex_electric_wire_M).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);
                            // With CalcByOre equal to "否" the size comparison below picks the
                            // calls; any other value takes the single call in the else branch.
                            if (CableType.CalcByOre == "否")
                            {
                                // Equal sizes are treated as one group: the counts are summed and
                                // passed with that shared size.
                                if (cut_f == cut_C_f)
                                {
                                    searchModel = CalcCableHead_M(cableMIHeadSpecificationByHP, cut + cut_C, cut_f, cut_f);
                                    if (searchModel.Key != null)
                                        searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                                }
                                else
                                {
                                    double R;
                                    // double.Parse throws FormatException if CableType.Cable is
                                    // not numeric; R acts as the size threshold below.
                                    R = double.Parse(CableType.Cable);
                                    // Example: cut=3, cut_f=95, cut_C=1, cut_C_f=50, R=70. Because
                                    // 95 >= 50 and 95 >= 70, two calls run, (3,95,95) and
                                    // (1,50,95), both with the larger size as the last argument.
                                    if (cut_f >= cut_C_f)
                                    {
                                        if (cut_f >= R)
                                        {
                                            if (cut_f > 0 && cut > 0)
                                            {
                                                searchModel = CalcCableHead_M(cableMIHeadSpecificationByHP, cut, cut_f, cut_f);
                                                if (searchModel.Key != null)
                                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                                            }
                                            if (cut_C_f > 0 && cut_C > 0)
                                            {
                                                searchModel = CalcCableHead_M(cableMIHeadSpecificationByHP, cut_C, cut_C_f, cut_f);
                                                if (searchModel.Key != null)
                                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                                            }
                                        }
                                        else
                                        {
                                            // When the larger size is below R, only the group with
                                            // the larger size produces a result.
                                            if (cut_f > 0 && cut > 0)
                                            {
                                                searchModel = CalcCableHead_M(cableMIHeadSpecificationByHP, cut, cut_f, cut_f);
                                                if (searchModel.Key != null)
                                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Mirror of the branch above for when the second group has
                                        // the larger size.
                                        if (cut_C_f >= R)
                                        {
                                            if (cut_f > 0 && cut > 0)
                                            {
                                                searchModel = CalcCableHead_M(cableMIHeadSpecificationByHP, cut, cut_f, cut_C_f);
                                                if (searchModel.Key != null)
                                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                                            }
                                            if (cut_C_f > 0 && cut_C > 0)
                                            {
                                                searchModel = CalcCableHead_M(cableMIHeadSpecificationByHP, cut_C, cut_C_f, cut_C_f);
                                                if (searchModel.Key != null)
                                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                                            }
                                        }
                                        else
                                        {
                                            if (cut_C_f > 0 && cut_C > 0)
                                            {
                                                searchModel = CalcCableHead_M(cableMIHeadSpecificationByHP, cut_C, cut_C_f, cut_C_f);
                                                if (searchModel.Key != null)
                                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // This call uses the MT table and passes cut_C where the other
                                // calls pass a size.
                                searchModel = CalcCableHead_M(cableMTHeadSpecificationByHP, cut, cut_f, cut_C);
                                if (searchModel.Key != null)
                                    searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                            }
                        }
                    }



                    string regex_electric_wire_X = CableType.Control_Cable.Replace("(", @"\(").Replace(")", @"\)");
                    match_Texure = new Regex(regex_electric_wire_X).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);
                            // The control-cable overload receives only the two counts, not the
                            // sizes.
                            searchModel = CalcCableHead(cableControlHeadSpecificationByHPX, cut, cut_C);
                            if (searchModel.Key != null)
                                searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                        }
                    }

                    string regex_RV_wire = CableType.Cabtyre_Cable.Replace("(", @"\(").Replace(")", @"\)");
                    match_Texure = new Regex(regex_RV_wire).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);
                            searchModel = CalcCableHead_Y(cableHeadSpecificationBySLAndPAndFH, cut, cut_C);
                            if (searchModel.Key != null)
                                searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                        }
                    }

                    string regex_RVV_wire = CableType.Electric_MultiWire.Replace("(", @"\(").Replace(")", @"\)");
                    match_Texure = new Regex(regex_RVV_wire).Match(item).Value;
                    if (!string.IsNullOrEmpty(match_Texure))
                    {
                        calc = GetSumByMathches(item);
                        if (!string.IsNullOrEmpty(calc))
                        {
                            PBFunc.OutSpeficif(reg_CutSpecific, calc, out cut, out cut_f, out cut_C, out cut_C_f);
                            searchModel = CalcCableHead_Y(cableHeadSpecificationBySLAndP, cut, cut_C);
                            if (searchModel.Key != null)
                                searchModel = AddToTempDics(tempdics, match_Texure, searchModel);
                        }
                    }

                    // The entry filed under the longest matched type text is copied into
                    // Texturedic: that is the most specific type the line names, so a 铜芯电力电缆
                    // line is not counted again under 电力电缆, which its text also contains.
                    if (tempdics.Count > 0)
                    {
                        var searchObjctModel = tempdics.OrderByDescending(predicate => predicate.Key.Length).FirstOrDefault();
                        if (searchObjctModel.Key != null)
                        {
                            var dict = searchObjctModel.Value;
                            foreach (var dic in dict)
                            {
                                // New keys start with an empty list, then AddRange appends, so
                                // repeated keys across lines build up values rather than replacing
                                // them.
                                if (!Texturedic.ContainsKey(dic.Key))
                                    Texturedic.Add(dic.Key, new List<double>());
                                Texturedic[dic.Key].AddRange(dic.Value);
                            }
                        }
                    }
                }
            }
            List<string[]> texturetypeandlength = new List<string[]>();
            foreach (var dic in Texturedic)
            {
                // One value prints bare, several are joined into a sum, for example [3,4] gives
                // "(3+4)".
                var lengthStr = dic.Value.Count == 1 ? $"{dic.Value[0]}" : $"({string.Join("+", dic.Value)})";
                // The multiplier is 1 when the key contains "无端子" and 2 otherwise, so [3,4] under
                // an ordinary key becomes "(3+4)*2".
                texturetypeandlength.Add(new string[] { dic.Key, $"{lengthStr}*{(dic.Key.Contains("无端子") ? 1 : 2)}" });
            }
            return texturetypeandlength;
        }

        /// <summary>
        /// Files a pair under tempdics[regex][key] and creates both levels when they are missing.
        /// Duplicate keys append to the same list. Returns the pair unchanged, so callers can
        /// reassign searchModel without changing it.
        /// </summary>
        private static KeyValuePair<string, double> AddToTempDics(Dictionary<string, Dictionary<string, List<double>>> tempdics, string regex, KeyValuePair<string, double> keyValuePair)
        {
            if (!tempdics.ContainsKey(regex))
                tempdics.Add(regex, new Dictionary<string, List<double>>());

            // Covers a key that is present but holds null, which the Add above does not replace.
            if (tempdics[regex] == null)
                tempdics[regex] = new Dictionary<string, List<double>>();

            if (!tempdics[regex].ContainsKey(keyValuePair.Key))
                tempdics[regex].Add(keyValuePair.Key, new List<double>());

            tempdics[regex][keyValuePair.Key].Add(keyValuePair.Value);
            return keyValuePair;
        }

        /// <summary>
        /// Normalises separators, then returns the first spec fragment found by the most specific
        /// pattern that matches, or null if none match.
        /// </summary>
        private string GetSumByMathches(string calc)
        {
            // Patterns run from most to least specific, because GetRegexs stops at the first one
            // with any match. The bare "a*b" form comes last so it cannot grab part of a longer
            // spec.
            string[] patterns = new string[] { @"\d+(\*|x|×)\(\d+(\.\d+)?(\*|x|×)\d+(\.\d+)?\)\+\d+(\*|x|×)\(\d+(\.\d+)?(\*|x|×)\d+(\.\d+)?\)"
            , @"\d+(\.\d+)?(\*|x|×)\d+(\.\d+)?\+E\d+(\.\d+)?"
            , @"\d+(\*|x|×)\(\d+(\.\d+)?(\*|x|×)\d+(\.\d+)?\)"
            , @"\d+(\.\d+)?(\*|x|×)\d+(\.\d+)?\+\d+(\.\d+)?(\*|x|×)\d+(\.\d+)?"
            , @"\d+(\.\d+)?(\*|x|×)\d+(\.\d+)?"};
            // IgnoreCase makes X match as well, so every x or X anywhere in the text, not only
            // between numbers, becomes "*".
            Regex regex = new Regex(@"\*|x|×", RegexOptions.IgnoreCase);
            calc = regex.Replace(calc, "*");
            calc = calc.Replace("（", "(").Replace("）", ")");
            // Spaces next to "*" are removed so "3 * 95" still fits the patterns. Example:
            // "3x95+2x50" becomes "3*95+2*50" and is first matched by the fourth pattern.
            string str = calc.Replace("* ", "*").Replace(" *", "*");
            calc = str;
            var matchesArr = GetRegexs(calc, patterns, 0);
            if (matchesArr != null)
            {
                // GetRegexs returns at most one element, so the join normally yields that single
                // fragment.
                string str3 = string.Join("|", matchesArr);
                return str3;
            }
            return null;
        }

        /// <summary>
        /// Returns the first run of digits as GetRegexs selects it. For "12ab", \d* matches "12"
        /// and then empty strings, and the first match, "12", is returned.
        /// </summary>
        private string GetMultiple(string calc)
        {
            string[] patterns = new string[] { @"\d*" };
            Regex regex = new Regex(@"\*|x|×", RegexOptions.IgnoreCase);
            var matchesArr = GetRegexs(calc, patterns, 0);
            if (matchesArr != null)
            {
                string str = string.Join("|", matchesArr);
                return str;
            }
            return null;
        }

        /// <summary>
        /// Tries patterns[patternsindex] and moves to the next pattern by recursion while nothing
        /// matches. Returns null after the last pattern, or the first match when one or more are
        /// found. patterns must not be empty, or the first index throws.
        /// </summary>
        private string[] GetRegexs(string calc, string[] patterns, int patternsindex = 0)
        {
            Regex regex = new Regex(patterns[patternsindex], RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(calc);
            int index = 0;
            if (matches.Count == 0)
            {
                patternsindex++;
                if (patterns.Length == patternsindex)
                    return null;
                else
                    return GetRegexs(calc, patterns, patternsindex);
            }
            else if (matches.Count > 1)
            {
                // When several fragments match, only the first is kept.
                string[] matchesArr2 = new string[] { matches[0].Value };
                return matchesArr2;
            }
            List<string> matchesArr = new List<string>();
            foreach (Match item in matches)
            {
                // An empty match at this point raises NullReferenceException, which propagates to
                // the caller.
                if (string.IsNullOrEmpty(item.Value.ToString()))
                    throw new NullReferenceException();
                index += 1;
                matchesArr.Add(item.Value);
            }
            return matchesArr.ToArray();
        }


        #endregion

        /// <summary>
        /// With the COM message-filter convention this signature follows, returning 0 reports the
        /// incoming call as handled.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            int num = 0;
            return num;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // PENDINGMSG_WAITDEFPROCESS: the pending message is left to default processing.
            return 2;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // Under the same convention, a value of 100 or more asks the caller to retry a
            // rejected call after that many milliseconds, here about one second.
            int num = 1000;
            return num;
        }

        delegate void GetTextDelegate(object obj);
        /// <summary>
        /// BeginInvoke queues GetTextMethod on the form's UI thread and returns without waiting, so
        /// this can be called from a worker thread.
        /// </summary>
        private void GetText(object obj)
        {
            BeginInvoke(new GetTextDelegate(GetTextMethod), obj);
        }

        void GetTextMethod(object obj)
        {
            // Reads the first selected cell before the try block, so an empty selection throws
            // here without being caught.
            DataGridViewCell dataGridViewCell = dgv_data.SelectedCells[0];
            int columnIndex = dataGridViewCell.ColumnIndex;
            // Nothing is written into the "标注" column.
            if (columnIndex == dgv_data.Columns["标注"].Index)
                return;
            try
            {
                if (obj == null)
                    return;
                // Anything other than a List<string> becomes null here, and string.Join then
                // throws inside the try, so the catch ends the call.
                List<string> texturetypeandlengthStrings = obj as List<string>;
                string estimateStr = string.Join("", texturetypeandlengthStrings);
                if (string.IsNullOrEmpty(estimateStr))
                    return;
                // The new text is appended to the cell's current value rather than replacing it;
                // an empty cell simply receives the text.
                var bypass_Value = dgv_data.SelectedCells[0].Value;
                if (bypass_Value == null)
                    bypass_Value = estimateStr;
                else
                    bypass_Value = bypass_Value + estimateStr;
                dgv_data.SelectedCells[0].Value = bypass_Value;
                // Runs the end-edit handler as if the user had finished editing, so whatever it
                // does on edit also runs for the appended text. The stored selectCellIndex is
                // passed as the column index.
                dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(selectCellIndex, selectRowIndex));
            }
            catch (Exception e)
            {
                // The exception is handled here and not rethrown, so a failed update leaves the
                // cell as it was before the failing step.
                var paramxx = e.Data;
                paramxx.Remove(paramxx.Count - 1);
            }
        }
        #region ----弹出状态
        /// <summary>
        /// Shows the given text through SetStripStatus, passing null as the second argument.
        /// </summary>
        private void lamp_SumChange(string sumstr)
        {
            SetStripStatus(sumstr, null);
        }
        #endregion
    }
}
