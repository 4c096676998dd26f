/*
 * Lays out a two-sided route while the user picks its vertices, and tags distribution boxes that a
 * picked vertex falls inside. The jig keeps two shapes in step: the centre path centerPath and the
 * preview polyline in Entity. Sampler only moves currentPoint. setPromptCounter grows both shapes by
 * one step and runs GetMarkEnt at currentPoint. UpdateLine rebuilds the preview outline from two
 * offsets of centerPath, and it only writes to the preview while Entity has exactly twice as many
 * vertices as centerPath has points.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;
using Autodesk.AutoCAD.ApplicationServices;
using System.Collections.Generic;
using Transaction = Autodesk.AutoCAD.DatabaseServices.Transaction;

namespace CADLocation
{
    public partial class PontJig : EntityJig
    {
        /// <summary>
        /// currentPoint starts at the midpoint of the two picked points, and centerPath starts as that
        /// single point. The preview gets the end point and then the begin point, so it starts with 2
        /// vertices for 1 centre point, the 2-to-1 ratio that UpdateLine needs. FeaturePoint keeps only the
        /// X and Y of the begin point.
        /// </summary>
        public PontJig(Database _db, Editor _ed, Point3d _begPoint, Point3d _endPoint, double _lineWidth, double _lineHeight, DBPontResult _dB_PointResult, Scale3d _scale3d, ObjectId _objId, Color _color, string _hightTitle) : base(new Polyline())
        {
            Point3d tempBasePoint = new Point3d(0.5 * (_begPoint.X + _endPoint.X), 0.5 * (_begPoint.Y + _endPoint.Y), 0.5 * (_begPoint.Z + _endPoint.Z));
            currentPoint = tempBasePoint;
            lineWidth = _lineWidth;
            lineHeight = _lineHeight;
            pontResult = _dB_PointResult;
            markScale = _scale3d;
            markBlockId = _objId;
            db = _db;
            ed = _ed;

            double[] featurePoint = new double[2];
            featurePoint[0] = _begPoint.X;
            featurePoint[1] = _begPoint.Y;
            pontResult.FeaturePoint = featurePoint;

            // This single entry is passed unchanged to BlockManager.InsertBlock for every height
            // marker.
            dics = new Dictionary<string, string>();
            dics.Add("垂直", "垂直");

           Point2d _basePt =new Point2d( _begPoint.X, _begPoint.Y);

            Point2d _secondPt = new Point2d(_endPoint.X, _endPoint.Y);

            centerPath = new Point2dCollection();
            centerPath.Add(new Point2d(currentPoint.X, currentPoint.Y));
            #region 初始化多段线
            stepCount = 0;
            markColor = Color.FromRgb(0, 0, 255);//垂直高度标记的颜色都设置为蓝色的

            // This string reaches InsertBlock as its textType argument through InsertHeightMark.
            markType = "CCZA图块识别专用图层";

            ((Polyline)this.Entity).AddVertexAt(0, _secondPt, 0, 0, 0);
            ((Polyline)this.Entity).AddVertexAt(1, _basePt, 0, 0, 0);
            #endregion
        }

        /// <summary>
        /// Asks for one point per drag sample and stores it in currentPoint. Any status other than
        /// OK, such as Esc, cancels the whole jig.
        /// </summary>
        protected override SamplerStatus Sampler(JigPrompts e)
        {
            JigPromptPointOptions jppOptions = new JigPromptPointOptions();
            jppOptions.UserInputControls = (UserInputControls.Accept3dCoordinates
                                          | UserInputControls.NoZeroResponseAccepted
                                            | UserInputControls.NoNegativeResponseAccepted
                                            | UserInputControls.AcceptOtherInputString
                                            );
            jppOptions.Message = "\n请选择下一顶点:";

            PromptPointResult ppr = e.AcquirePoint(jppOptions);
            if (ppr.Status != PromptStatus.OK) return SamplerStatus.Cancel;
            Point3d temptPt = ppr.Value;
            // If the sampled point equals currentPoint, the method returns NoChange, so a pointer that has
            // not moved does not trigger a redraw.
            if (temptPt != currentPoint) currentPoint = temptPt;
            else return SamplerStatus.NoChange;

            return SamplerStatus.OK;
        }

        /// <summary>
        /// 求两线段交点
        /// </summary>
        public void AddCrossPoint(Point2d ptL1, Point2d ptL2, Point2d ptR1, Point2d ptR2,ref Point2dCollection intePoints)
        {
            //显然这两个多段线仅用于判断线是否相交，与其他无关，直接舍弃
            Polyline p = new Polyline();
            // These two polylines only serve as operands for IntersectWith and are never added to
            // the drawing.
            p.AddVertexAt(0, ptL1, 0, 0, 0);
            p.AddVertexAt(1, ptL2, 0, 0, 0);
            Polyline p1 = new Polyline();
            p1.AddVertexAt(0, ptR1, 0, 0, 0);
            p1.AddVertexAt(1, ptR2, 0, 0, 0);
            //新建变量points，顾名思义就是“存放交点的集合”
            Point3dCollection points = new Point3dCollection();
            // The modes are tried from strictest to loosest: first the segments as drawn, then
            // both extended, then only the argument, then only this segment. A later mode runs
            // only while no point has been found.
            p.IntersectWith(p1, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);
            if (points.Count == 0)
                p.IntersectWith(p1, Intersect.ExtendBoth, points, IntPtr.Zero, IntPtr.Zero);
            if (points.Count == 0)
                p.IntersectWith(p1, Intersect.ExtendArgument, points, IntPtr.Zero, IntPtr.Zero);
            if (points.Count == 0)
                //主要从参数上控制 线的长 短，或者接触
                p.IntersectWith(p1, Intersect.ExtendThis, points, IntPtr.Zero, IntPtr.Zero);
            // A point is added only when exactly one intersection exists. Parallel segments give
            // none, and then the caller's collection ends up one point short.
            if (points.Count == 1)
            { 
                Point3d temp = points[0];
                intePoints.Add(new Point2d(temp.X, points[0].Y));
            }
            return;
        }
      
        /// <summary>
        /// 生成偏移直线       
        /// </summary>
        /// <param name="line">原来的直线</param>
        /// <param name="offset">偏移距离</param>
        /// <returns>偏移直线</returns>
        private Polyline OffsetPolyline(Polyline line, double offset)
        {
            // Builds the offset of an open path as a mitred line. The first vertex is the start of
            // the offset first segment. Each inner vertex is where the offset segments on either
            // side of it meet. The last vertex is the end of the offset last segment. A path with
            // fewer than 2 vertices throws at GetPoint2dAt(j + 1).
            var q = new Point2dCollection();
            for (int j = 0; j < line.NumberOfVertices; j++)
            {
                if (j == 0)
                {
                    var ptb = line.GetPoint2dAt(j);
                    var pte = line.GetPoint2dAt(j + 1);

                    var pl = new Polyline();
                    pl.AddVertexAt(0, ptb, 0, 0, 0);
                    pl.AddVertexAt(1, pte, 0, 0, 0);
                    var plist = pl.GetOffsetCurves(offset);
                    pl.Dispose();

                    if (plist.Count > 0)
                    {
                        var p = ((Polyline)plist[0]);
                        var pnt = p.GetPoint2dAt(0);
                        q.Add(pnt);
                        // A single segment needs no corners, so both ends of its offset are the
                        // whole result.
                        if (line.NumberOfVertices == 2)
                        {
                            q.Add(p.GetPoint2dAt(1));
                            CADEntEdit.DisposeExploded(plist);
                            break;
                        }
                    }
                    CADEntEdit.DisposeExploded(plist);
                    continue;
                }
                // Example: for the path (0,0),(10,0),(10,10) at distance 1, the offset lines y=1
                // and x=9 meet at (9,1) on one side, and y=-1 and x=11 meet at (11,-1) on the
                // other.
                var ptb1 = line.GetPoint2dAt(j - 1);
                var ptx = line.GetPoint2dAt(j);
                var pte1 = line.GetPoint2dAt(j + 1);

                var plb = new Polyline();
                plb.AddVertexAt(0, ptb1, 0, 0, 0);
                plb.AddVertexAt(1, ptx, 0, 0, 0);
                var pl1 = new Polyline();
                pl1.AddVertexAt(0, ptx, 0, 0, 0);
                pl1.AddVertexAt(1, pte1, 0, 0, 0);

                var p1list = plb.GetOffsetCurves(offset);
                var p2list = pl1.GetOffsetCurves(offset);
                plb.Dispose();
                pl1.Dispose();

                if (p1list.Count > 0 && p2list.Count > 0)
                {
                    var p1 = ((Polyline)p1list[0]);
                    var ppt1 = p1.GetPoint2dAt(0);
                    var ppt2 = p1.GetPoint2dAt(1);

                    var p2 = ((Polyline)p2list[0]);
                    var ppt3 = p2.GetPoint2dAt(0);
                    var ppt4 = p2.GetPoint2dAt(1);
                    CADEntEdit.DisposeExploded(p1list);
                    CADEntEdit.DisposeExploded(p2list);

                    AddCrossPoint(ppt1, ppt2, ppt3, ppt4, ref q);
                    
                    // At the second-to-last vertex the following segment is the last one, so its
                    // offset end closes the result and the loop stops before j reaches the last
                    // index.
                    if (j == line.NumberOfVertices - 2)
                    {
                        q.Add(ppt4);
                        break;
                    }
                }
                else
                {
                    CADEntEdit.DisposeExploded(p1list);
                    CADEntEdit.DisposeExploded(p2list);
                }
            }
            // The result has one vertex per collected point, so a missing intersection makes it
            // shorter than the input path.
            var pl2 = new Polyline();
            for (int i1 = 0; i1 < q.Count; i1++)
            {
                pl2.AddVertexAt(i1, q[i1], 0, 0, 0);
            }
            return pl2;
        }

        /// <summary>
        /// Rebuilds the preview as two parallel sides, each lineWidth/2 from the centre path
        /// centerPath, which makes the full route width lineWidth. It returns false when an offset
        /// fails or throws, and in that case the preview is left as it was.
        /// </summary>
        public bool UpdateLine()
        {
            try
            {
                var p = new Point2dCollection();
                int Num = ((Polyline)this.Entity).NumberOfVertices;
                var l = new Polyline();
                for (int i = 0; i < this.centerPath.Count; i++)
                {
                    l.AddVertexAt(i, this.centerPath[i], 0, 0, 0);
                }

                // The first side is appended in path order.
                var lo = OffsetPolyline(l, -lineWidth / 2);
                if (lo == null)
                {
                    p.Clear();
                    return false;
                }
                int num = lo.NumberOfVertices;
                for (int i = 0; i < num; i++)
                {
                    var pt = lo.GetPoint2dAt(i);
                    p.Add(pt);
                }

                var lO = OffsetPolyline(l, lineWidth / 2);

                if (lO == null)
                {
                    p.Clear();
                    return false;
                }
                num = lO.NumberOfVertices;
                for (int i = 0; i < num; i++)
                {
                    // Inserting each point at index 0 puts the second side in reverse before the
                    // first. For a centre path of A,B, the result is B'',A'',A',B', so the outline
                    // runs back along one side and then out along the other.
                    p.Insert(0, lO.GetPoint2dAt(i));
                }
                // The preview is only overwritten when its vertex count matches. When a point is
                // missing, for example from parallel segments in AddCrossPoint, it silently keeps the old
                // shape.
                if (Num == p.Count)
                {
                    for (int i = 0; i < p.Count; i++)
                    {
                        ((Polyline)this.Entity).SetPointAt(i, p[i]);
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                // One case that lands here is a one-point centerPath, where OffsetPolyline throws at
                // GetPoint2dAt(1).
                return false;
            }
        }

        /// <summary>
        /// Fixes the current step. It copies the last preview vertex onto the end and the first
        /// onto the front, and repeats the last centre point, so the new step starts on the old
        /// one. Each call adds two preview vertices for one centre point, which keeps the 2-to-1
        /// ratio. It then checks currentPoint against distribution boxes.
        /// </summary>
        public void setPromptCounter(int _counter)
        {
            stepCount = _counter;
            Polyline pl = this.Entity as Polyline;
            int num = pl.NumberOfVertices;
            Point2d pt1 = pl.GetPoint2dAt(num - 1);
            Point2d pt2 = pl.GetPoint2dAt(0);
            pl.AddVertexAt(num, pt1, 0, 0, 0);
            pl.AddVertexAt(0, pt2, 0, 0, 0);
            // The repeated centre point pairs with the two copied end vertices. RemoveLastVertices
            // undoes all three together.
            this.centerPath.Add(this.centerPath[centerPath.Count - 1]);
            this.GetMarkEnt();
        }

        /// <summary>
        /// Finds entities by the 图元类型标记 extended data, using points built from currentPoint and
        /// lineHeight. It keeps block references whose data is exactly the one value 配电箱, and picks
        /// the one with the smallest GetBlockDistance value from currentPoint. If currentPoint lies
        /// inside that block's XY bounds, bounds included, and the block has no marker yet, it
        /// inserts one.
        /// </summary>
        public void GetMarkEnt()
        {
            string xDataName = "图元类型标记";
            Point3dCollection pts = BasicMethod.ExtendPoint(currentPoint, lineHeight);
            ObjectId[] markEntIds = SelectionHelp.SelectXDataEntIds(xDataName, ed, db, pts);
            List<BlockReference> spci = new List<BlockReference>();
            using (var readTran = db.StartTransaction())
            {
            if (markEntIds != null)
            {
                using (var tran = db.StartTransaction())
                {
                    foreach (var markEntId in markEntIds)
                    {
                        var ent = markEntId.GetObject(OpenMode.ForRead);
                        var xList = xDataName.GetXData(ent);
                        if (xList != null)
                        {
                            if (xList.Count == 1 && xList[0] == "配电箱")
                            {
                                if (ent is BlockReference)
                                {
                                    spci.Add(ent as BlockReference);
                                }
                            }
                        }
                    }
                    tran.Commit();
                }
            }
            if(spci.Count>0)
            {
                // Any candidate whose GetBlockDistance value is 100000000 or more is never chosen.
                double length = 100000000;
                BlockReference minspci = null;
                foreach (var item in spci)
                {
                    double temp = GetBlockDistance(item, currentPoint);
                    if(temp<length)
                    {
                        length = temp;
                        minspci = item;
                    }

                    
                }
                if (minspci != null)
                {
                    var bound = minspci.Bounds;
                    if (bound != null)
                    {
                        var maxPt = minspci.Bounds.Value.MaxPoint.ToArray();
                        var minPt = minspci.Bounds.Value.MinPoint.ToArray();
                        if (currentPoint.X <= maxPt[0] && currentPoint.Y <= maxPt[1] && currentPoint.X >= minPt[0] && currentPoint.Y >= minPt[1])
                        {
                            List<string> xLis = "垂直高度标记".GetXData(minspci);
                            // A box that already holds a marker handle is skipped, so each box
                            // gets at most one marker, however many vertices fall inside it.
                            if (xLis == null || xLis.Count == 0)//没有赋值标记的情况下                            
                            {
                                double num = 1.5;
                                string markId = InsertHeightMark(markBlockId, currentPoint, markScale,dics, num, markType, markColor);
                                if (string.IsNullOrEmpty(markId) == false)
                                {
                                    using (var tran = this.db.StartTransaction())
                                    {
                                        "垂直高度标记".SetXData(minspci.Id.GetObject(OpenMode.ForWrite), markId);
                                        // The box now stores the marker's handle string, and the
                                        // same handle is added to Height_Handles.
                                        tran.Commit();
                                    };
                                    pontResult.Height_Handles.Add(markId);
                                }
                            }
                        }
                    }
                }
            }
            readTran.Commit();
            }

        }

        //执行和快速插入图块和文字
        private string InsertHeightMark(ObjectId objId, Point3d point, Scale3d scale3D, Dictionary<string, string> dics, double num, string textType, Color _color)
        {
            // Inserts the marker in its own committed transaction and returns its handle as a
            // string. It also counts the insert under the key num in HeightCount. A null block
            // reference ends in an exception that passes up through GetMarkEnt to the caller of
            // setPromptCounter.
            string handle = null;
            try
            {
                Autodesk.AutoCAD.DatabaseServices.BlockReference blockReferenc = null;
                using (var tran = db.StartTransaction())
                {
                    blockReferenc = BlockManager.InsertBlock(tran, db, objId, point, scale3D, dics, textType, _color);
                    tran.Commit();
                }
                if (blockReferenc != null)
                {
                    handle = blockReferenc.Handle.ToString();
                    // A key is created at 0 the first time it is used, so the first marker for a
                    // key leaves its count at 1.
                    if (!pontResult.HeightCount.ContainsKey(num))
                    {
                        pontResult.HeightCount.Add(num, 0);
                    }
                    pontResult.HeightCount[num] = pontResult.HeightCount[num] + 1;
                }
                else
                {
                    throw new System.Exception("垂直点计算有误");
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return handle;
        }

        /// <summary>
        /// Returns the preview polyline that the jig draws.
        /// </summary>
        public Entity GetEntity()
        {
            return this.Entity;
        }

        /// <summary>
        /// Removes the preview's first and last vertices and the last centre point. This undoes the
        /// vertex growth of one setPromptCounter call. Markers and HeightCount are left as they
        /// are.
        /// </summary>
        internal void RemoveLastVertices()
        {
            var ent = this.Entity;
            if (ent is Polyline pLine)
            {
                pLine.RemoveVertexAt(pLine.NumberOfVertices - 1);
                pLine.RemoveVertexAt(0);
                this.centerPath.RemoveAt(this.centerPath.Count - 1);
            }
        }
        /// <summary>
        /// Returns the jig's own centre-path collection, so any change a caller makes to it also
        /// changes what UpdateLine offsets.
        /// </summary>
        internal Point2dCollection GetPoints()
        {
            return this.centerPath;
        }


    }

    }
