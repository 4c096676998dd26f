/*
 * Base class for objects that tell listeners when a property changes. Derived setters call Set
 * with their backing field. Set compares the old and new value, stores the new one and raises
 * PropertyChanged by name, taking the name from the calling property or from a lambda.
 * VerifyPropertyName is a debug-only check that a given name matches a real property. The event
 * field is not serialized, so a deserialized copy starts with no subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Jalrelio.Linq.Expressions;
using Jalrelio.Diagnostics.Contracts;

namespace Jalrelio.ComponentModel
{
    /// <summary>
    /// 支持属性值更改通知。
    /// </summary>
    [Serializable]
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        #region 成员声明

        /// <summary>
        /// 属性更改事件。
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region 引发事件

        /// <summary>
        /// 引发 PropertyChanged 事件。
        /// </summary>
        /// <param name="propertyName">更改的属性的名称。</param>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CompareExchange with null for both values only reads the delegate, with a full
            // memory barrier. The null test and the call below therefore use one snapshot even if
            // a handler unsubscribes in between.
            PropertyChangedEventHandler handler = Interlocked.CompareExchange(
                ref PropertyChanged, null, null);

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 引发 PropertyChanged 事件。
        /// </summary>
        /// <typeparam name="TProperty">属性的类型。</typeparam>
        /// <param name="propertyExpression">用于指定属性的命名的 Lambda 表达式。</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyExpression"/> 不能是空引用。</exception>
        protected void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            // The lambda is checked before its name is read, so a null expression is rejected here
            // rather than deeper in GetMemberName.
            Contract.Requires(() => propertyExpression).NotNull();

            string propertyName = propertyExpression.GetMemberName();

            this.RaisePropertyChanged(propertyName);
        }


        /// <summary>
        /// 设置属性的值，若无更改则返回 false，若有更改则引发 PropertyChanged 事件后返回 true。
        /// </summary>
        /// <typeparam name="TProperty">属性的类型。</typeparam>
        /// <param name="field">字段的值。</param>
        /// <param name="newValue">属性的新值。</param>
        /// <param name="propertyName">更改的属性的名称。</param>
        protected virtual bool Set<TProperty>(ref TProperty field, TProperty newValue, [CallerMemberName] string propertyName = null)
        {
            // EqualityComparer.Default compares by Equals, so setting 5 over 5, or an equal string
            // over another, returns false and raises nothing.
            if (EqualityComparer<TProperty>.Default.Equals(field, newValue))
            {
                return false;
            }

            // The field is written before the event, so handlers that read the property already
            // see the new value.
            field = newValue;
            this.RaisePropertyChanged(propertyName);

            return true;
        }
        /// <summary>
        /// 设置属性的值，若无更改则返回 false，若有更改则引发 PropertyChanged 事件后返回 true。
        /// </summary>
        /// <typeparam name="TProperty">属性的类型。</typeparam>
        /// <param name="field">字段的值。</param>
        /// <param name="newValue">属性的新值。</param>
        /// <param name="propertyExpression">用于指定属性的命名的 Lambda 表达式。</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyExpression"/> 不能是空引用。</exception>
        protected virtual bool Set<TProperty>(
            ref TProperty field, TProperty newValue, Expression<Func<TProperty>> propertyExpression)
        {
            if (EqualityComparer<TProperty>.Default.Equals(field, newValue))
            {
                return false;
            }

            field = newValue;
            // The lambda is only checked for null when the value actually changed, since an equal
            // value returns before this call.
            this.RaisePropertyChanged(propertyExpression);

            return true;
        }

        #endregion


        #region 调试

        /// <summary>
        /// （仅供调试）验证属性是否存在。
        /// </summary>
        /// <param name="propertyName">用于验证的属性的名称。</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/> 不能为空引用。</exception>
        /// <exception cref="ArgumentException">指定名称的属性不存在。</exception>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Performance", "CA1822: 将成员标记为 static")]
        protected void VerifyPropertyName(string propertyName)
        {
            // The Conditional attribute removes calls to this method outside DEBUG builds, so
            // release builds never run this reflection.
            Contract.Requires(() => propertyName).NotNullOrWhiteSpace();

            Type objectType = GetType();

            // First looks for a property of any visibility, instance or static. Only when none
            // exists does it ask an ICustomTypeDescriptor implementation for its dynamic
            // properties before throwing.
            if (objectType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static) == null)
            {
                ICustomTypeDescriptor descriptor;
                // Without ICustomTypeDescriptor the lookup fails at once. With it, names are
                // matched exactly and case-sensitively.
                bool propertyFound = (descriptor = this as ICustomTypeDescriptor) != null &&
                    (descriptor.GetProperties().Cast<PropertyDescriptor>().Any(property => property.Name == propertyName));

                if (!propertyFound)
                {
                    throw new ArgumentException(string.Format("在类型“{0}”上未找到名为“{1}”的属性。", objectType, propertyName)
                        , propertyName);
                }
            }
            else if (objectType.GetProperty(propertyName) == null) // 若公共属性中未找到该属性
            {
                // The property exists but is not public, so nothing is thrown and only this hint
                // is written to the console.
                const string message = "属性“{0}”不是公共的；若用于绑定，需注意 PropertyPath 对象的构造方式。";
                Console.WriteLine(message, propertyName);
            }
        }

        #endregion
    }
}
