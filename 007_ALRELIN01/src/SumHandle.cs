/*
 * The handler of a control's SumChange event: it receives the text describing the sum of the
 * selected cells.
 */
namespace ALRELIN._0._1
{
    /// <summary>
    /// 合计变化
    /// </summary>
    public delegate void SumHandle(string sumstr);
}
