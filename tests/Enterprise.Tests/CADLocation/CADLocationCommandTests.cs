/*
 * Runs the CADLocation add-in's commands on drawings built in code, while the other program's
 * windows and IPCServer state live in that program's app domain and are reached through
 * ProgramFixture. One static CadFixture opens plan.dwg, draws a pipe run and runs RegistEvent.
 * Each command then goes through CadFixture.Run: Companion stages the input in the program's
 * domain, the prompt answers are queued on CommandLine, the command runs, and the editor text and
 * the last reply handed to IPCServer.action come back. The fixture and plan.dwg are shared by
 * every test in the class, so tests keep their entities at separate coordinates or in drawings of
 * their own, and they reset the static state they change. Tests that start in a window call its
 * handlers by reflection through Members, drain the commands it queued by feeding "end" and
 * reading CommandLine.NextCommand until that comes back, and then run the queued command
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ALRELIN._0._1;
using AcadStub;
using Enterprise.Tests.ALRELIN01;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADLocation;
using Xunit;
using Forms = System.Windows.Forms;

namespace Enterprise.Tests.CADLocationTests
{
    /// <summary>
    /// The program's side, in the program's app domain (each domain holds its own remoting channels, and the add-in
    /// registers its client channel in this one): the program's IPCServer.Load has published the Transfer on
    /// ipc://TestChannel/RemoteObject.rem; the input is staged through IPCServer.transfer before each command and
    /// the replies reach IPCServer.action.
    /// </summary>
    public class Companion : MarshalByRefObject
    {
        /// <summary>
        /// Holds whatever the add-in passes to IPCServer.action during one Run. Every read and
        /// write takes the list's lock.
        /// </summary>
        readonly List<object> replies = new List<object>();

        /// <summary>
        /// Called once per CadFixture.Run, before the prompt answers are queued and before the
        /// command starts, so the staged input and the collector are both in place when the command
        /// replies.
        /// </summary>
        public void Stage(object input)
        {
            // The list is emptied first, so a command that sends nothing gets a null LastReply
            // instead of the previous command's reply.
            lock (replies) replies.Clear();
            // This collector replaces any callback a window test left in IPCServer.action. RunTo
            // overwrites it again when a test wants the program's own callback to take the reply.
            IPCServer.action = o => { lock (replies) replies.Add(o); };
            // The input goes into the transfer object that the program published on the IPC
            // channel, where the add-in's command fetches it.
            IPCServer.transfer.SetInteropData(input);
        }

        /// <summary>
        /// When several replies arrive, the last one is returned. When none arrive, LastOrDefault
        /// gives null, and the no-route test depends on that.
        /// </summary>
        public object LastReply() { lock (replies) return replies.LastOrDefault(); }
    }

    /// <summary>
    /// The drawing plan.dwg holds a pipe run from (0,0) through (5000,0) to (5000,3000) and is
    /// prepared by the add-in's RegistEvent with the program's settings.
    /// </summary>
    public class CadFixture
    {
        /// <summary>
        /// Companion is created in the program's app domain and derives from MarshalByRefObject, so
        /// calls made on it from here run in that domain, on that object.
        /// </summary>
        readonly Companion companion;
        /// <summary>
        /// plan.dwg's document. The test class's constructor makes it the active document again
        /// before each test.
        /// </summary>
        public readonly Document Plan;

        /// <summary>
        /// The order matters: Open makes plan.dwg the active document, Add draws into the active
        /// document, and only then does RegistEvent prepare the drawing with the settings.
        /// </summary>
        public CadFixture()
        {
            companion = ProgramFixture.Create<Companion>();

            Plan = Open("plan.dwg");
            // Two lines meet at (5000,0). Their 5000 + 3000 = 8000 drawing units are what the
            // route tests read as "8" at the scale 1000 set below.
            Add(new Line(new Point3d(0, 0, 0), new Point3d(5000, 0, 0)), new Line(new Point3d(5000, 0, 0), new Point3d(5000, 3000, 0)));
            // One grey fills every colour slot the tests do not check. The line colour is red and
            // the cblock colour is blue.
            var grey = new Transfer.DefineColor(new[] { 128, 128, 128 });
            var colors = new Transfer.ColorAttr { lineColor = new Transfer.DefineColor(new[] { 255, 0, 0 }), areaColor = grey, cblockColor = new Transfer.DefineColor(new[] { 0, 0, 255 }),
                dblockColor = grey, textColor = grey, opontColor = grey, xpontColor = grey, wpontColor = grey, gapColor = grey, pipeColor = grey };
            var attrs = new Transfer.DFAttr();
            // The first argument, 1000, is read back as DefineAttribute.dfattr.Scale in the
            // RegistEvent test. The other arguments are passed along and not checked here.
            attrs.SetAttr(1000, 30, 0.2, 20, 1, 1, 0, true, true);
            // RegistEvent answers no prompts. Its input is the colour settings followed by the
            // attribute settings, in one object array.
            Run(new global::CADLocation.CADLocation().RegistEvent, new object[] { colors, attrs });
        }

        /// <summary>
        /// The new document becomes MdiActiveDocument because Add and the commands work on the
        /// active document. The drawing opened last keeps receiving Add's entities until a test
        /// switches back.
        /// </summary>
        public static Document Open(string name)
        {
            Document doc = Application.DocumentManager.Add(name);
            Application.DocumentManager.MdiActiveDocument = doc;
            return doc;
        }

        /// <summary>
        /// Appends the entities to the current space of the active document in one transaction and
        /// returns their ids in the order the entities were given.
        /// </summary>
        public static ObjectId[] Add(params Entity[] entities)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                // Select is lazy, so ToArray is what actually performs the appends. It runs inside
                // the transaction and before Commit, which AddNewlyCreatedDBObject needs in order
                // to register each entity.
                ObjectId[] ids = entities.Select(e => { ObjectId id = space.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); return id; }).ToArray();
                // Without this commit the transaction would be rolled back when it is disposed,
                // and none of the entities would stay in the drawing.
                tr.Commit();
                return ids;
            }
        }

        /// <summary>
        /// Stages input, answers the command's prompts with the lines given, runs it and returns
        /// what the editor wrote and the reply sent (null when none).
        /// </summary>
        public (string Text, object Reply) Run(Action command, object input, params string[] answers)
        {
            // A fresh writer for each run, so the text returned holds only what this command
            // wrote.
            var text = new StringWriter();
            CommandLine.Out = text;
            companion.Stage(input);
            // Answers are queued before the command starts and its prompts consume them in order.
            // The tests end a series of picks with an empty answer and cancel with "^C".
            foreach (string a in answers) CommandLine.Feed(a);
            command();
            // The reply is read after the command returns. When a RunTo callback has replaced the
            // collector, the reply goes to that callback and this value stays null.
            return (text.ToString(), companion.LastReply());
        }

        /// <summary>
        /// Opens the object for read through the ObjectId itself, outside any transaction. The cast
        /// throws if the object is not a T.
        /// </summary>
        public static T Open<T>(ObjectId id) where T : DBObject => (T)id.GetObject(OpenMode.ForRead);

        /// <summary>
        /// Lets a test inspect the collected reply after it has driven a command directly, without
        /// a Run.
        /// </summary>
        public object LastReply() => companion.LastReply();
    }

    /// <summary>
    /// xUnit never runs tests of one collection in parallel. These tests need that, because they
    /// share static state: IPCServer, CommandLine, DBFunction.app and the active document.
    /// </summary>
    [Collection("Program")]
    public class CADLocationCommandTests
    {
        /// <summary>
        /// Built once, when the class is first used. Every test reuses plan.dwg and everything
        /// earlier tests drew in it, which is why entity coordinates are kept apart across tests.
        /// </summary>
        static readonly CadFixture fixture = new CadFixture();
        readonly CadFixture cad = fixture;
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and undoes any
        /// earlier test that left another drawing active.
        /// </summary>
        public CADLocationCommandTests() { Application.DocumentManager.MdiActiveDocument = cad.Plan; }

        Database Db => cad.Plan.Database;

        [Fact]
        public void RegistEvent_prepares_the_drawing_and_takes_the_programs_settings()
        {
            using (Transaction tr = Db.StartTransaction())
            {
                var layers = (LayerTable)tr.GetObject(Db.LayerTableId, OpenMode.ForRead);
                var blocks = (BlockTable)tr.GetObject(Db.BlockTableId, OpenMode.ForRead);
                var apps = (RegAppTable)tr.GetObject(Db.RegAppTableId, OpenMode.ForRead);
                // Every layer and block name the add-in manages must exist in plan.dwg after
                // RegistEvent. The name is passed as the failure message, so a failure shows which
                // one is missing.
                Assert.All(LayerManeger.Layers, name => Assert.True(layers.Has(name), name));
                Assert.All(new BlockManager().Blocks, name => Assert.True(blocks.Has(name), name));
                Assert.True(apps.Has("CCZA楼层数据"));
                // The length-measuring layer takes the fixture's line colour, whose red part is
                // 255.
                var line = (LayerTableRecord)tr.GetObject(layers["CCZA量取长度专用图层"], OpenMode.ForRead);
                Assert.Equal(255, line.Color.ColorValue.R);
            }
            Assert.Equal(1000, DefineAttribute.dfattr.Scale);
            // SubClass.Check is expected to be 1. The metres test sets it back to 1 afterwards so
            // this holds whatever order the tests run in.
            Assert.Equal(1, SubClass.Check);
            // The document tag is how results name their drawing; the ReplaceSpecific test builds
            // a WResult from GetDocTag the same way.
            Assert.False(string.IsNullOrEmpty(XDataHelp.GetDocTag(cad.Plan)));
            Assert.NotNull(DwgCollection.FindByName("plan.dwg"));
        }

        [Fact]
        public void SplitLayer_draws_a_floor_outline_that_carries_the_floor_data()
        {
            // Floor 1F: one storey, storey height 3.0 and base elevation 0, in the order FloorData
            // takes them.
            var input = FloorData("1F", "1", "3.0", "0");
            // The two corner picks enclose plan.dwg's pipe run from (0,0) to (5000,3000). The
            // empty answer ends the prompts.
            var (_, reply) = cad.Run(new global::CADLocation.CADLocation().SplitLayer, input, "-1000,-1000", "6000,4000", "");

            // The reply is the new outline's handle as a hexadecimal string. Passing false to
            // GetObjectId looks the handle up without creating a new id.
            ObjectId id = Db.GetObjectId(false, new Handle(Convert.ToInt64((string)reply, 16)), 0);
            var outline = CadFixture.Open<Polyline>(id);
            DefineXData floor = XDataHelp.GetXdata(outline, "CCZA楼层数据");
            Assert.Equal(new[] { "1F", "1", "3.0", "0" }, new[] { floor.LayerName, floor.LayerCount, floor.LayerHeight, floor.DownHeight });
            // The outline's upper corner is the second pick, (6000,4000).
            Assert.Equal(new Point3d(6000, 4000, 0), outline.Bounds.Value.MaxPoint);
            // The floor is also registered in DwgCollection under the outline's handle. (2500,0),
            // which lies on the fixture's first pipe, falls inside it.
            Data data = DwgCollection.FindByName("plan.dwg").Datas.Single(d => d.Handle == (string)reply);
            Assert.True(data.ContainsPoint(new Point3d(2500, 0, 0)));
        }

        [Fact]
        public void GetCount_numbers_the_inserted_blocks_and_replies_their_handles()
        {
            // The block-count command takes four values as input. Two point picks place two
            // blocks, and the empty answer ends the placing.
            var (_, reply) = cad.Run(new global::CADLocation.CADLocation().GetCount, new object[] { "喷头", "Q235", "个", "一层" }, "100,100", "300,100", "");

            // The reply is an object array: the first element names the job, the fourth is the
            // count as text and the fifth is the list of the inserted blocks' handles.
            object[] answer = Assert.IsType<object[]>(reply);
            Assert.Equal("图块统计", answer[0]);
            Assert.Equal("2", answer[3]);
            var handles = (List<string>)answer[4];
            var counts = handles.Select(h => Help.GetAttribute(CadFixture.Open<BlockReference>(Db.GetObjectId(false, new Handle(Convert.ToInt64(h, 16)), 0)))).ToList();
            // The count attributes are numbered in placing order with two digits: "01" for the
            // block at (100,100) and "02" for the one at (300,100).
            Assert.Equal(new[] { "01", "02" }, counts.Select(a => a["数量"]));
            // The material attribute is the second and third inputs joined by a space.
            Assert.Equal("Q235 个", counts[0]["材质及规格"]);
        }

        [Fact]
        public void GetStartPoint_and_GetEndPoint_measure_the_pipe_route_between_two_boxes()
        {
            // The start box is picked at (0,0), the first end of the pipe run. No input is staged,
            // and the reply describes the start as a SearchObject.
            var (_, start) = cad.Run(new ElectDetected().GetStartPoint, null, "0,0", "");
            var so = Assert.IsType<SearchObject>(start);
            // The end command gets the length layer in red at scale 1000, the start's SearchObject
            // in Obj_Other and 1 in Dou_Other.
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA量取长度专用图层", new[] { 255, 0, 0 }, 1000), null) { Obj_Other = so, Dou_Other = 1 };

            var (_, end) = cad.Run(new ElectDetected().GetEndPoint, input, "5000,3000");

            var route = Assert.IsType<FinalResult>(end);
            // The end pick (5000,3000) is the far end of the run, so 5000 + 3000 units over scale
            // 1000 give "8".
            Assert.Equal("8", route.Basic.FirstPipe.Value);
        }

        [Fact]
        public void GetEndPoint_from_a_start_drawing_whose_data_is_not_loaded_replies_no_route()
        {
            var (_, start) = cad.Run(new ElectDetected().GetStartPoint, null, "0,0", "");
            var so = Assert.IsType<SearchObject>(start);
            // A fresh Guid matches no drawing in DwgCollection, so the end command finds no floor
            // data for its start.
            so.docGuid = Guid.NewGuid().ToString();   // a drawing closed since, whose data has left DwgCollection
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA量取长度专用图层", new[] { 255, 0, 0 }, 1000), null) { Obj_Other = so, Dou_Other = 1 };

            var (_, end) = cad.Run(new ElectDetected().GetEndPoint, input, "5000,3000");

            // Null here means the companion collected no reply for the end command, or only a null
            // one.
            Assert.Null(end);
        }

        [Fact]
        public void MeasureWaterLength_labels_the_drawn_line_and_replies_its_length()
        {
            // The staged string becomes the label text. The three picks draw a line of 4000 + 3000
            // units, and the empty answer ends the drawing.
            var (_, reply) = cad.Run(new WaterDetected().MeasureWaterLength, "喷淋管", "0,0", "4000,0", "4000,3000", "");

            var result = Assert.IsType<DBResult>(reply);
            // 7000 units at scale 1000 read as "7". The state reports the result as newly created.
            Assert.Equal("7", result.Result);
            Assert.Equal(DBResultState.Create, result.state);
            // The result's second handle is the label, a DBText carrying the staged string.
            var label = CadFixture.Open<DBText>(Db.GetObjectId(false, new Handle(Convert.ToInt64(result.Handles[1], 16)), 0));
            Assert.Equal("喷淋管", label.TextString);
        }

        [Fact]
        public void MeasureWaterLength_after_Undo_at_the_start_prompt_measures_from_the_first_point_picked()
        {
            // the start prompt offers [Undo] too; answered there, it leaves no vertex
            var (_, reply) = cad.Run(new WaterDetected().MeasureWaterLength, "喷淋管", "Undo", "1000,1000", "5000,1000", "");

            // Answering Undo at the start prompt leaves no vertex, so the length runs from
            // (1000,1000) to (5000,1000): 4000 units, reported as "4".
            Assert.Equal("4", Assert.IsType<DBResult>(reply).Result);
        }

        [Fact]
        public void A_polar_array_over_a_partial_arc_ends_at_the_full_angle()
        {
            // The working database is set to plan.dwg before the call, and plan.dwg's current
            // space is where the array's points are looked for afterwards.
            HostApplicationServices.WorkingDatabase = Db;
            var seed = new DBPoint(new Point3d(100, 0, 0));
            CadFixture.Add(seed);

            // Four items over a quarter turn, starting from a seed at angle 0. With the last item
            // at the full angle, the step is 90 / (4 − 1) = 30 degrees, giving 0, 30, 60 and 90.
            CADEntEdit.ArrayPolar(seed, Point3d.Origin, 4, Math.PI / 2);

            using (Transaction tr = Db.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForRead);
                // Every DBPoint in plan.dwg's space is counted, the seed included; no other test
                // in this class draws a DBPoint. Atan2 gives each point's angle about the origin,
                // rounded to six places so floating error does not break the comparison.
                var angles = space.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<DBPoint>()
                    .Select(p => Math.Round(Math.Atan2(p.Position.Y, p.Position.X) * 180 / Math.PI, 6)).OrderBy(a => a);
                Assert.Equal(new double[] { 0, 30, 60, 90 }, angles);
            }
        }

        [Fact]
        public void PrintColor_lists_the_colour_of_each_picked_entity()
        {
            // A circle with colour index 3, placed far from the other geometry.
            ObjectId[] ids = CadFixture.Add(new Circle(new Point3d(9000, 9000, 0), Vector3d.ZAxis, 10) { ColorIndex = 3 });
            string handle = CadFixture.Open<Circle>(ids[0]).Handle.ToString();

            // The pick is answered with the circle's handle. The check is made on the editor text,
            // since the command's output goes there rather than into a reply.
            var (text, _) = cad.Run(new global::CADLocation.CADLocation().PrintColor, null, handle);

            Assert.Contains("Index:3", text);
        }

        [Fact]
        public void GetText_in_mode_256_joins_the_texts_picked_one_by_one_in_pick_order_and_recolours_them()
        {
            // Three texts placed along X. The picks below are given in the order 2, 0, 1.
            ObjectId[] ids = CadFixture.Add(new DBText { TextString = "DN", Position = new Point3d(20000, 0, 0) },
                new DBText { TextString = "50", Position = new Point3d(20500, 0, 0) }, new DBText { TextString = "给水", Position = new Point3d(19000, 0, 0) });
            // The handles are joined with spaces into one answer for the multi-pick prompt.
            string picks = string.Join(" ", new[] { 2, 0, 1 }.Select(i => CadFixture.Open<DBText>(ids[i]).Handle.ToString()));

            // The staged object array holds the colour blue, a flag set to true and the mode 256
            // the test is named after.
            var (_, reply) = cad.Run(new TextManager().GetText, new object[] { new[] { 0, 0, 255 }, true, 256 }, picks);

            // In pick order the texts read "给水", "DN", "50", and they come back joined into one
            // string.
            Assert.Equal(new[] { "给水DN50" }, (List<string>)reply);
            // Every picked text has been recoloured: its blue component is 255, from the staged
            // colour.
            Assert.All(ids, id => Assert.Equal(255, CadFixture.Open<DBText>(id).Color.ColorValue.B));
        }

        /// <summary>007's side of the floor tests below, in the program's domain.</summary>
        static class Floors
        {
            /// <summary>
            /// 划分楼层 ▸ 读取楼层 in a new file, the texts given picked in the program's own drawing (its domain's COM
            /// application), with AutoCAD's window, which func_GetText brings to the front; before is done in the window
            /// first. The rows as row shows them.
            /// </summary>
            public static string[] Read(string[] texts, Action<划分楼层, Forms.DataGridView> before, Func<Forms.DataGridViewRow, string> row)
            {
                // A drawing of its own keeps these texts out of plan.dwg. Open also makes it the
                // active document for the Add below.
                CadFixture.Open("floors.dwg");
                // The texts are stacked downward, 200 units apart, starting at y = 1000.
                ObjectId[] ids = CadFixture.Add(texts.Select((text, i) => (Entity)new DBText { TextString = text, Position = new Point3d(0, 1000 - 200 * i, 0) }).ToArray());
                // The program reaches CAD through DBFunction.app, set here to the COM object of
                // this domain's application.
                DBFunction.app = (AutoCAD.AcadApplication)Application.AcadApplication;
                // A form titled with the application's caption serves as AutoCAD's window, which
                // func_GetText brings to the front.
                var acad = new Forms.Form { Text = DBFunction.app.Caption };
                acad.Show();
                // AnswerNotices dismisses the notices raised when a new file is opened.
                using (ProgramFixture.AnswerNotices()) CalcWindowSteps.OpenNewFile();
                CalcWindowSteps.Toolbar(MenuEnum.SetLayer);
                var window = CalcWindowSteps.Window<划分楼层>();
                var grid = Members.Field<Forms.DataGridView>(window, "dataGridView1");
                before(window, grid);
                // The picks are queued before the read button is clicked, so the GetText it sends
                // finds them on the command line.
                CommandLine.Feed(string.Join(" ", ids.Select(id => CadFixture.Open<DBText>(id).Handle.ToString())));
                CalcWindowSteps.Click(window, "toolStripButton5_Click");
                string[] rows = grid.Rows.Cast<Forms.DataGridViewRow>().Select(row).ToArray();
                // DBFunction.app is cleared before returning, so later tests find the program
                // unconnected.
                DBFunction.app = null;
                acad.Close();
                window.Close();
                return rows;
            }
        }

        [Fact]
        public void Reading_floors_in_划分楼层_adds_the_floors_of_the_texts_picked_through_func_GetText()
        {
            // "12F" becomes 第12层 with one storey, and "13~15层" becomes 第13~15层 with 15 − 13 + 1 =
            // 3 storeys; "屋面" yields no row. The other five rows belong to the new file and keep
            // their counts, so 第4~32层 still has 32 − 4 + 1 = 29.
            string[] floors = ProgramFixture.Run(() => Floors.Read(new[] { "12F", "13~15层", "屋面" }, (window, grid) => { },
                r => r.Cells["楼层名"].Value + ":" + r.Cells["相同层数"].Value));
            Assert.Equal(new[] { "第33层:1", "第4~32层:29", "第13~15层:3", "第12层:1", "第3层:1", "第2层:1", "首层:1" }, floors);
        }

        [Fact]
        public void Reading_a_floor_in_划分楼层_after_a_double_click_on_首层_renames_nothing_and_gives_the_floor_a_height_and_base()
        {
            // Reads 12F while the 首层 name cell is in edit mode. Each row reports its name, storey
            // height and base elevation.
            string[] floors = ProgramFixture.Run(() => Floors.Read(new[] { "12F" }, (window, grid) =>
            {
                // the double-click on 首层's name: the cell clicked and its editor open
                grid.CurrentCell = grid.Rows[4].Cells[0];
                // Rows[4] is 首层 among the new file's five rows, counted downward from 第33层.
                Members.Call(window, "dataGridView1_CellClick", grid, new Forms.DataGridViewCellEventArgs(0, 4));
                // The cell editor is left open while the read runs, which is the situation the
                // test covers.
                grid.BeginEdit(true);
            }, r => r.Cells["楼层名"].Value + ":" + r.Cells["层高"].Value + ":" + r.Cells["层底标高"].Value));
            // Each base elevation is the base of the row below plus that row's height times its
            // storeys: 首层 0, 第2层 2.9, 第3层 5.8, 第12层 8.7, 第4~32层 11.6, and 第33层 11.6 + 29 × 2.9 =
            // 95.7. 第33层 shows no height, and 首层 keeps its name.
            Assert.Equal(new[] { "第33层::95.7", "第4~32层:2.9:11.6", "第12层:2.9:8.7", "第3层:2.9:5.8", "第2层:2.9:2.9", "首层:2.9:0.0" }, floors);
        }

        [Fact]
        public void Shift_F4_in_the_tray_windows_size_grid_adds_the_first_text_picked_as_a_size()
        {
            string[] sizes = ProgramFixture.Run(() =>
            {
                // A drawing of its own for the two size texts.
                CadFixture.Open("sizes.dwg");
                // The texts are picked by handle, so their positions do not matter.
                ObjectId[] ids = CadFixture.Add(new DBText { TextString = "300*150" }, new DBText { TextString = "400*200" });
                DBFunction.app = (AutoCAD.AcadApplication)Application.AcadApplication;
                var acad = new Forms.Form { Text = DBFunction.app.Caption };
                acad.Show();
                // Tray returns a new file's tray window with project 1#楼 typed in and 普通桥架
                // clicked.
                var window = Program007.Tray();
                var grid = Members.Field<Forms.DataGridView>(window, "dgv_Specific");
                // The first pick on the material with no sizes, the second on the blank row after its size.
                foreach (ObjectId id in ids)
                {
                    // Each pick targets the first row whose first cell is still blank.
                    grid.CurrentCell = grid.Rows.Cast<Forms.DataGridViewRow>().First(r => Convert.ToString(r.Cells[0].Value) == "").Cells[0];
                    // The handle is queued before the key, so the pick the shortcut sends finds it
                    // waiting.
                    CommandLine.Feed(CadFixture.Open<DBText>(id).Handle.ToString());
                    // The key handler receives Shift+F4 as combined key data.
                    Members.Call(window, "dgv_Specific_KeyDown", grid, new Forms.KeyEventArgs(Forms.Keys.F4 | Forms.Keys.Shift));
                    // Clicking 普通桥架 again re-lists its sizes, so the next blank row comes after
                    // the size just added.
                    Program007.ClickTray(window);
                }
                // Blank cells are dropped, leaving only the sizes that were added.
                string[] shown = grid.Rows.Cast<Forms.DataGridViewRow>().Select(r => Convert.ToString(r.Cells[0].Value)).Where(v => v != "").ToArray();
                DBFunction.app = null;
                acad.Close();
                CalcWindowSteps.CloseWindows();
                return shown;
            });
            Assert.Equal(new[] { "300*150", "400*200" }, sizes);
        }

        [Fact]
        public void Numbers_typed_in_a_tray_size_formula_box_are_marked_in_the_drawing_and_kept_under_manual_input()
        {
            string[] marks = ProgramFixture.Run(() =>
            {
                // Makes sure the manual-input block exists in marks.dwg, which Open has made the
                // active drawing for the marks.
                BlockManager.CheckBlock(CadFixture.Open("marks.dwg").Database, "CCZA手动输入标记图块");
                DBFunction.app = (AutoCAD.AcadApplication)Application.AcadApplication;
                var window = Program007.Tray();
                var grid = Members.Field<Forms.DataGridView>(window, "dgv_Specific");
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // A size is typed into the first row and its edit is ended through the handler, so
                // the row has a size that can take a formula.
                grid.CurrentCell.Value = "200*100";
                Members.Call(window, "dgv_Specific_CellEndEdit", grid, new Forms.DataGridViewCellEventArgs(0, 0));
                Members.Call(window, "dgv_Specific_Click", grid, EventArgs.Empty);   // the size's formula box takes the focus
                var box = Members.Field<Forms.Panel>(window, "panel4").Controls[0].Controls.OfType<Forms.TextBox>().First();
                // Setting Text raises no KeyDown, so each typed key is replayed through the
                // window's handler afterwards: 1, 2, period, 5, plus, 3.
                box.Text = "12.5+3";
                foreach (var key in new[] { Forms.Keys.D1, Forms.Keys.D2, Forms.Keys.OemPeriod, Forms.Keys.D5, Forms.Keys.Oemplus, Forms.Keys.D3 })
                    Members.Call(window, "TextBox_KeyDown", box, new Forms.KeyEventArgs(key));
                // The marks are made when the box loses focus.
                Members.Call(window, "ComboBoxOrTextBox_LostFocus", box, EventArgs.Empty);
                var db = Application.DocumentManager.MdiActiveDocument.Database;
                // box.Tag keeps results per source. Under 手动输入 each DBResult holds exactly one
                // handle, a BlockReference whose block name is read back.
                string[] shown = ((Dictionary<string, List<DBResult>>)box.Tag)["手动输入"].Select(r => r.Result + " "
                    + CadFixture.Open<BlockReference>(db.GetObjectId(false, new Handle(Convert.ToInt64(r.Handles.Single(), 16)), 0)).Name).ToArray();
                DBFunction.app = null;
                CalcWindowSteps.CloseWindows();
                return shown;
            });
            // "12.5+3" splits at the plus into 12.5 and 3, and each number is marked with its own
            // manual-input block.
            Assert.Equal(new[] { "12.5 CCZA手动输入标记图块", "3 CCZA手动输入标记图块" }, marks);
        }

        [Fact]
        public void MarkSelectIndicator_traces_the_pipes_from_the_picked_indicator_and_replies_its_floor()
        {
            // Floor W1: one storey, height 3.0, base 0.
            var floor = FloorData("W1", "1", "3.0", "0");
            ObjectId circle = CadFixture.Add(new Circle(new Point3d(30000, 1000, 0), Vector3d.ZAxis, 100))[0];
            // The circle, turned into a block, is the flow indicator picked below.
            ObjectId indicator = BlockManager.CreateBlock(Db, new[] { circle });
            // Two pipes of 3000 units each, starting at the indicator's centre.
            ObjectId[] pipes = CadFixture.Add(new Line(new Point3d(30000, 1000, 0), new Point3d(33000, 1000, 0)),
                new Line(new Point3d(33000, 1000, 0), new Point3d(33000, 4000, 0)));
            // The floor outline from (29000,0) to (35000,5000) encloses both the indicator and the
            // pipes, so the trace falls on floor W1.
            cad.Run(new global::CADLocation.CADLocation().SplitLayer, floor, "29000,0", "35000,5000", "");
            var rule = new Transfer.WaterRule(new Dictionary<double, double> { [10] = 0.5 }, null, new Dictionary<int, double> { [25] = 1, [32] = 3 }, null, 80, 6, 80, 2);
            // Joins handles with spaces into one answer for a multi-pick prompt.
            string Handles(params ObjectId[] of) => string.Join(" ", of.Select(id => CadFixture.Open<Entity>(id).Handle.ToString()));

            // The first answer picks the indicator and the second picks all the pipes.
            var (_, reply) = cad.Run(new WaterDetected().MarkSelectIndicator, rule, Handles(indicator), Handles(pipes));

            WLayers layer = Assert.IsType<WResult>(reply).Layers.Single();
            Assert.Equal("W1", layer.LayerName);
            // Lines are gathered from every size group under Lines_NullMark.
            List<WLine> lines = layer.windicators.Single().Lines.Values.SelectMany(c => c.Lines_NullMark).ToList();
            // Each 3000-unit pipe measures 3.0 at scale 1000.
            Assert.Equal(new[] { 3.0, 3.0 }, lines.Select(l => l.Length));
            // Each line's DetectedMark must equal the text of the DBText found at its
            // DetectedMarkHandle.
            Assert.All(lines, l => Assert.Equal(l.DetectedMark, CadFixture.Open<DBText>(Db.GetObjectId(false, new Handle(Convert.ToInt64(l.DetectedMarkHandle, 16)), 0)).TextString));
        }

        [Fact]
        public void MarkSelectIndicator_ends_on_Esc_at_the_pipes_with_an_empty_reply_and_the_drawing_unlocked()
        {
            // A circle picked as the indicator, with no pipes drawn.
            ObjectId circle = CadFixture.Add(new Circle(new Point3d(36000, 1000, 0), Vector3d.ZAxis, 100))[0];

            // "^C" cancels at the pipe prompt.
            var (_, reply) = cad.Run(new WaterDetected().MarkSelectIndicator, Rule, CadFixture.Open<Circle>(circle).Handle.ToString(), "^C");

            // Even after the cancel, the command replies, with a WResult that has no layers.
            Assert.Empty(Assert.IsType<WResult>(reply).Layers);
            // A lock mode of NotLocked shows the command released its document lock on the cancel
            // path.
            Assert.Equal(DocumentLockMode.NotLocked, cad.Plan.LockMode());
        }

        /// <summary>
        /// MarkSelectIndicator on a floor of 相同层数 2, its reply taken by 水管识别 as the window's callback takes it; the
        /// pipes given a material from the list's menu and the indicator picked in the list: the pipe grid's lengths.
        /// </summary>
        [Fact]
        public void 水管识别_shows_the_pipes_of_an_indicator_recognised_on_a_floor_of_two_identical_storeys()
        {
            // This floor holds two storeys (相同层数 2), with height 3.0 and base 9.
            var floor = FloorData("第4~5层", "2", "3.0", "9");
            ObjectId circle = CadFixture.Add(new Circle(new Point3d(130000, 1000, 0), Vector3d.ZAxis, 100))[0];
            ObjectId indicator = BlockManager.CreateBlock(Db, new[] { circle });
            // One pipe of 3000 units leading from the indicator.
            ObjectId[] pipes = CadFixture.Add(new Line(new Point3d(130000, 1000, 0), new Point3d(133000, 1000, 0)));
            cad.Run(new global::CADLocation.CADLocation().SplitLayer, floor, "129000,0", "135000,5000", "");
            var rule = new Transfer.WaterRule(new Dictionary<double, double> { [10] = 0.5 }, null, new Dictionary<int, double> { [25] = 1, [32] = 3 }, null, 80, 6, 80, 2);
            string Handles(params ObjectId[] of) => string.Join(" ", of.Select(id => CadFixture.Open<Entity>(id).Handle.ToString()));
            var (_, reply) = cad.Run(new WaterDetected().MarkSelectIndicator, rule, Handles(indicator), Handles(pipes));

            // The WResult reply is passed as an argument into the program's domain, where the
            // window takes it the way its callback would.
            string[] rows = ProgramFixture.Run(result =>
            {
                using (ProgramFixture.AnswerNotices()) CalcWindowSteps.OpenNewFile();
                CalcWindowSteps.AddSystem("给排水", "给水系统");
                CalcWindowSteps.Toolbar(MenuEnum.Spray);
                var window = CalcWindowSteps.Window<水管识别>();
                try
                {
                    // Detected is the window's own callback, called here with the reply.
                    window.Detected(result);
                    // the list's 选择管道材质 ▸ 镀锌钢管 卡箍(喷淋), as a user gives the recognised pipes a material
                    var materials = (Forms.ToolStripDropDownItem)Members.Field<Forms.ContextMenuStrip>(window, "contextMenuStrip5").Items[3];
                    materials.DropDownItems.Cast<Forms.ToolStripItem>().First(i => i.Text == "镀锌钢管 卡箍(喷淋)").PerformClick();
                    var list = Members.Field<Forms.ListView>(window, "listView1");
                    using (ProgramFixture.AnswerNotices())
                    {
                        // Selecting the indicator and calling the handler fills the pipe grid for
                        // that indicator.
                        list.Items[0].Selected = true;
                        Members.Call(window, "listView1_SelectedIndexChanged", list, EventArgs.Empty);
                    }
                    // The grid's blank new row is skipped, and only the 长度 column is read.
                    return Members.Field<Forms.DataGridView>(window, "dgv_WLine").Rows.Cast<Forms.DataGridViewRow>().Where(r => !r.IsNewRow)
                        .Select(r => Convert.ToString(r.Cells["长度"].Value)).ToArray();
                }
                finally { using (ProgramFixture.AnswerNotices(Forms.DialogResult.No)) window.Close(); }
            }, (WResult)reply);
            // The single 3000-unit pipe shows as 3.
            Assert.Equal(new[] { "3" }, rows);
        }

        /// <summary>
        /// 选中识别 on a floor whose pipe branch ends at a sprinkler head (a block on CCZAPT), the reply taken by
        /// 水管识别's callback through IPCServer on a new file: the indicator listed, and picking it lists the pipes and
        /// the head with the template's default materials.
        /// </summary>
        [Fact]
        public void 水管识别_lists_an_indicator_recognised_with_a_sprinkler_head_with_the_default_pipe_and_head_sizes()
        {
            var floor = FloorData("第6层", "1", "3.0", "15");
            Document doc = CadFixture.Open("heads.dwg");   // a drawing of its own: plan.dwg's routes stay as the other tests draw them
            // The document-created handler prepares heads.dwg the way the add-in prepares a
            // drawing that opens.
            new global::CADLocation.CADLocation().DocumentManager_DocumentCreated(null, new DocumentCollectionEventArgs(doc));
            // The indicator block is made in heads.dwg from a circle at (140000,1000); P is
            // shorthand for a point at z = 0.
            ObjectId indicator = BlockManager.CreateBlock(doc.Database, CadFixture.Add(new Circle(P(140000, 1000), Vector3d.ZAxis, 100)));
            // Pipes of 3000 and 2000 units. The second ends at (143000,3000), where the head is
            // placed.
            ObjectId[] pipes = CadFixture.Add(new Line(P(140000, 1000), P(143000, 1000)), new Line(P(143000, 1000), P(143000, 3000)));
            // Makes sure layer CCZAPT exists, in grey, before the head is moved onto it.
            new LayerManeger().Checklayer("CCZAPT", 128, 128, 128);
            ObjectId head = BlockManager.CreateBlock(doc.Database, CadFixture.Add(new Circle(P(143000, 3000), Vector3d.ZAxis, 100)));
            // Moves the head's block reference onto CCZAPT, the layer the summary ties to
            // sprinkler heads.
            using (Transaction tr = doc.Database.StartTransaction()) { ((Entity)tr.GetObject(head, OpenMode.ForWrite)).Layer = "CCZAPT"; tr.Commit(); }
            // The outline encloses the plan; floor 第6层 has one storey, height 3.0 and base 15.
            cad.Run(new global::CADLocation.CADLocation().SplitLayer, floor, "139000,0", "145000,5000", "");
            string Handles(params ObjectId[] of) => string.Join(" ", of.Select(id => CadFixture.Open<Entity>(id).Handle.ToString()));

            // a new file's 水管识别 sending MarkSelectIndicator as toolStripButton10_Click does: the window hidden, Detected the callback
            RunTo(() =>
            {
                using (ProgramFixture.AnswerNotices()) CalcWindowSteps.OpenNewFile();
                CalcWindowSteps.AddSystem("给排水", "给水系统");
                CalcWindowSteps.Toolbar(MenuEnum.Spray);
                var window = CalcWindowSteps.Window<水管识别>();
                // frm and action are set the way the window's button sets them, so the reply goes
                // to Detected and the window can be shown again.
                IPCServer.frm = window;
                IPCServer.action = window.Detected;
                // Hidden here; the test later checks that the window is visible again.
                window.Hide();
            }, new WaterDetected().MarkSelectIndicator, Rule, Handles(indicator), Handles(pipes));

            string[] shown = ProgramFixture.Run(() =>
            {
                // The same window is found again in the program's domain.
                var window = CalcWindowSteps.Window<水管识别>();
                try
                {
                    var list = Members.Field<Forms.ListView>(window, "listView1");
                    list.Items[0].Selected = true;
                    // Notices are answered while the handler fills the grids for the picked
                    // indicator.
                    using (ProgramFixture.AnswerNotices()) Members.Call(window, "listView1_SelectedIndexChanged", list, EventArgs.Empty);
                    // Reads the chosen column indexes of every row except the new row, joining
                    // cells with "|" and rows with ";".
                    Func<string, int[], string> rows = (grid, cells) => string.Join(";", Members.Field<Forms.DataGridView>(window, grid).Rows.Cast<Forms.DataGridViewRow>().Where(r => !r.IsNewRow)
                        .Select(r => string.Join("|", cells.Select(c => r.Cells[c].Value))));
                    // The first entry combines the window's visibility, the list item's group
                    // header (the floor name) and the item's text.
                    return new[] { window.Visible + " " + list.Items[0].Group.Header + " " + list.Items[0].Text, rows("dgv_WLine", new[] { 0, 1, 3 }), rows("dgv_block", new[] { 1, 2 }) };
                }
                finally { using (ProgramFixture.AnswerNotices(Forms.DialogResult.No)) window.Close(); }
            });
            // The pipe rows show the default material and DN25, with lengths 2 and 3 from the
            // 2000-unit and 3000-unit pipes. The head row shows 无吊顶 DN15, counted once.
            Assert.Equal(new[] { "True 第6层 水流指示器0", "镀锌钢管 卡箍(喷淋)|DN25|2;镀锌钢管 卡箍(喷淋)|DN25|3", "无吊顶 DN15|1" }, shown);
        }

        [Fact]
        public void The_program_connects_to_the_host_started_with_ipc_and_the_hosts_RegistEvent_reply_fills_the_drawings_list_and_frees_the_link()
        {
            // The host executable is located relative to the test output folder.
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/AutoCAD/Host/bin/Debug/net48/AcadHost.exe"));
            // Runs the host under mono with --ipc, the drawing to open and the path of the
            // assembly holding WResult. Standard input and output are redirected so the test can
            // follow the host and stop it.
            var host = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --ipc --dwg plan.dwg \"{typeof(WResult).Assembly.Location}\"")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            try
            {
                // Blocks until the host prints that it has published its application, so the
                // program does not try to connect too early.
                while (!host.StandardOutput.ReadLine().StartsWith("Application published")) { }
                var (status, reply) = ProgramFixture.Run(() =>
                {
                    // These three statics are reset so that only this connection's reply can set
                    // isLeisure and reach a callback.
                    IPCServer.isLeisure = false;   // as the program starts: no job waits
                    IPCServer.action = null;
                    IPCServer.frm = null;
                    string connected = DBFunction.func_Conn();
                    // Waits up to 300 × 100 ms, that is 30 seconds, for the RegistEvent reply to
                    // set isLeisure.
                    for (int i = 0; i < 300 && !IPCServer.isLeisure; i++) System.Threading.Thread.Sleep(100);
                    DBFunction.app = null;   // the host quits below; later tests find the program unconnected, as they began
                    // The drawings list is returned only if the reply arrived; otherwise null
                    // fails the assertion below.
                    return (connected, IPCServer.isLeisure ? IPCServer.cadfilelist : null);
                });
                // The status names the connected application's caption, which shows plan.dwg.
                Assert.Equal("已连接到CAD程序:AutoCAD - [plan.dwg]", status);
                Assert.Equal(new[] { "plan.dwg" }, reply);
            }
            finally { host.StandardInput.WriteLine("QUIT"); host.WaitForExit(10000); }
        }

        /// <summary>007's side of these tests, in the program's domain: the tray window, and the low-voltage lamp panel in a window of its own.</summary>
        static class Program007
        {
            /// <summary>The tray window of a new file, with the project 1#楼 typed in and 普通桥架 clicked.</summary>
            public static 桥架和防雷接地计算窗口 Tray()
            {
                // The notices raised when a new file is opened are dismissed.
                using (ProgramFixture.AnswerNotices()) CalcWindowSteps.OpenNewFile();
                // Adding the 桥架 system is what lets the tray window open.
                CalcWindowSteps.AddSystem("桥架", "桥架");
                var window = CalcWindowSteps.Window<桥架和防雷接地计算窗口>();
                var project = Members.Field<Forms.ComboBox>(window, "com_Enam_Ele");
                project.Text = "1#楼";
                // The project is typed in and committed through the LostFocus handler, the same
                // way leaving the box commits it.
                Members.Call(window, "com_Enam_Ele_LostFocus", project, EventArgs.Empty);
                // Clicking the tray type lists its sizes in dgv_Specific.
                ClickTray(window);
                return window;
            }

            /// <summary>Clicks 普通桥架 in the tray window's tree, which lists its sizes.</summary>
            public static void ClickTray(Forms.Form window)
            {
                // Left-clicks the 普通桥架 node under 桥架类型 once, through the tree's own handler.
                var tree = Members.Field<Forms.TreeView>(window, "treeview_texture");
                Members.Call(window, "treeview_texture_NodeMouseClick", tree, new Forms.TreeNodeMouseClickEventArgs(
                    tree.Nodes["桥架类型"].Nodes.Cast<Forms.TreeNode>().First(n => n.Text == "普通桥架"), Forms.MouseButtons.Left, 1, 0, 0));
            }

            /// <summary>
            /// The lamp panel shown last. Tests read and drive its grid through Grid.
            /// </summary>
            public static 弱电的灯具部分 Lamps;
            public static Forms.DataGridView Grid => Members.Field<Forms.DataGridView>(Lamps, "dataGridView1");

            public static void ShowLamps()
            {
                // Disposing the form that holds the previous panel keeps only one lamp panel
                // window open.
                Lamps?.FindForm()?.Dispose();   // none once CloseWindows has closed it
                // The panel is docked to fill a plain form of its own.
                Lamps = new 弱电的灯具部分 { Dock = Forms.DockStyle.Fill };
                var form = new Forms.Form();
                form.Controls.Add(Lamps);
                form.Show();
            }

            /// <summary>
            /// The formula box made by MeasureTray; the PontJig test reads its text.
            /// </summary>
            public static Forms.TextBox Formula;

            /// <summary>The tray's F1 as func_MesureLength leaves it for PontJig: its window, the formula box and the tray's height kept.</summary>
            public static void MeasureTray()
            {
                // Disposes the form of the previous formula box before making a new one.
                Formula?.FindForm().Dispose();
                Formula = new Forms.TextBox();
                var form = new Forms.Form();
                form.Controls.Add(Formula);
                form.Show();
                // IPCServer's window, text box and height are set the way func_MesureLength leaves
                // them, so the tray drawn by PontJig is written into this box.
                IPCServer.frm = form;
                IPCServer.textbox = Formula;
                // This height of 3 appears in the tray formula as (3-1.5).
                IPCServer.Height = "3";
            }
        }

        /// <summary>Runs the command with 007's own callback, set in the program as 007 sets it when it sends the command.</summary>
        (string Text, object Reply) RunTo(Action callback, Action command, object input, params string[] answers) =>
            cad.Run(() => { ProgramFixture.Run(callback); command(); }, input, answers);

        /// <summary>
        /// Turns a hexadecimal handle string into an ObjectId of the given database, without
        /// creating a new id.
        /// </summary>
        static ObjectId IdOf(Database db, string handle) => db.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0);

        [Fact]
        public void GetLength_labels_the_drawn_route_and_its_length_lands_in_the_picked_cell()
        {
            // The lamp panel gets an 一层 column and a new row whose first cell becomes current.
            ProgramFixture.Run(() =>
            {
                Program007.ShowLamps();
                Program007.Grid.Columns.Add("一层", "一层");
                Program007.Grid.CurrentCell = Program007.Grid[0, Program007.Grid.Rows.Add()];
                // SetForm and SetControl point BasicCADFunc at the panel's window and grid, so
                // GetDBResult writes the result there.
                BasicCADFunc.SetForm(Program007.Lamps.ParentForm);
                BasicCADFunc.SetControl(Program007.Grid);
            });

            // GetLength's reply goes to GetDBResult. The input names 1#楼 and YJV-5x10, and the
            // picks draw 4000 + 3000 units.
            RunTo(() => IPCServer.action = BasicCADFunc.GetDBResult, new global::CADLocation.CADLocation().GetLength,
                new object[] { "1#楼", "YJV-5x10", null, null }, "0,0", "4000,0", "4000,3000", "");

            // The result is the cell's value followed by the handles stored under 量取长度 in the
            // cell's Tag.
            string[] cell = ProgramFixture.Run(() => new[] { (string)Program007.Grid[0, 0].Value }
                .Concat(((Dictionary<string, List<DBResult>>)Program007.Grid[0, 0].Tag)["量取长度"].Single().Handles).ToArray());
            // 7000 units at scale 1000 give "7".
            Assert.Equal("7", cell[0]);
            // The first handle is the drawn route, a polyline on the length layer.
            Assert.Equal("CCZA量取长度专用图层", CadFixture.Open<Polyline>(IdOf(Db, cell[1])).Layer);
            // The second handle is the label, which joins the project, the cable and the length
            // with spaces.
            Assert.Equal("1#楼 YJV-5x10 7", CadFixture.Open<DBText>(IdOf(Db, cell[2])).TextString);
        }

        [Fact]
        public void ChangeBlockHeight_writes_each_height_into_its_blocks_data_and_skips_a_handle_not_in_the_drawing()
        {
            // CheckBlock returns the block definition that the references below are built on.
            ObjectId block = BlockManager.CheckBlock(Db, "CCZA点个数专用图块");
            ObjectId[] ids = CadFixture.Add(new BlockReference(new Point3d(20000, 0, 0), block), new BlockReference(new Point3d(20500, 0, 0), block));
            // Heights are keyed by value, each with its handles. "FFFFF" names no entity in
            // plan.dwg.
            var heights = new Dictionary<string, List<string>> { ["2.5"] = new List<string> { ids[0].Handle.ToString(), "FFFFF" }, ["3.0"] = new List<string> { ids[1].Handle.ToString() } };

            var (_, reply) = cad.Run(new global::CADLocation.CADLocation().ChangeBlockHeight, heights);

            // The reply is true even though one handle was not found.
            Assert.Equal(true, reply);
            DwgData data = DwgCollection.FindByName("plan.dwg");
            // Each block's height as reported by plan.dwg's data in DwgCollection.
            Assert.Equal(new[] { "2.5", "3.0" }, ids.Select(id => data.GetHeight(CadFixture.Open<BlockReference>(id))));
        }

        /// <summary>
        /// A block standing at 2.5; 007, connected to this drawing's application, types 3.5 as the 距地高度 of a row of
        /// the grid that show opens, a row whose cell holds the block as the picks keep it; the command it queued is
        /// run. The block's height.
        /// </summary>
        string HeightAfterTyping(Func<Forms.DataGridView> show)
        {
            // The block is first set to 2.5 through the command itself, so the typed height has a
            // previous value to replace.
            ObjectId block = CadFixture.Add(new BlockReference(new Point3d(21000, 0, 0), BlockManager.CheckBlock(Db, "CCZA点个数专用图块")))[0];
            cad.Run(new global::CADLocation.CADLocation().ChangeBlockHeight, new Dictionary<string, List<string>> { ["2.5"] = new List<string> { block.Handle.ToString() } });
            // The cell's Tag as the picks leave it: 点个数 maps to one DBResult holding the block's
            // handle.
            var picked = new Dictionary<string, List<DBResult>> { ["点个数"] = new List<DBResult> { new DBResult { Handles = new List<string> { block.Handle.ToString() } } } };
            var queued = new List<string>();
            try
            {
                // The tuple carries the application, the function that opens the window and the
                // picks into the program's domain, where it is named given.
                ProgramFixture.Run(given =>
                {
                    DBFunction.app = given.app;
                    // Answers No to any notice raised by the typing.
                    using (ProgramFixture.AnswerNotices(Forms.DialogResult.No))
                        try
                        {
                            var grid = given.show();
                            grid.Columns.Add("距地高度", "距地高度");
                            grid.Columns.Add("一层", "一层");
                            // A row with height 2.5 and count 1. The picks are stored in the Tag
                            // of its 一层 cell.
                            int row = grid.Rows.Add("2.5", "1");
                            grid[1, row].Tag = given.picked;
                            // Typing 3.5 into 距地高度 is what queues ChangeBlockHeight.
                            CalcWindowSteps.Type(grid, row, "距地高度", "3.5");
                        }
                        finally { DBFunction.app = null; }
                    return 0;
                }, (app: (AutoCAD.AcadApplication)Application.AcadApplication, show, picked));
                // Fed lines and queued commands share CommandLine's queue, so feeding "end" and
                // reading until it returns collects exactly the commands queued before it.
                CommandLine.Feed("end");
                for (string line; (line = CommandLine.NextCommand()) != "end";) queued.Add(line);
                // The queued command is run directly, on the input that the typed height staged.
                new global::CADLocation.CADLocation().ChangeBlockHeight();   // its reply goes to the window's callback
            }
            finally
            {
                ProgramFixture.Run(() =>
                {
                    // The windows are closed even when something above fails.
                    using (ProgramFixture.AnswerNotices(Forms.DialogResult.No)) CalcWindowSteps.CloseWindows();
                });
            }

            // Exactly one command was queued by the typing.
            Assert.Equal(new[] { "ChangeBlockHeight" }, queued);
            return DwgCollection.FindByName("plan.dwg").GetHeight(CadFixture.Open<BlockReference>(block));
        }

        [Fact]
        public void A_height_typed_in_the_lamp_panel_reaches_ChangeBlockHeight_with_its_rows_blocks()
        {
            Assert.Equal("3.5", HeightAfterTyping(() =>
            {
                Program007.ShowLamps();
                return Program007.Grid;
            }));
        }

        [Fact]
        public void A_height_typed_in_the_lighting_window_reaches_ChangeBlockHeight_with_its_rows_blocks()
        {
            Assert.Equal("3.5", HeightAfterTyping(() =>
            {
                // Opens the lighting window in a new file by adding its system; its grid is
                // returned.
                CalcWindowSteps.OpenNewFile();
                CalcWindowSteps.AddSystem("灯具", "灯具");
                return Members.Field<Forms.DataGridView>(CalcWindowSteps.Window<灯具计算窗口>(), "dataGridView1");
            }));
        }

        [Fact]
        public void 删除图块_in_the_lamp_panel_sends_one_DeleteBlock_for_the_selected_cells_and_their_blocks_go()
        {
            ObjectId block = BlockManager.CheckBlock(Db, "CCZA点个数专用图块");
            ObjectId[] ids = CadFixture.Add(new BlockReference(new Point3d(22000, 0, 0), block), new BlockReference(new Point3d(22500, 0, 0), block));
            var queued = new List<string>();
            try
            {
                ProgramFixture.Run(given =>
                {
                    DBFunction.app = given.app;
                    var cad = new Forms.Form { Text = DBFunction.app.Caption };   // AutoCAD's window, which the send brings to the front
                    cad.Show();
                    try
                    {
                        Program007.ShowLamps();
                        var grid = Program007.Grid;
                        grid.Columns.Add("一层", "一层");
                        grid.Columns.Add("二层", "二层");
                        // One row, with counts in the two floor columns.
                        int row = grid.Rows.Add("1", "1");
                        // The selection is cleared so that only the two cells selected below are
                        // selected.
                        grid.ClearSelection();
                        for (int i = 0; i < 2; i++)
                        {
                            // Each selected cell holds one block's handle under 点个数.
                            grid[i, row].Tag = new Dictionary<string, List<DBResult>> { ["点个数"] = new List<DBResult> { new DBResult { Handles = new List<string> { given.handles[i] } } } };
                            grid[i, row].Selected = true;
                        }
                        // The 删除图块 button's handler, named as it stands in the panel.
                        Members.Call(Program007.Lamps, "btn_ReadAera_Click", null, EventArgs.Empty);
                    }
                    finally { DBFunction.app = null; cad.Dispose(); }
                    return 0;
                }, (app: (AutoCAD.AcadApplication)Application.AcadApplication, handles: ids.Select(id => id.Handle.ToString()).ToArray()));
                CommandLine.Feed("end");
                for (string line; (line = CommandLine.NextCommand()) != "end";) queued.Add(line);
                // DeleteBlock runs on what the button staged.
                new global::CADLocation.CADLocation().DeleteBlock();
            }
            finally { ProgramFixture.Run(() => Program007.Lamps.FindForm().Dispose()); }

            // One DeleteBlock is queued for both selected cells.
            Assert.Equal(new[] { "DeleteBlock" }, queued);
            // Both block references are erased.
            Assert.All(ids, id => Assert.True(id.IsErased));
        }

        [Fact]
        public void LocationMethod_zooms_to_the_handles_and_selects_them()
        {
            // A circle far from the other geometry.
            ObjectId[] ids = CadFixture.Add(new Circle(new Point3d(30000, 30000, 0), Vector3d.ZAxis, 100));

            // The input is a list of handles.
            cad.Run(new global::CADLocation.CADLocation().LocationMethod, new List<string> { ids[0].Handle.ToString() });

            // After the command, the view is centred on the circle.
            Assert.Equal(new Point2d(30000, 30000), cad.Plan.Editor.GetCurrentView().CenterPoint);
            CommandLine.Feed("end");
            var queued = new List<string>();
            for (string line; (line = CommandLine.NextCommand()) != "end";) queued.Add(line);
            // The command queues a cancel followed by SetSelEnt.
            Assert.Equal(new[] { CommandLine.CancelWord, "SetSelEnt" }, queued);
            // Running the queued SetSelEnt performs the selection.
            new Zoom().SetSelEnt();
            // The implied selection is exactly the located entities.
            Assert.Equal(ids, cad.Plan.Editor.SelectImplied().Value.GetObjectIds());
        }

        [Fact]
        public void LocationMethod_leaves_the_view_as_it_is_when_the_handles_entity_is_erased()
        {
            ObjectId id = CadFixture.Add(new Circle(new Point3d(31000, 31000, 0), Vector3d.ZAxis, 100))[0];
            // The circle is erased before it is located.
            using (Transaction tr = Db.StartTransaction()) { tr.GetObject(id, OpenMode.ForWrite).Erase(); tr.Commit(); }
            ViewTableRecord view = cad.Plan.Editor.GetCurrentView();

            cad.Run(new global::CADLocation.CADLocation().LocationMethod, new List<string> { id.Handle.ToString() });

            ViewTableRecord after = cad.Plan.Editor.GetCurrentView();
            // The view's centre, width and height are unchanged.
            Assert.Equal((view.CenterPoint, view.Width, view.Height), (after.CenterPoint, after.Width, after.Height));
        }

        [Fact]
        public void ReadCADTable_reads_the_picked_table_into_the_lamp_grid()
        {
            var table = new List<Entity>();
            // Three horizontal lines at y 0, 500 and 1000, and three vertical lines at x 40000,
            // 41500 and 43000, form a grid of two rows by two columns.
            foreach (int y in new[] { 0, 500, 1000 }) table.Add(new Line(new Point3d(40000, y, 0), new Point3d(43000, y, 0)));
            foreach (int x in new[] { 40000, 41500, 43000 }) table.Add(new Line(new Point3d(x, 0, 0), new Point3d(x, 1000, 0)));
            // One text per cell: 名称 and 数量 in the upper row, 筒灯 and 12 in the lower row.
            foreach (var (x, y, text) in new[] { (40200, 700, "名称"), (41700, 700, "数量"), (40200, 200, "筒灯"), (41700, 200, "12") })
                table.Add(new DBText { Position = new Point3d(x, y, 0), Height = 100, TextString = text });
            CadFixture.Add(table.ToArray());
            ProgramFixture.Run(Program007.ShowLamps);

            // The reply goes to the panel's GetTable. The two window corners enclose the table
            // with a 100-unit margin.
            RunTo(() => IPCServer.action = o => Members.Call(Program007.Lamps, "GetTable", o), new ReadTable().ReadCADTable, null, "39900,1100", "43100,-100");

            string[] rows = ProgramFixture.Run(() => Program007.Grid.Rows.Cast<Forms.DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => string.Join("|", r.Cells.Cast<Forms.DataGridViewCell>().Select(c => c.Value))).ToArray());
            // The rows come out top to bottom, with cells joined by "|".
            Assert.Equal(new[] { "名称|数量", "筒灯|12" }, rows);
        }

        [Fact]
        public void RegistEvents_module_setup_trusts_the_CADFunction_folder_when_the_support_folder_has_none_for_this_version()
        {
            // The support root is named as on Windows; here it is a folder of that name in the current one.
            string support = @"C:\Program Files\Autodesk\Support";
            // Records whether the folder already existed, so that only a folder made here is
            // deleted afterwards.
            bool made = !Directory.Exists(support);
            object trusted = Application.GetSystemVariable("TRUSTEDPATHS");
            // Sysx64 or Sysx86, chosen by the OS's bitness, with no folder for the version.
            Directory.CreateDirectory(Path.Combine(support, Environment.Is64BitOperatingSystem ? "Sysx64" : "Sysx86"));
            try
            {
                // TRUSTEDPATHS is emptied so the result shows only what RunCADAPP adds.
                Application.SetSystemVariable("TRUSTEDPATHS", "");
                var cadLocation = new global::CADLocation.CADLocation();
                // The private RunCADAPP is called with the application's major version.
                Members.Call(cadLocation, "RunCADAPP", Application.Version.Major);
                // Afterwards TRUSTEDPATHS holds exactly one entry: the CADFunction path.
                Assert.Equal(new[] { cadLocation.GetPath("CADFunction") },
                    ((string)Application.GetSystemVariable("TRUSTEDPATHS")).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            }
            finally
            {
                // The earlier TRUSTEDPATHS value is restored whatever the outcome.
                Application.SetSystemVariable("TRUSTEDPATHS", trusted);
                // Under MONO_IOMAP a name with backslashes is deleted only after it is moved to a plain one.
                string gone = Guid.NewGuid().ToString("N");
                // The folder is removed only if this test created it.
                if (made) { Directory.Move(support, gone); Directory.Delete(gone, true); }
            }
        }

        [Fact]
        public void CloseLineWeight_and_OpenLineWeight_turn_the_line_weight_display_off_and_on()
        {
            // No input is staged. The effect is read from the database's LineWeightDisplay.
            cad.Run(new global::CADLocation.CADLocation().CloseLineWeight, null);
            Assert.False(Db.LineWeightDisplay);
            cad.Run(new global::CADLocation.CADLocation().OpenLineWeight, null);
            Assert.True(Db.LineWeightDisplay);
        }

        [Fact]
        public void The_lamp_panels_area_setting_adds_the_picked_floors_as_columns()
        {
            // An open polyline with three vertices on the floor layer.
            var outline = Pline("CCZA楼层专用图层", 50000, 0, 60000, 0, 60000, 8000);
            // Floor data 2F with two storeys, attached before the outline is added.
            XDataHelp.SetXData("CCZA楼层数据", outline, new List<string> { "2F", "2", "3.0", "0" });
            string handle = CadFixture.Open<Polyline>(CadFixture.Add(outline)[0]).Handle.ToString();
            ProgramFixture.Run(Program007.ShowLamps);

            // The reply goes to the panel's GetLayers, which adds the picked floors as columns.
            RunTo(() => IPCServer.action = Program007.Lamps.GetLayers, new global::CADLocation.CADLocation().GetSelectLayer, null, handle);

            // The column header is the floor name followed by its storey count, "[2倍]".
            Assert.Equal(new[] { "2F[2倍]" }, ProgramFixture.Run(() => Program007.Grid.Columns.Cast<Forms.DataGridViewColumn>().Select(c => c.HeaderText).ToArray()));
        }

        [Fact]
        public void The_lamp_panels_column_range_hands_the_floor_outline_to_LocationMethod()
        {
            // A four-vertex outline spanning 70000 to 80000 in x and 0 to 8000 in y.
            var outline = Pline("CCZA楼层专用图层", 70000, 0, 80000, 0, 80000, 8000, 70000, 8000);
            XDataHelp.SetXData("CCZA楼层数据", outline, new List<string> { "3F", "1", "3.0", "0" });
            string handle = CadFixture.Open<Polyline>(CadFixture.Add(outline)[0]).Handle.ToString();
            ProgramFixture.Run(Program007.ShowLamps);
            // Adds the 3F column to the panel first.
            RunTo(() => IPCServer.action = Program007.Lamps.GetLayers, new global::CADLocation.CADLocation().GetSelectLayer, null, handle);

            ProgramFixture.Run(() =>
            {
                // Makes the new row's first cell, in the 3F column, the current cell.
                Program007.Grid.CurrentCell = Program007.Grid[0, Program007.Grid.Rows.Add()];
                using (ProgramFixture.AnswerNotices())
                    Members.Call(Program007.Lamps, "查看列范围ToolStripMenuItem_Click", null, EventArgs.Empty);
            });
            // LocationMethod is run directly on what the menu item staged.
            new global::CADLocation.CADLocation().LocationMethod();
            CommandLine.Feed("end");
            while (CommandLine.NextCommand() != "end") { }   // the selection it queues

            // (75000,4000) is the middle of the outline's 10000 by 8000 extent.
            Assert.Equal(new Point2d(75000, 4000), cad.Plan.Editor.GetCurrentView().CenterPoint);
        }

        [Fact]
        public void SplitLayers_outline_is_kept_by_the_划分楼层_row_that_sent_it_and_the_window_comes_back()
        {
            ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices()) CalcWindowSteps.OpenNewFile();
                CalcWindowSteps.Toolbar(MenuEnum.SetLayer);
                // as func_AddLayer leaves it when the '…' of row 1 sends SplitLayer
                var window = CalcWindowSteps.Window<划分楼层>();
                // IPCServer.btn is the button whose Tag is 1, the '…' of row 1.
                IPCServer.btn = Members.Field<List<Forms.Button>>(window, "btns").Single(b => (int)b.Tag == 1);
                IPCServer.frm = window;
                IPCServer.dgv = Members.Field<Forms.DataGridView>(window, "dataGridView1");
                window.Hide();
            });
            // Floor 第3层: one storey, height 3, base 6, on the floor layer in grey.
            var floor = new Transfer.DescribeData(new Transfer.DfAttr("CCZA楼层专用图层", new[] { 128, 128, 128 }, 1000), null) { Obj_Other = new List<string> { "第3层", "1", "3", "6" }, XDataName = "CCZA楼层数据" };

            // The two corner picks draw the outline, and the empty answer ends the command.
            cad.Run(new global::CADLocation.CADLocation().SplitLayer, floor, "90000,90000", "95000,95000", "");

            var (shown, marked, kept) = ProgramFixture.Run(() =>
            {
                var window = CalcWindowSteps.Window<划分楼层>();
                var row = Members.Field<Forms.DataGridView>(window, "dataGridView1").Rows[1];
                // Checks that the window is visible, that btn has been cleared, and reads the back
                // colour of row 1's 备注 cell.
                var state = (window.Visible && IPCServer.btn == null, row.Cells["备注"].Style.BackColor.ToArgb());
                window.Close();
                // Reopening the window through the toolbar checks that row 1 keeps the outline
                // after the window closes.
                CalcWindowSteps.Toolbar(MenuEnum.SetLayer);
                window = CalcWindowSteps.Window<划分楼层>();
                try { return (state.Item1, state.Item2, (List<string>)Members.Field<Forms.DataGridView>(window, "dataGridView1").Rows[1].Cells[0].Tag); }
                finally { window.Close(); }
            });
            Assert.True(shown);
            // The row's 备注 cell is marked in the colour (255,105,180).
            Assert.Equal(System.Drawing.Color.FromArgb(255, 105, 180).ToArgb(), marked);
            // The single kept handle is the outline carrying 第3层.
            Assert.Equal("第3层", XDataHelp.GetXdata(CadFixture.Open<Polyline>(IdOf(Db, kept.Single())), "CCZA楼层数据").LayerName);
        }

        [Fact]
        public void 读取配电箱_adds_the_picked_box_to_the_power_tree_and_then_the_window_comes_back()
        {
            // The text AL1系统图 is placed far from the other geometry.
            string text = CadFixture.Open<DBText>(CadFixture.Add(new DBText { TextString = "AL1系统图", Position = P(100000, 0) })[0]).Handle.ToString();
            // LightingBox opens the power window, answering No to its notices.
            ProgramFixture.Run(() => { using (ProgramFixture.AnswerNotices(Forms.DialogResult.No)) CalcWindowSteps.LightingBox(); });

            // as btn_GetEleName_Click sends GetText: the window hidden, GetEleBoxName the callback
            RunTo(() =>
            {
                var power = CalcWindowSteps.Window<强电计算窗口>();
                IPCServer.frm = power;
                IPCServer.action = o => Members.Call(power, "GetEleBoxName", o);
                power.Hide();
            }, new TextManager().GetText, new object[] { new[] { 0, 0, 255 }, true, 256 }, text);

            var (boxes, shown) = ProgramFixture.Run(() =>
            {
                var power = CalcWindowSteps.Window<强电计算窗口>();
                using (ProgramFixture.AnswerNotices(Forms.DialogResult.No))
                    try { return (Members.Field<Forms.TreeView>(power, "tree_EleBox").Nodes[0].Nodes.Cast<Forms.TreeNode>().Select(n => n.Text).ToArray(), power.Visible); }
                    finally { power.Close(); }
            });
            // The power tree gains an AL1 node from the text AL1系统图.
            Assert.Contains("AL1", boxes);
            // The window is visible again after the reply.
            Assert.True(shown);
        }

        /// <summary>A window's button (the power window's unless named) pressed with AutoCAD's window shown; the commands it sent to CAD.</summary>
        static List<string> Press(string handler, string window = "强电计算窗口")
        {
            // The tuple's items are the application, the handler name and the window name.
            ProgramFixture.Run(a =>
            {
                DBFunction.app = a.Item1;
                // A form titled with the application's caption serves as AutoCAD's window.
                var acad = new Forms.Form { Text = a.Item1.Caption };
                acad.Show();
                using (ProgramFixture.AnswerNotices(Forms.DialogResult.No))
                    CalcWindowSteps.Click(Forms.Application.OpenForms.Cast<Forms.Form>().Last(f => f.Name == a.Item3), a.Item2);
                // DBFunction.app is cleared before returning, so later tests find the program
                // unconnected.
                DBFunction.app = null;
                acad.Close();
                return 0;
            }, ((AutoCAD.AcadApplication)Application.AcadApplication, handler, window));
            var queued = new List<string>();
            // Drains the queue up to the sentinel, collecting the commands the button queued.
            CommandLine.Feed("end");
            for (string line; (line = CommandLine.NextCommand()) != "end";) queued.Add(line);
            return queued;
        }

        /// <summary>
        /// Two floors split and a block with three copies, two on the first floor; F3 in the water window's formula box,
        /// 选择图层 with both floors, then 提取基本图块 on the row and a pick of a copy: the row's cells and their 图块识别 handles.
        /// </summary>
        [Fact]
        public void F3s_提取基本图块_counts_the_picked_block_on_each_floor_chosen()
        {
            // Runs SplitLayer for one floor and returns the outline's handle.
            string Floor(string name, int x) => (string)cad.Run(new global::CADLocation.CADLocation().SplitLayer, FloorData(name, "1", "3.0", "0"), $"{x},0", $"{x + 5000},5000", "").Reply;
            // Two floors: 首层 from 200000 to 205000 and 二层 from 210000 to 215000. Their handles are
            // joined into one answer.
            string floors = Floor("首层", 200000) + " " + Floor("二层", 210000);
            // The picked block is made from a circle at (201000,1000), on 首层.
            ObjectId block = BlockManager.CreateBlock(Db, CadFixture.Add(new Circle(P(201000, 1000), Vector3d.ZAxis, 100)));
            var copied = CadFixture.Open<BlockReference>(block);
            // Two more references of the same definition on the same layer: one at 203000 on 首层
            // and one at 211000 on 二层.
            CadFixture.Add(new BlockReference(P(203000, 1000), copied.BlockTableRecord) { Layer = copied.Layer }, new BlockReference(P(211000, 1000), copied.BlockTableRecord) { Layer = copied.Layer });
            ProgramFixture.Run(() =>
            {
                IPCServer.isLeisure = true;   // as RegistEvent's reply leaves the link
                // The water window whose formula box receives F3.
                var water = QuantityWindowsTests.Water();
                var box = Members.Field<Forms.Panel>(water, "panel4").Controls[0].Controls.OfType<Forms.TextBox>().First();
                // Activated and then GotFocus are raised as the window would raise them, so the
                // box counts as focused.
                CalcWindowSteps.Click(water, "给排水计算窗口_Activated");
                Members.Call(water, "textbox_GotFocus", box, EventArgs.Empty);
                // vkCode 114, F3's virtual-key code, is written into unmanaged memory and passed
                // to the hook procedure the way a key press would arrive.
                var key = System.Runtime.InteropServices.Marshal.AllocHGlobal(20);
                System.Runtime.InteropServices.Marshal.StructureToPtr(new KHook.KeyBoardHookStruct { vkCode = 114 }, key, false);
                KHook.KeyBoardHookProc(0, 256, key);
            });
            // Presses button2_Click in the F3 window, which the summary calls 选择图层.
            Press("button2_Click", "F3提取工程量");
            // Both floor handles answer the floor pick.
            CommandLine.Feed(floors);
            // GetSelectLayer is run directly on the fed picks.
            new global::CADLocation.CADLocation().GetSelectLayer();
            // Makes the first row's first cell current, so the basic-block pick fills that row.
            ProgramFixture.Run(() => { var grid = Members.Field<Forms.DataGridView>(CalcWindowSteps.Window<F3提取工程量>(), "dataGridView1"); grid.CurrentCell = grid[0, 0]; });
            var queued = Press("btn_GetBasicBlock_Click", "F3提取工程量");
            // Picks one reference of the block.
            CommandLine.Feed(CadFixture.Open<BlockReference>(block).Handle.ToString());
            new global::CADLocation.CADLocation().GetBasicBlock();

            string[] row = ProgramFixture.Run(() =>
            {
                var grid = Members.Field<Forms.DataGridView>(CalcWindowSteps.Window<F3提取工程量>(), "dataGridView1");
                // Skips the first two columns. Each floor cell gives its value and the number of
                // handles under 图块识别.
                try { return grid.Rows[0].Cells.Cast<Forms.DataGridViewCell>().Skip(2).Select(c => c.Value + " " + ((Dictionary<string, List<DBResult>>)c.Tag)["图块识别"].Single().Handles.Count).ToArray(); }
                finally { using (ProgramFixture.AnswerNotices(Forms.DialogResult.No)) CalcWindowSteps.CloseWindows(); }
            });
            // The last command the button queued.
            Assert.Equal("提取基本图块", queued.Last());
            // 首层 has two copies and two handles; 二层 has one of each.
            Assert.Equal(new[] { "2 2", "1 1" }, row);
        }

        /// <summary>The power window's first row's formula, the windows closed after.</summary>
        static string PowerFormula() => ProgramFixture.Run(() =>
        {
            // Finds the power window again in the program's domain.
            var power = CalcWindowSteps.Window<强电计算窗口>();
            using (ProgramFixture.AnswerNotices(Forms.DialogResult.No))
                try { return Convert.ToString(Members.Field<Forms.DataGridView>(power, "dgv_data").Rows[0].Cells["计算式"].Value); }
                finally { CalcWindowSteps.CloseWindows(); }
        });

        [Fact]
        public void 补充_on_a_circuit_with_no_formula_fills_it_with_the_route_to_the_picked_line()
        {
            // The start box at (0,0) is picked before the window's action.
            cad.Run(new ElectDetected().GetStartPoint, null, "0,0", "");
            ProgramFixture.Run(() =>
            {
                SetDetectedResult.CH = null;   // as the program starts: no end point recognised yet
                using (ProgramFixture.AnswerNotices(Forms.DialogResult.No))
                    CalcWindowSteps.Type(Members.Field<Forms.DataGridView>(CalcWindowSteps.LightingBox(), "dgv_data"), 0, "回路", "WL1");
            });
            // The 补充 button queues AppendDetected.
            var queued = Press("btn_replenish_Click");
            // Riser's handle answers AppendDetected's pick.
            CommandLine.Feed(Riser());
            new ElectDetected().AppendDetected();   // its reply goes to the window's callback

            string formula = PowerFormula();
            Assert.Equal(new[] { "AppendDetected" }, queued);
            // 8 comes from 5000 + 3000 units at scale 1000, with no box terms.
            Assert.Equal("[走配管部分]([配管水平]8)", formula);
        }

        [Fact]
        public void 终点_fills_the_box_to_box_formula_with_the_box_height_and_the_预留_box_at_each_box()
        {
            ProgramFixture.Run(() =>
            {
                SetDetectedResult.YLA = null;   // as the program starts: no weak-current end point yet
                using (ProgramFixture.AnswerNotices(Forms.DialogResult.No))
                    CalcWindowSteps.Type(Members.Field<Forms.DataGridView>(CalcWindowSteps.LightingBox(), "dgv_data"), 0, "回路", "WL1");
            });
            // The start button queues GetStartPoint. Its pick and the empty answer are then fed.
            var queued = Press("btn_SetStartEnt_Click");
            CommandLine.Feed("0,0");
            CommandLine.Feed("");
            new ElectDetected().GetStartPoint();
            // The end button's commands are added to those of the start button.
            queued.AddRange(Press("btn_SetEndEnt_Click"));
            CommandLine.Feed("5000,3000");
            new ElectDetected().GetEndPoint();

            string formula = PowerFormula();
            Assert.Equal(new[] { "GetStartPoint", "GetEndPoint" }, queued);
            // The formula has 8 for the horizontal pipe, a 3-1.5 term at each box and 1.5+1.5 for
            // 预留.
            Assert.Equal("[走配管部分]([电箱引上]3-1.5+[配管水平]8+[引下到电箱]3-1.5)+[预留]1.5+1.5", formula);
        }

        [Fact]
        public void A_reply_with_no_callback_of_its_own_reaches_no_earlier_jobs_callback()
        {
            // Stage sets the companion's collector, and GetStartPoint replies a SearchObject to
            // it.
            cad.Run(new ElectDetected().GetStartPoint, null, "0,0", "");

            // DBFunction.Delete stages the results to erase and sets no callback
            global::Transfer.IPC.GetTransfer().SetInteropData(new Dictionary<string, List<DBResult>>());
            // Nothing is staged through Stage here, so the collector from the earlier run is still
            // IPCServer.action when Delete runs.
            new ElectDetected().Delete();

            // The last reply is still the SearchObject, so Delete handed the collector nothing.
            Assert.IsType<SearchObject>(cad.LastReply());
        }

        [Fact]
        public void A_drawing_opened_in_CAD_while_a_job_waits_leaves_the_job_its_reply()
        {
            // One run wraps both the drawing's opening and GetStartPoint; the answers are meant
            // for GetStartPoint.
            var (_, reply) = cad.Run(() =>
            {
                Drawing("opened.dwg", () => new Entity[0]);   // its document event sends the drawings list
                new ElectDetected().GetStartPoint();
            }, null, "0,0", "");

            // The job gets its SearchObject, not the drawings list.
            Assert.IsType<SearchObject>(reply);
        }

        /// <summary>
        /// Shared by the water tests.
        /// </summary>
        static readonly Transfer.WaterRule Rule = new Transfer.WaterRule(new Dictionary<double, double> { [3] = 0.5 },
            new Dictionary<int, double> { [25] = 1, [32] = 3, [40] = 5 }, null, null, 0, 6, 50, 1);

        static Point3d P(double x, double y) => new Point3d(x, y, 0);

        /// <summary>划分楼层's staging for SplitLayer: the floor layer in green, the floor's name, storeys, height and elevation.</summary>
        static Transfer.DescribeData FloorData(params string[] data) =>
            new Transfer.DescribeData(new Transfer.DfAttr("CCZA楼层专用图层", new[] { 0, 255, 0 }, 1000), null) { Obj_Other = new List<string>(data), XDataName = "CCZA楼层数据" };

        /// <summary>
        /// Takes x,y pairs, so the count of values must be even.
        /// </summary>
        static Polyline Pline(string layer, params double[] xy)
        {
            var pl = new Polyline { Layer = layer };
            // Vertex i/2 gets no bulge and no width.
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            return pl;
        }

        /// <summary>
        /// A drawing of its own, prepared as the add-in prepares a drawing that opens (layers,
        /// blocks, tag), holding the entities made then; its floor data read as RegistEvent reads
        /// each drawing's.
        /// </summary>
        static ObjectId[] Drawing(string name, Func<Entity[]> entities)
        {
            // Open makes the new drawing active, so the handler and Add below work on it.
            Document doc = CadFixture.Open(name);
            // The drawing is prepared before the entities are made, so its layers and blocks exist
            // when they are needed.
            new global::CADLocation.CADLocation().DocumentManager_DocumentCreated(null, new DocumentCollectionEventArgs(doc));
            ObjectId[] ids = CadFixture.Add(entities());
            // The floor data is read after the entities are added, so any floor outline among them
            // is found.
            DwgCollection.AddDwgData(doc);
            return ids;
        }

        /// <summary>
        /// Pipes from two flow indicators, the circles MarkIndicator marks: the first branches at
        /// (3000,0), the second runs straight.
        /// </summary>
        void WaterPlan(string name)
        {
            // The first circle at the origin has three lines that branch at (3000,0). The second
            // circle at (10000,0) has one line.
            ObjectId[] ids = Drawing(name, () => new Entity[] { new Circle(P(0, 0), Vector3d.ZAxis, 100), new Line(P(0, 0), P(3000, 0)), new Line(P(3000, 0), P(6000, 0)),
                new Line(P(3000, 0), P(3000, 2000)), new Circle(P(10000, 0), Vector3d.ZAxis, 100), new Line(P(10000, 0), P(13000, 0)) });
            // MarkIndicator's pick is the first circle's handle.
            cad.Run(new WaterDetected().MarkIndicator, null, CadFixture.Open<Circle>(ids[0]).Handle.ToString());
        }

        /// <summary>The handle of plan.dwg's pipe from (5000,0) to (5000,3000).</summary>
        string Riser()
        {
            // Finds plan.dwg's line from (5000,0) to (5000,3000) by exact endpoints.
            using (Transaction tr = Db.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead))
                    .OfType<Line>().First(l => l.StartPoint == P(5000, 0) && l.EndPoint == P(5000, 3000)).Handle.ToString();
        }

        [Fact]
        public void MarkAllIndicator_traces_the_pipes_of_every_flow_indicator()
        {
            WaterPlan("water.dwg");

            // "ALL" answers the pick.
            var (_, reply) = cad.Run(new WaterDetected().MarkAllIndicator, Rule, "ALL");

            var traced = Assert.IsType<WResult>(reply).Layers.SelectMany(l => l.windicators);
            // Three DN25 lines are traced for the first indicator and one for the second.
            Assert.Equal(new[] { 3, 1 }, traced.Select(w => w.Lines["DN25"].Lines_NullMark.Count));
        }

        [Fact]
        public void GetFittings_counts_a_tee_where_the_traced_pipe_branches()
        {
            WaterPlan("fittings.dwg");
            var (_, traced) = cad.Run(new WaterDetected().MarkAllIndicator, Rule, "ALL");

            // The input is the traced WResult in a list, followed by the rule.
            var (_, reply) = cad.Run(new WaterDetected().GetFittings, new object[] { new List<WResult> { (WResult)traced }, Rule });

            var fits = Assert.IsType<List<WResult>>(reply).Single().Layers.SelectMany(l => l.windicators).SelectMany(w => w.Fits);
            // One tee at the branch point (3000,0), with a single handle.
            Assert.Equal(new[] { "玛钢管件--正三通 DN25*DN25*DN25 x1" }, fits.Select(f => f.Name + " " + f.Specific + " x" + f.Handles.Count));
        }

        [Fact]
        public void GetFittings_on_another_drawings_result_leaves_the_starting_drawing_current()
        {
            WaterPlan("fittings2.dwg");
            var (_, traced) = cad.Run(new WaterDetected().MarkAllIndicator, Rule, "ALL");
            // plan.dwg is made active again before GetFittings is given fittings2.dwg's result.
            Application.DocumentManager.MdiActiveDocument = cad.Plan;

            var (_, reply) = cad.Run(new WaterDetected().GetFittings, new object[] { new List<WResult> { (WResult)traced }, Rule });

            Assert.Single(Assert.IsType<List<WResult>>(reply).Single().Layers.SelectMany(l => l.windicators).SelectMany(w => w.Fits));
            // After GetFittings, both the active document and the working database are still
            // plan.dwg's.
            Assert.Same(cad.Plan, Application.DocumentManager.MdiActiveDocument);
            Assert.Same(Db, HostApplicationServices.WorkingDatabase);
        }

        [Fact]
        public void ReplaceSpecific_writes_the_annotated_size_on_a_label_of_another_drawing_and_leaves_the_starting_drawing_current()
        {
            ObjectId label = Drawing("labels.dwg", () => new Entity[] { new DBText { TextString = "DN25" } })[0];
            // Kept before switching back to plan.dwg; its tag names the result's drawing.
            Document labels = Application.DocumentManager.MdiActiveDocument;
            Application.DocumentManager.MdiActiveDocument = cad.Plan;
            var indicator = new WIndicator(null, null, "0");
            indicator.Lines["DN25"] = new LinesCollection();
            // An entry under Lines_DiffMark, read as DN25 and to be written as DN32.
            indicator.Lines["DN25"].Lines_DiffMark.Add(new WLine { DetectedMarkHandle = CadFixture.Open<DBText>(label).Handle.ToString(), DetectedMark = "DN25", SpeMark = "DN32" });
            // The result names labels.dwg and carries that drawing's tag.
            var result = new WResult("labels.dwg", XDataHelp.GetDocTag(labels));
            result.Layers.Add(new WLayers("1F", "0", "1", "3.0"));
            result.Layers[0].windicators.Add(indicator);

            cad.Run(new WaterDetected().ReplaceSpecific, new List<WResult> { result });

            // The label in labels.dwg now reads DN32.
            Assert.Equal("DN32", CadFixture.Open<DBText>(label).TextString);
            Assert.Same(cad.Plan, Application.DocumentManager.MdiActiveDocument);
            Assert.Same(Db, HostApplicationServices.WorkingDatabase);
        }

        [Fact]
        public void GetEndLine_measures_the_pipe_route_from_the_start_box_to_a_picked_line()
        {
            var (_, start) = cad.Run(new ElectDetected().GetStartPoint, null, "0,0", "");
            // The start's SearchObject is passed on in Obj_Other, at scale 1000.
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA量取长度专用图层", new[] { 255, 0, 0 }, 1000), null) { Obj_Other = start, Dou_Other = 1 };

            // Riser's handle is the picked end line.
            var (_, end) = cad.Run(new ElectDetected().GetEndLine, input, Riser());

            // 5000 + 3000 units at scale 1000 give "8".
            Assert.Equal("8", Assert.IsType<FinalResult>(end).Basic.FirstPipe.Value);
        }

        [Fact]
        public void AppendDetected_draws_the_route_from_the_start_boxes_to_a_picked_line()
        {
            cad.Run(new ElectDetected().GetStartPoint, null, "0,0", "");
            // The identification layer is used, with 0.2 in Dou_Other and nothing in Obj_Other.
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA识别线段专用图层", new[] { 255, 0, 0 }, 1000), null) { Dou_Other = 0.2 };

            var (_, reply) = cad.Run(new ElectDetected().AppendDetected, input, Riser());

            var append = Assert.IsType<AppendResult>(reply);
            Assert.Equal("8", append.Pipe.Value);
            // The first handle of the pipe result is a polyline on the identification layer.
            Assert.Equal("CCZA识别线段专用图层", CadFixture.Open<Polyline>(IdOf(Db, append.Pipe.Handles[0])).Layer);
        }

        /// <summary>
        /// An instance field, created fresh for each test, so the metres test's change does not
        /// carry over to other tests.
        /// </summary>
        double scale = 1000;   // the drawing units a metre that Routes draws and stages in: 1000 in millimetres, 1 in metres

        /// <summary>
        /// The conduit routes from a start box at (100 m,0), over the lines of a drawing with one
        /// floor, to the end (GetEndLine's line, GetEndPoint's point) picked at each point given:
        /// their lengths and drawn runs.
        /// </summary>
        (string Length, Polyline[] Runs)[] Routes(string name, Func<Entity[]> lines, Func<ElectDetected, Action> end, params string[] picks)
        {
            // The drawing holds one floor outline spanning 99 to 105 by −1 to 3 units of scale,
            // around the start box.
            Drawing(name, () =>
            {
                var floor = Pline("CCZA楼层专用图层", 99 * scale, -scale, 105 * scale, -scale, 105 * scale, 3 * scale, 99 * scale, 3 * scale);
                XDataHelp.SetXData("CCZA楼层数据", floor, new List<string> { "1F", "1", "3.0", "0" });
                return lines().Concat(new[] { floor }).ToArray();
            });
            // The start box is picked at 100 × scale on the X axis.
            var (_, start) = cad.Run(new ElectDetected().GetStartPoint, null, 100 * scale + ",0", "");
            // The length layer is given at the test's scale, with the start in Obj_Other.
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA量取长度专用图层", new[] { 255, 0, 0 }, scale), null) { Obj_Other = start, Dou_Other = 1 };
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // Runs the end command once per pick, reading the route's length and the polylines
            // drawn for it.
            return picks.Select(pick => Assert.IsType<FinalResult>(cad.Run(end(new ElectDetected()), input, pick).Reply).Basic.FirstPipe)
                .Select(route => (route.Value, route.Handles.Select(h => CadFixture.Open<Polyline>(IdOf(db, h))).ToArray())).ToArray();
        }

        /// <summary>A (2 m) from the start box, B (1.5 m) on from A's end, C (0.8 m) branching off A's end.</summary>
        static Entity[] Branch() => new Entity[] { new Line(P(100000, 0), P(102000, 0)), new Line(P(102000, 0), P(103500, 0)), new Line(P(102000, 0), P(102000, 800)) };

        [Fact]
        public void GetEndLine_and_AppendDetected_route_to_the_picked_line_without_the_branch_beside_it()
        {
            // Filled in when Drawing calls the lambda, so the first line's handle can be used
            // afterwards.
            Entity[] lines = null;

            // The pick lies on B, so the route is 2 + 1.5 = 3.5.
            var (length, runs) = Routes("branch.dwg", () => lines = Branch(), e => e.GetEndLine, "103000,0").Single();
            // Picking A gives a route of A alone.
            var (_, append) = cad.Run(new ElectDetected().AppendDetected, new Transfer.DescribeData(new Transfer.DfAttr("CCZA识别线段专用图层", new[] { 255, 0, 0 }, 1000), null), lines[0].Handle.ToString());

            Assert.Equal("3.5", length);
            // The top of every drawn run is at y 0, so branch C is not in the route.
            Assert.All(runs, run => Assert.Equal(0, run.Bounds.Value.MaxPoint.Y));
            // A alone is 2.
            Assert.Equal("2", Assert.IsType<AppendResult>(append).Pipe.Value);
        }

        [Fact]
        public void GetEndLine_ends_the_route_with_the_picked_segment_of_a_polyline()
        {
            // Pick (102700,0) lies on the polyline's first segment: 2 + 1.5 = 3.5. Pick
            // (103500,700) lies on its second segment: 2 + 1.5 + 1.5 = 5.
            var routes = Routes("segment.dwg", () => new Entity[] { new Line(P(100000, 0), P(102000, 0)), Pline("0", 102000, 0, 103500, 0, 103500, 1500) }, e => e.GetEndLine, "102700,0", "103500,700");

            Assert.Equal(new[] { "3.5", "5" }, routes.Select(r => r.Length));
        }

        [Fact]
        public void GetEndLine_ends_the_route_with_the_picked_segment_of_a_polyline_in_a_drawing_in_metres()
        {
            // The route and picks are given in metres.
            scale = 1;
            DefineAttribute.dfattr.BlockScale = 0.001;   // the start box drawn in metres, as a metre drawing's settings draw it
            (string, Polyline[]) route;
            // The pick lies on the polyline's first segment: 2 + 1.5 = 3.5.
            try { route = Routes("metres.dwg", () => new Entity[] { new Line(P(100, 0), P(102, 0)), Pline("0", 102, 0, 102, 1.5, 102.5, 1.5, 102.5, 2.5) }, e => e.GetEndLine, "102,0.7").Single(); }
            finally { DefineAttribute.dfattr.BlockScale = SubClass.Check = 1; }   // millimetres again, as RegistEvent left them for the other tests
            var (length, runs) = route;

            Assert.Equal("3.5", length);
            // Every run ends at x 102, so no later segment of the polyline is drawn.
            Assert.All(runs, run => Assert.Equal(102, run.Bounds.Value.MaxPoint.X));
        }

        [Fact]
        public void GetEndLine_ends_the_route_where_the_picked_line_ends_past_a_branch_at_its_middle()
        {
            var (length, _) = Routes("middle.dwg", () => new Entity[] { new Line(P(100000, 0), P(104000, 0)), new Line(P(102000, 0), P(102000, 800)) }, e => e.GetEndLine, "103500,0").Single();

            Assert.Equal("4", length);
        }

        [Fact]
        public void GetEndPoint_routes_to_the_end_point_without_the_branch_beside_it()
        {
            // The end pick lies on B: 2 + 1.5 = 3.5.
            var (length, runs) = Routes("endpoint.dwg", Branch, e => e.GetEndPoint, "103500,0").Single();

            Assert.Equal("3.5", length);
            // Every run stays at y 0, so C is not drawn.
            Assert.All(runs, run => Assert.Equal(0, run.Bounds.Value.MaxPoint.Y));
        }

        [Fact]
        public void SetGapData_adds_the_drawn_trench_to_its_floors_gaps_and_borders()
        {
            // trench.dwg holds a tray polyline from (0,0) to (1000,0).
            Drawing("trench.dwg", () => new Entity[] { Pline("CCZA普通桥架图层", 0, 0, 1000, 0) });
            // The trench starts at (1000,0), the tray's end, on the 电缆沟 layer.
            string handle = CadFixture.Open<Polyline>(CadFixture.Add(Pline("CCZA电缆沟图层", 1000, 0, 4000, 0, 4000, 3000))[0]).Handle.ToString();

            // SetGapData receives only the trench's handle, in Str_Other.
            cad.Run(new ElectDetected().SetGapData, new Transfer.DescribeData { Str_Other = handle });

            Data floor = DwgCollection.FindByName("trench.dwg").Datas.Single();
            // Two gaps, each with the trench's handle as Parent.
            Assert.Equal(new[] { handle, handle }, floor.Gaps.Select(g => g.Parent));
            // One border.
            Assert.Single(floor.Borders);
        }

        [Fact]
        public void PontJig_draws_a_tray_of_the_given_width_and_adds_its_route_to_the_floors_trays()
        {
            // An empty drawing, prepared by Drawing.
            Drawing("tray.dwg", () => new Entity[0]);
            // Tray layer in green, with the 配电箱 marker settings. Str_Other is the circuit and
            // Dou_Other is the width, 200.
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA普通桥架图层", new[] { 0, 160, 0 }, 1000), null, null, "图元类型标记", "配电箱", "CCZA图元标记图层", "")
            { Str_Other = "WL1 ", Dou_Other = 200 };

            // Two picks 200 apart at x 1000, then the route picks (3000,0) and (3000,2000), then
            // "^C" ends the command.
            cad.Run(new ElectDetected().DrawPont, input, "1000,-100", "1000,100", "3000,0", "3000,2000", "^C");

            Data floor = DwgCollection.FindByName("tray.dwg").Datas.Single();
            // The route starts at (1000,0), midway between the first two picks, and runs to
            // (3000,0) and then (3000,2000).
            Assert.Equal(new[] { P(1000, 0), P(3000, 0), P(3000, 2000) }, floor.Ponts.Select(p => p.Pline.StartPoint).Concat(new[] { floor.Ponts.Last().Pline.EndPoint }));
            Database tray = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = tray.StartTransaction())
            {
                var outline = ((BlockTableRecord)tr.GetObject(tray.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead))
                    .OfType<Polyline>().Single(p => p.GetXDataForApplication("桥架边界线") != null);
                // The outline spans the route widened by 100 on each side: from (1000,−100) to
                // (3000 + 100, 2000).
                Assert.Equal(new[] { P(1000, -100), P(3100, 2000) }, new[] { outline.Bounds.Value.MinPoint, outline.Bounds.Value.MaxPoint });
            }
        }

        [Fact]
        public void PontJigs_tray_lands_in_the_formula_box_as_its_length_and_the_drop_to_each_box_on_its_route()
        {
            Drawing("boxes.dwg", () =>
            {
                // A box block at (3000,0) carrying the 配电箱 marker, on the tray's route.
                var box = new BlockReference(P(3000, 0), BlockManager.CheckBlock(Application.DocumentManager.MdiActiveDocument.Database, "CCZA点个数专用图块"));
                XDataHelp.SetXData("图元类型标记", box, new List<string> { "配电箱" });
                return new Entity[] { box };
            });
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA普通桥架图层", new[] { 0, 160, 0 }, 1000), null, null, "图元类型标记", "配电箱", "CCZA图元标记图层", "")
            { Str_Other = "WL1 ", Dou_Other = 200 };
            // MeasureTray sets up the formula box and a height of 3.
            ProgramFixture.Run(Program007.MeasureTray);

            // Same picks as the PontJig test.
            cad.Run(new ElectDetected().DrawPont, input, "1000,-100", "1000,100", "3000,0", "3000,2000", "^C");

            // 4 is the tray's 2000 + 2000 units, and 1*(3-1.5) covers the one box on the route,
            // using the height of 3.
            Assert.Equal("4+1*(3-1.5)", ProgramFixture.Run(() => Program007.Formula.Text));
        }
    }
}
