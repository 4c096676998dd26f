/*
 * Non-generic base of WeakAction<T>: the method to call and weak references to the delegate's
 * target and to the owner (the recipient), so that neither is kept alive by the callback.
 * MarkForDeletion drops all three, after which the action counts as dead.
 */
using System;
using System.Reflection;

namespace Jalrelio
{
    /// <summary>
    /// 以弱引用保存的回调的基类。
    /// </summary>
    internal abstract class WeakAction
    {
        /// <summary>
        /// 获取回调方法的名称。
        /// </summary>
        public abstract string MethodName { get; }

        /// <summary>
        /// 获取回调是否仍可执行。
        /// </summary>
        public abstract bool IsAlive { get; }

        /// <summary>
        /// 获取回调的所有者；所有者已被回收或已标记删除时为 null。
        /// </summary>
        public object Target
        {
            get { return Reference == null ? null : Reference.Target; }
        }

        protected MethodInfo Method { get; set; }

        protected WeakReference ActionReference { get; set; }

        protected WeakReference Reference { get; set; }

        protected object ActionTarget
        {
            get { return ActionReference == null ? null : ActionReference.Target; }
        }

        protected WeakAction()
        {
        }

        /// <summary>
        /// 标记此回调以便删除。
        /// </summary>
        public void MarkForDeletion()
        {
            Reference = null;
            ActionReference = null;
            Method = null;
        }
    }
}
