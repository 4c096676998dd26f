/*
 * Base for start-up routines: each derived class passes an order number to the constructor and
 * does its work in Initialize. GetInitializerSortedSet scans the given assembly, or the entry
 * assembly when none is given. It creates one instance of every concrete type assignable to this class and
 * puts it in a SortedSet ordered by the explicit CompareTo below, so ApplicationServices runs the
 * routines from lowest to highest order. Two routines with the same order cannot coexist, because
 * the comparison throws while the set is being filled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Jalrelio.ComponentModel
{
    /// <summary>
    /// 在 WPF 应用程序的启动时执行初始化，具体过程由所需要对应用程序进行初始化的各个应用程序执行。
    /// </summary>
    public abstract class ApplicationInitializer : IComparable<ApplicationInitializer>
    {
        /// <summary>
        /// 模块初始化的顺序定义，若数值相等则抛出 InvalidOperationException。
        /// </summary>
        private readonly int order;

        /// <summary>
        /// 在字典中按照 Order 属性值的升序获取所有初始化程序。
        /// </summary>
        /// <param name="assembly">呼叫方法的程序集，若为空则为入口程序集。</param>
        /// <returns>有系列结构的初始化程序类集合。</returns>
        public static SortedSet<ApplicationInitializer> GetInitializerSortedSet(Assembly assembly = null)
        {
            SortedSet<ApplicationInitializer> sortedDictionary = new SortedSet<ApplicationInitializer>();

            var initializerType = typeof(ApplicationInitializer);
            // GetTypes lists every type defined in the assembly, whatever its visibility, so
            // non-public routines are picked up too.
            foreach (var type in (assembly ?? Assembly.GetEntryAssembly()).GetTypes())
            {
                if (initializerType.IsAssignableFrom(type) && !type.IsAbstract)
                {
                    // Each instance is compared as it is added, so an order clash surfaces here as
                    // InvalidOperationException before any Initialize runs.
                    sortedDictionary.Add(type.CreateInstance<ApplicationInitializer>());
                }
            }

            return sortedDictionary;
        }

        #region 初始化操作

        /// <summary>
        /// 当在派生类中重写时在启动程序时执行初始化。
        /// <remarks>
        /// <para>
        /// 若可以执行，{要实现的方法} 必须非异步执行，否则应用程序可能在启动过程中便陷入
        /// 死锁，因为此时对象分解器尚未装载完毕，应用程序主窗口尚不可用，此时对象绑定可能
        /// 会阻塞执行。
        /// </para>
        /// </remarks>
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// 初始化 ApplicationInitializer 类的新实例。
        /// </summary>
        /// <param name="order">模块初始化的顺序定义。</param>
        protected ApplicationInitializer(int order)
        { this.order = order; }

        #endregion


        #region IComparable<ApplicationInitializer> 成员

        /// <summary>
        /// 指示当前实例与同一类型的另一个对象在排序顺序中的相对位置。
        /// </summary>
        /// <param name="other">与此实例进行比较的对象。</param>
        /// <returns>一个值，指示要比较的对象的相对顺序。</returns>
        int IComparable<ApplicationInitializer>.CompareTo(ApplicationInitializer other)
        {
            // Equal orders throw instead of returning 0, since a SortedSet would otherwise
            // silently drop the second routine as a duplicate.
            if (this.order == other.order)
            {
                throw new InvalidOperationException(
                    string.Format(EM_INVALID_OPERATION, this.GetType().FullName, other.GetType().FullName));
            }

            // The sign gives the order: with orders 10 and 20, 10 - 20 = -10 puts the first
            // routine earlier.
            return this.order - other.order;
        }
        private const string EM_INVALID_OPERATION =
            "在同一程序集中，不允许出现 Order 属性值相等的抽象基类 ApplicationInitializer 的派生类。\r\n{0}\r\n{1}";

        #endregion
    }
}
