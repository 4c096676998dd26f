/*
 * Builds and holds small pipe trees. ClosePipe turns an open or blocked pipe into a two-node
 * PipeStruct rooted at the chosen end, and PipeResult pairs a tree with a line.
 */
using Autodesk.AutoCAD.Geometry;
using System;

namespace CADLocation
{
    /// <summary>
    /// 存在管线关系的敞开，封堵节点结构
    /// </summary>
    public class ClosePipe
    {
        /// <summary>
        /// 封堵或者敞开管线
        /// </summary>
        public DPline Pipe { get; set; }
        /// <summary>
        /// 连通管线
        /// </summary>
        public PipeStruct pipestruct { get; set; }
        /// <summary>
        /// 是否为起点
        /// </summary>
        public bool Start { get; set; }
        public double Length { get; set; }
        /// <summary>
        /// Requires pipe and its Pline to be set. The root node sits at the chosen end and the
        /// child at the other end, each keyed by the pipe Guid plus "_S" or "_E". For Guid A1 with
        /// start true, the root is A1_S at the start point and its child is A1_E.
        /// </summary>
        public ClosePipe(DPline pipe, double len, bool start)
        {
            Pipe = pipe;
            Length = len;
            Start = start;
            if (Start)
            {
                pipestruct = new PipeStruct(Pipe.Pline.StartPoint, true, Pipe.Guid + "_S",0);
                pipestruct.AddSon(Pipe.Pline.EndPoint, false, Pipe.Guid + "_E");
            }
            else
            {
                pipestruct = new PipeStruct(Pipe.Pline.EndPoint, false, Pipe.Guid + "_E",0);
                pipestruct.AddSon(Pipe.Pline.StartPoint, true, Pipe.Guid + "_S");
            }
        }
    }

    /// <summary>
    /// 管线树结构
    /// </summary>
    [Serializable]
    public class PipeResult
    {
        /// <summary>
        /// Both members start as new empty objects rather than null.
        /// </summary>
        public PipeResult()
        {
            Tree = new PipeStruct();
            Pline = new DPline();
        }
        public PipeStruct Tree { get; set; }
        public DPline Pline { get; set; }
    }
}
