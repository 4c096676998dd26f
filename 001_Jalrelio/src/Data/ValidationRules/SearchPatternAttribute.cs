/*
 * Rule that passes when a string search pattern contains no ".." that climbs directories, meaning
 * no ".." at the end and none followed by a directory separator. A ".." inside a name, such as
 * "a..b", is allowed. Non-string values fail.
 */
using System;
using System.IO;

namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 指示指定的属性的值是否匹配文件名或目录名的搜索模式。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class SearchPatternAttribute : ValidationRuleAttribute
    {
        #region 初始化操作

        /// <summary>
        /// 使用指定的错误信息初始化 SearchPatternAttribute 类的新实例。
        /// </summary>
        /// <param name="errorMessage">验证失败时的错误信息。</param>
        /// <exception cref="ArgumentNullException"><paramref name="errorMessage"/> 不能为空引用。</exception>
        public SearchPatternAttribute(string errorMessage = "给定的搜索字符串不符合要求。")
            : base(errorMessage)
        { }

        #endregion


        #region 验证

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        public override bool Validate(object value)
        {
            if (!(value is string))
            {
                return false;
            }

            return CheckSearchPattern(value as string);
        }
        /// <summary>
        /// 确定指定的搜索模式是否为文件名或目录名所需的格式。
        /// </summary>
        /// <param name="searchPattern">搜索模式。</param>
        /// <returns>指定的搜索模式若符合要求则返回 true，否则为 false。</returns>
        private bool CheckSearchPattern(string searchPattern)
        {
            int index;
            // Each pass finds the next "..", checks the character after it, and cuts the string
            // just past the pair.
            while ((index = searchPattern.IndexOf("..", StringComparison.Ordinal)) != -1)
            {
                // For "a..b", index is 1 and character 3 is 'b', so the loop moves on to "b" and
                // ends. For "x\..\y", the ".." at 2 is followed by a separator and fails. For
                // "a..", index 1 plus 2 equals the length 3, so it fails.
                if ((index + 2 == (searchPattern.Length)) ||
                       (searchPattern[index + 2] == Path.DirectorySeparatorChar) ||
                       (searchPattern[index + 2] == Path.AltDirectorySeparatorChar))
                {
                    // The specific message replaces the configured one for this failure.
                    ErrorMessage = "搜索模式不能通过包含“..”以在目录中上移。“..”只能包含在文件/目录名称内部，例如“a..b”。";
                    return false;
                }

                // Cutting after the pair means "a...b" finds ".." at 1, continues with ".b" and
                // passes.
                searchPattern = searchPattern.Substring(index + 2);
            }

            return true;
        }

        #endregion
    }
}
