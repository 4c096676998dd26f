/*
 * One pipe segment: start coordinate, end tree node and the length between them.
 */
namespace CADLocation
{
    public class DBLine
    {
        public double[] pt_st { get; set; }
        public WaterStruct pt_ed { get; set; }
        public double Length { get; set; }
    }
}
