/*
 * Tests the DetectedCollection route tracer on drawings built in memory. AutoDetected.Detected
 * takes a start point, the end lines as COM AcadLine objects and per-floor LayerData of pipes,
 * gaps, ponts, borders, crossing points and blocks. Here it returns one DetectedResult per end
 * line, whose handle chains show the route taken. The lower steps are checked on their own: both
 * Loop overloads, point-to-segment distance, FindPath, and Detected_Combine's CalcPontByPoint,
 * CalcGapByPoint, GetBlock and GetCross. The Detected_Combine calls read data set beforehand
 * through SetBasicData and resultLines. Detected runs on a worker task with a 30-second wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoCAD;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADLocation;
using DetectedCollection;
using Xunit;
using BasicMethod = DetectedCollection.BasicMethod;
using TempResult = DetectedCollection.TempResult;
using Result = DetectedCollection.Result;
using DetectedResult = DetectedCollection.DetectedResult;

namespace Enterprise.Tests.DetectedCollectionTests
{
    // One class: Detected_Combine keeps its state in static fields.
    public class DetectedCollectionTests
    {
        /// <summary>
        /// Both points of a segment carry its handle, so the handle chains asserted below show
        /// which polyline each route point lies on.
        /// </summary>
        static DefinePolyline L(string handle, double x1, double y1, double x2, double y2) => new DefinePolyline
        {
            StartPoint = new DefinePoint(new[] { x1, y1 }, handle),
            EndPoint = new DefinePoint(new[] { x2, y2 }, handle),
            Handle = handle
        };

        /// <summary>
        /// Wraps segments as one pipe group on layer 0 with weight 030 and the given colour.
        /// </summary>
        static DefinePipeLines Group(int[] rgb, params DefinePolyline[] pipes) => new DefinePipeLines
        { Layer = "0", LineColor = rgb, LineWeight = "030", Pipes = pipes.Select(p => new DefinePipeLine(p)).ToList() };

        /// <summary>A line of a drawing of its own (no document opens), as COM hands it out.</summary>
        static AcadLine EndLine(Database db, int[] rgb, double x1, double y1, double x2, double y2)
        {
            // The colour and LineWeight030 match the Group that the test pairs with this line, red
            // or blue.
            var line = new Line(new Point3d(x1, y1, 0), new Point3d(x2, y2, 0))
            { Color = Color.FromRgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]), LineWeight = LineWeight.LineWeight030 };
            ((BlockTableRecord)db.CurrentSpaceId.GetObject(OpenMode.ForWrite)).AppendEntity(line);
            // AcadObject is the COM wrapper of the appended line; the tests give its Handle to the
            // matching pipe in LayerData.
            return (AcadLine)line.AcadObject;
        }

        /// <summary>
        /// Lists the handle of each Next's pipe, in order.
        /// </summary>
        static string[] Handles(IEnumerable<Next> nexts) => nexts.Select(n => n.pipe.Handle).ToArray();

        /// <summary>
        /// Traces from (0,0) to red end lines dropping from y 40000 to 3500 at each x of <paramref name="dropsAt"/>,
        /// on a floor whose pont chain PA-PB-PC runs along y 3000 from x 0 to 180000.
        /// </summary>
        static List<DetectedResult> TraceOverPontChain(double[] dropsAt, out List<AcadLine> ends, DefinePolyline[] startPipes, params DefinePolyline[] gaps)
        {
            // Builds a default drawing with no document behind it, so lines can be appended
            // without opening one.
            var db = new Database(true, true);
            int[] red = { 255, 0, 0 };
            // Each x of dropsAt gives one vertical red end line from y 40000 down to 3500, which
            // is 500 above the pont chain at y 3000.
            List<AcadLine> lines = dropsAt.Select(x => EndLine(db, red, x, 40000, x, 3500)).ToList();
            // The red group holds the start pipes, followed by one pipe per end line that carries
            // that line's handle.
            var floor = new LayerData
            {
                LayerName = "第1层", LayerHeight = "0", DownHeight = "-300",
                MinPt = new double[] { -200000, -200000 }, MaxPt = new double[] { 400000, 100000 },
                pline_Pipes = new List<DefinePipeLines> { Group(red, startPipes.Concat(lines.Select((l, n) => L(l.Handle, dropsAt[n], 40000, dropsAt[n], 3500))).ToArray()) },
                pline_Gap = gaps.ToList(),
                pline_Pont = new List<DefinePolyline> { L("PA", 0, 3000, 60000, 3000), L("PB", 60000, 3000, 120000, 3000), L("PC", 120000, 3000, 180000, 3000) },
                borders = new List<GapBorder>(),
                crossPoints = new List<DefinePoint>(),
                block = new List<DefineBlock>()
            };
            // Cases the tracer does not handle show a message box, which would wait for ever here.
            var trace = Task.Run(() => AutoDetected.Detected(new double[] { 0, 0 }, lines, new List<LayerData> { floor }, null, null));
            // A timeout fails the test instead of leaving it blocked.
            Assert.True(trace.Wait(30000), "Detected showed a message box");
            ends = lines;
            return trace.Result;
        }

        /// <summary>
        /// Checks the pont handle chain, and that the only SeconsPipes entry is the pipe carrying
        /// the end line's handle.
        /// </summary>
        static void AssertPontRoute(DetectedResult route, AcadLine end, params string[] chain)
        {
            Assert.Equal(chain, route.BasicLayer.PontResult.Select(p => p.Handle));
            Assert.Equal(new[] { end.Handle }, Handles(route.BasicLayer.SeconsPipes));
        }

        [Fact]
        public void Detected_traces_a_direct_route_and_one_through_a_gap_and_a_pont()
        {
            var db = new Database(true, true);
            int[] red = { 255, 0, 0 }, blue = { 0, 0, 255 };
            // Red: the start's pipes stop at gap G1; the end line's pipe stops at pont PN1; G2 meets PN2 at a border.
            AcadLine viaGap = EndLine(db, red, 330000, 40000, 330000, 3500);
            // Blue: pipes from the start reach the end line directly.
            AcadLine direct = EndLine(db, blue, -30000, 0, -30000, -40000);
            // The floor's pipes, gaps, ponts and single border are laid out as described in the
            // two colour comments above.
            var floor = new LayerData
            {
                LayerName = "第1层", LayerHeight = "0", DownHeight = "-300",
                MinPt = new double[] { -100000, -100000 }, MaxPt = new double[] { 400000, 100000 },
                pline_Pipes = new List<DefinePipeLines>
                {
                    Group(red, L("P1", 100, 0, 60000, 0), L("P2", 60000, 0, 120000, 0), L(viaGap.Handle, 330000, 40000, 330000, 3500)),
                    Group(blue, L("Q1", -200, 0, -30000, 0), L(direct.Handle, -30000, 0, -30000, -40000)),
                },
                pline_Gap = new List<DefinePolyline> { L("G1", 120500, -3000, 120500, 3000), L("G2", 120500, 3000, 230000, 3000) },
                pline_Pont = new List<DefinePolyline> { L("PN2", 230000, 3000, 300000, 3000), L("PN1", 300000, 3000, 360000, 3000) },
                borders = new List<GapBorder> { new GapBorder(new DPline(), new DPline(), new DefinePoint(new double[] { 230000, 3000 }, "G2"), new DefinePoint(new double[] { 230000, 3000 }, "PN2")) },
                crossPoints = new List<DefinePoint>(),
                block = new List<DefineBlock>()
            };

            // Cases the tracer does not handle show a message box, which would wait for ever here.
            var trace = Task.Run(() => AutoDetected.Detected(new double[] { 0, 0 }, new List<AcadLine> { viaGap, direct }, new List<LayerData> { floor }, null, null));
            Assert.True(trace.Wait(30000), "Detected showed a message box");
            List<DetectedResult> results = trace.Result;

            // One result per end line, in the order the end lines were passed: viaGap first,
            // direct second.
            Assert.Equal(2, results.Count);
            Result r = results[0].BasicLayer;
            // P1 and P2 lead from the start to x 120000, where they stop.
            Assert.Equal(new[] { "P1", "P2" }, Handles(r.FirstPipes));
            // The gap walk starts with an unhandled point at P2's end, x 120000. It jumps the 500
            // units to G1, runs up G1 to y 3000 and carries on at G2's start, all three at x
            // 120500.
            Assert.Equal(new[] { "", "G1", "G1", "G2" }, r.GapResult.Select(p => p.Handle));
            Assert.Equal(new[] { 120000.0, 120500, 120500, 120500 }, r.GapResult.Select(p => p.X));
            // The pont chain is traced from the end line's side. Its pipe ends at (330000,3500),
            // 500 above PN1, and PN1 leads to PN2, which meets G2 at the border point
            // (230000,3000).
            Assert.Equal(new[] { "", "PN1", "PN1", "PN2" }, r.PontResult.Select(p => p.Handle));
            Assert.Equal(new[] { viaGap.Handle }, Handles(r.SeconsPipes));
            // The layer name is reported without the leading 第 of 第1层.
            Assert.Equal("1层", results[1].BasicLayer.layerName);
            // On the direct route, Q1 (starting 200 from the start point) and the blue end line's
            // pipe are both first-stage pipes.
            Assert.Equal(new[] { "Q1", direct.Handle }, Handles(results[1].BasicLayer.FirstPipes));
        }

        [Fact]
        public void Detected_routes_each_end_line_over_the_whole_pont_chain_from_the_start()
        {
            // The start's pipe P stops at gap G, and gap GS lies beside the start; the first and
            // third end lines stop at PB, the second one further on at PC.
            List<DetectedResult> results = TraceOverPontChain(new double[] { 90000, 150000, 100000 }, out List<AcadLine> ends,
                new[] { L("P", 0, -100, 0, -120000) }, L("G", -3000, -120500, 3000, -120500), L("GS", -500, -3000, -500, 3000));

            // The third end line (x 100000) is traced after the longer second route, yet still
            // stops at PB, so one trace must not carry over into the next.
            Assert.Equal(3, results.Count);
            // End lines at x 90000 and 100000 drop above PB, which spans 60000 to 120000. The one
            // at 150000 drops above PC, so its chain goes on through PB to PC.
            AssertPontRoute(results[0], ends[0], "", "", "PA", "PB");
            AssertPontRoute(results[1], ends[1], "", "", "PA", "PB", "PB", "PC");
            AssertPontRoute(results[2], ends[2], "", "", "PA", "PB");
        }

        [Fact]
        public void Detected_walks_back_from_each_end_line_when_no_pipe_leaves_the_start()
        {
            Detected_Combine.resultLines = null; // as a fresh process has it

            // No pipe leaves the start: only the pont chain beside it leads to the end lines.
            List<DetectedResult> results = TraceOverPontChain(new double[] { 150000, 90000 }, out List<AcadLine> ends, new DefinePolyline[0]);

            // With no start pipes, each route has to come from walking back from its end line.
            // Results still follow end-line order, 150000 first.
            Assert.Equal(2, results.Count);
            AssertPontRoute(results[0], ends[0], "", "", "PA", "PB", "PB", "PC");
            AssertPontRoute(results[1], ends[1], "", "", "PA", "PB");
        }

        [Fact]
        public void Loop_gives_each_border_its_own_route_through_the_gap_and_pont_chains()
        {
            // Gaps G1 and G2 run along y 5000 from x 0 to 2000; ponts PN1 to PN3 run along y 0
            // from x 0 to 3000.
            DefinePolyline g1 = L("G1", 0, 5000, 1000, 5000), g2 = L("G2", 1000, 5000, 2000, 5000);
            DefinePolyline pn1 = L("PN1", 0, 0, 1000, 0), pn2 = L("PN2", 1000, 0, 2000, 0), pn3 = L("PN3", 2000, 0, 3000, 0);
            var layer = new LayerData { LayerName = "第1层", LayerHeight = "0", DownHeight = "-300" };
            // The end side meets the pont chain on PN1 at (0,0).
            var endSide = new TempResult { Pont = new ConnectionLine(pn1, new double[] { 0, 0 }, new double[] { 0, -500 }) };
            // The farther border comes first: the nearer one must not cut its route short.
            var borders = new List<GapBorder>
            {
                new GapBorder(new DPline(), new DPline(), new DefinePoint(new double[] { 2000, 5000 }, "G2"), new DefinePoint(new double[] { 3000, 0 }, "PN3")),
                new GapBorder(new DPline(), new DPline(), new DefinePoint(new double[] { 1000, 5000 }, "G1"), new DefinePoint(new double[] { 2000, 0 }, "PN2")),
            };

            // One walked gap path, starting from a point 500 above G1's start and crossing G1 and
            // G2.
            var fromStart = new List<List<DefinePoint>> { new List<DefinePoint> { new DefinePoint(new double[] { 0, 5500 }, ""), g1.StartPoint, g1.EndPoint, g2.StartPoint, g2.EndPoint } };
            List<Result> routes = AutoDetected.Loop(fromStart, false, new List<DefinePolyline> { pn1, pn2, pn3 }, borders, endSide, layer);
            // The first route, for the farther border G2/PN3, keeps both gaps and runs the ponts
            // from PN1 to PN3.
            Assert.Equal(new[] { "", "G1", "G1", "G2" }, routes[0].GapResult.Select(p => p.Handle));
            Assert.Equal(new[] { "", "PN1", "PN1", "PN2", "PN2", "PN3" }, routes[0].PontResult.Select(p => p.Handle));
            // The nearer border G1/PN2 ends its pont chain at PN2.
            Assert.Equal(new[] { "", "PN1", "PN1", "PN2" }, routes.Last().PontResult.Select(p => p.Handle));

            // A walk that stops at PN3 comes first: the gap walk's pont chains must still hold PN3.
            var toPont = new TempResult { StartPoint = new DefinePoint(new double[] { 0, 0 }, ""), Pont = new ConnectionLine(pn3, new double[] { 3000, 0 }, new double[] { 3000, -500 }) };
            // This walk starts on G1 at (0,5000), while toPont starts on PN3 at (3000,0).
            var walk = new TempResult { StartPoint = new DefinePoint(new double[] { 0, 0 }, ""), Gap = new ConnectionLine(g1, new double[] { 0, 5000 }, new double[] { 0, 5500 }) };
            // This overload takes the TempResults and the gap list itself rather than walked gap
            // paths.
            routes = AutoDetected.Loop(new List<TempResult> { toPont, walk }, new List<DefinePolyline> { pn1, pn2, pn3 }, new List<DefinePolyline> { g1, g2 }, borders, endSide, layer);
            // Four routes come back, with the route from toPont first and the gap walks after it.
            Assert.Equal(4, routes.Count);
            // toPont's chain runs backward from PN3 to PN1, where the end side sits.
            Assert.Equal(new[] { "", "PN3", "PN3", "PN2", "PN2", "PN1" }, routes[0].PontResult.Select(p => p.Handle));
            // The gap walk to the farther border still reaches PN3, so handling toPont first must
            // not use PN3 up.
            Assert.Equal(new[] { "", "G1", "G1", "G2" }, routes[1].GapResult.Select(p => p.Handle));
            Assert.Equal(new[] { "", "PN1", "PN1", "PN2", "PN2", "PN3" }, routes[1].PontResult.Select(p => p.Handle));
            // The last route holds only G1 in its gap chain.
            Assert.Equal(new[] { "", "G1" }, routes.Last().GapResult.Select(p => p.Handle));
        }

        [Fact]
        public void Distance_to_a_segment_is_clamped_to_its_ends_and_point_on_line_uses_the_whole_line()
        {
            double[] cross = null;
            DefinePolyline seg = L("S", 0, 0, 10, 0);
            // (4,3) projects inside the segment, giving distance 3 and foot (4,0).
            Assert.Equal(3, BasicMethod.PointToStraightlineDistance(new double[] { 4, 3 }, seg, ref cross));
            Assert.Equal(new double[] { 4, 0 }, cross);
            // (15,3) projects past the end, so the distance is measured to (10,0): √(5²+3²) = √34,
            // compared to 9 decimals.
            Assert.Equal(Math.Sqrt(34), BasicMethod.PointToStraightlineDistance(new double[] { 15, 3 }, seg, ref cross), 9);
            Assert.Equal(new double[] { 10, 0 }, cross);

            DefinePolyline diagonal = L("D", 0, 0, 1, 1);
            // PtOnLine treats the diagonal as a whole line: (3,3) lies on it beyond the segment's
            // end (1,1), while (3,4) does not.
            Assert.True(new DefinePoint(new double[] { 3, 3 }, "").PtOnLine(diagonal));
            Assert.False(new DefinePoint(new double[] { 3, 4 }, "").PtOnLine(diagonal));
        }

        [Fact]
        public void Path_search_follows_touching_lines_to_the_far_end_and_starts_from_the_given_point()
        {
            // B starts 50 after A's end and C starts at B's end, so with tolerance 100 all three
            // join.
            DefinePolyline a = L("A", 0, 0, 1000, 0), b = L("B", 1050, 0, 2000, 0), c = L("C", 2000, 0, 2000, 1000);
            var paths = new List<List<DefinePoint>>();
            BasicMethod.FindPath(new List<DefinePolyline> { b, c }, a, 100, new List<DefinePoint>(), ref paths);
            // The last path lists A's end, both ends of B, then C's start and end, finishing at
            // (2000,1000).
            Assert.Equal(new[] { "A", "B", "B", "C", "C" }, paths.Last().Select(p => p.Handle));
            Assert.Equal(new[] { 1000.0, 1050, 2000, 2000, 2000 }, paths.Last().Select(p => p.X));
            Assert.Equal(1000, paths.Last().Last().Y);

            // SetBasicData loads the static data that the Detected_Combine calls read; only a
            // point is given here.
            Detected_Combine.SetBasicData(new double[] { 999, 999 }, null, null, null, null, null, null);
            var ponts = new List<DefinePolyline> { a, b, c };
            // CalcPontByPoint is expected to take A, the pont that (-3,0) lies beside, out of the
            // list it is given. Its path begins at (-3,0) itself, then A's ends at 0 and 1000,
            // then B's start.
            List<List<DefinePoint>> fromPoint = Detected_Combine.CalcPontByPoint(ponts, new double[] { -3, 0 });
            Assert.DoesNotContain(a, ponts);
            Assert.Equal(new[] { -3.0, 0, 1000, 1050 }, fromPoint.Last().Take(4).Select(p => p.X));
            // CalcGapByPoint likewise starts its path at the given point.
            List<List<DefinePoint>> gapPaths = Detected_Combine.CalcGapByPoint(new List<DefinePolyline> { a, b }, new double[] { -3, 0 });
            Assert.Equal(-3, gapPaths.Last()[0].X);
        }

        [Fact]
        public void A_pipe_end_in_blocks_takes_the_nearest_block_only()
        {
            // Both blocks' bounds contain the pipe end (1000,0): 900–1100 and 800–1400 in x. The
            // lamp's insertion point is on that end, and the box's is 100 away.
            DefineBlock near = new DefineBlock(ObjectId.Null, "lamp", "2400", "B1", "0", new double[] { 1000, 0 }, new double[] { 900, -100 }, new double[] { 1100, 100 }, 1, 0);
            DefineBlock far = new DefineBlock(ObjectId.Null, "box", "1200", "B2", "0", new double[] { 1100, 0 }, new double[] { 800, -300 }, new double[] { 1400, 300 }, 1, 0);
            var blocks = new List<DefineBlock> { near, far };
            Detected_Combine.SetBasicData(null, null, new List<DefinePolyline>(), new List<DefinePolyline>(), new List<DefinePipeLine>(), new List<DefinePoint>(), blocks);
            // GetBlock works on resultLines, so each test gives it a fresh one.
            Detected_Combine.resultLines = new TempResult();
            var next = new Next(L("P", 0, 0, 1000, 0));
            // Setting the start at (0,0) leaves (1000,0) as the end to be looked up among the
            // blocks.
            next.SetStartPt(0, new double[] { 0, 0 });

            Detected_Combine.GetBlock(next);

            // Only the nearest block is taken: it leaves the list, and its "2400" becomes the only
            // key of height_dics.
            Assert.Equal(new[] { far }, blocks);
            Assert.Equal(new[] { "2400" }, Detected_Combine.height_dics.Keys);
        }

        [Fact]
        public void A_pipe_end_in_no_block_leaves_the_blocks_and_the_other_pipes_in_place()
        {
            // The lamp's bounds, 4900–5100 in x, are far from the pipe end at (1000,0).
            DefineBlock lamp = new DefineBlock(ObjectId.Null, "lamp", "2400", "B1", "0", new double[] { 5000, 0 }, new double[] { 4900, -100 }, new double[] { 5100, 100 }, 1, 0);
            var blocks = new List<DefineBlock> { lamp };
            var pipes = new List<DefinePipeLine> { new DefinePipeLine(L("Q", 3000, 0, 4000, 0)) };
            Detected_Combine.SetBasicData(null, null, new List<DefinePolyline>(), new List<DefinePolyline>(), pipes, new List<DefinePoint>(), blocks);
            Detected_Combine.resultLines = new TempResult();
            var next = new Next(L("P", 0, 0, 1000, 0));
            next.SetStartPt(0, new double[] { 0, 0 });

            Detected_Combine.GetBlock(next);

            // Nothing matches, so the blocks, the other pipe Q and resultLines.Nexts all stay as
            // they were.
            Assert.Equal(new[] { lamp }, blocks);
            Assert.Equal(new[] { "Q" }, pipes.Select(p => p.Handle));
            Assert.Empty(Detected_Combine.resultLines.Nexts);
        }

        [Fact]
        public void A_segment_with_both_ends_free_takes_the_nearest_crossing_point()
        {
            // Both crossing points lie on P, at 10 and 50 from its (0,0) end.
            DefinePoint near = new DefinePoint(new double[] { 10, 0 }, "C1"), far = new DefinePoint(new double[] { 50, 0 }, "C2");
            Detected_Combine.SetBasicData(null, null, new List<DefinePolyline>(), new List<DefinePolyline>(), new List<DefinePipeLine>(), new List<DefinePoint> { near, far }, new List<DefineBlock>());
            var next = new Next(L("P", 0, 0, 1000, 0));

            Detected_Combine.GetCross(next);

            // With no start set, GetCross takes the nearer point C1, the same instance, as the
            // start and leaves the end unset.
            Assert.Same(near, next.startPt.point);
            Assert.Null(next.endPt);
        }
    }
}
