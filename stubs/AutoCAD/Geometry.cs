// Stand-in for AutoCAD: Autodesk.AutoCAD.Geometry, written from the project's callers.
// Points, vectors and matrices in world coordinates; the matrices are 4x4 (3d) and 3x3 (2d).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>Tolerance used by the equality tests.</summary>
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualVector { get; }
        public double EqualPoint { get; }
        /// <summary>
        /// This stub always returns a new fixed pair of 1e-10 values. In AutoCAD, Tolerance.Global
        /// reads the library's current global tolerance, and by default its EqualVector is 1e-12,
        /// not 1e-10.
        /// </summary>
        public static Tolerance Global => new Tolerance(1e-10, 1e-10);
    }

    [Serializable]
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public Point2d(double[] xy) { X = xy[0]; Y = xy[1]; }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public double GetDistanceTo(Point2d p) => Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y));
        public Vector2d GetVectorTo(Point2d p) => p - this;
        public Point2d TransformBy(Matrix2d m) => m.Apply(this);
        public Point2d Add(Vector2d v) => this + v;
        public double[] ToArray() => new[] { X, Y };
        public bool IsEqualTo(Point2d p) => GetDistanceTo(p) <= Tolerance.Global.EqualPoint;
        public bool IsEqualTo(Point2d p, Tolerance t) => GetDistanceTo(p) <= t.EqualPoint;
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Point2d operator +(Point2d a, Vector2d b) => new Point2d(a.X + b.X, a.Y + b.Y);
        public static Point2d operator -(Point2d a, Vector2d b) => new Point2d(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(Point2d a, Point2d b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point2d a, Point2d b) => !(a == b);
        public override bool Equals(object o) => o is Point2d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public override string ToString() => "(" + Fmt(X) + "," + Fmt(Y) + ")";
        internal static string Fmt(double d) => d.ToString(CultureInfo.InvariantCulture);
    }

    [Serializable]
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(double[] xyz) { X = xyz[0]; Y = xyz[1]; Z = xyz.Length > 2 ? xyz[2] : 0; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double DistanceTo(Point3d p) => (p - this).Length;
        public Vector3d GetVectorTo(Point3d p) => p - this;
        public Point3d TransformBy(Matrix3d m) => m.Apply(this);
        public Point3d Add(Vector3d v) => this + v;
        public Point2d Convert2d(Plane plane) => plane.ParameterOf(this);
        public double[] ToArray() => new[] { X, Y, Z };
        public bool IsEqualTo(Point3d p) => DistanceTo(p) <= Tolerance.Global.EqualPoint;
        public bool IsEqualTo(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator +(Point3d a, Vector3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator -(Point3d a, Vector3d b) => new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Matrix3d m, Point3d p) => m.Apply(p);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object o) => o is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);
        public override string ToString() => "(" + Point2d.Fmt(X) + "," + Point2d.Fmt(Y) + "," + Point2d.Fmt(Z) + ")";
    }

    [Serializable]
    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double Length => Math.Sqrt(X * X + Y * Y);
        /// <summary>Angle from the X axis, 0..2π.</summary>
        public double Angle { get { double a = Math.Atan2(Y, X); return a < 0 ? a + 2 * Math.PI : a; } }
        public static Vector2d XAxis => new Vector2d(1, 0);
        public static Vector2d YAxis => new Vector2d(0, 1);
        public Vector2d GetNormal() { double l = Length; return l == 0 ? this : new Vector2d(X / l, Y / l); }
        public double DotProduct(Vector2d v) => X * v.X + Y * v.Y;
        public double GetAngleTo(Vector2d v) => Math.Acos(Math.Max(-1, Math.Min(1, GetNormal().DotProduct(v.GetNormal()))));
        public static Vector2d operator *(double d, Vector2d v) => new Vector2d(v.X * d, v.Y * d);
        public static Vector2d operator *(Vector2d v, double d) => new Vector2d(v.X * d, v.Y * d);
        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator -(Vector2d a) => new Vector2d(-a.X, -a.Y);
        public override string ToString() => "(" + Point2d.Fmt(X) + "," + Point2d.Fmt(Y) + ")";
    }

    [Serializable]
    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public Vector3d GetNormal() { double l = Length; return l == 0 ? this : new Vector3d(X / l, Y / l, Z / l); }
        public Vector3d TransformBy(Matrix3d m) => m.Apply(this);
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public double GetAngleTo(Vector3d v) => Math.Acos(Math.Max(-1, Math.Min(1, GetNormal().DotProduct(v.GetNormal()))));
        public Vector3d Negate() => -this;
        public Vector2d Convert2d() => new Vector2d(X, Y);
        /// <summary>
        /// This stub tests against a fixed bound, 1e-10 times the larger of 1 and the product of
        /// the two lengths. AutoCAD's overload without a tolerance argument checks against
        /// Tolerance.Global instead.
        /// </summary>
        public bool IsParallelTo(Vector3d v) => CrossProduct(v).Length <= 1e-10 * Math.Max(1, Length * v.Length);
        public static Vector3d operator *(double d, Vector3d v) => new Vector3d(v.X * d, v.Y * d, v.Z * d);
        public static Vector3d operator *(Vector3d v, double d) => new Vector3d(v.X * d, v.Y * d, v.Z * d);
        public static Vector3d operator /(Vector3d v, double d) => new Vector3d(v.X / d, v.Y / d, v.Z / d);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public override bool Equals(object o) => o is Vector3d v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);
        public override string ToString() => "(" + Point2d.Fmt(X) + "," + Point2d.Fmt(Y) + "," + Point2d.Fmt(Z) + ")";
    }

    /// <summary>A 4x4 affine transform, row-major; points are column vectors.</summary>
    [Serializable]
    public struct Matrix3d
    {
        readonly double[] m;
        Matrix3d(double[] e) { m = e; }
        double[] E => m ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        public double this[int row, int column] => E[row * 4 + column];
        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        public static Matrix3d Displacement(Vector3d v) =>
            new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });

        public static Matrix3d Scaling(double s, Point3d c) =>
            new Matrix3d(new double[] { s, 0, 0, c.X * (1 - s), 0, s, 0, c.Y * (1 - s), 0, 0, s, c.Z * (1 - s), 0, 0, 0, 1 });

        /// <summary>Rotation by angle (counter-clockwise seen against the axis) about a line through center.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double x = u.X, y = u.Y, z = u.Z;
            var r = new Matrix3d(new double[]
            {
                t*x*x + c,   t*x*y - s*z, t*x*z + s*y, 0,
                t*x*y + s*z, t*y*y + c,   t*y*z - s*x, 0,
                t*x*z - s*y, t*y*z + s*x, t*z*z + c,   0,
                0, 0, 0, 1
            });
            return Displacement(center - Point3d.Origin) * r * Displacement(Point3d.Origin - center);
        }

        /// <summary>Reflection in the plane that holds the line and is parallel to Z (a mirror line in plan).</summary>
        public static Matrix3d Mirroring(Line3d line)
        {
            Vector3d d = line.Direction;
            Vector3d n = d.CrossProduct(Vector3d.ZAxis);
            if (n.Length == 0) n = d.CrossProduct(Vector3d.XAxis);
            return Mirroring(new Plane(line.StartPoint, n));
        }

        public static Matrix3d Mirroring(Plane plane)
        {
            Vector3d n = plane.Normal.GetNormal();
            double a = n.X, b = n.Y, c = n.Z;
            var r = new Matrix3d(new double[]
            {
                1 - 2*a*a, -2*a*b, -2*a*c, 0,
                -2*a*b, 1 - 2*b*b, -2*b*c, 0,
                -2*a*c, -2*b*c, 1 - 2*c*c, 0,
                0, 0, 0, 1
            });
            Point3d o = plane.PointOnPlane;
            return Displacement(o - Point3d.Origin) * r * Displacement(Point3d.Origin - o);
        }

        public static Matrix3d Mirroring(Point3d p) => Scaling(-1, p);

        /// <summary>From the coordinates of a plane (through the origin, with this normal) to world coordinates.</summary>
        public static Matrix3d PlaneToWorld(Vector3d normal)
        {
            // The plane's X axis follows the arbitrary axis rule of drawing files.
            Vector3d n = normal.GetNormal();
            Vector3d ax = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? Vector3d.YAxis.CrossProduct(n) : Vector3d.ZAxis.CrossProduct(n);
            ax = ax.GetNormal();
            Vector3d ay = n.CrossProduct(ax).GetNormal();
            return new Matrix3d(new double[] { ax.X, ay.X, n.X, 0, ax.Y, ay.Y, n.Y, 0, ax.Z, ay.Z, n.Z, 0, 0, 0, 0, 1 });
        }

        public static Matrix3d PlaneToWorld(Plane plane) => Displacement(plane.PointOnPlane - Point3d.Origin) * PlaneToWorld(plane.Normal);
        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();
        public static Matrix3d WorldToPlane(Plane plane) => PlaneToWorld(plane).Inverse();

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] x = a.E, y = b.E, r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += x[i * 4 + k] * y[k * 4 + j];
                    r[i * 4 + j] = s;
                }
            return new Matrix3d(r);
        }

        public Matrix3d PreMultiplyBy(Matrix3d left) => left * this;
        public Matrix3d PostMultiplyBy(Matrix3d right) => this * right;

        public Matrix3d Inverse()
        {
            // Gauss-Jordan on the full 4x4 matrix.
            double[] a = (double[])E.Clone(), inv = Identity.E;
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
                if (Math.Abs(a[p * 4 + c]) < 1e-300) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
                for (int k = 0; k < 4; k++)
                {
                    double t = a[c * 4 + k]; a[c * 4 + k] = a[p * 4 + k]; a[p * 4 + k] = t;
                    t = inv[c * 4 + k]; inv[c * 4 + k] = inv[p * 4 + k]; inv[p * 4 + k] = t;
                }
                double d = a[c * 4 + c];
                for (int k = 0; k < 4; k++) { a[c * 4 + k] /= d; inv[c * 4 + k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r * 4 + c];
                    if (f == 0) continue;
                    for (int k = 0; k < 4; k++) { a[r * 4 + k] -= f * a[c * 4 + k]; inv[r * 4 + k] -= f * inv[c * 4 + k]; }
                }
            }
            return new Matrix3d(inv);
        }

        internal Point3d Apply(Point3d p)
        {
            double[] e = E;
            return new Point3d(e[0] * p.X + e[1] * p.Y + e[2] * p.Z + e[3],
                               e[4] * p.X + e[5] * p.Y + e[6] * p.Z + e[7],
                               e[8] * p.X + e[9] * p.Y + e[10] * p.Z + e[11]);
        }

        internal Vector3d Apply(Vector3d v)
        {
            double[] e = E;
            return new Vector3d(e[0] * v.X + e[1] * v.Y + e[2] * v.Z,
                                e[4] * v.X + e[5] * v.Y + e[6] * v.Z,
                                e[8] * v.X + e[9] * v.Y + e[10] * v.Z);
        }

        /// <summary>Uniform scale of the transform (length of the transformed X axis).</summary>
        internal double ScaleFactor => Apply(Vector3d.XAxis).Length;
        /// <summary>True when the transform turns the XY plane over (a mirror in plan).</summary>
        internal bool Flips => Apply(Vector3d.XAxis).CrossProduct(Apply(Vector3d.YAxis)).Z < 0;
        internal double[] Elements => (double[])E.Clone();
        internal static Matrix3d FromElements(double[] e) => new Matrix3d((double[])e.Clone());
        public override string ToString() => string.Join(",", Array.ConvertAll(E, Point2d.Fmt));
    }

    /// <summary>A 3x3 affine transform of the plane.</summary>
    [Serializable]
    public struct Matrix2d
    {
        readonly double[] m;
        Matrix2d(double[] e) { m = e; }
        double[] E => m ?? new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        public static Matrix2d Identity => new Matrix2d(new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });
        public static Matrix2d Displacement(Vector2d v) => new Matrix2d(new double[] { 1, 0, v.X, 0, 1, v.Y, 0, 0, 1 });
        public static Matrix2d Rotation(double angle, Point2d c)
        {
            double co = Math.Cos(angle), s = Math.Sin(angle);
            return new Matrix2d(new double[] { co, -s, c.X - co * c.X + s * c.Y, s, co, c.Y - s * c.X - co * c.Y, 0, 0, 1 });
        }
        public static Matrix2d Scaling(double s, Point2d c) => new Matrix2d(new double[] { s, 0, c.X * (1 - s), 0, s, c.Y * (1 - s), 0, 0, 1 });
        internal Point2d Apply(Point2d p)
        {
            double[] e = E;
            return new Point2d(e[0] * p.X + e[1] * p.Y + e[2], e[3] * p.X + e[4] * p.Y + e[5]);
        }
    }

    /// <summary>A plane through a point with a normal.</summary>
    [Serializable]
    public class Plane
    {
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.GetNormal();
            // The in-plane X axis: world X projected on the plane, or world Y when the plane is upright along X.
            Vector3d x = Vector3d.XAxis - Normal * Vector3d.XAxis.DotProduct(Normal);
            if (x.Length < 1e-9) x = Vector3d.YAxis - Normal * Vector3d.YAxis.DotProduct(Normal);
            XAxis = x.GetNormal();
            YAxis = Normal.CrossProduct(XAxis);
        }
        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
        internal Vector3d XAxis { get; }
        internal Vector3d YAxis { get; }
        /// <summary>The 2d coordinates of a point (projected on the plane) in the plane's own axes.</summary>
        public Point2d ParameterOf(Point3d p)
        {
            Vector3d v = p - PointOnPlane;
            return new Point2d(v.DotProduct(XAxis), v.DotProduct(YAxis));
        }
        internal Point3d Project(Point3d p) => p - Normal * (p - PointOnPlane).DotProduct(Normal);
        public double DistanceTo(Point3d p) => Math.Abs((p - PointOnPlane).DotProduct(Normal));
    }

    [Serializable]
    public class Line3d
    {
        public Line3d(Point3d p1, Point3d p2) { StartPoint = p1; EndPoint = p2; }
        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
        public Vector3d Direction => (EndPoint - StartPoint).GetNormal();
    }

    [Serializable]
    public struct Scale3d
    {
        public Scale3d(double s) : this(s, s, s) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public override string ToString() => "(" + Point2d.Fmt(X) + "," + Point2d.Fmt(Y) + "," + Point2d.Fmt(Z) + ")";
    }

    /// <summary>An axis-aligned box. A fresh one holds no point: adding the first point sets both corners.</summary>
    [Serializable]
    public struct Extents3d
    {
        Point3d min, max;
        bool set;
        public Extents3d(Point3d min, Point3d max)
        {
            this.min = new Point3d(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            this.max = new Point3d(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
            set = true;
        }
        public Point3d MinPoint => set ? min : new Point3d(1e20, 1e20, 1e20);
        public Point3d MaxPoint => set ? max : new Point3d(-1e20, -1e20, -1e20);
        public void AddPoint(Point3d p)
        {
            if (!set) { min = max = p; set = true; return; }
            min = new Point3d(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
            max = new Point3d(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
        }
        public void AddExtents(Extents3d e)
        {
            if (!e.set) return;
            AddPoint(e.min);
            AddPoint(e.max);
        }
        public void TransformBy(Matrix3d m)
        {
            if (!set) return;
            Point3d a = min, b = max;
            set = false;
            foreach (double x in new[] { a.X, b.X })
                foreach (double y in new[] { a.Y, b.Y })
                    foreach (double z in new[] { a.Z, b.Z })
                        AddPoint(m.Apply(new Point3d(x, y, z)));
        }
        internal bool IsSet => set;
        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";
    }

    public enum Intersect
    {
        OnBothOperands = 0,
        ExtendThis = 1,
        ExtendArgument = 2,
        ExtendBoth = 3
    }

    /// <summary>Shared body of the point and integer collections.</summary>
    public abstract class ListCollection<T> : IList, IEnumerable<T>
    {
        internal readonly List<T> items = new List<T>();
        public int Count => items.Count;
        public T this[int index] { get => items[index]; set => items[index] = value; }
        public int Add(T value) { items.Add(value); return items.Count - 1; }
        public void Insert(int index, T value) => items.Insert(index, value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Remove(T value) => items.Remove(value);
        public bool Contains(T value) => items.Contains(value);
        public int IndexOf(T value) => items.IndexOf(value);
        public void Clear() => items.Clear();
        public void CopyTo(T[] array, int index) => items.CopyTo(array, index);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        object IList.this[int index] { get => items[index]; set => items[index] = (T)value; }
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        int IList.Add(object value) => Add((T)value);
        bool IList.Contains(object value) => value is T t && items.Contains(t);
        int IList.IndexOf(object value) => value is T t ? items.IndexOf(t) : -1;
        void IList.Insert(int index, object value) => items.Insert(index, (T)value);
        void IList.Remove(object value) { if (value is T t) items.Remove(t); }
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => items;
    }

    public class Point3dCollection : ListCollection<Point3d>
    {
        public Point3dCollection() { }
        public Point3dCollection(Point3d[] points) { items.AddRange(points); }
    }

    public class Point2dCollection : ListCollection<Point2d>
    {
        public Point2dCollection() { }
        public Point2dCollection(Point2d[] points) { items.AddRange(points); }
    }

    public class IntegerCollection : ListCollection<int>
    {
        public IntegerCollection() { }
        public IntegerCollection(int[] values) { items.AddRange(values); }
    }

    public class DoubleCollection : ListCollection<double>
    {
        public DoubleCollection() { }
        public DoubleCollection(double[] values) { items.AddRange(values); }
    }
}
