/*
 * Tells the detail window (详细数据) how to open for a control of a calculation window. The
 * location buttons open it to locate the picked entities in the drawing.
 */
namespace ALRELIN._0._1
{
    public class RelevanceBll
    {
        /// <summary>
        /// 定位按钮打开详细数据的方式：定位
        /// </summary>
        /// <param name="name">选中的输入框名称</param>
        public OpenType GetRelevanceMsg(string name)
        {
            return OpenType.定位;
        }
    }
}
