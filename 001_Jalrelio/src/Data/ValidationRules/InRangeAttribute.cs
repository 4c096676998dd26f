/*
 * Rule that passes when a value of exactly the bounds' type lies between two bounds, both ends
 * included. The constructor demands that both bounds be IComparable, of one runtime type, and that
 * the minimum be below the maximum. Validate then asks each bound to compare itself with the
 * value, since the bounds rather than the value carry the comparison.
 */
using System;
using Jalrelio.Diagnostics.Contracts;

namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 表示指定的数据值会对照取值范围进行验证。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class InRangeAttribute : ValidationRuleAttribute
    {
        #region 异常信息

        private const string EM_INVALID_CAST = "取值范围的值必须实现 System.IComparable 接口。";
        private const string EM_INVALID_RANGE = "取值范围的最小值必须小于最大值。";
        private const string EM_INVALID_ARGUMENT_TYPE = "取值范围的最小值与最大值必须为同一类型。";
        private const string EM_INVALID_TYPE = "要检查的值的类型（{0}）与取值范围的值的类型（{1}）必须为同一类型，且必须已实现 System.IComparable 接口。";

        #endregion


        #region 成员声明

        /// <summary>
        /// 获取取值范围的最小值。
        /// </summary>
        public IComparable MinimumValue { get; private set; }
        /// <summary>
        /// 获取取值范围的最大值。
        /// </summary>
        public IComparable MaximumValue { get; private set; }
        /// <summary>
        /// 取值范围的值的类型。
        /// </summary>
        private readonly Type valueType;

        #endregion


        #region 初始化操作

        /// <summary>
        /// 使用指定的范围值与错误信息初始化 InRangeAttribute 类的新实例。
        /// </summary>
        /// <param name="minimumValue">取值范围的最小值。</param>
        /// <param name="maximumValue">取值范围的最大值。</param>
        /// <param name="errorMessage">验证失败时的错误信息。</param>
        /// <exception cref="ArgumentNullException"><paramref name="minimumValue"/> 不能为空引用。</exception>
        /// <exception cref="ArgumentNullException"><paramref name="maximumValue"/> 不能为空引用。</exception>
        /// <exception cref="ArgumentException"><paramref name="minimumValue"/> 与 <paramref name="maximumValue"/> 必须为同一类型。</exception>
        /// <exception cref="InvalidCastException">取值范围的值必须实现 System.IComparable 接口。</exception>
        public InRangeAttribute(object minimumValue, object maximumValue, string errorMessage = "给定的值已超出取值范围。")
            : base(errorMessage)
        {
            // Both bounds must implement IComparable, or the contract helper throws with
            // EM_INVALID_CAST before anything is stored.
            Contract.Requires(() => minimumValue).Is<object, IComparable>(EM_INVALID_CAST);
            Contract.Requires(() => maximumValue).Is<object, IComparable>(EM_INVALID_CAST);

            // Exact runtime types must match, so bounds of 1 and 10L are refused even though both
            // are numbers.
            if (minimumValue.GetType() != maximumValue.GetType())
            {
                throw new ArgumentException(EM_INVALID_ARGUMENT_TYPE);
            }

            MinimumValue = minimumValue as IComparable;
            MaximumValue = maximumValue as IComparable;
            valueType = minimumValue.GetType();

            // Equal bounds are refused too: (5, 5) and (10, 1) both throw, so the range always
            // holds more than one value.
            if (MinimumValue.CompareTo(maximumValue) >= 0)
            {
                throw new ArgumentException(EM_INVALID_RANGE);
            }
        }

        #endregion


        #region 验证

        /// <summary>
        /// 运行验证规则。
        /// </summary>
        /// <returns>验证结果为成功时返回 true，否则为 false。</returns>
        public override bool Validate(object value)
        {
            // A null value fails, as it has no type to check against the bounds.
            if (value == null)
            {
                return false;
            }

            // Types must match exactly: with bounds 1 and 10, a long 5 or a short 5 fails, and the
            // message is replaced with one naming both types.
            if (valueType != value.GetType())
            {
                ErrorMessage = string.Format(EM_INVALID_TYPE, value.GetType().FullName, valueType.FullName);
                return false;
            }
            else
            {
                // With bounds 1 and 10, for a value of 1 MinimumValue.CompareTo gives 0 and it
                // passes. For 11, MaximumValue.CompareTo gives a negative result and it fails.
                return MinimumValue.CompareTo(value) <= 0 && MaximumValue.CompareTo(value) >= 0;
            }
        }

        #endregion
    }
}
