/*
 * Groups the items of a collection view into pages of PageSize items. Items are numbered in the
 * order the view asks for their group, which on a regrouping is the view's own order, and the
 * group name is the zero-based page number. An item keeps its page when asked again. Reset forgets
 * the numbering (PageItemsControl calls it when its items are reset); changing PageSize resets it
 * too and raises PropertyChanged, on which the view regroups its items.
 */
namespace Jalrelio.Windows.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// 按页大小将集合项分组为页。
    /// </summary>
    public class PagingGroupDescription : GroupDescription
    {
        private readonly Dictionary<Object, Int32> pageOfItem = new Dictionary<Object, Int32>();
        private Int32 itemCount;
        /// <summary>
        /// The same default as PageItemsControl.PageSize, whose change callback does not run for the
        /// default value.
        /// </summary>
        private Int32 pageSize = 8;

        /// <summary>
        /// 获取或设置每页的项数。
        /// </summary>
        public Int32 PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                Reset();
                OnPropertyChanged(new PropertyChangedEventArgs("PageSize"));
            }
        }

        /// <summary>
        /// 清除项的分页状态。
        /// </summary>
        public void Reset()
        {
            pageOfItem.Clear();
            itemCount = 0;
        }

        public override Object GroupNameFromItem(Object item, Int32 level, CultureInfo culture)
        {
            Int32 page;
            if (!pageOfItem.TryGetValue(item, out page))
            {
                page = itemCount++ / pageSize;
                pageOfItem.Add(item, page);
            }
            return page;
        }
    }
}
