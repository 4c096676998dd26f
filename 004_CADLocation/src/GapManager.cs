/*
 * Finds the nearest gap line to a point, one per layer. SubClass.Gaps is grouped by Layer, and
 * each group goes to LineHelp.GetCloseLine with a fresh search distance and point. Each hit
 * becomes a ConnCollection of type Gap, and with cutting false an empty list comes back.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Transfer;
using EnumCollection;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices.Filters;

namespace CADLocation
{
    public class GapManager
    {
        /// <summary>
        ///  给定点和距离计算距离该点最近的障碍物管线集合
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="distance"></param>
        /// <param name="cutting"></param>
        /// <returns></returns>
        public static List<ConnCollection> GetCloseGaps(Point3d pt, double distance, bool cutting)
        {
            //初始化一个容器
            List<ConnCollection> pips = new List<ConnCollection>();

            if (cutting)
            {
                var gaps = SubClass.Gaps.GroupBy(L => L.Layer);

                foreach (var gap in gaps)
                {
                    double[] point = null;

                    // dlt is reset for each layer because it is passed by ref. The value left
                    // after the call becomes the result's Length.
                    double dlt = distance;

                    var lines = gap.ToList();

                    DPline dpline = LineHelp.GetCloseLine(pt, lines, ref dlt, ref point);

                    // Layers without a hit add nothing, so the list may be empty even when cutting
                    // is set.
                    if (dpline != null)
                        pips.Add(new ConnCollection(pt, new Point3d(point), dpline, lines, dlt, ConnectType.Gap));
                }
            }

            //返回结果
            return pips;
        }
    }
}
