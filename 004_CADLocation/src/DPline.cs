/*
 * A straight piece of a drawing line as the pipe searches hold it (DPline): the piece as a Line,
 * its layer, the handle of the entity it comes from (Parent), the Guid that the route points on it
 * carry, and its index among the pieces of that entity. DPipe groups the pieces of one layer,
 * colour, line type and line weight.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    public class DPline
    {
        public Line Pline { get; set; }
        public string Layer { get; set; }
        /// <summary>
        /// 所属实体句柄
        /// </summary>
        public string Parent { get; set; }
        public string Guid { get; set; }
        /// <summary>
        /// 在所属实体中的段号
        /// </summary>
        public int Index { get; set; }

        public DPline()
        {
        }

        /// <summary>
        /// A line, a polyline of two vertices or an arc, taken from its start to its end point.
        /// </summary>
        public DPline(Curve curve)
        {
            Pline = new Line(curve.StartPoint, curve.EndPoint);
            Layer = curve.Layer;
            Parent = Guid = curve.Handle.ToString();
        }

        public DPline(DefinePoint start, DefinePoint end, string layer, string parent, string guid, int index)
        {
            Pline = new Line(start, end);
            Layer = layer;
            Parent = parent;
            Guid = guid;
            Index = index;
        }

        public DPline(Point2d start, Point2d end, string layer, string parent, string guid, int index)
            : this(new Point3d(start.X, start.Y, 0), new Point3d(end.X, end.Y, 0), layer, parent, guid, index)
        {
        }

        /// <summary>
        /// Whether p lies within tolerance of either end.
        /// </summary>
        public bool IsEndPoint(double[] p, double tolerance)
        {
            return Pline.IsEndPoint(p, tolerance);
        }

        /// <summary>
        /// The names of the tree nodes at the start, end and a point between of this piece: its
        /// Guid marked _S, _E and _C, as the route searches mark them.
        /// </summary>
        public string GetStartdHandle()
        {
            return Guid + "_S";
        }

        public string GetEndHandle()
        {
            return Guid + "_E";
        }

        public string GetCenterdHandle()
        {
            return Guid + "_C";
        }
    }

    /// <summary>
    /// 同图层、颜色、线型、线宽的管线
    /// </summary>
    public class DPipe
    {
        public string Layer { get; set; }
        public Color Color { get; set; }
        public string Linetype { get; set; }
        public LineWeight LineWeight { get; set; }
        public List<DPline> Pipes { get; set; }

        public DPipe(string layer, Color color, string linetype, LineWeight lineWeight)
        {
            Layer = layer;
            Color = color;
            Linetype = linetype;
            LineWeight = lineWeight;
            Pipes = new List<DPline>();
        }
    }
}
