/*
 * Gives a Windows Forms tool several ways to work with a running CAD session over COM: it measures
 * a picked line, places numbered marker blocks where the user clicks and counts them, highlights
 * entities by their saved handles, and reads picked texts either into a column/row grid or into a
 * plain list. Each interactive entry point follows the same order: check the connection in
 * DBFunction.app, give CancleCommand or the quiescent state a chance to stop the call, restore and
 * focus the CAD window, then run a temporary, GUID-named selection set or point loop. Results go
 * back as DBResult objects that carry the document name and the entity handles, and func_Location
 * later uses those handles to find the same entities again.
 */
using AutoCAD;
using CADLocation;
using EnumCollection;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public static partial class DBFunction
    {
        /// <summary>
        /// Lets the user pick one LINE or LWPOLYLINE and returns its length divided by
        /// DefineAttribute.dfattr.Scale. It also draws a copy of the geometry on the length layer,
        /// and that copy's handle is stored in result.Handles for later use by func_Location.
        /// </summary>
        public static DBResult func_ReadLength(Form thisf, object color, object str1, object str2)
        {
            DBResult result = new DBResult();
            if (DBFunction.app != null)
            {
                // A false result from CancleCommand ends the call at once with state
                // Canclecommand, and nothing is drawn.
                bool isCancle = CancleCommand();
                if (!isCancle)
                {
                    result.state = DBResultState.Canclecommand;
                    return result;
                }
                AcadAcCmColor md = DBFunction.app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;
                md.Delete();

                // The measured copy drawn below is put on this layer explicitly, so the same layer
                // name appears in both places.
                DBFunction.func_SetActiveLayer("CCZA拾取长度专用图层");
                // A minimized CAD window is restored and brought to the front so the user can see
                // the on-screen selection prompt.
                if (DBFunction.app.WindowState == AcWindowState.acMin)
                    DBFunction.app.WindowState = AcWindowState.acNorm;
                Interaction.AppActivate(DBFunction.app.Caption);
                AcadDocument acadDocument = DBFunction.app.ActiveDocument;
                AcadSelectionSets ass = acadDocument.SelectionSets;
                Guid gid = Guid.NewGuid();
                // A fresh GUID name keeps this selection set from clashing with any existing set
                // name; the set is deleted again before the method returns.
                AcadSelectionSet acadSelectionSet = ass.Add(gid.ToString());//新建一个选择集
                List<short> FilterType = new List<short>();
                List<dynamic> FilterData = new List<dynamic>();
                // Group code -4 with "<OR" and "OR>" brackets the type tests, and group code 0 is
                // the entity type, so only LWPOLYLINE or LINE entities can be selected.
                FilterType.Add(-4);
                FilterData.Add("<OR"); // 或查询
                FilterType.Add(0);
                FilterData.Add("LWPOLYLINE");
                FilterType.Add(0);
                FilterData.Add("LINE");
                FilterType.Add(-4);
                FilterData.Add("OR>");

                acadSelectionSet.SelectOnScreen(FilterType.ToArray(), FilterData.ToArray());
                // The form is shown again after the user finishes picking, whatever the outcome.
                thisf.Visible = true;
                thisf.Focus();
                result.DocumentName = acadDocument.Name;
                result.state = DBResultState.Success;
                // A length is produced only when exactly one entity was picked; picking none or
                // several leaves the result empty with state reset to its default value.
                if (acadSelectionSet.Count == 1)
                {
                    double[] cog = null;
                    if (acadSelectionSet.Item(0) is AcadLWPolyline)
                    {
                        AcadLWPolyline line = acadSelectionSet.Item(0) as AcadLWPolyline;
                        // A lightweight polyline's Coordinates are a flat x,y array, which is the
                        // same layout that AddLightWeightPolyline expects below.
                        cog = line.Coordinates as double[];
                    }
                    else if (acadSelectionSet.Item(0) is AcadLine)
                    {
                        AcadLine cus = acadSelectionSet.Item(0) as AcadLine;
                        // A LINE is turned into the same flat layout from its two end points,
                        // dropping z, so both kinds of entity go through one code path.
                        cog = new double[]
                        {
                            (cus.StartPoint as double[])[0],
                           (cus.StartPoint as double[])[1],
                           (cus.EndPoint as double[])[0],
                            (cus.EndPoint as double[])[1],
                        };
                    }
                    AcadLWPolyline ss = acadDocument.ModelSpace.AddLightWeightPolyline(cog);
                    ss.Layer = "CCZA拾取长度专用图层";
                    result.Handles = new List<string>() { ss.Handle };
                    // The CAD length is converted by the drawing scale and rounded to at most two
                    // decimals, e.g. a length of 12345.678 with Scale 100 gives 123.45678, which
                    // is formatted as "123.46".
                    result.Result = (ss.Length / DefineAttribute.dfattr.Scale).ToString("0.##");
                }
                else
                {
                    result.state = default(DBResultState);
                }
                acadSelectionSet.Delete();
            }
            else
            {
                ShowNotice("未连接到CAD程序");
            }
            return result;
        }

        /// <summary>
        /// Places marker blocks at each point the user clicks until the point prompt ends,
        /// numbering them from start upward. It returns the number placed and their handles. When
        /// blockName is given, the markers go on the block recognition layer and carry that name as
        /// extended data.
        /// </summary>
        public static DBResult func_Click(Form thisf, object str1, object str2, object str3 = null, int start = 1, string blockName=null)
        {
            if (DBFunction.app != null)
            {
                bool isCancle = CancleCommand();
                if (!isCancle)
                {
                    DBResult result1 = new DBResult();
                    result1.state = DBResultState.Canclecommand;
                    return result1;
                }
                // IPCServer.isLeisure stays false for the whole click loop and is set back to true
                // on both return paths.
                IPCServer.isLeisure = false;
                // The line weight command sent here is paired with the OpenLineWeight command sent
                // when the loop ends.
                DBFunction.app.ActiveDocument.SendCommand("CloseLineWeight\n");
                if (DBFunction.app.WindowState == AcWindowState.acMin)
                    DBFunction.app.WindowState = AcWindowState.acNorm;
                Interaction.AppActivate(DBFunction.app.Caption);
                AcadAcCmColor color = DBFunction.app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;//获取图层颜色
                // One colour object with the configured block RGB is shared by every block
                // inserted in the loop, and it is released in the catch block.
                color.SetRGB(DefineAttribute.colorattr.cblockColor.color_R, DefineAttribute.colorattr.cblockColor.color_G, DefineAttribute.colorattr.cblockColor.color_B);//修改颜色
                int i = start;
                AcadDocument acadDocument = DBFunction.app.ActiveDocument;
                AcadModelSpace acadModelSpace = acadDocument.ModelSpace;
                // These are the extended data group codes: 1001 for the application name and 1000
                // for a string value.
                short[] array = new short[]
                {
                    1001,
                    1000
                };
                object[] array2 = new object[2];
                DBFunction.func_SetActiveLayer("CCZA点击个数专用图层");
                List<string> list = new List<string>();
                try
                {
                    // The loop has no exit condition of its own. It ends only when GetPoint
                    // throws, which happens when the user cancels the point prompt, so that
                    // exception is the normal way out and flows into the catch below.
                    while (true)
                    {
                        double[] aaa = acadDocument.Utility.GetPoint(Type.Missing, Type.Missing) as double[];
                        AcadBlockReference acadBlockReference = acadModelSpace.InsertBlock(aaa, "CCZA点个数专用图块", DefineAttribute.dfattr.BlockScale, DefineAttribute.dfattr.BlockScale, DefineAttribute.dfattr.BlockScale, DefineAttribute.dfattr.Roation, null);

                        array2[0] = acadBlockReference.Handle;
                        array2[1] = acadBlockReference.Handle;
                        // This first tag stores the block's own handle as both the application
                        // name and the value.
                        acadBlockReference.SetXData(array, array2);

                        if (blockName != null && !string.IsNullOrEmpty(blockName))
                        {
                            acadBlockReference.Layer = "CCZA图块识别专用图层";
                            // With a block name, the handle tag set above is followed by a "CCZA"
                            // tag holding blockName, and the block goes on the recognition layer
                            // instead of the click-count layer.
                            acadBlockReference.SetXData(new short[] { 1001, 1000 }, new object[] { "CCZA", blockName });
                        }
                        else
                        {
                            acadBlockReference.Layer = "CCZA点击个数专用图层";
                        }
                        acadBlockReference.TrueColor = color;
                        // Attributes are matched by tag: the quantity tag gets the running number
                        // i, the name tag gets str1, and the material/spec tag gets str2 and str3
                        // joined by ":".
                        if (acadBlockReference.HasAttributes)
                        {
                            object[] array3 = (object[])acadBlockReference.GetAttributes();
                            for (int j = 0; j < array3.Length; j++)
                            {
                                string tagString;
                                switch ((tagString = ((AcadAttributeReference)array3[j]).TagString))
                                {
                                    case "数量":
                                        ((AcadAttributeReference)array3[j]).TextString = i.ToString();
                                        break;
                                    case "名称":
                                        ((AcadAttributeReference)array3[j]).TextString = ((str1 != null) ? str1.ToString() : "");
                                        break;
                                    case "材质及规格":
                                        {
                                            // A null str2 with a non-null str3 yields ":value",
                                            // and two nulls give an empty string.
                                            string text = "";
                                            if (str2 != null)
                                            {
                                                text = str2.ToString();
                                            }
                                            if (str3 != null)
                                            {
                                                text = text + ":" + str3.ToString();
                                            }
                                            ((AcadAttributeReference)array3[j]).TextString = text;
                                            break;
                                        }
                                }
                            }
                        }
                        // i is advanced only after a block is fully set up, so a cancelled click
                        // adds no count.
                        i++;
                        list.Add(acadBlockReference.Handle);
                    }
                }
                catch (Exception exception)
                {
                    // This is the expected exit path of the loop, so it is logged as Information;
                    // the form is then shown again and line weight display is restored.
                    StaticHelper.LogException(exception, "【CAD已处理】", EventLogEntryType.Information);
                    thisf.Visible = true;
                    thisf.Focus();
                    try
                    {
                        DBFunction.app.ActiveDocument.SendCommand("OpenLineWeight\n");
                        color.Delete();
                    }
                    catch
                    {
                        // The inner catch logs the loop's exception again, not the one raised
                        // during cleanup.
                        StaticHelper.LogException(exception, "【CAD】", EventLogEntryType.Information);
                    }
                }
                IPCServer.isLeisure = true;
                // The count is i - start, e.g. start 5 with three clicks labels the blocks 5, 6
                // and 7, leaves i at 8, and returns "3".
                return new DBResult
                {
                    DocumentName = acadDocument.Name,
                    Result = (i - start).ToString(),
                    Handles = list,
                    state = DBResultState.Success
                };
            }
            ShowNotice("未连接到CAD程序");
            IPCServer.isLeisure = true;
            return new DBResult
            {
                state = DBResultState.Error
            };
        }

        /// <summary>
        /// Highlights every handle from a list of earlier results in the CAD document those results
        /// came from. It first switches to that document if it is open, and otherwise tells the
        /// user to open the file.
        /// </summary>
        public static void func_Location(List<DBResult> resultLocation)
        {
            if (DBFunction.app != null)
            {
                bool isCancle = CancleCommand();
                if (!isCancle)
                {
                    return;
                }
                if (DBFunction.app.WindowState == AcWindowState.acMin)
                    DBFunction.app.WindowState = AcWindowState.acNorm;
                Interaction.AppActivate(DBFunction.app.Caption);

                List<string> handles = new List<string>();
                // Only the first entry's document name is used, reduced to its file name after the
                // last backslash, so resultLocation must not be empty, and all entries are assumed
                // to belong to that one file.
                string docname = resultLocation[0].DocumentName.Split('\\').LastOrDefault();
                bool carryout = false;
                foreach (AcadDocument af in DBFunction.app.Documents)
                {
                    // The match is by substring, so the first open document whose name contains
                    // the file name is activated.
                    if (af.Name.Contains(docname))
                    {
                        af.Activate();
                        carryout = true;
                        break;
                    }
                }

                if (carryout)
                {
                    foreach (var item in resultLocation)
                    {
                        handles.AddRange(item.Handles);
                    }

                    try
                    {
                        AcadDocument acd = DBFunction.app.ActiveDocument;
                        // When GRIPOBJLIMIT is below the number of handles, it is raised to the
                        // count plus two so grips can show on every entity selected.
                        dynamic vr = acd.GetVariable("GRIPOBJLIMIT");
                        if ((double)vr < handles.Count)
                            DBFunction.app.ActiveDocument.SetVariable("GRIPOBJLIMIT", handles.Count + 2);
                        // The handles must be stored in IPCServer.transfer before LocationMethod
                        // is sent, because that command is what acts on them inside CAD.
                        IPCServer.transfer.SetInteropData(handles);
                        DBFunction.app.ActiveDocument.SendCommand("LocationMethod\n");
                    }
                    catch (Exception ex)
                    {
                        StaticHelper.LogException(ex, "【CAD】", EventLogEntryType.Information);
                    }
                }
                else
                {
                    string title = "提示";
                    string text = string.Format("文件{0}未加载,请先打开该改文件！", docname);
                    NoticeBox.ShowBox(title, text, null);
                }
            }
            else
            {
                ShowNotice("未连接到CAD程序");
            }
        }

        /// <summary>
        /// Highlights the given handles in the active document only, without switching documents.
        /// Unlike the other overload, it does nothing when CAD is not quiescent instead of calling
        /// CancleCommand.
        /// </summary>
        public static void func_Location(List<string> handles)
        {
            if (DBFunction.app != null)
            {
                if (DBFunction.app.GetAcadState().IsQuiescent)
                {
                    var YYXY = DBFunction.app.WindowState == AcWindowState.acMin;
                    if (YYXY == true)
                        DBFunction.app.WindowState = AcWindowState.acNorm;
                    Interaction.AppActivate(DBFunction.app.Caption);

                    // The handles are copied into a new list, and that copy is what gets passed on
                    // to IPCServer.transfer.
                    var os = handles.ToList();
                    try
                    {
                        AcadDocument acd = DBFunction.app.ActiveDocument;
                        dynamic vr = acd.GetVariable("GRIPOBJLIMIT");
                        if ((double)vr < os.Count)
                            DBFunction.app.ActiveDocument.SetVariable("GRIPOBJLIMIT", os.Count + 2);
                        IPCServer.transfer.SetInteropData(os);
                        DBFunction.app.ActiveDocument.SendCommand("LocationMethod\n");
                    }
                    catch (Exception ex)
                    {
                        StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                    }
                }
            }
            else
            {
                ShowNotice("未连接到CAD程序");
            }
        }

        /// <summary>
        /// Lets the user pick TEXT and MTEXT entities and builds a DefineGridTable whose columns
        /// and rows come from the entities' bounding boxes. It returns null when the mode is not
        /// TEXT, when the user cancels, when CAD is not connected, or when any exception occurs.
        /// With yellowMarker set, each picked entity is passed to MarkEntity with the configured
        /// text colour.
        /// </summary>
        public static DefineGridTable func_GetText(Form thisf, DBSortMode CADMode, bool yellowMarker = false)
        {
            AcadAcCmColor color = null;
            try
            {
                color = DBFunction.app?.GetInterfaceObject(ColorVersion) as AcadAcCmColor;//获取图层颜色
                color?.SetRGB(DefineAttribute.colorattr.textColor.color_R, DefineAttribute.colorattr.textColor.color_G, DefineAttribute.colorattr.textColor.color_B);//修改颜色

                if (CADMode == DBSortMode.TEXT)
                {
                    if (DBFunction.app != null)
                    {
                        bool isCancle = CancleCommand();
                        if (!isCancle)
                        {
                            return null;
                        }
                        if (DBFunction.app.WindowState == AcWindowState.acMin)
                            DBFunction.app.WindowState = AcWindowState.acNorm;
                        Interaction.AppActivate(DBFunction.app.Caption);
                        AcadSelectionSet acadSelectionSet = DBFunction.app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                        List<short> FilterType = new List<short>();
                        List<dynamic> FilterData = new List<dynamic>();
                        FilterType.Add(-4);
                        FilterData.Add("<OR"); // 或查询
                        FilterType.Add(0);
                        FilterData.Add("TEXT");
                        FilterType.Add(0);
                        FilterData.Add("MTEXT");
                        FilterType.Add(-4);
                        FilterData.Add("OR>");

                        acadSelectionSet.SelectOnScreen(FilterType.ToArray(), FilterData.ToArray());
                        thisf.Visible = true;
                        thisf.Focus();

                        List<ExtendText> extendTexts = new List<ExtendText>();
                        DefineGridTable defineGrid = new DefineGridTable() { Columns = new List<DefineGridTable.DefineColumn>(), Rows = new List<DefineGridTable.DefineRow>() };
                        // Column indexes are given out in the order columns are first found, not
                        // sorted by x.
                        int colid = 0;
                        foreach (AcadEntity entity in acadSelectionSet)
                        {
                            if (yellowMarker) MarkEntity(entity, color);
                            var minPoint = default(object);
                            var maxPoint = default(object);
                            entity.GetBoundingBox(out minPoint, out maxPoint);
                            double min_x = (minPoint as double[])[0];
                            double min_y = (minPoint as double[])[1];
                            double max_x = (maxPoint as double[])[0];
                            double max_y = (maxPoint as double[])[1];
                            // An entity joins the first column whose [min_x, max_x) range contains
                            // its left edge; otherwise it opens a new column with the next index.
                            var findColumn = defineGrid.Columns.FirstOrDefault(p => min_x >= p.min_x && min_x < p.max_x);
                            if (findColumn == null)
                            {
                                findColumn = new DefineGridTable.DefineColumn()
                                {
                                    ColumnIndex = colid,
                                    min_x = min_x,
                                    max_x = max_x
                                };
                                ++colid;
                                defineGrid.Columns.Add(findColumn);
                            }
                            else
                            {
                                // A matching column takes over the range of a wider entity. For
                                // example, a column spanning x 10–50 that meets a text from 20 to
                                // 80 becomes 20–80, so later texts starting up to x 80 also join
                                // it.
                                if (Math.Abs(findColumn.max_x - findColumn.min_x) < Math.Abs(max_x - min_x))
                                {
                                    findColumn.min_x = min_x;
                                    findColumn.max_x = max_x;
                                }
                            }
                            // Rows are grouped the same way by bottom edge, but a row's y range is
                            // never widened after it is created.
                            var findRow = defineGrid.Rows.FirstOrDefault(p => min_y >= p.min_y && min_y < p.max_y);
                            if (findRow == null)
                            {
                                findRow = new DefineGridTable.DefineRow()
                                {
                                    Cells = new List<DefineGridTable.DefineCell>(),
                                    min_y = min_y,
                                    max_y = max_y
                                };
                                defineGrid.Rows.Add(findRow);
                            }
                            DefineGridTable.DefineCell defineCell = null;
                            // TEXT and MTEXT both give their string trimmed of tabs, newlines and
                            // spaces at both ends, tagged with the column index found above.
                            if (entity is AcadText)
                            {
                                defineCell = new DefineGridTable.DefineCell()
                                {
                                    ColumnIndex = findColumn.ColumnIndex,
                                    Value = (entity as AcadText).TextString.Trim(new char[]
                                {
                                    '\t',
                                    '\n',
                                    ' '
                                })
                                };
                            }
                            else
                            {
                                if (entity is AcadMText)
                                {
                                    defineCell = new DefineGridTable.DefineCell()
                                    {
                                        ColumnIndex = findColumn.ColumnIndex,
                                        Value = (entity as AcadMText).TextString.Trim(new char[]
                                    {
                                    '\t',
                                    '\n',
                                    ' '
                                    })
                                    };
                                }
                            }
                            if (defineCell != null) findRow.Cells.Add(defineCell);
                        }
                        // Update redraws the application so any marker colours applied in the loop
                        // become visible before the selection set is removed.
                        DBFunction.app.Update();
                        acadSelectionSet.Delete();
                        return defineGrid;
                    }
                    else
                    {
                        ShowNotice("未连接到CAD程序");
                    }
                }
                return null;
            }
            catch (Exception exception)
            {
                StaticHelper.LogException(exception, "【CAD】", EventLogEntryType.Information);
                return null;
            }
            finally
            {
                try
                {
                    color?.Delete();
                }
                catch (Exception exception)
                {
                    StaticHelper.LogException(exception, "【CAD】", EventLogEntryType.Information);
                }
            }
        }

        /// <summary>
        /// Lets the user pick TEXT and MTEXT entities and returns their strings in selection order
        /// with each "%%%" replaced by a single "%". It returns null when CAD is busy or not
        /// connected, and an empty list when nothing is picked.
        /// </summary>
        public static List<string> func_GetText()
        {
            if (DBFunction.app != null)
            {
                if (DBFunction.app.GetAcadState().IsQuiescent)
                {
                    var YYXY = DBFunction.app.WindowState == AcWindowState.acMin;
                    if (YYXY == true)
                        DBFunction.app.WindowState = AcWindowState.acNorm;
                    Interaction.AppActivate(DBFunction.app.Caption);

                    AcadSelectionSet acadSelectionSet = DBFunction.app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                    DBFunction.app.ActiveDocument.Utility.Prompt("请选择参照图元 ");
                    // The two lists are index-paired: -4 goes with the OR brackets and 0 with the
                    // entity type names, giving the same TEXT-or-MTEXT filter as the grid reader.
                    List<short> FilterType = new List<short>
                {
                    -4,
                    0,
                    0,
                    -4
                };
                    List<dynamic> FilterData = new List<dynamic>
                {
                    "<OR",
                    "TEXT",
                    "MTEXT",
                    "OR>"
                };

                    acadSelectionSet.SelectOnScreen(FilterType.ToArray(), FilterData.ToArray());
                    List<string> list = new List<string>();
                    // Entity types other than TEXT and MTEXT are skipped, though the filter should
                    // already have excluded them.
                    if (acadSelectionSet.Count > 0)
                    {
                        foreach (AcadEntity entity in acadSelectionSet)
                        {
                            if (entity is AcadText)
                            {
                                list.Add((entity as AcadText).TextString.Replace("%%%", "%"));
                            }
                            else
                            {
                                if (entity is AcadMText)
                                {
                                    list.Add((entity as AcadMText).TextString.Replace("%%%", "%"));
                                }
                            }
                        }
                    }
                    // The temporary selection set is deleted before returning so that its GUID
                    // name is not left behind in the document.
                    acadSelectionSet.Delete();
                    return list;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                ShowNotice("未连接到CAD程序");
                return null;
            }

        }

        /// <summary>
        /// 用颜色标记已读取的图元
        /// </summary>
        static void MarkEntity(AcadEntity entity, AcadAcCmColor color)
        {
            entity.TrueColor = color;
        }

        /// <summary>
        /// 提示用户（如未连接到CAD程序）
        /// </summary>
        static void ShowNotice(string msg)
        {
            NoticeBox.ShowBox(msg);
        }
    }
}
