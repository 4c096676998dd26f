/*
 * Builds Result lists by cutting routes, each a list of DefinePoint, at the point where one route
 * meets another and appending the meeting points. Three static Loop overloads cover three cases: a
 * single ConnCollection link, a single TempResult target joined to given routes, and a list of
 * TempResult items each joined to one target. A join is found either by a direct handle match
 * against a line's Guid or, for gap-to-pont joins, through each GapBorder whose gap-side and
 * pont-side handles both appear in the routes. Every Result gets the same layer height, handle,
 * down height, name and remark. Most branches trim the route lists in place, so callers see their
 * lists shortened after a call.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace CADLocation
{
    /// <summary>
    /// 分析结果类
    /// </summary>
    public class CombineResult
    {
        /// <summary>
        /// 由多段线集合，系统管道集合 排列组合
        /// </summary>
        /// <param name="paths">个个独立的系统管道集合</param>
        /// <param name="connectWell">true遍历交点，false左，右边相交</param>
        /// <param name="borders">两边的间隙，对应结果里面只能有一个与之相同</param>
        ///  <param name="conn">链接</param>
        /// <param name="layer">注记，图层</param>
        ///  <param name="pipeDiameter">管径</param>
        public static List<Result> Loop(List<List<DefinePoint>> paths, bool connectWell, List<GapBorder> borders, ConnCollection conn, Layer layer, string pipeDiameter, string remark)
        {
            //创建结果
            List<Result> results = new List<Result>();

            //true连接管井，false连接间隙
            if (connectWell)
            {
                // Only ConnectType.Pont is handled when joining to a well; any other type falls to
                // default and the method returns an empty list.
                switch (conn.Type)
                {
                    case ConnectType.Pont:
                        foreach (List<DefinePoint> path in paths)
                        {
                            // A route qualifies when one of its points has a handle equal to
                            // conn.MinLine.Guid; routes without such a point are skipped.
                            var found = path.FirstOrDefault(p => p.Handle == conn.MinLine.Guid);
                            if (found != null)
                            {
                                int index = path.IndexOf(found);
                                // Cuts everything after the match in the caller's own list. With 5
                                // points and a match at index 2, RemoveRange(3, 2) leaves 3
                                // points; a match at the last index removes nothing.
                                if (index < path.Count - 1)
                                {
                                    path.RemoveRange(index + 1, path.Count - index - 1);
                                }
                                // The route now ends with the cross point, tagged with the line's
                                // Guid, then the base point, tagged "End".
                                path.Add(new DefinePoint(conn.CrossPoint, conn.MinLine.Guid));
                                path.Add(new DefinePoint(conn.BasicPoint, "End"));
                                // Each matching route gives its own Result, and all of them share
                                // the layer fields and remark.
                                Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                                result.AddPont(path);
                                results.Add(result);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (conn.Type)
                {
                    case ConnectType.Pont:
                        // The pont-side routes come from the link itself; a null from LineHelp
                        // means this case yields no Result.
                        var pontPaths = LineHelp.GetPathByPline(conn);
                        if (pontPaths != null)
                        {
                            // Every border is tried against every gap route and every pont route,
                            // so one border can yield several Results if more than one route holds
                            // its handles.
                            foreach (var border in borders)
                            {
                                List<DefinePoint> gapPath = null;
                                List<DefinePoint> pontPath = null;
                                foreach (List<DefinePoint> path in paths)
                                {
                                    var gapPoint = path.FirstOrDefault(p => p.Handle == border.intersect_Gap.Handle);
                                    if (gapPoint != null)
                                    {
                                        // The route is cut in place after the border's gap-side
                                        // point, so later borders see the shortened list.
                                        int gapIndex = path.IndexOf(gapPoint);
                                        if (gapIndex < path.Count - 1)
                                        {
                                            path.RemoveRange(gapIndex + 1, path.Count - gapIndex - 1);
                                        }
                                        // gapPath is a fresh copy, so appending the border's gap
                                        // point leaves path itself without it.
                                        gapPath = new List<DefinePoint>();
                                        gapPath.AddRange(path);
                                        gapPath.Add(border.intersect_Gap);

                                        foreach (var pont in pontPaths)
                                        {
                                            // Pont routes are matched on the border's pont-side
                                            // handle and cut in place the same way before being
                                            // copied.
                                            var pontPoint = pont.FirstOrDefault(p => p.Handle == border.intersect_Pont.Handle);
                                            if (pontPoint != null)
                                            {
                                                int pontIndex = pont.IndexOf(pontPoint);
                                                if (pontIndex < pont.Count - 1)
                                                {
                                                    pont.RemoveRange(pontIndex + 1, pont.Count - pontIndex - 1);
                                                }
                                                pontPath = new List<DefinePoint>();
                                                pontPath.AddRange(pont);
                                                pontPath.Add(border.intersect_Pont);
                                                //结果类
                                                Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                                                // The gap route and the pont route are stored
                                                // together in one Result.
                                                result.AddGapAndPont(gapPath, pontPath);
                                                results.Add(result);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Gap links follow the same steps as the well join, but both added points
                    // carry an empty handle instead of the Guid and "End".
                    case ConnectType.Gap:
                        foreach (List<DefinePoint> path in paths)
                        {
                            var found = path.FirstOrDefault(p => p.Handle == conn.MinLine.Guid);
                            if (found != null)
                            {
                                int index = path.IndexOf(found);
                                if (index < path.Count - 1)
                                {
                                    path.RemoveRange(index + 1, path.Count - index - 1);
                                }
                                path.Add(new DefinePoint(conn.CrossPoint, ""));
                                path.Add(new DefinePoint(conn.BasicPoint, ""));
                                Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                                // AddGap, not AddPont, records this route as a gap connection.
                                result.AddGap(path);
                                results.Add(result);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            return results;
        }

        /// <summary>
        /// 由多段线集合，系统管道集合 排列组合
        /// </summary>
        /// <param name="paths">个个独立的系统管道集合</param>
        /// <param name="connectWell">true遍历交点，false左，右边相交</param>
        /// <param name="borders">两边的间隙，对应结果里面只能有一个与之相同</param>
        ///  <param name="target">链接</param>
        /// <param name="layer">注记，图层</param>
        ///  <param name="pipeDiameter">管径</param>
        public static List<Result> Loop(List<List<DefinePoint>> paths, bool connectWell, List<GapBorder> borders, TempResult target, Layer layer, string pipeDiameter, string remark)
        {
            //创建结果
            List<Result> results = new List<Result>();
            TempResult endresult = target;//结果类型
            // Both branches need a Pont on the target; if Pont is null the method returns an empty
            // list.
            if (connectWell)
            {
                //如果找到的是管井，则需要反建立
                if (endresult.Pont != null)
                {
                    var son = endresult.Pont.Son;
                    // Son's Conn is set from the crossing point and length before the Pipe is
                    // built below, so the Son passed to it already carries this Pont connection.
                    son.Conn = new PointConn(endresult.Pont.CrossPoint, endresult.Pont.Length, ConnectType.Pont);
                    var pipeResult = endresult.PipeResult;
                    PipeStruct tree = pipeResult.Tree;
                    // One tree copy is made before the loop and shared by every Result built from
                    // this target.
                    PipeStruct treeCopy = tree.Copy();
                    foreach (List<DefinePoint> path in paths)
                    {
                        // Routes are matched on the target polyline's Guid.
                        var found = path.FirstOrDefault(p => p.Handle == endresult.Pont.Pline.Guid);
                        if (found != null)
                        {
                            // Works on a copy, so in this branch the caller's route keeps all its
                            // points.
                            List<DefinePoint> trimmed = new List<DefinePoint>();
                            trimmed.AddRange(path);
                            int index = path.IndexOf(found);
                            if (index < path.Count - 1)
                            {
                                // Indexes taken from path hold for trimmed because it has the same
                                // points in the same order.
                                trimmed.RemoveRange(index + 1, path.Count - index - 1);
                            }
                            // The target's CrossPoint is appended as the route's final point.
                            trimmed.Add(endresult.Pont.CrossPoint);
                            Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                            result.AddPont(trimmed);
                            // SeconsPipes links the shared tree copy to the target's Son with the
                            // given pipe size, and the Result takes the target's Type.
                            result.SeconsPipes = new Pipe(treeCopy, endresult.Pont.Son, pipeDiameter);
                            result.Type = endresult.Type;
                            results.Add(result);
                        }
                    }
                }
            }
            else
            {
                if (endresult.Pont != null)
                {

                    // Same Conn setup and single tree copy as in the well branch.
                    endresult.Pont.Son.Conn = new PointConn(endresult.Pont.CrossPoint, endresult.Pont.Length, ConnectType.Pont);
                    PipeStruct treeCopy = endresult.PipeResult.Tree.Copy();

                    // Pont routes are fetched from the target Pont using SubClass.Ponts.
                    List<List<DefinePoint>> pontPaths = LineHelp.GetPathByPline(endresult.Pont, SubClass.Ponts);
                    if (pontPaths != null)
                    {
                        foreach (GapBorder border in borders)
                        {
                            List<DefinePoint> gapPath = null;
                            List<DefinePoint> pontPath = null;
                            foreach (List<DefinePoint> path in paths)
                            {
                                var gapPoint = path.FirstOrDefault(p => p.Handle == border.intersect_Gap.Handle);
                                if (gapPoint != null)
                                {
                                    int gapIndex = path.IndexOf(gapPoint);
                                    if (gapIndex < path.Count - 1)
                                    {
                                        path.RemoveRange(gapIndex + 1, path.Count - gapIndex - 1);
                                    }
                                    // gapPath is the same list as path, so the border's gap point
                                    // is also appended to the caller's route.
                                    gapPath = path;
                                    gapPath.Add(border.intersect_Gap);
                                    foreach (List<DefinePoint> pont in pontPaths)
                                    {
                                        var pontPoint = pont.FirstOrDefault(p => p.Handle == border.intersect_Pont.Handle);
                                        if (pontPoint != null)
                                        {
                                            int pontIndex = pont.IndexOf(pontPoint);
                                            if (pontIndex < pont.Count - 1)
                                            {
                                                pont.RemoveRange(pontIndex + 1, pont.Count - pontIndex - 1);
                                            }
                                            // Likewise, pontPath is the list returned by LineHelp,
                                            // extended in place.
                                            pontPath = pont;
                                            pontPath.Add(border.intersect_Pont);
                                            //结果类
                                            Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                                            result.AddGapAndPont(gapPath, pontPath);

                                            result.SeconsPipes = new Pipe(treeCopy, endresult.Pont.Son, pipeDiameter);
                                            result.Type = endresult.Type;
                                            results.Add(result);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            return results;
        }

        /// <summary>
        /// 最后组合结果
        /// </summary>
        public static List<Result> Loop(List<TempResult> items, List<GapBorder> borders, TempResult target, Layer layer, string pipeDiameter, string remark)
        {

            List<Result> results = new List<Result>();
            TempResult endresult = target;//结果类型
            // Each item is joined to the single target; items with neither Pont nor Gap produce
            // nothing.
            foreach (TempResult item in items)
            {
                if (item.Pont != null)
                {
                    // The item's Son gets a Pont connection before its tree is copied and its
                    // routes are fetched.
                    item.Pont.Son.Conn = new PointConn(item.Pont.CrossPoint, item.Pont.Length, ConnectType.Pont);
                    PipeStruct firstTree = item.PipeResult.Tree.Copy();
                    List<List<DefinePoint>> pontPaths = LineHelp.GetPathByPline(item.Pont, SubClass.Ponts);
                    if (pontPaths != null)
                    {
                        // A Pont item is joined only to a Pont target; a target that has only a
                        // Gap gives no Result for it.
                        if (endresult.Pont != null)
                        {
                            // The target's Conn and tree copy are redone for each item, so each
                            // item's Results get their own second tree copy.
                            endresult.Pont.Son.Conn = new PointConn(endresult.Pont.CrossPoint, endresult.Pont.Length, ConnectType.Pont);
                            PipeStruct secondTree = endresult.PipeResult.Tree.Copy();
                            foreach (List<DefinePoint> path in pontPaths)
                            {
                                // Routes start from the item and are cut at the target polyline's
                                // Guid, then end with the target's cross point.
                                var found = path.FirstOrDefault(p => p.Handle == endresult.Pont.Pline.Guid);
                                if (found != null)
                                {
                                    int index = path.IndexOf(found);
                                    if (index < path.Count - 1)
                                    {
                                        path.RemoveRange(index + 1, path.Count - index - 1);
                                    }
                                    path.Add(endresult.Pont.CrossPoint);
                                    Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                                    // FirstPipes is built from the item's tree copy and Son. Its
                                    // third argument is the copy's own Self.Handle, where the
                                    // second side passes pipeDiameter.
                                    result.FirstPipes = new Pipe(firstTree, item.Pont.Son, firstTree.Self.Handle);
                                    result.AddPont(path);
                                    result.SeconsPipes = new Pipe(secondTree, endresult.Pont.Son, pipeDiameter);
                                    // The Result takes the lighting wiring category if either side
                                    // has it; otherwise this code does not assign Type.
                                    if (item.Type == "照明配线" || endresult.Type == "照明配线")
                                    {
                                        result.Type = "照明配线";
                                    }
                                    results.Add(result);
                                }
                            }
                        }
                    }
                }
                else if (item.Gap != null)
                {
                    // Gap items get a Gap-type connection, and their routes are fetched with
                    // SubClass.Gaps.
                    item.Gap.Son.Conn = new PointConn(item.Gap.CrossPoint, item.Gap.Length, ConnectType.Gap);
                    PipeStruct firstTree = item.PipeResult.Tree.Copy();
                    List<List<DefinePoint>> gapPaths = LineHelp.GetPathByPline(item.Gap, SubClass.Gaps);
                    if (gapPaths != null)
                    {

                        if (endresult.Pont != null)//一段间隙和 一段间隙集合的连接
                        {
                            endresult.Pont.Son.Conn = new PointConn(endresult.Pont.CrossPoint, endresult.Pont.Length, ConnectType.Pont);
                            PipeStruct secondTree = endresult.PipeResult.Tree.Copy();

                            List<List<DefinePoint>> pontPaths = LineHelp.GetPathByPline(endresult.Pont, SubClass.Ponts);
                            if (pontPaths != null)
                            {
                                // The join goes through each border as in the other overloads. The
                                // item's gap route is cut at the border's gap handle and the
                                // target's pont route at its pont handle, and both lists are cut
                                // and extended in place.
                                foreach (GapBorder border in borders)
                                {
                                    List<DefinePoint> gapPath = null;
                                    List<DefinePoint> pontPath = null;
                                    foreach (List<DefinePoint> gap in gapPaths)
                                    {
                                        var gapPoint = gap.FirstOrDefault(p => p.Handle == border.intersect_Gap.Handle);
                                        if (gapPoint != null)
                                        {
                                            int gapIndex = gap.IndexOf(gapPoint);
                                            if (gapIndex < gap.Count - 1)
                                            {
                                                gap.RemoveRange(gapIndex + 1, gap.Count - gapIndex - 1);
                                            }
                                            gapPath = gap;
                                            gapPath.Add(border.intersect_Gap);
                                            foreach (List<DefinePoint> pont in pontPaths)
                                            {
                                                var pontPoint = pont.FirstOrDefault(p => p.Handle == border.intersect_Pont.Handle);
                                                if (pontPoint != null)
                                                {
                                                    int pontIndex = pont.IndexOf(pontPoint);
                                                    if (pontIndex < pont.Count - 1)
                                                    {
                                                        pont.RemoveRange(pontIndex + 1, pont.Count - pontIndex - 1);
                                                    }
                                                    pontPath = pont;
                                                    pontPath.Add(border.intersect_Pont);
                                                    //结果类
                                                    Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                                                    // Both sides get a Pipe here: the first from the
                                                    // item's tree copy, the second from the target's.
                                                    result.FirstPipes = new Pipe(firstTree, item.Gap.Son, firstTree.Self.Handle);
                                                    result.AddGapAndPont(gapPath, pontPath);
                                                    result.SeconsPipes = new Pipe(secondTree, endresult.Pont.Son, pipeDiameter);
                                                    results.Add(result);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        else if (endresult.Gap != null)//一段间隙和 一段间隙集合的连接
                        {

                            // Gap to gap: the item's gap route is cut at the target gap polyline's
                            // Guid and ends with the target's cross point.
                            foreach (List<DefinePoint> gap in gapPaths)
                            {
                                var found = gap.FirstOrDefault(p => p.Handle == endresult.Gap.Pline.Guid);
                                if (found != null)
                                {
                                    int index = gap.IndexOf(found);
                                    if (index < gap.Count - 1)
                                    {
                                        gap.RemoveRange(index + 1, gap.Count - index - 1);
                                    }
                                    gap.Add(endresult.Gap.CrossPoint);
                                    Result result = new Result(layer.Height, layer.Handle, layer.DownHeight, layer.Name, remark);
                                    // These calls pass the item's and the target's original trees
                                    // rather than copies; firstTree supplies only its Self.Handle.
                                    result.AddFirstPipes(item.PipeResult.Tree, item.Gap.Son, firstTree.Self.Handle);
                                    result.AddGap(gap);
                                    result.AddSecondPipes(endresult.PipeResult.Tree, endresult.Gap.Son, pipeDiameter);

                                    // The same rule applies: lighting wiring on either side tags
                                    // the Result.
                                    if (item.Type == "照明配线" || endresult.Type == "照明配线")
                                    {
                                        result.Type = "照明配线";
                                    }
                                    results.Add(result);
                                }
                            }
                        }
                    }
                }
            }

            // The list is empty when no route matched any target or border.
            return results;
        }
    }
}
