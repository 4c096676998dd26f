// Stand-in for AutoCAD: the entities of Autodesk.AutoCAD.DatabaseServices (Entity, Curve and the
// drawable kinds the project uses), written from the project's callers. Geometry is in world
// coordinates on planes parallel to XY; see CurveMath.cs for the calculations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class Entity : DBObject
    {
        ObjectId layerId, linetypeId;
        string layerName, linetypeName;
        Color color;

        static Database DefaultsDb(Entity e) => e.Database ?? HostApplicationServices.WorkingDatabase;

        static ObjectId FindRecord(Database db, Func<Database, ObjectId> table, string name)
        {
            var t = (SymbolTable)table(db).Target;
            SymbolTableRecord r = t.Find(name);
            if (r == null) throw new Exception(ErrorStatus.KeyNotFound);
            return r.ObjectId;
        }

        public string Layer
        {
            get => layerId.Target is LayerTableRecord r ? r.Name : layerName ?? "0";
            set
            {
                Database db = DefaultsDb(this);
                if (db == null) { layerName = value; return; }
                layerId = FindRecord(db, d => d.LayerTableId, value);
                layerName = null;
            }
        }

        public ObjectId LayerId
        {
            get
            {
                if (layerId.IsNull && layerName != null && DefaultsDb(this) is Database db && ((SymbolTable)db.LayerTableId.Target).Has(layerName))
                    return ((SymbolTable)db.LayerTableId.Target)[layerName];
                return layerId;
            }
            set { layerId = value; layerName = null; }
        }

        public string Linetype
        {
            get => linetypeId.Target is LinetypeTableRecord r ? r.Name : linetypeName ?? "ByLayer";
            set
            {
                Database db = DefaultsDb(this);
                if (db == null) { linetypeName = value; return; }
                linetypeId = FindRecord(db, d => d.LinetypeTableId, value);
                linetypeName = null;
            }
        }

        public ObjectId LinetypeId { get => linetypeId; set { linetypeId = value; linetypeName = null; } }
        public double LinetypeScale { get; set; } = 1;
        public Color Color { get => color ?? Color.FromColorIndex(ColorMethod.ByLayer, 256); set => color = value; }
        public int ColorIndex { get => Color.ColorIndex; set => color = Color.FromColorIndex(ColorMethod.ByAci, (short)value); }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public Transparency Transparency { get; set; }
        public bool Visible { get; set; } = true;
        public ObjectId BlockId => OwnerId;
        public string BlockName => OwnerId.Target is BlockTableRecord b ? b.Name : "";

        /// <summary>The drawing's current layer, colour, linetype and lineweight.</summary>
        public void SetDatabaseDefaults() => SetDatabaseDefaults(HostApplicationServices.WorkingDatabase);

        public void SetDatabaseDefaults(Database db)
        {
            layerId = db.Clayer; layerName = null;
            linetypeId = db.Celtype; linetypeName = null;
            color = db.Cecolor;
            LineWeight = db.Celweight;
        }

        /// <summary>On joining a database, whatever was not set takes the drawing's current values.</summary>
        internal virtual void Appended(Database db)
        {
            if (layerId.IsNull || layerId.Database != db)
                layerId = layerName != null && ((SymbolTable)db.LayerTableId.Target).Has(layerName) ? ((SymbolTable)db.LayerTableId.Target)[layerName] : db.Clayer;
            if (linetypeId.IsNull || linetypeId.Database != db)
                linetypeId = linetypeName != null && ((SymbolTable)db.LinetypeTableId.Target).Has(linetypeName) ? ((SymbolTable)db.LinetypeTableId.Target)[linetypeName] : db.Celtype;
            layerName = linetypeName = null;
            if (color == null) color = db.Cecolor;
        }

        internal void CopyPropertiesTo(Entity e)
        {
            e.layerId = layerId; e.layerName = layerName ?? (layerId.IsNull ? null : Layer);
            e.linetypeId = linetypeId; e.linetypeName = linetypeName;
            e.color = color; e.LineWeight = LineWeight; e.LinetypeScale = LinetypeScale;
            e.Transparency = Transparency; e.Visible = Visible;
        }

        #region Geometry hooks

        /// <summary>The line and arc pieces of the entity in world coordinates (used to intersect and select).</summary>
        internal virtual List<Seg> Outline() => new List<Seg>();

        /// <summary>Points that belong to the entity besides its outline (a point entity, an insertion point).</summary>
        internal virtual IEnumerable<Point3d> Spots() => Enumerable.Empty<Point3d>();

        internal virtual bool TryGetExtents(out Extents3d ext)
        {
            ext = new Extents3d();
            foreach (Seg s in Outline()) s.AddTo(ref ext);
            foreach (Point3d p in Spots()) ext.AddPoint(p);
            return ext.IsSet;
        }

        internal virtual void AddGripPoints(Point3dCollection points) { }
        internal virtual void ExplodeTo(DBObjectCollection entitySet) => throw new Exception(ErrorStatus.NotApplicable);
        internal virtual void Transform(Matrix3d m) => throw new Exception(ErrorStatus.NotApplicable);

        /// <summary>The value a selection filter reads for a group code (null when the entity has none).</summary>
        internal virtual object DxfValue(int code)
        {
            switch (code)
            {
                case 0: return DxfName;
                case 5: return Handle.ToString();
                case 6: return Linetype;
                case 8: return Layer;
                case 62: return (short)ColorIndex;
                case 370: return (short)LineWeight;
                // In this stub, group code 410 always reads "Model", even for an entity owned by a
                // paper space layout. In AutoCAD it gives the name of the layout that owns the
                // entity.
                case 410: return "Model";
                default: return null;
            }
        }

        #endregion

        public Extents3d GeometricExtents
        {
            get
            {
                if (!TryGetExtents(out Extents3d e)) throw new Exception(ErrorStatus.NullExtents);
                return e;
            }
        }

        public Extents3d? Bounds => TryGetExtents(out Extents3d e) ? e : (Extents3d?)null;

        public void TransformBy(Matrix3d transform)
        {
            WillModify();
            Transform(transform);
        }

        public Entity GetTransformedCopy(Matrix3d transform)
        {
            var e = (Entity)Clone();
            e.Transform(transform);
            return e;
        }

        public void Explode(DBObjectCollection entitySet) => ExplodeTo(entitySet);

        public void GetGripPoints(Point3dCollection gripPoints, IntegerCollection snapModes, IntegerCollection geometryIds) => AddGripPoints(gripPoints);

        /// <summary>The grip points in collections made here (the project's calling form).</summary>
        public void GetGripPoints(out Point3dCollection gripPoints, out IntegerCollection snapModes, out IntegerCollection geometryIds)
        {
            gripPoints = new Point3dCollection();
            snapModes = new IntegerCollection();
            geometryIds = new IntegerCollection();
            AddGripPoints(gripPoints);
        }

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
            => Intersections(entityPointer, intersectType, null, points);

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Plane projectionPlane, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
            => Intersections(entityPointer, intersectType, projectionPlane, points);

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, long thisGraphicSystemMarker, long otherGraphicSystemMarker)
            => Intersections(entityPointer, intersectType, null, points);

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Plane projectionPlane, Point3dCollection points, long thisGraphicSystemMarker, long otherGraphicSystemMarker)
            => Intersections(entityPointer, intersectType, projectionPlane, points);

        /// <summary>Whether the ends of the outline may be extended (open curves only).</summary>
        internal virtual bool Extendable => false;

        void Intersections(Entity other, Intersect type, Plane plane, Point3dCollection points)
        {
            bool e1 = type == Intersect.ExtendThis || type == Intersect.ExtendBoth;
            bool e2 = type == Intersect.ExtendArgument || type == Intersect.ExtendBoth;
            List<Seg> a = Outline(), b = other.Outline();
            bool flat = plane != null;
            if (flat)
            {
                // Seen along the plane's normal (taken as Z), the pieces are compared in plan.
                double z = plane.PointOnPlane.Z;
                a = a.Select(s => s.WithZ(z)).ToList();
                b = b.Select(s => s.WithZ(z)).ToList();
            }
            for (int i = 0; i < a.Count; i++)
                for (int j = 0; j < b.Count; j++)
                {
                    bool x1 = e1 && Extendable && (i == 0 || i == a.Count - 1);
                    bool x2 = e2 && other.Extendable && (j == 0 || j == b.Count - 1);
                    foreach (Point3d p in Geo.Intersect(a[i], b[j], x1 && ExtendsAt(a, i), x2 && other.ExtendsAt(b, j), flat))
                        if (!points.Contains(p) && !points.items.Any(q => q.DistanceTo(p) < 1e-9 * Math.Max(1, Math.Abs(p.X) + Math.Abs(p.Y))))
                            points.Add(p);
                }
        }

        /// <summary>Only the first and last pieces of an open chain extend, and a single piece both ways.</summary>
        bool ExtendsAt(List<Seg> segs, int i) => segs.Count == 1 || i == 0 || i == segs.Count - 1;

        /// <summary>
        /// These four do nothing in this stub. In AutoCAD they flag the entity's graphics for
        /// regeneration, highlight or unhighlight it on screen, and draw it.
        /// </summary>
        public void RecordGraphicsModified(bool setModifiedFlag) { }
        public void Highlight() { }
        public void Unhighlight() { }
        public void Draw() { }
    }

    #region Curves

    public abstract class Curve : Entity
    {
        internal abstract List<Seg> Segs();
        internal override List<Seg> Outline() => Segs();
        internal override bool Extendable => !IsClosedCurve;
        internal virtual bool IsClosedCurve => Segs().Count > 0 && Segs()[0].A.DistanceTo(Segs()[Segs().Count - 1].B) < 1e-10;

        /// <summary>Parameter of position t on piece i (a polyline's parameter counts vertices).</summary>
        internal virtual double ToParam(int i, double t) => i + t;

        internal virtual void FromParam(double p, out int i, out double t)
        {
            int n = Segs().Count;
            i = Math.Max(0, Math.Min(n - 1, (int)Math.Floor(p)));
            t = p - i;
        }

        public virtual Point3d StartPoint { get => Segs()[0].A; set => throw new Exception(ErrorStatus.NotApplicable); }
        public virtual Point3d EndPoint { get => Segs()[Segs().Count - 1].B; set => throw new Exception(ErrorStatus.NotApplicable); }
        public virtual double StartParam => ToParam(0, 0);
        public virtual double EndParam => ToParam(Segs().Count - 1, 1);
        public bool Closed => IsClosedCurve;
        public bool IsPeriodic => IsClosedCurve;
        public virtual double Area => Math.Abs(Geo.Area(Segs()));

        public Point3d GetPointAtParameter(double value)
        {
            FromParam(value, out int i, out double t);
            return Segs()[i].At(t);
        }

        public double GetParameterAtPoint(Point3d point)
        {
            List<Seg> segs = Segs();
            for (int i = 0; i < segs.Count; i++)
            {
                Point3d q = Geo.Closest(segs[i], point, false, false, out double t);
                if (q.DistanceTo(point) <= 1e-6 * Math.Max(1, Math.Abs(point.X) + Math.Abs(point.Y))) return ToParam(i, t);
            }
            throw new Exception(ErrorStatus.InvalidInput);
        }

        public double GetDistanceAtParameter(double value)
        {
            FromParam(value, out int i, out double t);
            List<Seg> segs = Segs();
            return segs.Take(i).Sum(s => s.Length) + segs[i].Length * t;
        }

        public double GetParameterAtDistance(double dist)
        {
            List<Seg> segs = Segs();
            for (int i = 0; i < segs.Count; i++)
            {
                double l = segs[i].Length;
                if (dist <= l + 1e-10 || i == segs.Count - 1) return ToParam(i, l == 0 ? 0 : Math.Min(1, dist / l));
                dist -= l;
            }
            throw new Exception(ErrorStatus.InvalidInput);
        }

        public Point3d GetPointAtDist(double value) => GetPointAtParameter(GetParameterAtDistance(value));
        public double GetDistAtPoint(Point3d point) => GetDistanceAtParameter(GetParameterAtPoint(point));

        public Vector3d GetFirstDerivative(double value)
        {
            FromParam(value, out int i, out double t);
            Seg s = Segs()[i];
            return s.Tangent(t) * (s.Length / Math.Max(1e-300, ToParam(i, 1) - ToParam(i, 0)));
        }

        public Vector3d GetFirstDerivative(Point3d point) => GetFirstDerivative(GetParameterAtPoint(point));

        public Point3d GetClosestPointTo(Point3d givenPoint, bool extend)
        {
            List<Seg> segs = Segs();
            Point3d best = segs[0].A;
            double bestD = double.MaxValue;
            for (int i = 0; i < segs.Count; i++)
            {
                bool ext = extend && Extendable;
                Point3d q = Geo.Closest(segs[i], givenPoint, ext && (i == 0), ext && (i == segs.Count - 1), out double t);
                double d = Geo.PlanDistance(q, givenPoint) + Math.Abs(q.Z - givenPoint.Z) * 1e-12;
                if (d < bestD) { bestD = d; best = q; }
            }
            return best;
        }

        /// <summary>The nearest point seen along a direction (taken as the view along Z).</summary>
        public Point3d GetClosestPointTo(Point3d givenPoint, Vector3d direction, bool extend) => GetClosestPointTo(givenPoint, extend);

        /// <summary>Curves at a distance: positive to the right of the direction, or outward for circles and arcs.</summary>
        public virtual DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            List<Seg> off = Geo.OffsetChain(Segs(), offsetDist, IsClosedCurve);
            if (off == null) throw new Exception(ErrorStatus.InvalidInput);
            var pl = new Polyline();
            CopyPropertiesTo(pl);
            pl.SetFromSegs(off, IsClosedCurve);
            return new DBObjectCollection { pl };
        }

        internal override void AddGripPoints(Point3dCollection points)
        {
            foreach (Seg s in Segs())
            {
                if (!points.Contains(s.A)) points.Add(s.A);
                points.Add(s.At(0.5));
            }
            if (!IsClosedCurve) points.Add(EndPoint);
        }

        internal override void ExplodeTo(DBObjectCollection entitySet)
        {
            foreach (Seg s in Segs())
            {
                Entity e = s.IsArc ? (Entity)Arc.FromSeg(s) : new Line(s.A, s.B);
                CopyPropertiesTo(e);
                entitySet.Add(e);
            }
        }
    }

    public class Line : Curve
    {
        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { StartPoint = pointer1; EndPoint = pointer2; }
        Point3d start, end;
        public override Point3d StartPoint { get => start; set => start = value; }
        public override Point3d EndPoint { get => end; set => end = value; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public double Length => start.DistanceTo(end);
        public Vector3d Delta => end - start;
        public double Angle => new Vector2d(end.X - start.X, end.Y - start.Y).Angle;
        internal override List<Seg> Segs() => new List<Seg> { Seg.Line(start, end) };
        internal override bool IsClosedCurve => false;
        internal override double ToParam(int i, double t) => t * Length;
        internal override void FromParam(double p, out int i, out double t) { i = 0; t = Length == 0 ? 0 : p / Length; }
        internal override void Transform(Matrix3d m) { start = m.Apply(start); end = m.Apply(end); Normal = m.Apply(Normal).GetNormal(); }
        internal override void AddGripPoints(Point3dCollection points) { points.Add(start); points.Add(start + (end - start) * 0.5); points.Add(end); }
        internal override void ExplodeTo(DBObjectCollection entitySet) => throw new Exception(ErrorStatus.NotApplicable);

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            Seg s = Geo.Offset(Seg.Line(start, end), offsetDist);
            var l = new Line(s.A, s.B);
            CopyPropertiesTo(l);
            return new DBObjectCollection { l };
        }
    }

    /// <summary>A lightweight polyline: 2d vertices with bulges and widths at an elevation.</summary>
    public class Polyline : Curve
    {
        internal struct Vtx
        {
            public Point2d P;
            public double Bulge, StartWidth, EndWidth;
        }

        internal List<Vtx> vertices = new List<Vtx>();
        bool closed;

        public Polyline() { }
        /// <summary>
        /// The vertex count is ignored here. In AutoCAD it only reserves room, so the polyline
        /// starts with no vertices in both.
        /// </summary>
        public Polyline(int vertices) { }

        public new bool Closed { get => closed; set => closed = value; }
        internal override bool IsClosedCurve => closed;
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public bool Plinegen { get; set; }
        public int NumberOfVertices => vertices.Count;
        public double Length => Segs().Sum(s => s.Length);
        public bool HasBulges => vertices.Any(v => v.Bulge != 0);
        public bool HasWidth => vertices.Any(v => v.StartWidth != 0 || v.EndWidth != 0);
        public bool IsOnlyLines => !HasBulges;

        /// <summary>The common width when all are equal (0 otherwise); setting it sets every width.</summary>
        public double ConstantWidth
        {
            get
            {
                if (vertices.Count == 0) return 0;
                double w = vertices[0].StartWidth;
                return vertices.All(v => v.StartWidth == w && v.EndWidth == w) ? w : 0;
            }
            set
            {
                for (int i = 0; i < vertices.Count; i++) { Vtx v = vertices[i]; v.StartWidth = v.EndWidth = value; vertices[i] = v; }
                constantWidth = value;
            }
        }
        double constantWidth;

        void Check(int index, bool allowEnd = false)
        {
            if (index < 0 || index > vertices.Count || (!allowEnd && index == vertices.Count)) throw new Exception(ErrorStatus.InvalidIndex);
        }

        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            Check(index, true);
            // A width set for the whole polyline holds for vertices added without one.
            if (startWidth == 0 && endWidth == 0 && constantWidth != 0) startWidth = endWidth = constantWidth;
            vertices.Insert(index, new Vtx { P = pt, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });
        }

        public void RemoveVertexAt(int index) { Check(index); vertices.RemoveAt(index); }
        public Point2d GetPoint2dAt(int index) { Check(index); return vertices[index].P; }
        public Point3d GetPoint3dAt(int index) { Check(index); return new Point3d(vertices[index].P.X, vertices[index].P.Y, Elevation); }
        public void SetPointAt(int index, Point2d pt) { Check(index); Vtx v = vertices[index]; v.P = pt; vertices[index] = v; }
        public double GetBulgeAt(int index) { Check(index); return vertices[index].Bulge; }
        public void SetBulgeAt(int index, double bulge) { Check(index); Vtx v = vertices[index]; v.Bulge = bulge; vertices[index] = v; }
        public double GetStartWidthAt(int index) { Check(index); return vertices[index].StartWidth; }
        public double GetEndWidthAt(int index) { Check(index); return vertices[index].EndWidth; }
        public void SetStartWidthAt(int index, double w) { Check(index); constantWidth = 0; Vtx v = vertices[index]; v.StartWidth = w; vertices[index] = v; }
        public void SetEndWidthAt(int index, double w) { Check(index); constantWidth = 0; Vtx v = vertices[index]; v.EndWidth = w; vertices[index] = v; }

        internal override List<Seg> Segs()
        {
            var segs = new List<Seg>();
            int n = vertices.Count;
            int count = closed ? n : n - 1;
            for (int i = 0; i < count; i++)
            {
                Vtx a = vertices[i], b = vertices[(i + 1) % n];
                segs.Add(Seg.Bulge(new Point3d(a.P.X, a.P.Y, Elevation), new Point3d(b.P.X, b.P.Y, Elevation), a.Bulge));
            }
            if (segs.Count == 0 && n == 1) segs.Add(Seg.Line(GetPoint3dAt(0), GetPoint3dAt(0)));
            return segs;
        }

        /// <summary>Takes its vertices from a chain of pieces.</summary>
        internal void SetFromSegs(List<Seg> segs, bool isClosed)
        {
            vertices.Clear();
            foreach (Seg s in segs) vertices.Add(new Vtx { P = new Point2d(s.A.X, s.A.Y), Bulge = s.BulgeValue });
            if (!isClosed && segs.Count > 0) vertices.Add(new Vtx { P = new Point2d(segs[segs.Count - 1].B.X, segs[segs.Count - 1].B.Y) });
            if (segs.Count > 0) Elevation = segs[0].A.Z;
            closed = isClosed;
        }

        internal override void Transform(Matrix3d m)
        {
            List<Seg> segs = Segs().Select(s => s.Transform(m)).ToList();
            double scale = m.ScaleFactor;
            var widths = vertices.Select(v => new[] { v.StartWidth * scale, v.EndWidth * scale }).ToList();
            if (vertices.Count == 1)
            {
                Point3d p = m.Apply(GetPoint3dAt(0));
                vertices[0] = new Vtx { P = new Point2d(p.X, p.Y), StartWidth = widths[0][0], EndWidth = widths[0][1] };
                Elevation = p.Z;
                return;
            }
            SetFromSegs(segs, closed);
            for (int i = 0; i < vertices.Count; i++) { Vtx v = vertices[i]; v.StartWidth = widths[i][0]; v.EndWidth = widths[i][1]; vertices[i] = v; }
        }

        /// <summary>An old-style 2d polyline with the same vertices; with transferId it takes this polyline's place and id.</summary>
        public Polyline2d ConvertTo(bool transferId)
        {
            var p = new Polyline2d();
            CopyPropertiesTo(p);
            p.Closed = closed;
            p.Elevation = Elevation;
            p.Normal = Normal;
            foreach (Vtx v in vertices)
                p.verts.Add(new Vertex2d(new Point3d(v.P.X, v.P.Y, Elevation), v.Bulge, v.StartWidth, v.EndWidth, 0));
            if (transferId && Database != null)
            {
                Database db = Database;
                p.TakeOver(this);
                p.Appended(db);
            }
            return p;
        }

        internal override object DxfValue(int code) => code == 90 ? (object)vertices.Count : code == 70 ? (short)(closed ? 1 : 0) : base.DxfValue(code);
        internal override string DxfName => "LWPOLYLINE";
    }

    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }

    public class Vertex2d : Entity
    {
        public Vertex2d() { }
        public Vertex2d(Point3d position, double bulge, double startWidth, double endWidth, double tangent)
        {
            Position = position; Bulge = bulge; StartWidth = startWidth; EndWidth = endWidth;
        }
        public Point3d Position { get; set; }
        public double Bulge { get; set; }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }
        internal override string DxfName => "VERTEX";
        internal override IEnumerable<Point3d> Spots() => new[] { Position };
        internal override void Transform(Matrix3d m) { Position = m.Apply(Position); if (m.Flips) Bulge = -Bulge; }
    }

    public class PolylineVertex3d : Entity
    {
        public PolylineVertex3d() { }
        public PolylineVertex3d(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
        internal override string DxfName => "VERTEX";
        internal override IEnumerable<Point3d> Spots() => new[] { Position };
        internal override void Transform(Matrix3d m) { Position = m.Apply(Position); }
    }

    /// <summary>Base of the polylines whose vertices are objects of their own.</summary>
    public abstract class VertexPolyline<TV> : Curve, IEnumerable where TV : Entity
    {
        internal List<TV> verts = new List<TV>();
        public new bool Closed { get; set; }
        internal override bool IsClosedCurve => Closed;

        internal override void Appended(Database db)
        {
            base.Appended(db);
            foreach (TV v in verts)
                if (v.Database == null) { db.Add(v, ObjectId); v.Appended(db); }
        }

        /// <summary>The ObjectIds of the vertices, in order.</summary>
        public IEnumerator GetEnumerator() => verts.Where(v => !v.IsErased).Select(v => v.ObjectId).ToList().GetEnumerator();

        public ObjectId AppendVertex(TV vertex)
        {
            WillModify();
            verts.Add(vertex);
            if (Database != null) { Database.Add(vertex, ObjectId); vertex.Appended(Database); }
            return vertex.ObjectId;
        }

        internal override void Transform(Matrix3d m) { foreach (TV v in verts) v.TransformBy(m); }

        public override object Clone()
        {
            var c = (VertexPolyline<TV>)base.Clone();
            c.verts = verts.Select(v => (TV)v.Clone()).ToList();
            return c;
        }
    }

    public class Polyline2d : VertexPolyline<Vertex2d>
    {
        public Polyline2d() { }
        public Polyline2d(Poly2dType type, Point3dCollection vertices, double elevation, bool closed, double startWidth, double endWidth, DoubleCollection bulges)
        {
            Elevation = elevation; Closed = closed;
            for (int i = 0; i < vertices.Count; i++)
                verts.Add(new Vertex2d(vertices[i], bulges != null && i < bulges.Count ? bulges[i] : 0, startWidth, endWidth, 0));
        }
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public bool LinetypeGenerationOn { get; set; }
        public double Length => Segs().Sum(s => s.Length);
        internal override string DxfName => "POLYLINE";

        internal override List<Seg> Segs()
        {
            var vs = verts.Where(v => !v.IsErased).ToList();
            var segs = new List<Seg>();
            int count = Closed ? vs.Count : vs.Count - 1;
            for (int i = 0; i < count; i++)
                segs.Add(Seg.Bulge(vs[i].Position, vs[(i + 1) % vs.Count].Position, vs[i].Bulge));
            return segs;
        }
    }

    public class Polyline3d : VertexPolyline<PolylineVertex3d>
    {
        public Polyline3d() { }
        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed)
        {
            PolyType = type; Closed = closed;
            foreach (Point3d p in vertices) verts.Add(new PolylineVertex3d(p));
        }
        public Poly3dType PolyType { get; set; }
        public double Length => Segs().Sum(s => s.Length);
        internal override string DxfName => "POLYLINE";

        internal override List<Seg> Segs()
        {
            var vs = verts.Where(v => !v.IsErased).ToList();
            var segs = new List<Seg>();
            int count = Closed ? vs.Count : vs.Count - 1;
            for (int i = 0; i < count; i++) segs.Add(Seg.Line(vs[i].Position, vs[(i + 1) % vs.Count].Position));
            return segs;
        }
    }

    public class Circle : Curve
    {
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal; Radius = radius; }
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public double Diameter { get => 2 * Radius; set => Radius = value / 2; }
        public double Circumference => 2 * Math.PI * Radius;
        public override double Area => Math.PI * Radius * Radius;
        internal override bool IsClosedCurve => true;
        internal override List<Seg> Segs() => new List<Seg> { Seg.Arc(Center, Radius, 0, 2 * Math.PI) };
        internal override double ToParam(int i, double t) => t * 2 * Math.PI;
        internal override void FromParam(double p, out int i, out double t) { i = 0; t = p / (2 * Math.PI); }
        internal override void Transform(Matrix3d m) { Center = m.Apply(Center); Radius *= m.ScaleFactor; Normal = m.Apply(Normal).GetNormal(); }
        internal override void AddGripPoints(Point3dCollection points)
        {
            points.Add(Center);
            for (int q = 0; q < 4; q++) points.Add(Center + new Vector3d(Math.Cos(q * Math.PI / 2), Math.Sin(q * Math.PI / 2), 0) * Radius);
        }
        internal override void ExplodeTo(DBObjectCollection entitySet) => throw new Exception(ErrorStatus.NotApplicable);
        internal override object DxfValue(int code) => code == 40 ? (object)Radius : code == 10 ? (object)Center : base.DxfValue(code);

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            if (Radius + offsetDist <= 0) throw new Exception(ErrorStatus.InvalidInput);
            var c = new Circle(Center, Normal, Radius + offsetDist);
            CopyPropertiesTo(c);
            return new DBObjectCollection { c };
        }
    }

    public class Arc : Curve
    {
        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) { Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle; }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle) : this(center, radius, startAngle, endAngle) { Normal = normal; }
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        double startAngle, endAngle;
        public double StartAngle { get => startAngle; set => startAngle = Geo.Norm(value); }
        public double EndAngle { get => endAngle; set => endAngle = Geo.Norm(value); }
        public double TotalAngle { get { double s = Geo.Norm(endAngle - startAngle); return s == 0 ? 2 * Math.PI : s; } }
        public double Length => TotalAngle * Radius;
        internal override bool IsClosedCurve => false;
        internal override List<Seg> Segs() => new List<Seg> { Seg.Arc(Center, Radius, startAngle, TotalAngle) };
        internal override double ToParam(int i, double t) => startAngle + t * TotalAngle;
        internal override void FromParam(double p, out int i, out double t) { i = 0; t = (p - startAngle) / TotalAngle; }
        internal static Arc FromSeg(Seg s)
        {
            Seg f = s.Sweep > 0 ? s : s.Reversed();
            return new Arc(f.C, f.R, f.A0, f.A0 + f.Sweep);
        }
        internal override void Transform(Matrix3d m)
        {
            Arc a = FromSeg(Segs()[0].Transform(m));
            Center = a.Center; Radius = a.Radius; StartAngle = a.StartAngle; EndAngle = a.EndAngle;
        }
        internal override void ExplodeTo(DBObjectCollection entitySet) => throw new Exception(ErrorStatus.NotApplicable);
        internal override object DxfValue(int code) => code == 40 ? Radius : code == 50 ? startAngle : code == 51 ? (object)endAngle : base.DxfValue(code);

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            if (Radius + offsetDist <= 0) throw new Exception(ErrorStatus.InvalidInput);
            var a = new Arc(Center, Normal, Radius + offsetDist, startAngle, endAngle);
            CopyPropertiesTo(a);
            return new DBObjectCollection { a };
        }
    }

    /// <summary>An ellipse or elliptical arc; its pieces are a fine chain of chords.</summary>
    public class Ellipse : Curve
    {
        const int Pieces = 128;
        public Ellipse() { }
        public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        {
            Center = center; Normal = unitNormal; MajorAxis = majorAxis; RadiusRatio = radiusRatio; StartAngle = startAngle; EndAngle = endAngle;
        }
        public Point3d Center { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public Vector3d MajorAxis { get; set; } = Vector3d.XAxis;
        public double RadiusRatio { get; set; } = 1;
        public Vector3d MinorAxis => Normal.CrossProduct(MajorAxis).GetNormal() * (MajorAxis.Length * RadiusRatio);
        public double MajorRadius => MajorAxis.Length;
        public double MinorRadius => MajorAxis.Length * RadiusRatio;
        /// <summary>Start and end angles from the major axis (the parameters of the ellipse are derived from them).</summary>
        public double StartAngle { get; set; }
        public double EndAngle { get; set; } = 2 * Math.PI;
        public override double StartParam => AngleToParam(StartAngle);
        public override double EndParam { get { double e = AngleToParam(EndAngle); return e <= StartParam + 1e-12 ? e + 2 * Math.PI : e; } }
        double AngleToParam(double a) => Geo.Norm(Math.Atan2(Math.Sin(a), RadiusRatio * Math.Cos(a)));
        internal override bool IsClosedCurve => Math.Abs(Geo.Norm(EndAngle) - Geo.Norm(StartAngle)) < 1e-12;
        Point3d At(double p) => Center + MajorAxis * Math.Cos(p) + MinorAxis * Math.Sin(p);
        double Span => IsClosedCurve ? 2 * Math.PI : EndParam - StartParam;

        internal override List<Seg> Segs()
        {
            var segs = new List<Seg>();
            double sp = StartParam, span = Span;
            for (int i = 0; i < Pieces; i++) segs.Add(Seg.Line(At(sp + span * i / Pieces), At(sp + span * (i + 1) / Pieces)));
            return segs;
        }

        internal override double ToParam(int i, double t) => StartParam + Span * (i + t) / Pieces;
        internal override void FromParam(double p, out int i, out double t)
        {
            double x = (p - StartParam) / Span * Pieces;
            i = Math.Max(0, Math.Min(Pieces - 1, (int)Math.Floor(x)));
            t = x - i;
        }

        internal override void Transform(Matrix3d m)
        {
            Center = m.Apply(Center);
            MajorAxis = m.Apply(MajorAxis);
            Normal = m.Apply(Normal).GetNormal();
        }

        internal override void AddGripPoints(Point3dCollection points)
        {
            points.Add(Center);
            points.Add(Center + MajorAxis); points.Add(Center + MinorAxis);
            points.Add(Center - MajorAxis); points.Add(Center - MinorAxis);
        }

        internal override void ExplodeTo(DBObjectCollection entitySet) => throw new Exception(ErrorStatus.NotApplicable);
        internal override object DxfValue(int code) => code == 40 ? RadiusRatio : code == 41 ? StartParam : code == 42 ? (object)EndParam : base.DxfValue(code);
    }

    /// <summary>A spline through its fit points (or along its control points when it has none).</summary>
    public class Spline : Curve
    {
        internal List<Point3d> controlPoints = new List<Point3d>();
        internal List<Point3d> fitPoints = new List<Point3d>();
        public Spline() { }
        /// <summary>
        /// The fit tolerance is ignored, and Segs draws straight pieces of a Catmull-Rom chain
        /// through the fit points. AutoCAD instead fits a spline of the given order to the fit
        /// points within that tolerance.
        /// </summary>
        public Spline(Point3dCollection fitPoints, int order, double fitTolerance) { this.fitPoints.AddRange(fitPoints.items); Degree = order - 1; }
        /// <summary>
        /// Only the degree, the closed flag and the control points are kept. The rational and
        /// periodic flags, knots, weights and tolerances are ignored. Segs draws the control
        /// polygon itself, whereas the curve AutoCAD evaluates only follows that polygon and is not
        /// drawn along it.
        /// </summary>
        public Spline(int degree, bool rational, bool closed, bool periodic, Point3dCollection controlPoints, DoubleCollection knots, DoubleCollection weights, double controlPointTolerance, double knotTolerance)
        {
            Degree = degree; controlPoints_closed = closed;
            this.controlPoints.AddRange(controlPoints.items);
        }
        bool controlPoints_closed;
        public int Degree { get; set; } = 3;
        public int NumControlPoints => controlPoints.Count;
        public int NumFitPoints => fitPoints.Count;
        public Point3d GetControlPointAt(int index) => controlPoints[index];
        public Point3d GetFitPointAt(int index) => fitPoints[index];
        internal override bool IsClosedCurve => controlPoints_closed;

        internal override List<Seg> Segs()
        {
            List<Point3d> pts = fitPoints.Count > 1 ? CatmullRom(fitPoints) : controlPoints;
            var segs = new List<Seg>();
            for (int i = 0; i + 1 < pts.Count; i++) segs.Add(Seg.Line(pts[i], pts[i + 1]));
            if (controlPoints_closed && pts.Count > 2) segs.Add(Seg.Line(pts[pts.Count - 1], pts[0]));
            return segs;
        }

        /// <summary>A smooth chain through the fit points.</summary>
        static List<Point3d> CatmullRom(List<Point3d> p)
        {
            var res = new List<Point3d>();
            for (int i = 0; i + 1 < p.Count; i++)
            {
                Point3d p0 = p[Math.Max(0, i - 1)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(p.Count - 1, i + 2)];
                for (int k = 0; k < 16; k++)
                {
                    double t = k / 16.0, t2 = t * t, t3 = t2 * t;
                    Func<double, double, double, double, double> f = (a, b, c, d) => 0.5 * (2 * b + (-a + c) * t + (2 * a - 5 * b + 4 * c - d) * t2 + (-a + 3 * b - 3 * c + d) * t3);
                    res.Add(new Point3d(f(p0.X, p1.X, p2.X, p3.X), f(p0.Y, p1.Y, p2.Y, p3.Y), f(p0.Z, p1.Z, p2.Z, p3.Z)));
                }
            }
            res.Add(p[p.Count - 1]);
            return res;
        }

        internal override void Transform(Matrix3d m)
        {
            controlPoints = controlPoints.Select(m.Apply).ToList();
            fitPoints = fitPoints.Select(m.Apply).ToList();
        }

        internal override void AddGripPoints(Point3dCollection points)
        {
            foreach (Point3d p in fitPoints.Count > 0 ? fitPoints : controlPoints) points.Add(p);
        }

        internal override void ExplodeTo(DBObjectCollection entitySet)
        {
            var pl = new Polyline();
            CopyPropertiesTo(pl);
            pl.SetFromSegs(Segs(), IsClosedCurve);
            entitySet.Add(pl);
        }
    }

    #endregion

    #region Text

    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }

    public enum AttachmentPoint
    {
        TopLeft = 1, TopCenter = 2, TopRight = 3,
        MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6,
        BottomLeft = 7, BottomCenter = 8, BottomRight = 9
    }

    /// <summary>Width of a run of characters: wide (CJK) characters take the full height, others 0.7 of it.</summary>
    internal static class TextMetrics
    {
        /// <summary>
        /// Widths here are estimated from character counts alone. AutoCAD measures text with the
        /// font of its text style, so extents and alignment in this stub only approximate the real
        /// ones.
        /// </summary>
        public static double Width(string s, double height, double widthFactor) =>
            (s ?? "").Sum(c => c >= 0x2E80 ? 1.0 : 0.7) * height * widthFactor;

        /// <summary>The outline of a box of the given size whose lower-left corner is at origin, turned by rotation.</summary>
        public static List<Seg> Box(Point3d origin, double w, double h, double rotation)
        {
            var x = new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0);
            var y = new Vector3d(-Math.Sin(rotation), Math.Cos(rotation), 0);
            Point3d a = origin, b = origin + x * w, c = b + y * h, d = origin + y * h;
            return new List<Seg> { Seg.Line(a, b), Seg.Line(b, c), Seg.Line(c, d), Seg.Line(d, a) };
        }
    }

    public class DBText : Entity
    {
        public DBText() { }
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public string TextString { get; set; } = "";
        public double Height { get; set; } = 2.5;
        public double Rotation { get; set; }
        public double WidthFactor { get; set; } = 1;
        public double Oblique { get; set; }
        public double Thickness { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public bool IsMirroredInX { get; set; }
        public bool IsMirroredInY { get; set; }
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public bool IsDefaultAlignment => HorizontalMode == TextHorizontalMode.TextLeft && VerticalMode == TextVerticalMode.TextBase;
        ObjectId style;
        public ObjectId TextStyleId { get => style; set => style = value; }
        public string TextStyleName => style.Target is TextStyleTableRecord r ? r.Name : "Standard";

        internal override void Appended(Database db)
        {
            base.Appended(db);
            if (style.IsNull) style = db.Textstyle;
            AdjustAlignment(db);
        }

        /// <summary>Places Position from AlignmentPoint for texts that are not left-aligned on the baseline.</summary>
        public void AdjustAlignment(Database alignmentDb)
        {
            if (IsDefaultAlignment) return;
            double w = TextMetrics.Width(TextString, Height, WidthFactor);
            var x = new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0);
            var y = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);
            double dx = HorizontalMode == TextHorizontalMode.TextCenter || HorizontalMode == TextHorizontalMode.TextMid ? w / 2
                      : HorizontalMode == TextHorizontalMode.TextRight ? w : 0;
            double dy = HorizontalMode == TextHorizontalMode.TextMid || VerticalMode == TextVerticalMode.TextVerticalMid ? Height / 2
                      : VerticalMode == TextVerticalMode.TextTop ? Height : 0;
            // Aligned and fit texts keep their Position unchanged in this stub. AutoCAD fits such
            // text between Position and AlignmentPoint instead, deriving its rotation and either
            // its height (aligned) or its width factor (fit).
            if (HorizontalMode == TextHorizontalMode.TextAlign || HorizontalMode == TextHorizontalMode.TextFit) return;
            Position = AlignmentPoint - x * dx - y * dy;
        }

        internal virtual string DisplayText => TextString;
        internal override List<Seg> Outline() =>
            TextMetrics.Box(Position, TextMetrics.Width(DisplayText, Height, WidthFactor), Height, Rotation);
        internal override IEnumerable<Point3d> Spots() => new[] { Position };
        internal override string DxfName => "TEXT";

        internal override void Transform(Matrix3d m)
        {
            Point3d end = Position + new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0);
            Point3d p = m.Apply(Position), e = m.Apply(end);
            Position = p;
            AlignmentPoint = m.Apply(AlignmentPoint);
            Height *= m.ScaleFactor;
            Rotation = Geo.Norm(Math.Atan2(e.Y - p.Y, e.X - p.X));
            // Mirrored text stays readable: it is turned round instead of being flipped.
            if (m.Flips) Rotation = Geo.Norm(Rotation + Math.PI);
        }

        internal override void AddGripPoints(Point3dCollection points)
        {
            points.Add(Position);
            if (!IsDefaultAlignment) points.Add(AlignmentPoint);
        }

        internal override void ExplodeTo(DBObjectCollection entitySet) => throw new Exception(ErrorStatus.NotApplicable);
        internal override object DxfValue(int code) =>
            code == 1 ? TextString : code == 7 ? TextStyleName : code == 40 ? Height : code == 50 ? Rotation : code == 10 ? (object)Position : base.DxfValue(code);
    }

    public class MText : Entity
    {
        public MText() { }
        public Point3d Location { get; set; }
        public string Contents { get; set; } = "";
        public double TextHeight { get; set; } = 2.5;
        /// <summary>The height of the text's frame (0 when it grows with the text).</summary>
        public double Height { get; set; }
        public double Width { get; set; }
        public double Rotation { get; set; }
        public Vector3d Direction => new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0);
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        public double LineSpacingFactor { get; set; } = 1;
        ObjectId style;
        public ObjectId TextStyleId { get => style; set => style = value; }

        internal override void Appended(Database db)
        {
            base.Appended(db);
            if (style.IsNull) style = db.Textstyle;
        }

        /// <summary>The contents without formatting codes; paragraphs are separated by CR LF.</summary>
        public string Text
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                string s = Contents ?? "";
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    if (c == '{' || c == '}') continue;
                    if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                    char k = s[++i];
                    switch (k)
                    {
                        case 'P': case 'X': sb.Append("\r\n"); break;
                        case '~': sb.Append(' '); break;
                        case '\\': case '{': case '}': sb.Append(k); break;
                        case 'L': case 'l': case 'O': case 'o': case 'K': case 'k': break;
                        case 'S':
                            // A stacked fraction a^b, a/b or a#b reads as a/b.
                            int end = s.IndexOf(';', i);
                            if (end < 0) end = s.Length;
                            sb.Append(s.Substring(i + 1, end - i - 1).Replace('^', '/').Replace('#', '/'));
                            i = end;
                            break;
                        default:
                            // Codes with a value (\f, \H, \C, \W, \Q, \T, \A, \p ...) run to the next ';'.
                            int semi = s.IndexOf(';', i);
                            i = semi < 0 ? s.Length : semi;
                            break;
                    }
                }
                return sb.ToString();
            }
        }

        string[] Lines => Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
        public double ActualWidth => Lines.Max(l => TextMetrics.Width(l, TextHeight, 1));
        public double ActualHeight => TextHeight * (1 + (Lines.Length - 1) * 1.6667 * LineSpacingFactor);

        /// <summary>The lower-left corner of the text block.</summary>
        Point3d Corner
        {
            get
            {
                int a = (int)Attachment - 1;
                double fx = new[] { 0, 0.5, 1 }[a % 3], fy = new[] { 1, 0.5, 0 }[a / 3];
                var x = Direction;
                var y = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);
                return Location - x * (ActualWidth * fx) - y * (ActualHeight * fy);
            }
        }

        internal override List<Seg> Outline() => TextMetrics.Box(Corner, ActualWidth, ActualHeight, Rotation);
        internal override IEnumerable<Point3d> Spots() => new[] { Location };
        internal override string DxfName => "MTEXT";

        internal override void Transform(Matrix3d m)
        {
            Point3d p = m.Apply(Location), e = m.Apply(Location + Direction);
            Location = p;
            TextHeight *= m.ScaleFactor; Width *= m.ScaleFactor; Height *= m.ScaleFactor;
            Rotation = Geo.Norm(Math.Atan2(e.Y - p.Y, e.X - p.X));
            if (m.Flips) Rotation = Geo.Norm(Rotation + Math.PI);
        }

        internal override void AddGripPoints(Point3dCollection points) => points.Add(Location);

        /// <summary>One text per line, left-aligned on the line's baseline.</summary>
        internal override void ExplodeTo(DBObjectCollection entitySet)
        {
            string[] lines = Lines;
            var y = new Vector3d(-Math.Sin(Rotation), Math.Cos(Rotation), 0);
            Point3d corner = Corner;
            for (int i = 0; i < lines.Length; i++)
            {
                var t = new DBText
                {
                    TextString = lines[i], Height = TextHeight, Rotation = Rotation, TextStyleId = style,
                    Position = corner + y * (ActualHeight - TextHeight - i * TextHeight * 1.6667 * LineSpacingFactor)
                };
                CopyPropertiesTo(t);
                entitySet.Add(t);
            }
        }

        internal override object DxfValue(int code) =>
            code == 1 ? Contents : code == 40 ? TextHeight : code == 50 ? Rotation : code == 10 ? (object)Location : base.DxfValue(code);
    }

    #endregion

    #region Blocks

    public class AttributeDefinition : DBText
    {
        public AttributeDefinition() { }
        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        {
            Position = position; TextString = text; Tag = tag; Prompt = prompt; TextStyleId = style;
        }
        public string Tag { get; set; } = "";
        public string Prompt { get; set; } = "";
        public bool Constant { get; set; }
        public bool Invisible { get; set; }
        public bool Verifiable { get; set; }
        public bool Preset { get; set; }
        public bool LockPositionInBlock { get; set; }
        internal override string DisplayText => Tag;
        internal override string DxfName => "ATTDEF";
        internal override object DxfValue(int code) => code == 2 ? Tag : code == 3 ? Prompt : base.DxfValue(code);
    }

    public class AttributeReference : DBText
    {
        public AttributeReference() { }
        public AttributeReference(Point3d position, string text, string tag, ObjectId style)
        {
            Position = position; TextString = text; Tag = tag; TextStyleId = style;
        }
        public string Tag { get; set; } = "";
        public bool Invisible { get; set; }
        public bool IsConstant { get; set; }
        public bool LockPositionInBlock { get; set; }
        internal override string DxfName => "ATTRIB";
        internal override object DxfValue(int code) => code == 2 ? (object)Tag : base.DxfValue(code);

        /// <summary>Takes the definition's text, tag, style and look, placed by the block reference's transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition attributeDefinition, Matrix3d blockTransform)
        {
            AttributeDefinition d = attributeDefinition;
            Tag = d.Tag; TextString = d.TextString; Invisible = d.Invisible; IsConstant = d.Constant;
            LockPositionInBlock = d.LockPositionInBlock;
            Position = d.Position; AlignmentPoint = d.AlignmentPoint; Height = d.Height; Rotation = d.Rotation;
            WidthFactor = d.WidthFactor; HorizontalMode = d.HorizontalMode; VerticalMode = d.VerticalMode;
            TextStyleId = d.TextStyleId;
            d.CopyPropertiesTo(this);
            Transform(blockTransform);
        }
    }

    public class AttributeCollection : IEnumerable
    {
        readonly BlockReference owner;
        internal AttributeCollection(BlockReference owner) { this.owner = owner; }
        public int Count => owner.attributes.Count(id => !id.IsErased);
        public ObjectId this[int index] => owner.attributes.Where(id => !id.IsErased).ElementAt(index);

        public ObjectId AppendAttribute(AttributeReference attributeToAdd)
        {
            if (owner.Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            owner.WillModify();
            ObjectId id = owner.Database.Add(attributeToAdd, owner.ObjectId);
            attributeToAdd.Appended(owner.Database);
            owner.attributes.Add(id);
            return id;
        }

        public IEnumerator GetEnumerator() => owner.attributes.Where(id => !id.IsErased).ToList().GetEnumerator();
    }

    public class BlockReference : Entity
    {
        internal List<ObjectId> attributes = new List<ObjectId>();
        public BlockReference(Point3d position, ObjectId blockTableRecord) { Position = position; BlockTableRecord = blockTableRecord; }
        public Point3d Position { get; set; }
        public double Rotation { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1);
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public ObjectId BlockTableRecord { get; set; }
        /// <summary>
        /// This stub returns the reference's own block. In AutoCAD a reference to an anonymous copy
        /// of a dynamic block gives the dynamic block's definition here.
        /// </summary>
        public ObjectId DynamicBlockTableRecord => BlockTableRecord;
        /// <summary>
        /// Always false in this stub. In AutoCAD it is true for references to dynamic blocks.
        /// </summary>
        public bool IsDynamicBlock => false;
        public string Name => BlockTableRecord.Target is BlockTableRecord b ? b.Name : "";
        public AttributeCollection AttributeCollection => new AttributeCollection(this);
        internal override string DxfName => "INSERT";

        /// <summary>Block coordinates to world: scaled, turned and moved, about the block's base point.</summary>
        public Matrix3d BlockTransform
        {
            get
            {
                Point3d origin = BlockTableRecord.Target is BlockTableRecord b ? b.Origin : Point3d.Origin;
                Scale3d s = ScaleFactors;
                // The reference's Normal is not used, so the block is only turned about Z.
                // AutoCAD's BlockTransform also carries the block into the plane of the
                // reference's normal.
                var scale = Matrix3d.FromElements(new double[] { s.X, 0, 0, 0, 0, s.Y, 0, 0, 0, 0, s.Z, 0, 0, 0, 0, 1 });
                return Matrix3d.Displacement(Position - Point3d.Origin) * Matrix3d.Rotation(Rotation, Vector3d.ZAxis, Point3d.Origin) *
                       scale * Matrix3d.Displacement(Point3d.Origin - origin);
            }
        }

        /// <summary>The block's entities placed where this reference shows them (attribute definitions left out).</summary>
        IEnumerable<Entity> Placed()
        {
            if (!(BlockTableRecord.Target is BlockTableRecord b)) yield break;
            Matrix3d m = BlockTransform;
            foreach (ObjectId id in b)
                if (id.Target is Entity e && !(e is AttributeDefinition))
                    yield return e.GetTransformedCopy(m);
        }

        IEnumerable<AttributeReference> Attributes => attributes.Where(id => !id.IsErased).Select(id => id.Target).OfType<AttributeReference>();

        internal override List<Seg> Outline() =>
            Placed().SelectMany(e => e.Outline()).Concat(Attributes.Where(a => !a.Invisible).SelectMany(a => a.Outline())).ToList();

        internal override IEnumerable<Point3d> Spots() => Placed().SelectMany(e => e.Spots());

        internal override bool TryGetExtents(out Extents3d ext)
        {
            ext = new Extents3d();
            foreach (Entity e in Placed()) if (e.TryGetExtents(out Extents3d x)) ext.AddExtents(x);
            foreach (AttributeReference a in Attributes) if (!a.Invisible && a.TryGetExtents(out Extents3d x)) ext.AddExtents(x);
            if (!ext.IsSet) ext.AddPoint(Position);
            return true;
        }

        internal override void Transform(Matrix3d m)
        {
            Point3d p = m.Apply(Position), e = m.Apply(Position + new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0));
            double k = m.ScaleFactor;
            Position = p;
            Rotation = Geo.Norm(Math.Atan2(e.Y - p.Y, e.X - p.X));
            ScaleFactors = new Scale3d(ScaleFactors.X * k * (m.Flips ? -1 : 1), ScaleFactors.Y * k, ScaleFactors.Z * k);
            if (m.Flips) Rotation = Geo.Norm(Rotation + Math.PI);
            foreach (AttributeReference a in Attributes) a.TransformBy(m);
        }

        internal override void AddGripPoints(Point3dCollection points)
        {
            points.Add(Position);
            foreach (AttributeReference a in Attributes) if (!a.LockPositionInBlock) points.Add(a.Position);
        }

        /// <summary>The block's entities placed as this reference shows them; attribute definitions stay definitions.</summary>
        internal override void ExplodeTo(DBObjectCollection entitySet)
        {
            if (!(BlockTableRecord.Target is BlockTableRecord b)) return;
            Matrix3d m = BlockTransform;
            foreach (ObjectId id in b)
                if (id.Target is Entity e && !(e is AttributeDefinition ad && ad.Constant))
                {
                    Entity c = e.GetTransformedCopy(m);
                    // Entities drawn by block take the reference's layer and colour.
                    if (c.Layer == "0") c.Layer = Layer;
                    if (c.Color.IsByBlock) c.Color = Color;
                    entitySet.Add(c);
                }
        }

        internal override object DxfValue(int code) =>
            code == 2 ? Name : code == 10 ? Position : code == 41 ? ScaleFactors.X : code == 42 ? ScaleFactors.Y : code == 50 ? (object)Rotation : base.DxfValue(code);

        public override object Clone()
        {
            var c = (BlockReference)base.Clone();
            c.attributes = new List<ObjectId>();
            return c;
        }
    }

    #endregion

    #region Other entities

    public class DBPoint : Entity
    {
        public DBPoint() { }
        public DBPoint(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
        public double Thickness { get; set; }
        internal override string DxfName => "POINT";
        internal override IEnumerable<Point3d> Spots() => new[] { Position };
        internal override void Transform(Matrix3d m) => Position = m.Apply(Position);
        internal override void AddGripPoints(Point3dCollection points) => points.Add(Position);
        internal override object DxfValue(int code) => code == 10 ? (object)Position : base.DxfValue(code);
    }

    /// <summary>A filled triangle or quadrilateral: corners 0,1,3,2 run round its edge.</summary>
    public class Solid : Entity
    {
        Point3d[] pts = new Point3d[4];
        public Solid() { }
        public Solid(Point3d pointer1, Point3d pointer2, Point3d pointer3) : this(pointer1, pointer2, pointer3, pointer3) { }
        public Solid(Point3d pointer1, Point3d pointer2, Point3d pointer3, Point3d pointer4) { pts = new[] { pointer1, pointer2, pointer3, pointer4 }; }
        public Point3d GetPointAt(short index) => pts[index];
        public void SetPointAt(short index, Point3d point) { pts = (Point3d[])pts.Clone(); pts[index] = point; }
        internal override string DxfName => "SOLID";
        internal override List<Seg> Outline() =>
            new List<Seg> { Seg.Line(pts[0], pts[1]), Seg.Line(pts[1], pts[3]), Seg.Line(pts[3], pts[2]), Seg.Line(pts[2], pts[0]) };
        internal override void Transform(Matrix3d m) => pts = pts.Select(m.Apply).ToArray();
        internal override void AddGripPoints(Point3dCollection points) { foreach (Point3d p in pts) points.Add(p); }
    }

    /// <summary>A hatch: its boundary loops (polylines) fill an area.</summary>
    public class Hatch : Entity
    {
        internal List<List<Seg>> loops = new List<List<Seg>>();
        public string PatternName { get; private set; } = "SOLID";
        public double PatternScale { get; set; } = 1;
        public double PatternAngle { get; set; }
        public int NumberOfLoops => loops.Count;
        public bool Associative { get; set; }
        /// <summary>
        /// The pattern type is ignored and only the name is stored. AutoCAD uses the type to choose
        /// where the pattern is looked up, for example a predefined pattern versus a user-defined
        /// one.
        /// </summary>
        public void SetHatchPattern(HatchPatternType patternType, string patternName) { PatternName = patternName; }

        public void AppendLoop(HatchLoopTypes loopType, ObjectIdCollection dbObjIds)
        {
            // The loop type is ignored; each object's outline simply becomes one more loop.
            // AutoCAD records the type, which among other things marks outer loops apart from
            // inner ones.
            foreach (ObjectId id in dbObjIds) loops.Add(((Entity)id.Target).Outline());
        }

        /// <summary>
        /// Empty in this stub. In AutoCAD it computes the hatch's fill lines from its loops and
        /// pattern.
        /// </summary>
        public void EvaluateHatch(bool underEstimateNumLines) { }
        /// <summary>
        /// Every loop's area is added, so an island inside an outer loop increases the total. In
        /// AutoCAD a hatch's area leaves such holes out.
        /// </summary>
        public double Area => loops.Sum(l => Math.Abs(Geo.Area(l)));
        internal override string DxfName => "HATCH";
        internal override List<Seg> Outline() => loops.SelectMany(l => l).ToList();
        internal override void Transform(Matrix3d m) => loops = loops.Select(l => l.Select(s => s.Transform(m)).ToList()).ToList();
        internal override object DxfValue(int code) => code == 2 ? (object)PatternName : base.DxfValue(code);
    }

    public enum HatchPatternType { UserDefined = 0, PreDefined = 1, CustomDefined = 2 }

    [Flags]
    public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2, Derived = 4, Textbox = 8, Outermost = 16, NotClosed = 32, SelfIntersecting = 64, TextIsland = 128, Duplicate = 256 }

    /// <summary>A surface swept along a direction from a profile curve.</summary>
    public class ExtrudedSurface : Entity
    {
        internal List<Seg> profile = new List<Seg>();
        internal Vector3d sweep;
        internal override string DxfName => "EXTRUDEDSURFACE";
        internal override List<Seg> Outline() => profile.Concat(profile.Select(s => s.Transform(Matrix3d.Displacement(sweep)))).ToList();
        internal override void Transform(Matrix3d m) { profile = profile.Select(s => s.Transform(m)).ToList(); sweep = m.Apply(sweep); }
        /// <summary>Sweeps the profile curve along the direction.</summary>
        public void CreateExtrudedSurface(Entity sweepEntity, Vector3d directionVec, SweepOptions sweepOptions)
        {
            profile = sweepEntity.Outline();
            sweep = directionVec;
        }
    }

    /// <summary>Options of a sweep; the stand-in keeps none.</summary>
    public class SweepOptions { }

    #endregion
}
