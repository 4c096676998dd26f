/*
 * Traces routes through line segments on the same layer, and prepares those segments for tracing.
 * GetPathByPline seeds a point list from a connection. StartPath then finds lines touching either end of
 * the starting line, and ContinuePath keeps walking from each line's far end. At every branch the
 * remaining-line list and the point list are copied, so sibling routes never share state, and each
 * finished route is appended to the shared paths list. GetCrossPoint and GetPontBorderOfGap split
 * lines where they cross or where a line end falls near another line. GetGapBorderOfPont records
 * such near-misses as GapBorder pairs, and GetDPline turns an AutoCAD entity, or one chosen
 * segment of a polyline, into a DPline.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CADLocation
{
    public partial class LineHelp
    {

        /// <summary>
        /// Starts a trace from pline0. Every line in plines0 whose nearer end lies within check of
        /// pline0's start or end becomes a branch, holding its own copy of the remaining lines
        /// without that line and of points plus the two joined ends. The branch continues from the
        /// candidate's other end through ContinuePath. One candidate can join both ends of pline0 and then
        /// yields two branches; if no line joins at all, points itself is stored as a finished
        /// route.
        /// </summary>
        private static void StartPath(DPline pline0, List<DPline> plines0, double check, List<DefinePoint> points, ref List<List<DefinePoint>> paths)
        {
            // Pending branches, each carrying the line taken, the point to continue from, and
            // private copies of the remaining lines and of the points.
            List<FNext> ens = new List<FNext>();
            List<bool> isplus = new List<bool>();

            // Record whether anything joined pline0's start and its end; a side left open means a
            // route also ends there.
            bool isStart = false;
            bool isEnd = false;
            for (int i = 0; i < plines0.Count; i++)
            {
                var pline = plines0[i];
                // The four end-to-end distances decide which end of the candidate faces which end
                // of pline0.
                double distStartStart = pline0.Pline.StartPoint.DistanceTo(pline.Pline.StartPoint);
                double distStartEnd = pline0.Pline.StartPoint.DistanceTo(pline.Pline.EndPoint);
                double distEndStart = pline0.Pline.EndPoint.DistanceTo(pline.Pline.StartPoint);
                double distEndEnd = pline0.Pline.EndPoint.DistanceTo(pline.Pline.EndPoint);
                // On each side only the nearer of the candidate's two ends is tested; if both ends
                // are exactly equally far, neither branch runs and the candidate is not joined on
                // that side.
                if (distStartStart < distStartEnd)
                {
                    if (distStartStart <= check)
                    {
                        var newPlines0 = new List<DPline>();
                        newPlines0.AddRange(plines0);
                        // Removing the taken line from the copy stops the walk from reusing it, so
                        // a route's depth is bounded by the number of lines.
                        newPlines0.RemoveAt(i);
                        List<DefinePoint> newPoints0 = new List<DefinePoint>();
                        newPoints0.AddRange(points);
                        newPoints0.Add(new DefinePoint(pline0.Pline.StartPoint, pline0.Guid));
                        newPoints0.Add(new DefinePoint(pline.Pline.StartPoint, pline.Guid));
                        // Joined at the candidate's start, so the walk continues from its end
                        // point.
                        ens.Add(new FNext(pline, pline.Pline.EndPoint, newPlines0, newPoints0));
                        isplus.Add(true);
                        isStart = true;
                    }
                }
                else if (distStartEnd < distStartStart)
                {
                    if (distStartEnd <= check)
                    {
                        var newPlines0 = new List<DPline>();
                        newPlines0.AddRange(plines0);
                        newPlines0.RemoveAt(i);
                        List<DefinePoint> newPoints0 = new List<DefinePoint>();
                        newPoints0.AddRange(points);
                        newPoints0.Add(new DefinePoint(pline0.Pline.StartPoint, pline0.Guid));
                        newPoints0.Add(new DefinePoint(pline.Pline.EndPoint, pline.Guid));
                        // Joined at the candidate's end, so the walk continues from its start
                        // point.
                        ens.Add(new FNext(pline, pline.Pline.StartPoint, newPlines0, newPoints0));
                        isplus.Add(true);
                        isStart = true;
                    }
                }

                //首尾两端连接处理.
                if (distEndStart < distEndEnd)
                {
                    if (distEndStart <= check)
                    {
                        var newPlines0 = new List<DPline>();
                        newPlines0.AddRange(plines0);
                        newPlines0.RemoveAt(i);
                        List<DefinePoint> newPoints0 = new List<DefinePoint>();
                        newPoints0.AddRange(points);
                        newPoints0.Add(new DefinePoint(pline0.Pline.EndPoint, pline0.Guid));
                        newPoints0.Add(new DefinePoint(pline.Pline.StartPoint, pline.Guid));
                        ens.Add(new FNext(pline, pline.Pline.EndPoint,newPlines0, newPoints0));
                        isplus.Add(false);

                        isEnd = true;
                    }
                }
                else if (distEndEnd < distEndStart)
                {
                    if (distEndEnd <= check)
                    {
                        var newPlines0 = new List<DPline>();
                        newPlines0.AddRange(plines0);
                        newPlines0.RemoveAt(i);
                        List<DefinePoint> newPoints0 = new List<DefinePoint>();
                        newPoints0.AddRange(points);
                        newPoints0.Add(new DefinePoint(pline0.Pline.EndPoint, pline0.Guid));
                        newPoints0.Add(new DefinePoint(pline.Pline.EndPoint, pline.Guid));
                        ens.Add(new FNext(pline, pline.Pline.StartPoint, newPlines0, newPoints0));
                        isplus.Add(false);
                        isEnd = true;
                    }
                }
            }
            if (ens.Count > 0)
            {
                // When at least one side of pline0 has no neighbour, a separate copy of the points
                // gathered so far is stored as a route of its own, alongside the branches below.
                if (!isStart || !isEnd)
                {
                    if (!isStart || !isEnd)
                    {
                        List<DefinePoint> newPoints0 = new List<DefinePoint>();
                        newPoints0.AddRange(points);
                        paths.Add(newPoints0);
                    }
                }
                // Each branch walks on with its own lists, so results from one branch never leak
                // into another.
                for (int i = 0; i < ens.Count; i++)
                {
                    ContinuePath(ens[i].plines, ens[i].point,ens[i].pline.Guid, check, ens[i].points, ref paths);
                }
            }
            else
            {
                paths.Add(points);
            }
        }
        /// <summary>
        /// Continues a route from point, the far end of the line identified by guid. Every
        /// remaining line with exactly one end within check of point becomes a branch that
        /// continues from that line's other end, and the joining pair of points is appended to the
        /// branch's copy. A route stops when no line joins, and its point list is then appended to
        /// paths as received. Each recursion shrinks plines by one, so the walk ends once lines run
        /// out.
        /// </summary>
        private static void ContinuePath(List<DPline> plines,Point3d point,string guid, double check, List<DefinePoint> points, ref List<List<DefinePoint>> paths)
        {
            List<FNext> next = new List<FNext>();
            for (int i = 0; i < plines.Count; i++)
            {
                var pline = plines[i];
                // Both flags can be true when the candidate is short enough that both of its ends
                // fall within check of point.
                bool isStart= WMMath.InClose(point, pline.Pline.StartPoint, check);
                bool isEnd = WMMath.InClose(point, pline.Pline.EndPoint, check);
                if (isEnd &&!isStart)
                {
                    var newPlines0 = new List<DPline>();
                    newPlines0.AddRange(plines);
                    newPlines0.RemoveAt(i);
                    List<DefinePoint> newPoints0 = new List<DefinePoint>();
                    newPoints0.AddRange(points);
                    newPoints0.Add(new DefinePoint(point,guid));
                    newPoints0.Add(new DefinePoint(pline.Pline.EndPoint, pline.Guid));
                    FNext fnext = new FNext(pline, pline.Pline.StartPoint, newPlines0, newPoints0);
                    next.Add(fnext);
                }
                else if (isStart&&!isEnd)
                {
                    var newPlines0 = new List<DPline>();
                    newPlines0.AddRange(plines);
                    newPlines0.RemoveAt(i);
                    List<DefinePoint> newPoints0 = new List<DefinePoint>();
                    newPoints0.AddRange(points);
                    newPoints0.Add(new DefinePoint(point,guid));
                    newPoints0.Add(new DefinePoint(pline.Pline.StartPoint, pline.Guid));
                    FNext fnext = new FNext(pline, pline.Pline.EndPoint, newPlines0, newPoints0);
                    next.Add(fnext);
                }
                else if (isStart && isEnd)
                {
                    // With both ends in range, the nearer one is taken as the joint. For example,
                    // with point 2 from the start and 5 from the end, the start joins and the walk
                    // goes on from the end; exactly equal distances join neither end.
                    double distStart = point.DistanceTo(pline.Pline.StartPoint);
                    double distEnd = point.DistanceTo(pline.Pline.EndPoint);
                    if (distStart > distEnd)
                    {
                        var newPlines0 = new List<DPline>();
                        newPlines0.AddRange(plines);
                        newPlines0.RemoveAt(i);
                        List<DefinePoint> newPoints0 = new List<DefinePoint>();
                        newPoints0.AddRange(points);
                        newPoints0.Add(new DefinePoint(point, guid));
                        newPoints0.Add(new DefinePoint(pline.Pline.EndPoint, pline.Guid));
                        FNext fnext = new FNext(pline, pline.Pline.StartPoint, newPlines0, newPoints0);
                        next.Add(fnext);
                    }
                    else if (distEnd > distStart)
                    {
                        var newPlines0 = new List<DPline>();
                        newPlines0.AddRange(plines);
                        newPlines0.RemoveAt(i);
                        List<DefinePoint> newPoints0 = new List<DefinePoint>();
                        newPoints0.AddRange(points);
                        newPoints0.Add(new DefinePoint(point, guid));
                        newPoints0.Add(new DefinePoint(pline.Pline.StartPoint, pline.Guid));
                        FNext fnext = new FNext(pline, pline.Pline.EndPoint, newPlines0, newPoints0);
                        next.Add(fnext);
                    }
                }
            }
            if (next.Count > 0)
            {
                // point is appended to this level's list only after the branch copies were made,
                // so it is not part of any branch's points.
                points.Add(new DefinePoint(point,guid));
                foreach (var n in next)
                {
                    ContinuePath(n.plines, n.point,n.pline.Guid, check, n.points, ref paths);
                }
            }
            else
            {
                // A dead end: the list received, ending with the last joining pair, becomes one
                // finished route.
                paths.Add(points);
            }
        }

        /// <summary>
        /// 获得路径列表.
        /// </summary>
        /// <param name="conn">连接对象.</param>
        /// <param name="plines">所有的线的集合.</param>
        /// <returns>路径列表的集合.</returns>
        public static List<List<DefinePoint>> GetPathByPline(Connection conn,List<DPline> plines)
        {
            // The join tolerance is one tenth of 1000 times SubClass.Check, that is 100 *
            // SubClass.Check; a Check of 0.5, for example, gives check2 = 50.
            double check = 1000 * SubClass.Check;
            double check1 = 0.1;
            double check2 = check * check1;
            var en = conn;
            // Every route begins with the connection's EntendPoint followed by its CrossPoint.
            List<DefinePoint> ps = new List<DefinePoint>();
            ps.Add(conn.EntendPoint);
            ps.Add(conn.CrossPoint);
            var points = ps;
            if (en.Pline == null) return null;
            // Only lines on the same layer as the connection's line can join a route, and that
            // line itself is removed so the walk cannot return to it; ToList makes a separate
            // list, so the caller's plines is never changed here.
            List<DPline> plines0 = plines.Where(e => e.Layer == conn.Pline.Layer).ToList();
            plines0.Remove(en.Pline);

            //计算这段线的路径.
            List<List<DefinePoint>> paths = new List<List<DefinePoint>>();
            // StartPath always stores at least one list, so the result is never empty once Pline is set.
            StartPath(en.Pline, plines0, check2, points, ref paths);
            plines0.Add(en.Pline);
            return paths;
        }
        /// <summary>
        /// 获得路径列表.
        /// </summary>
        /// <param name="conn">连接对象.</param>
        /// <returns>路径列表的集合.</returns>
        public static List<List<DefinePoint>> GetPathByPline(ConnCollection conn)
        {
            double check = 1000 * SubClass.Check;
            double check1 = 0.1;
            double check2 = check * check1;
            var en = conn;
            if (conn == null) return null;
            // Same filtering as the other overload, keyed on MinLine's layer; ToList copies
            // conn.Plines, so the connection's own list is left as it was.
            List<DPline> plines0 = conn.Plines.Where(e => e.Layer == conn.MinLine.Layer).ToList();
            plines0.Remove(conn.MinLine);

            List<DefinePoint> points = new List<DefinePoint>();
            // The route starts at BasicPoint, tagged with "-" instead of a line guid, followed by
            // the point where MinLine is crossed.
            points.Add(new DefinePoint(conn.BasicPoint, "-"));
            points.Add(new DefinePoint(conn.CrossPoint, conn.MinLine.Guid));

            //计算这段线的路径.
            //计算线路径.
            List<List<DefinePoint>> paths = new List<List<DefinePoint>>();
            StartPath(conn.MinLine, plines0, check2, points, ref paths);
            plines0.Add(conn.MinLine);
            return paths;
        }
        /// <summary>
        /// 打断并加入线: line joins plines0 split at every line it crosses (GetCrossPoint); the
        /// pieces it is split into join through this method again one level deeper. With a gap
        /// list, the gap borders of the added line are recorded in borders.
        /// </summary>
        public static void DePartLine(int index, DPline line, List<DPline> plines0, double CHECK, List<GapBorder> borders, List<DPline> gaps, bool withGaps)
        {
            foreach (DPline iPline0 in plines0.ToList())
            {
                if (GetCrossPoint(ref index, line, iPline0, plines0, CHECK))
                    return;
            }
            plines0.Add(line);
            if (withGaps && gaps != null && borders != null)
                GetPontBorderOfGap(line, gaps, CHECK, borders);
        }

        public static void DePartLine(int index, DPline line, List<DPline> plines0, double CHECK)
        {
            DePartLine(index, line, plines0, CHECK, null, null, false);
        }

        /// <summary>
        /// The line of lines nearest pt within distance: distance then holds its distance and point
        /// the nearest point on it; null, with both left as they were, when none is that near.
        /// </summary>
        public static DPline GetCloseLine(Point3d pt, List<DPline> lines, ref double distance, ref double[] point)
        {
            DPline result = null;
            foreach (DPline line in lines)
            {
                double[] closest = null;
                double dist = WMMath.Dist_PointToLine(pt, line, ref closest);
                if (dist < distance)
                {
                    distance = dist;
                    point = closest;
                    result = line;
                }
            }
            return result;
        }

        /// <summary>
        /// 打断线.
        /// </summary>
        /// <param name="index">当前线的层级.</param>
        /// <param name="line">线.</param>
        /// <param name="iPline0">相交的线.</param>
        /// <param name="plines0">要被打断的线.</param>
        /// <param name="CHECK">阈值.</param>
        public static bool GetCrossPoint(ref int index, DPline line, DPline iPline0, List<DPline> plines0, double CHECK)
        {

            bool returnValue = false;
            // A null result means no crossing point, so false is returned and no list is changed.
            double[] p = WMMath.GetCrossPoint(line, iPline0);
            if (p == null) return false;

            // The crossing point must lie within CHECK of both lines; distCrossPoint0 keeps the
            // distance to line because distCrossPoint is reused for iPline0 below.
            double distCrossPoint = WMMath.Dist_PointToLine(p, line);
            double distCrossPoint0 = distCrossPoint;
            double distError = CHECK;
            if (distCrossPoint0 > distError)
                return false;
            distCrossPoint = WMMath.Dist_PointToLine(p, iPline0);
            if (distCrossPoint > CHECK)
                return false;

            // iPline0 is split only when p sits practically on it, closer than a fixed 0.01
            // regardless of CHECK, and is not within CHECK of one of its ends, so lines that
            // merely touch at an end stay whole.
            if (distCrossPoint < 0.01 && !iPline0.IsEndPoint(p, CHECK))
            {
                // index is raised by one for every split of iPline0, and the halves of line below
                // are handed on at index + 1.
                index++;
                int iPlineIndex = plines0.IndexOf(iPline0);
                // Both halves keep iPline0's layer, parent and guid and are tagged 1 and 2;
                // inserting both at the same index puts the p-to-end half before the start-to-p
                // half in iPline0's former place, and iPline0 itself is then removed.
                plines0.Insert(iPlineIndex, new DPline(iPline0.Pline.StartPoint, p, iPline0.Layer, iPline0.Parent, iPline0.Guid, 1));
                plines0.Insert(iPlineIndex, new DPline(p, iPline0.Pline.EndPoint, iPline0.Layer, iPline0.Parent, iPline0.Guid, 2));
                plines0.Remove(iPline0);
            }
            // line is split under the same rule, but its halves are passed to DePartLine instead
            // of being added here; only this case makes the method return true.
            if (distCrossPoint0 < 0.01 && !line.IsEndPoint(p, CHECK))
            {
                returnValue = true;
                DPline a = new DPline(line.Pline.StartPoint, p, line.Layer, line.Parent, line.Guid,1);
                DePartLine(index + 1, a, plines0, CHECK, null, null, false);
                DPline b = new DPline(p, line.Pline.EndPoint, line.Layer, line.Parent, line.Guid, 2);
                DePartLine(index + 1, b, plines0, CHECK, null, null, false);
            }
            return returnValue;
        }

        /// <summary>
        /// 获取线与另外一条销锁的交点.
        /// </summary>
        public static bool GetGapBorderOfPont(DPline e,List<DPline> plines, double CHECK, List<GapBorder> acclines, int bianhao)
        {
            if (plines == null || plines.Count == 0) return false;
            double minDist = 1e+10;
            Point3d minPointA = new Point3d();
            Point3d minPointB = new Point3d();

            // Candidates are scanned in order, and the first one that yields a gap ends the scan.
            // Ends within CHECK are checked first, in the order start-start, start-end, end-start,
            // end-end, and only the first matching pair counts; since minDist starts at 1e+10,
            // that first match is always recorded before returning.
            foreach (var pline in plines)//pline垂线相交.
            {
                if (WMMath.InClose(e.Pline.StartPoint, pline.Pline.StartPoint, CHECK))
                {
                    double dist = WMMath.Distance(e.Pline.StartPoint, pline.Pline.StartPoint);
                    if (dist < minDist)
                    {
                        minPointA = e.Pline.StartPoint;
                        minPointB = pline.Pline.StartPoint;
                        minDist = dist;
                        acclines.Add(new GapBorder(e, pline, minPointA, minPointB));
                    }
                    return false;
                }
                else if (WMMath.InClose(e.Pline.StartPoint, pline.Pline.EndPoint, CHECK))
                {
                    double dist = WMMath.Distance(e.Pline.StartPoint, pline.Pline.EndPoint);
                    if (dist < minDist)
                    {
                        minPointA = e.Pline.StartPoint;
                        minPointB = pline.Pline.EndPoint;
                        minDist = dist;
                        acclines.Add(new GapBorder(e, pline, minPointA, minPointB));
                    }
                    return false;
                }
                else if (WMMath.InClose(e.Pline.EndPoint, pline.Pline.StartPoint, CHECK))
                {
                    double dist = WMMath.Distance(e.Pline.EndPoint, pline.Pline.StartPoint);
                    if (dist < minDist)
                    {
                        minPointA = e.Pline.EndPoint;
                        minPointB = pline.Pline.StartPoint;
                        minDist = dist;
                        acclines.Add(new GapBorder(e, pline, minPointA, minPointB));
                    }
                    return false;
                }
                else if (WMMath.InClose(e.Pline.EndPoint, pline.Pline.EndPoint, CHECK))
                {
                    double dist = WMMath.Distance(e.Pline.EndPoint, pline.Pline.EndPoint);
                    if (dist < minDist)
                    {
                        minPointA = e.Pline.EndPoint;
                        minPointB = pline.Pline.EndPoint;
                        minDist = dist;
                        acclines.Add(new GapBorder(e, pline, minPointA, minPointB));
                    }
                    return false;
                }
                else
                {
                    // With no ends close together, the two lines' crossing point xy is used
                    // instead; a null xy skips the candidate.
                    var xy = WMMath.GetCrossPoint(e, pline);
                    if (xy != null)
                    {
                        // dPot and dPot2 compare xy with each line's two ends. A value above -0.01
                        // sends e down the first branch, where xy must lie within CHECK of exactly
                        // one end of e, which becomes point A.
                        double dPot = WMMath.DotProduct(xy, e.Pline.StartPoint, e.Pline.EndPoint);
                        double dPot2 = WMMath.DotProduct(xy, pline.Pline.StartPoint, pline.Pline.EndPoint);
                        if (dPot > -0.01)//点积同向.
                        {
                            bool isStartClose = WMMath.InClose(xy, e.Pline.StartPoint, CHECK);
                            bool isEndClose = WMMath.InClose(xy, e.Pline.EndPoint, CHECK);
                            bool isFind = false;
                            // If xy is within CHECK of both ends, as on a very short line, neither
                            // end is taken and the candidate is skipped.
                            if (isStartClose && !isEndClose)
                            {
                                minPointA = e.Pline.StartPoint;
                                isFind = true;
                            }
                            else if (!isStartClose)
                            {
                                if (isEndClose)
                                {
                                    minPointA = e.Pline.EndPoint;
                                    isFind = true;
                                }
                            }
                            if (isFind)
                            {
                                // For pline the same test picks its end near xy when dPot2 is
                                // above -0.01; otherwise xy itself becomes B, so the gap runs from
                                // e's end to the crossing point.
                                if (dPot2 > -0.01)
                                {

                                    isStartClose = WMMath.InClose(xy, pline.Pline.StartPoint, CHECK);
                                    isEndClose = WMMath.InClose(xy, pline.Pline.EndPoint, CHECK);
                                    isFind = false;
                                    if (isStartClose && !isEndClose)
                                    {
                                        minPointB = pline.Pline.StartPoint;
                                        isFind = true;
                                    }
                                    else if (!isStartClose)
                                    {
                                        if (isEndClose)
                                        {
                                            minPointB = pline.Pline.EndPoint;
                                            isFind = true;
                                        }
                                    }
                                    if (isFind)
                                    {
                                        acclines.Add(new GapBorder(e, pline, new DefinePoint(minPointA,e.Guid), new DefinePoint(minPointB,pline.Guid)));
                                        return false;
                                    }

                                }
                                else
                                {
                                    minPointB = xy.ToP3d();
                                    acclines.Add(new GapBorder(e, pline, minPointA, minPointB));
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // When dPot is at or below -0.01 the roles swap: pline must have
                            // exactly one end within CHECK of xy, which becomes B, while A is xy
                            // itself; this is the only case that returns true.
                            bool isStartClose = WMMath.InClose(xy, pline.Pline.StartPoint, CHECK);
                            bool isEndClose = WMMath.InClose(xy, pline.Pline.EndPoint, CHECK);
                            bool isFind = false;
                            if (isStartClose && !isEndClose)
                            {
                                minPointB = pline.Pline.StartPoint;
                                isFind = true;
                            }
                            else if (!isStartClose)
                            {
                                if (isEndClose)
                                {
                                    minPointB = pline.Pline.EndPoint;
                                    isFind = true;
                                }
                            }
                            if (isFind)
                            {
                                minPointA = xy.ToP3d();
                                acclines.Add(new GapBorder(e, pline, minPointA, minPointB));
                                return true;
                            }
                        }
                    }

                }
            }
            // A false result does not tell whether acclines grew; only a gap anchored at the
            // crossing point on e returns true.
            return false;

        }

        /// <summary>
        /// 获得点到线的距离最近的线.
        /// </summary>
        public static void GetPontBorderOfGap(DPline pline0, List<DPline> plines0, double check, List<GapBorder> gaps)
        {
            if (plines0 == null || plines0.Count == 0) return;
            double minDist = 1e+10;
            double[] minCross = null;
            double[] cross = null;
            double[] endP = null;
            DPline minPline = null;
            bool isStartPoint = false;
            // Finds, across all candidates, the smallest perpendicular distance from either end of
            // pline0, keeping the foot point on that candidate in minCross; when pline0's two ends
            // are equally far, the start is preferred.
            for (int i = 0; i < plines0.Count; i++)
            {
                DPline pline = plines0[i];
                double dist = (WMMath.Dist_PointToLine(pline0.Pline.StartPoint, pline, ref cross));
                double distEnd = (WMMath.Dist_PointToLine(pline0.Pline.EndPoint, pline, ref endP));
                if (dist <= distEnd)
                {
                    if (minDist > dist)
                    {
                        minCross = cross;
                        minPline = pline;
                        minDist = dist;
                        isStartPoint = true;
                    }
                }
                else
                {
                    if (minDist > distEnd)
                    {
                        minCross = endP;
                        minPline = pline;
                        minDist = distEnd;
                        isStartPoint = false;
                    }
                }
            }


            double[] xy;
            if (isStartPoint)
            {
                xy = pline0.Pline.StartPoint.ToArray();
            }
            else
            {
                xy = pline0.Pline.EndPoint.ToArray();
            }
            // distGap is the length of the gap between the chosen end of pline0 and its foot
            // point, and only gaps shorter than check are handled.
            double distGap = WMMath.Distance(minCross, xy);

            if (distGap < check)
            {
                double distToStart = WMMath.Distance(minCross, minPline.Pline.StartPoint);
                double distToEnd = WMMath.Distance(minCross, minPline.Pline.EndPoint);
                // If the foot lands within check of an end of the nearest line, one GapBorder
                // links that line to pline0 and the line stays whole; with check 5, for example, a
                // foot 3 units from minPline's end counts as meeting at that end.
                if (distToEnd < check || distToStart < check)
                {
                    gaps.Add(new GapBorder(minPline, pline0, new DefinePoint(minCross, minPline.Guid), new DefinePoint(xy, pline0.Guid)));
                    return;
                }
                // Otherwise the nearest line is split at the foot only when dot is below -0.1, and
                // no gap is added for other dot values.
                double dot = WMMath.DotProduct(minCross.ToP3d(), minPline.Pline.StartPoint, minPline.Pline.EndPoint);
                if (dot < -0.1)
                {
                    // The two halves replace minPline at the end of plines0, so the caller's list
                    // changes and its order shifts; each half gets its own GapBorder to pline0.
                    plines0.Remove(minPline);
                    DPline pLine0 = new DPline(minPline.Pline.StartPoint, minCross, minPline.Layer, minPline.Parent, minPline.Guid, 1);
                    DPline pLine1 = new DPline(minCross, minPline.Pline.EndPoint, minPline.Layer, minPline.Parent, minPline.Guid, 2);
                    plines0.Add(pLine0);
                    plines0.Add(pLine1);
                    gaps.Add(new GapBorder(pLine0, pline0, new DefinePoint(minCross, pLine0.Guid), new DefinePoint(xy, pline0.Guid)));
                    gaps.Add(new GapBorder(pLine1, pline0, new DefinePoint(minCross, pLine1.Guid), new DefinePoint(xy, pline0.Guid)));
                }
            }
        }

        /// <summary>
        /// Builds a DPline from a picked entity and returns its color, linetype and lineweight
        /// through the out parameters. A polyline with more than two vertices is reduced to one
        /// segment: the one nearest db when a point is given, otherwise one chosen against the
        /// closeKnee box, and null if both are null. Smaller polylines become a whole DPline, and
        /// any other object must be a Curve, because the as-cast yields null otherwise and reading
        /// its Color throws.
        /// </summary>
        public static DPline GetDPline(DBObject obj,DBPoint db,Polyline closeKnee,  out Autodesk.AutoCAD.Colors.Color color, out string linetype, out LineWeight weight)
        {

            DPline dpline = null;
            if (obj is Polyline)
            {
                var pline0 = obj as Polyline;

               
                color = pline0.Color;

                linetype = pline0.Linetype;
                weight = pline0.LineWeight;
              
                var handle = pline0.Handle;
                var handleString = handle.ToString();
                if (pline0.NumberOfVertices > 2)//如果分段数多于2.
                {
                    Point3d startPoint0 = new Point3d(), endPoint0 = new Point3d();
                    int minIndex0 = 0;
                    if (db != null)
                    {
                      
                        double minDist0 = 1e+12;
                        // Segments run from vertex i to i+1, so the loop stops one short of the
                        // last vertex and a closed polyline's closing segment is never considered.
                        for (int i = 0; i < pline0.NumberOfVertices - 1; i++)
                        {
                            Point3d startPoint = pline0.GetPoint3dAt(i);
                            Point3d endPoint = pline0.GetPoint3dAt(i + 1);
                            double length = startPoint.DistanceTo(endPoint);
                            double[] ss = WMMath.GetVector(startPoint, endPoint);
                            double[] ee = WMMath.GetVector(startPoint, db.Position);

                            // Taking CrossProduct as the planar cross product, area divided by
                            // length is half the distance from db to the segment's infinite line,
                            // which ranks segments the same as the true distance. For a segment
                            // from (0,0) to (10,0) and db at (3,4), the product is 40, area 20 and
                            // disr 2, against a true distance of 4. Where the foot falls beyond an
                            // end, half the distance to that end is used, on the same scale.
                            double area = Math.Abs(WMMath.CrossProduct(ss, ee) / 2);
                            double disr = area / length;
                            double t = (db.Position - startPoint).DotProduct(endPoint - startPoint);
                            if (t < 0) disr = startPoint.DistanceTo(db.Position) / 2;
                            else if (t > length * length) disr = endPoint.DistanceTo(db.Position) / 2;
                            if (disr < minDist0)
                            {
                                minDist0 = disr;
                                startPoint0 = startPoint;
                                endPoint0 = endPoint;
                                minIndex0 = i;
                            }

                        }

                        // The handle string serves as both parent and guid, and the chosen
                        // segment's index is passed as the last argument.
                        dpline = new DPline(startPoint0, endPoint0, pline0.Layer, handleString, handleString, minIndex0);


                    }
                    else if (closeKnee != null)
                    {
                        // Intersections are computed on the XY plane, and each temporary Line is
                        // tested against the box outline counting only points that lie on both
                        // curves.
                        var plane = new Plane(Point3d.Origin, new Vector3d(0, 0, 1));
                        Point3dCollection p3ds = null;
                        Line line0 = null;
                        double maxDist = -1;
                        int index = 0;

                        for (int i = 0; i < pline0.NumberOfVertices - 1; i++)
                        {
                            p3ds = new Point3dCollection();
                            Point3d startPoint = pline0.GetPoint3dAt(i);
                            Point3d endPoint = pline0.GetPoint3dAt(i + 1);
                            line0 = new Line(startPoint, endPoint);
                           
                            line0.IntersectWith(closeKnee, Intersect.OnBothOperands, plane, p3ds, IntPtr.Zero, IntPtr.Zero);
                            line0.Dispose();
                            if (p3ds.Count == 1)
                            {

                               // With one crossing, the test treats closeKnee's start vertex as
                               // the top-left corner and vertex 2 as the bottom-right one, and
                               // measures to the crossing from the segment's start when that start
                               // is inside the box, otherwise from its end.
                               if( startPoint.X >= closeKnee.StartPoint.X && startPoint.Y <= closeKnee.StartPoint.Y && startPoint.X <= closeKnee.GetPoint3dAt(2).X && startPoint.Y >= closeKnee.GetPoint3dAt(2).Y)
                                {
                                    double dist = startPoint.DistanceTo(p3ds[0]);
                                    if (dist > maxDist)
                                    {
                                        maxDist = dist;
                                        startPoint0 = startPoint;
                                        endPoint0 = endPoint;
                                        index = i;
                                    }
                                }
                                else
                                {
                                    double dist1 = endPoint.DistanceTo(p3ds[0]);
                                    if (dist1 > maxDist)
                                    {
                                        maxDist = dist1;
                                        startPoint0 = startPoint;
                                        endPoint0 = endPoint;
                                        index = i;
                                    }
                                }

                               
                            }
                            else if (p3ds.Count == 2)
                            {
                                // Two crossings mean the segment passes right through the box, and
                                // the length between the two crossings is measured.
                                var dist2 = p3ds[0].DistanceTo(p3ds[1]);
                                if (dist2 > maxDist)
                                {
                                    maxDist = dist2;
                                    startPoint0 = startPoint;
                                    endPoint0 = endPoint;
                                    index = i;
                                }
                            }

                        }
                        dpline = new DPline(startPoint0, endPoint0, pline0.Layer, handleString, handleString, index);
                    }

                }
                else
                {
                    // A polyline with two or fewer vertices is taken whole through DPline's own
                    // constructor.
                    dpline = new DPline(pline0);
                }
            }
            else
            {
                var line0 = obj as Curve;
                color = line0.Color;
                linetype = line0.Linetype;
                weight = line0.LineWeight;
                dpline = new DPline(line0);
            }
            return dpline;
        }

    }

}
