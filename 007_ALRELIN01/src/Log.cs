/*
 * Log.WriteLogs.WriteText appends a line to the program's daily error log (ErrorLog folder beside
 * the executable), the same file StaticHelper.LogException writes.
 */
namespace ALRELIN._0._1
{
    /// <summary>
    /// 日志
    /// </summary>
    static class Log
    {
        public static class WriteLogs
        {
            public static void WriteText(string text)
            {
                StaticHelper.WriteLog(text);
            }
        }
    }
}
