/*
 * Plane tests on a drawing: whether a point lies in the rectangle two corner points span.
 */
using System;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    public static class CADDwg
    {
        /// <summary>
        /// The corners may be given in any order; points on an edge count as inside.
        /// </summary>
        public static bool IsPtInPL(Point3d pt, Point3d pt1, Point3d pt2)
        {
            return pt.X >= Math.Min(pt1.X, pt2.X) && pt.X <= Math.Max(pt1.X, pt2.X)
                && pt.Y >= Math.Min(pt1.Y, pt2.Y) && pt.Y <= Math.Max(pt1.Y, pt2.Y);
        }
    }
}
