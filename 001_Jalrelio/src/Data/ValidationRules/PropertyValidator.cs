/*
 * Checks the rule attributes on one object's properties and returns the first failure message. The
 * constructor reflects over the object's runtime type once. For every public property with at
 * least one ValidationRuleAttribute, it stores a getter plus that property's rules sorted by
 * Order, keyed by property name. Validate() walks all those properties, Validate(name) reads the
 * current value through the stored getter, and Validate(lambda) takes the value from the lambda.
 * Each stops at the first failing rule. Properties without rules and unknown names pass with
 * string.Empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Jalrelio.Linq.Expressions;
using Jalrelio.Reflection;
using Jalrelio.Diagnostics.Contracts;

namespace Jalrelio.Data.ValidationRules
{
    /// <summary>
    /// 为 INotifyDataErrorInfo 接口提供属性验证功能。
    /// </summary>
    /// <typeparam name="TInstance">进行属性验证的实例的类型。</typeparam>
    public sealed class PropertyValidator<TInstance>
    {
        #region 选择验证行为

        /// <summary>
        /// 表示实例对象的属性的验证行为，属性的值将对此属性的已联接规则实施验证。
        /// </summary>
        /// <typeparam name="T">实例的类型。</typeparam>
        private sealed class ValidationBehavior<T> : IEnumerable<IValidationRule>
        {
            /// <summary>
            /// 属性的获取器。
            /// </summary>
            private readonly Func<T, object> propertyGetter;
            /// <summary>
            /// 只读集合，包含要验证的规则。
            /// </summary>
            private readonly ReadOnlyCollection<IValidationRule> validationRules;

            /// <summary>
            /// 使用指定的属性获取器与验证规则序列初始化 ValidationBehavior 类的新实例。
            /// </summary>
            /// <param name="propertyGetter">属性的获取器。</param>
            /// <param name="collection">要进行验证的规则的序列。</param>
            internal ValidationBehavior(Func<T, object> propertyGetter, IEnumerable<IValidationRule> collection)
            {
                this.propertyGetter = propertyGetter;
                // OrderBy is a stable sort, so rules with equal Order keep the order in which they
                // arrived, and Order 0 runs before Order 1. The sorted rules are copied into their
                // own list, so the wrapped collection cannot be changed through the source.
                this.validationRules = new ReadOnlyCollection<IValidationRule>(new List<IValidationRule>(
                    collection.OrderBy(keySelector => keySelector.Order)));
            }

            /// <summary>
            /// 获取属性的值。
            /// </summary>
            /// <param name="instance">具有该属性的实例。</param>
            /// <returns>属性的值。</returns>
            internal object GetPropertyValue(T instance) { return propertyGetter.Invoke(instance); }


            #region IEnumerable<IValidationRule> 成员

            IEnumerator<IValidationRule> IEnumerable<IValidationRule>.GetEnumerator()
            {
                // Both enumerators hand out the sorted read-only list, so callers can loop over
                // the rules but not alter them.
                return this.validationRules.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.validationRules.GetEnumerator();
            }

            #endregion
        }

        #endregion


        #region 成员声明

        /// <summary>
        /// 验证实例。
        /// </summary>
        private readonly TInstance instance;
        /// <summary>
        /// 选择验证行为的只读词典。
        /// </summary>
        private readonly ReadOnlyDictionary<string, ValidationBehavior<TInstance>> validationBehaviorBuffer;

        #endregion


        #region 初始化操作

        /// <summary>
        /// 初始化 PropertyValidator 类的新实例。
        /// </summary>
        /// <param name="instance">验证实例。</param>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> 不能为空引用。</exception>
        public PropertyValidator(TInstance instance)
        {
            // Comparing a generic value with null is always false for non-nullable value types, so
            // only reference and nullable types can reach this throw.
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            this.instance = instance;
            // The rules are gathered once per validator. Property values, however, are read afresh
            // on every Validate call.
            this.validationBehaviorBuffer = GetValidationBehaviorBuffer(instance);
        }


        /// <summary>
        /// 通过反射获取具有验证规则特性的属性，并以这些属性的修饰规则创建建议行为的只读列表。
        /// </summary>
        /// <typeparam name="T">验证实例的类型。</typeparam>
        /// <param name="instance">验证实例。</param>
        /// <returns>类型为 ValidationBehavior 的只读列表。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> 不能为空引用。</exception>
        private static ReadOnlyDictionary<string, ValidationBehavior<T>> GetValidationBehaviorBuffer<T>(T instance)
        {
            var behaviorBuffer = new Dictionary<string, ValidationBehavior<T>>();

            // Uses the runtime type rather than TInstance, so properties declared on a derived
            // class are included even when the instance is passed as its base type.
            foreach (var property in instance.GetType().GetProperties())
            {
                // Passing true also collects rules inherited from base declarations of overridden
                // properties.
                var rules = Attribute.GetCustomAttributes(property, typeof(ValidationRuleAttribute), true) as ValidationRuleAttribute[];
                if (rules.Length != 0)
                {
                    // Assigning through the indexer means a name seen twice keeps the later entry
                    // instead of throwing.
                    behaviorBuffer[property.Name] = new ValidationBehavior<T>(property.BuildGetValueDelegate<T, object>(), rules);
                }
            }

            return new ReadOnlyDictionary<string, ValidationBehavior<T>>(behaviorBuffer);
        }

        #endregion


        #region 验证操作

        /// <summary>
        /// 对所有属性进行验证，验证顺序按照属性在类定义中的顺序。
        /// </summary>
        /// <returns>验证失败时返回错误信息，验证成功时返回 string.Empty。</returns>
        public string Validate()
        {
            // The first property whose rules fail ends the walk, so only one message comes back
            // even when several properties are invalid.
            foreach (var propertyName in this.validationBehaviorBuffer.Keys)
            {
                string errorMessage = Validate(propertyName);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// 对具有指定的名称的属性进行验证。
        /// </summary>
        /// <param name="propertyName">属性的命名。</param>
        /// <returns>验证失败时返回错误信息，验证成功时返回 string.Empty。</returns>
        public string Validate(string propertyName)
        {
            // A name with no rules, or with no such property, is not an error and yields
            // string.Empty. A null name makes ContainsKey throw ArgumentNullException.
            if (this.validationBehaviorBuffer.ContainsKey(propertyName))
            {
                ValidationBehavior<TInstance> behavior = this.validationBehaviorBuffer[propertyName];
                // The value is read once through the stored getter, and every rule sees that same
                // value.
                object value = behavior.GetPropertyValue(this.instance);

                // Rules run in ascending Order. With Required at Order 0 and IsMatch at Order 1,
                // an empty text reports the Required message and IsMatch never runs.
                foreach (var rule in behavior)
                {
                    if (!rule.Validate(value))
                    {
                        return rule.ErrorMessage;
                    }
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// 对具有指定的名称的属性进行验证。
        /// </summary>
        /// <typeparam name="TProperty">属性的值的类型。</typeparam>
        /// <param name="propertyExpression">用于指定属性的命名的 Lambda 表达式。</param>
        /// <returns>验证失败时返回错误信息，验证成功时返回 string.Empty。</returns>
        public string Validate<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            TProperty value;
            // Name and value both come out of GetMemberName, so this path uses neither the stored
            // getter nor the instance.
            string propertyName = propertyExpression.GetMemberName(out value);

            if (this.validationBehaviorBuffer.ContainsKey(propertyName))
            {
                foreach (var rule in this.validationBehaviorBuffer[propertyName])
                {
                    // The value is boxed to object for the rules, so a TProperty of int reaches a
                    // range rule as a boxed int and must match its bound type.
                    if (!rule.Validate(value))
                    {
                        return rule.ErrorMessage;
                    }
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
