/*
 * Holds the per-floor outcome of a check and the pipe records it is built from. Result keeps a
 * floor's two elevations and its name as text, plus lists of gap, crossing and water-source points
 * and the pipes passed on two layers. Each list is null until its Add method stores the caller's
 * list by reference, replacing any earlier one. Next wraps one polyline as a pipe with optional
 * start and end connections, and each connection is a PointConn that pairs a point with a minimum
 * length. LNext and CrossResult are plain holders for intermediate matches between polylines and
 * points.
 */
using System;
using System.Collections.Generic;
using CADLocation;
using DetectedCollection;
namespace DetectedCollection
{
    /// <summary>
    /// 检测结果转换类
    /// </summary>
    [Serializable]
    public class Result
    {
        /// <summary>
        /// 上口标高
        /// </summary>
        public string layerHeight { get; set; }
        /// <summary>
        /// 下口标高
        /// </summary>
        public string layerDownHeight { get; set; }
        /// <summary>
        /// 图层名称
        /// </summary>
        public string layerName { get; set; }
        /// <summary>
        /// No result lists are created here; they remain null until set.
        /// </summary>
        public Result(string layerHeight,string layerDownHeight,string layername)
        {
            this.layerName = layername;
            this.layerHeight = layerHeight;
            this.layerDownHeight = layerDownHeight;
        }
        
        /// <summary>
        /// 极限/连接的结果返回
        /// </summary>
        public List<DefinePoint> GapResult { get; private set; }
        /// <summary>
        /// 穿越/跳过的结果返回
        /// </summary>
        public List<DefinePoint> PontResult { get; private set; }
        /// <summary>
        /// 穿越水源的结果
        /// </summary>
        public List<DefinePoint> WellResult { get; private set; }
        /// <summary>
        /// 通过的第一图层管线
        /// </summary>
        public List<Next> FirstPipes { get; private set; }
        /// <summary>
        /// 通过的第二图层管线
        /// </summary>
        public List<Next> SeconsPipes { get; private set; }
        /// <summary>
        /// 添加结果
        /// </summary>
        /// <param name="GapResult">极限/连接的结果返回集合</param>
        public void AddGap(List<DefinePoint> GapResult)
        {
            // The list is stored, not copied, so later changes made through the caller's reference
            // also appear in this Result.
            this.GapResult = GapResult;
        }
       /// <summary>
       /// 添加结果
       /// </summary>
       /// <param name="PontResult">穿越/跳过的结果返回集合</param>
        public void AddPont(List<DefinePoint> PontResult)
        {
            this.PontResult = PontResult;
        }
        /// <summary>
        /// 添加结果
        /// </summary>
        /// <param name="WellResult">穿越水源的结果集合</param>
        public void AddWell(List<DefinePoint> WellResult)
        {
            this.WellResult = WellResult;
        }
        /// <summary>
        /// 添加第一图层管线
        /// </summary>
        /// <param name="pipes">通过的第一图层管线集合</param>
        public void AddFirstPipes(List<Next> pipes)
        {
            this.FirstPipes = pipes;
        }
        /// <summary>
        /// 添加第二图层管线
        /// </summary>
        /// <param name="pipes">通过的第二图层管线集合</param>
        public void AddSecondPipes(List<Next> pipes)
        {
            this.SeconsPipes = pipes;
        }
        /// <summary>
        /// 添加结果
        /// </summary>
        /// <param name="gaps">跳过的结果集合</param>
        /// <param name="ponts">穿越的结果集合</param>
        public void AddGapAndPont(List<DefinePoint> gaps, List<DefinePoint> ponts)
        { 
            // Replaces both lists together; passing null for either clears it.
            this.GapResult = gaps;
            this.PontResult = ponts;
        }
        /// <summary>
        /// 设置图层标高和下口标高
        /// </summary>
        /// <param name="height">标高</param>
        /// <param name="downHeight">下口标高</param>
        public void SetHeightAndDownHeight(string height,string downHeight)
        {
            // Overwrites the elevations given at construction; the name is left as it was.
            this.layerHeight = height;
            this.layerDownHeight = downHeight;
        }
    }
    [Serializable]
    public class Next
    {
        /// <summary>
        /// 原管线
        /// </summary>
        public DefinePipeLine pipe { get;private set; }
       
        /// <summary>
        /// 起点连接点
        /// </summary>
        public PointConn startPt { get; private set; }
        /// <summary>
        /// 终点连接点
        /// </summary>
        public PointConn endPt { get; private set; }
        public Next(DefinePolyline pline)
        {
            // startPt and endPt stay null until a Set method runs, so null means that end has no
            // connection yet.
            this.pipe = new DefinePipeLine(pline);
        }
        public void SetStartPt(double length, DefinePoint point)
        {
            this.startPt = new PointConn( point, length);
        }
        public void SetStartPt(double length,double[] point)
        {
            // The array overloads wrap the coordinates in a new DefinePoint whose handle is empty.
            this.startPt = new PointConn(point, length);
        }
        public void SetEndPt(double Length, DefinePoint point)
        {
            this.endPt = new PointConn(point, Length);
        }
        public void SetEndPt(double Length,double[] point)
        {
            this.endPt = new PointConn(point, Length);
        }
        public void ClearEndPt()
        {
            // Couple.Update calls these clear methods on the Next it displaces, which drops that
            // end's connection.
            this.endPt = null;
        }
        public void ClearStartPt()
        {
            this.startPt = null;
        }
    }
    [Serializable]
    public class PointConn
    {
        /// <summary>
        /// 连接点
        /// </summary>
        public DefinePoint point { get; private set; }
        /// <summary>
        /// 连接限制条件
        /// </summary>
        public double minLength { get; private set; }

        public PointConn(DefinePoint point, double length)

        {
            this.point = point;
            this.minLength =length;
        }
        /// <summary>
        /// Leaves point null, so only the length limit is recorded.
        /// </summary>
        public PointConn(double length)
        {
            this.minLength = length;
        }
        public PointConn(double[]point,double length)
        { 
            this.point= new DefinePoint(point,"");
            this.minLength = length;
        }
        public void SetMinLength(double length)
        {
            // Changes the limit while keeping the same point.
            this.minLength = length;
        }
    }
    public class LNext
    {
        /// <summary>
        /// Properties are set once in the constructor and cannot be reassigned from outside; the
        /// lists are kept by reference.
        /// </summary>
        public DefinePolyline pline { get; private set; }
        public DefinePoint point { get; private set; }
        public List<DefinePoint> points { get; private set; }
        public List<DefinePolyline> plines { get; private set; }
        public LNext(DefinePolyline pline, DefinePoint point, List<DefinePolyline> plines, List<DefinePoint> points)
        {
            this.pline = pline;
            this.points = points;
            this.point = point;
            this.plines = plines;
        }
    }
    public class CrossResult
    {
        public List<DefinePoint> points { get; set; }
        public List<Next> nexts { get; set; }
        public DefinePolyline pont { get; set; }
        public DefinePolyline gap { get; set; }
        public DefinePoint crossPoint { get; set; }
        public double[] cross { get; set; }
        /// <summary>
        /// Every argument is optional. Any argument left out or passed as null leaves its property
        /// null, and callers can assign properties later because the setters are public.
        /// </summary>
        public CrossResult(List<DefinePoint> points = null, DefinePolyline pont = null, DefinePolyline gap = null, double[] cross = null, List<Next> nexts = null, DefinePoint crossPoint = null)
        {
            if (points != null)
                this.points = points;
            if (pont != null)
                this.pont = pont;
            if (gap != null)
                this.gap = gap;
            if (cross != null)
                this.cross = cross;
            if (nexts != null)
                this.nexts = nexts;
            if (crossPoint != null)
                this.crossPoint = crossPoint;
        }
    }
}
