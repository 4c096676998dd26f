/*
 * Sets the current AutoCAD view from a rectangle: the drawing extents, two corners, or the joined
 * bounds of a list of entities widened by a margin. Each path works out a center, width and
 * height, writes them into a ViewTableRecord and passes it to Editor.SetCurrentView. The entity
 * path can instead store the list in lstEntCopy and queue the SetSelEnt command, which runs later,
 * so the field is set before the command string is sent. DocZoom works in view coordinates, so
 * rotated or non-plan views are handled.
 */
using System.Collections.Generic;
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.ApplicationServices;

namespace CADLocation
{
    public partial class Zoom
    {
        /// <summary>
        /// Center is the midpoint of Extmin and Extmax and the size is their difference: Extmin
        /// (0,0) and Extmax (100,50) give center (50,25), width 100, height 50.
        /// </summary>
        public static void ZoomExt(Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            var db = doc.Database;
            var ed = doc.Editor;
            using (var view = new ViewTableRecord())
            {
                var extMax = db.Extmax;
                var extMin = db.Extmin;
                var upperRight = new Point2d(extMax.X, extMax.Y);
                var lowerLeft = new Point2d(extMin.X, extMin.Y);
                view.CenterPoint = new Point2d(lowerLeft.X + ((upperRight.X - lowerLeft.X) / 2.0), lowerLeft.Y + ((upperRight.Y - lowerLeft.Y) / 2.0));
                view.Height = upperRight.Y - lowerLeft.Y;
                view.Width = upperRight.X - lowerLeft.X;
                ed.SetCurrentView(view);
                db.UpdateExt(true);
            }
        }

        /// <summary>
        /// Corners are not sorted: width and height are upperRight minus lowerLeft, so the first is
        /// taken as lower-left and the second as upper-right.
        /// </summary>
        public static void ZoomExt(Autodesk.AutoCAD.ApplicationServices.Document doc, Point3d lowerLeft, Point3d upperRight)
        {
            var db = doc.Database;
            var ed = doc.Editor;
            using (var view = new ViewTableRecord())
            {
                var center = new Point2d(lowerLeft.X + ((upperRight.X - lowerLeft.X) / 2.0), lowerLeft.Y + ((upperRight.Y - lowerLeft.Y) / 2.0));
                view.CenterPoint = center;
                view.Height = upperRight.Y - lowerLeft.Y;
                view.Width = upperRight.X - lowerLeft.X;
                ed.SetCurrentView(view);
                db.UpdateExt(true);
            }
        }


        /// <summary>
        /// Sorts the corners so their order does not matter, and changes the caller's record view in
        /// place. Example: pt1 (10,5) and pt2 (2,8) give center (6,6.5), width 8, height 3.
        /// </summary>
        public static void ZoomView(Autodesk.AutoCAD.ApplicationServices.Document doc, ViewTableRecord view, Point3d pt1, Point3d pt2)
        {
            var x1 = pt1.X > pt2.X ? pt2.X : pt1.X;
            var x2 = pt1.X > pt2.X ? pt1.X : pt2.X;
            var y1 = pt1.Y > pt2.Y ? pt2.Y : pt1.Y;
            var y2 = pt1.Y > pt2.Y ? pt1.Y : pt2.Y;
            var p1 = new Point2d(x2, y2);
            var p2 = new Point2d(x1, y1);
            view.CenterPoint = new Point2d(p2.X + ((p1.X - p2.X) / 2.0), p2.Y + ((p1.Y - p2.Y) / 2.0));
            view.Height = p1.Y - p2.Y;
            view.Width = p1.X - p2.X;
            doc.Editor.SetCurrentView(view);
        }


        /// <summary>
        /// Wraps one entity in a list and forwards the flag and margin.
        /// </summary>
        public static void ZoomEnt(bool zoomOnly, Entity entity, int margin)
        {
            var lstEntity = new List<Entity>
            {
                entity
            };
            ZoomEnt(zoomOnly, lstEntity, margin);
        }

        /// <summary>
        /// Holds the list last handed to SetSelEnt; it is the caller's own list object, so later
        /// changes by the caller show through.
        /// </summary>
        private static List<Entity> lstEntCopy = new List<Entity>();//存副本的

        public static void ZoomEnt(Autodesk.AutoCAD.ApplicationServices.Document doc, Autodesk.AutoCAD.EditorInput.Editor ed, bool zoomOnly, List<Entity> entities, double margin)
        {
            // Minimums start at the largest double and maximums at its negative, so the first
            // entity replaces them.
            const double infinity = double.MaxValue;
            var minX = infinity;
            var minY = infinity;
            var maxY = -infinity;
            var maxX = -infinity;
            using (doc.TransactionManager.StartTransaction())
                foreach (var entity in entities)
                {
                    double[] minPt;
                    double[] maxPt;
                    // The first array gives minimum X and Y at indexes 0 and 1, the second gives
                    // maximum X and Y.
                    CADEntEdit.GetMinMaxPt(entity, out minPt, out maxPt);

                    if (minX > minPt[0])
                    {
                        minX = minPt[0];
                    }
                    if (minY > minPt[1])
                    {
                        minY = minPt[1];
                    }
                    if (maxY < maxPt[1])
                    {
                        maxY = maxPt[1];
                    }
                    if (maxX < maxPt[0])
                    {
                        maxX = maxPt[0];
                    }
                }

            // The margin is that many thousandths of the mean side: width 200, height 100 and 10 give 150,
            // so 1.5 on each side.
            var num = (maxX - minX + (maxY - minY)) / 2.0;
            margin = (margin * num) / 1000.0;

            using (var viewTableRecord = new ViewTableRecord())
            {
                var point2d = new Point2d(maxX + margin, maxY + margin);
                var point2d2 = new Point2d(minX - margin, minY - margin);

                // When zoomOnly is false no view is set here; selection is left to SetSelEnt.
                if (!zoomOnly)
                {
                    ZoomWindow(ed, point2d, point2d2);
                    lstEntCopy = entities;
                    // Ctrl+C cancels any command in progress; the queued string runs after the current
                    // command returns, without echo.
                    const char c = '\u0003';
                    // 运行指定子程序
                    ed.Document.SendStringToExecute(c + "SetSelEnt" + "\n", true, false, false);
                    return;
                }
                viewTableRecord.CenterPoint = new Point2d(point2d2.X + ((point2d.X - point2d2.X) / 2.0),
                    point2d2.Y + ((point2d.Y - point2d2.Y) / 2.0));
                viewTableRecord.Height = point2d.Y - point2d2.Y;
                viewTableRecord.Width = point2d.X - point2d2.X;
                ed.SetCurrentView(viewTableRecord);
                ed.UpdateScreen();
            }
        }

        /// <summary>
        /// The entities of the active drawing, widened by margin thousandths of their mean side;
        /// zoomOnly false leaves the selection to SetSelEnt.
        /// </summary>
        public static void ZoomEnt(bool zoomOnly, List<Entity> entities, int margin)
        {
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            ZoomEnt(doc, doc.Editor, zoomOnly, entities, margin);
        }

        /// <summary>
        /// Shows the window from upperRight to lowerLeft.
        /// </summary>
        private static void ZoomWindow(Autodesk.AutoCAD.EditorInput.Editor ed, Point2d upperRight, Point2d lowerLeft)
        {
            using (var view = new ViewTableRecord())
            {
                view.CenterPoint = new Point2d(lowerLeft.X + ((upperRight.X - lowerLeft.X) / 2.0), lowerLeft.Y + ((upperRight.Y - lowerLeft.Y) / 2.0));
                view.Height = upperRight.Y - lowerLeft.Y;
                view.Width = upperRight.X - lowerLeft.X;
                ed.SetCurrentView(view);
            }
        }

        /// <summary>
        /// Queued by ZoomEnt: selects the entities it was given.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("SetSelEnt", Autodesk.AutoCAD.Runtime.CommandFlags.NoHistory)]
        public void SetSelEnt()
        {
            SetImpliedSelection(lstEntCopy);
        }

        /// <summary>
        /// Makes the entities the implied selection; exceptions are swallowed, leaving the
        /// selection unchanged.
        /// </summary>
        private static void SetImpliedSelection(List<Entity> lst)
        {
            try
            {
                var mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                var editor = mdiActiveDocument.Editor;
                var list = new List<ObjectId>();
                for (var i = 0; i < lst.Count; i++)
                {
                    list.Add(lst[i].ObjectId);
                }
                var array = new ObjectId[list.Count];
                list.CopyTo(array);
                try
                {
                    editor.SetImpliedSelection(array);
                }
                catch
                {
                }

                return;
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Zero p1 and p2 mean no corners were given. A non-origin centerPt recenters at the
        /// current size. A non-zero scaKoef scales the fitted size, while zero keeps the current
        /// size and only moves the center.
        /// </summary>
        public static void DocZoom(Point3d p1, Point3d p2, Point3d centerPt, double scaKoef)
        {
            var mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var database = mdiActiveDocument.Database;
            var num = Convert.ToInt32(Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CVPORT"));
            // Fallback needs both corners zero: CVPORT 1 on a layout uses paper-space extents,
            // otherwise model-space extents.
            if (database.TileMode)
            {
                if (p1.Equals(default(Point3d)))
                {
                    if (p2.Equals(default(Point3d)))
                    {
                        p1 = database.Extmin;
                        p2 = database.Extmax;
                    }
                }
            }
            else if (num == 1)
            {
                if (p1.Equals(default(Point3d)))
                {
                    if (p2.Equals(default(Point3d)))
                    {
                        p1 = database.Pextmin;
                        p2 = database.Pextmax;
                    }
                }
            }
            else if (p1.Equals(default(Point3d)))
            {
                if (p2.Equals(default(Point3d)))
                {
                    p1 = database.Extmin;
                    p2 = database.Extmax;
                }
            }
            using (var transaction = database.TransactionManager.StartTransaction())
            {
                using (var viewTableRecord = mdiActiveDocument.Editor.GetCurrentView())
                {
                    // View-to-world transform from direction, target and twist; its inverse maps
                    // world points into the view coordinates CenterPoint, Width and Height use.
                    var matrix3d = Matrix3d.PlaneToWorld(viewTableRecord.ViewDirection);
                    matrix3d = Matrix3d.Displacement(viewTableRecord.Target - Point3d.Origin) * matrix3d;
                    matrix3d = Matrix3d.Rotation(0.0 - viewTableRecord.ViewTwist, viewTableRecord.ViewDirection, viewTableRecord.Target) * matrix3d;
                    if (!centerPt.DistanceTo(Point3d.Origin).Equals(0.0))
                    {
                        p1 = new Point3d(centerPt.X - (viewTableRecord.Width / 2.0), centerPt.Y - (viewTableRecord.Height / 2.0), 0.0);
                        p2 = new Point3d((viewTableRecord.Width / 2.0) + centerPt.X, (viewTableRecord.Height / 2.0) + centerPt.Y, 0.0);
                    }
                    // A temporary Line yields the box spanned by both corners in either order; it
                    // is never added to the database, so it is disposed.
                    var lstEntity = new Line(p1, p2);
                    Extents3d value;
                    Extents3d extents3d;
                    try
                    {
                        value = lstEntity.Bounds.Value;
                        extents3d = new Extents3d(value.MinPoint, lstEntity.Bounds.Value.MaxPoint);
                    }
                    finally
                    {
                        lstEntity?.Dispose();
                    }
                    var num3 = viewTableRecord.Width / viewTableRecord.Height;
                    matrix3d = matrix3d.Inverse();
                    extents3d.TransformBy(matrix3d);
                    double num4;
                    double num5;
                    Point2d point2d;
                    if (!centerPt.DistanceTo(Point3d.Origin).Equals(0.0))
                    {
                        num4 = viewTableRecord.Width;
                        num5 = viewTableRecord.Height;
                        // Center is moved into view coordinates only when scaKoef is zero.
                        if (scaKoef.Equals(0.0))
                        {
                            centerPt = centerPt.TransformBy(matrix3d);
                        }
                        point2d = new Point2d(centerPt.X, centerPt.Y);
                    }
                    else
                    {
                        num4 = extents3d.MaxPoint.X - extents3d.MinPoint.X;
                        num5 = extents3d.MaxPoint.Y - extents3d.MinPoint.Y;
                        point2d = new Point2d((extents3d.MaxPoint.X + extents3d.MinPoint.X) * 0.5, (extents3d.MaxPoint.Y + extents3d.MinPoint.Y) * 0.5);
                    }
                    // A window wider than the view's shape raises the height: aspect 2 and a 300
                    // by 100 window give height 150.
                    if (num4 > num5 * num3)
                    {
                        num5 = num4 / num3;
                    }
                    if (!scaKoef.Equals(0.0))
                    {
                        viewTableRecord.Height = num5 * scaKoef;
                        viewTableRecord.Width = num4 * scaKoef;
                    }
                    viewTableRecord.CenterPoint = point2d;
                    mdiActiveDocument.Editor.SetCurrentView(viewTableRecord);
                }
                transaction.Commit();
            }
        }

    }
}
