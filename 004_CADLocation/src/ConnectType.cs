/*
 * The enumerations of the pipe searches: how a pipe end joins (ConnectType), which end of a pipe a
 * point meets (UsePoint, under the spellings the searches use), and what a route ends at
 * (ConnectionType, bit values that may be combined).
 */
namespace CADLocation
{
    /// <summary>
    /// 连接类型
    /// </summary>
    public enum ConnectType
    {
        None,
        Pont,
        Gap,
        Block,
        StartPoint,
        EndPoint,
        CrossPoint
    }

    /// <summary>
    /// 点与线段的哪一端重合
    /// </summary>
    public enum UsePoint
    {
        empty,
        START,
        StartPoint = START,
        startPt = START,
        END,
        EndPoint = END,
        endPt = END,
        /// <summary>
        /// 两端都重合
        /// </summary>
        DOUBLE
    }

    /// <summary>
    /// 管线连接分类
    /// </summary>
    public enum ConnectionType
    {
        None = 0,
        /// <summary>
        /// 箱体
        /// </summary>
        Box = 1 << 0,
        /// <summary>
        /// 水泵
        /// </summary>
        Pump = 1 << 1,
        /// <summary>
        /// 风机
        /// </summary>
        Draughtfan = 1 << 2,
        Fan = Draughtfan,
        /// <summary>
        /// 灯具
        /// </summary>
        Light = 1 << 3,
        /// <summary>
        /// 卷帘门
        /// </summary>
        RollingDoor = 1 << 4,
    }
}
