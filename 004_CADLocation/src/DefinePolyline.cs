/*
 * The line data of one floor as the pipe searches of DetectedCollection read it: segments with
 * their end points and entity handle (DefinePolyline), pipe segments that can tell which of their
 * ends a point meets (DefinePipeLine), the pipes of one layer, colour and line weight
 * (DefinePipeLines), and the floor itself with its outline box, ponts, gaps, pipes, cross points,
 * gap borders and blocks (LayerData).
 */
using System;
using System.Collections.Generic;

namespace CADLocation
{
    /// <summary>
    /// 线段
    /// </summary>
    [Serializable]
    public class DefinePolyline
    {
        public DefinePoint StartPoint { get; set; }
        public DefinePoint EndPoint { get; set; }
        /// <summary>
        /// 实体句柄
        /// </summary>
        public string Handle { get; set; }
        public string Layer { get; set; }
    }

    /// <summary>
    /// 配管
    /// </summary>
    [Serializable]
    public class DefinePipeLine : DefinePolyline
    {
        /// <summary>
        /// Told apart from other pieces of the same entity by this together with Handle.
        /// </summary>
        public string guid { get; set; }

        public DefinePipeLine()
        {
        }

        /// <summary>
        /// A copy of the segment; a pipe keeps its guid.
        /// </summary>
        public DefinePipeLine(DefinePolyline pline)
        {
            StartPoint = pline.StartPoint;
            EndPoint = pline.EndPoint;
            Handle = pline.Handle;
            Layer = pline.Layer;
            guid = (pline as DefinePipeLine)?.guid;
        }

        /// <summary>
        /// Which end of the pipe lies within scale * tolerance of point: DOUBLE when both do,
        /// empty when neither.
        /// </summary>
        public UsePoint IsCoincideOfPoint(DefinePoint point, double scale, double tolerance)
        {
            double limit = scale * tolerance;
            bool start = point.DistanceToOther(StartPoint) < limit;
            bool end = point.DistanceToOther(EndPoint) < limit;
            if (start && end) return UsePoint.DOUBLE;
            if (start) return UsePoint.START;
            if (end) return UsePoint.END;
            return UsePoint.empty;
        }

        /// <summary>
        /// The nearer end within scale * tolerance of point, when it is nearer than length; length
        /// then takes its distance. Otherwise empty, and length is left as it was.
        /// </summary>
        public UsePoint IsCoincideOfPoint(DefinePoint point, double scale, double tolerance, ref double length)
        {
            double limit = Math.Min(scale * tolerance, length);
            double toStart = point.DistanceToOther(StartPoint);
            double toEnd = point.DistanceToOther(EndPoint);
            if (toStart <= toEnd && toStart < limit)
            {
                length = toStart;
                return UsePoint.StartPoint;
            }
            if (toEnd < toStart && toEnd < limit)
            {
                length = toEnd;
                return UsePoint.EndPoint;
            }
            return UsePoint.empty;
        }
    }

    /// <summary>
    /// 同图层、颜色、线宽的配管
    /// </summary>
    [Serializable]
    public class DefinePipeLines
    {
        public string Layer { get; set; }
        /// <summary>
        /// R, G, B
        /// </summary>
        public int[] LineColor { get; set; }
        public string LineWeight { get; set; }
        public List<DefinePipeLine> Pipes { get; set; }
    }

    /// <summary>
    /// 楼层数据
    /// </summary>
    public class LayerData
    {
        public string LayerName { get; set; }
        public string LayerHeight { get; set; }
        public string DownHeight { get; set; }
        /// <summary>
        /// 楼层外框的最小点、最大点
        /// </summary>
        public double[] MinPt { get; set; }
        public double[] MaxPt { get; set; }
        public List<DefinePolyline> pline_Pont { get; set; }
        public List<DefinePolyline> pline_Gap { get; set; }
        public List<DefinePipeLines> pline_Pipes { get; set; }
        public List<DefinePoint> crossPoints { get; set; }
        public List<GapBorder> borders { get; set; }
        public List<DefineBlock> block { get; set; }
    }
}
