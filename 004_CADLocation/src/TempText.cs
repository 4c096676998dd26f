/*
 * Stores a text label with its box corners, where MaxPt is the upper-right corner and MinPt the
 * lower-left. Inner and DistanceToCenter both read only the x and y entries of these arrays, so
 * the constructor must receive corners with at least two entries.
 */
using System;

namespace CADLocation
{
    public class TempText
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 角度
        /// </summary>
        public double Rotation { get; set; }
        /// <summary>
        /// 高度
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// 点MaxPoint
        /// </summary>
        public double[] MaxPt { get; set; }
        /// <summary>
        /// 点MinPoint
        /// </summary>
        public double[] MinPt { get; set; }
        /// <summary>
        /// 字典对象类构造
        /// </summary>
        /// <param name="text">字符内容</param>
        /// <param name="rotation">旋转角度</param>
        /// <param name="height">文本高度</param>
        /// <param name="maxp">右上点</param>
        /// <param name="minp">左下点</param>
        public TempText(string text, double rotation, double height, double[] maxp, double[] minp)
        {
            // "%%C" is replaced before "%%%", so "%%%C" becomes "%φ" rather than "%C".
            Text = text.Replace("%%C", "φ").Replace("%%%", "%");
            Rotation = rotation;
            Height = height;
            MaxPt = maxp;
            MinPt = minp;
        }
        /// <summary>
        /// 判断某点是否在字典对象类包围盒内
        /// </summary>
        /// <param name="pt">某点</param>
        /// <returns>布尔变量</returns>
        public bool Inner(double[] pt)
        {
            // The x range and top edge are inclusive, but the bottom edge allows the point up to 1
            // unit below the box. For example, with MinPt y = 10, a point with y = 9.5 still
            // counts as inside.
            if (MaxPt[0] - pt[0] >= 0)
            {
                //暂未考虑斜体，故暂用偏差1为限进行判断，实际偏差应为倾斜角度决定
                if (MaxPt[1] - pt[1] >= 0 && MinPt[0] - pt[0] <= 0 && MinPt[1] - pt[1] <= 1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 计算某点到字典对象中心点距离
        /// </summary>
        /// <param name="pt">某点</param>
        /// <returns>距离</returns>
        public double DistanceToCenter(double[] pt)
        {
            // The centre is the midpoint of the two corners, so corners (4,6) and (0,2) give
            // (2,4).
            double[] CPt = new double[2] { (MaxPt[0] + MinPt[0]) / 2, (MaxPt[1] + MinPt[1]) / 2 };
            return Math.Sqrt((pt[0] - CPt[0]) * (pt[0] - CPt[0]) + (pt[1] - CPt[1]) * (pt[1] - CPt[1]));
        }
    }
}
