/*
 * Drives a running AutoCAD session through the COM object held in app. CancleCommand brings the
 * AutoCAD window forward and sends Escape when a command is pending, and every operation that
 * works on the drawing calls it first and stops if it returns false. func_GetCADVersion checks a
 * fixed list of registry keys to map installed releases to their install folders. CopyFolder
 * unpacks the support archive that matches the OS bitness, and Clear empties a folder tree but
 * keeps .arx files. RegEvent copies the current display settings into transfer objects, hands them
 * to IPCServer.transfer and sends the RegistEvent command, while func_GetBasicLength lets the user
 * pick points, draws a polyline through them, labels its length and returns it.
 */
using AutoCAD;
using MouseKeyboardActivityMonitor;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using CADLocation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

namespace ALRELIN._0._1
{
    /// <summary>
    /// CAD图层平台特性代理
    /// </summary>
    public static partial class DBFunction
    {
        #region 常量值
        const int SW_SHOWNORMAL = 1;
        const int SW_RESTORE = 9;
        const int SW_SHOWNOACTIVATE = 4;
        const int WM_KEYDOWN = 0x100;//按下
        const int WM_KEYUP = 0x101; //释放
        const int WM_SYSCHAR = 0x0106;
        const int WM_SYSKEYUP = 0x105;
        const int WM_SYSKEYDOWN = 0x104;
        const int WM_CHAR = 0x102; //字符
        const int WM_ENTERIDLE = 0x121; //进入消息
        #endregion
        #region Win32Api参数

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern IntPtr FindWindow(string pClsName, string pWndName);

        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("User32.dll")]
        static extern bool SetCursorPos(int X, int Y);

        [DllImport("User32")]
        static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

        [DllImport("user32.dll")]
        static extern void keybd_event(byte vk, byte scan, uint flags, uint extrainfo);

        [DllImport("User32.dll")]
        static extern bool SetWindowPos(IntPtr hWnd2, IntPtr hWnd2InsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        [DllImport("user32")]
        public static extern int EnumWindows(CallBack pfnEnumWindowsProc, int lParam);//枚举窗口对象

        [DllImport("user32.dll")]
        static extern int GetWindowTextW(IntPtr hWnd, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpString, int nMaxCount);//获取窗口标题

        [DllImport("user32.dll")]
        static extern int GetClassNameW(IntPtr hwnd, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder name, int nMaxCount);//获取窗口类名

        [DllImport("user32.dll")]
        static extern IntPtr SetActiveWindow(IntPtr hWnd);//获取活动窗口
        #endregion

        #region 字段成员

        /// <summary>
        /// CAD主版本
        /// </summary>
        public static int CADVersion_Major = 0;

        /// <summary>
        /// CAD版本信息类型
        /// </summary>
        public static string CADVersion = "AutoCAD.Application.16";

        /// <summary>
        /// CAD颜色版本，适用于当前CAD的最新版本
        /// </summary>
        public static string ColorVersion = "AutoCAD.AcCmColor.16";

        /// <summary>
        /// CAD命令查询存储列表
        /// </summary>
        public static Dictionary<string, string> docCommands;

        /// <summary>
        /// CAD应用程序宿主
        /// </summary>
        public static AcadApplication app;

        /// <summary>
        /// 键盘钩子
        /// </summary>
        public static KeyboardHookListener m_KeyboardHookManager;

        static bool bm_KeyboardHookManager_KeyDown, bm_KeyboardHookManager_KeyPress;

        /// <summary>
        /// 量取时按下了Ctrl键(ctrlPressed)、Z键(zPressed)，两者都按下时撤销上一点
        /// </summary>
        static bool ctrlPressed, zPressed;

        #endregion

        #region 自定义方法
        /// <summary>
        /// 连接CAD：取正在运行的CAD应用程序(配置项CADVersion给出其发布地址)，按其版本设置颜色版本，注册交互事件并启动键盘钩子
        /// </summary>
        /// <returns>连接结果，显示在状态栏</returns>
        public static string func_Conn()
        {
            try
            {
                app = (AcadApplication)Activator.GetObject(typeof(AcadApplication), Helper.ReadConfig(CADVersion));
                CADVersion_Major = int.Parse(app.Version.Split('.')[0]);
                ColorVersion = "AutoCAD.AcCmColor." + CADVersion_Major;
                RegEvent();
                KHook.Hook_Start();
                return "已连接到CAD程序:" + app.Caption;
            }
            catch (Exception e)
            {
                app = null;
                StaticHelper.LogException(e, "【CAD_Conn】", EventLogEntryType.Information);
                return "未连接到CAD程序";
            }
        }
        /// <summary>
        /// 打开CAD备份文件：选择的.bak文件复制为同名的.bak.dwg后在CAD中打开
        /// </summary>
        public static void func_Open()
        {
            if (app == null)
            {
                NoticeBox.ShowBox("未连接到CAD程序");
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog { Title = "打开CAD备份文件", Filter = "CAD备份文件(*.bak)|*.bak" };
            if (dialog.ShowDialog() != DialogResult.OK) return;
            string dwg = dialog.FileName + ".dwg";
            File.Copy(dialog.FileName, dwg, true);
            app.Documents.Open(dwg);
        }
        /// <summary>
        /// 设置当前图层，图层不存在时先新建
        /// </summary>
        /// <param name="layerName">图层名称</param>
        public static void func_SetActiveLayer(string layerName)
        {
            AcadDocument doc = app.ActiveDocument;
            doc.ActiveLayer = doc.Layers.Add(layerName);
        }
        /// <summary>
        /// 提示用户（如未连接到CAD程序）
        /// </summary>
        static void PromptUser(string msg)
        {
            NoticeBox.ShowBox(msg);
        }
        /// <summary>
        /// 提示用户激活CAD（如未连接到CAD程序）
        /// </summary>
        static void func_PromptActivateCAD(string msg)
        {
            NoticeBox.ShowBox(msg);
        }
        /// <summary>
        /// 解压zip文件到目标文件夹，已有的文件被覆盖
        /// </summary>
        static void ExtractZip(string zipPath, string targetPath)
        {
            using (ZipArchive zip = ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string path = Path.Combine(targetPath, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    if (entry.Name.Length > 0) entry.ExtractToFile(path, true);
                }
            }
        }
        /// <summary>
        /// 终止CAD命令
        /// </summary>
        /// <returns></returns>
        public static bool CancleCommand()
        {
            try
            {
                // IsQuiescent is false while AutoCAD is busy with a command; when it is already
                // idle nothing is sent and the method still returns true.
                if (app.GetAcadState().IsQuiescent == false)//判断CAD是否可用，如果不可用就先终止cad命令
                {
                    // FindWindow with a null class matches the top-level window whose title equals
                    // app.Caption exactly; if none matches, intptr is IntPtr.Zero and the window
                    // calls below receive that.
                    IntPtr intptr = FindWindow(null, app.Caption);//获取CAD句柄
                    // The delegate lives only for this synchronous EnumWindows call, whose return
                    // value is ignored, so Recall only decides how far the enumeration runs.
                    CallBack c = new CallBack(Recall);
                    //枚举最前端窗口，可以使用EnumThreadWindows可以枚举CAD的窗口，获得各种信息类型需要修改Recall的实现和方法委托
                    EnumWindows(c, 0);
                    // The window is activated and brought to the foreground before the Escape is
                    // queued, because SendKeys delivers keystrokes to whichever window has focus.
                    SetActiveWindow(intptr);
                    SetForegroundWindow(intptr);
                    // The Escape keystroke sits between a WM_SYSKEYDOWN and a WM_SYSKEYUP message
                    // sent directly to the AutoCAD window handle.
                    SendMessage(intptr, WM_SYSKEYDOWN, 13, 0);
                    SendKeys.Send("{ESC}");
                    SendMessage(intptr, WM_SYSKEYUP, 13, 0);
                }
                return true;
            }
            catch (Exception e)
            {
                // Any COM or Win32 failure, including app being null, is logged at Information
                // level and reported as false; RegEvent and func_GetBasicLength stop when they get
                // false.
                StaticHelper.LogException(e, "【CAD_CancleCommand】", EventLogEntryType.Information);
                return false;
            }
        }
        /// <summary>
        /// EnumWindows callback: returning false stops the enumeration, so it runs until a window's
        /// title and class name both contain the given keywords, or until every top-level window
        /// has been visited.
        /// </summary>
        public static bool Recall(int hwnd, int lParam)//参数固定 返回布尔值
        {
            // One 256-character buffer serves both calls; the title is copied to nText before
            // GetClassNameW overwrites it, and longer titles or class names are cut to fit.
            StringBuilder title = new StringBuilder(256);//需要获取标题栏和窗体的类名称
            IntPtr Ptr;
            Ptr = new IntPtr(hwnd);
            GetWindowTextW(Ptr, title, title.Capacity);
            string nText = title.ToString();
            GetClassNameW(Ptr, title, title.Capacity);
            string str1 = title.ToString();
            if (nText.IndexOf("窗口名关键字") >= 0 && str1.IndexOf("类名关键字") >= 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 清除文件夹下所有文件与文件夹
        /// </summary>
        /// <param name="path"></param>
        static void Clear(string path)
        {
            // Null or empty paths and folders that do not exist are ignored, so a missing folder
            // never causes an exception here.
            if (!string.IsNullOrEmpty(path))
            {
                if (!Directory.Exists(path))
                {
                    return;
                }
                DirectoryInfo di = new DirectoryInfo(path);
                DirectoryInfo[] child = di.GetDirectories();
                FileInfo[] file = di.GetFiles();
                // Files at this level are deleted before the method recurses into subfolders; the
                // subfolders themselves are only emptied and stay in place.
                for (int i = 0; i < file.Length; i++)
                {
                    // The extension check is case-insensitive through ToLower, so both Tool.arx
                    // and Tool.ARX are kept.
                    if (file[i].Extension.ToLower()==".arx")//程序会依赖arx,故防止误删，会造成CAD崩溃
                    {
                        continue;
                    }
                    else
                    {
                        File.Delete(file[i].FullName);
                    }
                }
                for (int i = 0; i < child.Length; i++)
                {
                    Clear(child[i].FullName);
                }
            }
        }
        /// <summary>
        /// 获取系统可用的CAD版本,
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> func_GetCADVersion()
        {
            // Each list position sets the entry name: registryInstalledSoftwareAW names it AutoCAD
            // plus index plus 2007, so index 0 gives AutoCAD2007 and the R18.0 key at index 3
            // gives AutoCAD2010.
            List<string> list_subkey = new List<string>();
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R17.0\ACAD-5001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R17.1\ACAD-6001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R17.2\ACAD-7001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R18.0\ACAD-8001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R18.1\ACAD-9001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R18.2\ACAD-A001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R19.0\ACAD-B001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R19.1\ACAD-D001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R20.0\ACAD-E001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R20.1\ACAD-F001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R21.0\ACAD-G001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R22.0\ACAD-H001:804");
            list_subkey.Add(@"SOFTWARE\Autodesk\AutoCAD\R23.0\ACAD-I001:804");

            // Only keys present under HKEY_LOCAL_MACHINE produce an entry, so the dictionary can
            // have gaps or be empty; names never collide because each index is used once.
            Dictionary<string, string> dic_subkey150 = new Dictionary<string, string>();
            for (int i = 0; i < list_subkey.Count; i++)
            {
                // 进行注册表遍历
                registryInstalledSoftwareAW(list_subkey[i], i, dic_subkey150);
            }
            return dic_subkey150;
        }
        /// <summary>
        /// 遍历注册表的安装应用程序
        /// </summary>
        /// <param name="AWsub23"></param>
        /// <param name="InstallSoftWareList"></param>
        private static void registryInstalledSoftwareAW(string AWsub23, int i, Dictionary<string, string> InstallSoftWareList)
        {
            try
            {
                // OpenSubKey opens the key read-only and returns null for a missing key, which is
                // then skipped.
                using (RegistryKey tskeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AWsub23))
                if (tskeys != null)
                {
                    RegistryKey tkeys = tskeys;
                    // If the key exists but has no AcadLocation value, GetValue returns null and
                    // ToString throws; the empty catch swallows this and that release is left out.
                    string softName = tkeys.GetValue("AcadLocation").ToString();
                    InstallSoftWareList.Add(string.Format("AutoCAD{0}", i + 2007), softName);
                }
            }
            catch { }
        }
        /// <summary>
        /// 拷贝ARX文件夹
        /// </summary>
        static void CopyFolder()
        {
            // All source paths are built from the process's current directory, so the result
            // depends on where the program was started.
            string strPath = Environment.CurrentDirectory;
            //从资源管理器中获得文件目录与文件名
            string sourcePath = strPath + @"\CADFunction";
            string CopyPathx64 = sourcePath + @"\Sysx64.zip";
            string CopyPathx86 = sourcePath + @"\Sysx86.zip";
            // The target folder is fixed and created on demand; errors from CreateDirectory or the
            // extraction are not caught in this method.
            string copyArx = @"C:\Program Files\Autodesk\Support";
            //检查目标目录是否存在
            if (!System.IO.Directory.Exists(copyArx))
            {
                System.IO.Directory.CreateDirectory(copyArx);
            }
            // Only the archive that matches the operating system's bitness goes to ExtractZip, and
            // the archive for the other bitness is deleted afterwards if it exists.
            if (!Environment.Is64BitOperatingSystem)
            {
                ExtractZip(CopyPathx86, copyArx);
                if (File.Exists(CopyPathx64))
                    File.Delete(CopyPathx64);
            }
            else
            {
                ExtractZip(CopyPathx64, copyArx);
                if (File.Exists(CopyPathx86))
                    File.Delete(CopyPathx86);
            }
        }
        /// <summary>
        /// 注册和初始化CAD交互
        /// </summary>
        static void RegEvent()
        {
            if (app != null)
            {
                // A pending command is cancelled first, and a failure makes RegEvent return
                // without touching the drawing; when app is null nothing happens at all.
                bool canaccess = CancleCommand();
                if (!canaccess)
                {
                    return;
                }
                AcadDocument doc = null;
                try
                {
                    doc = app.ActiveDocument;
                    #region 形参赋值
                    //形参赋值
                    if (DefineAttribute.dfattr == null || DefineAttribute.colorattr == null)
                    {
                        // Both settings objects are replaced with defaults from the true-flag
                        // constructors, even when only one of them was null.
                        DefineAttribute.dfattr = new DFAttr(true);
                        DefineAttribute.colorattr = new ColorAttr(true);
                    }
                    // The settings are copied field by field into the Transfer types instead of
                    // being passed on directly, and each colour is rebuilt from its RGB value.
                    Transfer.DFAttr dfAttr = new Transfer.DFAttr();
                    Transfer.ColorAttr colorAttr = new Transfer.ColorAttr();
                    dfAttr.SetAttr(
                        DefineAttribute.dfattr.Scale,
                        DefineAttribute.dfattr.LineWeight,
                        DefineAttribute.dfattr.Precision,
                        DefineAttribute.dfattr.Height,
                        DefineAttribute.dfattr.Offset,
                        DefineAttribute.dfattr.BlockScale,
                        DefineAttribute.dfattr.Roation,
                        DefineAttribute.dfattr.Msk,
                        DefineAttribute.dfattr.Show
                        );
                    colorAttr.lineColor = new Transfer.DefineColor(DefineAttribute.colorattr.lineColor.GetRGB());
                    colorAttr.areaColor = new Transfer.DefineColor(DefineAttribute.colorattr.areaColor.GetRGB());
                    colorAttr.cblockColor = new Transfer.DefineColor(DefineAttribute.colorattr.cblockColor.GetRGB());
                    colorAttr.dblockColor = new Transfer.DefineColor(DefineAttribute.colorattr.dblockColor.GetRGB());
                    colorAttr.textColor = new Transfer.DefineColor(DefineAttribute.colorattr.textColor.GetRGB());
                    colorAttr.opontColor = new Transfer.DefineColor(DefineAttribute.colorattr.opontColor.GetRGB());
                    colorAttr.xpontColor = new Transfer.DefineColor(DefineAttribute.colorattr.xpontColor.GetRGB());
                    colorAttr.wpontColor = new Transfer.DefineColor(DefineAttribute.colorattr.wpontColor.GetRGB());
                    colorAttr.gapColor = new Transfer.DefineColor(DefineAttribute.colorattr.gapColor.GetRGB());
                    colorAttr.pipeColor = new Transfer.DefineColor(DefineAttribute.colorattr.pipeColor.GetRGB());
                    // The array holds the colour settings first and the line settings second; it
                    // is handed to IPCServer.transfer before RegistEvent is sent, and the trailing
                    // newline submits that command at the AutoCAD prompt.
                    IPCServer.transfer.SetInteropData(new object[] { colorAttr, dfAttr });
                    doc.SendCommand("RegistEvent\n");
                    #endregion
                }
                catch (Exception e)
                {
                    // Failures here are logged as warnings and shown in a NoticeBox; the dialog
                    // result is not used and the method returns.
                    StaticHelper.LogException(e, null, EventLogEntryType.Warning);
                    DialogResult dr = NoticeBox.ShowBox("连接CAD异常,加载基础数据出错!", null);
                    return;
                }
            }
        }
        /// <summary>
        /// 量取CAD原始数据
        /// </summary>
        /// <returns>返回值类型为DBResult,原始数据,无精度控制</returns>
        public static DBResult func_GetBasicLength(Form main)
        {
            if (app != null)
            {
                // A pending command is cancelled before picking starts; if that fails, the state
                // is 错误_CAD_无效 and nothing is drawn.
                bool canaccess = CancleCommand();
                if (canaccess == false)
                {
                    return new DBResult
                    {
                        state = DBResultState.错误_CAD_无效
                    };
                }
                AcadAcCmColor color = null;
                try
                {
                    // A single colour object serves both drawn objects: it starts as ByLayer for
                    // the polyline and is switched to the text RGB before the label gets it; both
                    // inner exit paths delete it.
                    color = app.GetInterfaceObject(ColorVersion) as AcadAcCmColor;
                    color.ColorIndex = AcColor.acByLayer;
                    // A minimised AutoCAD window is restored and activated by its caption so the
                    // user can pick points in it.
                    if (app.WindowState == AcWindowState.acMin)
                    {
                        app.WindowState = AcWindowState.acNorm;
                    }
                    Microsoft.VisualBasic.Interaction.AppActivate(app.Caption);
                    func_SetActiveLayer("CCZA量取长度专用图层");
                    AcadLWPolyline lwpol = null;
                    AcadDocument doc = app.ActiveDocument;

                    AcadModelSpace space = doc.ModelSpace;
                    // vertices keeps only the first two picked points, and later picks go straight
                    // into the polyline, so the label position is computed from the first segment
                    // alone.
                    double[] vertices = new double[4];
                    double[] point;
                    try
                    {
                        int i = 0;
                        point = null;
                        // The loop has no normal exit and ends only when GetPoint throws; the
                        // catch below then treats picking as finished.
                        while (true)
                        {
                            // The first pick has no base point, and every later pick passes the
                            // previous point as its base, so AutoCAD shows a rubber-band line from
                            // it.
                            if (point == null)
                                point = (double[])doc.Utility.GetPoint(Missing.Value, Missing.Value);
                            else
                                point = (double[])doc.Utility.GetPoint(point, "请点取下一点");
                            i++;
                            if (i == 1)
                            {
                                vertices[0] = point[0];
                                vertices[1] = point[1];
                            }
                            if (i == 2)
                            {
                                vertices[2] = point[0];
                                vertices[3] = point[1];
                                lwpol = space.AddLightWeightPolyline(vertices);
                                lwpol.Layer = "CCZA量取长度专用图层";
                                lwpol.TrueColor = color;
                            }
                            else if (i > 2)
                            {//多段线添加新顶点
                                // Vertex indices start at zero, so the third pick (i = 3) goes in
                                // at index 2, after the two existing vertices, and each later pick
                                // is appended at the end.
                                lwpol.AddVertex(i - 1, new double[2] { point[0], point[1] });
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        //当右键时候跳出
                        StaticHelper.LogException(e, "【CAD】已处理", EventLogEntryType.Information);
                        // A null polyline means fewer than two points were picked, so nothing was
                        // drawn and the call counts as the user leaving.
                        if (lwpol != null)
                        {
                            main.Visible = true;
                            main.Focus();
                            // The length is formatted with up to two decimals and no trailing
                            // zeros, so 12.345 becomes 12.35 and 10.0 becomes 10; this string is
                            // both the label and DBResult.Result.
                            string text = lwpol.Length.ToString("0.##");
                            // txpoion holds x, y and, at index 2, a rotation; the text goes in at
                            // z = 0 with the height from DefineAttribute.dfattr.
                            double[] txpoion = PBFunc.func_GetTextInsertPoint(vertices);
                            AcadModelSpace spc = space;
                            AcadText attext = spc.AddText(text, new double[] { txpoion[0], txpoion[1], 0 }, DefineAttribute.dfattr.Height);
                            color.SetRGB(DefineAttribute.colorattr.textColor.color_R, DefineAttribute.colorattr.textColor.color_G, DefineAttribute.colorattr.textColor.color_B);
                            attext.TrueColor = color;
                            attext.Rotation = txpoion[2];
                            attext.Layer = "CCZA文字标记图层";

                            // The same two-item XData, the polyline's handle under codes 1001 and
                            // 1000, is written to both the line and its label, so the label
                            // carries the line's handle.
                            short[] Datetype = { 1001, 1000 };
                            object[] Datavalue = new object[2] { lwpol.Handle, lwpol.Handle };
                            lwpol.SetXData(Datetype, Datavalue);
                            attext.SetXData(Datetype, Datavalue);
                            // app.Update refreshes the display before Delete releases the colour
                            // object.
                            app.Update();
                            color.Delete();
                            // The result carries the drawing name, the polyline's handle and the
                            // formatted length.
                            return new DBResult()
                            {
                                DocumentName = doc.Name,
                                Handles = new List<string> { lwpol.Handle },
                                state = DBResultState.成功,
                                Result = text
                            };
                        }
                        else
                        {//不存在多段线则删除颜色类
                            color.Delete();
                            return new DBResult()
                            {
                                state = DBResultState.错误_用户主动退出
                            };
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors outside the picking loop, such as a failed colour or layer call, are
                    // logged, the colour object is released, and control falls through to the result below.
                    StaticHelper.LogException(e, "【CAD】", EventLogEntryType.Information);
                    if (color != null) try { color.Delete(); } catch { }
                }
            }
            // The 错误_用户主动退出 state is also returned when app is null and after an error logged
            // above.
            return new DBResult()
            {
                state = DBResultState.错误_用户主动退出
            };
        }
        #endregion
    }
}
