/*
 * Drives a connected AutoCAD instance from a WinForms window and moves objects to and from disk
 * and byte arrays. Most command methods follow one sequence: show a notice and stop if app is
 * null, stop if CancleCommand returns false or AutoCAD is not quiescent, store the form, grid,
 * textbox, payload or callback in IPCServer's static fields, hide the form, bring AutoCAD forward
 * and send a command string ending in a newline. Replies come back later through IPCServer.action,
 * so those fields must be filled before SendCommand. The func_SendCommand overloads all end in the
 * seven-argument version that takes a single object param. SerializableHelp wraps BinaryFormatter,
 * and its path-based Write and Read methods and ReadFile log exceptions instead of throwing them.
 */
using AutoCAD;
using CADLocation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
    /// <summary>
    /// CAD公共方法类型
    /// </summary>
    public static partial class DBFunction
    {
        public delegate bool CallBack(int a, int t);

        /// <summary>
        /// 查找含有某关键字得文字最小外接矩形
        /// </summary>
        public partial class tempmodel
        {
            public string Text { get; set; }
            public double minx { get; set; }
            public double miny { get; set; }
            public double maxx { get; set; }
            public double maxy { get; set; }
            /// <summary>
            /// Stores the text and box corners as given; nothing checks that minx &lt;= maxx or
            /// miny &lt;= maxy.
            /// </summary>
            public tempmodel(string t, double minx, double miny, double maxx, double maxy)
            {
                Text = t;
                this.minx = minx;
                this.miny = miny;
                this.maxx = maxx;
                this.maxy = maxy;
            }
            /// <summary>
            /// Midpoint of the x range: minx 10 and maxx 30 give 20. It is private and only
            /// ToString reads it.
            /// </summary>
            double centerx
            {
                get
                {
                    var minx = this.minx;
                    var maxx = this.maxx;
                    var value = (minx + maxx) / 2;
                    return value;
                }
            }
            /// <summary>
            /// Midpoint of the y range: miny 0 and maxy 10 give 5.
            /// </summary>
            double centery
            {
                get
                {
                    return (miny + maxy) / 2;
                }
            }
            /// <summary>
            /// Tab-separated text, center x and center y. A box from (10,0) to (30,10) labelled "A"
            /// gives "A\t20\t5". The numbers are formatted with the current culture.
            /// </summary>
            public override string ToString()
            {
                string strdd = "{0}\t{1}\t{2}";
                var text = this.Text;
                var centerx = this.centerx;
                var centery = this.centery;
                string str = string.Format(strdd, text, centerx, centery);
                return str;
            }
        }
        /// <summary>
        /// Prepares IPCServer so that the AppendDetected command's reply is added to the grid, then
        /// hands control to AutoCAD. The catch shows the form again only when this setup or the
        /// send fails.
        /// </summary>
        public static void AppendDetected(Form frm, DataGridView dgv, string modeltype)
        {
            if (app == null) { ShowNotConnected(); return; }
            try
            {
                // A false from CancleCommand or a busy AutoCAD returns silently, and the form
                // stays visible.
                var isgo = CancleCommand(); if (!isgo) return;
                var isQuiescent = app.GetAcadState().IsQuiescent; if (!isQuiescent) return;

                AcadDocument doc = app.ActiveDocument;
                // The payload carries the layer name for detected segments, the line color, the
                // scale and the precision in Dou_Other. It is written before SendCommand so the
                // command can read it.
                IPCServer.transfer.SetInteropData(new DescribeData(new DfAttr("CCZA识别线段专用图层", DefineAttribute.colorattr.lineColor.GetRGB(), DefineAttribute.dfattr.Scale), null, null, null, null, null, null) { Dou_Other = DefineAttribute.dfattr.Precision });
                IPCServer.frm = frm;
                IPCServer.dgv = dgv;
                IPCServer.modeltype = modeltype;
                // The AppendResult fills the row of the first selected cell, on the window's thread;
                // static_ is false as every end-point reply passes it to SetCalc.
                IPCServer.action = obj => frm.BeginInvoke(new Action(() => SetDetectedResult.AppendCalc(obj as AppendResult, IPCServer.modeltype,
                    IPCServer.dgv.Rows[IPCServer.dgv.SelectedCells[0].RowIndex], false, (obj as AppendResult)?.DocName)));
                // Hiding the form and activating AutoCAD by its caption lets the user work in the
                // drawing while the command runs. The trailing newline submits the command.
                frm.Hide();
                Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                doc.SendCommand("AppendDetected\n");
            }
            catch
            {
                // Brings the form back to the foreground so the user is not left without a window
                // after a failure.
                frm.Show();
                SetForegroundWindow(frm.Handle);
            }
        }
        /// <summary>
        /// 重新识别：以CAD中的识别结果替换表格中的识别数据
        /// </summary>
        public static void ReplaceDetected(Form frm, DataGridView dgv, string modeltype)
        {
            if (app == null) { ShowNotConnected(); return; }
            try
            {
                var isgo = CancleCommand(); if (!isgo) return;
                var isQuiescent = app.GetAcadState().IsQuiescent; if (!isQuiescent) return;

                AcadDocument doc = app.ActiveDocument;
                IPCServer.transfer.SetInteropData(new DescribeData(new DfAttr("CCZA识别线段专用图层", DefineAttribute.colorattr.lineColor.GetRGB(), DefineAttribute.dfattr.Scale), null, null, null, null, null, null) { Dou_Other = DefineAttribute.dfattr.Precision });
                IPCServer.frm = frm;
                IPCServer.dgv = dgv;
                IPCServer.modeltype = modeltype;
                frm.Hide();
                Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                doc.SendCommand("ReplaceDetected\n");
            }
            catch
            {
                frm.Show();
                SetForegroundWindow(frm.Handle);
            }
        }
        /// <summary>
        /// 当前图纸中所有楼层基点(all为true)或跨层对应点的图块
        /// </summary>
        static List<string> GetCrossBlocks(bool all)
        {
            // A fresh GUID name keeps the selection set from clashing with an existing one. Group
            // code 0 limits the set to INSERT entities (block references), and code 2 limits it to
            // the chosen block name across the whole drawing.
            AcadSelectionSet set = app.ActiveDocument.SelectionSets.Add(Guid.NewGuid().ToString());
            set.Select(AcSelect.acSelectionSetAll, null, null, new short[] { 0, 2 }, new object[] { "INSERT", all ? "CCZA楼层基点图块" : "CCZA跨层专用图块" });
            List<string> handles = new List<string>();
            foreach (AcadEntity item in set) handles.Add(item.Handle);
            // The handle strings are copied out first, so the set can be deleted before returning.
            set.Delete();
            return handles;
        }
        /// <summary>
        /// 是否已设置楼层基点(设置跨层对应点的前提)
        /// </summary>
        public static bool func_CheckBasicCrossPoint()
        {
            // Short-circuit evaluation means GetCrossBlocks, which dereferences app, runs only
            // when connected.
            return app != null && GetCrossBlocks(true).Count > 0;
        }
        /// <summary>
        /// 在CAD中定位显示所有楼层基点(all为true)或跨层对应点
        /// </summary>
        public static void ShowCross(bool all)
        {
            if (app == null) { ShowNotConnected(); return; }
            // func_Location receives the handle list, which is empty when the drawing has no such
            // block.
            func_Location(GetCrossBlocks(all));
        }
        /// <summary>
        /// 拆分多段线实体,
        /// </summary>
        /// <param name="bl">true执行函数,false执行命令</param>
        public static void func_ExplodeTrch_Entitys(bool bl)
        {
            // Copies the static app into a local, so the checks and the calls below use one
            // reference.
            var app = DBFunction.app;
            if (app == null) { ShowNotConnected(); return; }
            try
            {
                var isgo = CancleCommand(); if (!isgo) return;
                var isQuiescent = app.GetAcadState().IsQuiescent; if (!isQuiescent) return;

                AcadDocument doc;
                doc = app.ActiveDocument;
                // bl true sends XZFJ and false sends FJ. Failures are only logged, and no form is
                // hidden or shown.
                if (bl)
                    doc.SendCommand("XZFJ\n");
                else
                    doc.SendCommand("FJ\n");
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex);
            }
        }
        private static void ShowNotConnected(string str = "未连接到CAD程序")
        {
            // A null or empty message shows nothing, so a caller can pass "" to suppress the
            // notice.
            if (!string.IsNullOrEmpty(str))
                NoticeBox.ShowBox(str);
        }
            /// <summary>
            /// 查找相同高程的坐标点
            /// </summary>
            /// <param name="frm"></param>
            /// <param name="textbox"></param>
        public static void func_GerSameLine(Form frm, TextBox textbox)
        {
            if (app == null) { ShowNotConnected(); return; }
            var isgo = CancleCommand(); if (!isgo) return;
            var isQuiescent = app.GetAcadState().IsQuiescent; if (!isQuiescent) return;

            frm.Hide();
            try
            {
                Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);

                AcadDocument doc = app.ActiveDocument;

                IPCServer.frm = frm;
                IPCServer.textbox = textbox;
                doc.SendCommand("GetSameLine\n");
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex);
                frm.Show();
                SetForegroundWindow(frm.Handle);
            }
        }
        /// <summary>
        /// Sends the search text and the exact-match flag as a two-element object array, with the
        /// caller's handler as IPCServer.action, then runs the given command.
        /// </summary>
        public static void FindText(Action<object> handel, string command, Form frm, bool frmShow, string content, bool isExact)
        {
            if (app != null)
            {
                AcadDocument doc = null;
                try
                {
                    // If reading ActiveDocument throws, the user gets a connection notice and
                    // nothing else runs.
                    doc = app.ActiveDocument;
                }
                catch (Exception ex)
                {
                    NoticeBox.ShowBox("CAD连接异常!");
                    PBFunc.RemoveEx(ex);
                    return;
                }

                // A false from CancleCommand is reported as a task conflict. A non-quiescent
                // AutoCAD returns without any notice.
                var isgo = CancleCommand(); if (!isgo) { NoticeBox.ShowBox("CAD任务冲突,无法执行当前任务!"); return; }
                var isQuiescent = app.GetAcadState().IsQuiescent;
                if (!isQuiescent) return;

                // The form is hidden only when frmShow is true and a form is given.
                if (frmShow && frm != null)
                {
                    frm.Hide();
                }
                try
                {
                    Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    IPCServer.frm = frm;
                    IPCServer.transfer.SetInteropData(new object[] { content, isExact });
                    IPCServer.action = handel;
                    doc.SendCommand(command + "\n");
                }
                catch (Exception ex)
                {
                    StaticHelper.LogException(ex);
                    frm.Show();
                    SetForegroundWindow(frm.Handle);
                }
            }
            else
            {
                ShowNotConnected();
            }
        }
        /// <summary>
        /// 给CAD发送命令,执行CAD功能
        /// </summary>
        /// <param name="handel">回调函数</param>
        /// <param name="command">命令语句</param>
        /// <param name="frm">向AutoCAD发送命令的窗体</param>
        /// <param name="frmShow">true:窗体隐藏,命令执行完弹出窗体</param>
        /// <param name="activedoc">true:先将CAD窗体激活显示到最前面</param>
        /// <param name="msgshow">是否显示消息,消息会被自动存入日志</param>
        /// <param name="param">传递给CAD程序的参数</param>
        /// <returns>是否执行成功</returns>
        public static bool func_SendCommand(Action<object> handel, string command, Form frm, bool frmShow, bool activedoc, bool msgshow = true, object param = null)
        {
            if (app != null)
            {
                AcadDocument doc = null;
                try
                {
                    doc = app.ActiveDocument;
                }
                catch (Exception ex)
                {
                    NoticeBox.ShowBox("CAD连接异常!");
                    PBFunc.RemoveEx(ex);
                    return false;
                }

                var isgo = CancleCommand(); if (!isgo) { NoticeBox.ShowBox("CAD任务冲突,无法执行当前任务!"); return false; }
                var isQuiescent = app.GetAcadState().IsQuiescent;
                if (!isQuiescent) return false;

                if (frmShow && frm != null)
                {
                    frm.Hide();
                }
                try
                {
                    if (activedoc)
                    {
                        // A minimized AutoCAD window is restored before it is activated.
                        if (app.WindowState == AcWindowState.acMin) app.WindowState = AcWindowState.acNorm;
                        Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    }
                    IPCServer.frm = frm;
                    // A null param or handel leaves the previous IPCServer payload or callback in
                    // place rather than clearing it. A command sent without them may therefore see
                    // values from an earlier call.
                    if (param != null)
                        IPCServer.transfer.SetInteropData(param);
                    if (handel != null)
                        IPCServer.action = handel;
                    doc.SendCommand(command + "\n");
                    return true;
                }
                catch (Exception ex)
                {
                    StaticHelper.LogException(ex);
                    // The form is shown again whenever one was given, whether or not it was hidden
                    // above.
                    if (frm != null)
                    {
                        frm.Show();
                        SetForegroundWindow(frm.Handle);
                    }
                    return false;
                }
            }
            else
            {
                // With msgshow false, a missing connection just returns false without a notice.
                if (msgshow)
                    ShowNotConnected();
                return false;
            }
        }
        /// <summary>
        /// 给CAD发送命令，不指定窗体和回调函数
        /// </summary>
        /// <param name="command">命令语句</param>
        /// <param name="activedoc">true:先将CAD窗体激活显示到最前面</param>
        /// <param name="msgshow">是否显示消息</param>
        public static bool func_SendCommand(string command, bool activedoc, bool msgshow)
        {
            return func_SendCommand(null, command, null, false, activedoc, msgshow, null);
        }
        /// <summary>
        /// 给CAD发送命令，参数依次同func_SendCommand的frmShow、activedoc、msgshow
        /// </summary>
        public static bool func_SendCommand(Action<object> handel, string command, Form frm, bool useRoom, bool regen, bool isChildThread)
        {
            return func_SendCommand(handel, command, frm, useRoom, regen, isChildThread, null);
        }
        /// <summary>
        /// 给CAD发送命令，参数依次同func_SendCommand的frmShow、activedoc、msgshow，param可逐个给出
        /// </summary>
        public static bool func_SendCommand(Action<object> handel, string command, Form frm, bool SpaceBar, bool isShowMessage, bool isSetLayer, params object[] param)
        {
            return func_SendCommand(handel, command, frm, SpaceBar, isShowMessage, isSetLayer, (object)param);
        }
        /// <summary>
        /// 给CAD发送命令，参数依次同func_SendCommand的frmShow、activedoc、msgshow、param
        /// </summary>
        public static bool func_SendCommand<T>(Action<object> handel, string command, Form frm, bool autoselect, bool closeform, bool diatance, List<T> infos)
        {
            return func_SendCommand(handel, command, frm, autoselect, closeform, diatance, (object)infos);
        }
    }
    /// <summary>
    /// 实现对象的序列化和反序列化
    /// </summary>
    [Serializable]
    public class SerializableHelp
    {
        /// <summary>
        /// 根据路径文件进行写入
        /// </summary>
        /// <param name="path">文件绝对路径</param>
        public static void Write(string path, object value)
        {
            try
            {
                var temp = path;
                var filename = temp.Substring(0, path.LastIndexOfAny(new[] { '\\', '/' }));
                if (!Directory.Exists(filename))
                    Directory.CreateDirectory(filename);
                BinaryFormatter formatter = new BinaryFormatter();
                // FileMode.Create overwrites an existing file, and FileShare.None keeps other
                // openers out while the object is written.
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    formatter.Serialize(fs, value);
                    fs.Flush();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex); return;
            }
        }
        /// <summary>
        /// Returns null both for a missing file and for any read or deserialization failure, so a
        /// caller cannot tell the two apart. The path is printed to the debug output first.
        /// </summary>
        public static object Read(string path)
        {
            try
            {
                StaticHelper.DebugPrint("【Read2】:"+path);
                object result = null;
                if (File.Exists(path))
                {
                    var fileitem = new BinaryFormatter();
                    using (Stream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None))
                    {
                        result = fileitem.Deserialize(stream);
                        stream.Flush();
                    }
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex);
                return null;
            }
        }
        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than requested, advancing p until the
        /// whole length is filled. Returns null when the file is missing or reading fails.
        /// </summary>
        public static byte[] ReadFile(string path)
        {
            if (File.Exists(path))
                try
                {
                    Stream stream = File.OpenRead(path);
                    var value = new byte[stream.Length];
                    int p = 0;
                    while (p < value.LongLength)
                        p += stream.Read(value, p, value.Length - p);
                    stream.Flush();
                    stream.Dispose();
                    stream.Close();
                    return value;
                }
                catch (Exception ex)
                {
                    StaticHelper.LogException(ex);
                }
            byte[] buffer = null;
            return buffer;
        }
        /// <summary>
        /// 交给CAD的数据，由随后发送的CAD命令从 Transfer 读取
        /// </summary>
        public static void Write(object value)
        {
            IPCServer.transfer.SetInteropData(value);
        }
        /// <summary>
        /// 对象序列化为字节
        /// </summary>
        public static byte[] Save(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }
        /// <summary>
        /// 字节反序列化为对象
        /// </summary>
        public static object Read(byte[] values)
        {
            using (MemoryStream stream = new MemoryStream(values))
                return new BinaryFormatter().Deserialize(stream);
        }
        /// <summary>
        /// 按当前文件的定额类型写出框架表数据库
        /// </summary>
        public static void ReadFrameworkSqlData(string path)
        {
            var dictionary = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            var quotatype = dictionary == null ? null : StaticHelper.BinaryDeserialize(dictionary.value);
            Write(path, "18".Equals(quotatype) ? Properties.Resources.框架表18 : Properties.Resources.框架表13);
        }
        /// <summary>
        /// A missing file is ignored. Other delete failures propagate.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }
        /// <summary>
        /// Writes the raw bytes with no length prefix, overwriting any existing file. Unlike
        /// Write(path, object), it does not create the directory, so a missing folder ends up
        /// logged.
        /// </summary>
        public static void Write(string path, byte[] values)
        {
            try
            {
                BinaryWriter w = new BinaryWriter(File.Open(path, FileMode.Create));
                w.Write(values);
                w.Flush();
                w.Close();
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex);
            }
        }
    }
}
