/*
 * A button-based container that PageItemsControl generates for each item. Owner returns the
 * control that generated it, or null when there is none.
 */
namespace Jalrelio.Windows.Controls
{
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    public sealed class PageItem : ButtonBase
    {
        public PageItemsControl Owner
        {
            get
            {
                return ItemsControl.ItemsControlFromItemContainer(this) as PageItemsControl;
            }
        }
        internal PageItem()
        {
        }
    }
}
