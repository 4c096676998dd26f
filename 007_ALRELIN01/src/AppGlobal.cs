/*
 * AppGlobal.logger writes errors to the program's daily error log (ErrorLog folder beside the
 * executable), the same file StaticHelper.LogException writes.
 */
namespace ALRELIN._0._1
{
    /// <summary>
    /// 全局对象
    /// </summary>
    static class AppGlobal
    {
        public static readonly Logger logger = new Logger();

        public class Logger
        {
            public void Error(string message)
            {
                StaticHelper.WriteLog(message);
            }
        }
    }
}
