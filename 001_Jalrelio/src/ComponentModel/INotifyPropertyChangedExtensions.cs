/*
 * Builds PropertyChangedEventArgs for objects that raise change notifications. The property name
 * comes either from the calling member, through CallerMemberName, or from a lambda such as () =>
 * Name. The lambda form resolves the name with GetMemberName and hands it to the name form, so
 * both end in the same constructor call. The object argument only selects the extension target and
 * is never read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Jalrelio.Linq.Expressions;

namespace Jalrelio.ComponentModel
{
    /// <summary>
    /// 为 INotifyPropertyChanged 接口提供扩展功能。
    /// </summary>
    public static class INotifyPropertyChangedExtensions
    {
        /// <summary>
        /// 为属性更改事件获取 PropertyChangedEventArgs 对象。
        /// </summary>
        /// <typeparam name="T">属性所在的对象类型。</typeparam>
        /// <param name="observableObject">属性所在的对象。</param>
        /// <param name="propertyName">属性的命名。</param>
        /// <returns>PropertyChangedEventArgs 对象。</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:验证公共方法的参数")]
        public static PropertyChangedEventArgs GetPropertyChangedEventArgs<T>(
            this T observableObject,
            [CallerMemberName] string propertyName = null)
            where T : INotifyPropertyChanged
        { return new PropertyChangedEventArgs(propertyName); }
        /// <summary>
        /// 为属性更改事件获取 PropertyChangedEventArgs 对象。
        /// </summary>
        /// <typeparam name="T">属性所在的对象类型。</typeparam>
        /// <typeparam name="TProperty">属性的类型。</typeparam>
        /// <param name="observableObject">属性所在的对象。</param>
        /// <param name="propertyExpression">用于指定属性的命名的 Lambda 表达式。</param>
        /// <returns>PropertyChangedEventArgs 对象。</returns>
        public static PropertyChangedEventArgs GetPropertyChangedEventArgs<T, TProperty>(
            this T observableObject,
            Expression<Func<TProperty>> propertyExpression)
            where T : INotifyPropertyChanged
        {
            string propertyName = propertyExpression.GetMemberName();

            // The resolved name is passed explicitly, so CallerMemberName on the other overload
            // does not replace it with this method's caller.
            return observableObject.GetPropertyChangedEventArgs(propertyName);
        }
    }
}
