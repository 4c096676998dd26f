/*
 * Marks a view model. NavigationManager finds a view only for types that carry it, and
 * ViewModelBase validates itself through it.
 */
namespace Jalrelio.ComponentModel
{
    /// <summary>
    /// 表示视图模型。
    /// </summary>
    public interface IViewModel
    {
    }
}
