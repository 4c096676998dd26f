/*
 * Checks geometry and text rules of the CADLocation code against small hand-worked cases: convex
 * hull, footprints of turned blocks, pipe-end matching, line splitting and nearest-line lookup,
 * path listing, specification sorting, text reading order and INI profile access. Most tests build
 * their own points, lines or objects through P. The GetPipe test instead swaps the static
 * SubClass.Pipes list and restores it in a finally block. The INI test writes to a uniquely named
 * temp file and deletes it afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADLocation;
using Xunit;

namespace Enterprise.Tests.CADLocationTests
{
    public class CADLocationRuleTests
    {
        /// <summary>
        /// Every test point lies in the z = 0 plane, so all the geometry here is flat.
        /// </summary>
        static Point3d P(double x, double y) => new Point3d(x, y, 0);

        [Fact]
        public void Convex_hull_keeps_the_outer_points_in_order_round_the_boundary()
        {
            // Three of these points, (2,1), (1,1) and (3,3), lie inside the shape spanned by the
            // other five, so they must not appear in the hull.
            var pts = new List<Point3d> { P(0, 0), P(2, 1), P(4, 0), P(1, 1), P(4, 4), P(2, 5), P(0, 4), P(3, 3) };
            List<Point3d> hull = WMMath.Get_Convex_Hull(pts);
            // The hull is expected counterclockwise from (0,0), with the first point not repeated
            // at the end.
            Assert.Equal(new[] { P(0, 0), P(4, 0), P(4, 4), P(2, 5), P(0, 4) }, hull);
            // The input still holds all eight points, so building the hull must not remove any
            // from it.
            Assert.Equal(8, pts.Count);
        }

        [Fact]
        public void A_rotated_block_takes_its_references_footprint_turned_about_its_insertion_point()
        {
            // The reference footprint spans x -10..10 and y -5..5 about its own origin.
            var reference = new RefBlock("泵", new double[] { 0, 0 }, new double[] { -10, -5 }, new double[] { 10, 5 }, 1, 1, 1000, 0.2);
            var turned = new DefineBlock(ObjectId.Null, "泵", "", "2A", "0", 1, 0, new double[] { 100, 100 }, reference);
            // After a quarter turn about (100,100), the footprint spans x 95..105 and y 90..110.
            // So (104,109) is inside, and (109,104) is outside even though it lies in the unturned
            // box.
            Assert.True(turned.IsContainer(P(104, 109)));
            Assert.False(turned.IsContainer(P(109, 104)));
            Assert.Equal(new double[] { 95, 90 }, turned.min.Take(2));
            // With the arguments 1, 1, 1, Container is expected to accept x 106, one unit past the
            // turned edge at 105, and to reject x 107.
            Assert.True(turned.Container(P(106, 100), 1, 1, 1));
            Assert.False(turned.Container(P(107, 100), 1, 1, 1));
        }

        [Fact]
        public void Pipe_ends_meet_a_point_within_scale_times_tolerance()
        {
            var pipe = new DefinePipeLine { StartPoint = new DefinePoint(new double[] { 0, 0 }, "a"), EndPoint = new DefinePoint(new double[] { 10, 0 }, "a") };
            // Scale 1 times tolerance 2 allows a distance of 2. (1,0) is 1 from the start and 9
            // from the end, so only the start matches.
            Assert.Equal(UsePoint.START, pipe.IsCoincideOfPoint(new double[] { 1, 0 }, 1, 2));
            Assert.Equal(UsePoint.EndPoint, pipe.IsCoincideOfPoint(new double[] { 9.5, 0 }, 1, 2));
            // With scale 3 the limit is 6, and (5,0) lies 5 from both ends, so both match; with
            // scale 1 neither does.
            Assert.Equal(UsePoint.DOUBLE, pipe.IsCoincideOfPoint(new double[] { 5, 0 }, 3, 2));
            Assert.Equal(UsePoint.empty, pipe.IsCoincideOfPoint(new double[] { 5, 0 }, 1, 2));
            double leng = 0.4;
            // The ref overload is expected to reject a distance of 0.5 when leng is 0.4. With leng
            // 100 it reports StartPoint rather than START and lowers leng to 0.5.
            Assert.Equal(UsePoint.empty, pipe.IsCoincideOfPoint(new double[] { 0.5, 0 }, 1, 2, ref leng));
            leng = 100;
            Assert.Equal(UsePoint.StartPoint, pipe.IsCoincideOfPoint(new double[] { 0.5, 0 }, 1, 2, ref leng));
            Assert.Equal(0.5, leng);
        }

        [Fact]
        public void Crossing_lines_are_split_where_they_cross_and_the_nearest_is_found()
        {
            var lines = new List<DPline>();
            LineHelp.DePartLine(0, new DPline(P(0, 0), P(10, 0), "桥架", "A", "A", 0), lines, 1);
            LineHelp.DePartLine(0, new DPline(P(5, -5), P(5, 5), "桥架", "B", "B", 0), lines, 1);
            LineHelp.DePartLine(0, new DPline(P(20, 0), P(30, 0), "桥架", "C", "C", 0), lines, 1);

            // B crosses A at (5,0), which is expected to leave four 5-unit pieces: A's two halves
            // and B's two halves. C crosses nothing and stays whole at 10, giving five lines.
            Assert.Equal(5, lines.Count);
            Assert.Equal(new[] { 5.0, 5, 5, 5, 10 }, lines.Select(l => l.Pline.Length).OrderBy(l => l));
            double distance = 3;
            double[] point = null;
            // (22,2) is 2 above C and more than 3 from every other piece. So C is found within the
            // limit 3, distance drops to 2, and point receives the foot (22,0).
            DPline near = LineHelp.GetCloseLine(P(22, 2), lines, ref distance, ref point);
            Assert.Equal("C", near.Guid);
            Assert.Equal(2, distance);
            Assert.Equal(new double[] { 22, 0 }, point.Take(2));
            // A limit of 1 is below C's distance of 2, so no line qualifies and null comes back.
            distance = 1;
            Assert.Null(LineHelp.GetCloseLine(P(22, 2), lines, ref distance, ref point));
        }

        [Fact]
        public void Pipes_near_a_point_keep_their_nearer_end_whether_or_not_a_guid_is_given()
        {
            // SubClass.Pipes is static and shared, so the test swaps in its own list and puts the
            // old one back in finally.
            List<DPline> shared = SubClass.Pipes;
            try
            {
                SubClass.Pipes = new List<DPline> { new DPline(P(300, 0), P(1000, 0), "管道", "A", "A", 0), new DPline(P(0, 100), P(0, 50), "管道", "B", "B", 0) };
                // An empty guid and a guid "X" that matches neither pipe must give the same
                // answer.
                foreach (string guid in new[] { "", "X" })
                {
                    List<ClosePipe> close = PipeManager.GetPipe(P(0, 0), 1, guid, false, true);
                    // From (0,0), B's nearer end is its end point (0,50), 50 away, so Start is
                    // false. A's nearer end is its start (300,0), 300 away. Results are listed
                    // nearest first.
                    Assert.Equal(new[] { ("B", 50.0, false), ("A", 300.0, true) }, close.Select(c => (c.Pipe.Guid, c.Length, c.Start)));
                }
            }
            finally { SubClass.Pipes = shared; }
        }

        [Fact]
        public void Every_simple_path_between_two_points_is_listed()
        {
            // A 10-unit square from (0,0) to (10,10), plus a spur from (10,0) to (20,0) that leads
            // nowhere.
            var lines = new List<Line> { new Line(P(0, 0), P(10, 0)), new Line(P(10, 0), P(10, 10)), new Line(P(0, 0), P(0, 10)), new Line(P(0, 10), P(10, 10)), new Line(P(10, 0), P(20, 0)) };
            CrucialClac.GetLstPaths(lines, P(0, 0), P(10, 10), 0.5, out List<List<Line>> paths, out List<List<Point3d>> points);
            // Only the two ways round the square count; the spur never reaches (10,10), so it adds
            // no path.
            Assert.Equal(2, paths.Count);
            Assert.Contains(points, p => p.SequenceEqual(new[] { P(0, 0), P(10, 0), P(10, 10) }));
            Assert.Contains(points, p => p.SequenceEqual(new[] { P(0, 0), P(0, 10), P(10, 10) }));
        }

        [Fact]
        public void Specifications_sort_by_size_then_by_kind()
        {
            // GetSpecific is expected to return 345.6, the number after the plus, and then 25. For
            // "DN15" it returns null.
            Assert.Equal(new double[] { 345.6, 25 }, DBSortMethod.GetSpecific("K12+345.6 W 25"));
            Assert.Null(DBSortMethod.GetSpecific("DN15"));
            var sorted = ExMethod.func_OrderSpecifications(new List<string> { "φ50", "300x100", "DN100", "abc", "200×400", "DN25", "200X300", "DN25" });
            // The duplicate DN25 appears once, and the x, × and X separators all become *. DN
            // sizes come first in numeric order (25 before 100), then pairs by their first and
            // then second number, then φ sizes, and text with no size last.
            Assert.Equal(new[] { "DN25", "DN100", "200*300", "200*400", "300*100", "φ50", "abc" }, sorted);
            // func_SortText must give the same order as func_OrderSpecifications for the same
            // input.
            Assert.Equal(sorted, DBSortMethod.func_SortText(new List<string> { "φ50", "300x100", "DN100", "abc", "200×400", "DN25", "200X300", "DN25" }));
        }

        [Fact]
        public void Texts_are_read_row_by_row_top_down_and_left_to_right()
        {
            var rows = new List<DBSortModel> { new DBSortModel(10), new DBSortModel(30) };
            rows[0].list.AddRange(new[] { new DBSort("b", 5, 10), new DBSort("a", 1, 10) });
            rows[1].list.Add(new DBSort("top", 0, 30));
            // SortCompare_y puts the higher y first, so the row at 30 leads. SortCompare_x then
            // orders each row by rising x, putting a (1) before b (5).
            rows.Sort(DBSortMethod.SortCompare_y);
            rows.ForEach(r => r.list.Sort(DBSortMethod.SortCompare_x));
            Assert.Equal(new[] { "top", "a", "b" }, rows.SelectMany(r => r.list).Select(t => t.Text));
            Assert.Equal(30, rows[0].y);
        }

        [Fact]
        public void Ini_values_are_written_and_read_back_through_the_Windows_profile_calls()
        {
            // A new file name per run keeps the profile calls from reading values left by another
            // run.
            string ini = Path.Combine(Path.GetTempPath(), "cadlocation-" + System.Guid.NewGuid() + ".ini");
            try
            {
                WinAPI.ProfileWriteValue("CAD", "Scale", "1000", ini);
                WinAPI.ProfileWriteValue("CAD", "Layer", "CCZA", ini);
                WinAPI.ProfileWriteValue("Water", "Level", "2", ini);
                // Rewriting Scale replaces 1000 in place, so Scale stays the first key of CAD.
                WinAPI.ProfileWriteValue("CAD", "Scale", "500", ini);
                Assert.Equal("500", WinAPI.ProfileReadValue("CAD", "Scale", ini));
                // A missing key reads back as an empty string, not null.
                Assert.Equal("", WinAPI.ProfileReadValue("CAD", "Missing", ini));
                // Sections and keys come back in the order in which they were first written.
                Assert.Equal(new[] { "CAD", "Water" }, WinAPI.ReadSections(ini));
                Assert.Equal(new[] { "Scale", "Layer" }, WinAPI.ReadSingleSection("CAD", ini));
            }
            finally { File.Delete(ini); }
        }
    }
}
