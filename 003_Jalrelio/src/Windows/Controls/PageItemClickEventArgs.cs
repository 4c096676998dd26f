/*
 * Carries the clicked PageItem for ItemClick. ClickedItem keeps that item even if Source is
 * adjusted while the event is routed.
 */
namespace Jalrelio.Windows.Controls
{
    using System.Windows;
    public sealed class PageItemClickEventArgs : RoutedEventArgs
    {
        public PageItem ClickedItem { get; private set; }
        internal PageItemClickEventArgs(RoutedEvent routedEvent, PageItem source)
            : base(routedEvent, source)
        {
            ClickedItem = source;
        }
    }
}
