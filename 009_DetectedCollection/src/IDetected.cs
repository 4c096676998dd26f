/*
 * The mark the route tracers carry (AutoDetected); it has no members.
 */
namespace DetectedCollection
{
    /// <summary>
    /// 检测接口
    /// </summary>
    public interface IDetected
    {
    }
}
