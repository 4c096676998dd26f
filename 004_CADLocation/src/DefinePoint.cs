/*
 * A drawing point together with the handle of the entity it belongs to. It stands in for a
 * Point3d or a double[] of x, y[, z] wherever the callers pass one: the conversions keep the
 * coordinates and leave the handle null.
 */
using System;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    [Serializable]
    public class DefinePoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        /// <summary>
        /// 所属实体句柄
        /// </summary>
        public string Handle { get; set; }

        public DefinePoint(Point3d point, string handle)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            Handle = handle;
        }

        /// <summary>
        /// point holds x, y and, when it has a third value, z.
        /// </summary>
        public DefinePoint(double[] point, string handle)
        {
            X = point[0];
            Y = point[1];
            Z = point.Length > 2 ? point[2] : 0;
            Handle = handle;
        }

        /// <summary>
        /// 0 is X, 1 is Y, 2 is Z.
        /// </summary>
        public double this[int index]
        {
            get { return index == 0 ? X : index == 1 ? Y : index == 2 ? Z : throw new IndexOutOfRangeException(); }
        }

        public Point2d ToP2d()
        {
            return new Point2d(X, Y);
        }

        /// <summary>
        /// 平面距离
        /// </summary>
        public double DistanceToOther(DefinePoint other)
        {
            return Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        }

        public static implicit operator DefinePoint(double[] point)
        {
            return point == null ? null : new DefinePoint(point, null);
        }

        public static implicit operator DefinePoint(Point3d point)
        {
            return new DefinePoint(point, null);
        }

        public static implicit operator double[](DefinePoint point)
        {
            return point == null ? null : new double[] { point.X, point.Y, point.Z };
        }

        public static implicit operator Point3d(DefinePoint point)
        {
            return new Point3d(point.X, point.Y, point.Z);
        }
    }
}
