/*
 * Lets the messenger run a WeakAction<T> without knowing T, and mark it for deletion.
 */
namespace Jalrelio
{
    /// <summary>
    /// 表示可用无类型参数执行的回调。
    /// </summary>
    internal interface IExecuteWithObject
    {
        /// <summary>
        /// 获取回调的所有者。
        /// </summary>
        object Target { get; }

        /// <summary>
        /// 以指定参数执行回调。
        /// </summary>
        void ExecuteWithObject(object parameter);

        /// <summary>
        /// 标记此回调以便删除。
        /// </summary>
        void MarkForDeletion();
    }
}
