/*
 * Rule that passes when a value is present: strings must contain a non-white-space character, and
 * any other value must be non-null.
 */
using System;

namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 指示指定的属性的值必填。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class RequiredAttribute : ValidationRuleAttribute
    {
        #region 初始化操作

        /// <summary>
        /// 使用指定的错误信息初始化 RequiredAttribute 类的新实例。
        /// </summary>
        /// <param name="errorMessage">验证失败时的错误信息。</param>
        public RequiredAttribute(string errorMessage = "必填。")
            : base(errorMessage) { }

        #endregion


        #region 验证

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        public override bool Validate(object value)
        {
            // So "  " fails, while 0 or false pass, because for non-strings only null counts as
            // missing.
            return !(value is string ? string.IsNullOrWhiteSpace(value as string) : value == null);
        }

        #endregion
    }
}
