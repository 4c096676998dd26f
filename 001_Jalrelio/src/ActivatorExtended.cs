/*
 * Creates an instance of T by building a parameterless New expression, wrapping it in a Func<T>
 * lambda and compiling it on every call. T needs a public parameterless constructor, or
 * Expression.New throws.
 */
using System;
namespace Jalrelio
{
    /// <summary>
    /// 为 System.Activator 类补全功能。
    /// </summary>
    public sealed class ActivatorExtended
    {
        /// <summary>
        /// 使用指定类型的默认构造函数创建此类型的实例。
        /// </summary>
        /// <typeparam name="T">所创建对象的类型。</typeparam>
        /// <returns>对所创建对象的引用。</returns>
        public static T CreateInstance<T>()
        {
            var body = System.Linq.Expressions.Expression.New(typeof(T));
            var constructor = System.Linq.Expressions.Expression.Lambda<Func<T>>(body);

            return constructor.Compile().Invoke();
        }
    }
}
