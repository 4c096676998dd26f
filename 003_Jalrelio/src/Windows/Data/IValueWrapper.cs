/*
 * A value read on demand, as a converter hands it to a binding.
 */
namespace Jalrelio.Windows.Data
{
    /// <summary>
    /// 表示对值的包装。
    /// </summary>
    /// <typeparam name="T">值的类型。</typeparam>
    public interface IValueWrapper<T>
    {
        T Value { get; }
    }
}
