/*
 * ToString that gives a default text instead of failing for null.
 */
namespace Jalrelio
{
    /// <summary>
    /// 表示针对 <see cref="object"/> 的扩展方法。
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// 返回对象的字符串表示形式；对象或其字符串表示形式为 null 时返回默认值。
        /// </summary>
        /// <param name="value">对象。</param>
        /// <param name="defaultValue">默认值。</param>
        /// <returns>对象的字符串表示形式。</returns>
        public static string SafeToString(this object value, string defaultValue)
        {
            return (value == null ? null : value.ToString()) ?? defaultValue;
        }
    }
}
