/*
 * What PBFunc.Out writes the grid to: a plain Excel sheet, a bill of quantities or a norm table.
 */
namespace ALRELIN._0._1
{
    /// <summary>
    /// 导出类型
    /// </summary>
    public enum OutType
    {
        Excel,
        List,
        Quota
    }
}
