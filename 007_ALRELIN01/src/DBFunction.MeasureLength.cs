/*
 * Lets the user pick points in the active AutoCAD drawing over COM, then either measures them as a
 * polyline with a length label or passes label and colour settings to a CAD-side jig command for
 * placing marks. The two measuring overloads share one flow: call CancleCommand and stop if it
 * reports false, bring the CAD window forward, pick points in a loop that grows a lightweight
 * polyline, then divide its length by the configured scale, add a rotated text label, link both
 * entities through XData and return a DBResult. The cable overload also listens to a global
 * keyboard hook; its handler sets the shared ctrlPressed and zPressed flags so that Ctrl+Z removes the last
 * picked vertex. The trench overload also sends the new polyline's handle to the SetGapData
 * command, and the counting overload only prepares data and sends PontJig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AutoCAD;
using MouseKeyboardActivityMonitor;
using System.Reflection;
using CADLocation;
using System.Text.RegularExpressions;
using TInt = System.Int32;
using TShort = System.Int16;
using TBool = System.Boolean;
using TDouble = System.Double;
using System.Linq.Expressions;
using Transfer;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 数据库函数类
    /// </summary>
    public static partial class DBFunction
    {
#region 量取长度
        /// <summary>
        /// 量取长度
        /// </summary>
        public static DBResult func_MesureLength(Form frm, object str线缆编号, object strX1 = null, object strX2 = null)
        {
            // Interactive cable measurement: picks points until the pick ends without an undo
            // request, and reports the scaled length as text in DBResult.Result. Without a CAD
            // connection it only shows a message and returns canceled.
            if (app != null)
            {
                // A false result from CancleCommand ends the call at once with a busy state,
                // before IPCServer.isLeisure is changed.
                bool end = CancleCommand();
                if (!end)
                {
                    return new DBResult() { state = DBResultState.busy };
                }
                // Cleared here and set back to true on every later exit: the completed path, the
                // canceled path and the fall-through after an exception.
                IPCServer.isLeisure = false;

                AcadAcCmColor color = null;
                //无黑框
                try
                {
                    // A single colour object is created and reused, first for the polyline and
                    // later for the label, and it is deleted before either return.
                    color = app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;
                    color.ColorIndex = AcColor.acByLayer;
                    //如果CAD窗口是最小化的还原显示
                    if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;
                    // Brings the CAD window to the front by its caption so that point picks and
                    // the Enter key sent by the hook handler go to AutoCAD.
                    Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    //   cad激活

                    func_SetActiveLayer("CCZA量取长度专用图层");
                    // Stays null until a second point is picked, so a pick that ends with fewer
                    // than two points takes the canceled branch below.
                    AcadLWPolyline pline = null;
                    AcadDocument doc = app.ActiveDocument;
                    AcadModelSpace ms = doc.ModelSpace;
                    //线数据
                    double[] data = new double[4];
                    color.SetRGB(DefineAttribute.colorattr.lineColor.color_R, DefineAttribute.colorattr.lineColor.color_G, DefineAttribute.colorattr.lineColor.color_B);
                    int i = 0;
                    double[] pt = null;
                    // The listener is created once and kept in a static field. Each call only
                    // attaches the handler here and detaches it after the loop.
                    if (m_KeyboardHookManager == null)
                    {
                        m_KeyboardHookManager = new KeyboardHookListener(new MouseKeyboardActivityMonitor.WinApi.GlobalHooker());
                        m_KeyboardHookManager.Enabled = true;
                    }
                    m_KeyboardHookManager.KeyDown += m_KeyboardHookManager_KeyDown;
                    //缓存创建的点坐标信息
                    List<double[]> swap = new List<double[]>();
                    while (true)
                    {
                        //接受点坐标
                        object o = null;
                        // The inner loop repeats a pick until a point arrives, or until a null
                        // pick is not an undo request.
                        while (true)
                        {

                            // When pt is set, the pick rubber-bands from the previous point. A
                            // null result means the pick ended without a point.
                            o = getPoint(doc, pt);

                            if (o != null)
                            {
                                pt = o as double[];
                                break;
                            }
                            //Ctrl+Z
                            if (!ctrlPressed || !zPressed) break;
                            StaticHelper.DebugPrint("LOOP:isCtrl && isZ");
                            // The flags are cleared so that one Ctrl+Z undoes only one point.
                            ctrlPressed = zPressed = false;
                            // With zero or one point there is no segment to undo, so the pick is
                            // simply repeated.
                            if (swap.Count <= 1) continue;
                            // Undoing the second point deletes the whole polyline, because a
                            // lightweight polyline here always has at least two vertices. Example:
                            // after picks A and B, swap becomes [A] and the next pick rubber-bands
                            // from A again.
                            if (swap.Count == 2)
                            {
                                pt = swap[0];
                                swap.RemoveAt(1);
                                if (pline != null)
                                {
                                    try
                                    {
                                        pline.Delete();
                                    }
                                    catch (Exception exc)
                                    {
                                        StaticHelper.LogException(exc, "【CAD】");
                                    }
                                    pline = null;
                                }
                                i--;
                            }
                            else
                            {
                                // With three or more points the last vertex is dropped by
                                // rewriting all coordinates from swap. Example: picks A, B, C,
                                // then Ctrl+Z leaves swap [A, B], coordinates A, B, pt = B and i =
                                // 2.
                                pt = swap[swap.Count - 2];
                                swap.RemoveAt(swap.Count - 1);
                                pline.Coordinates = doubleListToDoubleArray(swap);
                                i--;
                            }
                        }
                        //回车break内循环
                        if (o == null) break;
                        //画点
                        i++;
                        swap.Add(pt);

                        if (i == 1)
                        {
                            data[0] = pt[0];
                            data[1] = pt[1];
                        }
                        else if (i == 2)
                        {
                            data[2] = pt[0];
                            data[3] = pt[1];
                            // The polyline is created only once two points exist, from the first
                            // segment stored in data.
                            pline = ms.AddLightWeightPolyline(data);
                            pline.Layer = "CCZA量取长度专用图层";
                            pline.TrueColor = color;
                        }
                        else if (i > 2)
                        {
                            // AddVertex takes a zero-based index, so the i-th point goes at index
                            // i - 1. Example: the third point goes at index 2, after the first two
                            // vertices.
                            pline.AddVertex(i - 1, new double[] { pt[0], pt[1] });
                        }
                    }
                    StaticHelper.DebugPrint("Break");
                    // Detaching here keeps Ctrl and Z presses from setting the flags once
                    // measuring is over.
                    m_KeyboardHookManager.KeyDown -= m_KeyboardHookManager_KeyDown;

                    //交互完成
                    if (pline != null)
                    {
                        // Drawing length divided by the scale setting, with at most two decimals.
                        // Example: 1234.567 / 100 = 12.34567, which gives "12.35".
                        string ret = (pline.Length / DefineAttribute.dfattr.Scale).ToString("0.##");

                        frm.Visible = true;
                        frm.Focus();

                        //新创建的文本
                        string str = "";
                        // Each non-empty argument is appended with a trailing space, so the label
                        // reads "cable x1 x2 length" and skips any empty part.
                        if (str线缆编号 != null && !string.IsNullOrEmpty(str线缆编号.ToString()))
                        {
                            str = str线缆编号.ToString() + " ";
                        }
                        if (strX1 != null && !string.IsNullOrEmpty(strX1.ToString()))
                        {
                            str += strX1.ToString() + " ";
                        }
                        if (strX2 != null && !string.IsNullOrEmpty(strX2.ToString()))
                        {
                            str += strX2.ToString() + " ";
                        }

                        // The label position comes from the first segment only. Element 2 of the
                        // result is used as the text rotation.
                        double[] insertPoint = PBFunc.func_GetTextInsertPoint(data);
                        AcadText text = ms.AddText(str + ret, new double[] { insertPoint[0], insertPoint[1], 0 },
                            DefineAttribute.dfattr.Height);
                        // The shared colour object is switched to the text colour only after the
                        // polyline has been given its colour.
                        color.SetRGB(DefineAttribute.colorattr.textColor.color_R,
                            DefineAttribute.colorattr.textColor.color_G, DefineAttribute.colorattr.textColor.color_B);
                        text.TrueColor = color;
                        text.Rotation = insertPoint[2];
                        text.Layer = "CCZA文字标记图层";

                        //赋扩展数据
                        TShort[] TShort_xdType = new TShort[] { 1001, 1000 };
                        Object[] Object_xdValue = new Object[] { pline.Handle, pline.Handle };
                        pline.SetXData(TShort_xdType, Object_xdValue);
                        text.SetXData(TShort_xdType, Object_xdValue);
                        //更新视图
                        app.Update();
                        color.Delete();
                        IPCServer.isLeisure = true;
                        DBResult res = new DBResult();
                        res.DocumentName = doc.Name;
                        // The caller receives the handle of the new polyline, together with the
                        // document name, to find it again.
                        res.Handles = new List<string>() { pline.Handle };
                        res.state = DBResultState.completed;
                        res.Result = ret;
                        return res;
                    }
                    //交互失败
                    else
                    {
                        color.Delete();
                        IPCServer.isLeisure = true;
                        return new DBResult() { state = DBResultState.canceled };
                    }
                }
                catch (Exception exc)
                {
                    // An exception is logged, the colour object is released, and control falls
                    // through to the canceled result below.
                    StaticHelper.LogException(exc, "【CAD】");
                    if (color != null) try { color.Delete(); } catch { }
                }
            }
            else
            {
                PromptUser("未连接到CAD程序");
            }
            IPCServer.isLeisure = true;
            return new DBResult() { state = DBResultState.canceled };
        }

        /// <summary>
        /// Flattens 3D points to an x,y list for lightweight polyline coordinates and drops z.
        /// Example: [(1,2,0),(3,4,0)] becomes [1,2,3,4].
        /// </summary>
        private static double[] doubleListToDoubleArray(List<double[]> src)
        {
            double[] ret = new double[src.Count * 2];
            int i = 0;
            foreach (double[] d in src)
            {
                ret[i * 2] = d[0];
                ret[i * 2 + 1] = d[1];
                i++;
            }
            return ret;
        }

        /// <summary>
        /// Global key handler that records Ctrl and Z presses in the shared flags. When both are
        /// set, it sends Enter to end the pending point pick, so the measuring loop sees a null
        /// pick and treats it as undo.
        /// </summary>
        static void m_KeyboardHookManager_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys other than Z and the two Ctrl keys are ignored and leave the flags as they are.
            if (e.KeyCode != Keys.Z && e.KeyCode != Keys.LControlKey && e.KeyCode != Keys.RControlKey)
            {
                return;
            }
            if (!ctrlPressed)
            {
                // ctrlPressed latches: once a Ctrl key is seen it stays true until the measuring loop
                // clears it, even if other filtered keys follow.
                ctrlPressed = e.KeyCode == Keys.LControlKey || e.KeyCode == Keys.RControlKey;
            }
            StaticHelper.DebugPrint("Ctrl+" + e.Control);
            // zPressed reflects only the latest relevant key, so a Ctrl press after Z resets it to
            // false.
            zPressed = e.KeyCode == Keys.Z;
            if (ctrlPressed && zPressed)
            {
                // The handler is detached while SendKeys runs and attached again right after.
                m_KeyboardHookManager.KeyDown -= m_KeyboardHookManager_KeyDown;
                SendKeys.Send("{Enter}");
                m_KeyboardHookManager.KeyDown += m_KeyboardHookManager_KeyDown;
            }
        }

       
        /// <summary>
        /// 获取鼠标交互点
        /// </summary>
        /// <param name="doc">cad id</param>
        /// <param name="pt">初始坐标（可空），若为空则开启动态显示</param>
        /// <returns>返回终点坐标(double[3])，若终止交互则返回null</returns>
        private static object getPoint(AcadDocument doc, double[] pt = null)
        {
            // Stays null if GetPoint throws, so any failed or ended pick reaches the caller as
            // null.
            object res = null;
            try
            {
                if (pt == null)
                {
                    res = doc.Utility.GetPoint(Type.Missing, Type.Missing);
                }
                else
                {
                    // Passing the previous point as the base makes AutoCAD draw a rubber-band line
                    // from it during the pick.
                    res = doc.Utility.GetPoint(pt, Type.Missing);
                }
            }
            catch (Exception exc)
            {
                StaticHelper.LogException(exc, "【CAD】");
            }
            return res;
        }
#endregion 

#region 量取电缆沟长度

        /// <summary>
        /// 量取长度
        /// </summary>
        public static DBResult func_MesureLength(Form frm, object str线缆编号, object strX1, object strX2, string layer)
        {
            // Trench or cable measurement on the given layer. The pick loop has no normal exit, so
            // the catch block below is the completion path. It also notifies the CAD-side
            // SetGapData command with the new polyline handle.
            if (app != null)
            {
                bool end = CancleCommand();
                if (!end)
                {
                    return new DBResult() { state = DBResultState.busy };
                }
                AcadAcCmColor color = null;
                //无黑框
                try
                {
                    color = app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;
                    color.ColorIndex = AcColor.acByLayer;
                   //如果CAD窗口是最小化的还原显示
                    if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;
                  
                    Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    //   cad激活

                    func_SetActiveLayer(layer);
                    AcadLWPolyline pline = null;
                    AcadDocument doc = app.ActiveDocument;
                    AcadModelSpace ms = doc.ModelSpace;

                    //线数据
                    double[] data = new double[4];
                    
                    // The layer name alone picks the colour: names containing "电缆沟" use the gap
                    // colour, and all others use the line colour.
                    if (layer.Contains("电缆沟"))
                    {
                        color.SetRGB(DefineAttribute.colorattr.gapColor.color_R, DefineAttribute.colorattr.gapColor.color_G, DefineAttribute.colorattr.gapColor.color_B);
                    }
                    else
                    {
                        color.SetRGB(DefineAttribute.colorattr.lineColor.color_R, DefineAttribute.colorattr.lineColor.color_G, DefineAttribute.colorattr.lineColor.color_B);
                    }
                    try
                    {
                        int i = 0;
                        double[] pt = null;

                        // Each pick extends the polyline in the same way as the cable overload,
                        // with no undo. The loop runs until GetPoint or the indexing into pt
                        // throws.
                        while (true)
                        {
                            if (pt == null)
                            {
                                pt = doc.Utility.GetPoint(Type.Missing, Type.Missing) as double[];
                            }
                            else
                            {
                                pt = doc.Utility.GetPoint(pt, Type.Missing) as double[];
                            }

                            i++;
                            // The first point is only stored. The polyline appears with the second
                            // point, and every later point is appended at index i - 1.
                            if (i == 1)//第一个点起始点
                            {
                                data[0] = pt[0];
                                data[1] = pt[1];
                            }
                            else if (i == 2)
                            {
                                data[2] = pt[0];
                                data[3] = pt[1];
                                pline = ms.AddLightWeightPolyline(data);
                                pline.TrueColor = color;
                            }
                            else if (i > 2)
                            {
                                pline.AddVertex(i - 1, new double[] { pt[0], pt[1] });
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Measurement ends here. When at least two points were picked, the
                        // polyline gets its layer and is finished; otherwise the call returns
                        // canceled.
                        StaticHelper.LogException(exc, "【CAD】");
                        //交互完成
                        if (pline != null)
                        {
                            // The layer is set only at this point, so while points are being
                            // picked the polyline stays on the layer that func_SetActiveLayer made
                            // active.
                            pline.Layer = layer;
                            string ret = (pline.Length / DefineAttribute.dfattr.Scale).ToString("0.##");
                            frm.Visible = true;
                            frm.Focus();

                            //新创建的文本
                            string str = "";
                            if (str线缆编号 != null && !string.IsNullOrEmpty(str线缆编号.ToString()))
                            {
                                str = str线缆编号.ToString() + " ";
                            }
                            if (strX1 != null && !string.IsNullOrEmpty(strX1.ToString()))
                            {
                                str += strX1.ToString() + " ";
                            }
                            if (strX2 != null && !string.IsNullOrEmpty(strX2.ToString()))
                            {
                                str += strX2.ToString() + " ";
                            }
                            double[] insertPoint = PBFunc.func_GetTextInsertPoint(data);
                            AcadText text = ms.AddText(str + ret, new double[] { insertPoint[0], insertPoint[1], 0 },
                                DefineAttribute.dfattr.Height);
                            color.SetRGB(DefineAttribute.colorattr.textColor.color_R,
                                DefineAttribute.colorattr.textColor.color_G, DefineAttribute.colorattr.textColor.color_B);
                            text.TrueColor = color;
                            text.Rotation = insertPoint[2];
                            text.Layer = "CCZA文字标记图层";

                            //赋扩展数据
                            TShort[] TShort_xdType = new TShort[] { 1001, 1000 };
                            Object[] Object_xdValue = new Object[] { pline.Handle, pline.Handle };
                            pline.SetXData(TShort_xdType, Object_xdValue);
                            text.SetXData(TShort_xdType, Object_xdValue);
                            //更新视图
                            app.Update();
                            color.Delete();

                            //发送数据给配电图程序
                            DescribeData outData = new DescribeData();
                            // The polyline handle goes out through the shared transfer object
                            // before SetGapData is sent, so the data is in place when that command
                            // runs.
                            outData.Str_Other = pline.Handle;
                            IPCServer.transfer.SetInteropData(outData);
                            //执行配电图程序命令
                            doc.SendCommand("SetGapData\n");

                            // The same result shape as the cable overload: document name, polyline
                            // handle and the scaled length text.
                            DBResult res = new DBResult();
                            res.DocumentName = doc.Name;
                            res.Handles = new List<string>() { pline.Handle };
                            res.state = DBResultState.completed;
                            res.Result = ret;
                            return res;
                        }
                        //交互失败
                        else
                        {
                            color.Delete();
                            return new DBResult() { state = DBResultState.canceled };
                        }
                    }
                }
                catch (Exception exc)
                {
                    // An outer failure, such as while preparing colour or layer, is logged, the
                    // colour object is released, and it gives a canceled result.
                    StaticHelper.LogException(exc, "【CAD】");
                    if (color != null) try { color.Delete(); } catch { }
                }
            }
            else
            {
                PromptUser("未连接到CAD程序");
            }
            return new DBResult() { state = DBResultState.canceled };
        }
        #endregion

#region 计数

        /// <summary>
        /// Prepares data for placing equipment marks and starts the CAD command PontJig. It returns
        /// nothing; any result comes back later through the IPCServer fields set below.
        /// </summary>
        public static void func_MesureLength(Form frm, TextBox tb, string strHeight, object str线缆编号, object strX1, object strX2, string type, string designNum)
        {
            if (app != null)
            {
                TBool end = CancleCommand();
                if (!end)
                {
                    // When CancleCommand reports false the call returns quietly, with no message.
                    return;
                }
                //无黑框
                try
                {
                    //如果CAD窗口是最小化的还原显示
                    if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;
                
                    AcadDocument doc = app.ActiveDocument;
                    Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    //cad激活

                    string content = "";


                    // The mark text is built like the measuring labels: each non-empty part
                    // followed by a space.
                    if (str线缆编号 != null && !string.IsNullOrEmpty(str线缆编号.ToString()))
                    {
                        content = str线缆编号.ToString() + " ";
                    }
                    if (strX1 != null && !string.IsNullOrEmpty(strX1.ToString()))
                    {
                        content += strX1.ToString() + " ";
                    }
                    if (strX2 != null && !string.IsNullOrEmpty(strX2.ToString()))
                    {
                        content += strX2.ToString() + " ";
                    }
                    //类型
                    int[] intColor = null;
                    // The colour is chosen by the first matching substring of type, in this order:
                    // "普通", "消防", "弱电". Any other type uses the line colour.
                    if (type.Contains("普通"))
                    {
                        intColor = DefineAttribute.colorattr.opontColor.GetRGB();
                    }
                    else if (type.Contains("消防"))
                    {
                        intColor = DefineAttribute.colorattr.xpontColor.GetRGB();
                    }
                    else if (type.Contains("弱电"))
                    {
                        intColor = DefineAttribute.colorattr.wpontColor.GetRGB();
                    }
                    else
                    {
                        intColor = DefineAttribute.colorattr.lineColor.GetRGB();
                    }

                    // Three attribute sets go to the jig. The first uses type as its layer name
                    // with the drawing scale, the text set uses the text layer with the text
                    // height, and the mark set uses the element layer with the block scale.
                    DfAttr jigAttr = new DfAttr(type, intColor, DefineAttribute.dfattr.Scale);
                    DfAttr textAttr = new DfAttr("CCZA文字标记图层", DefineAttribute.colorattr.textColor.GetRGB(), DefineAttribute.dfattr.Height);
                    DfAttr pointAttr = new DfAttr("CCZA图元标记图层", DefineAttribute.colorattr.cblockColor.GetRGB(), DefineAttribute.dfattr.BlockScale);

                    DescribeData pass = new DescribeData(jigAttr, textAttr, pointAttr, @"图元类型标记", "配电箱", designNum, "");

                    // 300 is the default. It is replaced by the first number of the first "N*M"
                    // pattern in strX2. Example: "YJV 3*120+1*70" matches "3*120", so maxNum
                    // becomes 3.
                    double maxNum = 300;
                    if (strX2 != null)
                    {
                        string height = strX2.ToString();
                        Regex reg = new Regex(@"\d+\*\d+", RegexOptions.IgnoreCase);
                        string value = reg.Match(height).Value;
                        if (!string.IsNullOrEmpty(value))
                        {
                            string[] valuebuffer = value.Split('*');
                            // Split always returns at least one element, so the first part is
                            // parsed whenever the regex matched.
                            if (valuebuffer != null && valuebuffer.Length > 0)
                            {
                                maxNum = double.Parse(value.Split('*')[0]);
                            }
                        }
                    }
                    pass.Str_Other = content;
                    pass.Dou_Other = maxNum;
                    // The data is placed in the shared transfer object before PontJig is sent, so
                    // the command can read it when it starts.
                    IPCServer.transfer.SetInteropData(pass);
                   
                    // The form, text box and height are kept in static IPCServer fields, so they
                    // are set before the command runs.
                    IPCServer.frm = frm;
                    IPCServer.textbox = tb;
                    IPCServer.Height = strHeight;
                    doc.SendCommand(@"PontJig" + "\n");
                }
                catch (Exception exc)
                {
                    StaticHelper.LogException(exc, "【CAD】");
                    // Unlike the measuring overloads, this one logs and then rethrows, so the
                    // caller sees the failure.
                    throw;
                }
            }
            else
            {
                // Without a CAD connection, the form is shown and brought to the foreground before
                // the message appears.
                frm.Show();
                frm.Focus();
                SetForegroundWindow(frm.Handle);
                PromptUser("未连接到CAD程序");
            }
        }
        #endregion 
   }
}
