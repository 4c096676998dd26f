/*
 * These methods drive a running CAD session through its ActiveX object `app`, which they all
 * share. Nearly every call first checks `app` and `CancleCommand`, makes sure CAD is idle,
 * restores a minimized window and brings it to the front so on-screen picks go to it. A method
 * then creates a uniquely named selection set and lets the user pick a reference entity. It builds
 * a DXF group-code filter from that entity, selects matches on screen or across the whole drawing,
 * collects handles, points or text, and deletes the set. Results go back as a `DBResult`, an
 * object array, a list or a string, or are passed on to `func_Location` or `IPCServer`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AutoCAD;
using System.Runtime.InteropServices;
using CADLocation;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Microsoft.VisualBasic;

namespace ALRELIN._0._1
{
    public static partial class DBFunction
    {
        /// <summary>
        /// 快速选择与参照图元相同的图元并定位
        /// </summary>
        public static void func_qselect()
        {
            // When `app` is null only a message box is shown. When `CancleCommand` returns false
            // or CAD is busy, the method returns without any message.
            if (app != null)
            {
                //2.判断命令是否处于开启状态
                if (!CancleCommand()) return;
                //1.判断CAD程序是否空闲
                if (!app.GetAcadState().IsQuiescent) return;
                //3.判断程序集是否最小化到任务栏
                if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;
                //4.激活窗口
                Interaction.AppActivate(app.Caption);

                // Selection-set names must be unique within a document, so each call uses a new
                // GUID. The set is deleted on both the normal path and the error path so it does
                // not stay in the document's SelectionSets collection.
                var set = app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                try
                {
                    app.ActiveDocument.Utility.Prompt("请选择参照图元 ");
                    set.SelectOnScreen();
                    if (set.Count > 0)
                    {
                        // Only the first picked entity serves as the reference; any further picks
                        // are ignored.
                        var e = set.Item(0);
                        // `t` holds DXF group codes and `d` the values at the same index, passed
                        // later as parallel arrays, so every add to one must pair with an add to
                        // the other. For example, a line on layer "A" with color 1 gives
                        // t={0,8,62} and d={"LINE","A",1}.
                        List<short> t = new List<short>();
                        List<object> d = new List<object>();
                        if (e is AcadLine)
                        {
                            t.Add(0);
                            d.Add("LINE");
                            t.Add(8);
                            d.Add(e.Layer);
                            t.Add(62);
                            // Group 62 is the color number. A ByLayer entity reports index 256, so
                            // it only matches other ByLayer entities, not ones colored explicitly.
                            d.Add(e.TrueColor.ColorIndex);
                        }
                        else if (e is AcadLWPolyline)
                        {
                            t.Add(0);
                            d.Add("LWPOLYLINE");
                            t.Add(8);
                            d.Add(e.Layer);
                            t.Add(90);
                            // Coordinates is a flat x,y array, so halving its length gives the
                            // vertex count for group 90. A 4-vertex polyline has 8 doubles, which
                            // gives 4, so only polylines with that many vertices match.
                            d.Add(((e as AcadLWPolyline).Coordinates as double[]).Length / 2);
                            t.Add(62);
                            d.Add(e.TrueColor.ColorIndex);
                        }
                        else if (e is AcadText)
                        {
                            // The -4 "<OR" … "OR>" brackets let the type be TEXT or MTEXT. The
                            // codes that follow are ANDed with that choice.
                            t.Add(-4);
                            d.Add("<OR");
                            t.Add(0);
                            d.Add("TEXT");
                            t.Add(0);
                            d.Add("MTEXT");
                            t.Add(-4);
                            d.Add("OR>");
                            t.Add(1);
                            // Wrapping the text in * makes group 1 a contains-match: picked "A1"
                            // also matches "XA1" and "A1-2".
                            d.Add("*"+(e as AcadText).TextString+"*");
                            t.Add(8);
                            d.Add(e.Layer);
                            t.Add(62);
                            d.Add(e.TrueColor.ColorIndex);
                        }
                        else if (e is AcadMText)
                        {
                            // This builds the same filter as the single-line text branch, so
                            // either kind of text picks up both kinds.
                            t.Add(-4);
                            d.Add("<OR");
                            t.Add(0);
                            d.Add("TEXT");
                            t.Add(0);
                            d.Add("MTEXT");
                            t.Add(-4);
                            d.Add("OR>");
                            t.Add(1);
                            d.Add("*"+(e as AcadMText).TextString+"*");
                            t.Add(8);
                            d.Add(e.Layer);
                            t.Add(62);
                            d.Add(e.TrueColor.ColorIndex);
                        }
                        else if (e is AcadCircle)
                        {
                            // Circles are matched by type, radius (group 40) and color only; layer
                            // is not part of this filter.
                            t.Add(0);
                            d.Add("CIRCLE");
                            t.Add(40);
                            d.Add((e as AcadCircle).Radius);
                            t.Add(62);
                            d.Add(e.TrueColor.ColorIndex);
                        }
                        else if (e is AcadBlockReference)
                        {
                            t.Add(0);
                            d.Add("INSERT");
                            t.Add(2);
                            // Each $ in the block name gets a backquote in front of it and
                            // surrounding spaces are trimmed before the name goes into group 2.
                            d.Add((e as AcadBlockReference).Name.Replace("$","`$").Trim());
                            t.Add(62);
                            d.Add(e.TrueColor.ColorIndex);
                        }
                        // For any other entity type both lists stay empty, so nothing is selected
                        // and the set is simply deleted.
                        if (t.Count > 0 && d.Count > 0)
                        {
                            // Clear empties the set but keeps it, so the same named set is reused
                            // for the drawing-wide selection.
                            set.Clear();
                            // With acSelectionSetAll and null points, every entity in the drawing
                            // that passes the filter is selected, not only what is visible.
                            set.Select(AcSelect.acSelectionSetAll, null, null, t.ToArray(), d.ToArray());
                            if (set.Count > 0)
                            {
                                var list = new List<string>();
                                foreach (AcadEntity c in set)
                                {
                                    string handle = c.Handle;
                                    list.Add(handle);
                                }
                                // Called only when at least one match exists, with handles in
                                // selection order.
                                func_Location(list);
                            }
                        }
                    }
                    set.Delete();
                }
                catch (Exception e)
                {
                    // The error path logs the exception and still tries to delete the set. A
                    // failure of that delete is caught, so nothing leaves the method.
                    e.logging("【CAD】", EventLogEntryType.Information);
                    try
                    {
                        set.Delete();
                    }
                    catch (Exception err)
                    {
                        err.Data.Remove(err.Data.Count - 1);
                    }
                }
            }
            else MessageBox.Show("未连接到CAD程序");
        }
        /// <summary>
        /// 选择图块
        /// </summary>
        public static object[] func_SelectBlock()
        {
            // Returns {List<string> handles, List<double[]> insertion points} with matching
            // indexes. It returns null when not connected, busy, nothing is picked or nothing
            // matches.
            if (app != null)
            {
                //2.判断命令是否处于开启状态
                if (!CancleCommand()) return null;
                //1.判断CAD程序是否空闲
                if (!app.GetAcadState().IsQuiescent) return null;
                //3.判断程序集是否最小化到任务栏
                if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;
                //4.激活窗口
                Interaction.AppActivate(app.Caption);

                var set = app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                app.ActiveDocument.Utility.Prompt("请选择参照图元 ");
                short[] t = new short[] { 0 };
                object[] d = new object[] { "INSERT" };
                // The pick filter admits only INSERT entities, which is why `Item(0)` can be cast
                // to `AcadBlockReference`.
                set.SelectOnScreen(t, d);
                if (set.Count > 0)
                {
                    AcadBlockReference br = set.Item(0) as AcadBlockReference;
                    // This extends the filter with name and color. Block "P1" with color 256 gives
                    // t={0,2,62} and d={"INSERT","P1",256}.
                    t = t.Concat(new short[] { 2, 62 }).ToArray();
                    d = d.Concat(new object[] { br.Name.Replace("$", "`$").Trim(), br.TrueColor.ColorIndex }).ToArray();
                    set.Clear();
                    // The search runs over the whole drawing, not a user window.
                    set.Select(AcSelect.acSelectionSetAll, null, null, t, d);
                    if (set.Count > 0)
                    {
                        var list = new List<string>();
                        var listpoint = new List<double[]>();
                        foreach (AcadBlockReference c in set)
                        {
                            list.Add(c.Handle);
                            // Each insertion point is the x,y,z array that CAD reports for the
                            // block.
                            listpoint.Add(c.InsertionPoint as double[]);
                        }
                        // The set is deleted here because returning skips the delete below.
                        set.Delete();
                        return new object[] { list, listpoint };
                    }
                }
                set.Delete();
            }
            else MessageBox.Show("未连接到CAD程序");
            return null;
        }
        /// <summary>
        ///  框选获取图块个数
        /// </summary>
        /// <returns></returns>
        public static DBResult func_getBlockCount()
        {
            // Two on-screen picks: the first chooses a reference block, the second is a window
            // whose matching blocks are counted and tagged. The method returns null when
            // `CancleCommand` refuses, state 激活CAD后重试 when CAD is busy, and state 未获取到 when
            // nothing is picked or matched, or when not connected.
            if (app != null)
            {
                //2.判断命令是否处于开启状态
                if (!CancleCommand()) return null;
                //1.判断CAD程序是否空闲
                if (!app.GetAcadState().IsQuiescent)
                {
                    return new DBResult { state = DBResultState.激活CAD后重试 };
                }
                //3.判断程序集是否最小化到任务栏
                if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;
                //4.激活窗口
                Interaction.AppActivate(app.Caption);
                var set = app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                app.ActiveDocument.Utility.Prompt("请选择参照图元 ");
                short[] t = new short[] { 0 };
                object[] d = new object[] { "INSERT" };
                set.SelectOnScreen(t, d);
                if (set.Count > 0)
                {
                    AcadBlockReference br = set.Item(0) as AcadBlockReference;
                    t = t.Concat(new short[] { 2, 62 }).ToArray();
                    d = d.Concat(new object[] { br.Name.Replace("$", "`$").Trim(), br.TrueColor.ColorIndex }).ToArray();
                    set.Clear();
                    app.ActiveDocument.Utility.Prompt("请框选范围 ");
                    // The second pick uses the extended filter, so only blocks of the same name
                    // and color inside the user's selection are kept.
                    set.SelectOnScreen(t, d);
                    if (set.Count > 0)
                    {
                        var list = new List<string>();
                        foreach (AcadBlockReference item in set)
                        {
                            string handle = item.Handle;
                            // Each counted block gets XData whose 1001 application name and 1000
                            // string are both its own handle.
                            short[] xdt = new short[] { 1001, 1000 };
                            object[] xdv = new object[] { handle, handle };
                            item.SetXData(xdt, xdv);
                            list.Add(handle);
                        }
                        set.Delete();
                        DBResult result = new DBResult();
                        var doc=app.ActiveDocument;
                        // The document name is stored so callers know which drawing the handles
                        // belong to.
                        var dic = doc.Name;
                        result.DocumentName = dic;
                        result.state = DBResultState.获取到数量;
                        result.Handles = list;
                        result.Result = list.Count.ToString();
                        return result;
                    }
                }
                set.Delete();
            }
            else MessageBox.Show("未连接到CAD程序");
            return new DBResult { state = DBResultState.未获取到 };
        }

        /// <summary>
        /// 图块识别：框选与参照图块同名同色的图块并计数(func_getBlockCount)，取到数量即为成功
        /// </summary>
        public static DBResult func_RecognizeBlock()
        {
            DBResult result = func_getBlockCount() ?? new DBResult { state = DBResultState.Canclecommand };
            if (result.state == DBResultState.获取到数量) result.state = DBResultState.Success;
            return result;
        }

        /// <summary>
        /// `doc` holds layer names. `state` true turns them on and false turns them off, and either
        /// way each listed layer is also thawed and unlocked.
        /// </summary>
        public static void func_ShowOrHideLayer(List<string> doc, bool state)
        {
            try
            {
                if (app != null)
                {
                    //2.判断命令是否处于开启状态
                    bool flag = CancleCommand();
                    if (!flag) return;

                    //1.判断CAD程序是否空闲
                    if (!app.GetAcadState().IsQuiescent) return;

                    //3.判断程序集是否最小化到任务栏
                    if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;

                    //4.激活窗口
                    Interaction.AppActivate(app.Caption);

                    var adoc = app.ActiveDocument;
                    foreach (var item in doc)
                    {
                        // Each layer has its own try block, so an unknown or rejected name is
                        // reported on the CAD command line and the remaining layers are still
                        // processed.
                        try
                        {
                            AcadLayer layer = adoc.Layers.Item(item);
                            layer.LayerOn = state;
                            layer.Freeze = false;
                            layer.Lock = false;
                        }
                        catch (Exception e)
                        {
                            // The message is chosen by exact comparison with the exception text;
                            // any other error is reported as a deleted layer.
                            if (e.Message == "图层无效")
                            {
                                adoc.Utility.Prompt(string.Format("无法隐藏活动图层 ", item));
                            }
                            else
                            {
                                adoc.Utility.Prompt(string.Format("图层“{0}”已被删除 ", item));
                            }
                            e.logging("【CAD】", EventLogEntryType.Information);
                        }
                    }
                    // The drawing is redrawn once, after all layers have been changed.
                    app.Update();
                }
                else MessageBox.Show("未连接到CAD程序");
            } catch (Exception e) { e.logging("【CAD】", EventLogEntryType.Information); }
        }

        /// <summary>
        /// 获取DBText或Mtext的Text
        /// </summary>
        /// <returns></returns>
        public static string GetText()
        {
            // Stays empty when not connected, busy, nothing is picked, or an exception is logged.
            string text = "";
            try
            {
                if (app != null)
                {
                    //2.判断命令是否处于开启状态
                    bool flag = CancleCommand();
                    if (!flag) return text;
                    //1.判断CAD程序是否空闲
                    if (!app.GetAcadState().IsQuiescent) return text;

                    //3.判断程序集是否最小化到任务栏
                    if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;

                    //4.激活窗口
                    Interaction.AppActivate(app.Caption);
                    var set = app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
                    // The OR bracket limits the pick to MTEXT or TEXT entities; only the first one
                    // picked is read.
                    short[] t = new short[] { -4, 0, 0, -4 };
                    object[] d = new object[] { "<OR", "MTEXT", "TEXT", "OR>" };
                    set.SelectOnScreen(t, d);
                    if (set.Count > 0)
                    {
                        var e = set.Item(0);
                        if (e is AcadText)
                        {
                            text = (e as AcadText).TextString;
                        }
                        else if (e is AcadMText)
                        {
                            text = (e as AcadMText).TextString;
                        }
                    }
                    set.Delete();
                }
                else MessageBox.Show("未连接到CAD程序");
            }
            catch (Exception e) { e.logging(); }
            return text;
        }

        /// <summary>
        /// 获取跨层点块号
        /// </summary>
        public static List<string> GetExitCrossPoint()
        {
            try
            {
                // Scans the whole drawing for blocks named CCZA跨层专用图块 and collects the values of
                // attributes tagged 跨层点代号. It returns that list, possibly empty, or null when not
                // connected, busy or after a logged error.
                if (app != null)
                {
                    //2.判断命令是否处于开启状态
                    bool flag = CancleCommand();
                    if (!flag) return null;
                    //1.判断CAD程序是否空闲
                    if (!app.GetAcadState().IsQuiescent) return null;
                    //4.激活窗口
                    Interaction.AppActivate(app.Caption);
                    var doc = app.ActiveDocument;
                    // The filter uses only group 2, the block name, with no entity-type code.
                    var t = new short[] { 2 };
                    var d = new object[] { "CCZA跨层专用图块" };
                    Regex r = new Regex(@"\d+", RegexOptions.IgnoreCase);
                    var set = doc.SelectionSets.Add(Guid.NewGuid().ToString());
                    try
                    {
                        set.Select(AcSelect.acSelectionSetAll, null, null, t, d);
                        var list = new List<string>();
                        if (set.Count > 0)
                        {
                            foreach (AcadBlockReference item in set)
                            {
                                // Blocks without attributes and empty values are skipped;
                                // duplicate codes are kept in selection order.
                                if (!item.HasAttributes) continue;
                                foreach (AcadAttributeReference v in item.GetAttributes())
                                {
                                    switch (v.TagString)
                                    {
                                        case "跨层点代号":
                                            if (!string.IsNullOrEmpty(v.TextString))
                                            {
                                                list.Add(v.TextString);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        set.Delete();
                        return list;
                    }
                    catch (Exception e)
                    {
                        e.logging("【CAD】", EventLogEntryType.Information);
                        try
                        {
                            set.Delete();
                        }
                        catch (Exception err)
                        {
                            err.Data.Remove(err.Data.Count - 1);
                        }
                    }
                }
                else MessageBox.Show("未连接到CAD程序");
            }
            catch (Exception e) { e.logging("【CAD】", EventLogEntryType.Information); }
            return null;
        }

        /// <summary>
        /// 框选获取未画标志块
        /// </summary>
        /// <returns></returns>
        static internal DBResult FindNotArkDoc()
        {
            // The result starts with the default state, which is what callers receive when nothing
            // is picked, CAD is busy, or an error is logged.
            DBResult result = new DBResult();
            result.state = default(DBResultState);
            if (app != null)
            {
                try
                {
                    var doc = app.ActiveDocument;
                    //2.判断命令是否处于开启状态
                    bool flag = CancleCommand();
                    if (!flag) return result;
                    //1.判断CAD程序是否空闲
                    if (!app.GetAcadState().IsQuiescent) return result;

                    //4.激活窗口
                    Interaction.AppActivate(app.Caption);
                    var t = new List<short>();
                    var d = new List<object>();
                    //非起始图层
                    t.Add(-4);
                    d.Add("<NOT");
                    t.Add(8);
                    d.Add("*CCZA*");
                    t.Add(-4);
                    d.Add("NOT>");
                    //插入块
                    t.Add(0);
                    d.Add("INSERT");                   

                    var set = doc.SelectionSets.Add(Guid.NewGuid().ToString());
                    set.SelectOnScreen(t.ToArray(), d.ToArray());
                    if (set.Count > 0)
                    {
                        // The second filter is built from the reference block's layer and name;
                        // color is not compared here.
                        var m = set.Item(0) as AcadBlockReference;
                        var name = m.Name;
                        t.Clear();
                        d.Clear();
                        //相同图块
                        t.Add(8);
                        d.Add(m.Layer);
                        t.Add(0);
                        d.Add("INSERT");
                        t.Add(2);
                        d.Add(name);
                        set.Clear();
                        // The count comes from a second on-screen selection, so only matching
                        // blocks inside that selection are counted. Five matches give Result "5"
                        // and state 获取到数量.
                        set.SelectOnScreen(t.ToArray(), d.ToArray());
                        if (set.Count > 0)
                        {
                            var items = new List<string>();
                            foreach (AcadEntity item in set)
                            {
                                items.Add(item.Handle);
                            }                         
                            result.Result =items.Count.ToString();
                            result.state = DBResultState.获取到数量;
                            result.DocumentName = doc.Name;
                        }
                        set.Delete();
                    }
                    else set.Delete();
                }
                catch (Exception e){ e.logging(); }
            }
            else
            {
                MessageBox.Show("未连接到CAD程序");
            }
            return result;
        }

        /// <summary>
        ///  调用CAD指令删除点
        /// </summary>
        public static void Delete(Form frm,DataGridView dgv, Dictionary<string, List<DBResult>> dic)
        {
            // Stores the data, form and grid on `IPCServer` before sending the command, so they
            // are already assigned when DeleteDetected starts. Any exception is swallowed without
            // logging.
            try
            {
                if (app != null)
                {
                    //2.判断命令是否处于开启状态
                    bool flag = CancleCommand();
                    if (!flag) return;

                    //1.判断CAD程序是否空闲
                    if (!app.GetAcadState().IsQuiescent) return;

                    //激活文档
                    var doc = app.ActiveDocument;

                    //添加数据
                    IPCServer.transfer.SetInteropData(dic);

                    //添加传输
                    IPCServer.frm = frm;
                    IPCServer.dgv = dgv;

                    //执行函数
                    doc.SendCommand("DeleteDetected" + "\n");
                }
                else
                {
                    MessageBox.Show("未连接到CAD程序");
                }
            }
            catch
            {

            }
        }
    }
}
