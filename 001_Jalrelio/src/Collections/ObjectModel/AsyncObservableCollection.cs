/*
 * An observable collection whose items can be produced on a thread-pool thread and then added on
 * the thread that created the collection. AsyncAdd and AsyncAddRange both hand their factory to
 * DoWork. DoWork sets IsHandling, runs the factory in the pool, and posts the add and the reset of
 * IsHandling back through the SynchronizationContext captured when the instance was constructed.
 * The reset is posted after the add, so on a context that runs posts in order, IsHandling turns
 * false only once the new items are in the list. A factory's exception is rethrown through the
 * same context, and a collection made on a thread without one refuses the asynchronous adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Threading;
using Jalrelio.ComponentModel;
using Jalrelio.Collections.Generic;
using Jalrelio.Diagnostics.Contracts;

namespace Jalrelio.Collections.ObjectModel
{
    /// <summary>
    /// 表示一种动态数据集合，该集合可在添加项、移除项或刷新整个列表时引发通知。
    /// 同时支持对集合项执行异步初始化操作。
    /// </summary>
    /// <typeparam name="T">集合中的元素的类型。</typeparam>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    public sealed class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// 获取集合是否处于异步初始化状态。
        /// </summary>
        public bool IsHandling
        {
            get { return m_isHandling; }
            private set
            {
                if (m_isHandling != value)
                {
                    m_isHandling = value;
                    // The call sits inside the property's setter, so CallerMemberName fills in the
                    // name IsHandling for the event arguments.
                    OnPropertyChanged(this.GetPropertyChangedEventArgs());
                }
            }
        }
        private bool m_isHandling;

        /// <summary>
        /// 使用同步上下文对象作为异步操作的上下文。
        /// </summary>
        private readonly SynchronizationContext synchronizationContext
           = SynchronizationContext.Current;


        /// <summary>
        /// 初始化 AsyncObservableCollection 类的新实例。
        /// </summary>
        public AsyncObservableCollection() { }
        /// <summary>
        /// 使用指定集合中的元素，此集合将被封装。
        /// </summary>
        /// <param name="collection">对象集合。</param>
        /// <exception cref="ArgumentNullException"><paramref name="collection"/> 不能为空引用。</exception>
        public AsyncObservableCollection(IEnumerable<T> collection)
        { this.AddRange(collection); }

        /// <summary>
        /// 异步添加集合项。
        /// 对于长期执行的任务，请使用工作线程进行处理。
        /// </summary>
        /// <param name="itemFactory">添加集合项的方法。</param>
        /// <exception cref="ArgumentNullException"><paramref name="itemFactory"/> 不能为空引用。</exception>
        /// <exception cref="InvalidOperationException">集合创建时所在的线程没有同步上下文。</exception>
        public void AsyncAdd(Func<T> itemFactory)
        {
            Contract.Requires(() => itemFactory).NotNull();

            DoWork(itemFactory);
        }
        /// <summary>
        /// 异步添加集合项范围。
        /// 对于长期执行的任务，请使用工作线程进行处理。
        /// </summary>
        /// <param name="itemsFactory">添加集合项范围的方法。</param>
        /// <exception cref="ArgumentNullException"><paramref name="itemsFactory"/> 不能为空引用。</exception>
        /// <exception cref="InvalidOperationException">集合创建时所在的线程没有同步上下文。</exception>
        public void AsyncAddRange(Func<IEnumerable<T>> itemsFactory)
        {
            Contract.Requires(() => itemsFactory).NotNull();

            DoWork(itemsFactory);
        }
        /// <summary>
        /// 处理作为参数的方法。
        /// </summary>
        /// <param name="factory">添加集合项或集合项范围的方法。</param>
        private void DoWork(Delegate factory)
        {
            // Without a captured context there is no thread to post the add to, so the call fails
            // here, on the caller's thread, and not on the pool thread, where it would end the
            // process.
            if (synchronizationContext == null)
            {
                throw new InvalidOperationException("集合创建时所在的线程没有同步上下文，无法异步添加集合项。");
            }

            // Set on the calling thread before queueing, so listeners see true at once. The setter
            // raises only on a real change, so a second call while one is pending raises nothing.
            IsHandling = true;

            // The factory travels as the work item's state and is told apart by its delegate type.
            // A delegate of any other type adds nothing but still clears IsHandling.
            ThreadPool.QueueUserWorkItem((factoryState) =>
            {
                // 使用同步上下文绑定，因为是异步集合，若呼叫线程非 WPF 程序员线程引发异常。
                try
                {
                    if (factoryState is Func<T>)
                    {
                        // The factory runs here on the pool thread, and only its result is
                        // posted. The Add and its CollectionChanged event therefore happen on the
                        // captured context's thread.
                        synchronizationContext.Post(
                            (item) => Add((T)item),
                            (factoryState as Func<T>).Invoke());
                    }
                    else if (factoryState is Func<IEnumerable<T>>)
                    {
                        synchronizationContext.Post(
                            (items) => this.AddRange((IEnumerable<T>)items),
                            (factoryState as Func<IEnumerable<T>>).Invoke());
                    }
                }
                catch (Exception exception)
                {
                    // A failing factory adds nothing; its exception, stack trace kept, is rethrown
                    // on the context's thread, where the application's handler sees it, instead of
                    // ending the process from the pool thread. IsHandling is still cleared below.
                    synchronizationContext.Post(
                        (exceptionInfo) => ((ExceptionDispatchInfo)exceptionInfo).Throw(),
                        ExceptionDispatchInfo.Capture(exception));
                }

                // Posted last, after the add, so IsHandling is cleared through the same context
                // that added the items.
                synchronizationContext.Post(delegate { IsHandling = false; }, null);
            }, factory);
        }
    }
}
