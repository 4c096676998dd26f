// Stand-in for AutoCAD: the plane geometry behind the entities of Autodesk.AutoCAD.DatabaseServices
// (intersections, nearest points, offsets, extents), written for the members the project calls.
// Curves are cut into line and arc pieces that lie in planes parallel to XY (each keeps its Z).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>One piece of a curve: a straight segment, or an arc when Sweep is not 0.</summary>
    internal sealed class Seg
    {
        public Point3d A, B;          // ends (for an arc: start and end points)
        public Point3d C;             // arc centre
        public double R, A0, Sweep;   // arc radius, start angle, signed sweep (positive = counter-clockwise)

        public bool IsArc => Sweep != 0;

        public static Seg Line(Point3d a, Point3d b) => new Seg { A = a, B = b };

        public static Seg Arc(Point3d c, double r, double a0, double sweep)
        {
            var s = new Seg { C = c, R = r, A0 = a0, Sweep = sweep };
            s.A = s.At(0);
            s.B = s.At(1);
            return s;
        }

        /// <summary>The arc of a polyline segment from a to b with the given bulge.</summary>
        public static Seg Bulge(Point3d a, Point3d b, double bulge)
        {
            if (Math.Abs(bulge) < 1e-12 || a.DistanceTo(b) < 1e-12) return Line(a, b);
            double sweep = 4 * Math.Atan(bulge);
            double chord = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
            double r = chord / 2 / Math.Abs(Math.Sin(sweep / 2));
            double mx = (a.X + b.X) / 2, my = (a.Y + b.Y) / 2;
            // The centre lies on the chord's perpendicular, left of a->b for a counter-clockwise arc.
            double d = r * Math.Cos(sweep / 2) * Math.Sign(bulge);
            double ux = -(b.Y - a.Y) / chord, uy = (b.X - a.X) / chord;
            var c = new Point3d(mx + ux * d, my + uy * d, a.Z);
            var s = new Seg { C = c, R = r, A0 = Math.Atan2(a.Y - c.Y, a.X - c.X), Sweep = sweep, A = a, B = b };
            return s;
        }

        public double Length => IsArc ? Math.Abs(Sweep) * R : A.DistanceTo(B);

        public Point3d At(double t)
        {
            if (!IsArc) return A + (B - A) * t;
            double ang = A0 + Sweep * t;
            return new Point3d(C.X + R * Math.Cos(ang), C.Y + R * Math.Sin(ang), C.Z);
        }

        /// <summary>Unit tangent at t, in the direction of travel.</summary>
        public Vector3d Tangent(double t)
        {
            if (!IsArc) return (B - A).GetNormal();
            double ang = A0 + Sweep * t, s = Math.Sign(Sweep);
            return new Vector3d(-Math.Sin(ang) * s, Math.Cos(ang) * s, 0);
        }

        /// <summary>The position 0..1 (or beyond) of an angle on the arc, taken the nearest way round.</summary>
        public double AngleToT(double ang)
        {
            double rel = Geo.Norm(ang - A0);
            if (Sweep < 0) rel = Geo.Norm(A0 - ang);
            double t = rel / Math.Abs(Sweep);
            // An angle past the end may be read as lying before the start: keep whichever is nearer.
            if (t > 1)
            {
                double back = (rel - 2 * Math.PI) / Math.Abs(Sweep);
                if (Math.Abs(back) < t - 1) t = back;
            }
            return t;
        }

        public Seg Transform(Matrix3d m)
        {
            if (!IsArc) return Line(m.Apply(A), m.Apply(B));
            var c = m.Apply(C);
            var a = m.Apply(A);
            double r = R * m.ScaleFactor;
            double sweep = m.Flips ? -Sweep : Sweep;
            return new Seg { C = c, R = r, A0 = Math.Atan2(a.Y - c.Y, a.X - c.X), Sweep = sweep, A = a, B = m.Apply(B) };
        }

        public Seg Reversed() => IsArc ? new Seg { C = C, R = R, A0 = A0 + Sweep, Sweep = -Sweep, A = B, B = A } : Line(B, A);

        public Seg WithZ(double z) => IsArc
            ? new Seg { C = new Point3d(C.X, C.Y, z), R = R, A0 = A0, Sweep = Sweep, A = new Point3d(A.X, A.Y, z), B = new Point3d(B.X, B.Y, z) }
            : Line(new Point3d(A.X, A.Y, z), new Point3d(B.X, B.Y, z));

        /// <summary>Extents of the piece (arcs include the quadrant points they pass).</summary>
        public void AddTo(ref Extents3d ext)
        {
            ext.AddPoint(A);
            ext.AddPoint(B);
            if (!IsArc) return;
            for (int q = -8; q <= 8; q++)
            {
                double ang = q * Math.PI / 2;
                double t = (Sweep > 0 ? Geo.Norm(ang - A0) : Geo.Norm(A0 - ang)) / Math.Abs(Sweep);
                if (t > 0 && t < 1) ext.AddPoint(At(t));
            }
        }

        /// <summary>Bulge of an arc piece (0 for a straight one).</summary>
        public double BulgeValue => IsArc ? Math.Tan(Sweep / 4) : 0;
    }

    internal static class Geo
    {
        public const double Eps = 1e-9;

        /// <summary>An angle brought into 0..2π.</summary>
        public static double Norm(double a)
        {
            a %= 2 * Math.PI;
            if (a < 0) a += 2 * Math.PI;
            if (a >= 2 * Math.PI - 1e-13) a = 0;
            return a;
        }

        static double Tol(double scale) => Eps * Math.Max(1, scale);

        /// <summary>
        /// Points where two pieces meet in plan. ext1/ext2 take the first/second piece as its whole line or circle.
        /// When flat is false the pieces must also meet in Z.
        /// </summary>
        public static List<Point3d> Intersect(Seg s1, Seg s2, bool ext1, bool ext2, bool flat)
        {
            var res = new List<Point3d>();
            if (!s1.IsArc && !s2.IsArc) LineLine(s1, s2, ext1, ext2, res);
            else if (!s1.IsArc) LineArc(s1, s2, ext1, ext2, res, false);
            else if (!s2.IsArc) LineArc(s2, s1, ext2, ext1, res, true);
            else ArcArc(s1, s2, ext1, ext2, res);
            if (!flat)
                res = res.Where(p => Math.Abs(ZAt(s1, p) - ZAt(s2, p)) <= Tol(Math.Abs(p.Z))).ToList();
            return res;
        }

        /// <summary>The Z of a piece above a plan point (straight pieces may slope).</summary>
        public static double ZAt(Seg s, Point3d p)
        {
            if (s.IsArc) return s.C.Z;
            double t = ParamOnLine(s, p);
            return s.A.Z + (s.B.Z - s.A.Z) * t;
        }

        static double ParamOnLine(Seg s, Point3d p)
        {
            double dx = s.B.X - s.A.X, dy = s.B.Y - s.A.Y, l2 = dx * dx + dy * dy;
            return l2 == 0 ? 0 : ((p.X - s.A.X) * dx + (p.Y - s.A.Y) * dy) / l2;
        }

        static bool InRange(double t, bool ext, double len)
        {
            double tol = 1e-9 + 1e-9 / Math.Max(len, 1e-300);
            return ext || (t >= -tol && t <= 1 + tol);
        }

        static void LineLine(Seg a, Seg b, bool ea, bool eb, List<Point3d> res)
        {
            double d1x = a.B.X - a.A.X, d1y = a.B.Y - a.A.Y, d2x = b.B.X - b.A.X, d2y = b.B.Y - b.A.Y;
            double den = d1x * d2y - d1y * d2x;
            double l1 = Math.Sqrt(d1x * d1x + d1y * d1y), l2 = Math.Sqrt(d2x * d2x + d2y * d2y);
            if (l1 == 0 || l2 == 0) return;
            if (Math.Abs(den) <= 1e-12 * l1 * l2)
            {
                // Parallel: if on one line, the ends of each that lie on the other are where they meet.
                double off = Math.Abs((b.A.X - a.A.X) * d1y - (b.A.Y - a.A.Y) * d1x) / l1;
                if (off > Tol(l1)) return;
                foreach (Point3d p in new[] { a.A, a.B }) if (InRange(ParamOnLine(b, p), eb, l2)) Add(res, p);
                foreach (Point3d p in new[] { b.A, b.B }) if (InRange(ParamOnLine(a, p), ea, l1)) Add(res, AtFlat(a, ParamOnLine(a, p)));
                return;
            }
            double ex = b.A.X - a.A.X, ey = b.A.Y - a.A.Y;
            double t = (ex * d2y - ey * d2x) / den, u = (ex * d1y - ey * d1x) / den;
            if (InRange(t, ea, l1) && InRange(u, eb, l2)) Add(res, AtFlat(a, t));
        }

        static Point3d AtFlat(Seg a, double t) => new Point3d(a.A.X + (a.B.X - a.A.X) * t, a.A.Y + (a.B.Y - a.A.Y) * t, a.A.Z + (a.B.Z - a.A.Z) * t);

        static void LineArc(Seg l, Seg c, bool el, bool ec, List<Point3d> res, bool arcFirst)
        {
            double dx = l.B.X - l.A.X, dy = l.B.Y - l.A.Y;
            double fx = l.A.X - c.C.X, fy = l.A.Y - c.C.Y;
            double a = dx * dx + dy * dy, b = 2 * (fx * dx + fy * dy), cc = fx * fx + fy * fy - c.R * c.R;
            if (a == 0) return;
            double disc = b * b - 4 * a * cc;
            double len = Math.Sqrt(a);
            if (disc < 0)
            {
                // A tangent line misses by rounding only.
                if (disc < -Tol(c.R) * 4 * a * Math.Max(1, c.R)) return;
                disc = 0;
            }
            double sq = Math.Sqrt(disc);
            foreach (double t in disc == 0 ? new[] { -b / (2 * a) } : new[] { (-b - sq) / (2 * a), (-b + sq) / (2 * a) })
            {
                if (!InRange(t, el, len)) continue;
                Point3d p = AtFlat(l, t);
                if (ec || OnArc(c, p)) Add(res, arcFirst ? new Point3d(p.X, p.Y, c.C.Z) : p);
            }
        }

        static void ArcArc(Seg s1, Seg s2, bool e1, bool e2, List<Point3d> res)
        {
            double dx = s2.C.X - s1.C.X, dy = s2.C.Y - s1.C.Y, d = Math.Sqrt(dx * dx + dy * dy);
            if (d < Tol(s1.R) && Math.Abs(s1.R - s2.R) < Tol(s1.R))
            {
                // The same circle: where each arc's ends lie on the other.
                foreach (Point3d p in new[] { s1.A, s1.B }) if (e2 || OnArc(s2, p)) Add(res, p);
                foreach (Point3d p in new[] { s2.A, s2.B }) if (e1 || OnArc(s1, p)) Add(res, new Point3d(p.X, p.Y, s1.C.Z));
                return;
            }
            if (d == 0 || d > s1.R + s2.R + Tol(d) || d < Math.Abs(s1.R - s2.R) - Tol(d)) return;
            double a = (s1.R * s1.R - s2.R * s2.R + d * d) / (2 * d);
            double h2 = s1.R * s1.R - a * a, h = h2 > 0 ? Math.Sqrt(h2) : 0;
            double mx = s1.C.X + a * dx / d, my = s1.C.Y + a * dy / d;
            var pts = h == 0 ? new[] { new Point3d(mx, my, s1.C.Z) }
                             : new[] { new Point3d(mx + h * dy / d, my - h * dx / d, s1.C.Z), new Point3d(mx - h * dy / d, my + h * dx / d, s1.C.Z) };
            foreach (Point3d p in pts) if ((e1 || OnArc(s1, p)) && (e2 || OnArc(s2, p))) Add(res, p);
        }

        static bool OnArc(Seg c, Point3d p)
        {
            double t = c.AngleToT(Math.Atan2(p.Y - c.C.Y, p.X - c.C.X));
            double tol = 1e-9 / Math.Max(Math.Abs(c.Sweep), 1e-12);
            return t >= -tol && t <= 1 + tol;
        }

        static void Add(List<Point3d> res, Point3d p)
        {
            if (!res.Any(q => q.DistanceTo(p) <= Tol(Math.Abs(p.X) + Math.Abs(p.Y)))) res.Add(p);
        }

        /// <summary>The nearest point of a piece to p in plan (t returned; ext takes the whole line or circle).</summary>
        public static Point3d Closest(Seg s, Point3d p, bool extStart, bool extEnd, out double t)
        {
            if (!s.IsArc)
            {
                t = ParamOnLine(s, p);
                if (!extStart && t < 0) t = 0;
                if (!extEnd && t > 1) t = 1;
                return AtFlat(s, t);
            }
            double ang = Math.Atan2(p.Y - s.C.Y, p.X - s.C.X);
            if (p.X == s.C.X && p.Y == s.C.Y) ang = s.A0;
            t = s.AngleToT(ang);
            if (t < 0 || t > 1)
            {
                if (extStart || extEnd) return new Point3d(s.C.X + s.R * Math.Cos(ang), s.C.Y + s.R * Math.Sin(ang), s.C.Z);
                t = s.A.DistanceTo(p) <= s.B.DistanceTo(p) ? 0 : 1;
            }
            return s.At(t);
        }

        public static double PlanDistance(Point3d a, Point3d b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

        /// <summary>A piece moved sideways: positive to the right of the direction of travel.</summary>
        public static Seg Offset(Seg s, double d)
        {
            if (!s.IsArc)
            {
                Vector3d dir = (s.B - s.A).GetNormal();
                var right = new Vector3d(dir.Y, -dir.X, 0) * d;
                return Seg.Line(s.A + right, s.B + right);
            }
            double r = s.Sweep > 0 ? s.R + d : s.R - d;
            if (r <= Eps) return null;
            return Seg.Arc(s.C, r, s.A0, s.Sweep);
        }

        /// <summary>The offset of a chain of pieces, each joined to the next where their carriers meet.</summary>
        public static List<Seg> OffsetChain(List<Seg> segs, double d, bool closed)
        {
            var off = new List<Seg>();
            foreach (Seg s in segs)
            {
                Seg o = Offset(s, d);
                if (o == null) return null;
                off.Add(o);
            }
            int n = off.Count;
            var starts = off.Select(o => o.A).ToList();
            var ends = off.Select(o => o.B).ToList();
            for (int i = 0; i < n; i++)
            {
                if (i == n - 1 && !closed) break;
                int j = (i + 1) % n;
                Seg a = off[i], b = off[j];
                var meets = Intersect(a, b, true, true, true);
                if (meets.Count == 0) continue;
                Point3d near = meets.OrderBy(p => PlanDistance(p, a.B)).First();
                if (PlanDistance(near, a.B) > Math.Abs(d) * 1e6 + 1) continue;
                ends[i] = new Point3d(near.X, near.Y, a.B.Z);
                starts[j] = new Point3d(near.X, near.Y, b.A.Z);
            }
            var res = new List<Seg>();
            for (int i = 0; i < n; i++)
            {
                Seg o = off[i];
                if (!o.IsArc) { res.Add(Seg.Line(starts[i], ends[i])); continue; }
                double a0 = Math.Atan2(starts[i].Y - o.C.Y, starts[i].X - o.C.X);
                double a1 = Math.Atan2(ends[i].Y - o.C.Y, ends[i].X - o.C.X);
                double sweep = o.Sweep > 0 ? Norm(a1 - a0) : -Norm(a0 - a1);
                if (Math.Abs(sweep) < 1e-12) sweep = o.Sweep;
                res.Add(new Seg { C = o.C, R = o.R, A0 = a0, Sweep = sweep, A = starts[i], B = ends[i] });
            }
            return res;
        }

        /// <summary>Whether a plan point lies inside a closed polygon (even-odd rule).</summary>
        public static bool Inside(IList<Point3d> poly, Point3d p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) &&
                    p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>Signed area of a closed chain of pieces (positive when counter-clockwise).</summary>
        public static double Area(List<Seg> segs)
        {
            double a = 0;
            foreach (Seg s in segs)
            {
                a += (s.A.X * s.B.Y - s.B.X * s.A.Y) / 2;
                // The sliver between chord and arc.
                if (s.IsArc) a += s.R * s.R * (s.Sweep - Math.Sin(s.Sweep)) / 2;
            }
            return a;
        }
    }
}
