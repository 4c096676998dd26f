/*
 * Records what detection found for each layer and how whole pipes are rebuilt from segment trees.
 * A Result holds one layer's name, handle, levels and grade, its GapResult, PontResult and
 * WellResult point lists, and two Pipe references. A DetectedResult pairs a base-layer Result with
 * the other layers' Results and two connection types. Pipe.GetRealPipe turns its stored PipeStruct
 * into RealPipe records. PointConn tracks the best connection point seen so far. LNext and FNext
 * carry a line together with neighbouring lines and points.
 */
using System;
using System.Collections.Generic;

namespace CADLocation
{
    /// <summary>
    /// Coor holds coordinates as one flat list of doubles, not as point objects.
    /// </summary>
    [Serializable]
    public class RealPipe
    {
        //最远端管线图层句柄
        public string LineHandle { get; set; }
        //符合限度管线图层句柄
        public string Handle { get; set; }
        //从最远端管线到这条符合限度管线所经过的节点坐标
        public List<double> Coor { get; set; }
    }
    [Serializable]
    public class DetectedResult
    {
        //基准图层
        public Result BasicLayer { get; set; }
        //直径类型

        public string type { get; set; }
        //直径类型(转出)
        public ConnectionType typefirst { get; set; }
        //直径类型(转入)
        public ConnectionType typesecond { get; set; }
        //其他图层
        public List<Result> OtherLayers { get; set; }

        /// <summary>
        /// The kinds of the route's two ends; the layers are set afterwards.
        /// </summary>
        public DetectedResult(ConnectionType first, ConnectionType second)
        {
            typefirst = first;
            typesecond = second;
        }
    }
    [Serializable]
    public class Pipe
    {
        public PipeStruct Piperesult { get; set; }
        public PipeStruct Node { get; set; }
        public string Handle { get; set; }
        public Pipe()
        {
        }
        public Pipe(PipeStruct piperesult, PipeStruct node, string handle)
        {
            Piperesult = piperesult;
            Node = node;
            Handle = handle;
        }
        /// <summary>
        /// 获取真实的管线（不是线段）组合
        /// </summary>
        public List<RealPipe> GetRealPipe(Dictionary<string, List<string>> dict, bool flag)
        {
            List<RealPipe> result;
            // With no tree the result is null. Otherwise the overload depends on what is set: with
            // no Handle only dict and flag are passed, Handle with Node passes both, and Handle
            // alone passes just the handle.
            if (Piperesult == null)
            {
                result = null;
            }
            else
            {
                // Combine2RealLine is called on what Copy returns, not on Piperesult itself.
                PipeStruct str = Piperesult.Copy();
                bool flag2 = string.IsNullOrEmpty(Handle);
                if (flag2)
                {
                    result = str.Combine2RealLine(dict, flag);
                }
                else
                {
                    bool flag3 = Node != null;
                    if (flag3)
                    {
                        result = str.Combine2RealLine(Node, Handle, dict, flag);
                    }
                    else
                    {
                        result = str.Combine2RealLine(Handle, dict, flag);
                    }
                }
            }
            return result;
        }
    }
    [Serializable]
    public class Result
    {
        public double grade //图层评级计算结果
        {
            get;set;
        }
        //管线结果
        public string docGuid { get; set; } //管线图纸guid
        public string layerHeight { get; set; }    //拓扑图层高程
        public string layerDownHeight { get; set; }//消失图层高程 
        public string layerName { get; set; }    //获取管线图层名
        public string handle { get; set; }   //获取管线句柄
        /// <summary>
        /// The argument order differs from the property order: height, handle, down height, layer
        /// name, document guid. The point lists and pipes stay null until they are set.
        /// </summary>
        public Result(string height, string handle, string downheight, string name, string docguid)
        {
            this.layerName = name;
            this.handle = handle;
            this.layerHeight = height;
            this.layerDownHeight = downheight;
            this.docGuid = docguid;
        }
        //连接类型
        public List<DefinePoint> GapResult { get; private set; }

        public List<DefinePoint> PontResult { get; private set; }

        public List<DefinePoint> WellResult { get; private set; }

        public Pipe FirstPipes { get; set; }

        public Pipe SeconsPipes { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Each Add method replaces the list rather than appending to it. The caller's list is kept
        /// by reference, so later changes to it show here.
        /// </summary>
        public void AddGap(List<DefinePoint> defines)
        {
            this.GapResult = defines;
        }

        public void AddPont(List<DefinePoint> defines)
        {
            this.PontResult = defines;
        }

        public void AddWell(List<DefinePoint> defines)
        {
            this.WellResult = defines;
        }

        /// <summary>
        /// A route through a gap and a pont: both lists at once.
        /// </summary>
        public void AddGapAndPont(List<DefinePoint> gap, List<DefinePoint> pont)
        {
            this.GapResult = gap;
            this.PontResult = pont;
        }

        /// <summary>
        /// The counterpart of AddSecondPipes for FirstPipes.
        /// </summary>
        public void AddFirstPipes(PipeStruct piperesult, PipeStruct node, string handle)
        {
            this.FirstPipes = new Pipe(piperesult, node, handle);
        }

        /// <summary>
        /// Only SeconsPipes is filled here; FirstPipes is set through its property.
        /// </summary>
        public void AddSecondPipes(PipeStruct piperesult, PipeStruct node, string handle)
        {
            {
                PipeStruct node2 = node;
                PipeStruct piperesult2 = piperesult;
                Pipe pipes = new Pipe { Piperesult = piperesult2, Node = node2, Handle = handle };
                this.SeconsPipes = pipes;
            }
            
        }

        /// <summary>
        /// Overwrites both levels, null included.
        /// </summary>
        public void SetHeightAndDownHeight(string height, string down)
        {
            this.layerHeight = height;
            {
                this.layerDownHeight = down;
            }
        }

        public void SetType(string type)
        {
            this.Type = type;
        }
    }
    /// <summary>
    /// Holds the best connection point found so far and its distance. UpdateConn swaps in a new
    /// candidate whole, and SetMinLength changes only the distance.
    /// </summary>
    [Serializable]
    public class PointConn
    {
        public DefinePoint point { get; private set; }
        public ConnectType type { get; private set; }
        public double minLength { get; private set; }
        public PointConn(DefinePoint p, double len, ConnectType ty)
        {
            this.type = ty;
            this.point = p;
            {
                double minLength3 = len;
                this.minLength = minLength3;
            }
            
        }
        public PointConn(Autodesk.AutoCAD.Geometry.Point3d p, string handle, double len, ConnectType ty)
            : this(new DefinePoint(p, handle), len, ty)
        {
        }
        public void SetMinLength(double len)
        {
            this.minLength = len;
        }

        public void UpdateConn(DefinePoint p, double len, ConnectType ty)
        {
            this.type = ty;
            this.point = p;
            this.minLength = len;
        }
    }
    public partial class LNext
    {
        public DPline pline { get; private set; }

        public List<DPline> plines { get; private set; }

        public Autodesk.AutoCAD.Geometry.Point3d point { get; private set; }

        public List<Autodesk.AutoCAD.Geometry.Point3d> points { get; private set; }
        /// <summary>
        /// Stores the line, a point, the lines next to it and a list of 3D points.
        /// </summary>
        public LNext(DPline line, Autodesk.AutoCAD.Geometry.Point3d point, List<DPline> plines, List<Autodesk.AutoCAD.Geometry.Point3d> pts)
        {
            this.pline = line;
            this.points = pts;
            {
                this.point = point;
                this.plines = plines;
            }
        }
    }
    public partial class FNext
    {
        public DPline pline { get; private set; }

        public List<DefinePoint> points { get; private set; }

        public List<DPline> plines { get; private set; }

        public Autodesk.AutoCAD.Geometry.Point3d point { get; private set; }

        /// <summary>
        /// Same shape as LNext, except that the points are DefinePoint values instead of Point3d.
        /// </summary>
        public FNext(DPline line, Autodesk.AutoCAD.Geometry.Point3d point, List<DPline> plines, List<DefinePoint> pts)
        {
            this.pline = line;
            this.points = pts;
            {
                this.point = point;
                this.plines = plines;
            }
        }
    }
}
