/*
 * Finds which segment of a drawn line to work with. It is either the segment closest to a picked
 * point or the one running furthest through a boundary rectangle, and it is wrapped together with
 * the entity's layer and handle. The doc, ed and db properties read the active document on every
 * access, so they follow whichever drawing is current, not the one open when the object was
 * created. GetNearSegment also returns the entity's colour and linetype through out parameters, so
 * a caller can draw the result to match.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System;

namespace CADLocation.图元计算
{
    class WeakDetected
    {
        public Document doc
        {
            get
            {
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
        }
        public Editor ed
        {
            get
            {
                return doc.Editor;
            }
        }
        public Database db
        {
            get
            {
                return doc.Database;
            }
        }
        /// <summary>
        /// 根据已知提示点和连接管线得到临近的分段
        /// </summary>
        DPline GetNearSegment(DBObject entity, DBPoint point, Polyline boundary, out Autodesk.AutoCAD.Colors.Color color, out string linetype)
        {
            // Stays null, and is returned as null, when a polyline with more than two vertices
            // comes with neither a point nor a boundary.
            DPline y = null;
            if (entity is Polyline)
            {
                Polyline polyline = entity as Polyline;
                color = polyline.Color;
                linetype = polyline.Linetype;
                // The handle string is used for both of the string identifiers DPline takes.
                string guid = polyline.Handle.ToString();
                // Polylines with one or two vertices are taken whole; the segment search only runs
                // from three vertices up.
                if (polyline.NumberOfVertices > 2)
                {
                    Point3d plineStart = new Point3d(), plineEnd = new Point3d();
                    int index = 0;
                    if (point != null)
                    {
                        // Starting value large enough that the first segment measured wins the
                        // first comparison.
                        double mini = 1e12;
                        for (int v = 0; v < polyline.NumberOfVertices - 1; v++)
                        {
                            Point3d vPoint = polyline.GetPoint3dAt(v);
                            Point3d vPoint1 = polyline.GetPoint3dAt(v + 1);
                            double distance = vPoint.DistanceTo(vPoint1);
                            double[] vector = WMMath.GetVector(vPoint, vPoint1);
                            double[] vector2 = WMMath.GetVector(vPoint, point.Position);
                            // Half the cross product's magnitude is taken as the triangle area,
                            // and dividing by the segment length gives a height measured to the
                            // line through the two vertices; where the foot falls beyond an end,
                            // half the distance to that end is used, on the same scale. Example:
                            // cross product 40 and length 10 give area 20 and h 2.
                            // The smallest h wins, and on a tie the earlier segment is kept
                            // because the test is strict.
                            double area = Math.Abs(WMMath.CrossProduct(vector, vector2) / 2.0);
                            double h = area / distance;
                            double t = (point.Position - vPoint).DotProduct(vPoint1 - vPoint);
                            if (t < 0) h = vPoint.DistanceTo(point.Position) / 2.0;
                            else if (t > distance * distance) h = vPoint1.DistanceTo(point.Position) / 2.0;
                            if (h < mini)
                            {
                                mini = h;
                                plineStart = vPoint;
                                plineEnd = vPoint1;
                                index = v;
                            }
                        }

                        y = new DPline(plineStart, plineEnd, polyline.Layer, guid, guid, index);
                    }
                    else if (boundary != null)
                    {
                        // Intersections are computed as seen in the XY plane.
                        Plane plane = new Plane(Point3d.Origin, new Vector3d(0, 0, 1));
                        Point3dCollection point3dCollection = null;
                        Line intersectLine = null;
                        // Starts below any real distance, so the first segment that meets the
                        // boundary is always taken. If no segment meets it, start and end stay at
                        // the origin and index stays 0.
                        double distance1 = -1;
                        for (int v = 0; v < polyline.NumberOfVertices - 1; v++)
                        {
                            point3dCollection = new Point3dCollection();
                            Point3d vPoint = polyline.GetPoint3dAt(v);
                            Point3d vPoint1 = polyline.GetPoint3dAt(v + 1);
                            intersectLine = new Line(vPoint, vPoint1);
                            intersectLine.IntersectWith(boundary, Intersect.OnBothOperands, plane, point3dCollection, IntPtr.Zero, IntPtr.Zero);
                            intersectLine.Dispose();
                            if (point3dCollection.Count == 1)
                            {
                                // Treats the boundary's first vertex as the top-left and its third
                                // as the bottom-right corner of an axis-aligned box. If the
                                // segment's start lies inside, the inside part runs from the start
                                // to the crossing. Example: box (0,10) to (10,0) and segment
                                // (5,5)-(15,5) cross at (10,5), scoring 5.
                                if (vPoint.X >= boundary.StartPoint.X && vPoint.Y <= boundary.StartPoint.Y&& vPoint.X <= boundary.GetPoint3dAt(2).X && vPoint.Y >= boundary.GetPoint3dAt(2).Y)
                                {
                                    double temd = vPoint.DistanceTo(point3dCollection[0]);
                                    if (temd > distance1)
                                    {
                                        distance1 = temd;
                                        plineStart = vPoint;
                                        plineEnd = vPoint1;
                                        index = v;
                                    }
                                    continue;
                                }
                                // Otherwise the end vertex counts as the inside one, so the score
                                // is its distance to the crossing.
                                double temd1 = vPoint1.DistanceTo(point3dCollection[0]);
                                if (temd1 > distance1)
                                {
                                    distance1 = temd1;
                                    plineStart = vPoint;
                                    plineEnd = vPoint1;
                                    index = v;
                                }
                            }
                            else if (point3dCollection.Count == 2)
                            {
                                // Two crossings mean the segment passes right through the
                                // boundary, and the chord between them is the score. Across all
                                // cases, the segment with the longest inside length wins.
                                double temd1 = point3dCollection[0].DistanceTo(point3dCollection[1]);
                                if (temd1 > distance1)
                                {
                                    distance1 = temd1;
                                    plineStart = vPoint;
                                    plineEnd = vPoint1;
                                    index = v;
                                }
                            }
                        }
                        y = new DPline(plineStart, plineEnd, polyline.Layer, guid, guid, index);
                    }
                }
                else
                {
                    // Too few vertices to choose between, so the whole polyline becomes the
                    // DPline.
                    y = new DPline(polyline);
                }
            }
            else
            {
                // Any entity that is not a polyline is treated as a Curve, and the whole curve
                // becomes the DPline.
                Curve p = entity as Curve;
                color = p.Color;
                linetype = p.Linetype;
                y = new DPline(p);
            }
            return y;
        }
    }
}
