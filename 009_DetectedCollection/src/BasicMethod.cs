/*
 * Looks up layer data by bounding box and copies out its polylines, pipes, blocks and cross
 * points. It also measures the point-to-segment distances that every search below relies on.
 * FindPath and the public GetCloseLine overloads walk chains whose ends meet within a tolerance.
 * CalcPipe starts a deeper recursion that goes from a start point through pipes, ponts, gaps and
 * blocks and back out to further pipes, sharing the static resultLines and couple fields, which
 * CalcPipe resets first and returns last. Matched pipes and blocks are removed from the lists
 * passed in, so those lists shrink as tracing proceeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CADLocation;

using System.Windows.Forms;

namespace DetectedCollection
{
    /// <summary>
    /// Static so the distance and comparison helpers can be extension methods on DefinePoint,
    /// double[] and double. All tracing state lives in the static fields below, so the class holds
    /// the state of one trace at a time.
    /// </summary>
    public static class BasicMethod
    {        
        #region 字段
        /// <summary>
        /// Pipes the trace has finished with. Before each Add the code looks for an entry with the
        /// same pipe Handle and guid, so a pipe reached along two routes appears once. GetClosePipe
        /// for a block also skips any pipe whose Handle is already here. CalcPipe replaces it with
        /// a new list and hands it back through its ref parameter.
        /// </summary>
        private static List<Next> resultLines;
        /// <summary>
        /// The single closest coupling found so far between a pipe end and the start point, a pont
        /// or a gap. A new candidate replaces it only when its distance is strictly below
        /// couple.length, and the Next that Update hands back is then traced again. Null until the
        /// first candidate; CalcPipe resets it to null.
        /// </summary>
        private static Couple couple;
        /// <summary>
        /// Set to a fixed label each time either GetCloseBlock overload takes a block; CalcPipe
        /// does not reset it.
        /// </summary>
        private static string type;
        #endregion

        #region 内部方法
        #region 获取与点最近的图层数据
        #region 获取与点最近的图层数据
        /// <summary>
        /// 获取与点最近的图层数据
        /// </summary>
        /// <param name="point">点</param>
        /// <param name="list">图层数据集合</param>
        /// <returns>与点最近的图层数据</returns>
        public static LayerData GetLayerData(double[] point, List<LayerData> list)
        {
            // Takes the first layer whose box from MinPt to MaxPt contains the point, edges
            // included. List order decides when boxes overlap: a point (5,5) inside both
            // (0,0)-(10,10) and (4,4)-(6,6) gets whichever layer comes first, not the tighter one.
            LayerData layer = list.FirstOrDefault(predicate => predicate.MaxPt[0] >= point[0] && predicate.MinPt[0] <= point[0] &&
                                                               predicate.MaxPt[1] >= point[1] && predicate.MinPt[1] <= point[1]);
            // A point outside every box yields null. GetPontData, GetGapData, GetPipeData,
            // GetBlock and GetCross all dereference the layer, so callers have to test for null
            // before passing it on.
            if (layer != null)
            {
                return layer;
            }

            return null;
        }
        #endregion

        #region 获取图层中的线段集合
        /// <summary>
        /// 获取图层中的线段集合
        /// </summary>
        /// <param name="layer">图层数据</param>
        /// <param name="layerName">图层名称</param>
        /// <returns>线段集合</returns>
        public static List<DefinePolyline> GetPontData(LayerData layer, string layerName)
        {
            // A fresh list is returned, so later RemoveAt calls on it leave layer.pline_Pont
            // untouched. A null or empty layerName returns every polyline; otherwise only
            // polylines whose Layer equals it exactly, case included, are returned.
            List<DefinePolyline> plinesList = new List<DefinePolyline>();
            if (string.IsNullOrEmpty(layerName))
                plinesList.AddRange(layer.pline_Pont);
            else
                plinesList.AddRange(layer.pline_Pont.Where(predicate => predicate.Layer == layerName));
            // The result is never null, but it is empty when no polyline matches the name.
            return plinesList;
        }
        #endregion

        #region 获取某一图层中的线段集合
        /// <summary>
        /// 获取某一图层中的线段集合
        /// </summary>
        /// <param name="layer">图层数据</param>
        /// <param name="layerName">图层名称</param>
        /// <returns>线段集合</returns>
        public static List<DefinePolyline> GetGapData(LayerData layer, string layerName = null)
        {
            // Applies the same filter as GetPontData to pline_Gap; called with only the layer, the
            // default null name returns every gap polyline.
            List<DefinePolyline> plinesList = new List<DefinePolyline>();
            if (string.IsNullOrEmpty(layerName))
                plinesList.AddRange(layer.pline_Gap);
            else
                plinesList.AddRange(layer.pline_Gap.Where(predicate => predicate.Layer == layerName));
            return plinesList;
        }
        #endregion

        #region 获取配管集合
        /// <summary>
        /// 获取配管集合
        /// </summary>
        /// <param name="layer">图层</param>
        /// <param name="layerName">图层名称</param>
        /// <param name="color">颜色</param>
        /// <param name="width">线宽</param>
        /// <returns>个人线段集合</returns>
        public static List<DefinePipeLine> GetPipeData(LayerData layer, string layerName, int[] color, string width)
        {
            // The pipe group must match the layer name, the first three LineColor components and
            // the LineWeight string exactly. A width written in a different text form does not
            // match, and only the first matching group is used.
            DefinePipeLines plines = layer.pline_Pipes.FirstOrDefault(predicate => predicate.Layer == layerName && predicate.LineColor[0] == color[0] && predicate.LineColor[1] == color[1] && predicate.LineColor[2] == color[2] && predicate.LineWeight == width);
            // Unlike the other getters, this returns null rather than an empty list when no group
            // matches or the group's Pipes is null. A caller passing the result to GetCloseLine or
            // CalcPipe must check it.
            List<DefinePipeLine> plinesList = new List<DefinePipeLine>();
            if (plines != null && plines.Pipes!=null)
            {
                // Copied so that the RemoveAt calls made while tracing shrink this list and not
                // the group's own Pipes.
                plinesList.AddRange(plines.Pipes);
            }
            else
                return null;
            return plinesList;
        }
        #endregion

        #region 获取块集合
        /// <summary>
        /// 获取块集合
        /// </summary>
        /// <param name="layer">图层</param>
        /// <returns>块集合</returns>
        public static List<DefineBlock> GetBlock(LayerData layer)
        {
            List<DefineBlock> blocks = new List<DefineBlock>();
            // A copy, because GetCloseBlock removes each block it takes; layer.block stays whole
            // for the next trace.
            blocks.AddRange(layer.block);
            return blocks;
        }
        #endregion

        #region 获取交叉点集合
        /// <summary>
        /// 获取交叉点集合
        /// </summary>
        /// <param name="layer">图层</param>
        /// <returns>交叉点集合</returns>
        public static List<DefinePoint> GetCross(LayerData layer)
        {
            List<DefinePoint> crosses = new List<DefinePoint>();
            // A copy of crossPoints; the cross-dot searches only read from it.
            crosses.AddRange(layer.crossPoints);
            return crosses;
        }
        #endregion
        #endregion

        #region 获取与开始点最近的图层数据
        /// <summary>
        /// 获取与开始点最近的图层数据
        /// </summary>
        /// <param name="pline">线段</param>
        /// <param name="list">图层数据集合</param>
        /// <returns>与点最近的图层数据</returns>
        public static LayerData GetLayerData(DefinePolyline pline, List<LayerData> list)
        {
            // Applies the same inclusive box test as the point overload, but to the polyline's
            // StartPoint only. A polyline that runs across a layer border therefore belongs to the
            // layer where it starts.
            LayerData layer = list.FirstOrDefault(predicate => predicate.MaxPt[0] >= pline.StartPoint.X && predicate.MinPt[0] <= pline.StartPoint.X &&
                                                               predicate.MaxPt[1] >= pline.StartPoint.Y && predicate.MinPt[1] <= pline.StartPoint.Y);
            if (layer != null)
            {
                return layer;
            }

            return null;
        }
        #endregion

        #region 获取最近线段

        #region 获取最近线段
        /// <summary>
        /// 获取最近线段
        /// </summary>
        /// <param name="point">点位置</param>
        /// <param name="list">比较线段</param>
        /// <param name="length">比较长度</param>
        /// <param name="_pline">返回的线</param>
        /// <param name="crosspt">垂点</param>
        /// <returns>是否找到</returns>
        public static bool GetMinLengthLine(DefinePoint point, List<DefinePolyline> list, ref double length, ref DefinePolyline _pline, ref double[] crosspt)
        {
            // length is both the input limit and the output best distance. Each polyline whose
            // clamped distance is at most the current length replaces the pick and tightens
            // length, so ties go to the later polyline. With length 5 and distances 7, 3 and 3,
            // the third polyline wins and length ends at 3.
            bool result = false;
            // Each distance call assigns a newly built array to cross, so crosspt keeps the
            // winner's foot point even after later iterations.
            double[] cross = null;
            foreach (DefinePolyline pline in list)
            {
                double temp = PointToStraightlineDistance(point, pline.StartPoint, pline.EndPoint, ref cross);
                if (temp <= length)
                {
                    _pline = pline;
                    length = temp;
                    result = true;
                    crosspt = cross;
                }
            }

            // When false is returned, _pline, length and crosspt are exactly as the caller passed
            // them.
            return result;
        }
        #endregion

        #region 获取最近线段
        /// <summary>
        /// 获取最近线段
        /// </summary>
        /// <param name="point">比较点</param>
        /// <param name="list">被比较线段集合</param>
        /// <param name="length">长度</param>
        /// <param name="_pline">返回线段</param>
        /// <param name="crosspt">垂点</param>
        /// <returns>是否找到</returns>
        public static bool GetMinLengthLine(double[] point, List<DefinePolyline> list, ref double length, ref DefinePolyline _pline, ref double[] crosspt)
        {
            // Uses the same selection as the DefinePoint overload, for a point held as an array
            // with X at index 0 and Y at index 1.
            bool result = false;
            double[] cross = null;
            foreach (DefinePolyline pline in list)
            {
                double temp = PointToStraightlineDistance(point, pline.StartPoint, pline.EndPoint, ref cross);
                if (temp <= length)
                {
                    _pline = pline;
                    length = temp;
                    result = true;
                    crosspt = cross;
                }
            }

            return result;
        }
        #endregion

        #region 获取最近线段
        /// <summary>
        /// 获取符合最小长度的线段
        /// </summary>
        /// <param name="point">计算点</param>
        /// <param name="list">线段集合</param>
        /// <param name="condition">最小长度</param>
        /// <returns>最小长度线段集合</returns>
        private static List<CrosssBorder> GetMinLengthLine(DefinePoint point, List<DefinePolyline> list, ref double condition)
        {
            // Collects every polyline strictly closer than condition, wrapping each with the point
            // and its foot point. It then rewrites condition to the mean distance of those hits.
            List<CrosssBorder> borders = new List<CrosssBorder>();
            int count = 0;
            double distanceSum = 0;
            foreach (DefinePolyline pline in list)
            {
                // cross is declared inside the loop, and the distance call assigns it a new array,
                // so every CrosssBorder receives its own foot point.
                double[] cross = null;
                double distance = PointToStraightlineDistance(point, pline, ref cross);
                if (distance < condition)
                {
                    borders.Add(new CrosssBorder(pline, point, cross));
                    distanceSum += distance;
                    count++;
                }
            }
            // Worked case: condition 10 and distances 2, 4 and 12 give two borders and a new
            // condition of 3. The distanceSum > 0 test skips the division when nothing qualified
            // and count is 0. It also leaves condition unchanged when every hit lies at distance 0.
            if (distanceSum > 0)
                condition = distanceSum / count;
            return borders;
        }
        #endregion

        #region 获取最近交叉点
        /// <summary>
        /// 获取最近交叉点
        /// </summary>
        /// <param name="point">计算点</param>
        /// <param name="crossDots">交点集合</param>
        /// <param name="condition">最小长度</param>
        /// <param name="length">点距离</param>
        /// <param name="crossPoint">最近点</param>
        /// <returns>是否获取到点</returns>
        private static bool GetMinlengthCrossPoint(DefinePoint point, List<DefinePoint> crossDots, double condition, ref double length, ref DefinePoint crossPoint)
        {
            // A dot counts only if its distance is below the fixed condition and below length,
            // which carries the best distance in and out. Seed length large, since a small
            // starting length hides every dot. Example: condition 10, length 100 and dots at 8
            // then 4 give the dot at 4 and length 4.
            bool flag = false;
            foreach (DefinePoint tempPoint in crossDots)
            {
                double d = tempPoint.DistanceToOther(point);
                if (d < condition)
                {
                    // Strict comparison, so on equal distances the earlier dot in crossDots is
                    // kept.
                    if (d < length)
                    {
                        length = d;
                        crossPoint = tempPoint;
                        flag = true;
                    }
                }
            }
            return flag;
        }
        #endregion
        #endregion

        #region 其它方法
        #region 判断两个数是否相等
        /// <summary>
        /// 判断数值是否相等
        /// </summary>
        /// <param name="first">第一个数</param>
        /// <param name="second">第二个数</param>
        /// <returns>判断结果</returns>
        public static bool Judge(this double first, double second)
        {
            // Uses an absolute tolerance of 0.02 regardless of drawing scale, with open bounds.
            // 1.00 and 1.019 compare equal; 1.00 and 1.02 do not, because temp is exactly -0.02.
            var temp = first - second;
            if (temp > -0.02 && temp < 0.02)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 求两个点之间的距离
        #region 求两个点之间的距离
        /// <summary>
        /// 获取两点之间的距离
        /// </summary>
        /// <param name="sp">点</param>
        /// <param name="ep">点</param>
        /// <returns>距离</returns>
        public static double GetDistance(this DefinePoint sp, DefinePoint ep)
        {
            // Plain Euclidean distance on X and Y; any other coordinate is ignored. The three
            // overloads below apply the same formula to array points, with index 0 as X and index
            // 1 as Y.
            return Math.Sqrt(Math.Pow(sp.X - ep.X, 2) + Math.Pow(sp.Y - ep.Y, 2));
        }

        /// <summary>
        /// 获取两点之间的距离
        /// </summary>
        /// <param name="sp">点</param>
        /// <param name="ep">点</param>
        /// <returns>距离</returns>
        public static double GetDistance(this DefinePoint sp, double[] ep)
        {
            return Math.Sqrt(Math.Pow(sp.X - ep[0], 2) + Math.Pow(sp.Y - ep[1], 2));
        }

        /// <summary>
        /// 获取两点之间的距离
        /// </summary>
        /// <param name="sp">点</param>
        /// <param name="ep">点</param>
        /// <returns>距离</returns>
        public static double GetDistance(this double[] sp, DefinePoint ep)
        {
            return Math.Sqrt(Math.Pow(sp[0] - ep.X, 2) + Math.Pow(sp[1] - ep.Y, 2));
        }

        /// <summary>
        /// 获取两点之间的距离
        /// </summary>
        /// <param name="sp">点</param>
        /// <param name="ep">点</param>
        /// <returns>距离</returns>
        public static double GetDistance(this double[] sp, double[] ep)
        {
            return Math.Sqrt(Math.Pow(sp[0] - ep[0], 2) + Math.Pow(sp[1] - ep[1], 2));
        }
        #endregion
        #endregion

        #region 获取大值
        /// <summary>
        /// 获取大值
        /// </summary>
        /// <param name="d1">第一个比较数字</param>
        /// <param name="d2">第二个比较数字</param>
        /// <returns>得到的较大一个数</returns>
        public static double Max(double d1, double d2)
        {
            // Returns d1 when the two values are equal.
            return d1 >= d2 ? d1 : d2;
        }
        #endregion

        #region 获取小值
        /// <summary>
        /// 获取小值
        /// </summary>
        /// <param name="d1">第一个比较数字</param>
        /// <param name="d2">第二个比较数字</param>
        /// <returns>得到的较小的一个数据</returns>
        public static double Min(double d1, double d2)
        {
            // Returns d1 when the two values are equal.
            return d1 > d2 ? d2 : d1;
        }
        #endregion

        #region 计算单位向量
        /// <summary>
        /// 计算单位向量
        /// </summary>
        /// <param name="vector">向量集合</param>
        /// <returns>单位向量</returns>
        public static double[] GetUnitVector(double[] vector)
        {
            // Divides both components by the vector's length, so (3,4), whose length is 5, becomes
            // (0.6,0.8). A zero vector gives length 0, and the floating-point division then
            // produces NaN components instead of throwing.
            double length = Math.Sqrt(Math.Pow(vector[0], 2) + Math.Pow(vector[1], 2));
            return new double[] { vector[0] / length, vector[1] / length };
        }
        #endregion

        #region 判断点是否在直线上
        /// <summary>
        /// 判断点是否在直线上
        /// </summary>
        /// <param name="point">需要判断的点</param>
        /// <param name="pline">需要判断的线段</param>
        /// <returns>判断结果</returns>
        public static bool PtOnLine(this DefinePoint point, DefinePolyline pline)
        {
            // Takes the cross product of the point's offset from StartPoint with the line
            // direction; it is zero when the three points are collinear. The test uses the
            // unbounded line. For the line (0,0)-(1,1), the point (3,3) gives 3·1 − 3·1 = 0 and
            // returns true, although it lies beyond EndPoint.
            double[] vector1 = new double[] { point.X - pline.StartPoint.X, point.Y - pline.StartPoint.Y };
            double[] vector2 = new double[] { pline.EndPoint.X - pline.StartPoint.X, pline.EndPoint.Y - pline.StartPoint.Y };
            double value = determinant(vector1[0], vector1[1], vector2[0], vector2[1]);
            if (value == 0)//为0则表示在线上
                return true;
            else
                return false;
        }
        #endregion

        #region 获取两点叉乘的值
        /// <summary>
        /// 获取两点叉乘的值
        /// </summary>
        /// <param name="v1">向量1X</param>
        /// <param name="v2">向量1Y</param>
        /// <param name="v3">向量2X</param>
        /// <param name="v4">向量2Y</param>
        /// <returns>叉乘的值</returns>
        public static double determinant(double v1, double v2, double v3, double v4)
        {
            // The 2×2 determinant of (v1,v2) and (v3,v4). It is positive when the second vector
            // turns counterclockwise from the first and zero when they are parallel. For (1,0) and
            // (0,1) it is 1·1 − 0·0 = 1.
            return (v1 * v4 - v2 * v3);
        }
        #endregion

        #region 获取两点叉乘的值
        /// <summary>
        /// 获取两点叉乘的值
        /// </summary>
        /// <param name="v1">向量1</param>
        /// <param name="v2">向量2</param>
        /// <returns>叉乘的值</returns>
        public static double determinant(double[] v1, double[] v2)
        {
            // The same determinant with array vectors. GetClosePont treats a result near zero as
            // meaning a pipe and a pont are parallel. Because the value grows with both lengths,
            // two segments of length 100 reach the 0.5 limit at an angle whose sine is only
            // 0.00005.
            return (v1[0] * v2[1] - v2[0] * v1[1]);
        }
        #endregion
        
        #region 获取点到直线的距离
        /// <summary>
        /// 获取点到直线的距离
        /// </summary>
        /// <param name="pt1">直线开始坐标</param>
        /// <param name="pt2">直线结束坐标</param>
        /// <param name="pt3">点的坐标</param>
        /// <returns>距离</returns>
        public static double PointToStraightlineDistance(double[] pt1, double[] pt2, double[] pt3)
        {
            // Unlike the other overloads, the segment comes first (pt1 to pt2) and the point last
            // (pt3). m is the projection of pt3 onto the segment as a fraction of its length. pt1
            // and pt2 must differ, because len is the divisor.
            double dx = pt2[0] - pt1[0];
            double dy = pt2[1] - pt1[1];
            double len = dx * dx + dy * dy;

            double m = ((pt3[0] - pt1[0]) * dx + (pt3[1] - pt1[1]) * dy) / len;

            // Clamping m to [0,1] makes this the distance to the nearest point of the segment, not
            // to the infinite line. For the segment (0,0)-(10,0), the point (4,3) gives m 0.4 and
            // distance 3. The point (15,3) gives m 1.5, clamped to 1, so the nearest point is
            // (10,0) and the distance is √34 ≈ 5.83.
            if (m > 1.0)
            {
                m = 1.0;
            }
            if (m < 0.0)
            {
                m = 0.0;
            }
            double cx = pt1[0] + m * dx;
            double cy = pt1[1] + m * dy;
            double sx = cx - pt3[0];
            double sy = cy - pt3[1];
            double length = Math.Sqrt(sx * sx + sy * sy);
            return length;
        }

        /// <summary>
        /// 获取点到直线的距离
        /// </summary>
        /// <param name="targetPoint">点的坐标</param>
        /// <param name="startPoint">直线开始坐标</param>
        /// <param name="endPoint">直线结束坐标</param>
        /// <param name="cross">垂点</param>
        /// <returns>距离</returns>
        public static double PointToStraightlineDistance(this double[] targetPoint, DefinePoint startPoint, DefinePoint endPoint, ref double[] cross)
        {
            // The same clamped projection, with the point first so it can be called as an
            // extension on an array. cross receives the clamped nearest point. That point is an
            // end of the segment whenever the projection falls outside it, so it is a true
            // perpendicular foot only when m needed no clamping.
            double dx = endPoint.X - startPoint.X;
            double dy = endPoint.Y - startPoint.Y;
            double len = dx * dx + dy * dy;

            double m = ((targetPoint[0] - startPoint.X) * dx + (targetPoint[1] - startPoint.Y) * dy) / len;

            if (m > 1.0)
            {
                m = 1.0;
            }
            if (m < 0.0)
            {
                m = 0.0;
            }
            double cx = startPoint.X + m * dx;
            double cy = startPoint.Y + m * dy;
            // A new array on each call, so a caller may keep the reference while looping over more
            // segments.
            cross = new double[] { cx, cy };
            double sx = cx - targetPoint[0];
            double sy = cy - targetPoint[1];
            double length = Math.Sqrt(sx * sx + sy * sy);
            return length;
        }

        /// <summary>
        /// 获取点到直线的距离
        /// </summary>
        /// <param name="targetPoint">点的坐标</param>
        /// <param name="startPoint">直线开始坐标</param>
        /// <param name="endPoint">直线结束坐标</param>
        /// <param name="cross">垂点</param>
        /// <returns>距离</returns>
        public static double PointToStraightlineDistance(this DefinePoint targetPoint, DefinePoint startPoint, DefinePoint endPoint, ref double[] cross)
        {
            // The DefinePoint form of the same clamped projection; GetMinLengthLine reaches it by
            // passing a polyline's two end points.
            double dx = endPoint.X - startPoint.X;
            double dy = endPoint.Y - startPoint.Y;
            double len = dx * dx + dy * dy;

            double m = ((targetPoint.X - startPoint.X) * dx + (targetPoint.Y - startPoint.Y) * dy) / len;

            if (m > 1.0)
            {
                m = 1.0;
            }
            if (m < 0.0)
            {
                m = 0.0;
            }
            double cx = startPoint.X + m * dx;
            double cy = startPoint.Y + m * dy;
            cross = new double[] { cx, cy };
            double sx = cx - targetPoint.X;
            double sy = cy - targetPoint.Y;
            double length = Math.Sqrt(sx * sx + sy * sy);
            return length;
        }

        /// <summary>
        /// 获取点到直线的距离
        /// </summary>
        /// <param name="targetPoint">点的坐标</param>
        /// <param name="pline">直线</param>
        /// <param name="cross">垂点</param>
        /// <returns>距离</returns>
        public static double PointToStraightlineDistance(this DefinePoint targetPoint, DefinePolyline pline, ref double[] cross)
        {
            // Takes both ends from pline, so callers scanning ponts and gaps can pass each
            // polyline whole. Results match the overload that takes the two points separately.
            double dx = pline.EndPoint.X - pline.StartPoint.X;
            double dy = pline.EndPoint.Y - pline.StartPoint.Y;
            double len = dx * dx + dy * dy;

            double m = ((targetPoint.X - pline.StartPoint.X) * dx + (targetPoint.Y - pline.StartPoint.Y) * dy) / len;

            if (m > 1.0)
            {
                m = 1.0;
            }
            if (m < 0.0)
            {
                m = 0.0;
            }
            double cx = pline.StartPoint.X + m * dx;
            double cy = pline.StartPoint.Y + m * dy;
            cross = new double[] { cx, cy };
            double sx = cx - targetPoint.X;
            double sy = cy - targetPoint.Y;
            double length = Math.Sqrt(sx * sx + sy * sy);
            return length;
        }

        /// <summary>
        /// 获取点到直线的距离
        /// </summary>
        /// <param name="targetPoint">点的坐标</param>
        /// <param name="pline">直线</param>
        /// <param name="cross">垂点</param>
        /// <returns>距离</returns>
        public static double PointToStraightlineDistance(this double[] targetPoint, DefinePolyline pline, ref double[] cross)
        {
            // The array-point form taking the polyline whole, with the same clamping and the same
            // fresh cross array.
            double dx = pline.EndPoint.X - pline.StartPoint.X;
            double dy = pline.EndPoint.Y - pline.StartPoint.Y;
            double len = dx * dx + dy * dy;

            double m = ((targetPoint[0] - pline.StartPoint.X) * dx + (targetPoint[1] - pline.StartPoint.Y) * dy) / len;

            if (m > 1.0)
            {
                m = 1.0;
            }
            if (m < 0.0)
            {
                m = 0.0;
            }
            double cx = pline.StartPoint.X + m * dx;
            double cy = pline.StartPoint.Y + m * dy;
            cross = new double[] { cx, cy };
            double sx = cx - targetPoint[0];
            double sy = cy - targetPoint[1];
            double length = Math.Sqrt(sx * sx + sy * sy);
            return length;
        }
        #endregion
        #endregion
        #region 计算相近线
        #region 点与线相接的情况
        #region 获取线的路径
        /// <summary>
        /// 获取线的路径
        /// </summary>
        /// <param name="plines">计算线段集合</param>
        /// <param name="startpline">开始线段</param>
        /// <param name="condition">临界值</param>
        /// <param name="resultPoints">有结果线段集合</param>
        /// <param name="results">得到的最终结果</param>
        public static void FindPath(List<DefinePolyline> plines, DefinePolyline startpline, double condition, List<DefinePoint> resultPoints, ref List<List<DefinePoint>> results)
        {
            // Each entry is a branch still to explore. It holds the joining polyline, the end the
            // walk continues from, the remaining polylines and the joint points so far.
            List<LNext> lines = new List<LNext>();
            List<bool> starts = new List<bool>();
            bool start = false;
            bool end = false;
            // Every candidate is tested against both ends of startpline. For startpline's start,
            // the candidate end nearer to it must lie within condition, inclusive. The branch then
            // records startpline's start and that near end and continues from the candidate's
            // other end. Candidate ends at exactly equal distance pass neither test and give no
            // branch.
            for (int i = 0; i < plines.Count; i++)
            {
                DefinePolyline pline = plines[i];
                double k11 = startpline.StartPoint.DistanceToOther(pline.StartPoint);
                double k12 = startpline.StartPoint.DistanceToOther(pline.EndPoint);
                double k21 = startpline.EndPoint.DistanceToOther(pline.StartPoint);
                double k22 = startpline.EndPoint.DistanceToOther(pline.EndPoint);
                if (k11 > k12)
                {
                    if (k12 <= condition)
                    {
                        // Each branch gets its own copy of the remaining polylines, minus this
                        // candidate, and its own copy of the joint points. Sibling branches
                        // therefore never see each other's removals or points.
                        List<DefinePolyline> temp = new List<DefinePolyline>();
                        temp.AddRange(plines);
                        temp.RemoveAt(i);
                        List<DefinePoint> linepoints = new List<DefinePoint>();
                        linepoints.AddRange(resultPoints);
                        linepoints.Add(startpline.StartPoint);
                        linepoints.Add(pline.EndPoint);
                        LNext l = new LNext(pline, pline.StartPoint, temp, linepoints);
                        lines.Add(l);
                        starts.Add(true);
                        start = true;
                    }
                }
                else if (k12 > k11)
                {
                    if (k11 <= condition)
                    {
                        List<DefinePolyline> temp = new List<DefinePolyline>();
                        temp.AddRange(plines);
                        temp.RemoveAt(i);
                        List<DefinePoint> linepoints = new List<DefinePoint>();
                        linepoints.AddRange(resultPoints);
                        linepoints.Add(startpline.StartPoint);
                        linepoints.Add(pline.StartPoint);
                        LNext l = new LNext(pline, pline.EndPoint, temp, linepoints);
                        lines.Add(l);
                        starts.Add(true);
                        start = true;
                    }
                }
                // The same test for startpline's end. It is not an else of the first test, so a
                // candidate near both ends of startpline yields two branches.
                if (k21 > k22)
                {
                    if (k22 <= condition)
                    {
                        List<DefinePolyline> temp = new List<DefinePolyline>();
                        temp.AddRange(plines);
                        temp.RemoveAt(i);
                        List<DefinePoint> linepoints = new List<DefinePoint>();
                        linepoints.AddRange(resultPoints);
                        linepoints.Add(startpline.EndPoint);
                        linepoints.Add(pline.EndPoint);
                        LNext l = new LNext(pline, pline.StartPoint, temp, linepoints);
                        lines.Add(l);
                        starts.Add(false);
                        end = true;
                    }
                }
                else if (k22 > k21)
                {
                    // Example: startpline (0,0)-(10,0), candidate (12,0)-(30,0), condition 3. From
                    // the end (10,0), k21 is 2 and k22 is 20, so this branch is made. It records
                    // (10,0) and (12,0) and carries on from (30,0).
                    if (k21 <= condition)
                    {
                        List<DefinePolyline> temp = new List<DefinePolyline>();
                        temp.AddRange(plines);
                        temp.RemoveAt(i);
                        List<DefinePoint> linepoints = new List<DefinePoint>();
                        linepoints.AddRange(resultPoints);
                        linepoints.Add(startpline.EndPoint);
                        linepoints.Add(pline.StartPoint);
                        LNext l = new LNext(pline, pline.EndPoint, temp, linepoints);
                        lines.Add(l);
                        starts.Add(false);
                        end = true;
                    }
                }
            }
            if (lines.Count > 0)
            {
                // When branches leave from only one end of startpline, the points gathered so far
                // are also stored as a finished path of their own. When both ends branch, no such
                // separate path is stored.
                if ((start && !end) || (end && !start))
                {
                    List<DefinePoint> linepoints = new List<DefinePoint>();
                    linepoints.AddRange(resultPoints);
                    results.Add(linepoints);
                }
                // Each branch continues through GetCloseLine with its own copied lists.
                for (int i = 0; i < lines.Count; i++)
                {
                    GetCloseLine(lines[i].plines, lines[i].point, condition, lines[i].points, ref results);
                }
            }
            else
            {
                // With no neighbour at either end, resultPoints itself, not a copy, becomes one
                // result.
                results.Add(resultPoints);
            }
        }

        /// <summary>
        /// 获取线的路径
        /// </summary>
        /// <param name="plines">计算线段集合</param>
        /// <param name="point">当前点</param>
        /// <param name="condition">长度属性</param>
        /// <param name="resultPoints">线点集合</param>
        /// <param name="results">得到的结果</param>
        public static void GetCloseLine(List<DefinePolyline> plines, DefinePoint point, double condition, List<DefinePoint> resultPoints, ref List<List<DefinePoint>> results)
        {
            // Depth-first walk from point. Every polyline whose nearer end lies within condition
            // opens a branch that records point and that near end, then continues from the
            // polyline's far end. Each level removes one polyline from the branch's list, so the
            // depth never exceeds plines.Count and the walk always ends.
            List<LNext> lines = new List<LNext>();
            for (int i = 0; i < plines.Count; i++)
            {
                DefinePolyline pline = plines[i];
                double k1 = point.DistanceToOther(pline.StartPoint);
                double k2 = point.DistanceToOther(pline.EndPoint);
                // Example with condition 2 and point (10,0): the polyline (11,0)-(20,5) has k1 = 1
                // and k2 ≈ 11.2. The k2 > k1 branch runs, records (10,0) and (11,0), and the walk
                // resumes from (20,5).
                if (k1 > k2)
                {
                    if (k2 > condition)
                        continue;
                    List<DefinePolyline> temp = new List<DefinePolyline>();
                    temp.AddRange(plines);
                    temp.RemoveAt(i);
                    List<DefinePoint> linepoints = new List<DefinePoint>();
                    linepoints.AddRange(resultPoints);
                    linepoints.Add(point);
                    linepoints.Add(pline.EndPoint);
                    LNext l = new LNext(pline, pline.StartPoint, temp, linepoints);
                    lines.Add(l);
                }
                else if (k2 > k1)
                {
                    if (k1 > condition)
                        continue;
                    List<DefinePolyline> temp = new List<DefinePolyline>();
                    temp.AddRange(plines);
                    temp.RemoveAt(i);
                    List<DefinePoint> linepoints = new List<DefinePoint>();
                    linepoints.AddRange(resultPoints);
                    linepoints.Add(point);
                    linepoints.Add(pline.StartPoint);
                    LNext l = new LNext(pline, pline.EndPoint, temp, linepoints);
                    lines.Add(l);
                }
                else
                {
                    // A polyline whose ends are equally far from point is left out, whatever that
                    // distance is.
                    continue;
                }
            }
            resultPoints.Add(point);
            if (lines.Count > 0)
            {
                foreach (LNext l in lines)
                {
                    GetCloseLine(l.plines, l.point, condition, l.points, ref results);
                }
            }
            else
            {
                // A dead end stores resultPoints, with point as its far end, by reference. The list
                // was copied for this branch at the level above, and no other branch writes to it.
                results.Add(resultPoints);
            }
        }
        #endregion

        #region 获取最接近线段
        /// <summary>
        /// 获取最接近线段
        /// </summary>
        /// <param name="point">点</param>
        /// <param name="pipes">线段</param>
        /// <param name="ponts">桥架</param>
        /// <param name="crossDots">交叉点</param>
        /// <param name="gaps">沟</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">比例容差</param>
        /// <param name="condition">条件</param>
        /// <returns>最接近的线段</returns>
        public static List<CrossResult> GetCloseLine(DefinePoint point, List<DefinePipeLine> pipes, List<DefinePolyline> ponts, List<DefinePoint> crossDots, List<DefinePolyline> gaps, double scale, double tolerance, double condition)
        {
            // First pass: every pipe whose nearer end lies strictly within condition of point
            // becomes a starting Next, with that end marked at point. Matched pipes are removed
            // from the caller's pipes list, and i-- keeps the index on the element that moved into
            // the freed slot.
            List<Next> lines = new List<Next>();
            for (int i = 0; i < pipes.Count; i++)
            {
                DefinePipeLine pipe = pipes[i];
                double k1 = point.DistanceToOther(pipe.StartPoint);
                double k2 = point.DistanceToOther(pipe.EndPoint);
                if (k1 > k2)
                {
                    if (k2 < condition)
                    {
                        Next next = new Next(pipe);
                        next.SetEndPt(k2, point);
                        lines.Add(next);
                        pipes.RemoveAt(i);
                        i--;
                    }
                }
                else if (k2 > k1)
                {
                    if (k1 < condition)
                    {
                        Next next = new Next(pipe);
                        next.SetStartPt(k1, point);
                        lines.Add(next);
                        pipes.RemoveAt(i);
                        i--;
                    }
                }
                else
                {
                    // A pipe whose two ends are equally far from point is never taken.
                    continue;
                }
            }

            // Second pass: each starting pipe is followed from its free end through further pipes
            // until the chain reaches nothing more. Only chains that end at a pont, a gap or a
            // cross dot produce a CrossResult. The locals are fresh for each pipe, but pipes is
            // shared, so a pipe consumed by one chain is not available to later ones.
            List<CrossResult> crossResults = new List<CrossResult>();
            foreach (Next next in lines)
            {
                DefinePolyline pont = null;
                DefinePolyline gap = null;
                DefinePoint crossPoint = null;
                List<DefinePoint> points = null;
                double[] cross = null;
                List<Next> nexts = new List<Next>();

                // A Next from the first pass had exactly one end marked. Finding neither or both
                // ends marked makes the call throw.
                if (next.startPt == null && next.endPt == null)
                {
                    throw new Exception("数据计算有误");
                }
                else if (next.startPt != null && next.endPt == null)
                {
                    // The path starts with point and the touching end, here the pipe's StartPoint;
                    // the private overload adds the far end and every later joint.
                    points = new List<DefinePoint>();
                    points.Add(point);
                    points.Add(next.pipe.StartPoint);
                    GetCloseLine(
                        next,
                        next.pipe.EndPoint,
                        false,
                        pipes,
                        ponts,
                        gaps,
                        scale,
                        tolerance,
                        ref points,
                        ref pont,
                        ref gap,
                        ref crossPoint,
                        ref cross,
                        ref nexts,
                        crossDots);
                }
                else if (next.startPt == null && next.endPt != null)
                {
                    points = new List<DefinePoint>();
                    points.Add(point);
                    points.Add(next.pipe.EndPoint);
                    GetCloseLine(
                        next,
                        next.pipe.StartPoint,
                        true,
                        pipes,
                        ponts,
                        gaps,
                        scale,
                        tolerance,
                        ref points,
                        ref pont,
                        ref gap,
                        ref crossPoint,
                        ref cross,
                        ref nexts,
                        crossDots);
                }
                else
                {
                    throw new Exception("数据计算有误");
                }

                // Chains that end on bare pipe with nothing nearby are left out of the output,
                // though their pipes stay removed from the list.
                if (pont != null || gap != null || crossPoint != null)
                    crossResults.Add(new CrossResult(points, pont, gap, cross, nexts, crossPoint));
            }
            return crossResults;
        }
        /// <summary>
        /// 获取最近线段
        /// </summary>
        /// <param name="next">线段</param>
        /// <param name="point">点</param>
        /// <param name="start">开始点标记</param>
        /// <param name="pipes">线段集合</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">比例容差</param>
        private static void GetCloseLine(Next next, DefinePoint point, bool start, List<DefinePipeLine> pipes, List<DefinePolyline> ponts, List<DefinePolyline> gaps, double scale, double tolerance, ref List<DefinePoint> points, ref DefinePolyline pont, ref DefinePolyline gap, ref DefinePoint crossPoint, ref double[] cross, ref List<Next> nexts, List<DefinePoint> crossDots = null)
        {
            // Follows a chain of pipes from point, the free end of next. If a pipe continues from
            // point, the method recurses into it. At the chain's end it looks for a pont, a gap
            // and a cross dot near point and decides where next finally ends. points receives
            // every joint in order, and nexts every pipe of the chain.
            points.Add(point);
            Next temp = null;
            // leng starts far above any tolerance and is passed by ref into IsCoincideOfPoint. The
            // value it holds afterwards is what SetStartPt or SetEndPt receives for the matched
            // pipe.
            double leng = 1000000;
            for (int i = 0; i < pipes.Count; i++)
            {
                // Every pipe reported as coinciding with point is removed from pipes. temp ends up
                // holding the last of them, and that one is followed.
                UsePoint up = pipes[i].IsCoincideOfPoint(point, scale, tolerance, ref leng);
                if (up == UsePoint.StartPoint)
                {
                    temp = new Next(pipes[i]);
                    temp.SetStartPt(leng, point);
                    pipes.RemoveAt(i);
                    i--;
                }
                else if (up == UsePoint.EndPoint)
                {
                    temp = new Next(pipes[i]);
                    temp.SetEndPt(leng, point);
                    pipes.RemoveAt(i);
                    i--;
                }
            }
            if (temp != null)
            {
                // next's free end is marked at point with distance 0 before next joins nexts, so
                // each pipe in the chain has its second joint set by the time it is stored.
                if (start)
                    next.SetStartPt(0, point);
                else
                    next.SetEndPt(0, point);
                nexts.Add(next);
                if (temp.startPt == null && temp.endPt == null)
                {
                    throw new Exception("当前数据计算有误");
                }
                else if (temp.startPt != null && temp.endPt == null)
                {
                    // The joint is temp's marked end; the search continues from its other end.
                    points.Add(temp.pipe.StartPoint);
                    GetCloseLine(
                        temp,
                        temp.pipe.EndPoint,
                        false,
                        pipes,
                        ponts,
                        gaps,
                        scale,
                        tolerance,
                        ref points,
                        ref pont,
                        ref gap,
                        ref crossPoint,
                        ref cross,
                        ref nexts,
                        crossDots);
                }
                else if (temp.startPt == null && temp.endPt != null)
                {
                    points.Add(temp.pipe.EndPoint);
                    GetCloseLine(
                        temp,
                        temp.pipe.StartPoint,
                        true,
                        pipes,
                        ponts,
                        gaps,
                        scale,
                        tolerance,
                        ref points,
                        ref pont,
                        ref gap,
                        ref crossPoint,
                        ref cross,
                        ref nexts,
                        crossDots);
                }
                else
                {
                    throw new Exception("当前数据计算有误");
                }
            }
            else
            {
                // The search radius at the chain's end is 2.5 × scale × tolerance, which is 125
                // drawing units for scale 100 and tolerance 0.5. The same value serves ponts and
                // then gaps. Cross dots use twice that radius, 250 units in this example.
                double condition = scale * tolerance * 2.5;
                GetClosePont(next, point, start, ponts, ref condition, ref pont, ref cross);
                // The gap search runs after the pont search and shares cross, so a gap found here
                // overwrites the foot point taken from a pont.
                GetClosePont(next, point, start, gaps, ref condition, ref gap, ref cross);
                if (crossDots != null)
                {
                    // crossDots is optional; without it, no cross dot can take precedence over the
                    // pont or gap result.
                    getCrossDots(crossDots, next, point, start, scale * tolerance * 5, ref crossPoint);
                }
                // If neither a pont nor a gap set cross, next ends at point, even when a cross dot
                // was found. Otherwise a cross dot, when found, takes precedence over the foot
                // point and clears both pont and gap.
                if (start)
                {
                    if (cross == null)
                    {
                        next.SetStartPt(0, point);
                    }
                    else
                    {
                        if (crossPoint == null)
                        {
                            next.SetStartPt(0, cross);
                        }
                        else
                        {
                            next.SetStartPt(0, crossPoint);
                            gap = null;
                            pont = null;
                        }
                    }
                }
                else
                {
                    if (cross == null)
                    {
                        next.SetEndPt(0, point);
                    }
                    else
                    {
                        if (crossPoint == null)
                        {
                            next.SetEndPt(0, cross);
                        }
                        else
                        {
                            gap = null;
                            pont = null;
                            next.SetEndPt(0, crossPoint);
                        }
                    }
                }
                // The final pipe of the chain joins nexts last, after its end has been fixed.
                nexts.Add(next);

                // When both a pont and a gap lie within range, the gap is the one reported.
                if (gap != null) pont = null;
            }
        }
        /// <summary>
        /// 获取最近桥架
        /// </summary>
        /// <param name="next">下一个</param>
        /// <param name="point">点</param>
        /// <param name="start">开始点判断依据</param>
        /// <param name="ponts">桥架集合</param>
        /// <param name="minLength">最小长度</param>
        /// <param name="tempPont">结果桥架</param>
        /// <param name="cross">垂点</param>
        private static void GetClosePont(Next next, DefinePoint point, bool start, List<DefinePolyline> ponts, ref double minLength, ref DefinePolyline tempPont, ref double[] cross)
        {
            // Scans ponts for one within minLength of point, which is the start or end of next's
            // pipe depending on start. On a hit it marks that end of next at the pont's foot
            // point. The parallel test below keeps a nearly parallel pont only when the pipe lies
            // on the pont's line.
            double[] core = null;
            //计算垂直相交
            double[] pvector = { next.pipe.StartPoint.X - next.pipe.EndPoint.X, next.pipe.StartPoint.Y - next.pipe.EndPoint.Y };
            if (start)
            {
                foreach (DefinePolyline pont in ponts)
                {
                    double[] pvector2 = { pont.StartPoint.X - pont.EndPoint.X, pont.StartPoint.Y - pont.EndPoint.Y };
                    double value = determinant(pvector, pvector2);
                    // A value near zero means the pipe and pont directions are nearly parallel.
                    // value2 is the cross product of the pont's direction with the offset from the
                    // pipe's StartPoint to the pont's StartPoint; it is zero when the pipe's
                    // StartPoint lies on the pont's line. Any value2 beyond ±0.5 skips the pont.
                    // Ponts that are not parallel skip this test and are judged by distance alone.
                    if (value > -0.5 && value < 0.5)
                    {
                        double[] tempVector = { pont.StartPoint.X - next.pipe.StartPoint.X, pont.StartPoint.Y - next.pipe.StartPoint.Y };

                        double value2 = determinant(pvector2, tempVector);
                        if (value2 < -0.5 || value2 > 0.5)
                            continue;
                    }
                    // The distance is to the clamped segment, so a pont whose line passes close by
                    // but whose ends are far away does not count.
                    double d = PointToStraightlineDistance(point, pont, ref core);
                    if (d < minLength)
                    {
                        tempPont = pont;
                        next.SetStartPt(minLength, core);
                        cross = core;
                    }
                }
            }
            else
            {
                // Mirrors the start branch, marking the end of next instead of its start.
                foreach (DefinePolyline pont in ponts)
                {
                    double[] pvector2 = { pont.StartPoint.X - pont.EndPoint.X, pont.StartPoint.Y - pont.EndPoint.Y };
                    double value = determinant(pvector, pvector2);
                    if (value > -0.5 && value < 0.5)
                    {
                        double[] tempVector = { pont.StartPoint.X - next.pipe.StartPoint.X, pont.StartPoint.Y - next.pipe.StartPoint.Y };
                        double value2 = determinant(pvector2, tempVector);
                        if (value2 < -0.5 || value2 > 0.5)
                            continue;
                    }
                    double d = PointToStraightlineDistance(point, pont, ref core);
                    if (d < minLength)
                    {
                        tempPont = pont;
                        next.SetEndPt(minLength, core);
                        cross = core;
                    }
                }
            }
        }
        /// <summary>
        /// 获取最近点
        /// </summary>
        /// <param name="crossdots">点集合</param>
        /// <param name="next">下一个</param>
        /// <param name="point">当前点</param>
        /// <param name="start">开始点标记</param>
        /// <param name="condition">条件</param>
        /// <param name="refpoint">返回点</param>
        private static void getCrossDots(List<DefinePoint> crossdots, Next next, DefinePoint point, bool start, double condition, ref DefinePoint refpoint)
        {
            // temp holds the best distance so far. A dot is taken only if it is closer than temp
            // and strictly within condition, so refpoint ends as the nearest dot under condition,
            // with earlier dots winning ties. If none qualifies, refpoint keeps the value passed
            // in, which the public caller starts as null.
            double temp = 1000000;
            foreach (DefinePoint dot in crossdots)
            {
                double length = dot.DistanceToOther(point);
                if (length < temp)
                {
                    if (length < condition)
                    {
                        temp = length;
                        refpoint = dot;
                    }
                }

            }
        }
        #endregion
        #endregion
        #endregion

        #region 计算开始点
        #region 计算线路
        /// <summary>
        /// 计算线路
        /// </summary>
        /// <param name="pipe">线段</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="u">使用点位置</param>
        /// <param name="ponts">桥架集合</param>
        /// <param name="crossdots">交叉点集合</param>
        /// <param name="gaps">沟集合对象</param>
        /// <param name="blocks">块集合</param>
        /// <param name="pipes">配管集合</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">容差</param>
        /// <param name="_resultLines">返回线段</param>
        /// <param name="_couple">返回耦合线段</param>
        public static void CalcPipe(DefinePipeLine pipe, DefinePoint startPoint, UsePoint u, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, Dictionary<string, int> height_dics, ref List<Next> _resultLines, ref Couple _couple)
        {
            // Resets the shared state so results from an earlier trace do not carry over. Both
            // fields are copied to the ref parameters only after the whole recursion has returned.
            // pipes and blocks shrink as items are consumed, and height_dics keeps counting into
            // the dictionary the caller passed.
            resultLines = new List<Next>();
            couple = null;
            // The start pipe begins with neither end marked; IterationOfStartPoint decides which
            // end meets startPoint.
            Next next = new Next(pipe);
            IterationOfStartPoint(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            _couple = couple;
            _resultLines = resultLines;
        }
        #endregion

        #region 迭代计算获取最小配管
        /// <summary>
        /// 迭代计算获取最小配管
        /// </summary>
        /// <param name="next">开始配管</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="ponts">桥架集合</param>
        /// <param name="crossdots">交叉点集合</param>
        /// <param name="gaps">沟集合</param>
        /// <param name="blocks">块集合</param>
        /// <param name="pipes">配管集合</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">容差</param>
        private static void IterationOfStartPoint(Next next, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Measures both pipe ends against startPoint and ties the nearer one to it when within
            // 3.6 × scale × tolerance, which is 180 units for scale 100 and tolerance 0.5.
            // Afterwards the dispatch below passes next on to the pont search: from the far end if
            // one end is now tied, or with both ends open if neither was close enough.
            double k1 = next.pipe.StartPoint.DistanceToOther(startPoint);
            double k2 = next.pipe.EndPoint.DistanceToOther(startPoint);
            if (k1 > k2)
            {
                if (k2 <= scale * tolerance * 3.6)
                {
                    // The end is marked at startPoint whether or not next becomes the couple.
                    next.SetEndPt(k2, startPoint);
                    if (couple == null)
                    {
                        // The first candidate becomes the couple outright.
                        couple = new Couple(next, false, k2, startPoint, startPoint);
                    }
                    else
                    {
                        // Only a strictly shorter distance replaces the couple. The Next that
                        // Update returns is traced again: from startPoint when neither of its ends
                        // is marked, otherwise from its unmarked end.
                        if (k2 < couple.length)
                        {
                            Next temp = couple.Update(next, false, k2, startPoint, startPoint);
                            if (temp.startPt == null && temp.endPt == null)
                            {
                                IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt != null && temp.endPt == null)
                            {
                                // The returned Next has its start marked, so its trace resumes at
                                // EndPoint with start false.
                                IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt == null && temp.endPt != null)
                            {
                                IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else
                            {
                                // A returned Next with both ends marked has nowhere left to go, so
                                // the trace stops with an exception.
                                throw new Exception("数据计算有误");
                            }
                        }
                    }
                }
            }
            else
            {
                // Reached when k1 ≤ k2, so the pipe's StartPoint is tested on a tie. Example:
                // threshold 180, k1 = 40 and k2 = 900 mark the start at startPoint with distance
                // 40.
                if (k1 <= scale * tolerance * 3.6)
                {
                    next.SetStartPt(k1, startPoint);
                    if (couple == null)
                    {
                        couple = new Couple(next, true, k1, startPoint, startPoint);
                    }
                    else
                    {
                        if (k1 < couple.length)
                        {
                            Next temp = couple.Update(next, true, k1, startPoint, startPoint);
                            if (temp.startPt == null && temp.endPt == null)
                            {
                                IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt != null && temp.endPt == null)
                            {
                                IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt == null && temp.endPt != null)
                            {
                                IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else
                            {
                                throw new Exception("数据计算有误");
                            }
                        }
                    }
                }
            }
            //判断是否锁定
            if (next.startPt == null && next.endPt == null)
            {
                // Neither end reached startPoint, so the final IterationOfPont overload examines
                // both ends for a pont.
                IterationOfPont(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
            else if (next.startPt != null && next.endPt == null)
            {
                // StartPoint is tied to the start point, so the pont search continues at EndPoint.
                IterationOfPont(next, next.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
            else if (next.startPt == null && next.endPt != null)
            {
                IterationOfPont(next, next.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
            else
            {
                // A pipe with both ends tied to the start point stops the trace with an exception.
                throw new Exception("起点与终点都连接配电箱");
            }
        }

        /// <summary>
        /// 迭代计算接近配管包含开始配管
        /// </summary>
        /// <param name="next">末至配管</param>
        /// <param name="point">计算点</param>
        /// <param name="start">计算点是开始点</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="ponts">桥架集合</param>
        /// <param name="crossdots">交叉点集合</param>
        /// <param name="gaps">沟集合</param>
        /// <param name="blocks">块集合</param>
        /// <param name="pipes">配管集合</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">容差</param>
        private static void IterationOfStartPoint(Next next, DefinePoint point, bool start, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // point is next's open end, reached after following pipes. This checks whether the
            // route has come back to within 3.6 × scale × tolerance of startPoint. start tells
            // which end point is, and so whether SetStartPt or SetEndPt is used.
            double k1 = point.DistanceToOther(startPoint);
            if (start)
            {
                if (k1 <= scale * tolerance * 3.6)
                {
                    next.SetStartPt(k1, startPoint);
                    if (couple == null)
                    {
                        couple = new Couple(next, true, k1, startPoint, startPoint);
                    }
                    else
                    {
                        if (k1 < couple.length)
                        {
                            Next temp = couple.Update(next, true, k1, startPoint, startPoint);
                            if (temp.startPt == null && temp.endPt == null)
                            {
                                IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt != null && temp.endPt == null)
                            {
                                IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt == null && temp.endPt != null)
                            {
                                IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else
                            {
                                throw new Exception("数据计算有误");
                            }
                        }
                    }
                }
                // If the open end still has no mark, the search moves on to ponts at that end.
                // Otherwise the end met startPoint, and the pipe is recorded as finished.
                if (next.startPt == null)
                {
                    IterationOfPont(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
                else
                {
                    // A recorded pipe is identified by Handle and guid together, so a pipe reached
                    // twice through different routes is stored only once.
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                        resultLines.Add(next);
                }
            }
            else
            {
                // Mirrors the start branch for the pipe's EndPoint, with the same 3.6 factor.
                if (k1 <= scale * tolerance * 3.6)
                {
                    next.SetEndPt(k1, startPoint);
                    if (couple == null)
                    {
                        couple = new Couple(next, false, k1, startPoint, startPoint);
                    }
                    else
                    {
                        if (k1 < couple.length)
                        {
                            Next temp = couple.Update(next, false, k1, startPoint, startPoint);
                            if (temp.startPt == null && temp.endPt == null)
                            {
                                IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt != null && temp.endPt == null)
                            {
                                IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (temp.startPt == null && temp.endPt != null)
                            {
                                IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else
                            {
                                throw new Exception("数据计算有误");
                            }
                        }
                    }
                }
                if (next.endPt == null)
                {
                    IterationOfPont(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
                else
                {
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                        resultLines.Add(next);
                }
            }
        }
        #endregion
        #endregion

        #region 迭代
        #region 迭代获取配管
        #region 迭代开始点
        #region 桥架点迭代
        #region 桥架迭代
        #region 结束点
        /// <summary>
        /// 迭代末至点
        /// </summary>
        /// <param name="next">耦合对象</param>
        /// <param name="startPoint">初始点</param>
        /// <param name="ponts">桥架集合</param>
        private static void IterationOfPont(Next next, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            //计算冲突点
            if (ponts != null && ponts.Count > 0)
            {
                // Tracks the nearest pont distance across the scan; it starts far above any real
                // distance.
                double minLength_Pont = 1000000;   //耦合线的长度
                // A pont counts within 3.5 × scale × tolerance, which is 175 units for scale 100
                // and tolerance 0.5, slightly tighter than the start-point limit.
                double minLength = scale * tolerance * 3.5; //阈值
                double[] cross = null;
                DefinePolyline tempPont = null;
                // This overload measures both pipe ends. On a hit it marks the nearer end at the
                // foot point and clears the other, so exactly one end is marked whenever tempPont
                // is set.
                GetClosePont(ponts, next, minLength, ref minLength_Pont, ref tempPont, ref cross);
                if (tempPont != null)
                {
                    if (next.startPt == null && next.endPt == null)
                    {
                        throw new Exception("此次数据计算有误!");
                    }
                    else if (next.startPt == null && next.endPt != null)
                    {
                        if (couple == null)
                        {
                            // The couple's point is the foot on the pont, tagged with the pont's
                            // Handle.
                            couple = new Couple(next, false, minLength_Pont, new DefinePoint(cross, tempPont.Handle), tempPont);
                        }
                        else
                        {
                            if (minLength_Pont < couple.length)
                            {
                                Next temp = couple.Update(next, false, minLength_Pont, new DefinePoint(cross, tempPont.Handle), tempPont);
                                if (temp.startPt == null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt != null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt == null && temp.endPt != null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else
                                {
                                    throw new Exception("数据计算有误");
                                }
                            }
                        }
                        // With the end tied to the pont, the pipe's StartPoint goes on to the gap
                        // search.
                        IterationOfGap(next, next.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    }
                    else if (next.startPt != null && next.endPt == null)
                    {
                        if (couple == null)
                        {
                            couple = new Couple(next, true, minLength_Pont, new DefinePoint(cross, tempPont.Handle), tempPont);
                        }
                        else
                        {
                            if (minLength_Pont < couple.length)
                            {
                                Next temp = couple.Update(next, true, minLength_Pont, new DefinePoint(cross, tempPont.Handle), tempPont);
                                if (temp.startPt == null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt != null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt == null && temp.endPt != null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else
                                {
                                    throw new Exception("数据计算有误");
                                }
                            }
                        }
                        IterationOfGap(next, next.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    }
                    else
                    {
                        throw new Exception("此次数据计算有误,线段两端点都与桥架相连接!");
                    }
                }
                else
                {
                    // With no pont within range, gaps are tried next, still with both ends open.
                    IterationOfGap(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
            }
            else
            {
                // A null or empty pont list goes straight to the gap step.
                IterationOfGap(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
        }
        #endregion

        #region 非末至点获取线段
        /// <summary>
        /// 非末至点获取线段
        /// </summary>
        /// <param name="next">对象</param>
        /// <param name="point">计算点</param>
        /// <param name="start">计算点是否开始点</param>
        /// <param name="startPoint">初始点</param>
        /// <param name="ponts">桥架集合</param>
        private static void IterationOfPont(Next next, DefinePoint point, bool start, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            if (ponts != null && ponts.Count > 0)
            {
                // Tests only point, next's open end, against the ponts, with the same 3.5 × scale
                // × tolerance limit.
                double minlengthOfLineAndPont = 1000000;
                double condition = scale * tolerance * 3.5;
                double[] _cross = null;
                DefinePolyline tempPont = null;
                GetClosePont(ponts, next, point, start, condition, ref minlengthOfLineAndPont, ref tempPont, ref _cross);
                // No pont at this end, so gaps are tried.
                if (tempPont == null)
                {
                    IterationOfGap(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
                else
                {
                    // A pont at the open end finishes the pipe. It is recorded before the couple
                    // comparison, which may then re-trace whatever Update returns.
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                        resultLines.Add(next);
                    if (couple == null)
                    {
                        // start tells Couple which end of the pipe touches the pont.
                        couple = new Couple(next, start, minlengthOfLineAndPont, new DefinePoint(_cross, tempPont.Handle), tempPont);
                    }
                    else
                    {
                        if (minlengthOfLineAndPont < couple.length)
                        {
                            Next c_temp = couple.Update(next, start, minlengthOfLineAndPont, new DefinePoint(_cross, tempPont.Handle), tempPont);
                            if (c_temp.startPt == null && c_temp.endPt == null)
                            {
                                IterationOfStartPoint(c_temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (c_temp.startPt != null && c_temp.endPt == null)
                            {
                                IterationOfStartPoint(c_temp, c_temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (c_temp.startPt == null && c_temp.endPt != null)
                            {
                                IterationOfStartPoint(c_temp, c_temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else
                            {
                                throw new Exception("数据计算有误");
                            }
                        }
                    }
                }
            }
            else
            {
                IterationOfGap(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
        }
        #endregion
        #endregion

        #region 沟迭代
        #region 末至点
        /// <summary>
        /// 末至点沟迭代
        /// </summary>
        /// <param name="next">耦合线</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="gaps">沟集合</param>
        private static void IterationOfGap(Next next, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Follows the same pattern as the pont step, but against gaps and with the tighter
            // limit tolerance × scale: 50 units for scale 100 and tolerance 0.5. The following
            // step is the block search.
            if (gaps != null && gaps.Count > 0)
            {
                DefinePolyline refgap = null;
                double[] cross = null;
                double minLength_Pont_Gap = 10000000;   //记录距离最近的桥架与沟线段的距离
                // As in the pont search, a hit marks the nearer pipe end at the gap's foot point
                // and clears the other end.
                GetCloseGap(gaps, next, minLength_Pont_Gap, tolerance * scale, ref refgap, ref cross);
                if (refgap != null)
                {
                    minLength_Pont_Gap = next.startPt != null ? next.pipe.StartPoint.GetDistance(cross) : next.pipe.EndPoint.GetDistance(cross);
                    if (next.startPt == null && next.endPt == null)
                    {
                        throw new Exception("此次数据计算有误");
                    }
                    else if (next.startPt == null && next.endPt != null)
                    {
                        if (couple == null)
                        {
                            couple = new Couple(next, false, minLength_Pont_Gap, new DefinePoint(cross, refgap.Handle), refgap);
                        }
                        else
                        {
                            if (minLength_Pont_Gap < couple.length)
                            {
                                Next temp = couple.Update(next, false, minLength_Pont_Gap, new DefinePoint(cross, refgap.Handle), refgap);
                                if (temp.startPt == null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt != null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt == null && temp.endPt != null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else
                                {
                                    throw new Exception("数据计算有误");
                                }
                            }
                        }
                        // The EndPoint lies on a gap, so the pipe's StartPoint goes on to the
                        // block search.
                        IterationOfBlockData(next, next.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    }
                    else if (next.startPt != null && next.endPt == null)
                    {
                        if (couple == null)
                        {
                            couple = new Couple(next, true, minLength_Pont_Gap, new DefinePoint(cross, refgap.Handle), refgap);
                        }
                        else
                        {
                            if (minLength_Pont_Gap < couple.length)
                            {
                                Next temp = couple.Update(next, true, minLength_Pont_Gap, new DefinePoint(cross, refgap.Handle), refgap);
                                if (temp.startPt == null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt != null && temp.endPt == null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else if (temp.startPt == null && temp.endPt != null)
                                {
                                    IterationOfStartPoint(temp, temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                                }
                                else
                                {
                                    throw new Exception("数据计算有误");
                                }
                            }
                        }
                        // The StartPoint lies on a gap, so the pipe's EndPoint goes on to the
                        // block search.
                        IterationOfBlockData(next, next.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    }
                    else
                    {
                        throw new Exception("此次数据计算有误,线段两端点都与电缆沟相连接");
                    }
                }
                else
                {
                    // With no gap in range, the block search takes both ends.
                    IterationOfBlockData(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
            }
            else
            {
                IterationOfBlockData(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
        }
        #endregion

        #region 非末至点
        /// <summary>
        /// 非末至点迭代
        /// </summary>
        /// <param name="next">对象</param>
        /// <param name="point">计算点</param>
        /// <param name="start">是否是开始点</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="gaps">沟集合</param>
        private static void IterationOfGap(Next next, DefinePoint point, bool start, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Looks for a gap near point, next's open end, within tolerance × scale. The block
            // search at this same end is the following step in the chain.
            if (gaps != null && gaps.Count > 0)
            {
                bool flag = false;
                DefinePolyline refgap = null;
                double minlengthOfLineAndGap = 1000000;
                double[] cross = null;
                GetCloseGap(gaps, next, point, start, minlengthOfLineAndGap, tolerance * scale, ref refgap, ref cross);
                flag = refgap != null;
                if (flag)
                {
                    minlengthOfLineAndGap = point.GetDistance(cross);
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                        resultLines.Add(next);
                    if (start)
                        next.SetStartPt(minlengthOfLineAndGap, cross);
                    else
                        next.SetEndPt(minlengthOfLineAndGap, cross);
                    if (couple == null)
                    {
                        couple = new Couple(next, start, minlengthOfLineAndGap, new DefinePoint(cross, refgap.Handle), refgap);
                    }
                    else
                    {
                        if (minlengthOfLineAndGap < couple.length)
                        {
                            Next c_temp = couple.Update(next, start, minlengthOfLineAndGap, new DefinePoint(cross, refgap.Handle), refgap);
                            if (c_temp.startPt == null && c_temp.endPt == null)
                            {
                                IterationOfStartPoint(c_temp, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (c_temp.startPt != null && c_temp.endPt == null)
                            {
                                IterationOfStartPoint(c_temp, c_temp.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else if (c_temp.startPt == null && c_temp.endPt != null)
                            {
                                IterationOfStartPoint(c_temp, c_temp.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                            }
                            else
                            {
                                throw new Exception("数据计算有误");
                            }
                        }
                    }
                }
                else
                {
                    // Block search for the same open end.
                    IterationOfBlockData(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
            }
            else
            {
                IterationOfBlockData(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
        }
        #endregion
        #endregion
        
        #region 块迭代
        #region 两端点都与块相连接
        /// <summary>
        /// 两端点都与块相连接
        /// </summary>
        /// <param name="next">耦合对象</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="blocks">块集合</param>
        private static void IterationOfBlockData(Next next, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Checks both pipe ends against the blocks. With neither end inside a block, the pipe
            // goes to the pipe search. With one end inside, the other end goes to the pipe search,
            // then the inside end is pinned to the block's center and the trace fans out to that
            // block's pipes. With both ends inside, both are pinned and the trace fans out from
            // both blocks.
            if (blocks != null && blocks.Count > 0)
            {
                double st_MinLength = 10000000;
                double ed_MinLength = 10000000;
                DefineBlock st_ConnBlock = null;
                DefineBlock ed_ConnBlock = null;
                // GetCloseBlock removes each block it takes from blocks and counts its height, so
                // a block is matched by only one pipe. Other pipes of that block are reached
                // through the block overload of GetClosePipe instead.
                GetCloseBlock(blocks, next.pipe, st_MinLength, ed_MinLength, scale, tolerance, ref st_ConnBlock, ref ed_ConnBlock, ref height_dics);
                if (st_ConnBlock == null && ed_ConnBlock == null)
                {
                    IterationOfPipeData(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
                else if (st_ConnBlock != null && ed_ConnBlock == null)
                {
                    // The pipe search at EndPoint runs before the start is pinned to the block's
                    // center.
                    IterationOfPipeData(next, next.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    next.SetStartPt(0, st_ConnBlock.center);
                    // Traces every not-yet-recorded pipe with an end inside this block's box.
                    GetClosePipe(st_ConnBlock, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
                else if (st_ConnBlock == null && ed_ConnBlock != null)
                {
                    IterationOfPipeData(next, next.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    next.SetEndPt(0, ed_ConnBlock.center);
                    GetClosePipe(ed_ConnBlock, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
                else
                {
                    // Both ends sit in blocks, so the pipe is finished; it is recorded once, and
                    // the pipes of both blocks are traced.
                    next.SetStartPt(0, st_ConnBlock.center);
                    next.SetEndPt(0, ed_ConnBlock.center);
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                        resultLines.Add(next);
                    GetClosePipe(st_ConnBlock, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    GetClosePipe(ed_ConnBlock, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
            }
            else
            {
                // A null or empty block list goes straight to the pipe search with both ends open.
                IterationOfPipeData(next, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
        }
        #endregion

        #region 某端点不与块相连接
        /// <summary>
        /// 某端点不与块相连接
        /// </summary>
        /// <param name="next">耦合对象</param>
        /// <param name="blocks">块集合</param>
        /// <param name="point">开始点</param>
        /// <param name="start">开始标志</param>
        private static void IterationOfBlockData(Next next, DefinePoint point, bool start, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Tests only point, next's open end. A block there ends the pipe: the end is pinned to
            // the block's center, the pipe is recorded, and the pipes leaving that block are
            // traced next. If no block is found, the end goes on to the pipe search.
            if (blocks != null && blocks.Count > 0)
            {
                double minLength = 10000000;
                DefineBlock connBlock = null;
                GetCloseBlock(blocks, point, minLength, scale, tolerance, ref connBlock, ref height_dics);
                if (connBlock == null)
                {
                    IterationOfPipeData(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
                else
                {
                    if (start)
                    {
                        next.SetStartPt(0, connBlock.center);
                    }
                    else
                    {
                        next.SetEndPt(0, connBlock.center);
                    }
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                        resultLines.Add(next);
                    GetClosePipe(connBlock, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                }
            }
            else
            {
                IterationOfPipeData(next, point, start, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
            }
        }
        #endregion
        #endregion

        #region 配管迭代
        #region 两端点都不与块相连接
        /// <summary>
        /// 两端点都不与块相连接
        /// </summary>
        /// <param name="next">开始配管</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="pipes">配管集合</param>
        private static void IterationOfPipeData(Next next, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Looks for pipes touching either end of next and follows them. lastLines collects
            // chain tips, meaning pipes whose far end touches no further pipe. Each tip goes back
            // through IterationOfStartPoint from its open end, so it gets the start-point, pont,
            // gap and block checks again.
            List<Next> lastLines = new List<Next>();
            if (pipes != null && pipes.Count > 0)
            {
                GetClosePipe(pipes, next, scale, tolerance, ref lastLines);
                if (lastLines.Count > 0)
                {
                    foreach (Next l in lastLines)
                    {
                        if (l.startPt == null && l.endPt == null)
                        {
                            throw new Exception("数据计算有有误");
                        }
                        else if (l.startPt != null && l.endPt == null)
                        {
                            IterationOfStartPoint(l, l.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                        }
                        else if (l.startPt == null && l.endPt != null)
                        {
                            IterationOfStartPoint(l, l.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                        }
                        else
                        {
                            throw new Exception("数据计算有有误");
                        }
                    }
                }
                else
                {
                    // Nothing touches either end, so next itself is recorded as finished.
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                    {
                        resultLines.Add(next);
                    }
                }
            }
            else
            {
                Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                if (temp == null)
                {
                    resultLines.Add(next);
                }
            }
        }
        #endregion

        #region 某端点链接配管
        /// <summary>
        /// 当非末至点连接配管时
        /// </summary>
        /// <param name="next">迭代耦合线段</param>
        /// <param name="point">当前点</param>
        /// <param name="start">开始点标记</param>
        /// <param name="pipes">配管集合</param>
        private static void IterationOfPipeData(Next next, DefinePoint point, bool start, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Passing end as true stops the outermost call from putting next into lastLines when
            // nothing touches point. In that case lastLines stays empty and next is recorded below
            // as finished.
            List<Next> lastLines = new List<Next>();
            if (pipes != null && pipes.Count > 0)
            {
                GetClosePipe(pipes, next, point, start, scale, tolerance, ref lastLines, true);
                if (lastLines.Count > 0)
                {
                    foreach (Next l in lastLines)
                    {
                        if (l.startPt == null && l.endPt == null)
                        {
                            throw new Exception("计算有误,获取到了起点和终点都没有连接到图元的线段!");
                        }
                        else if (l.startPt != null && l.endPt == null)
                        {
                            // The tip's start is marked, so the checks resume at its EndPoint.
                            IterationOfStartPoint(l, l.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                        }
                        else if (l.startPt == null && l.endPt != null)
                        {
                            IterationOfStartPoint(l, l.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                        }
                        else
                        {
                            throw new Exception("计算有误,获取到了起点和终点都没有连接到图元的线段!");
                        }
                    }
                }
                else
                {
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                    {
                        resultLines.Add(next);
                    }
                }
            }
            else
            {
                Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                if (temp == null)
                {
                    resultLines.Add(next);
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region 线段迭代搜索块、配管与沟
        #region 获取与块相连接的配管
        /// <summary>
        /// 获取与块相连接的配管
        /// </summary>
        /// <param name="block">块</param>
        /// <param name="startPoint">开始点</param>
        /// <param name="ponts">桥架集合</param>
        /// <param name="crossdots">交叉点集合</param>
        /// <param name="gaps">沟集合</param>
        /// <param name="blocks">块集合</param>
        /// <param name="pipes">配管集合</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">容差</param>
        private static void GetClosePipe(DefineBlock block, DefinePoint startPoint, List<DefinePolyline> ponts, List<DefinePoint> crossdots, List<DefinePolyline> gaps, List<DefineBlock> blocks, List<DefinePipeLine> pipes, double scale, double tolerance, ref Dictionary<string, int> height_dics)
        {
            // Finds every pipe not yet recorded whose start or end lies in the block's box, ties
            // that end to the block's center, and traces each pipe from its other end. The box
            // test runs from min to max, edges included, and the recorded distance is to the
            // center.
            List<Next> nexts = new List<Next>();
            for (int i = 0; i < pipes.Count; i++)
            {
                // Only Handle is compared here, so any recorded pipe with the same Handle is
                // skipped whatever its guid.
                Next next = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == pipes[i].Handle);
                if (next != null) continue;
                if (pipes[i].StartPoint.X >= block.min[0] && pipes[i].StartPoint.X <= block.max[0] &&
                    pipes[i].StartPoint.Y >= block.min[1] && pipes[i].StartPoint.Y <= block.max[1] &&
                    pipes[i].EndPoint.X >= block.min[0] && pipes[i].EndPoint.X <= block.max[0] &&
                    pipes[i].EndPoint.Y >= block.min[1] && pipes[i].EndPoint.Y <= block.max[1])
                {
                    // When both ends are inside the box, the end nearer the center is tied, and
                    // the EndPoint wins a tie.
                    double k1 = Math.Sqrt(Math.Pow(pipes[i].StartPoint.X - block.center[0], 2) + Math.Pow(pipes[i].StartPoint.Y - block.center[1], 2));
                    double k2 = Math.Sqrt(Math.Pow(pipes[i].EndPoint.X - block.center[0], 2) + Math.Pow(pipes[i].EndPoint.Y - block.center[1], 2));
                    Next n = new Next(pipes[i]);
                    nexts.Add(n);

                    if (k1 >= k2)
                    {
                        n.SetEndPt(k2, block.center);
                    }
                    else
                    {
                        n.SetStartPt(k1, block.center);
                    }
                    // Removing the pipe keeps this and every later search from picking it again;
                    // i-- stays on the element that moved into the freed slot.
                    pipes.RemoveAt(i);
                    i--;
                }
                else if (pipes[i].StartPoint.X >= block.min[0] && pipes[i].StartPoint.X <= block.max[0] &&
                         pipes[i].StartPoint.Y >= block.min[1] && pipes[i].StartPoint.Y <= block.max[1])
                {
                    // Example: box (0,0)-(10,10) with center (5,5) and a pipe from (8,5) to
                    // (40,5). Only the start is inside, so the start is tied to (5,5) with
                    // distance 3, and tracing continues from (40,5).
                    Next n = new Next(pipes[i]);
                    nexts.Add(n);
                    n.SetStartPt(Math.Sqrt(Math.Pow(pipes[i].StartPoint.X - block.center[0], 2) + Math.Pow(pipes[i].StartPoint.Y - block.center[1], 2)), block.center);
                    pipes.RemoveAt(i);
                    i--;
                }
                else if (pipes[i].EndPoint.X >= block.min[0] && pipes[i].EndPoint.X <= block.max[0] &&
                         pipes[i].EndPoint.Y >= block.min[1] && pipes[i].EndPoint.Y <= block.max[1])
                {
                    Next n = new Next(pipes[i]);
                    nexts.Add(n);
                    n.SetEndPt(Math.Sqrt(Math.Pow(pipes[i].EndPoint.X - block.center[0], 2) + Math.Pow(pipes[i].EndPoint.Y - block.center[1], 2)), block.center);
                    pipes.RemoveAt(i);
                    i--;
                }
            }
            // Each collected pipe has exactly one end tied, so the branches below send it to
            // IterationOfStartPoint from its open end.
            if (nexts.Count > 0)
            {
                foreach (Next n in nexts)
                {
                    if (n.startPt == null && n.endPt == null)
                    {
                        throw new Exception("计算有误,计算到配管端点未使用");
                    }
                    else if (n.startPt != null && n.endPt == null)
                    {
                        IterationOfStartPoint(n, n.pipe.EndPoint, false, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    }
                    else if (n.startPt == null && n.endPt != null)
                    {
                        IterationOfStartPoint(n, n.pipe.StartPoint, true, startPoint, ponts, crossdots, gaps, blocks, pipes, scale, tolerance, ref height_dics);
                    }
                    else
                    {
                        throw new Exception("计算有误,计算到配管端点未使用");
                    }
                }
            }
        }
        #endregion

        #region 获取与线段最近的线段
        /// <summary>
        /// 获取与线段最近的线段
        /// </summary>
        /// <param name="pipes">配管集合</param>
        /// <param name="next">线段</param>
        /// <param name="scale">当前比例</param>
        /// <param name="tolerance">容差值</param>
        /// <param name="lastLines">剩余线段</param>
        private static void GetClosePipe(List<DefinePipeLine> pipes, Next next, double scale, double tolerance, ref List<Next> lastLines)
        {
            // Compares every remaining pipe with both ends of next through IsCoincideOfPoint. A
            // pipe touching either end becomes a new Next with its touching end marked, leaves
            // pipes, and is followed from its other end by the point overload. That overload adds
            // chain tips to lastLines, and next itself is recorded whether or not anything touched
            // it.
            List<Next> nexts = new List<Next>();
            for (int i = 0; i < pipes.Count; i++)
            {
                UsePoint up1 = pipes[i].IsCoincideOfPoint(next.pipe.StartPoint, scale, tolerance);
                UsePoint up2 = pipes[i].IsCoincideOfPoint(next.pipe.EndPoint, scale, tolerance);
                if (up1 == UsePoint.StartPoint)
                {
                    Next l = new Next(pipes[i]);
                    l.SetStartPt(0, next.pipe.StartPoint);
                    next.SetStartPt(0, pipes[i].StartPoint);
                    nexts.Add(l);
                    pipes.RemoveAt(i);
                    i--;
                }
                else if (up1 == UsePoint.EndPoint)
                {
                    Next l = new Next(pipes[i]);
                    l.SetEndPt(0, next.pipe.StartPoint);
                    next.SetStartPt(0, pipes[i].EndPoint);
                    nexts.Add(l);
                    pipes.RemoveAt(i);
                    i--;
                }
                else if (up2 == UsePoint.StartPoint)
                {
                    Next l = new Next(pipes[i]);
                    l.SetStartPt(0, next.pipe.EndPoint);
                    next.SetEndPt(0, pipes[i].StartPoint);
                    nexts.Add(l);
                    pipes.RemoveAt(i);
                    i--;
                }
                else if (up2 == UsePoint.EndPoint)
                {
                    Next l = new Next(pipes[i]);
                    l.SetEndPt(0, next.pipe.EndPoint);
                    next.SetEndPt(0, pipes[i].EndPoint);
                    nexts.Add(l);
                    pipes.RemoveAt(i);
                    i--;
                }
            }
            if (nexts.Count > 0)
            {
                foreach (Next l in nexts)
                {
                    if (l.startPt == null && l.endPt == null)
                    {
                        throw new Exception("当前数据计算有误");
                    }
                    else if (l.startPt != null && l.endPt == null)
                    {
                        GetClosePipe(pipes, l, l.pipe.EndPoint, false, scale, tolerance, ref lastLines);
                    }
                    else if (l.startPt == null && l.endPt != null)
                    {
                        GetClosePipe(pipes, l, l.pipe.StartPoint, true, scale, tolerance, ref lastLines);
                    }
                    else
                    {
                        throw new Exception("当前数据计算有误");
                    }
                }
                // next is recorded only after all its branches have been followed.
                Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                if (temp == null)
                    resultLines.Add(next);
            }
            else
            {
                Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                if (temp == null)
                {
                    resultLines.Add(next);
                }
            }
        }
        #endregion

        #region 获取与指定端点最接近的线段
        /// <summary>
        /// 获取与指定端点最接近的线段
        /// </summary>
        /// <param name="pipes">配管集合</param>
        /// <param name="next">线段</param>
        /// <param name="point">端点</param>
        /// <param name="start">开始点标记</param>
        /// <param name="scale">当前比例</param>
        /// <param name="tolerance">容差值</param>
        /// <param name="lastLines">线段后续</param>
        private static void GetClosePipe(List<DefinePipeLine> pipes, Next next, DefinePoint point, bool start, double scale, double tolerance, ref List<Next> lastLines, bool end = false)
        {
            // Depth-first walk along pipes touching point. Each touching pipe is marked at point,
            // removed, and followed from its far end; once all branches return, next is marked at
            // point and recorded. A next with no touching pipe is a chain tip and goes to
            // lastLines instead, unless end is true or the pipe is already recorded.
            List<Next> nexts = new List<Next>();
            for (int i = 0; i < pipes.Count; i++)
            {
                UsePoint up = pipes[i].IsCoincideOfPoint(point, scale, tolerance);
                if (up == UsePoint.StartPoint)
                {
                    Next l = new Next(pipes[i]);
                    l.SetStartPt(0, point);
                    nexts.Add(l);
                    pipes.RemoveAt(i);
                    i--;
                }
                else if (up == UsePoint.EndPoint)
                {
                    Next l = new Next(pipes[i]);
                    l.SetEndPt(0, point);
                    nexts.Add(l);
                    pipes.RemoveAt(i);
                    i--;
                }
            }
            if (nexts.Count > 0)
            {
                foreach (Next l in nexts)
                {
                    if (l.startPt == null && l.endPt == null)
                    {
                        throw new Exception("当前数据计算有误");
                    }
                    else if (l.startPt != null && l.endPt == null)
                    {
                        // Recursive calls leave end at false, so only the outermost call can keep
                        // its next out of lastLines.
                        GetClosePipe(pipes, l, l.pipe.EndPoint, false, scale, tolerance, ref lastLines);
                    }
                    else if (l.startPt == null && l.endPt != null)
                    {
                        GetClosePipe(pipes, l, l.pipe.StartPoint, true, scale, tolerance, ref lastLines);
                    }
                    else
                    {
                        throw new Exception("当前数据计算有误");
                    }
                }

                // next is pinned at point only when something continues from there.
                if (start)
                {
                    next.SetStartPt(0, point);
                }
                else
                {
                    next.SetEndPt(0, point);
                }
                Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                if (temp == null)
                    resultLines.Add(next);
            }
            else
            {
                if (!end)
                {
                    Next temp = resultLines.FirstOrDefault(predicate => predicate.pipe.Handle == next.pipe.Handle && predicate.pipe.guid == next.pipe.guid);
                    if (temp == null)
                    {
                        lastLines.Add(next);
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region 获取最近对象
        #region 获取最近的点、线段
        #region 获取最近的桥架
        /// <summary>
        /// 获取最近的桥架
        /// </summary>
        /// <param name="ponts">桥架集合</param>
        /// <param name="next">需要比较的配管</param>
        /// <param name="minlength">临界比较值</param>
        /// <param name="minLength_Pont">计算到的最短距离</param>
        /// <param name="tempPont">返回线段</param>
        /// <param name="cross">返回的垂点</param>
        private static void GetClosePont(List<DefinePolyline> ponts, Next next, double minlength, ref double minLength_Pont, ref DefinePolyline tempPont, ref double[] cross)
        {
            // Measures both pipe ends to each pont and uses the nearer one. A pont is taken when
            // that distance is below both the running best minLength_Pont and the limit minlength.
            // The nearer end is marked at the foot point and the other end cleared, leaving
            // exactly one marked end for the caller's branch test. Example: limit 175, start 50
            // and end 300 from a pont mark the start, and the running best becomes 50.
            double[] cross1 = null;
            double[] cross2 = null;
            foreach (DefinePolyline pline in ponts)
            {
                double dis_x_to_pline = PointToStraightlineDistance(next.pipe.StartPoint, pline, ref cross1);//点到线段的垂点距离
                double dis_y_to_pline = PointToStraightlineDistance(next.pipe.EndPoint, pline, ref cross2);  //点到线段的垂点距离
                if (dis_x_to_pline > dis_y_to_pline)
                {
                    if (dis_y_to_pline < minLength_Pont)
                    {
                        if (dis_y_to_pline < minlength)
                        {
                            minLength_Pont = dis_y_to_pline;
                            tempPont = pline;
                            next.SetEndPt(dis_y_to_pline, cross2);
                            next.ClearStartPt();
                            cross = cross2;
                        }
                    }
                }
                else if (dis_x_to_pline < dis_y_to_pline)
                {
                    if (dis_x_to_pline < minLength_Pont)
                    {
                        if (dis_x_to_pline < minlength)
                        {
                            minLength_Pont = dis_x_to_pline;
                            tempPont = pline;
                            next.SetStartPt(dis_x_to_pline, cross1);
                            next.ClearEndPt();
                            cross = cross1;
                        }
                    }
                }
                else
                {
                    // Equal distances from both ends never select a pont; this branch only writes
                    // a message to the console.
                    Console.WriteLine("桥架线段平行");
                    if (dis_x_to_pline > minlength || dis_x_to_pline > minLength_Pont)
                        continue;
                }
            }
        }
        #endregion
        #region 忽略链接
        /// <summary>
        /// 忽略链接
        /// </summary>
        /// <param name="ponts">桥架集合</param>
        /// <param name="next">需要比较的对象</param>
        /// <param name="point">计算点</param>
        /// <param name="start">开始点是否计算</param>
        /// <param name="minLength">最小长度</param>
        /// <param name="minLength_Pont">桥架对象记录最小长度</param>
        /// <param name="tempPont">返回的桥架对象</param>
        /// <param name="cross">垂点</param>
        private static void GetClosePont(List<DefinePolyline> ponts, Next next, DefinePoint point, bool start, double minLength, ref double minLength_Pont, ref DefinePolyline tempPont, ref double[] cross)
        {
            // Measures only point, next's open end. The pont strictly under both the running best
            // and minLength wins, and start decides which end of next receives the foot point.
            double[] core = null;
            if (start)
            {
                foreach (DefinePolyline pline in ponts)
                {
                    double d = PointToStraightlineDistance(point, pline, ref core);
                    if (d < minLength_Pont)
                    {
                        if (d < minLength)
                        {
                            minLength_Pont = d;
                            tempPont = pline;
                            next.SetStartPt(minLength, core);
                            cross = core;
                        }
                    }
                }
            }
            else
            {
                foreach (DefinePolyline pline in ponts)
                {
                    double d = PointToStraightlineDistance(point, pline, ref core);
                    if (d < minLength_Pont)
                    {
                        if (d < minLength)
                        {
                            minLength_Pont = d;
                            tempPont = pline;
                            next.SetEndPt(minLength, core);
                            cross = core;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 获取最近的沟线段
        #region 获取最近的沟线段
        /// <summary>
        /// 获取最近的沟线段
        /// </summary>
        /// <param name="gaps">沟集合</param>
        /// <param name="next">可用端点</param>
        /// <param name="minLengthOfLineAndGap">最小记录线段</param>
        /// <param name="tolerance">容错</param>
        /// <param name="refgap">返回的沟</param>
        /// <param name="cross">记录垂点</param>
        private static void GetCloseGap(List<DefinePolyline> gaps, Next next, double minLengthOfLineAndGap, double tolerance, ref DefinePolyline refgap, ref double[] cross)
        {
            // Uses the same two-end rule as the pont search. The nearer end must be below
            // tolerance and below the lowest distance seen so far in this scan. A hit marks that
            // end at the foot point and clears the other; ends at equal distance are skipped.
            double[] cross1 = null;
            double[] cross2 = null;
            foreach (DefinePolyline pline in gaps)
            {
                double dis_x_to_pline = PointToStraightlineDistance(next.pipe.StartPoint, pline, ref cross1);//点到线段的垂点距离
                double dis_y_to_pline = PointToStraightlineDistance(next.pipe.EndPoint, pline, ref cross2);  //点到线段的垂点距离
                if (dis_x_to_pline > dis_y_to_pline)
                {
                    if (dis_y_to_pline < tolerance) //线段的两端点都可以用来进行判断,取短距离用
                    {
                        if (minLengthOfLineAndGap > dis_y_to_pline)
                        {
                            refgap = pline;
                            minLengthOfLineAndGap = dis_y_to_pline;
                            next.SetEndPt(minLengthOfLineAndGap, cross2);
                            next.ClearStartPt();
                            cross = cross2;
                        }
                    }
                }
                else if (dis_x_to_pline < dis_y_to_pline)
                {
                    if (dis_x_to_pline < tolerance) //线段的两端点都可以用来进行判断,取短距离用
                    {
                        if (minLengthOfLineAndGap > dis_x_to_pline)
                        {
                            refgap = pline;
                            minLengthOfLineAndGap = dis_x_to_pline;
                            next.SetStartPt(minLengthOfLineAndGap, cross1);
                            next.ClearEndPt();
                            cross = cross1;
                        }
                    }
                }
            }
        }
        #endregion
        #region 获取最近的沟线段
        /// <summary>
        /// 获取最近的沟线段
        /// </summary>
        /// <param name="gaps">沟集合</param>
        /// <param name="next">可用端点</param>
        /// <param name="point">实际端点</param>
        /// <param name="start">是否是第一个端点</param>
        /// <param name="minLengthOfLineAndGap">最小记录线段</param>
        /// <param name="condition">容错</param>
        /// <param name="refgap">返回的沟</param>
        /// <param name="cross">记录垂点</param>
        private static void GetCloseGap(List<DefinePolyline> gaps, Next next, DefinePoint point, bool start, double minLengthOfLineAndGap, double condition, ref DefinePolyline refgap, ref double[] cross)
        {
            double[] core = null;
            // With start true, a gap is taken only if it is nearer than the best so far and
            // strictly under condition. Only refgap and cross are set; next's start is not marked
            // here.
            if (start)
            {
                foreach (DefinePolyline gap in gaps)
                {
                    double length = PointToStraightlineDistance(point, gap, ref core);
                    if (minLengthOfLineAndGap > length)
                    {
                        if (length < condition)
                        {
                            refgap = gap;
                            minLengthOfLineAndGap = length;
                            cross = core;
                        }
                    }
                }
            }
            else
            {
                foreach (DefinePolyline gap in gaps)
                {
                    double length = PointToStraightlineDistance(point, gap, ref core);
                    if (minLengthOfLineAndGap > length && length < condition)
                    {
                        refgap = gap;
                        minLengthOfLineAndGap = length;
                        next.SetEndPt(minLengthOfLineAndGap, core);
                        cross = core;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 获取最近的块
        #region 获取最近块
        /// <summary>
        /// 获取最近块
        /// </summary>
        /// <param name="blocks">块集合</param>
        /// <param name="pipe">需要比较的配管</param>
        /// <param name="st_MinLength">开始点计算的最小值</param>
        /// <param name="ed_MinLength">结束点计算的最小值</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">容错</param>
        /// <param name="st_ConnBlock">开始点对应的块</param>
        /// <param name="ed_ConnBlock">结束点对应的块</param>
        private static void GetCloseBlock(List<DefineBlock> blocks, DefinePipeLine pipe, double st_MinLength, double ed_MinLength, double scale, double tolerance, ref DefineBlock st_ConnBlock, ref DefineBlock ed_ConnBlock, ref Dictionary<string, int> height_dics)
        {
            // The value 0.1 is passed to each block's Container test together with scale and
            // tolerance. When both pipe ends are inside a block, the end nearer its center claims
            // it, with EndPoint winning a tie; otherwise whichever single end is inside claims it.
            // A block is taken only if its center is closer than that end's best distance so far.
            double condition = 0.1;
            for (int i = 0; i < blocks.Count; i++)
            {
                if (blocks[i].Container(pipe.StartPoint, scale, tolerance, condition) && blocks[i].Container(pipe.EndPoint, scale, tolerance, condition))
                {
                    double st = pipe.StartPoint.DistanceToOther(blocks[i].center);
                    double ed = pipe.EndPoint.DistanceToOther(blocks[i].center);
                    if (st >= ed)
                    {
                        if (ed_MinLength > ed)
                        {
                            ed_MinLength = ed;
                            ed_ConnBlock = blocks[i];
                            // The taken block leaves blocks, and i-- keeps the loop on the element
                            // that moved into its slot, so a block serves one pipe end in the
                            // whole trace.
                            blocks.RemoveAt(i);
                            i--;
                            type = "照明配线";
                            // Each taken block with a height adds one to that height's count. The
                            // first block at height h creates the key with 0 and raises it to 1; a
                            // second such block raises it to 2. Blocks with a null or empty height
                            // are not counted.
                            if (!string.IsNullOrEmpty(ed_ConnBlock.height))
                            {
                                if (!height_dics.ContainsKey(ed_ConnBlock.height))
                                    height_dics.Add(ed_ConnBlock.height, 0);
                                height_dics[ed_ConnBlock.height]++;
                            }
                        }
                    }
                    else
                    {
                        if (st_MinLength > st)
                        {
                            st_MinLength = st;
                            st_ConnBlock = blocks[i];
                            blocks.RemoveAt(i);
                            i--;
                            type = "照明配线";
                            if (!string.IsNullOrEmpty(st_ConnBlock.height))
                            {
                                if (!height_dics.ContainsKey(st_ConnBlock.height))
                                    height_dics.Add(st_ConnBlock.height, 0);
                                height_dics[st_ConnBlock.height]++;
                            }
                        }
                    }
                }
                else if (blocks[i].Container(pipe.StartPoint, scale, tolerance, condition))
                {
                    // Only the start is inside this block, so only the start's running best is
                    // compared and updated.
                    double st = pipe.StartPoint.DistanceToOther(blocks[i].center);
                    if (st_MinLength > st)
                    {
                        st_MinLength = st;
                        st_ConnBlock = blocks[i];
                        blocks.RemoveAt(i);
                        i--;
                        type = "照明配线";
                        if (!string.IsNullOrEmpty(st_ConnBlock.height))
                        {
                            if (!height_dics.ContainsKey(st_ConnBlock.height))
                                height_dics.Add(st_ConnBlock.height, 0);
                            height_dics[st_ConnBlock.height]++;
                        }
                    }
                }
                else if (blocks[i].Container(pipe.EndPoint, scale, tolerance, condition))
                {
                    // Only the end is inside this block, so only the end's running best is
                    // compared and updated.
                    double ed = pipe.EndPoint.DistanceToOther(blocks[i].center);
                    if (ed_MinLength > ed)
                    {
                        ed_MinLength = ed;
                        ed_ConnBlock = blocks[i];
                        blocks.RemoveAt(i);
                        i--;
                        type = "照明配线";
                        if (!string.IsNullOrEmpty(ed_ConnBlock.height))
                        {
                            if (!height_dics.ContainsKey(ed_ConnBlock.height))
                                height_dics.Add(ed_ConnBlock.height, 0);
                            height_dics[ed_ConnBlock.height]++;
                        }
                    }
                }
            }
        }
        #endregion
        #region 获取最近块
        /// <summary>
        /// 获取最近块
        /// </summary>
        /// <param name="blocks">块集合</param>
        /// <param name="point">需要比较的点</param>
        /// <param name="minLength">长度标准值</param>
        /// <param name="scale">比例</param>
        /// <param name="tolerance">容错</param>
        /// <param name="connBlock">与点连接的块</param>
        private static void GetCloseBlock(List<DefineBlock> blocks, DefinePoint point, double minLength, double scale, double tolerance, ref DefineBlock connBlock, ref Dictionary<string, int> height_dics)
        {
            // Tests only point. Each block whose Container test accepts point and whose center is
            // closer than minLength is taken, removed from blocks and counted by height. connBlock
            // holds the last block taken.
            double condition = 0.1;
            for (int i = 0; i < blocks.Count; i++)
            {
                if (blocks[i].Container(point, scale, tolerance, condition))
                {
                    double d = point.DistanceToOther(blocks[i].center);
                    if (minLength > d)
                    {
                        connBlock = blocks[i];
                        blocks.RemoveAt(i);
                        i--;
                        type = "照明配线";
                        if (!string.IsNullOrEmpty(connBlock.height))
                        {
                            if (!height_dics.ContainsKey(connBlock.height))
                                height_dics.Add(connBlock.height, 0);
                            height_dics[connBlock.height]++;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
