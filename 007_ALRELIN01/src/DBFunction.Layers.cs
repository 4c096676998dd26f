/*
 * Drives a running CAD session through its COM object model, working on the active document of the
 * shared app object. Most methods follow the same gate: check app, often call CancleCommand and
 * stop when it returns false, restore a minimised window and bring it to the front, then touch
 * layers, selection sets or entities. Failures are logged through StaticHelper.LogException rather than
 * thrown. Floor outlines are lightweight polylines on the floor layer: func_GetDectectedAera draws
 * one from user clicks, func_UpdateLayerData tags outlines by handle with floor XData, and
 * func_FindText uses their bounding boxes to collect matching text. Selection sets get GUID names
 * and are deleted after use, with func_ClearSelection as the recovery path when creating them
 * fails.
 */
using AutoCAD;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Transfer;
using CADLocation;
using System.Runtime.InteropServices;
using System.Reflection;



namespace ALRELIN._0._1
{
    public static partial class DBFunction
    {
        /// <summary>
        /// When enabled is true each named marker layer is turned off, frozen and locked; when
        /// false it is turned on, thawed and unlocked. Layers already in the requested on/off state
        /// are left untouched, including their freeze and lock flags.
        /// </summary>
        public static void func_CloseDefineLayer(bool enabled)
        {
            try
            {
                if (app != null)
                {
                    // Nothing is changed when CancleCommand returns false.
                    if (!CancleCommand())
                    {
                        return;
                    }
                    List<string> layerNames = new List<string>
                        {
                            "CCZA量取长度专用图层",
                            "CCZA量取面积专用图层",
                            "CCZA拾取长度专用图层",
                            "CCZA拾取面积专用图层",
                            "CCZA点击个数专用图层",
                            "CCZA普通桥架图层",
                            "CCZA消防桥架图层",
                            "CCZA弱电桥架图层",
                            "CCZA电缆沟图层",
                            "CCZA文字标记图层",
                            "CCZA图块识别专用图层",
                            "CCZA图块识别替换图层",
                            "CCZA配电箱专用图层",
                            "CCZA界面输入专用图层"
                    };
                    foreach (string text in layerNames)
                    {
                        // Each layer has its own try, so a name missing from the drawing (which
                        // makes Layers.Item throw) is logged and the loop carries on with the
                        // remaining names.
                        try
                        {
                            // flag is true when LayerOn already equals the target value !enabled;
                            // for example, enabled = true and the layer is already off.
                            bool flag = app.ActiveDocument.Layers.Item(text).LayerOn == !enabled;
                            if (!flag)
                            {
                                app.ActiveDocument.Layers.Item(text).LayerOn = !enabled;
                                app.ActiveDocument.Layers.Item(text).Freeze = enabled;
                                app.ActiveDocument.Layers.Item(text).Lock = enabled;
                            }
                        }
                        catch (Exception ex)
                        {
                            StaticHelper.LogException(ex, "【CAD】");
                        }
                    }
                    // Redraws once after all layers have been changed, not once per layer.
                    app.Update();
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, "【CAD】");
            }
        }




        /// <summary>
        /// Collects entities whose group 1 text matches text, skipping anything on a layer whose
        /// name contains CCZA. The search scope is chosen in order: first inside the bounding box
        /// of every floor outline, when any exist and ignoreFloors is false; otherwise inside
        /// polygon when given; and finally the whole drawing. Returns an empty list on empty text,
        /// on no connection or on failure.
        /// </summary>
        public static List<AcadEntity> func_FindText(string text, DBMatchMode matchMode, List<double> polygon = null, bool ignoreFloors = false)
        {
            List<AcadEntity> list = new List<AcadEntity>();
            try
            {
                if (app != null)
                {
                    if (!CancleCommand())
                    {
                        return list;
                    }
                    // An empty search string yields an empty list without creating any selection
                    // sets.
                    if (string.IsNullOrEmpty(text))
                    {
                        return list;
                    }
                    // The window is restored and activated because the selection and zoom calls
                    // below act on the CAD view.
                    if (app.WindowState == AcWindowState.acMin)
                    {
                        app.WindowState = AcWindowState.acNorm;
                    }
                    Interaction.AppActivate(app.Caption);
                    AcadDocument activeDocument = app.ActiveDocument;
                    // The loop normally runs once and breaks. It repeats only when adding one of
                    // the two selection sets throws; func_ClearSelection then deletes every
                    // selection set in the document, so a full set collection does not end the
                    // search.
                    for (; ; )
                    {
                        try
                        {
                            // Random GUID names keep these sets from clashing with any existing
                            // named set; both are deleted before the loop breaks when the search
                            // completes.
                            AcadSelectionSet acadSelectionSet = activeDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                            AcadSelectionSet textSelectionSet = activeDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                            try
                            {
                                // list2 holds DXF group codes and list3 the matching values. The
                                // two lists are passed side by side as a selection filter, so
                                // their entries must stay paired by index.
                                List<short> list2 = new List<short>();
                                List<object> list3 = new List<object>();
                                // Filter: entity type (0) = LWPOLYLINE and layer (8) = the floor
                                // layer, which selects every floor outline in the drawing.
                                list2.Add(0);
                                list3.Add("LWPOLYLINE");
                                list2.Add(8);
                                list3.Add("CCZA楼层专用图层");
                                acadSelectionSet.Select(AcSelect.acSelectionSetAll, null, null, list2.ToArray(), list3.ToArray());
                                // Both lists are reused for the text filter, so they are emptied
                                // after the outline selection.
                                list2.Clear();
                                list3.Clear();
                                switch (matchMode)
                                {
                                    case DBMatchMode.ModeLike:
                                        list2.Add(1);
                                        // A backtick escapes the AutoCAD wildcard characters [, ],
                                        // comma and #, so they match literally. The surrounding
                                        // asterisks make this a contains match; for example, text
                                        // "A#1" becomes "*A`#1*".
                                        list3.Add("*" + text.Replace("[", "`[").Replace("]", "`]").Replace(",", "`,").Replace("#", "`#") + "*");
                                        break;

                                    case DBMatchMode.ModeAll:
                                        list2.Add(1);
                                        // Uses the same escaping without asterisks, so the whole
                                        // group 1 value must match.
                                        list3.Add(text.Replace("[", "`[").Replace("]", "`]").Replace(",", "`,").Replace("#", "`#"));
                                        break;

                                    // Any other mode adds no group 1 test, so only the layer
                                    // exclusion below filters the entities.
                                    default:
                                        break;
                                }
                                // The -4 "<NOT" … "NOT>" pair wraps the layer pattern *CCZA*,
                                // excluding entities on any layer whose name contains CCZA and
                                // keeping the tool's own markers out of the results.
                                list2.Add(-4);
                                list3.Add("<NOT");
                                list2.Add(8);
                                list3.Add("*CCZA*");
                                list2.Add(-4);
                                list3.Add("NOT>");
                                // Emptying the outline set forces the polygon or whole-drawing
                                // branch.
                                if (ignoreFloors)
                                {
                                    acadSelectionSet.Clear();
                                }
                                if (acadSelectionSet.Count > 0)
                                {
                                    // Zooming to extents before polygon selection makes the whole
                                    // drawing visible, since crossing-polygon selection only picks
                                    // up objects on screen. ZoomPrevious restores the view
                                    // afterwards.
                                    app.ZoomExtents();
                                    IEnumerator enumerator = acadSelectionSet.GetEnumerator();
                                    try
                                    {
                                        while (enumerator.MoveNext())
                                        {
                                            AcadEntity acadEntity = (AcadEntity)enumerator.Current;
                                            object obj2 = null;
                                            object obj3 = null;
                                            // GetBoundingBox returns the lower-left and
                                            // upper-right corners as boxed double arrays.
                                            acadEntity.GetBoundingBox(out obj2, out obj3);
                                            double[] array = obj2 as double[];
                                            double[] array2 = obj3 as double[];
                                            // The box becomes a closed 3D ring of five points that
                                            // starts at the top-left corner and ends on it again.
                                            // With corners (0,0) and (10,5), the points are (0,5),
                                            // (0,0), (10,0), (10,5), (0,5), all at z = 0.
                                            List<double> boundary = new List<double>
                                                {
                                                    array[0],
                                                    array2[1],
                                                    0.0,
                                                    array[0],
                                                    array[1],
                                                    0.0,
                                                    array2[0],
                                                    array[1],
                                                    0.0,
                                                    array2[0],
                                                    array2[1],
                                                    0.0,
                                                    array[0],
                                                    array2[1],
                                                    0.0
                                                };
                                            if (boundary != null)
                                            {
                                                try
                                                {
                                                    // A failed polygon selection for one outline is
                                                    // logged, and that outline contributes whatever the
                                                    // set already holds.
                                                    textSelectionSet.SelectByPolygon(AcSelect.acSelectionSetCrossingPolygon, boundary.ToArray(), list2.ToArray(), list3.ToArray());
                                                }
                                                catch (Exception ex)
                                                {
                                                    StaticHelper.LogException(ex, "【CAD】");
                                                }
                                            }
                                            // Every entity in the text set that is not yet in
                                            // the result is copied into it after each outline.
                                            IEnumerator enumerator2 = textSelectionSet.GetEnumerator();
                                            try
                                            {
                                                while (enumerator2.MoveNext())
                                                {
                                                    AcadEntity item = (AcadEntity)enumerator2.Current;
                                                    if (!list.Contains(item))
                                                    {
                                                        list.Add(item);
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                IDisposable disposable = enumerator2 as IDisposable;
                                                if (disposable != null)
                                                {
                                                    disposable.Dispose();
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        IDisposable disposable2 = enumerator as IDisposable;
                                        if (disposable2 != null)
                                        {
                                            disposable2.Dispose();
                                        }
                                    }
                                    app.ZoomPrevious();
                                }
                                else
                                {
                                    // With no outlines, polygon is passed as-is when given, so it
                                    // must be a flat list of x,y,z triples.
                                    if (polygon != null)
                                    {
                                        try
                                        {
                                            textSelectionSet.SelectByPolygon(AcSelect.acSelectionSetCrossingPolygon, polygon.ToArray(), list2.ToArray(), list3.ToArray());
                                        }
                                        catch (Exception ex2)
                                        {
                                            StaticHelper.LogException(ex2, "【CAD】");
                                        }
                                    }
                                    // Falls back to the whole drawing when the polygon found
                                    // nothing, the polygon selection failed, or polygon was null.
                                    if (textSelectionSet.Count == 0)
                                    {
                                        textSelectionSet.Select(AcSelect.acSelectionSetAll, null, null, list2.ToArray(), list3.ToArray());
                                    }
                                    foreach (AcadEntity item3 in textSelectionSet)
                                    {
                                        list.Add(item3);
                                    }
                                }
                            }
                            catch (Exception ex3)
                            {
                                StaticHelper.LogException(ex3, "【CAD】");
                            }
                            finally
                            {
                                try
                                {
                                    textSelectionSet.Delete();
                                    acadSelectionSet.Delete();
                                }
                                catch (Exception ex6)
                                {
                                    StaticHelper.LogException(ex6, "【CAD】");
                                }
                            }
                            break;
                        }


                        catch (Exception ex4)
                        {
                            StaticHelper.LogException(ex4, "【CAD】");
                            // Deleting all selection sets frees room before the loop retries
                            // creating the two sets.
                            func_ClearSelection();
                            continue;
                        }
                    }
                }
                else
                {
                    // PromptUser receives the not-connected message and the list is returned empty.
                    PromptUser("未连接到CAD程序");
                }
            }
            catch (Exception ex5)
            {
                StaticHelper.LogException(ex5, "【CAD】");
            }
            return list;
        }

        /// <summary>
        /// Lets the user pick entities on screen and turns off every layer they sit on. Each such
        /// layer is unlocked and thawed first, so it ends up off, unlocked and thawed.
        /// </summary>
        public static void func_HideLayer()
        {
            try
            {
                if (app != null)
                {
                    if(!CancleCommand()) { return; }
                    if (app.WindowState == AcWindowState.acMin)
                        app.WindowState = AcWindowState.acNorm;
                    Interaction.AppActivate(app.Caption);
                    AcadDocument doc = app.ActiveDocument;
                    AcadSelectionSet mySelectionSet = doc.SelectionSets.Add(Guid.NewGuid().ToString());
                    try
                    {
                    // SelectOnScreen waits for the user to finish picking in CAD. Missing.Value
                    // leaves both filter arguments unset, so any entity can be picked.
                    mySelectionSet.SelectOnScreen(Missing.Value, Missing.Value);
                    // Picking several entities on one layer just repeats the same settings on that
                    // layer.
                    foreach (AcadEntity item in mySelectionSet)
                    {
                        AcadLayer itemlayer = doc.Layers.Item(item.Layer);
                        if (itemlayer.Lock == true) itemlayer.Lock = false;
                        if (itemlayer.Freeze) itemlayer.Freeze = false;
                        itemlayer.LayerOn = false;
                    }
                    // The GUID-named set is removed, so repeated calls do not accumulate selection
                    // sets.
                    }
                    finally
                    {
                        mySelectionSet.Delete();
                    }
                }
                else
                {
                    PromptUser("未连接到CAD程序");
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, "【CAD】");

            }
        }

        /// <summary>
        /// Turns on every layer in the active document. Freeze and lock flags are not touched, so
        /// frozen layers stay frozen.
        /// </summary>
        public static void func_ShowLayer()
        {
            try
            {
                if (app != null)
                {
                    if (!CancleCommand())
                    {
                        return;
                    }
                    if (app.WindowState == AcWindowState.acMin)
                        app.WindowState = AcWindowState.acNorm;
                    Interaction.AppActivate(app.Caption);
                    AcadDocument activeDocument = app.ActiveDocument;
                    foreach (AcadLayer acadLayer in activeDocument.Layers)
                    {
                        if (!acadLayer.LayerOn)
                        {
                            acadLayer.LayerOn = true;

                        }

                    }
                }
                else
                {
                    string text = "未连接到CAD程序";
                    PromptUser(text);
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, "【CAD】");
            }
        }
           //清空所有的选择集
           public static void func_ClearSelection()
        {
            // Deletes every selection set in the active document, including ones created
            // elsewhere. num is always reset to i, so the inner loop keeps deleting the set at
            // index i while later sets shift down. With i = 0 and three sets, item 0 is deleted
            // three times and the outer loop ends with Count = 0. There is no try here, so a
            // failing Delete propagates to the caller.
            AcadDocument activeDocument = app.ActiveDocument;
            for (int i = 0; i < activeDocument.SelectionSets.Count; i++)
            {
                int num = i;
                while (true)
                {
                    AcadSelectionSet acadSelectionSet = activeDocument.SelectionSets.Item(num);
                    acadSelectionSet.Delete();
                    int num2 = i;
                    checked
                    {
                        num2--;
                        num = num2 + 1;
                        if (!(num < activeDocument.SelectionSets.Count))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes floor XData to each entity named in handles. Returns true whenever CAD is
        /// connected and quiescent, even if some or all handles failed. Returns false when not
        /// connected, when CAD is busy, or when an unexpected error occurs.
        /// </summary>
        public static bool func_UpdateLayerData(string floorCode, string floorName, string floorHeight, string floorElevation, List<string> handles)
        {
            try
            {
                if (app != null)
                {
                   // IsQuiescent is false while CAD is running a command; in that case nothing is
                   // written and false is returned without a message.
                   bool IsAvailable= app.GetAcadState().IsQuiescent;
                    if (IsAvailable)
                    {
                        if (app.WindowState == AcWindowState.acMin)
                            app.WindowState = AcWindowState.acNorm;
                        Interaction.AppActivate(app.Caption);
                        List<short> list = new List<short>();
                        List<object> list2 = new List<object>();
                        // XData layout: group 1001 registers the application name CCZA楼层数据,
                        // followed by four 1000 strings in the order code, name, height,
                        // elevation. Readers of this data depend on that order.
                        list.Add(1001);
                        list2.Add("CCZA楼层数据");
                        list.Add(1000);
                        list2.Add(floorCode);
                        list.Add(1000);
                        list2.Add(floorName);
                        list.Add(1000);
                        list2.Add(floorHeight);
                        list.Add(1000);
                        list2.Add(floorElevation);
                        
                        try
                        {
                            foreach (string text in handles)
                            {
                                // A handle that does not exist, or whose object is not an entity,
                                // is logged and skipped, so the other handles are still tagged.
                                try
                                {
                                    AcadObject acadObject = app.ActiveDocument.HandleToObject(text);
                                    checked
                                    {
                                        AcadEntity acadEntity = (AcadEntity)acadObject;

                                        // SetXData replaces any earlier data under the same
                                        // application name, so running again with new values
                                        // overwrites the old floor data.
                                        acadEntity.SetXData(list.ToArray(), list2.ToArray());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StaticHelper.LogException(ex, "【CAD】");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            StaticHelper.LogException(ex, "【CAD】");
                        }
                       
                     return true;
                    }
                 
                 }
                  else
                    {
                PromptUser("未连接到CAD程序");
                 }
            }
             
           catch (Exception ex)
           {
                StaticHelper.LogException(ex, "【CAD】");
            }
            return false;
        }

           /// <summary>
           /// Hides frm and starts the SplitLayer command in CAD, passing floor outline styling and
           /// the four floor values through IPCServer.transfer. result is never assigned after its
           /// declaration, so the method returns false on every path.
           /// </summary>
           public static bool func_AddLayer(Form frm,DataGridView dgv, Button btn, string floorcode, 
            string floorname, string floorheight, string floorelevation)
        {
            bool result = false;
            try
            {
                if (app != null)
                {
                   bool IsAvailable = app.GetAcadState().IsQuiescent;
                    if (IsAvailable)
                    {
                        if (app.WindowState == AcWindowState.acMin)
                            app.WindowState = AcWindowState.acNorm;
                        Interaction.AppActivate(app.Caption);
                           
                        try
                            {
                                // The form is hidden before the command is sent, so the user can
                                // work in the CAD window.
                                frm.Hide();


                            DescribeData mytransfer = new DescribeData();
                    // Outlines are styled for the floor layer with colour RGB 128,128,128.
                    mytransfer.Line = new DfAttr("CCZA楼层专用图层", new int[] {128, 128, 128},
                        DefineAttribute.dfattr.Scale);
                            // Floor values are packed in the same order func_UpdateLayerData
                            // writes them: code, name, height, elevation.
                            List<string> list = new List<string>();
                            list.Add(floorcode);
                            list.Add(floorname);
                            list.Add(floorheight);
                            list.Add(floorelevation);
                            mytransfer.Obj_Other = list;
                            // The XData application name matches the one func_UpdateLayerData
                            // registers, so outlines from either path carry the same tag.
                            mytransfer.XDataName = "CCZA楼层数据";

 
                            // The transfer data, form, grid and button are placed on IPCServer
                            // before SendCommand and left there after this method returns.
                            IPCServer.transfer.SetInteropData(mytransfer);
                            AcadApplication appobj = app;
                            IPCServer.btn = btn;
                            IPCServer.frm = frm;
                            IPCServer.dgv = dgv;
                            // The trailing newline acts as Enter, so CAD runs SplitLayer instead
                            // of waiting at the command prompt.
                            appobj.ActiveDocument.SendCommand("SplitLayer\n");


                        }
                            catch (Exception ex)
                            {
                                // On failure the form is shown again and brought forward, so the
                                // user is not left without it. The exception is rethrown and then
                                // logged a second time by the outer catch.
                                frm.Show();
                                SetForegroundWindow(frm.Handle);
                            StaticHelper.LogException(ex, null, System.Diagnostics.EventLogEntryType.Warning);
                                throw;
                            }
                        }
                }
               else
                {
                PromptUser("未连接到CAD程序");
                }
            }
           catch (Exception ex)
            {
                StaticHelper.LogException(ex, "【CAD】");
            }
            return result;
        }

        /// <summary>
        /// Collects points clicked by the user, drawing them live as a lightweight polyline, until
        /// GetPoint throws. With at least three vertices, the outline is closed, put on the floor
        /// layer, tagged with its own handle and returned as flat x,y,z triples with the first
        /// point repeated at the end. With fewer vertices, the polyline is deleted and null is
        /// returned. handle receives the new polyline's handle.
        /// </summary>
        public static List<double> func_GetDectectedAera(bool visible, ref string handle)
        {
            List<double> list = new List<double>();
            // Without app, the not-connected message is shown and an empty list, not null, is
            // returned.
            if (app != null)
            {
                if (!CancleCommand())
                {
                    return null;
                }
                if (app.WindowState == AcWindowState.acMin)
                {
                    app.WindowState = AcWindowState.acNorm;
                }
                Interaction.AppActivate(app.Caption);
                AcadAcCmColor acadAcCmColor = app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;
                acadAcCmColor.Delete();
                AcadLWPolyline MyLwPolyLine = null;
                AcadDocument doc = app.ActiveDocument;
                AcadModelSpace myCurModelSpace = doc.ModelSpace;
                // array holds the first two clicks as x,y pairs, the shape AddLightWeightPolyline
                // needs for its initial segment.
                double[] array = new double[4];
                double[] array2 = null;
                int num = 0;
                try
                {
                    // The loop has no exit condition; the exception thrown by GetPoint is the only
                    // way out.
                    for (; ; )
                    {
                            if (array2 == null)
                            {

                                // The first point has no base point, so no rubber-band line is
                                // shown. Later points use the previous click as the base and show
                                // the prompt.
                                array2 = (doc.Utility.GetPoint(Missing.Value, Missing.Value) as double[]);
                            }
                            else
                            {
                                object point = doc.Utility.GetPoint(array2, "请点取下一点");
                                array2 = (point as double[]);
                            }
                            // list keeps all three coordinates per click, while the polyline uses
                            // only x and y.
                            list.AddRange(array2);
                            num++;
                            if (num == 1)
                            {
                                array[0] = array2[0];
                                array[1] = array2[1];
                            }
                            if (num == 2)
                            {
                                array[2] = array2[0];
                                array[3] = array2[1];
                                // The polyline is created only at the second click, since it needs
                                // two vertices.
                                MyLwPolyLine = myCurModelSpace.AddLightWeightPolyline(array);//所画闭合框绘制成多段线
                                 
                            }
                            else
                            {
                                if (num > 2)
                                {
                                    AcadLWPolyline polyline = MyLwPolyLine;
                                    // Vertex index num - 1 appends at the end: on the third click
                                    // the polyline has vertices 0 and 1, so the new one goes to
                                    // index 2.
                                    int vertexIndex = checked(num - 1);
                                    double[] array3 = new double[2];
                                    array3[0] = array2[0];
                                    array3[1] = array2[1];
                                    polyline.AddVertex(vertexIndex, array3);
                                }
                            }
                        
                    }
                }
                catch (Exception ex)
                {
                    StaticHelper.LogException(ex, "【CAD】");
                    if (MyLwPolyLine != null )
                    {
                        // A lightweight polyline's Coordinates are x,y pairs, so half their length
                        // is the vertex count; three clicks give 6 values and 3 vertices.
                        if ((MyLwPolyLine.Coordinates as double[]).Length / 2 >= 3)
                        {
                            // list[0], list[1] and list[2] are the first click's x, y and z. They
                            // are appended so the returned ring ends where it starts.
                            list.Add(list[0]);
                            list.Add(list[1]);
                            list.Add(list[2]);
                            AcadLWPolyline closingPolyline = MyLwPolyLine;                           
                            // num equals the current vertex count, so index num appends the
                            // closing vertex after the last click.
                            int closingIndex = checked(num);
                            double[] array4 = new double[2];
                            array4[0] = list[0];
                            array4[1] = list[1];
                            closingPolyline.AddVertex(closingIndex, array4);
                            if (!visible)
                            {
                                // When visible is false, the outline still exists in the drawing
                                // and keeps its handle; only its display is switched off.
                                MyLwPolyLine.Visible = false;
                            }
                            handle = MyLwPolyLine.Handle;
                            MyLwPolyLine.Layer = "CCZA楼层专用图层";
                            // The XData uses the handle both as the 1001 application name and as
                            // the 1000 string value.
                            short[] xdataTypes = new short[]
                            {
                        1001,
                        1000
                            };
                        object[] xdataValues = new object[2];
                            xdataValues[0] = handle;
                            xdataValues[1] = handle;
                            MyLwPolyLine.SetXData(xdataTypes, xdataValues);
                        }
                        else
                        {
                            if (MyLwPolyLine != null)
                            {
                                MyLwPolyLine.Delete();
                                MyLwPolyLine = null;
                            }
                            // With one or two vertices, the partial polyline is removed so no
                            // stray line is left in model space.
                            return null;
                        }
                    }
                    else
                    {
                        // If input ended before the second click, no polyline exists, so null is
                        // returned.
                        return null;
                    }
                }
                return list;
            }
            string text = "未连接到CAD程序";
            PromptUser(text);
            return list;
        }

        /// <summary>
        /// Applies acadAcCmColor as the true colour of every entity in myblock, by index. The first
        /// failing entity stops the loop and is logged; entities before it keep the new colour and
        /// those after it are unchanged.
        /// </summary>
        public static void ChangeColor(AcadBlock myblock, AcadAcCmColor acadAcCmColor)
        {
            try
            {
                int num = 0;
                checked
                {
                    while (num < myblock.Count)
                    {
                        myblock.Item(num).TrueColor = acadAcCmColor;
                        num++;
                    }
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex, "【CAD】");
            }
        }//将CAD图块修改颜色


    }
			}
