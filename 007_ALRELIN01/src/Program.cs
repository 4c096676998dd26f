/*
 * Startup support for the Windows Forms program. A thread-exception handler appends the message
 * and stack trace to a per-day log file under the startup folder, then sounds three beeps. A
 * helper returns a resource file path on drive R: and can first copy the file there from a fixed
 * debug folder. An AssemblyResolve handler loads System.Data.SQLite from Native\64 or Native\32,
 * chosen by process bitness. That handler only runs once CurrentDomain_AssemblyResolve_oldpro has
 * subscribed it, so the subscription has to come before SQLite is first loaded.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ALRELIN._0._1
{
    static class Program
    {
        [DllImport("User32.dll")]
        private static extern int SendMessage(int p0, int p1, int p2, ref COPYDATASTRUCT p3);
        [DllImport("User32.dll")]
        private static extern int FindWindow(String p0, String p1);
        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(Int32 hWnd);
        [DllImport("Kernel32.dll")]
        public static extern Boolean Beep(Int32 dwFreq, Int32 dwDuration);

        /// <summary>
        /// 应用程序的主入口点。命令行的第一个参数是要打开的工程文件；程序已在运行时，
        /// 把文件交给已打开的主窗口（WM_COPYDATA）并退出。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            CurrentDomain_AssemblyResolve_oldpro();
            Application.ThreadException += Application_ThreadException;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string path = args.Length > 0 ? args[0] : null;
            Process current = Process.GetCurrentProcess();
            Process running = Process.GetProcessesByName(current.ProcessName)
                .FirstOrDefault(predicate => predicate.Id != current.Id && predicate.MainWindowHandle != IntPtr.Zero);
            if (running != null)
            {
                int hWnd = running.MainWindowHandle.ToInt32();
                if (path != null)
                {
                    COPYDATASTRUCT copydata = new COPYDATASTRUCT();
                    copydata.dwData = IntPtr.Zero;
                    copydata.lpData = new FileInfo(path).FullName;
                    copydata.cbData = Encoding.Default.GetBytes(copydata.lpData).Length + 1;
                    SendMessage(hWnd, 0x004A, 0, ref copydata);//WM_COPYDATA
                }
                SetForegroundWindow(hWnd);
                return;
            }
            // Jalrelio 的模块初始化在首次用到它时注册 IMessenger，FormParent 的构造函数取用之前已完成。
            Application.Run(new FormParent(path));
        }

        /// <summary>
        /// Matches the Application.ThreadException signature. Any failure while writing the log is
        /// shown in a message box instead of being thrown again.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            const string s = "\n\n{0} ErrorLog:";
            StackTrace st;
            Type t;
            StringBuilder sb;

            string logDir, logFileName, logPath;

            try
            {
                t = Type.GetType("ALRELIN._0._1");
                st = new StackTrace();

                sb = new StringBuilder();
                sb.AppendLine(string.Format(s, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff")));
                sb.AppendLine(e.Exception.Message);
                sb.AppendLine(e.Exception.StackTrace.ToString());
                logDir = Application.StartupPath + "\\ErrorLog";

                if (!Directory.Exists(logDir)) Directory.CreateDirectory(logDir);

                // One log per day: every error on the same day appends to the same
                // errorlog_yyyyMMdd file.
                logFileName = "errorlog_" + DateTime.Now.ToString("yyyyMMdd");

                // Adds only the file name of the SQLite path. For example, a database at
                // C:\data\a.db gives errorlog_yyyyMMdd(a.db).log, so logs for different databases
                // on one day stay separate.
                if (!String.IsNullOrEmpty(SqliteHelper.Instance.path))
                {
                    logFileName += "(" + new FileInfo(SqliteHelper.Instance.path).Name + ")";
                }
                logPath = Path.Combine(logDir, logFileName + ".log");

                File.AppendAllText(logPath, sb.ToString());
                // Three 3000 Hz tones of 700 ms each, with a short Beep(0, 10) call between them,
                // make the error audible.
                Beep(3000, 700);
                Beep(0, 10);
                Beep(3000, 700);
                Beep(0, 10);
                Beep(3000, 700);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "致命错误。");
            }
        }
        /// <summary>
        /// When isOpen is true, it hands filename to StaticHelper.Observers and returns an empty
        /// array. Otherwise it returns the R: path, first copying from the debug folder when isCopy
        /// is true and overwriting any existing copy. Any exception is written to the console and
        /// also yields an empty array.
        /// </summary>
        private static string[] GetResouce(string filename, bool isOpen, bool isCopy = false)
        {
            try
            {

                string rellyfloder, rover;

                rellyfloder = Path.Combine(@"D:\", @"调试资源", @"调试文件");
                string resourceFile = string.Format("{0}\\{1}.ccza", rellyfloder, filename);
                // Path.Combine with a single argument returns "R:" unchanged, so filename "demo"
                // gives R:\demo.ccza.
                rover = string.Format("{0}\\{1}.ccza", Path.Combine(@"R:"), filename);

                if (isOpen)
                {
                    StaticHelper.Observers(filename, true);
                }
                else
                {
                    if (isCopy)
                    {
                        var fi = new FileInfo(rover);
                        // Creates the target folder if it is missing, because File.Copy does not
                        // create folders.
                        if (!Directory.Exists(fi.DirectoryName)) Directory.CreateDirectory(fi.DirectoryName);
                        File.Copy(resourceFile, rover, true);
                    }

                    return new string[] { rover };
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            return new string[0];
        }

        private static void CurrentDomain_AssemblyResolve_oldpro()
        {
            var thisDomain = AppDomain.CurrentDomain;
            thisDomain.AssemblyResolve += ThisDomain_AssemblyResolve_oldpro;
        }

        private static System.Reflection.Assembly ThisDomain_AssemblyResolve_oldpro(object sender, ResolveEventArgs args)
        {
            ////加载封装的DLL文件

            if (args.Name.Contains("System.Data.SQLite"))
            {
                var basepath = AppDomain.CurrentDomain.BaseDirectory;
                var dllpath = Path.Combine(basepath, "Native");
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. A 64-bit process
                // therefore loads BaseDirectory\Native\64\System.Data.SQLite.dll.
                if (IntPtr.Size == 8)
                    dllpath = Path.Combine(dllpath, "64");
                else
                    dllpath = Path.Combine(dllpath, "32");
                dllpath = Path.Combine(dllpath, "System.Data.SQLite.dll");
                var assemblyName = Assembly.LoadFrom(dllpath);
                return assemblyName;
            }
            // Returning null leaves every other assembly to other resolvers or to the normal load
            // failure.
            return null;
        }

        /// <summary>
        /// The field order and the LPStr marshaling of lpData fix the layout that SendMessage
        /// receives by reference.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public Int32 cbData;
            [MarshalAsAttribute(UnmanagedType.LPStr)]
            public string lpData;
        }
    }
}
