/*
 * The floor data kept in an outline's XData under "CCZA楼层数据": floor name, floor count, floor
 * height and lower height, as the strings stored there.
 */
namespace CADLocation
{
    public class DefineXData
    {
        public string LayerName { get; set; }
        public string LayerCount { get; set; }
        public string LayerHeight { get; set; }
        public string DownHeight { get; set; }
    }
}
