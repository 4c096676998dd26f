/*
 * Rule that passes when a string value can be parsed as a URI of the configured kind, absolute by
 * default. Non-string values fail, and a parse failure replaces the error message with the
 * parser's own text.
 */
using System;
using Jalrelio.Diagnostics.Contracts;

namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 指示指定的属性是否是有效的统一资源标识符 (URI)。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class IsUriAttribute : ValidationRuleAttribute
    {
        #region 成员声明

        /// <summary>
        /// 获取或设置指示 URI 是绝对 URI 还是相对 URI 的值。
        /// </summary>
        private readonly UriKind uriKind;

        #endregion


        #region 初始化操作

        /// <summary>
        /// 使用指定类型与错误信息初始化 IsUriAttribute 类的新实例。
        /// </summary>
        /// <param name="uriKind">指示 URI 是绝对 URI 还是相对 URI 的值。</param>
        /// <param name="errorMessage">验证失败时的错误信息。</param>
        /// <exception cref="ArgumentNullException"><paramref name="errorMessage"/> 不能为空引用。</exception>
        public IsUriAttribute(UriKind uriKind = UriKind.Absolute, string errorMessage = "无效的 URI。")
            : base(errorMessage)
        { this.uriKind = uriKind; }

        #endregion


        #region 验证

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        public override bool Validate(object value)
        {
            try
            {
                return value is string ? new Uri(value as string, this.uriKind) != null : false;
            }
            catch (UriFormatException ex)
            {
                // The parser's message replaces the configured one, so the user sees why the text
                // was rejected.
                ErrorMessage = ex.Message;
                return false;
            }
        }

        #endregion
    }
}
