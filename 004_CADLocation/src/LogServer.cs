/*
 * The add-in's error log: each exception is appended, with the time, to CADLocation.log beside
 * the add-in. ExMethod and BasicMethod log through it under the names their callers use.
 */
using System;
using System.IO;

namespace CADLocation
{
    public class LogServer
    {
        public static LogServer Server { get; } = new LogServer();

        /// <summary>
        /// 日志文件
        /// </summary>
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(LogServer).Assembly.Location), "CADLocation.log");

        public void Error(Exception ex)
        {
            lock (this)
            {
                File.AppendAllText(Path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
            }
        }
    }

    public static partial class ExMethod
    {
        /// <summary>
        /// 记录异常
        /// </summary>
        public static void ErrorLog(Exception ex)
        {
            LogServer.Server.Error(ex);
        }
        public static void WriteLog(Exception ex)
        {
            LogServer.Server.Error(ex);
        }
        public static void SaveException(Exception ex)
        {
            LogServer.Server.Error(ex);
        }
        public static void LogException(Exception ex)
        {
            LogServer.Server.Error(ex);
        }
        private static void ERROR(Exception ex)
        {
            LogServer.Server.Error(ex);
        }
    }
}
