/*
 * Rule that passes when a string value contains a match for a regular expression built once in the
 * constructor, compiled by default. An invalid pattern makes the Regex constructor throw when the
 * attribute is created. Matching is not anchored unless the pattern is, so the pattern \d passes
 * "a1b"; add ^ and $ to require the whole text.
 */
using System;
using System.Text.RegularExpressions;

namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 指示指定的属性的值是否匹配给定的正则表达式模式。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class IsMatchAttribute : ValidationRuleAttribute
    {
        #region 成员声明

        /// <summary>
        /// 获取或设置正则表达式。
        /// </summary>
        public Regex RegularExpression { get; private set; }

        #endregion


        #region 初始化操作

        /// <summary>
        /// 使用指定的正则表达式模式与错误信息初始化 IsMatchAttribute 类的新实例。
        /// </summary>
        /// <param name="pattern">作为正则表达式使用的模式。</param>
        /// <param name="errorMessage">验证失败时的错误信息。</param>
        public IsMatchAttribute(string pattern, string errorMessage = "未找到要匹配的正则表达式的匹配项。")
            : this(pattern, RegexOptions.Compiled, errorMessage)
        { }
        /// <summary>
        /// 使用指定的正则表达式模式、正则表达式设置项与错误信息初始化 IsMatchAttribute 类的新实例。
        /// </summary>
        /// <param name="pattern">作为正则表达式使用的模式。</param>
        /// <param name="roptions">正则表达式设置项。</param>
        /// <param name="errorMessage">验证失败时的错误信息。</param>
        public IsMatchAttribute(
            string pattern,
            RegexOptions roptions,
            string errorMessage = "未找到要匹配的正则表达式的匹配项。")
            : base(errorMessage)
        { this.RegularExpression = new Regex(pattern, roptions); }

        #endregion


        #region 验证

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        public override bool Validate(object value)
        {
            // Null and non-string values fail outright, so a number is never turned into text to
            // be matched.
            if (value == null)
            {
                return false;
            }

            if (!(value is string))
            {
                return false;
            }

            return this.RegularExpression.IsMatch(value.SafeToString(""));
        }

        #endregion
    }
}
