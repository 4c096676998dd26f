/*
 * Holds one parsed single pipe run as a serializable record: two coordinate arrays, a length, the
 * Spe string and the handle of the line it came from.
 */
using System;

namespace CADLocation
{
    /// <summary>
    /// 单行线解析
    /// </summary>
    [Serializable]
    public class BasicGroup
    {
       public double[] Point { get; set; }
       public double[] RefPoint { get; set; }
       public double Length { get; set; }
       public string Spe { get; set; }
       public string LineHandle { get; set; }

       /// <summary>
       /// Keeps both arrays by reference and checks nothing.
       /// </summary>
       public BasicGroup(double[] Point, double[] RefPoint, double Length, string Spe,string LineHandle)
       {
           this.Point = Point;
           this.RefPoint = RefPoint;
           this.Length = Length;
           this.Spe = Spe;
           this.LineHandle = LineHandle;
       }
    }
}
