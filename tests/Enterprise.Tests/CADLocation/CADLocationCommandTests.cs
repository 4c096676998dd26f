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
        readonly List<object> replies = new List<object>();

        public void Stage(object input)
        {
            lock (replies) replies.Clear();
            IPCServer.action = o => { lock (replies) replies.Add(o); };
            IPCServer.transfer.SetInteropData(input);
        }

        public object LastReply() { lock (replies) return replies.LastOrDefault(); }
    }

    /// <summary>
    /// The drawing plan.dwg holds a pipe run from (0,0) through (5000,0) to (5000,3000) and is
    /// prepared by the add-in's RegistEvent with the program's settings.
    /// </summary>
    public class CadFixture
    {
        readonly Companion companion;
        public readonly Document Plan;

        public CadFixture()
        {
            companion = ProgramFixture.Create<Companion>();

            Plan = Open("plan.dwg");
            Add(new Line(new Point3d(0, 0, 0), new Point3d(5000, 0, 0)), new Line(new Point3d(5000, 0, 0), new Point3d(5000, 3000, 0)));
            var grey = new Transfer.DefineColor(new[] { 128, 128, 128 });
            var colors = new Transfer.ColorAttr { lineColor = new Transfer.DefineColor(new[] { 255, 0, 0 }), areaColor = grey, cblockColor = new Transfer.DefineColor(new[] { 0, 0, 255 }),
                dblockColor = grey, textColor = grey, opontColor = grey, xpontColor = grey, wpontColor = grey, gapColor = grey, pipeColor = grey };
            var attrs = new Transfer.DFAttr();
            attrs.SetAttr(1000, 30, 0.2, 20, 1, 1, 0, true, true);
            Run(new global::CADLocation.CADLocation().RegistEvent, new object[] { colors, attrs });
        }

        public static Document Open(string name)
        {
            Document doc = Application.DocumentManager.Add(name);
            Application.DocumentManager.MdiActiveDocument = doc;
            return doc;
        }

        public static ObjectId[] Add(params Entity[] entities)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                ObjectId[] ids = entities.Select(e => { ObjectId id = space.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); return id; }).ToArray();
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
            var text = new StringWriter();
            CommandLine.Out = text;
            companion.Stage(input);
            foreach (string a in answers) CommandLine.Feed(a);
            command();
            return (text.ToString(), companion.LastReply());
        }

        public static T Open<T>(ObjectId id) where T : DBObject => (T)id.GetObject(OpenMode.ForRead);
    }

    [Collection("Program")]
    public class CADLocationCommandTests
    {
        static readonly CadFixture fixture = new CadFixture();
        readonly CadFixture cad = fixture;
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
                Assert.All(LayerManeger.Layers, name => Assert.True(layers.Has(name), name));
                Assert.All(new BlockManager().Blocks, name => Assert.True(blocks.Has(name), name));
                Assert.True(apps.Has("CCZA楼层数据"));
                var line = (LayerTableRecord)tr.GetObject(layers["CCZA量取长度专用图层"], OpenMode.ForRead);
                Assert.Equal(255, line.Color.ColorValue.R);
            }
            Assert.Equal(1000, DefineAttribute.dfattr.Scale);
            Assert.Equal(1, SubClass.Check);
            Assert.False(string.IsNullOrEmpty(XDataHelp.GetDocTag(cad.Plan)));
            Assert.NotNull(DwgCollection.FindByName("plan.dwg"));
        }

        [Fact]
        public void SplitLayer_draws_a_floor_outline_that_carries_the_floor_data()
        {
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA楼层专用图层", new[] { 0, 255, 0 }, 1000), null)
            {
                Obj_Other = new List<string> { "1F", "1", "3.0", "0" },
                XDataName = "CCZA楼层数据"
            };
            var (_, reply) = cad.Run(new global::CADLocation.CADLocation().SplitLayer, input, "-1000,-1000", "6000,4000", "");

            ObjectId id = Db.GetObjectId(false, new Handle(Convert.ToInt64((string)reply, 16)), 0);
            var outline = CadFixture.Open<Polyline>(id);
            DefineXData floor = XDataHelp.GetXdata(outline, "CCZA楼层数据");
            Assert.Equal(new[] { "1F", "1", "3.0", "0" }, new[] { floor.LayerName, floor.LayerCount, floor.LayerHeight, floor.DownHeight });
            Assert.Equal(new Point3d(6000, 4000, 0), outline.Bounds.Value.MaxPoint);
            Data data = DwgCollection.FindByName("plan.dwg").Datas.Single(d => d.Handle == (string)reply);
            Assert.True(data.ContainsPoint(new Point3d(2500, 0, 0)));
        }

        [Fact]
        public void GetCount_numbers_the_inserted_blocks_and_replies_their_handles()
        {
            var (_, reply) = cad.Run(new global::CADLocation.CADLocation().GetCount, new object[] { "喷头", "Q235", "个", "一层" }, "100,100", "300,100", "");

            object[] answer = Assert.IsType<object[]>(reply);
            Assert.Equal("图块统计", answer[0]);
            Assert.Equal("2", answer[3]);
            var handles = (List<string>)answer[4];
            var counts = handles.Select(h => Help.GetAttribute(CadFixture.Open<BlockReference>(Db.GetObjectId(false, new Handle(Convert.ToInt64(h, 16)), 0)))).ToList();
            Assert.Equal(new[] { "01", "02" }, counts.Select(a => a["数量"]));
            Assert.Equal("Q235 个", counts[0]["材质及规格"]);
        }

        [Fact]
        public void GetStartPoint_and_GetEndPoint_measure_the_pipe_route_between_two_boxes()
        {
            var (_, start) = cad.Run(new ElectDetected().GetStartPoint, null, "0,0", "");
            var so = Assert.IsType<SearchObject>(start);
            var input = new Transfer.DescribeData(new Transfer.DfAttr("CCZA量取长度专用图层", new[] { 255, 0, 0 }, 1000), null) { Obj_Other = so, Dou_Other = 1 };

            var (_, end) = cad.Run(new ElectDetected().GetEndPoint, input, "5000,3000");

            var route = Assert.IsType<FinalResult>(end);
            Assert.Equal("8", route.Basic.FirstPipe.Value);
        }

        [Fact]
        public void MeasureWaterLength_labels_the_drawn_line_and_replies_its_length()
        {
            var (_, reply) = cad.Run(new WaterDetected().MeasureWaterLength, "喷淋管", "0,0", "4000,0", "4000,3000", "");

            var result = Assert.IsType<DBResult>(reply);
            Assert.Equal("7", result.Result);
            Assert.Equal(DBResultState.Create, result.state);
            var label = CadFixture.Open<DBText>(Db.GetObjectId(false, new Handle(Convert.ToInt64(result.Handles[1], 16)), 0));
            Assert.Equal("喷淋管", label.TextString);
        }

        [Fact]
        public void A_polar_array_over_a_partial_arc_ends_at_the_full_angle()
        {
            HostApplicationServices.WorkingDatabase = Db;
            var seed = new DBPoint(new Point3d(100, 0, 0));
            CadFixture.Add(seed);

            CADEntEdit.ArrayPolar(seed, Point3d.Origin, 4, Math.PI / 2);

            using (Transaction tr = Db.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForRead);
                var angles = space.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<DBPoint>()
                    .Select(p => Math.Round(Math.Atan2(p.Position.Y, p.Position.X) * 180 / Math.PI, 6)).OrderBy(a => a);
                Assert.Equal(new double[] { 0, 30, 60, 90 }, angles);
            }
        }

        [Fact]
        public void PrintColor_lists_the_colour_of_each_picked_entity()
        {
            ObjectId[] ids = CadFixture.Add(new Circle(new Point3d(9000, 9000, 0), Vector3d.ZAxis, 10) { ColorIndex = 3 });
            string handle = CadFixture.Open<Circle>(ids[0]).Handle.ToString();

            var (text, _) = cad.Run(new global::CADLocation.CADLocation().PrintColor, null, handle);

            Assert.Contains("Index:3", text);
        }

        [Fact]
        public void GetText_in_mode_256_joins_the_texts_picked_one_by_one_in_pick_order_and_recolours_them()
        {
            ObjectId[] ids = CadFixture.Add(new DBText { TextString = "DN", Position = new Point3d(20000, 0, 0) },
                new DBText { TextString = "50", Position = new Point3d(20500, 0, 0) }, new DBText { TextString = "给水", Position = new Point3d(19000, 0, 0) });
            string picks = string.Join(" ", new[] { 2, 0, 1 }.Select(i => CadFixture.Open<DBText>(ids[i]).Handle.ToString()));

            var (_, reply) = cad.Run(new TextManager().GetText, new object[] { new[] { 0, 0, 255 }, true, 256 }, picks);

            Assert.Equal(new[] { "给水DN50" }, (List<string>)reply);
            Assert.All(ids, id => Assert.Equal(255, CadFixture.Open<DBText>(id).Color.ColorValue.B));
        }

        [Fact]
        public void MarkSelectIndicator_traces_the_pipes_from_the_picked_indicator_and_replies_its_floor()
        {
            var floor = new Transfer.DescribeData(new Transfer.DfAttr("CCZA楼层专用图层", new[] { 0, 255, 0 }, 1000), null) { Obj_Other = new List<string> { "W1", "1", "3.0", "0" }, XDataName = "CCZA楼层数据" };
            ObjectId circle = CadFixture.Add(new Circle(new Point3d(30000, 1000, 0), Vector3d.ZAxis, 100))[0];
            ObjectId indicator = BlockManager.CreateBlock(Db, new[] { circle });
            ObjectId[] pipes = CadFixture.Add(new Line(new Point3d(30000, 1000, 0), new Point3d(33000, 1000, 0)),
                new Line(new Point3d(33000, 1000, 0), new Point3d(33000, 4000, 0)));
            cad.Run(new global::CADLocation.CADLocation().SplitLayer, floor, "29000,0", "35000,5000", "");
            var rule = new Transfer.WaterRule(new Dictionary<double, double> { [10] = 0.5 }, null, new Dictionary<int, double> { [25] = 1, [32] = 3 }, null, 80, 6, 80, 2);
            string Handles(params ObjectId[] of) => string.Join(" ", of.Select(id => CadFixture.Open<Entity>(id).Handle.ToString()));

            var (_, reply) = cad.Run(new WaterDetected().MarkSelectIndicator, rule, Handles(indicator), Handles(pipes));

            WLayers layer = Assert.IsType<WResult>(reply).Layers.Single();
            Assert.Equal("W1", layer.LayerName);
            List<WLine> lines = layer.windicators.Single().Lines.Values.SelectMany(c => c.Lines_NullMark).ToList();
            Assert.Equal(new[] { 3.0, 3.0 }, lines.Select(l => l.Length));
            Assert.All(lines, l => Assert.Equal(l.DetectedMark, CadFixture.Open<DBText>(Db.GetObjectId(false, new Handle(Convert.ToInt64(l.DetectedMarkHandle, 16)), 0)).TextString));
        }

        [Fact]
        public void The_program_connects_to_the_host_started_with_ipc_and_the_hosts_RegistEvent_replies_to_it()
        {
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/AutoCAD/Host/bin/Debug/net48/AcadHost.exe"));
            var host = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --ipc --dwg plan.dwg \"{typeof(WResult).Assembly.Location}\"")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            try
            {
                while (!host.StandardOutput.ReadLine().StartsWith("Application published")) { }
                var (status, reply) = ProgramFixture.Run(() =>
                {
                    var replied = new System.Threading.ManualResetEvent(false);
                    object got = null;
                    IPCServer.action = o => { got = o; replied.Set(); };
                    string connected = DBFunction.func_Conn();
                    replied.WaitOne(30000);
                    DBFunction.app = null;   // the host quits below; later tests find the program unconnected, as they began
                    return (connected, got);
                });
                Assert.Equal("已连接到CAD程序:AutoCAD - [plan.dwg]", status);
                Assert.Equal(new[] { "plan.dwg" }, (List<string>)reply);
            }
            finally { host.StandardInput.WriteLine("QUIT"); host.WaitForExit(10000); }
        }
    }
}
