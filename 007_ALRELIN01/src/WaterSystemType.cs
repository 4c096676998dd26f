/*
 * System types that the calculation windows compare with SystemModel.systemtype and store as a
 * project's type through ToString().
 */
namespace ALRELIN._0._1
{
    /// <summary>
    /// 系统类型
    /// </summary>
    public enum WaterSystemType
    {
        桥架
    }
}
