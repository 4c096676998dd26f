/*
 * Names the running application for its top-level captions and its event log entries: the entry
 * file's name without its extension.
 */
using System;
using System.IO;

namespace Jalrelio
{
    /// <summary>
    /// 为 System.Environment 类补全功能。
    /// </summary>
    public static class EnvironmentExtended
    {
        /// <summary>
        /// 获取应用程序写入事件日志时使用的事件源名称。
        /// </summary>
        public static string EventSource
        {
            get { return Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName); }
        }

        /// <summary>
        /// 获取顶级窗口的标题，由应用程序名称与指定的标题组成。
        /// </summary>
        /// <param name="caption">标题；为空时仅使用应用程序名称。</param>
        /// <returns>顶级窗口的标题。</returns>
        public static string GetSafeTopLevelCaption(string caption)
        {
            return string.IsNullOrWhiteSpace(caption) ? EventSource : string.Format("{0} - {1}", EventSource, caption);
        }
    }
}
