/*
 * Builds a tree of PipeStruct nodes by tracing pipes outward from a route segment. GetBlock looks
 * for a block around the segment's end and binds it. GetBlockPipe then follows the pipes that
 * leave that block, and GetCrossPipe or DisPulisSubstraction split or link pipes that the segment
 * crosses or touches. Every new pipe pair is fed back into GetBlock, so the tracing is recursive.
 * All of this consumes the shared static lists SubClass.Blocks and SubClass.Pipes, and removing a
 * block or pipe once bound is what keeps the recursion from revisiting it. GetLstPaths stands
 * apart: it runs a depth-first search over plain lines and lists every simple path between two
 * points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    public partial class CrucialClac
    {
        /// <summary>
        /// Both imports use the Cdecl convention, where the caller pops the arguments, so these
        /// signatures must match the native exports exactly.
        /// </summary>
        [DllImport("wgMinBound.arx", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?disToEnts@@YANQEAPEAXHPEAVAcDbCurve@@AEA_N@Z",
            CharSet = CharSet.Auto)]
        private static extern double disToEnts(IntPtr[] entList, int n, IntPtr curveIn, out bool bOut);
        [DllImport("accore.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedCmd",
            CharSet = CharSet.Auto)]
        private static extern int acedCmd(IntPtr rbp);

        /// <summary>
        /// 获取绑定点
        /// </summary>
        /// <param name="m_Start"></param>
        /// <param name="m_End"></param>
        public static void GetBlock(PipeStruct m_Start, PipeStruct m_End)
        {
            // All distances scale with SubClass.Check. With Check = 1, dis is 1000 and the block
            // search radius below starts at 50.
            double dis = SubClass.Check * 1000;
            double ratio = 0.2;
            // The body always ends in a return or a break on its first pass, so it runs only once.
            while (true)
            {
                DefineBlock tempBlock = null;
                BlockReference tempBlockRef = null;
                // Starts at 50 * Check and shrinks to each accepted distance, so the scan keeps
                // the block nearest the segment. Because the test uses <=, a later block at an
                // equal distance replaces an earlier one.
                double blockDis = 50 * SubClass.Check;
                if (SubClass.Blocks != null)
                {
                    for (int i = 0; i < SubClass.Blocks.Count; i++)
                    {
                        DefineBlock block = SubClass.Blocks[i];
                        // Only blocks that contain the segment's end point are candidates.
                        if (WMMath.IsContainer(block, m_End.Self))
                        {
                            // Z is dropped so that the block distance is measured in the XY plane.
                            var line = new Line(new Point3d(m_Start.Self.X, m_Start.Self.Y, 0), new Point3d(m_End.Self.X, m_End.Self.Y, 0));
                            var blockRef = block.ID.GetObject(OpenMode.ForRead) as BlockReference;
                            try
                            {
                                // The current best distance is passed in as the bound, and the
                                // returned distance is accepted only if it does not exceed it.
                                var disParss = WMMath.GetDistance(blockRef, line, blockDis);
                                if (disParss <= blockDis)
                                {
                                    blockDis = disParss;
                                    tempBlock = block;
                                    tempBlockRef = blockRef;
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
                if (tempBlock != null)
                {
                    if (SubClass.Continue)
                    {
                        SubClass.Continue = false;
                    }
                    // Removing the block means it can be bound to only one pipe end, and the
                    // recursion through GetBlockPipe cannot pick it again.
                    SubClass.Blocks.Remove(tempBlock);
                    // A block on this marker layer is not made a node; the pair goes to TraceEnd with
                    // three times the base distance instead.
                    if (tempBlock.layer != "CCZA图元标记图层")
                    {
                        // The end node's connection moves to the block centre with length 0 and
                        // takes the block's handle and height.
                        m_End.SetConn(new DefinePoint(tempBlock.center, tempBlock.handle), 0, ConnectType.Block);
                        m_End.BlockHandle = tempBlock.handle;
                        m_End.Height = tempBlock.height;
                        m_End.IsBlockNode = true;
                        // Pipes leaving this block are traced before crossings on the segment, so
                        // they leave SubClass.Pipes first.
                        GetBlockPipe(tempBlock, tempBlockRef, m_End.BlockHandle, m_End.Height, m_End.Conn.point, m_End);
                        // A segment that runs from one block to another is complete, so no
                        // crossing search is done.
                        if (m_Start.IsBlockNode && m_End.IsBlockNode) return;
                        GetCrossPipe(m_Start, m_End, dis, ratio);
                    }

                    else
                    {
                        TraceEnd(m_Start, m_End, dis * 3);
                    }
                    return;
                }
                else
                {
                    // When no block contains the end, GetPont handles the pair with the same
                    // distance and ratio.
                    GetPont(m_Start, m_End, dis, ratio);
                    break;
                }
            }
        }

        /// <summary>
        /// Takes every pipe with an end inside the block that lies within 50 * Check of the block
        /// reference and removes it from SubClass.Pipes. Each such pipe is hung under attach as a
        /// two-node chain, and each chain is then traced onward from its far end through GetBlock.
        /// </summary>
        static void GetBlockPipe(DefineBlock tempBlock, BlockReference blockRef, string handle, string height, DefinePoint blockConn, PipeStruct attach)
        {
            var minBound = 0.1;
            var dis = SubClass.Check * 1000;
            var pipeRadius = 50 * SubClass.Check;
            while (true)
            {
                // 0.1 * 1000 * Check * 0.2 gives 20 * Check. With Check = 1, the bound handed to
                // GetDistance is 20, while acceptance below uses pipeRadius of 50.
                var blockbonrd = minBound * dis * 0.2;
                var newPipecade = new List<PipeStruct>();
                var newPipecade1 = new List<PipeStruct>();
                for (int pipeIndex = 0; pipeIndex < SubClass.Pipes.Count; pipeIndex++)
                {
                    var pipe = SubClass.Pipes[pipeIndex];
                    if (WMMath.IsContainer(tempBlock, pipe.Pline.StartPoint) ||
                        WMMath.IsContainer(tempBlock, pipe.Pline.EndPoint))
                    {
                        try
                        {
                            bool isPipeOver = false;
                            var blockDis = WMMath.GetDistance(blockRef, pipe.Pline, blockbonrd, ref isPipeOver);
                            if (blockDis < pipeRadius)
                            {
                                // The pipe is taken out before its chain is built, and the index
                                // is stepped back so the next pipe is not skipped. An exception
                                // from this block is only written to the console, and the scan
                                // goes on.
                                SubClass.Pipes.RemoveAt(pipeIndex--);
                                // isPipeOver, set by GetDistance, chooses the orientation. True
                                // hangs the start point first with the end point below it, and
                                // false does the reverse. The _S and _E suffixes on the Guid mark
                                // which pipe end each node stands for.
                                if (isPipeOver)
                                {
                                    AddNewPipeSecond(handle, height, blockConn,attach, pipe.Pline.StartPoint, pipe.Guid + "_S", pipe.Pline.EndPoint, pipe.Guid + "_E", true, newPipecade, newPipecade1);
                                }
                                else
                                {
                                    AddNewPipeSecond(handle, height, blockConn, attach, pipe.Pline.EndPoint, pipe.Guid + "_E", pipe.Pline.StartPoint, pipe.Guid + "_S", false, newPipecade, newPipecade1);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }
                }
                // Recursion starts only after the scan, so the nested GetBlock calls see
                // SubClass.Pipes already without this block's pipes.
                for (int j = 0; j < newPipecade.Count; j++)
                {
                    PipeStruct m_Start = newPipecade[j];
                    PipeStruct m_End = newPipecade1[j];
                    GetBlock(m_Start, m_End);
                }
                break;
            }
        }

        /// <summary>
        /// Builds the chain attach → par(point) → son(pt) and makes par a block node whose
        /// connection runs from the block point to point, with that distance as its length. par and
        /// son go to the same index of the two lists, and callers rely on that index to pair them.
        /// </summary>
        static void AddNewPipeSecond(string mHandle, string mBlockHeight, DefinePoint mLastConn, PipeStruct attach, 
            Point3d point, string handle, Point3d pt, string ptHandle, bool isPipeOver, List<PipeStruct> newPipecade, List<PipeStruct> newPipecade1)
        {
            PipeStruct par = attach.AddSon(point, isPipeOver, handle);
            PipeStruct son = par.AddSon(pt, !isPipeOver, ptHandle);
            par.Height = mBlockHeight;
            par.SetConn(mLastConn, WMMath.Distance(mLastConn, point), ConnectType.Block);
            par.IsBlockNode = true;
            par.BlockHandle = mHandle;
            newPipecade.Add(par);
            newPipecade1.Add(son);
        }

        static void GetBlockPipeEnd(PipeStruct m_Start, PipeStruct m_End)
        {
            // The wide crossing search runs with base distance 1000 * Check and ratio 0.2. If it
            // traced no pair, the pair goes to TraceEnd with three times the distance.
            var dis = SubClass.Check * 1000;
            var ratio = 0.2;
            if (!DisPulisSubstraction(m_Start, m_End, dis, ratio))
            {
                TraceEnd(m_Start, m_End, dis * 3);
            }
        }

        static void GetCrossPipe(PipeStruct m_Start, PipeStruct m_End, double dis, double ratio)
        {
            var newPipecade = new List<PipeStruct>();
            var newPipecade1 = new List<PipeStruct>();
            PipeStruct par = null;
            PipeStruct son = null;
            // With Check = 1, startBound is 10 and crossBound is 1000 * 0.2 * 0.2 = 40.
            var startBound = SubClass.Check * 10;
            var crossBound = dis * ratio * 0.2;
            var newCrossPointCount = 1;
            for (int pipeIndex = 0; pipeIndex < SubClass.Pipes.Count; pipeIndex++)
            {
                var pipe = SubClass.Pipes[pipeIndex];
                var crossPoint = WMMath.GetCrossPoint(m_Start.Self, m_End.Self, pipe);
                if (crossPoint == null)
                {
                    continue;
                }
                // Both vectors relate each end to the crossing, so their dot product is negative
                // only when the crossing lies between start and end. A crossing beyond either end
                // gives a positive value and is skipped, and 0.02 is the tolerance for a crossing
                // right at an end.
                var lineDot = WMMath.DotProduct(WMMath.GetVector(m_Start.Self, crossPoint), WMMath.GetVector(m_End.Self, crossPoint));
                if (!(lineDot < 0.02))
                {
                    continue;
                }
                // A crossing within startBound of the start that is also under 3% of the way to
                // the end counts as the start itself and is skipped. For example, startDis 5 and
                // endDis 500 give 0.01. The endDis > 0.1 test keeps the ratio from dividing by a
                // near-zero distance.
                if (WMMath.InClose(m_Start.Self, crossPoint, startBound))
                {
                    var startDis = WMMath.Distance(m_Start.Self, crossPoint);
                    var endDis = WMMath.Distance(m_End.Self, crossPoint);
                    if (endDis > 0.1 && startDis / endDis < 0.03)
                    {
                        continue;
                    }
                }
                // The same dot-product test on the pipe: a value clearly below zero means the
                // route crosses the pipe's interior.
                var pipeDot = WMMath.DotProduct(WMMath.GetVector(pipe.Pline.StartPoint, crossPoint), WMMath.GetVector(pipe.Pline.EndPoint, crossPoint));
                var nodeHandle = m_Start.Self.Handle + newCrossPointCount++;
                // For an interior crossing, the pipe is split at the crossing node into two pairs
                // that share the same par, one for each pipe end.
                if (!(pipeDot > -0.02))
                {
                    SubClass.Pipes.RemoveAt(pipeIndex--);
                    par = m_Start.InsertNode(crossPoint, true, m_End, nodeHandle);
                    son = par.AddSon(pipe.Pline.StartPoint, true, pipe.Guid + "_S");
                    newPipecade.Add(par);
                    newPipecade1.Add(son);
                    son = par.AddSon(pipe.Pline.EndPoint, false, pipe.Guid + "_E");
                    newPipecade.Add(par);
                    newPipecade1.Add(son);
                    continue;
                }
                // Otherwise the crossing is at or past a pipe end, and the pipe is taken only if
                // one of its ends lies within crossBound of the crossing.
                var nearStart = WMMath.InClose(pipe.Pline.StartPoint, crossPoint, crossBound);
                var nearEnd = WMMath.InClose(pipe.Pline.EndPoint, crossPoint, crossBound);
                if (!nearStart && !nearEnd)
                {
                    continue;
                }
                // True when only the start is near, or when both are near and the start is closer.
                // For example, start 10 away and end 30 away, both within 40, put the start first.
                // The near end becomes par and the far end its son.
                var startFirst = !nearEnd || (nearStart && WMMath.Distance(pipe.Pline.StartPoint, crossPoint) < WMMath.Distance(pipe.Pline.EndPoint, crossPoint));
                SubClass.Pipes.RemoveAt(pipeIndex--);
                // This InsertNode overload can return null, and then the pipe is not linked into
                // the tree.
                var node = m_Start.InsertNode(crossPoint, m_End, true, nodeHandle);
                if (node == null)
                {
                    continue;
                }
                if (startFirst)
                {
                    par = node.AddSon(pipe.Pline.StartPoint, true, pipe.Guid + "_S");
                    son = par.AddSon(pipe.Pline.EndPoint, false, pipe.Guid + "_E");
                }
                else
                {
                    par = node.AddSon(pipe.Pline.EndPoint, false, pipe.Guid + "_E");
                    son = par.AddSon(pipe.Pline.StartPoint, true, pipe.Guid + "_S");
                }
                newPipecade.Add(par);
                newPipecade1.Add(son);
            }
            // Each collected pair is traced onward through GetBlock, from its near end to its far
            // end.
            for (int k = 0; k < newPipecade.Count; k++)
            {
                GetBlock(newPipecade[k], newPipecade1[k]);
            }
        }

        /// <summary>
        /// Searches more widely around the segment's end node. Pipes with an end near m_End are
        /// hung under it, and pipes that the segment crosses or reaches are split or linked. Among
        /// pipes lying on the segment's line, the nearest one is kept as a fallback. Every pair
        /// collected is then traced through GetBlock, and the result is true only when at least one
        /// pair was traced.
        /// </summary>
        static bool DisPulisSubstraction(PipeStruct m_Start, PipeStruct m_End, double bondDis, double dis)
        {
            var nothingCross = false;
            // Appended to the start handle so that nodes inserted in one call get distinct
            // handles: start handle + 1, + 2, and so on.
            var newCrossPointCount = 1;
            // The vector from the end towards the start, used only for the collinearity test
            // below.
            var direction = new double[2];
            direction[0] = m_Start.Self.X - m_End.Self.X;
            direction[1] = m_Start.Self.Y - m_End.Self.Y;
            DPline dLine = null;
            double lineDis = 0;
            var newPipecade = new List<PipeStruct>();
            var newPipecade1 = new List<PipeStruct>();
            PipeStruct newCrossPoint = null;
            PipeStruct newCrossPoint1 = null;
            // With bondDis = 1000 * Check and dis = 0.2, as GetBlockPipeEnd passes them, the near
            // bound is 50 * Check and the fallback bound is 1800 * Check.
            var cross_minBound = bondDis * dis * 0.25;
            var cross_structBound = bondDis * dis * 9;
            Dictionary<string, double> pointDic = new Dictionary<string, double>();
            for (int pipeIndex = 0; pipeIndex < SubClass.Pipes.Count; pipeIndex++)
            {
                var pipe = SubClass.Pipes[pipeIndex];
                // First choice: a pipe with an end within cross_minBound of m_End is hung under
                // m_End directly, near end first, and needs no crossing test.
                newCrossPoint1 = GetPipePoint2(m_End, cross_minBound, pipe, ref newCrossPoint);
                if (newCrossPoint1 != null)
                {
                    SubClass.Pipes.RemoveAt(pipeIndex--);
                    newPipecade.Add(newCrossPoint);
                    newPipecade1.Add(newCrossPoint1);

                    if (pointDic.Count > 0)
                    {
                        for (int i = 0; i < pointDic.Count; i++)
                        {
                            var first = pointDic.FirstOrDefault();
                            if (first.Value > cross_minBound)
                            {
                                for (int k = 0; k < newPipecade.Count; k++)
                                {
                                    if (newPipecade[k].Self.Handle == first.Key)
                                    {
                                        newPipecade.RemoveAt(k);
                                        newPipecade1.RemoveAt(k);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Once any pipe attaches directly, the collinear fallback after the loop is
                    // limited to the near bound instead of the wide one.
                    cross_structBound = cross_minBound;
                    continue;
                }
                var crossPoint = WMMath.GetCrossPoint(m_Start.Self, m_End.Self, pipe);
                if (crossPoint == null)
                {
                    // With no crossing, the pipe may lie along the route's line. The 2D cross
                    // product of the route direction and the vector from the end to the pipe's
                    // start is near zero when that start lies on the line.
                    var m1 = WMMath.GetVector(m_End.Self, pipe.Pline.StartPoint);
                    var cross = WMMath.CrossProduct(direction, m1);
                    if (cross > -0.01 && cross < 0.01)
                    {
                        double[] perPoint = null;
                        var perDis1 = WMMath.Dist_PointToLine(m_End.Self, pipe, ref perPoint);
                        var perDis2 = WMMath.Dist_PointToLine(m_Start.Self, pipe, ref perPoint);
                        // Only pipes nearer the end than the start are kept, and the one closest
                        // to the end becomes dLine.
                        if (perDis1 < perDis2)
                        {
                            if (dLine == null)
                            {
                                dLine = pipe;
                                lineDis = perDis1;
                            }
                            else
                            {
                                if (perDis1 < lineDis)
                                {
                                    dLine = pipe;
                                    lineDis = perDis1;
                                }
                            }
                        }
                    }
                    continue;
                }
                var pipeDot = WMMath.DotProduct(WMMath.GetVector(pipe.Pline.StartPoint, crossPoint), WMMath.GetVector(pipe.Pline.EndPoint, crossPoint));
                var lineDot = WMMath.DotProduct(WMMath.GetVector(m_Start.Self, crossPoint), WMMath.GetVector(m_End.Self, crossPoint));
                // A crossing outside the segment is skipped, unless it is within cross_minBound of
                // the end and cuts through the pipe's interior, which extends the route past its
                // end.
                if (lineDot >= 0.02 && (!WMMath.InClose(m_End.Self, crossPoint, cross_minBound) || pipeDot > -0.02))
                {
                    continue;
                }
                // A crossing on the start itself, with the dot product near zero and within the
                // near bound of the start, is skipped.
                if (lineDot > -0.02 && lineDot < 0.02 && WMMath.InClose(m_Start.Self, crossPoint, cross_minBound))
                {
                    continue;
                }
                if (!(pipeDot > -0.02))
                {
                    SubClass.Pipes.RemoveAt(pipeIndex--);
                    // Here lineDot above -0.02 means the crossing is at or beyond the end, so
                    // m_End is re-pointed to the crossing and the new node hangs under it.
                    // Otherwise the crossing lies strictly inside the route, and a node is
                    // inserted between start and end.
                    if (lineDot > -0.02)
                    {
                        m_End.SetConn(crossPoint, WMMath.Distance(crossPoint, m_End.Self), ConnectType.None);
                        newCrossPoint = m_End.AddSon(crossPoint, true, m_Start.Self.Handle + newCrossPointCount++);
                    }
                    else
                    {
                        newCrossPoint = m_Start.InsertNode(crossPoint, true, m_End, m_Start.Self.Handle + newCrossPointCount++);
                    }
                    newCrossPoint1 = newCrossPoint.AddSon(pipe.Pline.StartPoint, true, pipe.Guid + "_S");
                    newPipecade.Add(newCrossPoint);
                    newPipecade1.Add(newCrossPoint1);
                    newCrossPoint1 = newCrossPoint.AddSon(pipe.Pline.EndPoint, false, pipe.Guid + "_E");
                    newPipecade.Add(newCrossPoint);
                    newPipecade1.Add(newCrossPoint1);
                    continue;
                }
                // As in GetCrossPipe, one pipe end must lie within the near bound of the crossing,
                // and the nearer end is hung first.
                var nearStart = WMMath.InClose(pipe.Pline.StartPoint, crossPoint, cross_minBound);
                var nearEnd = WMMath.InClose(pipe.Pline.EndPoint, crossPoint, cross_minBound);
                if (!nearStart && !nearEnd)
                {
                    continue;
                }
                var startFirst = !nearEnd || (nearStart && WMMath.Distance(pipe.Pline.StartPoint, crossPoint) < WMMath.Distance(pipe.Pline.EndPoint, crossPoint));
                SubClass.Pipes.RemoveAt(pipeIndex--);
                PipeStruct node;
                // m_End itself serves as the node when the crossing is at or past it, after its
                // connection is moved to the crossing.
                if (lineDot > -0.02)
                {
                    m_End.SetConn(crossPoint, WMMath.Distance(m_End.Self, crossPoint), ConnectType.None);
                    node = m_End;
                }
                else
                {
                    node = m_Start.InsertNode(crossPoint, m_End, true, m_Start.Self.Handle + newCrossPointCount++);
                    if (node == null)
                    {
                        continue;
                    }
                }
                if (startFirst)
                {
                    newCrossPoint = node.AddSon(pipe.Pline.StartPoint, true, pipe.Guid + "_S");
                    newCrossPoint1 = newCrossPoint.AddSon(pipe.Pline.EndPoint, false, pipe.Guid + "_E");
                }
                else
                {
                    newCrossPoint = node.AddSon(pipe.Pline.EndPoint, false, pipe.Guid + "_E");
                    newCrossPoint1 = newCrossPoint.AddSon(pipe.Pline.StartPoint, true, pipe.Guid + "_S");
                }
                newPipecade.Add(newCrossPoint);
                newPipecade1.Add(newCrossPoint1);
            }
            // Fallback: the nearest collinear pipe is attached at m_End with the wider bound. That
            // bound is 1800 * Check, unless a direct attach has narrowed it to the near bound.
            if (dLine != null)
            {
                var newCross = GetPipePoint2(m_End, cross_structBound, dLine, ref newCrossPoint);
                if (newCross != null)
                {
                    pointDic.Add(newCrossPoint.Self.Handle, cross_structBound);
                    SubClass.Pipes.Remove(dLine);
                    newPipecade.Add(newCrossPoint);
                    newPipecade1.Add(newCross);
                }
            }
            for (int i = 0; i < newPipecade.Count; i++)
            {
                // Set only when at least one pair is traced, so false means this search found
                // nothing to follow.
                nothingCross = true;
                GetBlock(newPipecade[i], newPipecade1[i]);
            }
            return nothingCross;
        }

        /// <summary>
        /// 合并起始点位
        /// </summary>
        /// <param name="m_Start"></param>
        /// <param name="m_End"></param>
        static void MergeStartPoint(PipeStruct m_Start, PipeStruct m_End, double minBound)
        {
            // If the recorded end point SubClass.End lies within minBound of m_End, this segment
            // becomes the result's end and Continue is cleared. GetGap runs in every case.
            var end = SubClass.End;
            if (end != null)
            {
                var dis = WMMath.Distance(SubClass.End.Position, m_End.Self);
                if (dis < minBound)
                {
                    var closer = true;
                    // An already recorded end with a shorter Length keeps precedence, while an
                    // equal length is replaced.
                    if (SubClass.resultLines.EndPoint != null && SubClass.resultLines.EndPoint.Length < dis)
                        closer = false;

                    if (closer)
                    {
                        SubClass.Continue = false;
                        var result = SubClass.resultLines;
                        result.SetEdPoint(m_Start, m_End, new DefinePoint(SubClass.End.Position, "End"), dis);
                    }
                }
            }
            GetGap(m_Start, m_End);
        }

        /// <summary>
        /// The traced pipe ends here: it is checked against the route's end point.
        /// </summary>
        static void TraceEnd(PipeStruct m_Start, PipeStruct m_End, double minBound)
        {
            MergeStartPoint(m_Start, m_End, minBound);
        }

        /// <summary>
        /// No block at the segment's end: a tray line within 50 * Check of the end is kept as the
        /// route's tray join when nearer than the one kept so far, and the search goes on from the
        /// end through GetBlockPipeEnd.
        /// </summary>
        static void GetPont(PipeStruct m_Start, PipeStruct m_End, double dis, double ratio)
        {
            double distance = dis * ratio * 0.25;
            double[] cross = null;
            DPline pont = LineHelp.GetCloseLine(m_End.Self, SubClass.Ponts, ref distance, ref cross);
            if (pont != null && (SubClass.resultLines.Pont == null || distance < SubClass.resultLines.Pont.Length))
            {
                SubClass.resultLines.SetPont(m_Start, m_End, pont, cross, m_End.Self, distance);
            }
            GetBlockPipeEnd(m_Start, m_End);
        }

        /// <summary>
        /// The same for the trench lines at the route's last end: the nearest within 50 * Check is
        /// kept as its gap join.
        /// </summary>
        static void GetGap(PipeStruct m_Start, PipeStruct m_End)
        {
            double distance = 50 * SubClass.Check;
            double[] cross = null;
            DPline gap = LineHelp.GetCloseLine(m_End.Self, SubClass.Gaps, ref distance, ref cross);
            if (gap != null && (SubClass.resultLines.Gap == null || distance < SubClass.resultLines.Gap.Length))
            {
                SubClass.resultLines.SetGap(m_Start, m_End, gap, cross, m_End.Self, distance);
            }
        }

        static string GetBlockHeight(BlockReference blockRef)
        {
            // Returns the first string value that follows the height application's name marker in
            // the block's extended data. An empty string is returned when the block has no such
            // data or no string follows the marker.
            var resultBuffer = blockRef.GetXDataForApplication("CCZA垂直高度");
            if (resultBuffer == null) return "";
            var change = false;
            var tempHeight = "";

            foreach (TypedValue typedValue in resultBuffer)
            {
                // Group code 1001 opens one application's section of extended data, and change
                // records whether the current section belongs to the height application.
                if (typedValue.TypeCode == 1001)
                {
                    if (typedValue.Value.ToString() == "CCZA垂直高度")
                    {
                        change = true;
                        continue;
                    }
                    else
                    {
                        change = false;
                        continue;
                    }

                }

                // Only group code 1000 entries, which are plain strings, can hold the height.
                if (typedValue.TypeCode != 1000)
                {
                    continue;
                }

                if (change)
                {
                    tempHeight = typedValue.Value.ToString();
                    break;
                }
            }

            return tempHeight;
        }

        static PipeStruct GetPipePoint2(PipeStruct m_Start, double minBound, DPline pline, ref PipeStruct head)
        {
            // A pipe end counts only if it is within minBound and also within realMinBound, which
            // is the connection's minLength when m_Start has one. The near end becomes head and
            // the far end its son, which is returned. When neither end qualifies, the method
            // returns null and leaves head untouched.
            var cross1 = WMMath.InClose(m_Start.Self, pline.Pline.StartPoint, minBound);
            var cross2 = WMMath.InClose(m_Start.Self, pline.Pline.EndPoint, minBound);
            var realMinBound = minBound;
            if (m_Start.Conn != null)
            {
                realMinBound = m_Start.Conn.minLength;
            }
            UsePoint usePoint = UsePoint.empty;
            // Example: minBound 50, minLength 30, start point 20 away and end point 45 away. Both
            // ends are within 50, the start is nearer, and 20 < 30, so the start point is used.
            if (cross1 && cross2)
            {
                var dis1 = WMMath.Distance(m_Start.Self, pline.Pline.StartPoint);
                var dis2 = WMMath.Distance(m_Start.Self, pline.Pline.EndPoint);
                // When the distances are equal, the start point is used.
                if (dis1 > dis2)
                {
                    if (dis2 < realMinBound)
                    {
                        usePoint = UsePoint.endPt;
                    }
                }
                else if (dis1 < realMinBound)
                {
                    usePoint = UsePoint.startPt;
                }
            }
            else if (cross1 && !cross2)
            {
                var dis = WMMath.Distance(m_Start.Self, pline.Pline.StartPoint);
                if (dis < realMinBound)
                {
                    usePoint = UsePoint.startPt;
                }

            }
            else if (!cross1 && cross2)
            {
                var dis = WMMath.Distance(m_Start.Self, pline.Pline.EndPoint);
                if (dis < realMinBound)
                {
                    usePoint = UsePoint.endPt;
                }
            }
            if (usePoint == UsePoint.startPt)
            {
                head = m_Start.AddSon(pline.Pline.StartPoint, true, pline.Guid + "_S");
                return head.AddSon(pline.Pline.EndPoint, false, pline.Guid + "_E");
            }
            else if (usePoint == UsePoint.endPt)
            {
                head = m_Start.AddSon(pline.Pline.EndPoint, false, pline.Guid + "_E");
                return head.AddSon(pline.Pline.StartPoint, true, pline.Guid + "_S");
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取设置最短路径
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="style"></param>
        /// <param name="direction"></param>
        /// <param name="minBound"></param>
        public static void GetLstPaths(List<Line> lines, Point3d style, Point3d direction, double minBound, out List<List<Line>> outLine, out List<List<Point3d>> outPoint)
        {
            // One depth-first search starts from each line touching the start point. Each point
            // list begins with the start point and gains one far end per line in its path.
            outLine = new List<List<Line>>();
            var outPoints = new List<List<Point3d>>();

            var line = GetBesiteLine(lines, style, minBound);

            for (int i = 0; i < line.Count; i++)
            {
                var line1 = new List<Line>();
                var point1 = new List<Point3d> { style };
                GetLstLine(lines, outLine, outPoints, line1, point1, line[i], style, direction, minBound);
            }
            outPoint = outPoints;
        }

        static bool GetLstLine(List<Line> lines, List<List<Line>> outLine, List<List<Point3d>> outPoint, List<Line> line, List<Point3d> point,
            Line mline, Point3d style, Point3d direction, double minBound)
        {
            // mline is known to touch style, so its other end is the next point along the path.
            var mstyle = GetAnotherEndPoint(mline, style, minBound);
            bool exist = line.Contains(mline);
            // Rejecting a repeated line, or a far end within minBound of a visited point, keeps
            // every path simple and stops cycles from recursing forever.
            if (exist || HavePoint(point, mstyle, minBound)) //是否已经汇入
            {
                return false;
            }
            line.Add(mline);
            point.Add(mstyle);
            // On reaching the destination, copies of the path are stored, because line and point
            // keep changing as the search backtracks. The search never continues past the
            // destination. Example: lines (0,0)-(10,0) and (10,0)-(10,10), start (0,0),
            // destination (10,10) and minBound 0.5 give the points (0,0), (10,0), (10,10).
            if (mstyle.DistanceTo(direction) < 1 * minBound)
            {
                var saveline = new List<Line>();
                saveline.AddRange(line);
                outLine.Add(saveline);
                var savepoint = new List<Point3d>();
                savepoint.AddRange(point);
                outPoint.Add(savepoint);
                line.RemoveAt(line.Count - 1);
                point.RemoveAt(point.Count - 1);

                return true;
            }

            // The lines found at mstyle include mline itself, which the Contains check rejects on
            // the next call.
            var lline = GetBesiteLine(lines, mstyle, minBound);

            for (int i = 0; i < lline.Count; i++)
            {
                GetLstLine(lines, outLine, outPoint, line, point, lline[i], mstyle, direction, minBound);
            }
            // Popping the line and point after every branch restores the path for the caller's
            // next branch. Callers in this class ignore the return value.
            line.RemoveAt(line.Count - 1);
            point.RemoveAt(point.Count - 1);

            return false;
        }

        static bool HavePoint(List<Point3d> point, Point3d style, double minBound)
        {
            // A linear scan that returns true as soon as any visited point lies within minBound of
            // style.
            for (int i = 0; i < point.Count; i = i + 1)
            {
                var item = point[i];
                if (item.DistanceTo(style) < 1 * minBound)
                {
                    return true;
                }
            }
            return false;
        }

        static Point3d GetAnotherEndPoint(Line line, Point3d pt, double minBound)
        {
            // If the start point is within minBound of pt, the end point is returned, otherwise
            // the start point. A line shorter than minBound, with both ends near pt, yields its
            // end point.
            if (line.StartPoint.DistanceTo(pt) < 1 * minBound)
            {
                return line.EndPoint;
            }
            else
            {
                return line.StartPoint;
            }
        }
        static List<Line> GetBesiteLine(List<Line> lines, Point3d style, double minBound)
        {
            // Collects every line with either end within minBound of style. The continue keeps a
            // line with both ends near style from being added twice.
            var templines = new List<Line>();
            for (int i = 0; i < lines.Count; i++)
            {
                var dis1 = lines[i].StartPoint.DistanceTo(style);
                if (dis1 < minBound)
                {
                    templines.Add(lines[i]);
                    continue;
                }
                var dis2 = lines[i].EndPoint.DistanceTo(style);
                if (dis2 < minBound)
                {
                    templines.Add(lines[i]);
                }
            }
            return templines;
        }
    }
}
