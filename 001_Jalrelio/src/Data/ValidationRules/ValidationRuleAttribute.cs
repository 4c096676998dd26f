/*
 * Base for rule attributes placed on properties. Each derived rule implements Validate for a
 * single value. PropertyValidator collects the rules from a type, sorts them by Order and reports
 * the ErrorMessage of the first one that fails. Several rules may sit on one property, and a
 * derived rule may replace ErrorMessage during Validate with a more specific text.
 */
using System;
using Jalrelio.Diagnostics.Contracts;
[assembly: CLSCompliant(true)]

namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 实现一种用于在属性更改过程中进行值验证的验证规则。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
    public abstract class ValidationRuleAttribute : Attribute, IValidationRule
    {
        #region 验证

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        public abstract bool Validate(object value);

        #endregion


        #region IValidationRule 成员

        /// <summary>
        /// 获取或设置验证规则的优先级顺序。
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 获取或设置当验证规则不通过时显示的错误信息。
        /// </summary>
        public string ErrorMessage { get; protected set; }

        #endregion


        /// <summary>
        /// 使用指定的错误信息初始化 ValidationRuleAttribute 类的新实例。
        /// </summary>
        /// <param name="errorMessage">当验证规则不通过时显示的错误信息。</param>
        /// <exception cref="ArgumentNullException"><paramref name="errorMessage"/> 不能为空引用。</exception>
        public ValidationRuleAttribute(string errorMessage)
        {
            // A null, empty or blank message is rejected here, so a failing rule has text to
            // report.
            Contract.Requires(() => errorMessage).NotNullOrWhiteSpace();

            ErrorMessage = errorMessage;
        }
    }
}
