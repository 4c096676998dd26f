/*
 * Measures how close a curve comes to a set of drawing objects and builds the rectangular outlines
 * used for that measurement. GetDistance walks the objects and handles each kind in its own way.
 * Curves are measured directly. Blocks, multiline text and text are turned into simpler geometry
 * first: a stretched block or a text becomes an outline polyline built from GetExtents and
 * CrtPolylineEnt, and other blocks and multiline text are exploded. GetDistance then calls itself
 * on those parts. The rotated GetExtents overload briefly rewrites the entity, so the caller must
 * have it open inside a transaction.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using System.Linq;

namespace CADLocation
{
    public class Dist
    {
        ///<summary>
        ///Get distance between entity
        ///</summary>
        ///<param name="curve">Offset Curve</param>
        ///<param name="objects">Get entity in MODEL Space </param>
        ///<return>Distance</return>
        public double GetDistance(Curve curve, DBObjectCollection objects)
        {
            List<double> l = new List<double>();
            Point3d pf = curve.StartPoint;
            Point3d pl = curve.EndPoint;
            foreach (DBObject ob in objects)
            {
                // p is the curve's end point and pf its start point; every branch compares the two
                // ends and keeps the smaller distance.
                Point3d p = pl;
                #region 线
                if (ob is Curve)
                {
                    Curve c = ob as Curve;
                    // The true argument extends c, so the closest point may lie beyond c's own
                    // ends. Example: for a curve from (0,0) to (10,0) and a line through (3,4) and
                    // (3,10), both closest points are (3,0), d1 is 3, d2 is 7, and 3 is stored.
                    Point3d s = c.GetClosestPointTo(pf, true);//获取ob上距离pf最近的点
                    Point3d pz = c.GetClosestPointTo(p, true);
                    double d1 = s.DistanceTo(pf);

                    double d2 = pz.DistanceTo(p);
                    if (d1 < d2)
                    {
                        l.Insert(0, d1);
                    }
                    else
                    {
                        l.Insert(0, d2);
                    }
                }
                #endregion
                #region 块
                else if (ob is BlockReference)
                {
                    BlockReference br = ob as BlockReference;
                    DBObjectCollection blockebs = new DBObjectCollection();
                    Scale3d sd = br.ScaleFactors;
                    // A block whose X scale is more than twice its Y scale is measured against a
                    // closed outline of its extents, taken in the block's rotated frame, instead
                    // of being exploded.
                    if (System.Math.Abs(sd.X) / System.Math.Abs(sd.Y) > 2)
                    {
                        Point3dCollection pd = GetExtents(br, br.Rotation);
                        Polyline polyline = CrtPolylineEnt(pd, null, true, 5);
                        //附加至比较集合
                        DBObjectCollection db = new DBObjectCollection();
                        db.Add(polyline);
                        double g = GetDistance(curve, db);
                        l.Insert(0, g);
                        polyline.Dispose();
                    }
                    else
                    {
                        DBObjectCollection pts = new DBObjectCollection();
                        //炸开,使用炸开后的对象进行计算
                        br.Explode(pts);
                        if (pts != null)
                        {
                            double g = GetDistance(curve, pts);
                            l.Insert(0, g);
                            foreach (DBObject part in pts) part.Dispose();
                        }
                    }
                }
                #endregion
                #region 多行文本
                else if (ob is MText)
                {
                    DBObjectCollection mt = new DBObjectCollection();
                    (ob as MText).Explode(mt);
                    //附加至比较集合
                    double g = GetDistance(curve, mt);
                    l.Insert(0, g);
                    foreach (DBObject part in mt) part.Dispose();
                }
                #endregion
                #region 文本
                else if (ob is DBText)
                {
                    DBText t = ob as DBText;
                    // Single-line text has no curve geometry, so its rotated bounding rectangle
                    // stands in for it.
                    Point3dCollection pd = GetExtents(t, t.Rotation);
                    Polyline polyline = CrtPolylineEnt(pd, null, true, 5);
                    //附加至比较集合
                    DBObjectCollection db = new DBObjectCollection();
                    db.Add(polyline);
                    double g = GetDistance(curve, db);
                    l.Insert(0, g);
                    polyline.Dispose();
                }
                #endregion
                #region 样条曲线
                else
                {
                    Entity en = ob as Entity;
                    Point3dCollection points = new Point3dCollection();
                    Plane p1 = new Plane(Point3d.Origin, new Vector3d(0, 0, 1));
                    // Any real crossing of the object and the curve means zero distance, which
                    // ends the whole search at once.
                    en.IntersectWith(curve, Intersect.OnBothOperands, p1, points, System.IntPtr.Zero, System.IntPtr.Zero);
                    if (points != null && points.Count > 0)
                    {
                        return 0;
                    }
                    // The points collection is still empty here, so it only receives the crossings
                    // found when e is extended. Each crossing is then measured to the nearer end
                    // of e.
                    curve.IntersectWith(en, Intersect.ExtendThis, p1, points, System.IntPtr.Zero, System.IntPtr.Zero);
                    if (points != null && points.Count > 0)
                    {
                        for (int j = 0; j < points.Count; j++)
                        {
                            double d1 = points[j].DistanceTo(pf);
                            double d2 = points[j].DistanceTo(p);
                            if (d1 < d2)
                            {
                                l.Insert(0, d1);
                            }
                            else
                            {
                                l.Insert(0, d2);
                            }
                        }
                    }
                    else
                    {
                        // An object that never meets the extended curve adds no value; continuing
                        // also skips the zero check below.
                        continue;
                    }
                }
                #endregion
                if (l != null && l[0] == 0)
                {
                    return 0;
                }
            }
            return l.Count == 0 ? double.MaxValue : l.Min();
        }
        ///<summary>
        ///获将选择目标的矩形顶点坐标数组
        ///</summary>
        ///<param name="entity">entity</param>
        ///<param name="angle">该目标相对坐标系旋转角度</param>
        ///<return>Point3dCollection</return>
        public Point3dCollection GetExtents(Entity entity, double angle)
        {
            Extents3d en;
            if (angle != 0)//方向不正交，旋转该坐标系进行计算
            {
                // TransformBy needs write access, so the entity is upgraded here and downgraded
                // once it has been restored.
                entity.UpgradeOpen();
                Matrix3d mt = Matrix3d.Rotation(-angle, new Vector3d(0, 0, 1), Point3d.Origin);
                Matrix3d bk = Matrix3d.Rotation(angle, new Vector3d(0, 0, 1), Point3d.Origin);
                entity.TransformBy(mt);
                en = GetExtents(entity);
                entity.TransformBy(bk);
                entity.DowngradeOpen();
            }
            else
            {
                #region 正交
                en = GetExtents(entity);
                #endregion
            }
            // Only X and Y from the extents are used; every corner gets Z = 0.
            var p = new Point3dCollection();
            p.Add(new Point3d(en.MinPoint.X, en.MinPoint.Y, 0));
            p.Add(new Point3d(en.MinPoint.X, en.MaxPoint.Y, 0));
            p.Add(new Point3d(en.MaxPoint.X, en.MaxPoint.Y, 0));
            Point3d m = en.MaxPoint;
            p.Add(new Point3d(m.X, en.MinPoint.Y, 0));
            if (angle != 0)
            {
                for (int k = 0; k < p.Count; k++)
                {
                    p[k] = p[k].TransformBy(Matrix3d.Rotation(angle, new Vector3d(0, 0, 1), Point3d.Origin));
                }
            }
            return p;
        }
        ///<summary>
        ///获取目标的顶点坐标
        ///</summary>
        ///<param name="entity">需要计算的目标对象</param>
        ///<return>Extents3d</return>
        public Extents3d GetExtents(Entity entity)
        {
            Extents3d en = new Extents3d();
            if ((entity is BlockReference) == true)//块对象
            {
                en = (entity as BlockReference).GeometricExtents;
                return en;
            }
            else
            {
                en = entity.GeometricExtents;
                // For a spline, the box around its grip points replaces the geometric extents only
                // when it lies wholly inside them; otherwise the geometric extents are kept.
                if (entity is Spline)
                {
                    Point3dCollection grip = new Point3dCollection();
                    IntegerCollection icol = null;
                    IntegerCollection icol1 = null;
                    entity.GetGripPoints(grip, icol, icol1);
                    if (grip == null)
                    {
                        return en;
                    }
                    Extents3d extents = new Extents3d();
                    foreach (Point3d p in grip)
                    {
                        extents.AddPoint(p);
                    }
                    #region 处理顶点超过实际边界或者顶点小于实际点
                    if (extents.MaxPoint.X <= en.MaxPoint.X &&
                        extents.MaxPoint.Y <= en.MaxPoint.Y &&
                        extents.MinPoint.X >= en.MinPoint.X &&
                        extents.MinPoint.Y >= en.MinPoint.Y)
                    {
                        if (entity is Spline)
                        {
                            //样条曲线
                            en = extents;
                        }
                        return en;
                    }
                    else
                    {
                        if (!(entity is Spline))
                        {
                            en = extents;
                        }
                    }
                    #endregion
                }
            }
            return en;
        }
        ///<summary>
        ///构建多段线
        ///</summary>
        ///<param name="gplsit">构建顶点集</param>
        ///<param name="olist">距离集</param>
        ///<param name="bClose">闭合标志</param>
        ///<param name="width">线宽</param>
        ///<return>Polyline</return>
        public Polyline CrtPolylineEnt(Point3dCollection gplsit, List<double> olist, bool bClose, double width)
        {
            if (olist == null || olist.Count == 0)
            {
                olist = new List<double>();
                foreach (Point3d p in gplsit) olist.Add(0);
            }
            int nCount = gplsit.Count;
            Polyline plModel = new Polyline(nCount);
            int index = 0;
            while (index < nCount)
            {
                // Z is dropped because a lightweight polyline stores 2D vertices.
                Point2d tempPoint2d = new Point2d(gplsit[index].X, gplsit[index].Y);
                // The same width is used at the start and end of every segment.
                plModel.AddVertexAt(index, tempPoint2d, olist[index], width, width);
                index++;
            }
            plModel.Closed = bClose;
            // Color index 256 means ByLayer, so the outline takes its layer's color.
            plModel.ColorIndex = 256;
            return plModel;
        }
    }
}
