/*
 * The contract PropertyValidator runs: a rule with an order among its siblings, a message for when
 * it fails, and the check itself.
 */
namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 定义用于值验证的验证规则。
    /// </summary>
    public interface IValidationRule
    {
        /// <summary>
        /// 获取验证规则的优先级顺序。
        /// </summary>
        int Order { get; }

        /// <summary>
        /// 获取当验证规则不通过时显示的错误信息。
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <param name="value">要验证的值。</param>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        bool Validate(object value);
    }
}
