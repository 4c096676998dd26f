/*
 * Declares shared enum settings: error icon kinds, keyword filter comparisons, how filter
 * conditions link, and sort direction. Every member has an explicit value starting at 0, so
 * reordering the declarations leaves the numbers unchanged.
 */
namespace ZenteRel
{
    /// <summary>
    /// 错误图标类型
    /// </summary>
    public enum BRARAVIKGridErrIconType
    {
        Icon_Err = 0,
        Icon_Info = 1,
        Icon_Err_Empty = 2,
        Icon_Info_Empty = 3,
        Icon_Correct = 4,
        Icon_Waiting = 5,
        Icon_None = 6,
    }

    /// <summary>
    /// 过滤关键词类型
    /// </summary>
    public enum BRARAVIKGridViewKeyFilterType
    {
        /// <summary>
        /// 等于
        /// </summary>
        Equal = 0,
        /// <summary>
        /// 大于
        /// </summary>
        GreateThan = 1,
        /// <summary>
        /// 小于
        /// </summary>
        SmallThan = 2,
        /// <summary>
        /// 不等于
        /// </summary>
        NotEqual = 3,
        BeginWith = 4,
        EndWidt = 5,
        Include = 6,
        NotInclude = 7,
        /// <summary>
        /// FilterNone, value 8, comes after all the comparison kinds.
        /// </summary>
        FilterNone = 8,
    }

    /// <summary>
    /// 连接类型
    /// </summary>
    public enum BRARAVIKGridViewKeyLinkType
    {
        /// <summary>
        /// 并列连接
        /// </summary>
        And = 0,
        /// <summary>
        /// 或者连接
        /// </summary>
        Or = 1,
        /// <summary>
        /// 空连接
        /// </summary>
        None = 2,
    }

    /// <summary>
    /// 排序类型
    /// </summary>
    public enum BRARAVIKGridViewSortType
    {
        SortAZ = 0,
        SortZA = 1,
        /// <summary>
        /// SortNone, value 2, follows the two sort directions.
        /// </summary>
        SortNone = 2,
    }
}
