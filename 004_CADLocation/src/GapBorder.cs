/*
 * Where a gap line and a pont line meet: the two lines and the point on each. A point given
 * without a handle takes the Guid of its line, the handle the route points of that line carry.
 */
namespace CADLocation
{
    public class GapBorder
    {
        public DPline Gap { get; set; }
        public DPline Pont { get; set; }
        /// <summary>
        /// 缺口线上的交点
        /// </summary>
        public DefinePoint intersect_Gap { get; set; }
        /// <summary>
        /// 销锁线上的交点
        /// </summary>
        public DefinePoint intersect_Pont { get; set; }

        public GapBorder(DPline gap, DPline pont, DefinePoint gapPoint, DefinePoint pontPoint)
        {
            Gap = gap;
            Pont = pont;
            intersect_Gap = new DefinePoint((double[])gapPoint, gapPoint.Handle ?? gap.Guid);
            intersect_Pont = new DefinePoint((double[])pontPoint, pontPoint.Handle ?? pont.Guid);
        }
    }
}
