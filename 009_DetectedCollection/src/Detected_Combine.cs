/*
 * Traces one wiring or piping run through a drawing, one pipe segment at a time. All state is held
 * in static fields. SetBasicData (and, for resultLines, the caller) must fill them before a trace
 * starts. From each segment the trace tries a fixed chain to place its free end:
 * CheckingStartPoint, then CheckingEndPoint, then connected pipes (GetPipeByPipe), then reference
 * lines (GetPont), gap lines (GetGap), equipment blocks (GetBlock) and finally crossing points
 * (GetCross). Each newly found segment is appended to resultLines.Nexts and traced again depth
 * first. Pipes and blocks are removed from their pools once used, so each is taken at most once
 * and the recursion ends when nothing new connects. Blocks reached along the way have their height
 * strings counted in height_dics.
 */
using CADLocation;
using System.Collections.Generic;
using System.Linq;

namespace DetectedCollection
{
    /// <summary>
    /// Za_P0001 = 照明配管 
    /// Za_P0002 = 電力配管
    /// Za_P0003 = 弱電配管（通信含む）
    /// Za_P0004 = 弱電配管（テレビ含む）
    /// 排水配管（雨水含む）=Za_P0011!= Za_P0012
    /// 給水配管= Za_P0014
    /// 冷媒配管= Za_P0019
    /// 消火配管（自火報含む）= Za_P0022!=Za_P0024
    /// D0001　LANケーブル
    /// D0002　SKYPLAN個別型スモークディテクタ
    /// D0004　SKYPLAN個別型熱感知器
    /// D0007　SKYPLANベル
    /// D0008　SKYPLAN配線用表示灯
    /// Dh0002 ダクト
    /// LkW0009　水栓 => Za_P0014
    /// LkW0010　水栓 => Za_P0014
    /// LkW0011　大便器 => Za_P0014 && Za_P0011|| Za_P0012
    /// </summary>
    public static class Detected_Combine
    {
        public static Couple couple;
        /// <summary>
        /// Holds the segments found so far, in the order they were reached. GetPipeByBlock reads it
        /// to skip pipes that are already part of the run, so it must be non-null before
        /// GetPipeByBlock, GetPipeByPipe or CheckingStartPoint run; SetBasicData does not set it.
        /// </summary>
        public static TempResult resultLines;
        /// <summary>
        /// Overwritten with one fixed label each time GetBlock consumes a block; nothing in this
        /// class reads it back.
        /// </summary>
        public static string type;
        public static Next next;
        /// <summary>
        /// Terminal of the run. CheckingStartPoint pins a segment's free end here when it comes
        /// within the given distance; when null that check is skipped.
        /// </summary>
        public static double[] startPoint;
        /// <summary>
        /// Second terminal, used by CheckingEndPoint the same way; when null the trace goes
        /// straight on to GetPipeByPipe.
        /// </summary>
        public static double[] endPoint;
        /// <summary>
        /// Candidate reference lines searched by GetPont; a null or empty list sends the trace
        /// straight to GetGap.
        /// </summary>
        public static List<DefinePolyline> ponts;
        /// <summary>
        /// Candidate gap lines searched by GetGap. CalcPontByPoint, CalcGapByPoint and the two
        /// ByPline methods remove the line they start from out of the list they are given, so a
        /// later search does not pick it again.
        /// </summary>
        public static List<DefinePolyline> gaps;
        /// <summary>
        /// Pool of pipe segments not yet placed in the run. GetPipe, GetPipeByBlock and
        /// GetClosePipes remove entries as they take them; this is what stops the mutual recursion
        /// from visiting a segment twice.
        /// </summary>
        public static List<DefinePipeLine> pipes;
        /// <summary>
        /// Crossing points used by GetCross as the last resort; it is never shrunk.
        /// </summary>
        public static List<DefinePoint> cross;
        /// <summary>
        /// Equipment blocks. GetBlock removes each block it reaches, so a block's height is counted
        /// once per trace.
        /// </summary>
        public static List<DefineBlock> blocks;
        /// <summary>
        /// Count of reached blocks per height string; only non-empty heights are counted.
        /// SetBasicData replaces it with an empty dictionary.
        /// </summary>
        public static Dictionary<string,int> height_dics;
        /// <summary>
        /// 获取空线中的一根 需要的是火警线
        /// </summary>
        /// <param name="point"></param>
        /// <param name="ponts"></param>
        /// <param name="scale"></param>
        /// <param name="tolerance"></param>
        public static void GetPont(double[] point, List<DefinePolyline> ponts, ref DefinePolyline pline,ref double[] crossPoint, double scale, double tolerance,double weight)
        {
            // A line qualifies only if its distance is below both weight1 and the running minimum,
            // which starts at scale * 10. Example: scale 0.2, tolerance 1000, weight 0 gives
            // weight1 = 200 but min = 2, so only lines closer than 2 are ever taken.
            double weight1 = scale * tolerance + weight;
            double min = scale * 10;
            for (int i = 0; i < ponts.Count; i++)
            {
                // Returns the distance from the point to the line and writes the foot point into
                // crossPoint through the ref argument on every call.
                double pline_distance = BasicMethod.PointToStraightlineDistance(point, ponts[i], ref crossPoint);
                if (pline_distance < weight1)//增加第一筛选
                {
                    // Strict comparison: when two lines are equally close the earlier one in the
                    // list is kept; if none qualifies, pline is left as the caller passed it.
                    if (pline_distance < min)
                    {
                        pline = ponts[i];
                        min = pline_distance;
                    }
                }
            }
        }

        /// <summary>
        /// Same nearest-line search as the array overload, taking the probe point as a DefinePoint.
        /// </summary>
        public static void GetPont(DefinePoint point, List<DefinePolyline> ponts, ref DefinePolyline pline, ref double[] crossPoint, double scale, double tolerance, double weight)
        {
            double weight1 = scale * tolerance + weight;
            double min = scale * 10;
            for (int i = 0; i < ponts.Count; i++)
            {
                double pline_distance = BasicMethod.PointToStraightlineDistance(point, ponts[i], ref crossPoint);
                if (pline_distance < weight1)//增加第一筛选
                {
                    if (pline_distance < min)
                    {
                        pline = ponts[i];
                        min = pline_distance;
                    }
                }
            }
        }

        public static void GetPonts(DefinePoint point, List<DefinePolyline> ponts, ref List<DefinePolyline> plines, double scale, double tolerance, double weight)
        {
            plines = new List<DefinePolyline>();
            double weight1 = scale * tolerance + weight;
            foreach (DefinePolyline pOld in ponts)
            {
            }
        }

        /// <summary>
        /// Measures both ends of the given line against each candidate and uses only the nearer
        /// end. The chosen line and that end's foot point are returned together, so crossPoint
        /// always belongs to pline.
        /// </summary>
        public static void GetPont(DefinePolyline line, List<DefinePolyline> ponts, ref DefinePolyline pline, ref double[] crossPoint, double scale, double tolerance, double weight)
        {
            double[] point1 = null, point2 = null;
            double weight1 = scale * tolerance + weight;
            double min = scale * 10;
            for (int i = 0; i < ponts.Count; i++)
            {
                double pline_distance1 = BasicMethod.PointToStraightlineDistance(line.StartPoint, ponts[i], ref point1);
                //给水的末端判断较为宽松，末端位置很可能和之前的线有无限接近情况
                double pline_distance2 = BasicMethod.PointToStraightlineDistance(line.EndPoint, ponts[i], ref point2);
                // Candidates for which BasicMethod.Judge holds over the two end distances are not
                // considered at all.
                if (BasicMethod.Judge(pline_distance1, pline_distance2))//在直线的同侧
                    continue;

                // When both ends are exactly as far from the candidate, neither branch runs and
                // the candidate is ignored. Example: distances 3 and 3 skip it, while 3 and 8 test
                // 3 against weight1 and min.
                if (pline_distance1 > pline_distance2)//第二个点更近
                {
                    if (pline_distance2 < weight1)//增加第一筛选
                    {
                        if (pline_distance2 < min)
                        {
                            pline = ponts[i];
                            crossPoint = point2;
                            min = pline_distance2;
                        }
                    }
                }
                else if (pline_distance1 < pline_distance2)
                {
                    if (pline_distance1 < weight1)//增加第一筛选
                    {
                        if (pline_distance1 < min)
                        {
                            pline = ponts[i];
                            crossPoint = point1;
                            min = pline_distance1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same filter as the single-line overload but collects every qualifying candidate instead
        /// of the nearest one. plines is replaced with a new list, so an empty result means nothing
        /// qualified.
        /// </summary>
        public static void GetPonts(DefinePolyline line, List<DefinePolyline> ponts, ref List<DefinePolyline> plines, double scale, double tolerance, double weight)
        {
            double[] point1 = null, point2 = null;
            plines = new List<DefinePolyline>();
            double weight1 = scale * tolerance + weight;
            for (int i = 0; i < ponts.Count; i++)
            {
                double pline_distance1 = BasicMethod.PointToStraightlineDistance(line.StartPoint, ponts[i], ref point1);
                //给水的末端判断较为宽松，末端位置很可能和之前的线有无限接近情况
                double pline_distance2 = BasicMethod.PointToStraightlineDistance(line.EndPoint, ponts[i], ref point2);
                if (BasicMethod.Judge(pline_distance1, pline_distance2))//在直线的同侧
                    continue;

                if (pline_distance1 > pline_distance2)//第二个点更近
                {
                    if (pline_distance2 < weight1)//增加第一筛选
                    {
                        plines.Add(ponts[i]);
                    }
                }
                else if (pline_distance1 < pline_distance2)
                {
                    if (pline_distance1 < weight1)//增加第一筛选
                    {
                        plines.Add(ponts[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Fourth step of the trace chain: tries to place the free end of next on a reference line,
        /// and otherwise hands next on to GetGap.
        /// </summary>
        public static void GetPont(Next next)
        {
            if (ponts == null || ponts.Count == 0)
            {
                GetGap(next);
            }
            else
            {
                // The local startPoint and endPoint declared here shadow the static terminals, so
                // the assignments below never change the run's terminals.
                double minDis = 100000;
                double[] startPoint = null, endPoint = null;
                // Direction vector of the current pipe, used to recognise reference lines that run
                // parallel to it.
                double[] LineVector = new double[2] { next.pipe.StartPoint.X - next.pipe.EndPoint.X, next.pipe.StartPoint.Y - next.pipe.EndPoint.Y };
                DefinePolyline pline = null;
                // Only startPt is set, so the pipe's EndPoint is the end still to be placed and is
                // the point measured below.
                if (next.startPt != null && next.endPt == null)//起始点未整定
                {
                    foreach (DefinePolyline line in ponts)
                    {
                        double[] currpoint = new double[2] { line.StartPoint.X - line.EndPoint.X, line.StartPoint.Y - line.EndPoint.Y };
                        // A near-zero determinant of the two direction vectors means the lines are
                        // almost parallel. det1 then tests whether the pipe's start lies off the
                        // candidate line. Example: pipe (0,0)-(10,0) and line (0,5)-(20,5) give
                        // det 0, then |det1| = 20 * 5 = 100, so this parallel but offset line is
                        // skipped. A collinear line gives det1 0 and stays a candidate.
                        double det = BasicMethod.determinant(LineVector, currpoint);
                        if (det > -0.5 && det < 0.5)
                        {
                            double[] V1 = new double[2] { line.StartPoint.X - next.pipe.StartPoint.X, line.StartPoint.Y - next.pipe.StartPoint.Y };
                            double det1 = BasicMethod.determinant(currpoint, V1);
                            if (det1 < -0.5 || det1 > 0.5)
                            {
                                continue;
                            }
                        }

                        // The foot point of the free end on the line is written into endPoint.
                        // Each closer line is recorded on next and on the run at once, so both end
                        // up holding the nearest one.
                        double distance = BasicMethod.PointToStraightlineDistance(next.pipe.EndPoint, line, ref endPoint);
                        if (distance < minDis)
                        {

                            minDis = distance;
                            pline = line;
                            next.SetStartPt(minDis, endPoint);
                            resultLines.Pont = new ConnectionLine(line, endPoint, next.pipe.EndPoint);
                            startPoint = endPoint;
                        }
                    }
                    // Without a matching reference line the search falls through to gap lines.
                    if (pline == null)//计算空线 因为当匹配不到轴测线时需要匹配轴测线 所以当有gap而无pont时不需要考虑距离问题
                        GetGap(next);
                }
                else if (next.startPt == null && next.endPt != null)//终止点未整定
                {
                    // Mirror of the branch above: only endPt is set, so the pipe's StartPoint is
                    // the free end measured against each line.
                    foreach (DefinePolyline line in ponts)
                    {
                        double[] currpoint = new double[2] { line.StartPoint.X - line.EndPoint.X, line.StartPoint.Y - line.EndPoint.Y };
                        double det = BasicMethod.determinant(LineVector, currpoint);
                        if (det > -0.5 && det < 0.5)
                        {
                            double[] V1 = new double[2] { line.StartPoint.X - next.pipe.StartPoint.X, line.StartPoint.Y - next.pipe.StartPoint.Y };
                            double det1 = BasicMethod.determinant(currpoint, V1);
                            if (det1 < -0.5 || det1 > 0.5)
                            {
                                continue;
                            }
                        }

                        double distance = BasicMethod.PointToStraightlineDistance(next.pipe.StartPoint, line, ref endPoint);
                        if (distance < minDis)
                        {
                            minDis = distance;
                            pline = line;
                            next.SetEndPt(minDis, endPoint);
                            resultLines.Pont = new ConnectionLine(line, endPoint, next.pipe.StartPoint);
                            startPoint = endPoint;
                        }
                    }
                    // Falls through to GetGap only when no reference line was accepted; a match
                    // ends this step of the trace.
                    if (pline == null)
                        GetGap(next);
                }
                else if (next.startPt == null && next.endPt == null)
                {
                    // Neither end is placed yet: both sides are examined, and GetGap is called
                    // afterwards whether or not a line matched.
                    foreach (DefinePolyline line in ponts)
                    {
                        double[] currpoint = new double[2] { line.StartPoint.X - line.EndPoint.X, line.StartPoint.Y - line.EndPoint.Y };
                        double det = BasicMethod.determinant(LineVector, currpoint);
                        if (det > -0.5 && det < 0.5)
                        {
                            double[] V1 = new double[2] { line.StartPoint.X - next.pipe.StartPoint.X, line.StartPoint.Y - next.pipe.StartPoint.Y };
                            double det1 = BasicMethod.determinant(currpoint, V1);
                            if (det1 < -0.5 || det1 > 0.5)
                            {
                                continue;
                            }
                        }

                        double[] X1 = null;
                        double dis0 = BasicMethod.PointToStraightlineDistance(next.pipe.StartPoint, line, ref endPoint);
                        double dis1 = BasicMethod.PointToStraightlineDistance(next.pipe.EndPoint, line, ref X1);
                        if (dis0 < dis1)
                        {
                            if (dis0 < minDis)
                            {
                                minDis = dis0;
                                pline = line;
                                next.SetEndPt(minDis, endPoint);
                                startPoint = endPoint;
                            }
                        }
                        else if (dis0 > dis1)
                        {
                            if (dis1 < minDis)
                            {
                                minDis = dis1;
                                pline = line;
                                next.SetStartPt(minDis, X1);
                                startPoint = endPoint;
                            }
                        }
                    }
                    GetGap(next);
                }
            }
        }

        /// <summary>
        /// Starts a path from a free point: GetMinLengthLine finds the nearest line in ponts and
        /// its nearest point, and these two points seed the path. BasicMethod.FindPath then grows
        /// pointList2 from that line with tolerance 100. Returns null when no line was found.
        /// </summary>
        public static List<List<DefinePoint>> CalcPontByPoint(List<DefinePolyline> ponts, double[] startPoint)
        {
            double distance1 = 100000, tolerance = 100;
            double[] endPoint1 = null;
            DefinePolyline line = null;
            BasicMethod.GetMinLengthLine(startPoint, ponts, ref distance1, ref line, ref endPoint1);
            if (line != null)
            {
                //最外圈的轴测
                ponts.Remove(line);
                List<DefinePoint> pointList1 = new List<DefinePoint>() { new DefinePoint(startPoint, ""), new DefinePoint(endPoint1, "") };
                List<List<DefinePoint>> pointList2 = new List<List<DefinePoint>>();
                BasicMethod.FindPath(ponts, line, tolerance, pointList1, ref pointList2);
                return pointList2;
            }
            return null;
        }

        /// <summary>
        /// Like CalcPontByPoint, but the seed is taken from an existing connection: its EntendPoint
        /// and CrossPoint. Returns null when conn.Pline is null.
        /// </summary>
        public static List<List<DefinePoint>> CalcPontByPline(List<DefinePolyline> ponts, ConnectionLine conn)
        {
            List<List<DefinePoint>> lines = new List<List<DefinePoint>>();
            double distance1 = 100000, tolerance = 100;
            if (conn.Pline != null)
            {
                ponts.Remove(conn.Pline);
                List<DefinePoint> pointList1 = new List<DefinePoint>() { conn.EntendPoint, conn.CrossPoint };
                List<List<DefinePoint>> pointList2 = new List<List<DefinePoint>>();
                BasicMethod.FindPath(ponts, conn.Pline, tolerance, pointList1, ref pointList2);
                return pointList2;
            }
            return null;
        }

        /// <summary>
        /// Fifth step of the chain: the same parallel filter and nearest-line search as
        /// GetPont(Next), run over gaps with a starting limit of 10000 instead of 100000. Falls
        /// back to GetBlock.
        /// </summary>
        public static void GetGap(Next next)
        {
            if (gaps == null || gaps.Count == 0)
            {
                GetBlock(next);
            }
            else
            {
                double minDis = 10000;
                double[] startPoint = null, endPoint = null;
                double[] LineVector = new double[2] { next.pipe.StartPoint.X - next.pipe.EndPoint.X, next.pipe.StartPoint.Y - next.pipe.EndPoint.Y };
                DefinePolyline pline = null;
                // Only startPt is set, so the pipe's EndPoint is the free end; its foot point on
                // the nearest gap line is recorded on next.
                if (next.startPt != null && next.endPt == null)
                {
                    foreach (DefinePolyline line in gaps)
                    {
                        double[] currpoint = new double[2] { line.StartPoint.X - line.EndPoint.X, line.StartPoint.Y - line.EndPoint.Y };
                        double det = BasicMethod.determinant(LineVector, currpoint);
                        if (det > -0.5 && det < 0.5)
                        {
                            double[] V1 = new double[2] { line.StartPoint.X - next.pipe.StartPoint.X, line.StartPoint.Y - next.pipe.StartPoint.Y };
                            double det1 = BasicMethod.determinant(currpoint, V1);
                            if (det1 < -0.5 || det1 > 0.5)
                            {
                                continue;
                            }
                        }
                        double distance = BasicMethod.PointToStraightlineDistance(next.pipe.EndPoint, line, ref endPoint);
                        if (distance < minDis)
                        {
                            minDis = distance;
                            pline = line;
                            next.SetStartPt(minDis, endPoint);
                            resultLines.Gap = new ConnectionLine(line, endPoint, next.pipe.EndPoint);
                            startPoint = endPoint;
                        }
                    }
                    if (pline == null)//计算空线 因为当匹配不到轴测线时需要匹配轴测线 所以当有gap而无pont时不需要考虑距离问题
                        GetBlock(next);
                }
                else if (next.startPt == null && next.endPt != null)
                {
                    // Only endPt is set, so the pipe's StartPoint is the free end.
                    foreach (DefinePolyline line in gaps)
                    {
                        double[] currpoint = new double[2] { line.StartPoint.X - line.EndPoint.X, line.StartPoint.Y - line.EndPoint.Y };
                        double det = BasicMethod.determinant(LineVector, currpoint);
                        if (det > -0.5 && det < 0.5)
                        {
                            double[] V1 = new double[2] { line.StartPoint.X - next.pipe.StartPoint.X, line.StartPoint.Y - next.pipe.StartPoint.Y };
                            double det1 = BasicMethod.determinant(currpoint, V1);
                            if (det1 < -0.5 || det1 > 0.5)
                            {
                                continue;
                            }
                        }
                        double distance = BasicMethod.PointToStraightlineDistance(next.pipe.StartPoint, line, ref endPoint);
                        if (distance < minDis)
                        {
                            minDis = distance;
                            pline = line;
                            next.SetEndPt(minDis, endPoint);
                            resultLines.Gap = new ConnectionLine(line, endPoint, next.pipe.StartPoint);
                            startPoint = endPoint;
                        }
                    }
                    if (pline == null)
                        GetBlock(next);
                }
                else if (next.startPt == null && next.endPt == null)
                {
                    foreach (DefinePolyline line in gaps)
                    {
                        double[] currpoint = new double[2] { line.StartPoint.X - line.EndPoint.X, line.StartPoint.Y - line.EndPoint.Y };
                        double det = BasicMethod.determinant(LineVector, currpoint);
                        if (det > -0.5 && det < 0.5)
                        {
                            double[] V1 = new double[2] { line.StartPoint.X - next.pipe.StartPoint.X, line.StartPoint.Y - next.pipe.StartPoint.Y };
                            double det1 = BasicMethod.determinant(currpoint, V1);
                            if (det1 < -0.5 || det1 > 0.5)
                            {
                                continue;
                            }
                        }

                        double[] X1 = null;
                        double dis0 = BasicMethod.PointToStraightlineDistance(next.pipe.StartPoint, line, ref endPoint);
                        // Both pipe ends are measured: StartPoint into endPoint and EndPoint into
                        // X1.
                        double dis1 = BasicMethod.PointToStraightlineDistance(next.pipe.EndPoint, line, ref X1);
                        if (dis0 > dis1)
                        {
                            if (dis1 < minDis)
                            {
                                minDis = dis1;
                                pline = line;
                                next.SetEndPt(minDis, X1);
                                startPoint = X1;
                            }
                        }
                        else if (dis0 < dis1)
                        {
                            if (dis0 < minDis)
                            {
                                minDis = dis0;
                                pline = line;
                                next.SetStartPt(minDis, endPoint);
                                startPoint = endPoint;
                            }
                        }
                    }
                    GetBlock(next);
                }
            }
        }

        /// <summary>
        /// Gap-line counterpart of CalcPontByPoint. The nearest gap line is taken out of gaps
        /// before FindPath runs over the remaining gaps, and null is returned when gaps holds no
        /// line.
        /// </summary>
        public static List<List<DefinePoint>> CalcGapByPoint(List<DefinePolyline> gaps, double[] point)
        {
            double distance1 = 100000, tolerance = 100;
            double[] endPoint1 = null;
            DefinePolyline line = null;
            BasicMethod.GetMinLengthLine(point, gaps, ref distance1, ref line, ref endPoint1);
            if (line != null)
            {
                //最外圈的轴测
                gaps.Remove(line);

                List<DefinePoint> pointList1 = new List<DefinePoint>() { new DefinePoint(point, ""), new DefinePoint(endPoint1, "") };
                List<List<DefinePoint>> pointList2 = new List<List<DefinePoint>>();
                BasicMethod.FindPath(gaps, line, tolerance, pointList1, ref pointList2);

                return pointList2;
            }
            return null;
        }

        /// <summary>
        /// Seeds a path from conn's EntendPoint and CrossPoint after removing conn.Pline from gaps;
        /// returns null when conn.Pline is null.
        /// </summary>
        public static List<List<DefinePoint>> CalcGapByPline(List<DefinePolyline> gaps, ConnectionLine conn)
        {
            List<List<DefinePoint>> lines = new List<List<DefinePoint>>();
            double distance1 = 100000, tolerance = 100;
            if (conn.Pline != null)
            {
                gaps.Remove(conn.Pline);
                List<DefinePoint> pointList1 = new List<DefinePoint>() { conn.EntendPoint, conn.CrossPoint };
                List<List<DefinePoint>> pointList2 = new List<List<DefinePoint>>();
                BasicMethod.FindPath(gaps, conn.Pline, tolerance, pointList1, ref pointList2);
                return pointList2;
            }
            return null;
        }

        /// <summary>
        /// Last step of the chain, with no further fallback. It snaps the free end of next to a
        /// crossing point within range, and does nothing when cross is null or empty or no point is
        /// in range.
        /// </summary>
        public static void GetCross(Next next)
        {
            if (cross == null || cross.Count == 0)
            {
            }
            else
            {
                double MinDis = 1000000;
                double tolerance = 1000, scale = 0.2, margin = 10000;
                // Range is 0.2 + 10000 = 10000.2 drawing units; tolerance is declared but not part
                // of it.
                double weight = scale + margin;
                DefinePoint point = null;
                // Only startPt is set: the nearest crossing point to the pipe's EndPoint within
                // range becomes next's end point. Each closer point overwrites the previous one.
                if (next.startPt != null && next.endPt == null)
                {
                    DefinePoint pointCurrent = next.pipe.EndPoint;
                    foreach (DefinePoint crosspoint in cross)
                    {
                        DefinePoint crosspointCurrent = crosspoint;
                        double crosspointDistance = BasicMethod.GetDistance(pointCurrent, crosspointCurrent);
                        if (crosspointDistance < weight)
                        {
                            if (crosspointDistance < MinDis)
                            {
                                MinDis = crosspointDistance;
                                point = crosspointCurrent;
                                next.SetEndPt(MinDis, point);
                            }
                        }
                    }
                }
                else if (next.startPt == null && next.endPt != null)
                {
                    DefinePoint pointCurrent = next.pipe.StartPoint;
                    foreach (DefinePoint crosspoint in cross)
                    {
                        DefinePoint crosspointCurrent = crosspoint;
                        double crosspointDistance = BasicMethod.GetDistance(pointCurrent, crosspointCurrent);
                        if (crosspointDistance < weight)
                        {
                            if (crosspointDistance < MinDis)
                            {
                                MinDis = crosspointDistance;
                                point = crosspointCurrent;
                                next.SetStartPt(MinDis, point);
                            }
                        }
                    }
                }
                else if (next.startPt == null && next.endPt == null)
                {
                    foreach (DefinePoint crosspoint in cross)
                    {
                        DefinePoint crosspointCurrent = crosspoint;
                        double crosspointDistanceOfStartPoint = BasicMethod.GetDistance(crosspointCurrent, next.pipe.StartPoint);
                        double crosspointDistanceOfEndPoint = BasicMethod.GetDistance(crosspointCurrent, next.pipe.EndPoint);
                        // Each crossing point is measured against both pipe ends and assigned to
                        // the nearer one when it is nearer than any point taken so far. A tie goes
                        // to the start end.
                        if (crosspointDistanceOfStartPoint <= crosspointDistanceOfEndPoint)
                        {
                            if (crosspointDistanceOfStartPoint < weight && crosspointDistanceOfStartPoint < MinDis)
                            {
                                MinDis = crosspointDistanceOfStartPoint;
                                point = crosspointCurrent;
                                next.SetStartPt(MinDis, point);
                            }
                        }
                        else
                        {
                            if (crosspointDistanceOfEndPoint < weight && crosspointDistanceOfEndPoint < MinDis)
                            {
                                MinDis = crosspointDistanceOfEndPoint;
                                point = crosspointCurrent;
                                next.SetEndPt(MinDis, point);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sixth step of the chain: blocks whose area, as judged by DefineBlock.Container, holds
        /// the free end are consumed, and their heights are counted. Falls back to GetCross when
        /// there are no blocks or when both ends of next are already placed.
        /// </summary>
        public static void GetBlock(Next next)
        {
            if (blocks == null || blocks.Count == 0)
            {
                GetCross(next);
            }
            else
            {
                // Fixed arguments passed to every Container call below.
                double scale = 0.1, tolerance = 1000, extra = 0.2;

                if (next.startPt != null && next.endPt == null)
                {
                    // The local startPoint here is the pipe's EndPoint, the free end; it shadows
                    // the static terminal.
                    DefinePoint startPoint = next.pipe.EndPoint;
                    DefineBlock block = null;
                    double distance = 100000;
                    for (int i = 0; i < blocks.Count; i++)
                    {
                        // Each block nearer to the free end than the best so far replaces block,
                        // so after the loop block is the nearest one.
                        if (blocks[i].Container(startPoint, tolerance, extra, scale))
                        {
                            double currdis = startPoint.DistanceToOther(blocks[i].center);
                            if (distance > currdis)
                            {
                                block = blocks[i];
                                distance = currdis;
                                // Removing at i and stepping i back keeps the next block from
                                // being skipped. It also takes the block out of the shared pool
                                // for the rest of the trace.
                                blocks.RemoveAt(i);
                                i--;
                                type = "照明配线";//现在只认定为照明配线 之后还会出现照明配线和电力配线
                                // Each consumed block adds one to its height's count. Example: two
                                // blocks with height "2400" leave height_dics["2400"] at 2, while
                                // a null or empty height is not counted.
                                if (!string.IsNullOrEmpty(block.height))
                                {
                                    if (!height_dics.ContainsKey(block.height))
                                        height_dics.Add(block.height, 0);
                                    height_dics[block.height] += 1;
                                }
                            }
                        }
                    }
                    // Continues the trace from the pipes that touch the chosen block, if one was
                    // found.
                    if (block != null)
                        GetPipeByBlock(block);
                }
                else if (next.startPt == null && next.endPt != null)
                {
                    // Only endPt is set: the same block search runs on the pipe's StartPoint. This
                    // branch does not continue the trace afterwards.
                    DefinePoint startPoint = next.pipe.StartPoint;
                    DefineBlock block = null;
                    double distance = 100000;
                    for (int i = 0; i < blocks.Count; i++)
                    {
                        if (blocks[i].Container(startPoint, tolerance, extra, scale))
                        {
                            double currdis = startPoint.DistanceToOther(blocks[i].center);
                            if (distance > currdis)
                            {
                                block = blocks[i];
                                distance = currdis;
                                blocks.RemoveAt(i);
                                i--;
                                type = "照明配线";//现在只认定为照明配线 之后还会出现照明配线和电力配线
                                if (!string.IsNullOrEmpty(block.height))
                                {
                                    if (!height_dics.ContainsKey(block.height))
                                        height_dics.Add(block.height, 0);
                                    height_dics[block.height] += 1;
                                }
                            }
                        }
                    }
                }
                else if (next.startPt == null && next.endPt == null)
                {
                    double currdis1 = 100000, currdis2 = currdis1;
                    DefinePipeLine pipe = next.pipe;
                    DefineBlock block1 = null, block2 = null;
                    for (int i = 0; i < blocks.Count; i++)
                    {
                        // A block that holds both pipe ends is assigned to the end nearer its
                        // centre. block1 collects end-side blocks and block2 start-side blocks,
                        // each limited by its own running distance.
                        if (blocks[i].Container(pipe.StartPoint, tolerance, extra, scale) && blocks[i].Container(pipe.EndPoint, tolerance, extra, scale))
                        {
                            //第三种情况  其block包含此线的全部
                            double disstart = pipe.StartPoint.DistanceToOther(blocks[i].center);
                            double disend = pipe.EndPoint.DistanceToOther(blocks[i].center);

                            // A tie, where both ends are equally far from the centre, counts as
                            // the end side.
                            if (disstart >= disend)
                            {
                                if (currdis1 > disend)
                                {
                                    currdis1 = disend;
                                    block1 = blocks[i];
                                    blocks.RemoveAt(i);
                                    i--;

                                    type = "照明配线";//现在只认定为照明配线 之后还会出现照明配线和电力配线
                                    if (!string.IsNullOrEmpty(block1.height))
                                    {
                                        if (!height_dics.ContainsKey(block1.height))
                                            height_dics.Add(block1.height, 0);
                                        height_dics[block1.height] += 1;
                                    }
                                }
                            }
                            else
                            {
                                if (currdis2 > disstart)
                                {
                                    currdis2 = disstart;
                                    block2 = blocks[i];
                                    blocks.RemoveAt(i);
                                    i--;

                                    type = "照明配线";//现在只认定为照明配线 之后还会出现照明配线和电力配线
                                    if (!string.IsNullOrEmpty(block2.height))
                                    {
                                        if (!height_dics.ContainsKey(block2.height))
                                            height_dics.Add(block2.height, 0);
                                        height_dics[block2.height] += 1;
                                    }
                                }
                            }

                        }
                        else if (blocks[i].Container(pipe.StartPoint, tolerance, extra, scale))
                        {
                            double disstart = pipe.StartPoint.DistanceToOther(blocks[i].center);
                            if (currdis2 > disstart)
                            {
                                currdis2 = disstart;
                                block2 = blocks[i];
                                blocks.RemoveAt(i);
                                i--;

                                type = "照明配线";//现在只认定为照明配线 之后还会出现照明配线和电力配线
                                if (!string.IsNullOrEmpty(block2.height))
                                {
                                    if (!height_dics.ContainsKey(block2.height))
                                        height_dics.Add(block2.height, 0);
                                    height_dics[block2.height] += 1;
                                }
                            }
                        }
                        else if (blocks[i].Container(pipe.EndPoint, tolerance, extra, scale))
                        {
                            double disend = pipe.EndPoint.DistanceToOther(blocks[i].center);
                            if (currdis1 > disend)
                            {
                                currdis1 = disend;
                                block1 = blocks[i];
                                blocks.RemoveAt(i);
                                i--;

                                type = "照明配线";//现在只认定为照明配线 之后还会出现照明配线和电力配线
                                if (!string.IsNullOrEmpty(block1.height))
                                {
                                    if (!height_dics.ContainsKey(block1.height))
                                        height_dics.Add(block1.height, 0);
                                    height_dics[block1.height] += 1;
                                }
                            }
                        }
                    }
                }
                else
                    GetCross(next);
            }
        }

        /// <summary>
        /// 获得主要的线路 点 线等等
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="pontLayer"></param>
        /// <param name="pipeLayer"></param>
        /// <param name="pipeColor"></param>
        /// <param name="pipeWidth"></param>
        /// <param name="getcross"></param>
        /// <param name="getblock"></param>
        public static void GetLayerData(LayerData layer, string pontLayer, string pipeLayer, int[] pipeColor, string pipeWidth, bool getcross, bool getblock)
        {
            // Rebuilds the pools from a parsed layer, replacing any lists set earlier by
            // SetBasicData.
            ponts = new List<DefinePolyline>();
            gaps = new List<DefinePolyline>();
            pipes = new List<DefinePipeLine>();
            // A null or empty pontLayer keeps every reference line; otherwise only lines on that
            // layer are kept.
            if (pontLayer != null && !string.IsNullOrEmpty(pontLayer))
                ponts.AddRange(layer.pline_Pont.Where(predicate => predicate.Layer == pontLayer));
            else
                ponts.AddRange(layer.pline_Pont);

            // Gap lines are always taken unfiltered.
            gaps.AddRange(layer.pline_Gap);

            if (string.IsNullOrEmpty(pipeLayer))
            {
                foreach (DefinePipeLines pipe in layer.pline_Pipes)
                {
                    pipes.AddRange(pipe.Pipes);
                }
            }
            else
            {
                DefinePipeLines pipeLines = layer.pline_Pipes.FirstOrDefault(predicate => predicate.Layer == pipeLayer && predicate.LineColor[0] == pipeColor[0] && predicate.LineColor[1] == pipeColor[1] && predicate.LineColor[2] == pipeColor[2] && predicate.LineWeight == pipeWidth);
                if (pipeLines != null)
                    pipes.AddRange(pipeLines.Pipes);
            }

            // cross and blocks are replaced only when their flags are true; otherwise they keep
            // whatever they held before.
            if (getcross)
            {
                cross = new List<DefinePoint>();
                cross.AddRange(layer.crossPoints);
            }
            if (getblock)
            {
                blocks = new List<DefineBlock>();
                blocks.AddRange(layer.block);
            }
        }

        /// <summary>
        /// 针对照明配线 看看两点之间最近的交叉点
        /// </summary>
        /// <param name="points"></param>
        /// <param name="point"></param>
        public static DefinePoint GetCross(List<DefinePoint> points, double[] point)
        {
            // Returns the crossing point nearest to point, with no distance limit. Returns null
            // for an empty list, and on ties the first point in the list wins.
            double tolerance = 1000, extra = 0.2;
            double margin = tolerance * extra * 10;
            //找到要使用的交叉点
            double MinDis1 = 1000000000;
            double tolerance1 = tolerance * extra + margin;
            DefinePoint validCrossPoint = null;
            foreach (DefinePoint crosspoint in points)
            {
                double crosspointDistance = BasicMethod.GetDistance(crosspoint, point);
                if (crosspointDistance < MinDis1)
                {
                    MinDis1 = crosspointDistance;
                    validCrossPoint = crosspoint;
                }
            }
            return validCrossPoint;
        }

        /// <summary>
        /// 整定起始点（这个算法用于简单图纸生成）
        /// </summary>
        /// <param name="next"></param>
        /// <param name="condition"></param>
        public static void CheckingStartPoint(Next next, double condition)
        {
            // First step of the chain. Without a start terminal the check moves to
            // CheckingEndPoint.
            if (startPoint == null)
            {
                CheckingEndPoint(next, condition);
            }
            else
            {
                // Only startPt is set: if the pipe's EndPoint lies closer than condition to the
                // terminal, that end is pinned to the terminal and this branch of the trace stops
                // there.
                if (next.startPt != null && next.endPt == null)//起始点未整定
                {
                    DefinePoint point1 = next.pipe.EndPoint;
                    double distance = BasicMethod.GetDistance(startPoint, point1);
                    bool result = distance < condition;
                    if (result)
                    {
                        next.SetEndPt(distance, startPoint);
                    }
                    else
                    {
                        CheckingEndPoint(next, condition);
                    }
                }
                else if (next.startPt == null && next.endPt != null)//终止点未整定
                {
                    // Only endPt is set: the pipe's StartPoint is tested and pinned to the
                    // terminal the same way.
                    DefinePoint point1 = next.pipe.StartPoint;
                    double distance = BasicMethod.GetDistance(startPoint, point1);
                    bool result = distance < condition;
                    if (result)
                    {
                        next.SetStartPt(distance, startPoint);
                    }
                    else
                    {
                        CheckingEndPoint(next, condition);
                    }
                }
                else if (next.startPt == null && next.endPt == null)//都没整定
                {
                    // Both ends are free, so the nearer end is tested and CheckingEndPoint always
                    // follows. Example: terminal (0,0), pipe (5,0)-(100,0) and condition 10 give 5
                    // <= 95 and 5 < 10, so the start is pinned at distance 5.
                    double startPointDistance = BasicMethod.GetDistance(startPoint, next.pipe.StartPoint);
                    double endPointDistance = BasicMethod.GetDistance(startPoint, next.pipe.EndPoint);
                    if (startPointDistance > endPointDistance)
                    {
                        if (endPointDistance < condition)
                        {
                            next.SetEndPt(endPointDistance, startPoint);
                        }
                    }
                    else if (startPointDistance <= endPointDistance)
                    {
                        if (startPointDistance < condition)
                        {
                            next.SetStartPt(startPointDistance, startPoint);
                        }
                    }
                    CheckingEndPoint(next, condition);
                }
            }
        }

        /// <summary>
        /// 整定终止点 CheckingEndPoint(next, 10000);
        /// </summary>
        /// <param name="next"></param>
        /// <param name="condition"></param>
        public static void CheckingEndPoint(Next next, double condition)
        {
            // Second step of the chain: the same test against the end terminal, which otherwise
            // hands next to GetPipeByPipe.
            if (endPoint == null)
            {
                GetPipeByPipe(next);
            }
            else
            {
                // Only startPt is set: the pipe's EndPoint is compared with the end terminal; a
                // match stops the trace here.
                if (next.startPt != null && next.endPt == null)//起始点未整定
                {
                    DefinePoint point1 = next.pipe.EndPoint;
                    double distance = BasicMethod.GetDistance(endPoint, point1);
                    bool result = distance < condition;
                    if (result)
                    {
                        next.SetEndPt(distance, endPoint);
                    }
                    else
                    {
                        GetPipeByPipe(next);
                    }
                }
                else if (next.startPt == null && next.endPt != null)//终止点未整定
                {
                    DefinePoint point1 = next.pipe.StartPoint;
                    double distance = BasicMethod.GetDistance(endPoint, point1);
                    bool result = distance < condition;
                    if (result)
                    {
                        next.SetStartPt(distance, endPoint);
                    }
                    else
                    {
                        GetPipeByPipe(next);
                    }
                }
                else if (next.startPt == null && next.endPt == null)//都没整定
                {
                    // Both ends are free: the nearer end is pinned if it lies within condition,
                    // and GetPipeByPipe runs in either case.
                    double startPointDistance = BasicMethod.GetDistance(endPoint, next.pipe.StartPoint);
                    double endPointDistance = BasicMethod.GetDistance(endPoint, next.pipe.EndPoint);
                    if (startPointDistance > endPointDistance)
                    {
                        if (endPointDistance < condition)
                        {
                            next.SetEndPt(endPointDistance, endPoint);
                        }
                    }
                    else if (startPointDistance <= endPointDistance)
                    {
                        if (startPointDistance < condition)
                        {
                            next.SetStartPt(startPointDistance, endPoint);
                        }
                    }
                    GetPipeByPipe(next);
                }
            }
        }

        /// <summary>
        /// Loads the terminals and candidate pools for a new trace and resets height_dics. The
        /// lists are stored as given, so the removals made during the trace change the caller's
        /// lists too.
        /// </summary>
        public static void SetBasicData(double[] startPoint, double[] endPoint, List<DefinePolyline> ponts, List<DefinePolyline> gaps, List<DefinePipeLine> pipes, List<DefinePoint> cross, List<DefineBlock> blocks)
        {
            Detected_Combine.startPoint = startPoint;
            Detected_Combine.endPoint = endPoint;
            Detected_Combine.ponts = ponts;
            Detected_Combine.gaps = gaps;
            Detected_Combine.pipes = pipes;
            Detected_Combine.cross = cross;
            Detected_Combine.blocks = blocks;
            height_dics = new Dictionary<string, int>();
        }

        /// <summary>
        /// 针对block补线 获得最近的线 
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="point"></param>
        public static List<Next> GetClosePipes(List<DefinePipeLine> pipes, double[] point)
        {
            // Pipes are accepted when their nearer end is within 1000 * 0.2 + 500 = 700 of the
            // point.
            double tolerance = 1000, extra = 0.2;
            double margin = tolerance / 2;
            double tolerance1 = tolerance * extra + margin;
            List<Next> nexts = new List<Next>();
            for (int i = 0; i < pipes.Count; i++)
            {
                DefinePipeLine line = pipes[i];
                double dis1 = BasicMethod.GetDistance(line.StartPoint, point);
                double dis2 = BasicMethod.GetDistance(line.EndPoint, point);

                // A tie between the two ends goes to the start. The accepted end is pinned to the
                // given point, and the pipe leaves the list passed in, so it cannot be returned
                // twice.
                if (dis1 <= dis2)
                {
                    if (dis1 < tolerance1)
                    {
                        Next next = new Next(line);
                        next.SetStartPt(dis1, point);
                        nexts.Add(next);

                        pipes.RemoveAt(i);
                        i -= 1;
                    }
                }
                else
                {
                    if (dis2 < tolerance1)
                    {
                        Next next = new Next(line);
                        next.SetEndPt(dis2, point);
                        nexts.Add(next);

                        pipes.RemoveAt(i);
                        i -= 1;
                    }
                }
            }
            return nexts;
        }

        /// <summary>
        /// 获取block里的线段
        /// </summary>
        /// <param name="block"></param>
        public static void GetPipeByBlock(DefineBlock block)
        {
            //这一步 只用来包含此block的内部存在的线
            List<Next> containedPipes = new List<Next>();
            //这种判断会把在起始点完全相等的线无差别考虑进来 注意 应为缓存里面排除了相同的线
            for (int i = 0; i < pipes.Count; i++)
            {
                // Pipes already in the run, matched by Handle, are skipped; ends are not compared.
                Next nextHave = resultLines.Nexts.FirstOrDefault(predicate => predicate.pipe.Handle == pipes[i].Handle);//这里不会判断起始点和终止点

                if (nextHave != null)//重复的线跳过
                    continue;

                // Inclusive bounding-box test against block.min and block.max; here both ends lie
                // inside the box.
                if (pipes[i].StartPoint.X >= block.min[0] && pipes[i].StartPoint.X <= block.max[0] && pipes[i].StartPoint.Y >= block.min[1] && pipes[i].StartPoint.Y <= block.max[1] && pipes[i].EndPoint.X >= block.min[0] && pipes[i].EndPoint.X <= block.max[0] && pipes[i].EndPoint.Y >= block.min[1] && pipes[i].EndPoint.Y <= block.max[1])
                {
                    double disCenterOfStartPoint = BasicMethod.GetDistance(pipes[i].StartPoint, block.center);
                    double disCenterOfEndPoint = BasicMethod.GetDistance(pipes[i].EndPoint, block.center);
                    Next next = new Next(pipes[i]);
                    //下面是为了禁止原来缓存中血缘关系的形成 我的设计中父亲只记录其下面有一个儿子这样的关系
                    containedPipes.Add(next);

                    // The end nearer the block centre is pinned to the centre, so the other end
                    // stays free for the trace. A tie pins the end point.
                    if (disCenterOfStartPoint >= disCenterOfEndPoint)
                    {
                        next.SetEndPt(disCenterOfEndPoint, block.center);
                    }
                    else
                    {
                        next.SetStartPt(disCenterOfStartPoint, block.center);
                    }

                    pipes.RemoveAt(i);
                    i--;
                }
                else if (pipes[i].StartPoint.X >= block.min[0] && pipes[i].StartPoint.X <= block.max[0] && pipes[i].StartPoint.Y >= block.min[1] && pipes[i].StartPoint.Y <= block.max[1])
                {
                    Next next = new Next(pipes[i]);
                    containedPipes.Add(next);
                    next.SetStartPt(BasicMethod.GetDistance(pipes[i].StartPoint, block.center), block.center);

                    pipes.RemoveAt(i);
                    i--;
                }
                else if (pipes[i].EndPoint.X >= block.min[0] && pipes[i].EndPoint.X <= block.max[0] && pipes[i].EndPoint.Y >= block.min[1] && pipes[i].EndPoint.Y <= block.max[1])
                {
                    Next next = new Next(pipes[i]);
                    containedPipes.Add(next);
                    next.SetEndPt(BasicMethod.GetDistance(pipes[i].EndPoint, block.center), block.center);

                    pipes.RemoveAt(i);
                    i--;
                }
            }

            // Recursion starts only after the scan has finished. Deeper steps also remove from
            // pipes, so starting them inside the loop would upset its index.
            foreach (Next next in containedPipes)
            {
                resultLines.Nexts.Add(next);
                CheckingStartPoint(next, 1000000);
            }
        }

        /// <summary>
        /// Collects every pipe that IsCoincideOfPoint finds touching point, or, when endpoint is
        /// given, touching that second point instead. Each match is pinned with distance 0 at the
        /// point it touched and removed from pipes.
        /// </summary>
        private static List<Next> GetPipe(DefinePoint point, double[] v0, double scale, double tolerance, DefinePoint endpoint = null)
        {
            List<Next> nexts = new List<Next>();
            double tolerance0 = 0;
            for (int i = 0; i < pipes.Count; i++)
            {
                double[] v1 = new double[2] { pipes[i].StartPoint.X - pipes[i].EndPoint.X, pipes[i].StartPoint.Y - pipes[i].EndPoint.Y };

                double det = BasicMethod.determinant(v0, v1);

                if (det >= -0.5 && det < 0.00005)
                    tolerance0 = tolerance * 7;
                else
                    tolerance0 = tolerance;

                UsePoint usePoint = pipes[i].IsCoincideOfPoint(point, scale, tolerance);
                // A pipe touching the point at both ends is treated as touching at its start.
                if (usePoint == UsePoint.START || usePoint == UsePoint.DOUBLE)
                {
                    Next next = new Next(pipes[i]);
                    next.SetStartPt(0, point);
                    nexts.Add(next);

                    pipes.RemoveAt(i);
                    i--;
                }
                else if (usePoint == UsePoint.END)
                {
                    Next next = new Next(pipes[i]);
                    next.SetEndPt(0, point);
                    nexts.Add(next);

                    pipes.RemoveAt(i);
                    i--;
                }
                else if (endpoint != null)
                {
                    UsePoint usePoint1 = pipes[i].IsCoincideOfPoint(endpoint, scale, tolerance);
                    if (usePoint1 == UsePoint.START)
                    {
                        Next next = new Next(pipes[i]);
                        next.SetStartPt(0, endpoint);
                        nexts.Add(next);

                        pipes.RemoveAt(i);
                        i--;
                    }
                    else if (usePoint1 == UsePoint.END)
                    {
                        Next next = new Next(pipes[i]);
                        next.SetEndPt(0, endpoint);
                        nexts.Add(next);

                        pipes.RemoveAt(i);
                        i--;
                    }
                }
            }

            return nexts;
        }

        /// <summary>
        /// 获取块里的线
        /// </summary>
        /// <param name="next"></param>
        public static void GetPipeByPipe(Next next)
        {
            // Fixed tolerance and scale used for every connection test made from this step.
            double tolerance = 1000, scale = 0.2;//应该以此主线的宽度
            List<Next> nexts = new List<Next>();
            double[] v0 = new double[2] { next.pipe.StartPoint.X - next.pipe.EndPoint.X, next.pipe.StartPoint.Y - next.pipe.EndPoint.Y };

            // Only startPt is set, so connected pipes are searched at the pipe's EndPoint.
            if (next.startPt != null && next.endPt == null)
            {
                nexts.AddRange(GetPipe(next.pipe.EndPoint, v0, scale, tolerance));
            }
            else if (next.startPt == null && next.endPt != null)
            {
                nexts.AddRange(GetPipe(next.pipe.StartPoint, v0, scale, tolerance));
            }
            else if (next.startPt == null && next.endPt == null)
            {
                // Neither end is placed, so pipes touching either end are collected.
                nexts.AddRange(GetPipe(next.pipe.StartPoint, v0, scale, tolerance, next.pipe.EndPoint));
            }
            // Each connected pipe is appended to the run and traced depth first with a terminal
            // range of 10000. When no pipe connects, the search moves on to reference lines.
            if (nexts.Count > 0)
            {
                foreach (Next next2 in nexts)
                {
                    resultLines.Nexts.Add(next2);
                    CheckingStartPoint(next2, 10000);
                }
            }
            else
            {
                GetPont(next);
            }
        }
    }
}
