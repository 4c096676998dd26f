/*
 * Draws a polyline point by point while the user drags: the last vertex is a dummy that follows
 * the cursor, and each accepted point fixes it and adds a new dummy. The keywords switch between
 * straight and arc segments (an arc leaves the previous segment tangentially) and undo the last
 * point; an empty answer ends the drawing.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    public class PolylineJig : EntityJig
    {
        private Point3d tempPoint;
        private bool isArcSeg = false;
        private bool isUndoing = false;
        private readonly Matrix3d toUcs;

        /// <summary>
        /// ucs is the user coordinate system the points are given in; the polyline starts with its
        /// dummy vertex.
        /// </summary>
        public PolylineJig(Matrix3d ucs, Polyline pl) : base(pl)
        {
            toUcs = ucs.Inverse();
            AddDummyVertex();
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions options = new JigPromptPointOptions();
            options.UserInputControls = UserInputControls.Accept3dCoordinates | UserInputControls.NullResponseAccepted | UserInputControls.NoNegativeResponseAccepted;
            isUndoing = false;
            Polyline pl = Entity as Polyline;
            if (pl.NumberOfVertices == 1)
            {
                options.Message = "\n指定起点: ";
            }
            else if (isArcSeg)
            {
                options.SetMessageAndKeywords("\n指定下一点或 [直线(L)/放弃(U)]:", "Line Undo");
            }
            else
            {
                options.SetMessageAndKeywords("\n指定下一点或 [圆弧(A)/放弃(U)]:", "Arc Undo");
            }
            PromptPointResult res = prompts.AcquirePoint(options);
            if (res.Status == PromptStatus.Keyword)
            {
                if (res.StringResult == "Arc") isArcSeg = true;
                else if (res.StringResult == "Line") isArcSeg = false;
                else if (res.StringResult == "Undo") isUndoing = true;
                return SamplerStatus.OK;
            }
            if (res.Status != PromptStatus.OK)
            {
                return SamplerStatus.Cancel;
            }
            if (res.Value == tempPoint)
            {
                return SamplerStatus.NoChange;
            }
            tempPoint = res.Value;
            return SamplerStatus.OK;
        }

        /// <summary>
        /// Moves the dummy vertex to the sampled point and gives the segment ending there its bulge.
        /// </summary>
        protected override bool Update()
        {
            Polyline pl = Entity as Polyline;
            Point3d p = tempPoint.TransformBy(toUcs);
            int last = pl.NumberOfVertices - 1;
            pl.SetPointAt(last, new Point2d(p.X, p.Y));
            if (last > 0)
            {
                pl.SetBulgeAt(last - 1, isArcSeg ? TangentBulge(pl, last) : 0);
            }
            return true;
        }

        /// <summary>
        /// The bulge of an arc from vertex last-1 to vertex last that leaves along the previous
        /// segment's direction; 0 when there is no previous segment.
        /// </summary>
        private static double TangentBulge(Polyline pl, int last)
        {
            if (last < 2)
            {
                return 0;
            }
            Point2d a = pl.GetPoint2dAt(last - 2), b = pl.GetPoint2dAt(last - 1), c = pl.GetPoint2dAt(last);
            double dir = Math.Atan2(b.Y - a.Y, b.X - a.X);
            double prevBulge = pl.GetBulgeAt(last - 2);
            // An arc before leaves at its end tangent, turned from its chord by twice its quarter angle.
            dir += 2 * Math.Atan(prevBulge);
            double chord = Math.Atan2(c.Y - b.Y, c.X - b.X);
            double theta = chord - dir;
            theta = Math.Atan2(Math.Sin(theta), Math.Cos(theta));
            return Math.Tan(theta / 2);
        }

        /// <summary>
        /// 添加跟随光标的顶点
        /// </summary>
        public void AddDummyVertex()
        {
            Polyline pl = Entity as Polyline;
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(0, 0), 0, 0, 0);
        }

        /// <summary>
        /// 移除最后一个顶点
        /// </summary>
        public void RemoveDummyVertex()
        {
            Polyline pl = Entity as Polyline;
            if (pl.NumberOfVertices > 0)
            {
                pl.RemoveVertexAt(pl.NumberOfVertices - 1);
            }
            if (pl.NumberOfVertices > 0)
            {
                pl.SetBulgeAt(pl.NumberOfVertices - 1, 0);
            }
        }

        public bool IsUndoing()
        {
            return isUndoing;
        }

        public bool IsArcSegment()
        {
            return isArcSeg;
        }

        /// <summary>
        /// Makes the segment now being drawn straight or an arc.
        /// </summary>
        public void AdjustSegmentType(bool isArc)
        {
            Polyline pl = Entity as Polyline;
            if (pl.NumberOfVertices >= 2)
            {
                pl.SetBulgeAt(pl.NumberOfVertices - 2, isArc ? TangentBulge(pl, pl.NumberOfVertices - 1) : 0);
            }
        }

        public Entity getEnt()
        {
            return Entity;
        }
    }
}
