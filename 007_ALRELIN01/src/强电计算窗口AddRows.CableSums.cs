/*
 * Turns cable specification strings into summed take-off formulas and handles grid and CAD
 * interaction for 强电计算窗口AddRows. GetSum normalises each name and scans it for cable-type keywords
 * in a fixed order. It reads conductor counts and sizes through GetSpecific and
 * PBFunc.OutSpeficif, collects CableHead entries (directly for wires, through AddSameCableHead for
 * cables), then groups them by name into '+'-joined formulas. toolsAction and ReplaceAction write
 * formula text into the 计算式 cell and the row's ElectricalModel. ProcessCmdKey replays the last CAD
 * command when Space is pressed in the grid, and GetStartPoint stores a picked point on the
 * current tree node's model from the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using CADLocation;
using System.Xml.Serialization;
using Jalrelio;
using EnumCollection;
using System.Runtime.CompilerServices;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Windows.Forms.VisualStyles;
using NPOI.HPSF;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows
    {
        /// <summary>
        /// Returns one {name, formula} pair per distinct head or terminal name found across all
        /// names; terminal names containing "无端子" get a plain sum, and every other name gets the
        /// sum wrapped and doubled.
        /// </summary>
        private List<string[]> GetSum(string[] names, Regex reg_CutSpecific)
        {
            // These are reassigned by every PBFunc.OutSpeficif call, so they only hold values for
            // the spec just parsed.
            int firstCount = 0, secondCount = 0; double firstAera = 0, secondAera = 0;
            #region Regex Expression
            // Each pattern wraps a CableType value, inserted as regex text, with optional letters
            // before and after, so prefixed or suffixed model codes around the type keyword still
            // match.
            string Expr1 = @"([a-zA-Z]+)?(" + CableType.Electric_Wire + @")([a-zA-Z]+)?", Expr2 = @"([a-zA-Z]+)?(" + CableType.Copper_Cable + @")([a-zA-Z]+)?",
               Expr3 = @"([a-zA-Z]+)?(" + CableType.Aluminium_Cable + @")([a-zA-Z]+)?", Expr4 = @"([a-zA-Z]+)?(" + CableType.Mineral_Insulated_Cable + @")([a-zA-Z]+)?",
               Expr5 = @"([a-zA-Z]+)?(" + CableType.Control_Cable + @")([a-zA-Z]+)?", Expr6 = @"([a-zA-Z]+)?(" + CableType.Cabtyre_Cable + @")([a-zA-Z]+)?", Expr7 = @"([a-zA-Z]+)?(" + CableType.Electric_MultiWire + @")([a-zA-Z]+)?";
            Regex _reg_NC = new Regex(Expr1), _reg_CC = new Regex(Expr2), _reg_AC = new Regex(Expr3), _reg_MI = new Regex(Expr4), _reg_CC2 = new Regex(Expr5), _reg_CT = new Regex(Expr6), _reg_EC = new Regex(Expr7);

            //配电箱&规格&倍数
            string Gui = @"\d+", GuiDefin = @"\d+(\.\d+)?", sp = @"(\*|x|X)";
            // The spec patterns run from the most compound form to a bare number, as the trailing
            // examples show; _reg_InnerScales keeps this order.
            string[] regStr = new[] {
            @"(\d+\*\(\d+(\.\d+)?\*\d+(\.\d+)?\+\d+(\.\d+)?\*\d+(\.\d+)?\))|(\(\d+(\.\d+)?\*\d+(\.\d+)?\+\d+(\.\d+)?\*\d+(\.\d+)?\)\*\d+)",//2*(3*4+5*6)||(3*4+5*6)*2
            @"\d+(\.\d+)?\*\d+(\.\d+)?\+E\d+(\.\d+)?",//5*10+E15
            @"\d+\*?\(\d+(\.\d+)?\*\d+(\.\d+)?\)(\+\d+\*?\(\d+(\.\d+)?\*\d+(\.\d+)?\))?",//2*(3*5)+1*(6*4)||2(3*5)+1(6*4)
            @"\d+(\.\d+)?\*\d+(\.\d+)?(\+\d+(\.\d+)?\*\d+(\.\d+)?)?",//3*4||3*4+2*5
            @"\d+(\.\d+)?"
            };

            #endregion
            Regex _reg_ABC = new Regex(@"\d+(\.\d+)?");

            Regex[] _reg_InnerScales = new Regex[regStr.Length];

            for (int i = 0; i < _reg_InnerScales.Length; i++)
            {
                _reg_InnerScales[i] = new Regex(regStr[i]);
            }
            // _reg_headScale matches a multiplier written before or after a bracket, such as "2*("
            // or ")*2".
            Regex _reg_num = new Regex(@"\d+(\.\d+)?"),_reg_headScale=new Regex(@"(\d+\*\()|(\)\*\d+)");//得出头数(头头头*10)||(头头头)*10
            Match match = null;
            int startint = 0;
            // Box quantity from GetScale; it multiplies every head found in the same name.
            int baseScale = 1;//配电箱输入数量
            List<CableHead> allList = new List<CableHead>();
            foreach (string name in names)
            {
                // Blank or whitespace-only names are skipped before any scanning.
                if (string.IsNullOrEmpty(name.Trim()))
                {
                    continue;
                }

                // Unifies multiplication signs and full-width brackets, so "2x（3×4+5×6）" becomes
                // "2*(3*4+5*6)"; spaces become '-'.
                string currentname = name.Replace("x", "*").Replace("×", "*").Replace("X", "*").Replace("（", "(").Replace("）", ")").Replace(" ", "-");

                // Scanning restarts at the beginning of each name.
                startint = 0;
                baseScale = GetScale(_reg_ABC, currentname);
                // Each pass finds one type keyword at or after startint, moves startint past its
                // spec, and continues; the loop ends only when no pattern matches from startint
                // onward. Because each pattern searches to the end of the string, an
                // earlier-listed type further along is taken before a later-listed type that
                // appears sooner.
                while (true)
                {
                    // Reset for every head; GetSpecific can change it through ref.
                    int innerscale = 1;//计算箱体内部负荷量 例如：头端头
                    match = _reg_NC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        // Moves the cursor just past the keyword so GetSpecific reads the spec
                        // that follows it.
                        startint = match.Index + match.Value.Length;
                        string str_result = GetSpecific(_reg_InnerScales, _reg_headScale, ref startint, currentname, ref innerscale);
                        if (!string.IsNullOrEmpty(str_result))
                        {
                            // Splits the spec into up to two conductor groups, each with a count
                            // and an area.
                            PBFunc.OutSpeficif(_reg_num, str_result, out firstCount, out firstAera, out secondCount, out secondAera);

                            if (firstCount > 0 && firstAera > 0)
                            {
                                string tempname = "";
                                // Terminal names depend on conductor size: for example, an area of
                                // 4 gives "端子接线 无端子外部接线 4mm2", and 16 gives "端子接线 压铜接线端子 16mm2".
                                if (firstAera < 10)
                                    tempname = "端子接线 无端子外部接线 ";
                                else
                                    tempname = "端子接线 压铜接线端子 ";

                                tempname = tempname + string.Format("{0}mm2", firstAera);
                                allList.Add(new CableHead(tempname, firstCount, baseScale, innerscale));
                            }
                            if (secondCount > 0 && secondAera > 0)
                            {
                                string tempname = "";
                                if (secondAera < 10)
                                    tempname = "端子接线 无端子外部接线 ";
                                else
                                    tempname = "端子接线 压铜接线端子 ";
                                tempname = tempname + string.Format("{0}mm2", secondAera);
                                allList.Add(new CableHead(tempname, secondCount, baseScale, innerscale));
                            }
                        }
                        // Advances the cursor past the spec text so the next pass looks for a
                        // further keyword.
                        startint += str_result.Length;
                        continue;
                    }

                    //普通电缆头
                    match = _reg_CC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        // Every cable type uses the same head builder and differs only in the name
                        // prefix passed in.
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "普通电缆头 终端头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);
                        continue;
                    }
                    match = _reg_AC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "铝芯电缆头 终端头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);
                        continue;
                    }
                    match = _reg_MI.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "矿物电缆头 终端头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);
                        continue;
                    }
                    match = _reg_CC2.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "控制电缆头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);

                        continue;
                    }
                    match = _reg_CT.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "橡套电缆头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);

                        continue;
                    }
                    // Multi-wire matches produce terminal names with "有端子外部接线" regardless of area,
                    // unlike the single-wire branch above.
                    match = _reg_EC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        string str_result = GetSpecific(_reg_InnerScales, _reg_headScale, ref startint, currentname, ref innerscale);
                        if (!string.IsNullOrEmpty(str_result))
                        {
                            PBFunc.OutSpeficif(_reg_num, str_result, out firstCount, out firstAera, out secondCount, out secondAera);

                            if (firstCount > 0 && firstAera > 0)
                            {
                                string tempname = "端子接线 有端子外部接线 ";
                                tempname += firstAera + "mm2";
                                allList.Add(new CableHead(tempname, firstCount, baseScale, innerscale));
                            }
                            if (secondCount > 0 && secondAera > 0)
                            {
                                string tempname = "端子接线 有端子外部接线 ";
                                tempname += secondAera + "mm2";
                                allList.Add(new CableHead(tempname, secondCount, baseScale, innerscale));
                            }
                        }
                        startint += str_result.Length;
                        continue;
                    }
                    // No keyword remains at or after startint, so this name is done.
                    break;
                }
            }
            List<string[]> resultList = new List<string[]>();
            Dictionary<string, string> dic_result = new Dictionary<string, string>();


            // Groups heads by exact name, appending each head's quantity as "+n".
            foreach (var item in allList)
            {
                if (!dic_result.ContainsKey(item.Name))
                    dic_result.Add(item.Name, "");

                // The quantity is the product of the head's three scale properties: for example,
                // basic 2, inner 3 and loop 1 give 6.
                int allValue = item.Scale_Basic * item.Scale_Inner * item.Scale_Loop;

                string str_num = allValue.ToString();

                dic_result[item.Name] += "+" + str_num;
            }

            foreach (var item in dic_result)
            {
                // For example, entries "+6+2" become "6+2" for a "无端子" name and "(6+2)*2" for any
                // other name.
                if (item.Key.Contains("无端子"))
                {
                    resultList.Add(new[] { item.Key, item.Value.Trim('+') });
                    continue;
                }

                resultList.Add(new[] { item.Key, string.Format("({0})*{1}", item.Value.Trim('+'), 2) });
            }

            return resultList;
        }
        /// <summary>
        /// Builds a single cable-head entry with quantity 1 from the spec following the keyword;
        /// nothing is added when GetSpecific returns an empty result.
        /// </summary>
        void AddSameCableHead(string name, string type, Regex[] reg_Specifics, Regex reg_num,Regex reg_scale, ref int startIndex, int scale, int innerscale, int firstCount, double firstAera, int secondCount, double secondAera, List<CableHead> results)
        {
            string result = GetSpecific(reg_Specifics,reg_scale,ref startIndex, name, ref innerscale);
            if (!string.IsNullOrEmpty(result))
            {
                PBFunc.OutSpeficif(reg_num, result, out firstCount, out firstAera, out secondCount, out secondAera);
                // The core total counts both groups: for example, 3*95+1*50 gives 4 cores.
                int count = firstCount + secondCount;
                string cablename = type + @count + "芯 ";
                // Only the larger of the two areas goes into the "以内" size bracket; when either
                // area is missing, the other area is used.
                if (firstAera > 0 && secondAera > 0)
                {
                    if (firstAera > secondAera)
                        cablename += firstAera + "mm2以内 ";
                    else
                        cablename += secondAera + "mm2以内 ";
                }
                else if (firstAera > 0)
                {
                    cablename += firstAera + "mm2以内 ";
                }
                else
                {
                    if (secondAera > 0)
                        cablename += secondAera + "mm2以内 ";
                }
                // Appends the full spec, so 3*95+1*50 with prefix "普通电缆头 终端头 " yields "普通电缆头 终端头
                // 4芯 95mm2以内 3*95mm2+1*50mm2".
                if (firstCount > 0 && firstAera > 0)
                    cablename += firstCount + "*" + firstAera + "mm2";
                if (secondCount > 0 && secondAera > 0)
                {
                    cablename += "+" + secondCount + "*" + secondAera + "mm2";
                }
                results.Add(new CableHead(cablename,1,scale,innerscale));
            }
        }

        /// <summary>
        /// Appends text to the selected row's formula and adds _dbresultlist to the row model's
        /// measured data under "工具箱量取". At least one grid cell must be selected.
        /// </summary>
        void toolsAction(string text, List<CADLocation.DBResult> _dbresultlist)
        {
            DataGridViewRowCollection rows = dgv_data.Rows;
            int sindex = dgv_data.SelectedCells[0].RowIndex;//当前选择行index

            DataGridViewRow row = rows[sindex];
            object obj = row.Cells["model"].Value;
            string str = Convert.ToString(dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value);
            // Compares whole '+'-separated terms, so with formula "12.5+8" the text "8" triggers
            // the prompt but "18" does not; answering No leaves both the data and the formula
            // unchanged.
            if (str.Split('+').Contains(text.Trim()))
            {
                DialogResult rs = NoticeBox.ShowBox(null, string.Format("计算式中存在“{0}”,是否继续追加？", text), MessageBoxButtons.YesNo);
                if (rs == DialogResult.No)
                    return;
            }
            // A row without a model gets a new ElectricalModel stored in its "model" cell, so the
            // location update below always has a target.
            ElectricalModel model = obj as ElectricalModel;
            if (model == null)
            {
                model = new ElectricalModel();
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value = model;
            }
            object[] arrTemp = new object[3];
            Dictionary<string, List<CADLocation.DBResult>> dic_DataList = new Dictionary<string, List<CADLocation.DBResult>>();//存放量取数据
            if (model.location == null)
                arrTemp = new object[3];
            else
            {
                // The stored location is treated as a three-slot object array whose slot 2 holds
                // the measured-data dictionary; the other slots are written back unchanged.
                arrTemp = StaticHelper.BinaryDeserialize(model.location) as object[];
                dic_DataList = arrTemp[2] as Dictionary<string, List<CADLocation.DBResult>>;
                if (dic_DataList == null)
                    dic_DataList = new Dictionary<string, List<CADLocation.DBResult>>();
            }
            if (!dic_DataList.ContainsKey("工具箱量取"))
                dic_DataList.Add("工具箱量取", new List<CADLocation.DBResult>());
            // Measurements accumulate, and repeated calls append to the same list rather than
            // replacing it.
            dic_DataList["工具箱量取"].AddRange(_dbresultlist);
            arrTemp[2] = dic_DataList;
            model.location = StaticHelper.BinarySerialize(arrTemp);


            // Leading and trailing '+' are stripped from both sides before joining, so formula
            // "3+4+" plus text "+5" becomes "3+4+5".
            if (dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value == null || string.IsNullOrEmpty(dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString().Trim()))
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value = text.Trim(new char[] { '+' });
            else
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString().Trim(new char[] { '+' }) + "+" + text.Trim(new char[] { '+' });
        }



        /// <summary>
        /// Each entry supplies a texture ID at index 1, an order ID at index 2 and a new formula at
        /// index 3; index 0 is not read.
        /// </summary>
        void ReplaceAction(List<List<object>> list)
        {
            foreach (var rep in list)
            {
                string obj0 = rep[1].ToString();
                string obj1 = rep[2].ToString();
                string obj2 = rep[3].ToString();

                foreach (DataGridViewRow row in dgv_data.Rows)
                {
                    DataGridViewCellCollection cells = row.Cells;
                    object obj = cells["model"].Value;
                    if (obj != null)
                    {
                        ElectricalModel model = obj as ElectricalModel;
                        if (model != null)
                        {
                            // Both IDs must match exactly as strings; the formula goes into the
                            // grid cell and into model.ExtCalc.
                            if (model.TextureID == obj0 && model.OrderID == obj1)
                            {
                                row.Cells["计算式"].Value = obj2;
                                model.ExtCalc = obj2;
                                // Only the first matching row is changed for each entry; a later
                                // entry with the same IDs overwrites it.
                                break;
                            }
                        }
                    }
                }
            }
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // Space pressed while the grid has focus repeats the last CAD command; other keys, and
            // Space elsewhere, go straight to the base handler.
            if (msg.HWnd == dgv_data.Handle && keyData == Keys.Space)
            {
                switch (lastCADCommandkey)
                {
                    case enum_CADCommandKey.UNKNOW:
                        break;
                    case enum_CADCommandKey.F1:
                        // The enum name becomes the SendKeys code, so F1 is sent as "{F1}".
                        SendKeys.Send("{" + lastCADCommandkey.ToString() + "}");
                        break;
                    case enum_CADCommandKey.F2:
                        SendKeys.Send("{" + lastCADCommandkey.ToString() + "}");
                        break;
                    case enum_CADCommandKey.F3:
                        SendKeys.Send("{" + lastCADCommandkey.ToString() + "}");
                        break;
                    case enum_CADCommandKey.F4:
                        SendKeys.Send("{" + lastCADCommandkey.ToString() + "}");
                        break;
                    case enum_CADCommandKey.READ_POWER_DISTRIBUTION_BOX:
                        // The read commands click their button and then send Esc.
                        this.btn_GetLoopName.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    case enum_CADCommandKey.READ_CIRCUIT:
                        this.btn_GetLoopName.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    case enum_CADCommandKey.CLICKSTARTPOINT:
                        this.btn_SetStartEnt.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    case enum_CADCommandKey.CLICKENDPOINT:
                        this.btn_SetEndEnt.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    case enum_CADCommandKey.READ_LINE:
                        this.btn_GetLineEnt.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    default:
                        break;
                }
            }

            // The base handler always runs, including after a Space was handled above.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Always returns 0 whatever the arguments.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            int status = 0;
            return status;
        }
        /// <summary>
        /// Always returns 1 whatever the arguments.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        /// <summary>
        /// Only writes the item count to the console when the value is a List of DefineText; any
        /// other value is ignored.
        /// </summary>
        public void ReadCADText(object value)
        {
            if (value != null)
            {
                if (value is List<DefineText> allist)
                {
                    Console.WriteLine(allist.Count);
                }
            }
        }
        /// <summary>
        /// Queues GetStartPointMethod on the form's UI thread through BeginInvoke and returns
        /// without waiting, so this can be called from another thread.
        /// </summary>
        public void GetStartPoint(object obj)
        {
            GetStartPointDelegate gsp = new GetStartPointDelegate(GetStartPointMethod);
            this.BeginInvoke(gsp, new object[] { obj });
        }

        public void GetStartPointMethod(object obj)
        {
            SearchObject searchobject = obj as SearchObject;
            if (searchobject != null)
            {
                // Works only when both the argument is a SearchObject and the current tree node's
                // Tag is an ElectricalBasicModel; otherwise nothing changes.
                ElectricalBasicModel basemodel = thisnode.Tag as ElectricalBasicModel;
                if (basemodel != null)
                {
                    btn_SetStartEnt.BackColor = Color_Exitst;
                    // Stores the picked object on the model and marks the node with the
                    // "file2.png" image.
                    basemodel.startpoint = StaticHelper.BinarySerialize(searchobject);

                    thisnode.ImageKey = "file2.png";
                    dgv_data.ClearSelection();
                    // Selects the second cell of the first row when the grid has rows, then gives
                    // the grid focus so the next Space keystroke reaches ProcessCmdKey.
                    if (dgv_data.Rows.Count > 0)
                        if (dgv_data.ColumnCount > 0)
                            dgv_data.Rows[0].Cells[1].Selected = true;
                    dgv_data.Focus();
                }
            }
        }

        /// <summary>
        /// Returns the model's ID.
        /// </summary>
        private static string GetModelID(ElectricalBasicModel basemodel)
        {
            return basemodel.ID;
        }

        /// <summary>
        /// Returns the model's orderID, which may be null.
        /// </summary>
        private static int? GetOrderID(ElectricalBasicModel basemodel)
        {
            return basemodel.orderID;
        }
    }
}
