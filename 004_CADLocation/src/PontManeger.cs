/*
 * Finds constraint-point lines near a point by passing SubClass.Ponts to LineHelp.GetCloseLine,
 * either once per layer or once for the whole set. Each hit is wrapped in a ConnCollection of type
 * Pont. When cutting is false, both methods return an empty list without searching.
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
    public class PontManeger
    {
        public static List<ConnCollection> GetClosePonts(Point3d pt, double distance, bool cutting)
        {
            List<ConnCollection> pips = new List<ConnCollection>();

            if (cutting)
            {
                var ponts = SubClass.Ponts.GroupBy(L => L.Layer);

                foreach (var BasicPoint in ponts)
                {
                    // point and d are reset for every layer because GetCloseLine takes both by
                    // ref. Each layer therefore starts from the full distance, not from what the
                    // previous layer's call left in them.
                    double[] point = null;

                    double d = distance;

                    var lines = BasicPoint.ToList();

                    DPline dpline = LineHelp.GetCloseLine(pt, lines, ref d, ref point);

                    // A null line means this layer had no hit and is skipped. On a hit, the
                    // ConnCollection keeps this layer's lines as Plines.
                    if (dpline != null)
                        pips.Add(new ConnCollection(pt, new Point3d(point), dpline, lines, d, ConnectType.Pont));
                }

                return pips;
            }
            else
                return pips;
        }

        /// <summary>
        /// Searches all points at once and gives at most one result. Its Plines is the shared
        /// SubClass.Ponts list itself, not a copy.
        /// </summary>
        public static List<ConnCollection> GetClosePont(Point3d pt, double distance, bool cutting)
        {
            //初始化一个容器
            List<ConnCollection> pips = new List<ConnCollection>();

            if (!cutting)
                return pips;

            double[] point = null;

            double d = distance;

            DPline dpline = LineHelp.GetCloseLine(pt, SubClass.Ponts, ref d, ref point);

            if (dpline != null)
                pips.Add(new ConnCollection(pt, new Point3d(point), dpline, SubClass.Ponts, d, ConnectType.Pont));

            return pips;
        }
    }
}
