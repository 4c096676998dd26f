/*
 * Lets the user pick text in the connected AutoCAD session and returns the strings in the
 * arrangement chosen by DBSortMode. Every call follows the same path: it brings AutoCAD to the
 * front, builds a filter of paired group codes and values for a temporary selection set, waits for
 * on-screen picking, reads the picked entities and then deletes the set. The simple modes keep the
 * strings as read, sort them, join them into rows or build one string. The two size-label modes
 * pair numbers with separators, either by their positions in the drawing or by collecting digit
 * runs. The shared app and ColorVersion members of the partial class must be set first, and errors
 * are logged, never thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EnumCollection;
using AutoCAD;
using CADLocation;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    public static partial class DBFunction
    {
        /// <summary>
        /// 获取选择图元中的文本工具块属性文本信息。
        /// </summary>
        /// <param name="clearInfo">是否清理字典中非该cad文件的图形对象信息。</param>
        /// <param name="form">调用此函数的窗体</param>
        /// <param name="dbmode">分类种类，如：按选择顺序排列、按字母顺序排列</param>
        /// <param name="texts">返回的结果字符串</param>
        public static void func_GetText(Form form, DBSortMode dbmode, out List<String> texts, Boolean clearInfo = false)
        {
            // texts is assigned before anything can fail, so the out parameter is set on every
            // path. This includes the early return, the case where AutoCAD is not connected, and
            // the catch block.
            texts = new List<String>();
            try
            {
                // app is the shared connection to AutoCAD held by the partial class. When it is
                // null, nothing is selected and the user is prompted instead.
                if (app != null)
                {
                    // Work continues only when CancleCommand returns true. Otherwise the method
                    // returns at once with texts empty and no selection set created.
                    if (CancleCommand()) ;
                    else
                    {
                        return;
                    }
                    // The color object is set to the configured text RGB before picking starts. It
                    // is used only as the second argument to MarkPickedText for each picked entity when
                    // clearInfo is true.
                    AcadAcCmColor InterfaceObject = app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;
                    InterfaceObject.SetRGB(DefineAttribute.colorattr.textColor.color_R, DefineAttribute.colorattr.textColor.color_G, DefineAttribute.colorattr.textColor.color_B);
                    // SelectOnScreen needs the user to pick inside AutoCAD. So a minimized window
                    // is restored and then activated by its caption before the selection set is
                    // used.
                    if (app.WindowState == AcWindowState.acMin)
                    {
                        app.WindowState = AcWindowState.acNorm;
                    }
                    Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    // A fresh GUID name keeps Add from colliding with a named set already in the
                    // drawing. The set is cleared and deleted after the switch, so these sets do
                    // not pile up across calls.
                    AcadSelectionSet set = app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                    try
                    {
                    // list holds DXF group codes and list2 holds their values, paired by index, so
                    // the two lists must always grow together. Code -4 brackets logical operators
                    // such as "<OR" ... "OR>", 0 is entity type, 1 is the text value and 8 is the
                    // layer name.
                    List<Int16> list = new List<Int16>();
                    List<Object> list2 = new List<Object>();
                    switch (dbmode)
                    {
                        // The windows' names for the first text picked or the texts in pick order
                        // (最大范围: Shift+F4 in the tray window's size grid, which takes the first).
                        case DBSortMode.None:
                        case DBSortMode.FindArgument:
                        case DBSortMode.Equipment:
                        case DBSortMode.ductalias:
                        case DBSortMode.factory:
                        case DBSortMode.fq:
                        case DBSortMode.PLC:
                        case DBSortMode.楼栋_管理编号:
                        case DBSortMode.最大范围:
                        case DBSortMode.选择顺序:
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(-4);
                            list2.Add("OR>");
                            // This call blocks until the user finishes picking. Only TEXT and
                            // MTEXT pass the filter here, and the loop below reads them in the
                            // order the set yields them, with no sorting.
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            // The calling form is shown again and focused once picking has ended,
                            // before the entities are read.
                            form.Visible = true;
                            form.Focus();
                            foreach (AcadEntity entity in set)
                            {
                                // MarkPickedText receives every picked entity, including any that the type
                                // checks below skip.
                                if (clearInfo)
                                    MarkPickedText(entity, InterfaceObject);
                                if (entity is AcadText)
                                {
                                    // Only tabs, newlines and spaces are trimmed from the ends.
                                    // The AutoCAD control code %%C becomes φ and %%% becomes %, so
                                    // "%%C20" yields "φ20". Lowercase "%%c" is left unchanged.
                                    texts.Add((entity as AcadText).TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ").Replace("%%%", "%"));
                                }
                                else if (entity is AcadMText)
                                {
                                    texts.Add((entity as AcadMText).TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ").Replace("%%%", "%"));
                                }
                            }
                            // The AutoCAD window is refreshed once, after all picked entities have
                            // been read.
                            app.Update();
                            break;

                        // Unlike the pick-order mode, this filter also admits ATTDEF. In the
                        // ActiveX model those come back as AcadAttribute, which the third branch
                        // below handles. The circuits and the ventilation materials, one to a row,
                        // and the exterior wall's project, the top text, read from the top down.
                        case DBSortMode.COMPONENTS:
                        case DBSortMode.material:
                        case DBSortMode.FilterAndSort:
                        case DBSortMode.字母顺序:
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(0);
                            list2.Add("ATTDEF");
                            list.Add(-4);
                            list2.Add("OR>");
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            form.Visible = true;
                            form.Focus();
                            {
                                // Each DBSort keeps the cleaned string with the X and Y of its
                                // insertion point, which is read as a double array.
                                List<DBSort> dbsortlist = new List<DBSort>();
                                foreach (AcadEntity entity in set)
                                {
                                    if (clearInfo)
                                        MarkPickedText(entity, InterfaceObject);
                                    if (entity is AcadText)
                                    {
                                        AcadText text = entity as AcadText;
                                        // Only %%C is replaced in this mode, so a "%%%" in the
                                        // drawing text stays as written.
                                        dbsortlist.Add(new DBSort(text.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (text.InsertionPoint as double[])[0], (text.InsertionPoint as double[])[1]));
                                    }
                                    else if (entity is AcadMText)
                                    {
                                        AcadMText mtext = entity as AcadMText;
                                        dbsortlist.Add(new DBSort(mtext.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (mtext.InsertionPoint as double[])[0], (mtext.InsertionPoint as double[])[1]));
                                    }
                                    else if (entity is AcadAttribute)
                                    {
                                        AcadAttribute atttext = entity as AcadAttribute;
                                        dbsortlist.Add(new DBSort(atttext.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (atttext.InsertionPoint as double[])[0], (atttext.InsertionPoint as double[])[1]));
                                    }
                                }
                                app.Update();
                                // The order is decided entirely by DBSortMethod.SortCompare_y,
                                // working on the stored coordinates.
                                dbsortlist.Sort(DBSortMethod.SortCompare_y);
                                foreach (var text in dbsortlist)
                                {
                                    // This second Trim uses default whitespace, so it also removes
                                    // characters such as a carriage return that the earlier
                                    // character list did not cover.
                                    texts.Add(text.Text.Trim());
                                }
                                break;
                            }

                        // This mode reads positions like the sorted mode but does not admit
                        // ATTDEF. It returns a single string instead of one entry per entity, as
                        // the equipment reader's new symbol is appended to its cell.
                        case DBSortMode.newSymbol:
                        case DBSortMode.字母顺序_单行:
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(-4);
                            list2.Add("OR>");
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            form.Visible = true;
                            form.Focus();
                            {
                                List<DBSort> dbsortlist = new List<DBSort>();
                                foreach (AcadEntity entity in set)
                                {
                                    if (clearInfo)
                                        MarkPickedText(entity, InterfaceObject);
                                    if (entity is AcadText)
                                    {
                                        AcadText text = entity as AcadText;
                                        dbsortlist.Add(new DBSort(text.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (text.InsertionPoint as double[])[0], (text.InsertionPoint as double[])[1]));
                                    }
                                    else if (entity is AcadMText)
                                    {
                                        AcadMText mtext = entity as AcadMText;
                                        dbsortlist.Add(new DBSort(mtext.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (mtext.InsertionPoint as double[])[0], (mtext.InsertionPoint as double[])[1]));
                                    }
                                }
                                app.Update();
                                dbsortlist.Sort(DBSortMethod.SortCompare_y);
                                // The sorted pieces are joined with no separator, so "AB" and "12"
                                // become "AB12". If nothing passes the filter, one empty string is
                                // still added to texts.
                                String str = "";
                                foreach (var text in dbsortlist)
                                {
                                    str += text.Text.Trim();
                                }
                                texts.Add(str);
                                break;
                            }

                        case DBSortMode.混搭:
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(-4);
                            list2.Add("OR>");
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            form.Visible = true;
                            form.Focus();
                            {
                                // Each DBSortModel is one row, keyed by a Y value, and collects
                                // the DBSort items that share that exact Y.
                                List<DBSortModel> dbsortmodel = new List<DBSortModel>();
                                foreach (AcadEntity entity in set)
                                {
                                    if (clearInfo)
                                        MarkPickedText(entity, InterfaceObject);
                                    if (entity is AcadText)
                                    {
                                        AcadText text = entity as AcadText;
                                        // Rows are matched by exact double equality on the
                                        // insertion Y. Items at Y 100.0 and 100.0 share a row, but
                                        // an item at 100.0001 starts a new row.
                                        DBSortModel tmodel = dbsortmodel.FirstOrDefault(l => l.y == (text.InsertionPoint as double[])[1]);
                                        if (tmodel == null)
                                        {
                                            tmodel = new DBSortModel((text.InsertionPoint as double[])[1]);
                                            tmodel.list.Add(new DBSort(text.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (text.InsertionPoint as double[])[0], (text.InsertionPoint as double[])[1]));
                                            dbsortmodel.Add(tmodel);
                                        }
                                        else
                                        {
                                            tmodel.list.Add(new DBSort(text.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (text.InsertionPoint as double[])[0], (text.InsertionPoint as double[])[1]));
                                        }
                                    }
                                    else if (entity is AcadMText)
                                    {
                                        AcadMText mtext = entity as AcadMText;
                                        DBSortModel tmodel = dbsortmodel.FirstOrDefault(l => l.y == (mtext.InsertionPoint as double[])[1]);
                                        if (tmodel == null)
                                        {
                                            tmodel = new DBSortModel((mtext.InsertionPoint as double[])[1]);
                                            tmodel.list.Add(new DBSort(mtext.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (mtext.InsertionPoint as double[])[0], (mtext.InsertionPoint as double[])[1]));
                                            dbsortmodel.Add(tmodel);
                                        }
                                        else
                                        {
                                            tmodel.list.Add(new DBSort(mtext.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ"), (mtext.InsertionPoint as double[])[0], (mtext.InsertionPoint as double[])[1]));
                                        }
                                    }
                                }
                                app.Update();
                                // First the rows are ordered by SortCompare_y. Then each row's
                                // items are ordered by SortCompare_x below, so the output has one
                                // line per distinct Y.
                                dbsortmodel.Sort(DBSortMethod.SortCompare_y);
                                foreach (var text in dbsortmodel)
                                {
                                    text.list.Sort(DBSortMethod.SortCompare_x);
                                    String str = "";
                                    foreach (var y in text.list)
                                    {
                                        // Each piece is followed by one space and the trailing
                                        // space is trimmed. Two pieces "A" and "B" in a row
                                        // therefore give "A B". A row always holds at least one
                                        // item, so no empty line is produced.
                                        str += y.Text + " ";
                                    }
                                    texts.Add(str.Trim());
                                }
                                break;
                            }
                        case DBSortMode.替换字符串:
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(-4);
                            list2.Add("OR>");
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            form.Visible = true;
                            form.Focus();
                            {
                                // The picked strings are joined in the order the set yields them,
                                // each followed by a space, into one string.
                                String conte = "";
                                foreach (AcadEntity entity in set)
                                {
                                    if (clearInfo)
                                        MarkPickedText(entity, InterfaceObject);
                                    if (entity is AcadText)
                                    {
                                        conte += (entity as AcadText).TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ").Replace("%%%", "%") + " ";
                                    }
                                    else if (entity is AcadMText)
                                    {
                                        conte += (entity as AcadMText).TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ").Replace("%%%", "%") + " ";
                                    }
                                }
                                app.Update();
                                // When the selection is empty or only whitespace, nothing is added
                                // and PutOnClipboard is not called, so the caller receives an empty list.
                                if (String.IsNullOrEmpty(conte.Trim()))
                                {
                                    break;
                                }
                                else
                                {
                                    conte = conte.Trim();
                                    // PutOnClipboard is called with the joined string and true before the
                                    // same string is returned as the only entry.
                                    StaticHelper.PutOnClipboard(conte, true);
                                    texts.Add(conte);
                                }
                                break;
                            }

                        // The filter requires all of these: the layer does not match *CCZA*, the
                        // type is TEXT or MTEXT, and the text contains a digit or one of *, X, ×,
                        // x, D, d, φ or %%C. The backquote escapes wildcard characters, so "*`**"
                        // matches a literal asterisk. The ventilation window's duct sizes read so.
                        case DBSortMode.airductsize:
                        case DBSortMode.余隔_数字文本_6m6m_办公:
                            list.Add(-4);
                            list2.Add("<AND");
                            list.Add(-4);
                            list2.Add("<NOT");
                            list.Add(8);
                            list2.Add("*CCZA*");
                            list.Add(-4);
                            list2.Add("NOT>");
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(-4);
                            list2.Add("OR>");
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(1);
                            list2.Add("*0*");
                            list.Add(1);
                            list2.Add("*1*");
                            list.Add(1);
                            list2.Add("*2*");
                            list.Add(1);
                            list2.Add("*3*");
                            list.Add(1);
                            list2.Add("*4*");
                            list.Add(1);
                            list2.Add("*5*");
                            list.Add(1);
                            list2.Add("*6*");
                            list.Add(1);
                            list2.Add("*7*");
                            list.Add(1);
                            list2.Add("*8*");
                            list.Add(1);
                            list2.Add("*9*");
                            list.Add(1);
                            list2.Add("*`**");
                            list.Add(1);
                            list2.Add("*X*");
                            list.Add(1);
                            list2.Add("*×*");
                            list.Add(1);
                            list2.Add("*x*");
                            list.Add(1);
                            list2.Add("*D*");
                            list.Add(1);
                            list2.Add("*d*");
                            list.Add(1);
                            list2.Add("*`φ*");
                            list.Add(1);
                            list2.Add("*`%`%`C*");
                            list.Add(-4);
                            list2.Add("OR>");
                            list.Add(-4);
                            list2.Add("AND>");
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            // texts is replaced by a new list for this mode. Its contents then
                            // come only from the matching below, after func_SortText has processed
                            // them.
                            texts = new List<String>();
                            {
                                // reg1 accepts a complete size label in one entity: two numbers
                                // around *, X, x or ×, or D, φ or ∅ before a number. Case is
                                // ignored, so "600*600", "600x 400" and "d15" all match. reg2 is
                                // not anchored, so any text with a run of two or more digits
                                // passes, such as "600" or "L1200", while "5" fails.
                                Regex reg1 = new Regex(@"(\d+\s*(\*|X|x|×)\s*\d+)|((D|φ|∅)\s*\d+)", RegexOptions.IgnoreCase);
                                Regex reg2 = new Regex(@"[0-9]{2,5}");
                                List<TempText> templist = new List<TempText>();
                                // GetBoundingBox fills Min and Max with the lower-left and
                                // upper-right corners as double arrays. TempText keeps these
                                // corners together with the rotation and height used by the
                                // geometry below.
                                Object Min = null, Max = null;
                                foreach (AcadEntity entity in set)
                                {
                                    if (entity is AcadText)
                                    {
                                        AcadText text = entity as AcadText;
                                        text.GetBoundingBox(out Min, out Max);
                                        // Here Trim uses default whitespace, and both %%C and %%%
                                        // are converted before matching.
                                        templist.Add(new TempText(text.TextString.Trim().Replace("%%C", "φ").Replace("%%%", "%"), text.Rotation, text.Height, Max as Double[], Min as Double[]));
                                    }
                                    else if (entity is AcadMText)
                                    {
                                        AcadMText mtext = entity as AcadMText;
                                        mtext.GetBoundingBox(out Min, out Max);
                                        templist.Add(new TempText(mtext.TextString.Trim().Replace("%%C", "φ").Replace("%%%", "%"), mtext.Rotation, mtext.Height, Max as Double[], Min as Double[]));
                                    }
                                }
                                // Items are removed from templist while it is being walked. Each
                                // removal is followed by i--, so the item that moves into slot i
                                // is checked on the next pass.
                                for (int i = 0; i < templist.Count; i++)
                                {
                                    {
                                        TempText tmtext = templist[i];
                                        if (reg1.IsMatch(tmtext.Text))               /*判断是否是"5*4" 或 "D15"*/
                                        {
                                            // A complete label is taken as it stands and removed.
                                            // It can then never be used as a neighbour for a
                                            // separator handled later in the loop.
                                            texts.Add(tmtext.Text);
                                            templist.RemoveAt(i);
                                            i--;
                                        }
                                        else if (tmtext.Text == "X" || tmtext.Text == "x" || tmtext.Text == "×" || tmtext.Text == "*")
                                        {
                                            templist.Remove(tmtext);
                                            i--;
                                            // Candidates are the remaining entities whose vertical
                                            // centre lies between one height below and 2.4 heights
                                            // above the separator's centre. With the centre at
                                            // y=50 and height 3.5, a candidate's centre must fall
                                            // between 46.5 and 58.4.
                                            List<TempText> templist1 = templist.Where(k => ((k.MaxPt[1] + k.MinPt[1]) / 2 - (tmtext.MaxPt[1] + tmtext.MinPt[1]) / 2) < 2.4 * tmtext.Height && ((k.MaxPt[1] + k.MinPt[1]) / 2 - (tmtext.MaxPt[1] + tmtext.MinPt[1]) / 2) > -1 * tmtext.Height).ToList();
                                            if (templist1 != null && templist1.Count > 0)
                                            {
                                                // ccx is the centre of the separator's bounding box.
                                                // Probe points are measured from it, and so are
                                                // candidate distances.
                                                Double[] ccx = new Double[] { (tmtext.MaxPt[0] + tmtext.MinPt[0]) / 2, (tmtext.MaxPt[1] + tmtext.MinPt[1]) / 2 };
                                                // The sentinels equal 1e8, so the first qualifying
                                                // candidate always replaces them. They keep their
                                                // values across the k steps, so a later step only
                                                // wins with a nearer candidate.
                                                Double MinDistance = 10e7;
                                                TempText TL = null;
                                                Double MaxDistance = 10e7;
                                                TempText TR = null;
                                                // The probes step outward from one to four text
                                                // heights. The first step that finds both a left and
                                                // a right number produces the result.
                                                for (int k = 1; k <= 4; k++)
                                                {
                                                    // The offset follows the separator's rotation in
                                                    // radians. At rotation 0 with height 3.5 and k=2, rx
                                                    // is 0 and ry is 7, so L is 7 units left of the
                                                    // centre and R is 7 units right of it.
                                                    Double rx = tmtext.Height * k * Math.Sin(tmtext.Rotation);
                                                    Double ry = tmtext.Height * k * Math.Cos(tmtext.Rotation);
                                                    Double[] L = new Double[] { ccx[0] - ry, ccx[1] - rx };
                                                    Double[] R = new Double[] { ccx[0] + ry, ccx[1] + rx };
                                                    for (int p = 0; p < templist1.Count; p++)
                                                    {
                                                        // A candidate counts only if Inner returns true for
                                                        // the probe point and it contains a digit run. Of
                                                        // those, the one nearest the separator's centre is
                                                        // kept.
                                                        if ((templist1[p].Inner(L)))
                                                        {
                                                            if (reg2.IsMatch(templist1[p].Text))
                                                            {
                                                                Double lefLen = templist1[p].DistanceToCenter(ccx);
                                                                if (lefLen < MinDistance)
                                                                {
                                                                    MinDistance = lefLen;
                                                                    TL = templist1[p];
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // If no left number is found at this distance, the
                                                    // next, farther step is tried. When all four steps
                                                    // fail, the separator is dropped without adding
                                                    // anything.
                                                    if (TL == null) continue;
                                                    // TL is removed from the candidates so the
                                                    // right-hand search cannot pick the same entity.
                                                    templist1.Remove(TL);
                                                    for (int p = 0; p < templist1.Count; p++)
                                                    {
                                                        if ((templist1[p].Inner(R)))
                                                        {
                                                            if (reg2.IsMatch(templist1[p].Text))
                                                            {
                                                                Double righLen = templist1[p].DistanceToCenter(ccx);
                                                                if (righLen < MaxDistance)
                                                                {
                                                                    MaxDistance = righLen;
                                                                    TR = templist1[p];
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // If the right side is still missing, TL is kept and
                                                    // the next step searches both sides again.
                                                    if (TR == null) continue;
                                                    templist1.Remove(TR);
                                                    // The separator keeps its drawn character, so "600",
                                                    // "×" and "400" become "600×400". The number
                                                    // entities stay in templist, but on their own they
                                                    // match none of the branches.
                                                    texts.Add(String.Format("{0}{1}{2}", TL.Text, tmtext.Text, TR.Text));
                                                    break;
                                                }
                                            }
                                        }
                                        else if (tmtext.Text == "D" || tmtext.Text == "φ")
                                        {
                                            templist.Remove(tmtext);
                                            i--;
                                            // This branch uses the same vertical window as the
                                            // separator case, but only the right-hand side is
                                            // searched.
                                            List<TempText> templist1 = templist.Where(k => ((k.MaxPt[1] + k.MinPt[1]) / 2 - (tmtext.MaxPt[1] + tmtext.MinPt[1]) / 2) < 2.4 * tmtext.Height && ((k.MaxPt[1] + k.MinPt[1]) / 2 - (tmtext.MaxPt[1] + tmtext.MinPt[1]) / 2) > -1 * tmtext.Height).ToList();
                                            if (templist1 != null)
                                            {
                                                Double[] ccx = new Double[] { (tmtext.MaxPt[0] + tmtext.MinPt[0]) / 2d, (tmtext.MaxPt[1] + tmtext.MinPt[1]) / 2d };
                                                Double MaxDistance = 10e6;
                                                TempText TR = null;
                                                for (int k = 1; k <= 4; k++)
                                                {
                                                    Double lifRx = tmtext.Height * k * Math.Sin(tmtext.Rotation);
                                                    Double lifRy = tmtext.Height * k * Math.Cos(tmtext.Rotation);
                                                    // At rotation 0 the probe lies k heights to the
                                                    // right of the centre. With height 2.5 and k=1, it
                                                    // is 2.5 units right.
                                                    Double[] R = new Double[] { ccx[0] + lifRy, ccx[1] + lifRx };
                                                    for (int p = 0; p < templist1.Count; p++)
                                                    {
                                                        if ((templist1[p].Inner(R)))
                                                        {
                                                            if (reg2.IsMatch(templist1[p].Text))
                                                            {
                                                                Double righLen = templist1[p].DistanceToCenter(ccx);
                                                                if (righLen < MaxDistance)
                                                                {
                                                                    MaxDistance = righLen;
                                                                    TR = templist1[p];
                                                                }
                                                            }
                                                        }
                                                    }
                                                    if (TR == null) continue;
                                                    templist1.Remove(TR);
                                                    // The prefix and the number are joined with no
                                                    // space, so "φ" and "15" give "φ15".
                                                    texts.Add(String.Format("{0}{1}", tmtext.Text, TR.Text));
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                // The collected labels are passed through func_SortText, and its
                                // result becomes the returned list.
                                texts = DBSortMethod.func_SortText(texts);
                            }
                            break;

                        // The filter requires TEXT or MTEXT containing *, X, × or x or a digit, on
                        // a layer not matching *CCZA*. The calling form is not shown again in this
                        // mode.
                        case DBSortMode.余隔_数字文本_6m6m_册子:
                            list.Add(-4);
                            list2.Add("<AND");
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(-4);
                            list2.Add("OR>");
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(1);
                            list2.Add("*`**");
                            list.Add(1);
                            list2.Add("*X*");
                            list.Add(1);
                            list2.Add("*×*");
                            list.Add(1);
                            list2.Add("*x*");
                            list.Add(1);
                            list2.Add("*0*");
                            list.Add(1);
                            list2.Add("*1*");
                            list.Add(1);
                            list2.Add("*2*");
                            list.Add(1);
                            list2.Add("*3*");
                            list.Add(1);
                            list2.Add("*4*");
                            list.Add(1);
                            list2.Add("*5*");
                            list.Add(1);
                            list2.Add("*6*");
                            list.Add(1);
                            list2.Add("*7*");
                            list.Add(1);
                            list2.Add("*8*");
                            list.Add(1);
                            list2.Add("*9*");
                            list.Add(-4);
                            list2.Add("OR>");
                            list.Add(-4);
                            list2.Add("<NOT");
                            list.Add(8);
                            list2.Add("*CCZA*");
                            list.Add(-4);
                            list2.Add("NOT>");
                            list.Add(-4);
                            list2.Add("AND>");
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            if (set.Count > 0)
                            {
                                List<String> texts1 = new List<string>();
                                // reg selects runs of two to five digits. func_GetNumb receives it
                                // together with each cleaned string and the shared texts1 list
                                // that collects the numbers.
                                Regex reg = new Regex(@"[0-9]{2,5}");
                                foreach (AcadEntity entity in set)
                                {
                                    if (entity is AcadText)
                                    {
                                        AcadText text = entity as AcadText;
                                        DBSortMethod.func_GetNumb(reg, text.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ").Replace("%%%", "%"), texts1);
                                    }
                                    else if (entity is AcadMText)
                                    {
                                        AcadMText mtext = entity as AcadMText;
                                        DBSortMethod.func_GetNumb(reg, mtext.TextString.Trim(new char[] { '\t', '\n', ' ' }).Replace("%%C", "φ").Replace("%%%", "%"), texts1);
                                    }
                                }
                                // A label is built only when exactly two numbers were collected in
                                // total; any other count returns an empty list.
                                if (texts1.Count == 2)
                                {
                                    // The larger value is written first, so "600" and "800" give
                                    // "800*600". Equal values take the else branch and give the
                                    // same text.
                                    if (Double.Parse(texts1[0]) - Double.Parse(texts1[1]) > 0)
                                        texts.Add(String.Format("{0}*{1}", texts1[0], texts1[1]));
                                    else
                                        texts.Add(String.Format("{0}*{1}", texts1[1], texts1[0]));
                                }
                            }
                            break;

                        case DBSortMode.单行文本余隔_动力_生火:
                            list.Add(-4);
                            list2.Add("<OR");
                            list.Add(0);
                            list2.Add("TEXT");
                            list.Add(0);
                            list2.Add("MTEXT");
                            list.Add(-4);
                            list2.Add("OR>");
                            set.SelectOnScreen(list.ToArray(), list2.ToArray());
                            if (set.Count > 0)
                            {

                            }
                            break;

                        default:
                            break;

                    }
                    }
                    finally
                    {
                    // Clear empties the set and Delete removes the named set from the drawing.
                    // Every mode reaches these lines, including default and an empty pick.
                    set.Clear();
                    set.Delete();
                    }
                }
                else
                {
                    // If there is no connection to AutoCAD, the user is prompted with the message
                    // "未连接到CAD程序" and texts stays empty.
                    func_PromptActivateCAD("未连接到CAD程序");
                    
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the "【CAD】" tag at Information level and is not
                // rethrown. The caller then receives whatever texts held when the failure
                // occurred.
                StaticHelper.LogException(ex, "【CAD】", System.Diagnostics.EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// 用文字颜色标记已读取的文字
        /// </summary>
        static void MarkPickedText(AcadEntity entity, AcadAcCmColor color)
        {
            MarkEntity(entity, color);
        }
    }
}
