/*
 * Traces pipe routes on one floor level from a start point to each chosen end line, then packs
 * every route found into a DetectedResult. For each end line it finds the pipe entity behind it
 * and walks connected pipes outward from the pipes near the start point, using
 * Detected_Combine.GetPipeByPipe. If a walk reaches the end pipe, it is a direct route. Walks that
 * stop short are joined to a second walk that starts from the end pipe, through chains of "pont"
 * and "gap" outlines, by the two Loop overloads. GetPipeByPipe writes into the static
 * Detected_Combine.resultLines, so that field is replaced with a new TempResult before each walk
 * and read before the next one starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CADLocation;
using AutoCAD;

namespace DetectedCollection
{
    /// <summary>
    /// Static entry points; no instance state is kept, and all shared state lives in
    /// Detected_Combine.
    /// </summary>
    public class AutoDetected : IDetected
    {
        /// <summary>
        /// The pontLayer and gapLayer arguments name the drawing layers that are read for pont and
        /// gap outlines on the level found from startPoint. Returns the routes found.
        /// </summary>
        public static List<DetectedResult> Detected(double[] startPoint, List<AcadLine> ends, List<LayerData> datas, string pontLayer, string gapLayer)
        {
            // Picks the level whose data holds startPoint; when no level holds it, the method
            // returns null without doing anything.
            LayerData data = BasicMethod.GetLayerData(startPoint, datas);
            if (data == null) return null;
            List<DefinePolyline> ponts = BasicMethod.GetPontData(data, pontLayer);
            List<DefinePolyline> gaps = BasicMethod.GetGapData(data, gapLayer);
            
            List<DetectedResult> results = new List<DetectedResult>();
            // These chains from the start point are computed once and shared by every end line;
            // Loop cuts copies of them, so each end line sees them whole.
            List<List<DefinePoint>> pointresults = Detected_Combine.CalcGapByPoint(gaps, startPoint);
            List<List<DefinePoint>> presults = Detected_Combine.CalcPontByPoint(ponts, startPoint);
            foreach (AcadLine line in ends)
            {
                string layerName = line.Layer;
                // Colour as an RGB triple and the lineweight text together pick the pipes on the
                // end line's layer that look like it.
                int[] color = new int[3] { line.TrueColor.Red, line.TrueColor.Green, line.TrueColor.Blue };
                // Turns the lineweight enum name into its bare suffix, for example acLnWt030
                // becomes "030".
                string lw = line.Lineweight.ToString().ToUpper().Replace("ACLNWT", "");
                List<DefinePipeLine> plines = BasicMethod.GetPipeData(data, layerName, color, lw);
                // Matches by prefix: the first pipe whose handle starts with the end line's handle
                // is taken, and endPipe is null when none does.
                DefinePipeLine endPipe = plines.FirstOrDefault(predicate => predicate.Handle.IndexOf(line.Handle) == 0);
                // The walks below read the start point, the ponts, gaps, these pipes and the level's
                // cross points and blocks from Detected_Combine.
                Detected_Combine.SetBasicData(startPoint, null, ponts, gaps, plines, BasicMethod.GetCross(data), BasicMethod.GetBlock(data));

                // Wraps the end pipe as the starting step of the reverse walk that runs when no
                // direct route is found.
                Next endNext = new Next(endPipe);
                double[] dbl = line.StartPoint as double[];
                // The level of the end line's start point decides between the same-level and
                // other-level branches; a null level returns from the whole method with the routes
                // found so far, so any end lines left in the list are not processed.
                LayerData _Data = BasicMethod.GetLayerData(dbl, datas);
                if (_Data == null) return results;
                // Same level needs both the name and the height to match, because two levels may
                // share a name at different heights.
                if (_Data.LayerName == data.LayerName && _Data.LayerHeight == data.LayerHeight)
                {
                    //在同一图层中，查找与之有联系的管线
                    List<Next> closePipes = Detected_Combine.GetClosePipes(plines, startPoint);
                    bool isPipeFind = false;//标记查找管线时，符合条件的管线的list非空
                    List<TempResult> unfinishedWalks = new List<TempResult>();
                    // Each nearby pipe gets its own walk and its own TempResult.
                    foreach (var next in closePipes)
                    {
                        // A fresh TempResult is needed here because GetPipeByPipe fills the shared
                        // static field; without it, the pipes of the previous walk would be mixed
                        // into this one.
                        Detected_Combine.resultLines = new TempResult() { StartPoint = new DefinePoint(startPoint, "") };
                        Detected_Combine.resultLines.Nexts.Add(next);
                        Detected_Combine.GetPipeByPipe(next);
                        // A walk counts as reaching the end when any visited pipe's handle starts
                        // with the end pipe's handle, the same prefix rule used for endPipe.
                        Next sn = Detected_Combine.resultLines.Nexts.FirstOrDefault(predicate => predicate.pipe.Handle.IndexOf(endPipe.Handle) == 0);
                        // A walk that misses the end pipe is kept, with whatever pont, gap or
                        // point it stopped at, for joining through ponts and gaps.
                        if (sn == null)
                        {
                            unfinishedWalks.Add(Detected_Combine.resultLines);
                            continue;
                        }
                        DetectedResult result = new DetectedResult();
                        // A direct route holds the level data first and then the pipes of the walk
                        // in the order they were visited.
                        result.AddFirst(data);
                        result.BasicLayer.AddFirstPipes(Detected_Combine.resultLines.Nexts);
                        isPipeFind = true;
                        results.Add(result);
                    }
                    // Once any direct route exists for this end line, the routes through ponts and
                    // gaps are not searched for it.
                    if (isPipeFind) continue;
                    if (unfinishedWalks.Count > 0 || pointresults != null || presults != null)
                    {
                        // The reverse walk from the end pipe tells Loop which pont or gap the end
                        // side reaches and which pipes lead to it.
                        Detected_Combine.resultLines = new TempResult();
                        Detected_Combine.GetPipeByPipe(endNext);
                        // Joins each walk that fell short to the end-side walk, using ponts, gaps
                        // and the level's borders.
                        List<Result> loopResults = Loop(unfinishedWalks, ponts, gaps, data.borders, Detected_Combine.resultLines, data);
                        foreach (Result r in loopResults)
                        {
                            DetectedResult result = new DetectedResult();
                            result.BasicLayer = r;
                            results.Add(result);
                        }
                    }
                    // Handles chains that start at the start point itself, with no pipe run before
                    // them; the end side passed is the reverse walk above.
                    if (pointresults != null)
                    {
                        // false makes Loop treat these chains as gap chains.
                        List<Result> loopResults = Loop(pointresults, false, ponts, data.borders, Detected_Combine.resultLines, data);
                        foreach (Result r in loopResults)
                        {
                            DetectedResult result = new DetectedResult();
                            result.BasicLayer = r;
                            results.Add(result);
                        }
                    }
                    if (presults != null)
                    {
                        // true makes Loop treat these chains as pont chains.
                        List<Result> loopResults = Loop(presults, true, ponts, data.borders, Detected_Combine.resultLines, data);
                        foreach (Result r in loopResults)
                        {
                            DetectedResult result = new DetectedResult();
                            result.BasicLayer = r;
                            results.Add(result);
                        }
                    }
                }
                else
                {
                    //在另一个层上
                    List<DefinePoint> crossPoints = BasicMethod.GetCross(data);
                    List<DefinePolyline> _ponts = BasicMethod.GetPontData(_Data, pontLayer);
                    List<DefinePolyline> _gaps = BasicMethod.GetGapData(_Data, gapLayer);
                    List<DefinePipeLine> _pipes = BasicMethod.GetPipeData(_Data, layerName, color, lw);
                }
            }
            return results;
        }
        /// <summary>
        /// Builds routes from chains that begin at the start point, each a list of DefinePoint
        /// keyed by outline handle. With pont set, it keeps the chains that reach the pont where
        /// the end-side walk stopped. Otherwise, when the end side stopped at a pont, it pairs gap
        /// chains with the pont chains from that pont through each border. Any other end-side
        /// outcome shows a message and adds nothing.
        /// </summary>
        public static List<Result> Loop(List<List<DefinePoint>> pointresults, bool pont, List<DefinePolyline> ponts, List<GapBorder> borders, TempResult endresult, LayerData layer)
        {
            List<Result> results = new List<Result>();
            if (pont)
            {
                //添加管段
                if (endresult.Pont != null)
                {
                    foreach (List<DefinePoint> points in pointresults.Select(chain => chain.ToList()))
                    {
                        // Here a handle must match exactly, unlike the prefix rule used for pipes.
                        DefinePoint p = points.FirstOrDefault(predicate => predicate.Handle == endresult.Pont.Pline.Handle);
                        if (p != null)
                        {
                            // Cuts the chain right after the matched element, for example five
                            // points with the match at index 2 give RemoveRange(3, 2) and leave
                            // three. A match at the last index removes nothing, and the copy is
                            // cut, not the caller's list.
                            int index = points.IndexOf(p);
                            if (index < points.Count - 1)
                            {
                                points.RemoveRange(index + 1, points.Count - index - 1);
                            }
                            // Each Result carries the level height, down height and name, so the
                            // route can be placed vertically.
                            Result r = new Result(layer.LayerHeight, layer.DownHeight, layer.LayerName);
                            r.AddPont(points);
                            // The end-side pipes are added after the chain, so the route reads
                            // from start to end.
                            r.AddSecondPipes(endresult.Nexts);
                            results.Add(r);
                        }
                    }
                }
                else if (endresult.Gap != null)
                {
                    // Combinations not handled here only show a message box; the list returned is
                    // still valid, it just gains nothing from this branch.
                    System.Windows.Forms.MessageBox.Show("Pont->Gap");
                }
                else if (endresult.StartPoint != null)
                {
                    System.Windows.Forms.MessageBox.Show("Don't do Anything");
                }
                else if (endresult.EndPoint != null)
                {
                    System.Windows.Forms.MessageBox.Show("Don't do Anything");
                }
                else if (endresult.CrossPoint != null)
                {
                    System.Windows.Forms.MessageBox.Show("Connect to CrossPoint");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Connect Null");
                }
            }
            else
            {
                if (endresult.Pont != null)
                {
                    // Chains grown from the end-side pont over the pont outlines; a null result
                    // means no route through a border is tried.
                    List<List<DefinePoint>> gs = Detected_Combine.CalcGapByPline(ponts.ToList(), endresult.Pont);
                    if (gs != null)
                    {
                        // A border ties one gap to one pont by their handles; a route exists only
                        // where the border's gap lies on a start-side gap chain and its pont lies
                        // on an end-side pont chain.
                        foreach (var border in borders)
                        {
                            List<DefinePoint> g1 = null;
                            List<DefinePoint> g2 = null;
                            foreach (List<DefinePoint> points in pointresults.Select(chain => chain.ToList()))
                            {
                                // Every border is checked against every chain, so one border can
                                // yield several results.
                                DefinePoint p = points.FirstOrDefault(predicate => predicate.Handle == border.intersect_Gap.Handle);
                                if (p != null)
                                {
                                    int index = points.IndexOf(p);
                                    if (index < points.Count - 1)
                                    {
                                        points.RemoveRange(index + 1, points.Count - index - 1);
                                    }
                                    // g1 is the gap chain cut at the border's gap, and g2 is each
                                    // pont chain cut at the border's pont, which gives a Result
                                    // per matching pair.
                                    g1 = points;
                                    foreach (List<DefinePoint> pps in gs.Select(chain => chain.ToList()))
                                    {
                                        DefinePoint pss = pps.FirstOrDefault(predicate => predicate.Handle == border.intersect_Pont.Handle);
                                        if (pss != null)
                                        {
                                            int index_new = pps.IndexOf(pss);
                                            if (index_new < pps.Count - 1)
                                            {
                                                // The trim cuts a copy, so a later border
                                                // compares against the whole end-side chains.
                                                pps.RemoveRange(index_new + 1, pps.Count - index_new - 1);
                                            }
                                            g2 = pps;
                                            Result r = new Result(layer.LayerHeight, layer.DownHeight, layer.LayerName);
                                            r.AddGapAndPont(g1, g2);
                                            r.AddSecondPipes(endresult.Nexts);
                                            results.Add(r);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (endresult.Gap != null)
                {
                    System.Windows.Forms.MessageBox.Show("Pont->Gap");
                }
                else if (endresult.StartPoint != null)
                {
                    System.Windows.Forms.MessageBox.Show("Don't do Anything");
                }
                else if (endresult.EndPoint != null)
                {
                    System.Windows.Forms.MessageBox.Show("Don't do Anything");
                }
                else if (endresult.CrossPoint != null)
                {
                    System.Windows.Forms.MessageBox.Show("Connect to CrossPoint");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Connect Null");
                }
            }
            return results;
        }
        /// <summary>
        /// Joins forward walks that did not reach the end pipe to the end-side walk. What a walk
        /// stopped at (pont or gap) picks the kind of chain grown from it, and what the end side
        /// stopped at picks how that chain must finish. Each route found is built as the walk's
        /// pipes, then the chain or chains, then the end-side pipes.
        /// </summary>
        public static List<Result> Loop(List<TempResult> _tempresults, List<DefinePolyline> ponts, List<DefinePolyline> gaps, List<GapBorder> borders, TempResult endresult, LayerData layer)
        {
            List<Result> results = new List<Result>();
            foreach (TempResult _temp in _tempresults)
            {
                // Walks without a start point are skipped with no result and no message.
                if (_temp.StartPoint != null)
                {
                    if (_temp.Pont != null)
                    {
                        // Grows pont chains from the pont the walk stopped at; null means nothing
                        // is added for this walk and no message is shown.
                        List<List<DefinePoint>> pps = Detected_Combine.CalcPontByPline(ponts.ToList(), _temp.Pont);
                        if (pps != null)
                        {
                            if (endresult.Pont != null)
                            {
                                foreach (var pp in pps)
                                {
                                    // Only chains that reach the exact pont where the end-side
                                    // walk stopped become routes.
                                    DefinePoint p = pp.FirstOrDefault(predicate => predicate.Handle == endresult.Pont.Pline.Handle);
                                    if (p != null)
                                    {
                                        //生成路径
                                        int index = pp.IndexOf(p);
                                        if (index < pp.Count - 1)
                                        {
                                            pp.RemoveRange(index + 1, pp.Count - index - 1);
                                        }
                                        Result r = new Result(layer.LayerHeight, layer.DownHeight, layer.LayerName);
                                        // Added in route order: the pipes from the start side,
                                        // then the pont chain, then the pipes of the end side.
                                        r.AddFirstPipes(_temp.Nexts);
                                        r.AddPont(pp);
                                        r.AddSecondPipes(endresult.Nexts);
                                        results.Add(r);
                                    }
                                }
                            }
                            else if (endresult.Gap != null)
                            {
                                System.Windows.Forms.MessageBox.Show("Pipe->Pont->Gap->Pipe");
                            }
                            else if (endresult.StartPoint != null)
                            {
                                System.Windows.Forms.MessageBox.Show("Don't do Anything");
                            }
                            else if (endresult.EndPoint != null)
                            {
                                System.Windows.Forms.MessageBox.Show("Don't do Anything");
                            }
                            else if (endresult.CrossPoint != null)
                            {
                                System.Windows.Forms.MessageBox.Show("Connect to CrossPoint");
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Connect Null");
                            }
                        }
                    }
                    else if (_temp.Gap != null)
                    {
                        // Grows gap chains from the gap the walk stopped at; null skips this walk
                        // silently.
                        List<List<DefinePoint>> gs = Detected_Combine.CalcGapByPline(gaps.ToList(), _temp.Gap);
                        if (gs != null)
                        {
                            //已经在管道图层中，管道已走到底。
                            if (endresult.Pont != null)
                            {
                                // Pont chains are grown from the end-side pont so they can meet a
                                // gap chain at a border.
                                List<List<DefinePoint>> pss = Detected_Combine.CalcGapByPline(ponts.ToList(), endresult.Pont);
                                if (pss != null)
                                {
                                    foreach (var border in borders)
                                    {
                                        List<DefinePoint> g1 = null;
                                        List<DefinePoint> g2 = null;
                                        foreach (List<DefinePoint> points in gs.Select(chain => chain.ToList()))
                                        {
                                            // Same border rule as in the other Loop: the border's
                                            // gap must lie on a start-side gap chain and the
                                            // border's pont on an end-side pont chain.
                                            DefinePoint p = points.FirstOrDefault(predicate => predicate.Handle == border.intersect_Gap.Handle);
                                            if (p != null)
                                            {
                                                int index = points.IndexOf(p);
                                                if (index < points.Count - 1)
                                                {
                                                    points.RemoveRange(index + 1, points.Count - index - 1);
                                                }
                                                g1 = points;
                                                foreach (List<DefinePoint> pps in pss.Select(chain => chain.ToList()))
                                                {
                                                    DefinePoint pss_np = pps.FirstOrDefault(predicate => predicate.Handle == border.intersect_Pont.Handle);
                                                    if (pss_np != null)
                                                    {
                                                        int index_new = pps.IndexOf(pss_np);
                                                        if (index_new < pps.Count - 1)
                                                        {
                                                            pps.RemoveRange(index_new + 1, pps.Count - index_new - 1);
                                                        }
                                                        g2 = pps;

                                                        Result r = new Result(layer.LayerHeight, layer.DownHeight, layer.LayerName);
                                                        r.AddFirstPipes(_temp.Nexts);
                                                        // The gap chain comes before the pont chain,
                                                        // matching the direction from start to end.
                                                        r.AddGapAndPont(g1, g2);
                                                        r.AddSecondPipes(endresult.Nexts);
                                                        results.Add(r);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (endresult.Gap != null)
                            {
                                // When both sides stop at gaps, a single gap chain that reaches
                                // the end-side gap is the whole link between them.
                                foreach (var points in gs)
                                {
                                    DefinePoint p = points.FirstOrDefault(predicate => predicate.Handle == endresult.Gap.Pline.Handle);
                                    if (p != null)
                                    {
                                        int index = points.IndexOf(p);
                                        if (index < points.Count - 1)
                                        {
                                            points.RemoveRange(index + 1, points.Count - index - 1);
                                        }

                                        Result r = new Result(layer.LayerHeight, layer.DownHeight, layer.LayerName);
                                        r.AddFirstPipes(_temp.Nexts);
                                        // The chain is already cut so that it ends at the end-side
                                        // gap.
                                        r.AddGap(points);
                                        r.AddSecondPipes(endresult.Nexts);
                                        results.Add(r);
                                    }
                                }
                            }
                            else if (endresult.StartPoint != null)
                            {
                                System.Windows.Forms.MessageBox.Show("Don't do Anything");
                            }
                            else if (endresult.EndPoint != null)
                            {
                                System.Windows.Forms.MessageBox.Show("Don't do Anything");
                            }
                            else if (endresult.CrossPoint != null)
                            {
                                System.Windows.Forms.MessageBox.Show("Connect to CrossPoint");
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Connect Null");
                            }
                        }
                    }
                    else if (_temp.EndPoint != null)
                    {
                        System.Windows.Forms.MessageBox.Show("Error");
                    }
                    else if (_temp.CrossPoint != null)
                    {
                        System.Windows.Forms.MessageBox.Show("Connect to Cross Point");
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Connect Null");
                    }
                }
            }
            // Holds routes from every walk, and it is empty when nothing could be joined.
            return results;
        }
        /// <summary>
        /// Overload that takes end positions as raw coordinate arrays instead of line entities; it
        /// looks up the start level and its pont, gap and cross-point data the same way the
        /// line-based overload does.
        /// </summary>
        public static void Detected(double[] startPoint, List<double[]> ends, List<LayerData> datas, string pontLayer, string gapLayer)
        {
            LayerData data = BasicMethod.GetLayerData(startPoint, datas);
            if (data == null) return;
            List<DefinePolyline> ponts = BasicMethod.GetPontData(data, pontLayer);
            List<DefinePolyline> gaps = BasicMethod.GetGapData(data, gapLayer);
            List<DefinePoint> crossPoints = data.crossPoints;
        }
        public static void Detected()
        {

        }
    }
}
