/*
 * Shows items in PageItem containers and groups them through a PagingGroupDescription whose page
 * size follows the PageSize property. It also turns container clicks into one ItemClick routed
 * event. The constructor listens for every bubbling ButtonBase click, and OnItemClick keeps only
 * the clicks raised by a PageItem itself. A collection reset clears the grouping state before the
 * base class handles it. PageBarSize, the two page-bar brushes and IsLoading are plain values with
 * no callbacks in this class.
 */
namespace Jalrelio.Windows.Controls
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using Jalrelio.Windows.Data;
    [DefaultEvent("ItemClick")]
    public class PageItemsControl : ItemsControl
    {
        public static readonly RoutedEvent ItemClickEvent;
        public static readonly DependencyProperty PageSizeProperty;
        public static readonly DependencyProperty PageBarSizeProperty;
        public static readonly DependencyProperty NormalPageBarBrushProperty;
        public static readonly DependencyProperty SelectedPageBarBrushProperty;
        public static readonly DependencyProperty IsLoadingProperty;
        /// <summary>
        /// One instance per control. The constructor adds it to Items.GroupDescriptions, and it is
        /// kept in step with PageSize and with collection resets.
        /// </summary>
        private readonly PagingGroupDescription pagingGroupDescription = new PagingGroupDescription();
        [Category("Behavior")]
        public event RoutedEventHandler ItemClick
        {
            add { AddHandler(ItemClickEvent, value); }
            remove { RemoveHandler(ItemClickEvent, value); }
        }
        [Bindable(true)]
        public Int32 PageSize
        {
            get { return (Int32)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }
        [Bindable(true)]
        [Category("Appearance")]
        public Double PageBarSize
        {
            get { return (Double)GetValue(PageBarSizeProperty); }
            set { SetValue(PageBarSizeProperty, value); }
        }
        public Boolean IsLoading
        {
            get { return (Boolean)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }
        public Brush NormalPageBarBrush
        {
            get { return (Brush)GetValue(NormalPageBarBrushProperty); }
            set { SetValue(NormalPageBarBrushProperty, value); }
        }
        public Brush SelectedPageBarBrush
        {
            get { return (Brush)GetValue(SelectedPageBarBrushProperty); }
            set { SetValue(SelectedPageBarBrushProperty, value); }
        }
        static PageItemsControl()
        {
            // The event bubbles, so handlers on this control or on any ancestor receive it. It is
            // raised on the control itself, not on the PageItem.
            ItemClickEvent = EventManager.RegisterRoutedEvent(
                "ItemClick",
                RoutingStrategy.Bubble,
                typeof(EventHandler<PageItemClickEventArgs>),
                typeof(PageItemsControl));
            // The default is 8. OnPageSizeValidate rejects zero and negative values, so setting 0,
            // for example, throws instead of reaching the group description.
            PageSizeProperty = DependencyProperty.Register(
                "PageSize",
                typeof(Int32),
                typeof(PageItemsControl),
                new PropertyMetadata(8, OnPageSizeChanged),
                OnPageSizeValidate);
            PageBarSizeProperty = DependencyProperty.Register(
                "PageBarSize",
                typeof(Double),
                typeof(PageItemsControl),
                new PropertyMetadata(8D));
            NormalPageBarBrushProperty = DependencyProperty.Register(
                "NormalPageBarBrush",
                typeof(Brush),
                typeof(PageItemsControl),
                new PropertyMetadata(null));
            SelectedPageBarBrushProperty = DependencyProperty.Register(
                "SelectedPageBarBrush",
                typeof(Brush),
                typeof(PageItemsControl),
                new PropertyMetadata(null));
            IsLoadingProperty = DependencyProperty.Register(
                "IsLoading",
                typeof(Boolean),
                typeof(PageItemsControl),
                new PropertyMetadata(false));
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(PageItemsControl),
                new FrameworkPropertyMetadata(typeof(PageItemsControl)));
        }
        [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public PageItemsControl()
            : base()
        {
            // Click bubbles up from each container, so one handler here serves every item. Clicks
            // from other buttons inside the control also arrive here and are filtered out in
            // OnItemClick.
            this.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnItemClick));
            Items.GroupDescriptions.Add(pagingGroupDescription);
        }
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // A Reset comes, for example, from Items.Clear or a new ItemsSource. The paging state
            // is cleared first, before the base handling runs.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                pagingGroupDescription.Reset();
            }
            base.OnItemsChanged(e);
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PageItem();
        }
        /// <summary>
        /// Items that are already PageItem objects are shown as they are, without a generated
        /// wrapper.
        /// </summary>
        protected override Boolean IsItemItsOwnContainerOverride(Object item)
        {
            return item is PageItem;
        }
        private void OnItemClick(Object sender, RoutedEventArgs e)
        {
            // OriginalSource is the element that raised Click. A PageItem qualifies, but a button
            // nested in an item's template does not, so clicks on such a button produce no
            // ItemClick.
            if (e.OriginalSource is PageItem)
            {
                RaiseEvent(new PageItemClickEventArgs(ItemClickEvent, e.OriginalSource as PageItem));
            }
        }
        private void OnPageSizeChanged(Int32 newValue)
        {
            // Runs only when the value actually changes; for example, changing PageSize from 8 to
            // 12 passes 12 here.
            pagingGroupDescription.PageSize = newValue;
        }
        private static void OnPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PageItemsControl pageItemsControl = d as PageItemsControl;
            if (pageItemsControl != null)
            {
                pageItemsControl.OnPageSizeChanged((Int32)e.NewValue);
            }
        }
        private static Boolean OnPageSizeValidate(Object value)
        {
            return (Int32)value > 0;
        }
    }
}
