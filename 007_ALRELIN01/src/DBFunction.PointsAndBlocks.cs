/*
 * Wraps COM automation of the running drawing application for the tray estimator. Every
 * interactive entry point follows the same order: check that app is connected, call CancleCommand
 * and stop if it returns false, restore and activate the drawing window, and then work on the
 * active document. On-screen picks go through a GUID-named selection set that is deleted
 * afterwards. Tray picks return entity handles, view queries read the VIEWCTR, VIEWSIZE and
 * SCREENSIZE system variables, and marker placement inserts a scaled, coloured block whose
 * attributes carry the quantity, name and spec text. The layer routine turns off every layer the
 * user did not pick.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

using AutoCAD;
using CADLocation;
using System.Data.SQLite;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
namespace ALRELIN._0._1
{
    public static partial class DBFunction
    {
        /// <summary>
        /// 获取桥架线
        /// </summary>
        public static List<string> func_GetCheckLine(ref string a)
        {
            // Clears the out parameter first, so callers see an empty string unless a pick lands
            // on a foreign layer.
            a = "";
            if (app != null)
            {
                bool canaccess = CancleCommand();
                if (!canaccess)
                {
                    return null;
                }

                // A minimised window cannot take an on-screen pick, so it is restored and brought
                // to the front before selecting.
                if (app.WindowState == AcWindowState.acMin)
                    app.WindowState = AcWindowState.acNorm;
                Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                var doc = app.ActiveDocument;
                // A fresh GUID name means the new set cannot clash with an existing selection set
                // of the same name.
                var sslocator = doc.SelectionSets.Add(Guid.NewGuid().ToString());

                // Builds a DXF filter that uses group code -4 for the grouping operators and 0 for
                // the entity type, so only LINE or LWPOLYLINE objects can be picked.
                List<object> ss1 = new List<object>();
                List<short> fc = new List<short>();
                fc.Add(-4);
                ss1.Add("<OR");
                fc.Add(0);
                ss1.Add("LINE");
                fc.Add(0);
                ss1.Add("LWPOLYLINE");
                fc.Add(-4);
                ss1.Add("OR>");
                sslocator.SelectOnScreen(fc.ToArray(), ss1.ToArray());
                List<string> handles = new List<string>();
                if (sslocator.Count > 0)
                {
                    // Only handles on the three CCZA tray layers are accepted. The first entity on
                    // any other layer stops the scan, reports that layer through the out parameter
                    // and returns null, discarding any handles gathered so far.
                    foreach (AcadEntity pointobj in sslocator)
                    {
                        if (pointobj.Layer == "CCZA普通桥架图层" || pointobj.Layer == "CCZA消防桥架图层" || pointobj.Layer == "CCZA弱电桥架图层")
                        {
                            handles.Add(pointobj.Handle);
                        }
                        else
                        {
                            a = pointobj.Layer;
                            sslocator.Delete();
                            return null;
                        }
                    }

                    sslocator.Delete();

                    return handles;
                }
                // An empty pick also returns null, but the out parameter stays empty, which lets
                // callers tell it apart from a wrong-layer pick.
                sslocator.Delete();

                return null;
            }
            else
            {
                PromptUser("未连接到CAD程序");
                return null;
            }
        }


        /// <summary>
        /// Passes the two points to WMMath.Rotation together with the sine and cosine of 60 degrees
        /// (about 0.866 and 0.5). The flag only swaps which point goes first.
        /// </summary>
        public static double[] GetPoint(double[] p1, double[] p2,bool flag)
        {
            
            double angle = Math.PI / 3.0;
            double s1 = Math.Sin(angle);
            double c1 = Math.Cos(angle);
        
            if (flag)
            {
                return WMMath.Rotation(p1, p2, s1, c1);
            }
            else { 
                return WMMath.Rotation(p2, p1, s1, c1);
            }
        }

        public static AcadLine DrawLine(AcadModelSpace space, double[] startpoint, double[] endpoint)
        {
            return space.AddLine(startpoint, endpoint);
        }


        /// <summary>
        /// Computes the visible model-space rectangle. VIEWSIZE is the view height in drawing
        /// units, and the width follows the screen's pixel aspect. For example, a height of 100 on
        /// a 1600 by 900 screen gives a width of about 177.78, so the corners lie 88.89 left and
        /// right of the centre and 50 above and below it.
        /// </summary>
        public static object[] func_GetCenter(bool drawpoint = true)
        {
            // Refreshes the application before the view variables are read.
            app.Update();
            object[] objs;

            double[] point2 = app.ActiveDocument.GetVariable("VIEWCTR") as double[];
            var height = (double)app.ActiveDocument.GetVariable("VIEWSIZE");
            double[] size = app.ActiveDocument.GetVariable("SCREENSIZE") as double[];
            double width = height * (size[0] / size[1]);
            double[] point3 = new double[3] { point2[0] - width / 2, point2[1] - height / 2, 0 };
            double[] point1 = new double[3] { point2[0] + width / 2, point2[1] + height / 2, 0 };
            // The marker block is inserted at the view centre only when drawpoint is true.
            if (drawpoint)
            {
                AcadModelSpace space = app.ActiveDocument.ModelSpace;

                AcadBlockReference blockobj = space.InsertBlock(new double[3]{ point2[ 0],point2[ 1],0 }, "CCZA点个数专用图块",1,1,1, 0, null);
                blockobj.Layer = "CCZA点击个数专用图层";
            }
            // Returns the lower-left corner, then the upper-right corner, then the centre, with Z
            // forced to 0 on both corners.
            objs = new object[3] { point3, point1, point2 };
            return objs;
        }
        /// <summary>
        /// Draws seven shapes once: five lightweight polylines and two circles of radius 50. Then,
        /// on each pass, it rebuilds their coordinates shifted 2 units further along X, reusing the
        /// same entities by setting Coordinates and Center rather than adding new ones.
        /// </summary>
        public static void func_FunTest()
        {
            AcadModelSpace space = app.ActiveDocument.ModelSpace;

            double[] pointA = new double[] { 100, 100, 0, 100, 0, 300, 600, 300, 600, 100, 500, 100 };
            double[] pointB = new double[] { 200, 100, 400, 100 };
            double[] point2 = new double[] { 150, 100, 0 };
            double[] point3 = new double[] { 450, 100, 0 };

            double[] line3Coords = new double[] { 75, 175, 75, 225, 175, 225, 175, 175, 75, 175 };
            double[] line4Coords = new double[] { 250, 175, 250, 225, 350, 225, 350, 175, 250, 175 };
            double[] line5Coords = new double[] { 425, 175, 425, 225, 525, 225, 525, 175, 425, 175 };
            AcadLWPolyline xline = null;
            AcadLWPolyline yline = null;
            AcadLWPolyline vline = null;
            AcadLWPolyline line4 = null;
            AcadLWPolyline line5 = null;
            AcadCircle ss = null;
            AcadCircle ss1 = null;
            int i = 0;
            while (true)
            {
                i += 2;

                // Lightweight polyline coordinates are flat X,Y pairs, so only the even indices
                // (the X values) are shifted by i.
                pointA = new double[] { 0, 100, 0, 100, 0, 300, 0, 300, 0, 100, 0, 100 };

                pointA[0] = 100 + i;
                pointA[2] = i;
                pointA[4] = i;
                pointA[6] = 600 + i;
                pointA[8] = 600 + i;
                pointA[10] = 500 + i;
                pointB = new double[] { 200 + i, 100, 400 + i, 100 };
                line3Coords = new double[] { 0, 175, 0, 250, 0, 250, 0, 175, 0, 175 };

                line3Coords[0] = 75 + i;
                line3Coords[2] = 75 + i;
                line3Coords[4] = 175 + i;
                line3Coords[6] = 175 + i;
                line3Coords[8] = 75 + i;

                line4Coords = new double[] { 0, 175, 0, 250, 0, 250, 0, 175, 0, 175 };
                line4Coords[0] = 250 + i;
                line4Coords[2] = 250 + i;
                line4Coords[4] = 350 + i;
                line4Coords[6] = 350 + i;
                line4Coords[8] = 250 + i;

                line5Coords = new double[] { 0, 175, 0, 250, 0, 250, 0, 175, 0, 175 };
                line5Coords[0] = 425 + i;
                line5Coords[2] = 425 + i;
                line5Coords[4] = 525 + i;
                line5Coords[6] = 525 + i;
                line5Coords[8] = 425 + i;
                point2 = new double[3];
                point2[0] = 150 + i;
                point2[1] = 100;

                point3 = new double[3];
                point3[0] = 450 + i;
                point3[1] = 100;
                if (xline == null)
                {

                    xline = space.AddLightWeightPolyline(pointA);
                    yline = space.AddLightWeightPolyline(pointB);
                    vline = space.AddLightWeightPolyline(line3Coords);
                    line4 = space.AddLightWeightPolyline(line4Coords);
                    line5 = space.AddLightWeightPolyline(line5Coords);
                    ss = space.AddCircle(point2, 50);
                    ss1 = space.AddCircle(point3, 50);
                }
                else
                {
                    xline.Coordinates = pointA;
                    yline.Coordinates = pointB;
                    vline.Coordinates = line3Coords;
                    line4.Coordinates = line4Coords;
                    line5.Coordinates = line5Coords;
                    ss.Center = point2;
                    ss1.Center = point3;
                }



                app.Update();
            }

        }
        /// <summary>
        /// 获取中心位置
        /// </summary>
        public static double[] GetCenter()
        {
            try
            {
                if (app != null)
                {
                    app.Update();

                    bool canaccess = CancleCommand();
                    if (!canaccess)
                    {
                        return null;
                    }
                    double[] point2 = app.ActiveDocument.GetVariable("VIEWCTR") as double[];

                    return point2;
                }
            }
            catch (Exception e)
            {
                StaticHelper.LogException(e, null, EventLogEntryType.Warning);
            }
            return null;
        }


        /// <summary>
        /// Places a manual-entry marker block on a grid. The step's Index_X and Index_Y are
        /// multiplied by 500 drawing units times BlockScale and added to its X and Y. For example,
        /// X = 0, Index_X = 2 and BlockScale = 1.5 give x = 1500.
        /// </summary>
        public static DBResult func_AddBlockToCenter(string Name, string spec, string text, string number, string unit, Step step) {

            try
            {
                if (app != null)
                {
                    bool canaccess = CancleCommand();
                    if (!canaccess)
                    {
                        // A refused command yields a failure result, unlike the appnull state used
                        // for a missing connection or an exception.
                        var Fail = new DBResult();
                        Fail.state = DBResultState.failure;
                        return Fail;
                    }
                    double x = step.X+step.Index_X * 500 * DefineAttribute.dfattr.BlockScale;
                    double y = step.Y+step.Index_Y * 500 * DefineAttribute.dfattr.BlockScale;
                    AcadDocument doc = app.ActiveDocument;
                    var space = doc.ModelSpace;

                    // XData group codes 1001 (application name) and 1000 (string). The block's own
                    // handle is written into both slots.
                    short[] fc = new short[2] { 1001, 1000 };
                    object[] es = new object[2];
                    // The colour object comes from GetInterfaceObject using ColorVersion and is
                    // filled from the configured block RGB before being assigned as the block's
                    // TrueColor.
                    var color = app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;
                    color.SetRGB(DefineAttribute.colorattr.cblockColor.color_R, DefineAttribute.colorattr.cblockColor.color_G, DefineAttribute.colorattr.cblockColor.color_B);
                    AcadBlockReference blockobj = space.InsertBlock(new double[3] { x, y, 0 }, "CCZA手动输入标记图块", DefineAttribute.dfattr.BlockScale, DefineAttribute.dfattr.BlockScale, DefineAttribute.dfattr.BlockScale, DefineAttribute.dfattr.Roation, null);
                    blockobj.TrueColor = color;
                    
                    es[0] = blockobj.Handle;
                    es[1] = blockobj.Handle;

                    blockobj.SetXData(fc, es);
                    List<string> handles = new List<string>();
                    // Attribute tags are matched exactly. Any tag outside the quantity, name and
                    // spec cases is left untouched.
                    if (blockobj.HasAttributes)
                    {
                        object[] objs = (object[])blockobj.GetAttributes();

                        for (int j = 0; j < objs.Length; j++)
                        {
                            var obj = (AcadAttributeReference)objs[j];
                            switch (obj.TagString)
                            {
                                case "数量":
                                    obj.TextString = number;
                                    break;
                                case "名称":
                                    obj.TextString = Name != null ? Name.ToString() : "";
                                    break;
                                case "材质及规格":
                                    // The spec and extra text are joined with a colon. A null spec
                                    // with text "A" gives ":A", a spec "S" with null text gives
                                    // "S", and both null give an empty string.
                                    string ss = "";
                                    if (spec != null) ss = spec.ToString();
                                    if (text != null) ss += ":" + text.ToString();
                                    obj.TextString = ss;
                                    break;
                                default:
                                    break;
                            }

                        }

                    }
                    MoveStepRight(step);

                    // The colour object is deleted only after it has been applied to the block.
                    color.Delete();
                    handles.Add(blockobj.Handle);

                    app.Update();
                    // The result carries the active document's name, the single new handle and the
                    // quantity string as Result.
                    return new DBResult() { DocumentName = app.ActiveDocument.Name, Handles = handles, state = DBResultState.ok, Result = number };
                }
                return new DBResult() { state = DBResultState.appnull };
            }
            catch (Exception e)
            {
                StaticHelper.LogException(e, "【CAD】", EventLogEntryType.Information);
                // Any exception is logged and reported as appnull, the same state returned when
                // there is no connection.
                return new DBResult() { state = DBResultState.appnull };
            }

        }


        /// <summary>
        /// 布置点移到下一格（右边一格），下一个标记图块不与已放的重叠
        /// </summary>
        static void MoveStepRight(Step step)
        {
            step.Index_X++;
        }

        /// <summary>
        /// Lets the user pick one non-tray line or polyline to supplement the estimate. It returns
        /// the first entity in the selection, or null when the pick is empty, refused or
        /// unconnected.
        /// </summary>
        public static AcadEntity func_GetReplenishObj()
        {
            if (app != null)
            {
                bool canaccess = CancleCommand();
                if (!canaccess)
                {
                    return null;
                }
                
                bool result = app.WindowState == AcWindowState.acMin;
                if (result) app.WindowState = AcWindowState.acNorm;
                Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                var doc = app.ActiveDocument;
                var sslocator = doc.SelectionSets.Add(Guid.NewGuid().ToString());

                List<object> ss1 = new List<object>();
                List<short> fc = new List<short>();
                fc.Add(-4);
                ss1.Add("<OR");
                fc.Add(0);
                ss1.Add("LINE");
                fc.Add(0);
                ss1.Add("LWPOLYLINE");
                fc.Add(-4);
                ss1.Add("OR>");
                // Adds a NOT clause on group code 8 (layer name) with the wildcard *CCZA*, so
                // lines and polylines on any CCZA layer cannot be selected.
                fc.Add(-4);
                ss1.Add("<NOT");
                fc.Add(8);
                ss1.Add("*CCZA*");
                fc.Add(-4);
                ss1.Add("NOT>");
                sslocator.SelectOnScreen(fc.ToArray(), ss1.ToArray());
                AcadEntity pointobj = null;
                if (sslocator.Count > 0)
                    pointobj = sslocator.Item(0);
                // Deleting the selection set removes only the set itself, so the returned entity
                // remains in the drawing.
                sslocator.Delete();
                return pointobj;
            }
            else
            {
                PromptUser("未连接到CAD程序");
                return null;
            }
        }
        /// <summary>
        /// 隐藏图层
        /// </summary>
        public static void func_HideLayer(bool inall)
        {


            try
            {
                if (app != null)
                {
                    bool canaccess = CancleCommand();
                    if (!canaccess)
                    {
                        return;
                    }
                    // Does nothing while the application is busy (not quiescent), because layer
                    // changes are attempted only when it is idle.
                    if (!app.GetAcadState().IsQuiescent)
                        return;
                    if (app.WindowState == AcWindowState.acMin)
                        app.WindowState = AcWindowState.acNorm;

                    Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    var doc = app.ActiveDocument;
                    var sslocator = doc.SelectionSets.Add(Guid.NewGuid().ToString());


                    // Passing Missing.Value for both filter arguments leaves the pick unfiltered,
                    // so objects of any type on any layer count.
                    sslocator.SelectOnScreen(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    try
                    {
                        // Layer names are collected trimmed of surrounding spaces, and repeats are
                        // harmless because the list is only checked with Contains.
                        List<string> layers = new List<string>();
                        foreach (AcadEntity pointobj in sslocator)
                        {

                            layers.Add(pointobj.Layer.Trim());
                        }

                        foreach (AcadLayer pi in doc.Layers)
                        {
                            // The document layer's name is trimmed before the lookup, as the
                            // picked names are.
                            if (layers.Contains(pi.Name.Trim())) continue;

                            pi.LayerOn = false;
                        }

                        sslocator.Delete();
                    }
                    catch (Exception e)
                    {
                        // A failure while collecting names or switching layers is logged, and the
                        // selection set is still deleted in a nested try, so the set is not left
                        // behind in the document.
                        StaticHelper.LogException(e, "【CAD】", EventLogEntryType.Information);
                        try
                        {
                            sslocator.Delete();
                        }
                        catch (Exception e1)
                        {
                            e1.Data.Remove(e1.Data.Count - 1);
                        }
                    }
                }
                else
                {
                    PromptUser("未连接到CAD程序");
                }
            }
            catch (Exception e)
            {
                // The outer handler logs failures from the connection, activation or selection
                // steps at Information level.
                StaticHelper.LogException(e, "【CAD】", EventLogEntryType.Information);
            }

        }

    }
}
