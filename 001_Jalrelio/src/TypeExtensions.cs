/*
 * Creates an instance of a type known only at run time through its parameterless constructor,
 * public or not, cast to T.
 */
using System;

namespace Jalrelio
{
    /// <summary>
    /// 表示针对 <see cref="Type"/> 的扩展方法。
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// 使用指定类型的默认构造函数创建此类型的实例。
        /// </summary>
        /// <typeparam name="T">返回的对象的类型。</typeparam>
        /// <param name="type">要创建的对象的类型。</param>
        /// <returns>对所创建对象的引用。</returns>
        public static T CreateInstance<T>(this Type type)
        {
            return (T)Activator.CreateInstance(type, true);
        }
    }
}
