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

        public DPline(Line line)
        {
            Pline = new Line(line.StartPoint, line.EndPoint);
            Layer = line.Layer;
            Parent = Guid = line.Handle.ToString();
        }

        /// <summary>
        /// A polyline of two vertices, from its first to its last point.
        /// </summary>
        public DPline(Polyline pline)
        {
            Pline = new Line(pline.StartPoint, pline.EndPoint);
            Layer = pline.Layer;
            Parent = Guid = pline.Handle.ToString();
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
        /// The handle of the node at the start of this piece: the entity's own.
        /// </summary>
        public string GetStartdHandle()
        {
            return Parent;
        }

        public string GetEndHandle()
        {
            return Parent;
        }

        public string GetCenterdHandle()
        {
            return Parent;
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
