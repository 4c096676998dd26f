/*
 * Provides the commands that place start and end distribution-box markers, find cable routes
 * between them and exchange data with the companion application through the IPC transfer channel.
 * GetStartPoint inserts start markers and sends back a SearchObject holding the last marker's
 * handle and point. The companion returns that object inside a DescribeData frame that GetEndPoint
 * reads. GetEndPoint inserts the end marker, loads constants into the static SubClass fields, then
 * calls DetectConnection, which resolves the start handle and calls DetectRoute. DetectRoute
 * searches within one floor region, across floors through cross blocks that share a Tag, or across
 * drawings, using the drawing data in DwgCollection.Datas, which must already be loaded. The
 * shortest route is drawn and its result sent back; Delete and MarkPont support removal and visual
 * checking of that data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using CADLocation;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using System.Windows.Forms;
using Transfer;

namespace CADLocation
{
    public partial class ElectDetected
    {
        /// <summary>
        /// 临时路线
        /// </summary>
        private partial class TempLine
        {
            /// <summary>
            /// 当前图层高度
            /// </summary>
            public string LayerHeight { get; set; }
            /// <summary>
            /// 起点最小值
            /// </summary>
            public double St_Length { get; set; }
            /// <summary>
            /// 起点唛差
            /// </summary>
            public string St_Height { get; set; }
            /// <summary>
            /// 起点循序数组
            /// </summary>
            public double[] St_Extend { get; set; }
            /// <summary>
            /// 结束循序数组
            /// </summary>
            public double[] Ed_Extend { get; set; }
            /// <summary>
            /// 终点滑短
            /// </summary>
            public double Ed_Length { get; set; }
            /// <summary>
            /// 终点唛差
            /// </summary>
            public string Ed_Height { get; set; }
            /// <summary>
            /// Copies the curve's two end points and sets both best distances to 1e14, so the first
            /// distance FindClosePt measures on either side replaces them; LayerHeight stays empty
            /// until a side is recorded.
            /// </summary>
            public TempLine(Curve s)
            {
                Start = s.StartPoint;
                End = s.EndPoint;
                St_Length = 1e14;
                Ed_Length = 1e14;
                LayerHeight = "";
            }
        }

        /// <summary>
        /// 用于全图检索的临时类型
        /// </summary>
        public partial class GNext
        {
            /// <summary>
            /// 与当前点关联的线
            /// </summary>
            public DPline Line { get; set; }

            public bool IsStart { get; set; }

            /// <summary>
            /// Stores the line, the point and the flag exactly as given; nothing is checked or
            /// derived here.
            /// </summary>
            public GNext(DPline line, Point3d pt, bool isStart)
            {
                Line = line;
                Pt = pt;
                IsStart = isStart;
            }
        }
        /// <summary>
        /// 文档数据
        /// </summary>
        public DocumentCollection docs
        {
            get
            {
                // Read on every access rather than cached, so it reflects the document collection
                // at the moment of use.
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            }
        }


        /// <summary>
        /// 文档
        /// </summary>
        public Document doc
        {
            get
            {
                // Re-read on each access, so ed and db, which go through it, follow whichever
                // document is active at that moment; a command that switches the active document
                // sees the new one.
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
        }
        /// <summary>
        /// 编辑器
        /// </summary>
        public Editor ed
        {
            get
            {
                return doc.Editor;
            }
        }
        /// <summary>
        /// 文档数据库
        /// </summary>
        public Database db
        {
            get
            {
                return doc.Database;
            }
        }
        /// <summary>
        /// 获取起始点
        /// </summary>
        [CommandMethod("GetStartPoint")]
        public void GetStartPoint()
        {
            // Shared channel to the companion application; the SearchObject built below is handed
            // over through it under Result.Handle.
            Transfer.Transfer transfer = IPC.GetInstance();
            // The document stays locked for the whole picking loop and is released only after the
            // SearchObject is built.
            DocumentLock loc = doc.LockDocument();
            // Resolves the box block definition once; the same id is used for every insertion in
            // the loop.
            ObjectId boxid = BlockManager.CheckBlock(db, "CCZA配电箱图块");
            var dd = new Dictionary<string, string>();
            // Every start marker gets the attribute 标记 = 起点, which distinguishes it from end
            // markers that carry 终点.
            dd.Add("标记", "起点");
            string box_Handle = "";
            // pt1 and pt2 are never assigned in this method, so the SearchObject sent out carries
            // null minPt and maxPt.
            double[] pt1 = null;
            double[] pt2 = null;
            double[] pt_Other = null;
            PromptPointResult ppr = null;
            var ptions = new PromptPointOptions("请选择配电箱起点\n");
            // Pressing Enter returns status None instead of an error, which ends the loop without
            // inserting anything.
            ptions.AllowNone = true;
            // Each picked point inserts another marker, but box_Handle and pt_Other are
            // overwritten every time: clicking three points and then Enter leaves three blocks in
            // the drawing while only the third one's handle and position are sent.
            do
            {
                // Scale and colour are re-read on every pass, so a settings change made between
                // picks applies to the next marker.
                var scale = new Scale3d(DefineAttribute.dfattr.BlockScale);
                var cc = DefineAttribute.colorattr.dblockColor.GetColor();
                ppr = ed.GetPoint(ptions);
                if (ppr.Status == PromptStatus.OK)
                {
                    // Each insertion runs in its own transaction and is committed at once, so
                    // markers already placed remain even if a later pick is cancelled.
                    using (Transaction trans = db.StartTransaction())
                    {
                        var box = BlockManager.InsertBlock(trans, db, boxid, ppr.Value, scale, dd, "CCZA配电箱专用图层", cc);
                        pt_Other = ppr.Value.ToArray();
                        box_Handle = box.Handle.ToString();
                        trans.Commit();
                    }
                }
            } while (ppr.Status == PromptStatus.OK);
            // The drawing's tag becomes docGuid; DetectRoute later matches it against the Guid of
            // the entries in DwgCollection.Datas to find the start drawing.
            var guid = XDataHelp.GetDocTag(doc);
            SearchObject so = null;
            // When no point was picked, so stays null and a null value is sent to the companion.
            if (!string.IsNullOrEmpty(box_Handle) && pt_Other != null)
            {
                so = new SearchObject { docName = doc.Name, docGuid = guid, handles = new List<string> { box_Handle }, BasicBlock = new List<string>(), CenterPt = pt_Other, minPt = pt1, maxPt = pt2 };
            }
            loc.Dispose();
            transfer.SetData(Transfer.Result.Handle, so);
        }
        /// <summary>
        /// 检测图元在两个配电箱之间的高度
        /// </summary>
        [CommandMethod("dis456")]
        public void Distanceblock()
        {
            // The OR group limits the selection to block references, lines and lightweight
            // polylines.
            TypedValue[] values = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.Start, "INSERT"),
                new TypedValue((int)DxfCode.Start, "LINE"),
                new TypedValue((int)DxfCode.Start, "LWPOLYLINE"),
                new TypedValue((int)DxfCode.Operator, "OR>"),
            };
            SelectionFilter sf = new SelectionFilter(values);
            PromptSelectionResult psr = ed.GetSelection(sf);
            if (psr.Status == PromptStatus.OK)
            {
                ObjectId[] ids = psr.Value.GetObjectIds();
                Curve line = null;
                BlockReference block = null;
                using (Transaction tran = db.StartTransaction())
                {
                    // When several blocks or curves are selected, the last of each kind in the
                    // selection order is the one used.
                    foreach (var id in ids)
                    {
                        var ent = id.GetObject(OpenMode.ForRead);
                        if (ent is BlockReference)
                        {
                            block = ent as BlockReference;
                        }
                        else if (ent is Curve)
                        {
                            line = ent as Curve;
                        }
                    }
                    if (line != null && block != null)
                    {
                        // Calls GetDistance 10000 times with 100000 as its argument, discards the
                        // results and prints only the elapsed seconds.
                        var pt1 = DateTime.Now;
                        for (int i = 0; i < 10000; i++)
                        {
                            block.GetDistance(line, 100000);
                     
                        }
                        var pt2 = DateTime.Now;
                        ed.WriteMessage((pt2-pt1).TotalSeconds.ToString());
                    }
                }
                }
        }
        /// <summary>
        /// 删除标记
        /// </summary>
        [CommandMethod("DeleteDetected")]
        public void Delete()
        {
            Transfer.Transfer transfer = IPC.GetInstance();
            // The companion's data is read under Result.Null and is expected to map keys to lists
            // of DBResult.
            object db_StorageObj = transfer.GetData(Transfer.Result.Null);
            if (db_StorageObj == null) return;
            Dictionary<string, List<DBResult>> dicback_Dbstorge = db_StorageObj as Dictionary<string, List<DBResult>>;
            // Any other payload type is ignored and no reply is sent.
            if (dicback_Dbstorge != null)
            {
                bool flag = db.DelearHandle(dicback_Dbstorge);
                // The outcome of DeleteBlock goes back under Result.Log with State 0.
                transfer.SetData(Transfer.Result.Log, new DefineBool
                {
                    State = 0,
                    Flag = flag,
                });
            }
        }
        /// <summary>
        /// 通用标记函数
        /// </summary>
        /// <param name="gap"></param>
        /// <param name="en"></param>
        /// <param name="defpt"></param>
        /// <param name="layerHeight"></param>
        private void FindClosePt(DefineBlock gap, BlockReference en, TempLine defpt, string layerHeight)
        {

            // Tests both end points of the temporary line against the gap region.
            var pt = defpt.Start;
            var isContainer = gap.IsContainer(pt);
            var isContainer_End = gap.IsContainer(defpt.End);
            // Only a line that crosses the region boundary counts: when both ends or neither end
            // lie inside, nothing is recorded.
            if (isContainer != isContainer_End)
            {
                if (isContainer && !isContainer_End)
                {
                    // The start end lies inside, so the block's distance to the start point
                    // competes with the best found so far: with St_Length at 1e14, a first call
                    // measuring 350 replaces it, and a later call measuring 500 is ignored.
                    var length = en.GetDistance(defpt.Start);
                    if (length < defpt.St_Length)
                    {
                        defpt.St_Length = length;
                        defpt.St_Extend = gap.center;
                        defpt.St_Height = gap.height;
                        defpt.LayerHeight = layerHeight;
                    }
                }
                else if (!isContainer && isContainer_End)
                {
                    // This local named ed hides the Editor property of the same name inside this
                    // branch.
                    var ed = en.GetDistance(defpt.End);
                    if (ed < defpt.Ed_Length)
                    {
                        defpt.Ed_Length = ed;
                        defpt.Ed_Extend = gap.center;
                        defpt.Ed_Height = gap.height;
                        // LayerHeight takes the layer height of whichever side was updated most
                        // recently, start or end.
                        defpt.LayerHeight = layerHeight;
                    }
                }
            }
        }
        [CommandMethod("DrawLine")]
        public void DrawLine()
        {
            Document doc = this.doc;
            // The lock is held only while the latest frame is read from the transfer channel and
            // is released right after.
            DocumentLock loc = doc.LockDocument();
            Transfer.Transfer transfer = IPC.GetInstance();
            object framestorageobj = transfer.GetData(Transfer.Result.Null);
            var latestFrame = framestorageobj as Transfer.DescribeData;
            loc.Dispose();

        }
        /// <summary>
        /// 获取终点
        /// </summary>
        #region [获取终点]
        [CommandMethod("GetEndPoint", CommandFlags.Session | CommandFlags.NoHistory)]
        public void GetEndPoint()
        {
                // Reads the frame the companion sent back; when it is not a DescribeData,
                // finlaresult stays null and null is returned at the end.
                Transfer.Transfer transfer = IPC.GetInstance();
                object storageobj = transfer.GetData(Transfer.Result.Null);
                var latestFrame = storageobj as Transfer.DescribeData;
                FinalResult finlaresult = null;
                if (latestFrame != null)
                {
                    //加载基本常数
                    SubClass.BasicCalc = latestFrame.Str_Other;
                    // Converts the drawing scale into the Check value: a scale of 100 gives 0.1.
                    SubClass.Check = latestFrame.Line.Scale / 1000.0;
                    // Box is only the starting value; DetectRoute replaces it with the type found
                    // at the end block's position.
                    SubClass.EndType = ConnectionType.Box;
                    PromptPointOptions ptions = new PromptPointOptions("\n请选择终点");
                    ptions.AllowNone = true;
                    PromptPointResult ppr = ed.GetPoint(ptions);
                    ObjectId boxid = BlockManager.CheckBlock(db, "CCZA配电箱图块");
                    Scale3d scale = new Scale3d(DefineAttribute.dfattr.BlockScale);
                    if (ppr.Status == PromptStatus.OK)
                    {
                        // The command is registered with the Session flag, so it runs outside any
                        // document context and the document is locked explicitly around the
                        // insertion.
                        Transaction trans = db.StartTransaction();
                        var dd = new Dictionary<string, string>();
                        dd.Add("标记", "终点");
                        DocumentLock loc = doc.LockDocument();
                        // End markers always get a fixed grey, while start markers use the
                        // configured block colour.
                        BlockReference block = BlockManager.InsertBlock(trans, db, boxid, ppr.Value, scale, dd, "CCZA配电箱专用图层", Color.FromRgb(128, 128, 128));
                        loc.Dispose();
                        // boxid now points to the new end block, which becomes the target that
                        // DetectConnection routes to.
                        boxid = block.Id;
                        ExMethod.Diss(trans);
                        finlaresult = EndRoute(latestFrame, boxid);
                    }
                }
                transfer.SetData(Transfer.Result.Handle, finlaresult);
        }
        #endregion

        /// <summary>
        /// The shortest route from the start box that frame.Obj_Other holds to the end object id
        /// (a picked point on it narrows a curve), drawn on the length layer; null when none.
        /// </summary>
        private FinalResult EndRoute(Transfer.DescribeData frame, ObjectId id, DBPoint dbpoint = null)
        {
            FinalResult finlaresult = null;
            string fail = "";
            // Obj_Other is expected to hold the SearchObject produced by GetStartPoint; fail is
            // filled by reference with the end object's handle string, not with an error text.
            List<DetectedResult> lastresult = DetectConnection(frame.Obj_Other as SearchObject, ref fail, id, frame.Line.Scale, frame.Dou_Other, dbpoint);
            if (lastresult != null && lastresult.Count > 0)
            {
                // Picks the shortest of all candidate routes before drawing it.
                DetectedResult minresult = JoinResult.getMinLengthResult(lastresult);
                // Keeps only the file name, so "D:\proj\f1.dwg" becomes "f1.dwg".
                var file = doc.Name.Split('\\').LastOrDefault();
                finlaresult = JoinResult.AppendEntity(minresult, "CCZA量取长度专用图层", frame.Line.Scale, file, DefineAttribute.colorattr.lineColor.GetColor());
                if (finlaresult != null)
                {
                    // The end object's handle is sent back in EndObj so the companion can refer
                    // to it.
                    finlaresult.EndObj = new SearchObject();
                    finlaresult.EndObj.handles = new List<string>();
                    finlaresult.EndObj.handles.Add(fail);
                }
                // Keeps every candidate and the end handle in static fields, so later commands
                // can reach them.
                SubClass.LastResults = lastresult;
                SubClass.LastEndHandle = fail;
            }
            return finlaresult;
        }

        /// <summary>
        /// 获取终线
        /// </summary>
        [CommandMethod("GetEndLine", CommandFlags.Session | CommandFlags.NoHistory)]
        public void GetEndLine()
        {
            // GetEndPoint's route, with its end a picked line instead of a new end box: the picked
            // point chooses the polyline segment the route ends at.
            Transfer.Transfer transfer = IPC.GetInstance();
            var latestFrame = transfer.GetData(Transfer.Result.Null) as Transfer.DescribeData;
            FinalResult finlaresult = null;
            if (latestFrame != null)
            {
                SubClass.BasicCalc = latestFrame.Str_Other;
                SubClass.Check = latestFrame.Line.Scale / 1000.0;
                PromptEntityResult per = ed.GetEntity("\n请选择终线");
                if (per.Status == PromptStatus.OK)
                {
                    finlaresult = EndRoute(latestFrame, per.ObjectId, new DBPoint(per.PickedPoint));
                }
            }
            transfer.SetData(Transfer.Result.Handle, finlaresult);
        }

        /// <summary>
        /// 补充识别
        /// </summary>
        [CommandMethod("AppendDetected")]
        public void AppendDetected()
        {
            // The program stages the layer and colour to draw on in Line. The picked line is
            // routed from every start box of its floor (FindClosefromAllBoxAndDoc), and the
            // shortest route is drawn on that layer and sent back as an AppendResult, or null.
            Transfer.Transfer transfer = IPC.GetInstance();
            var latestFrame = transfer.GetData(Transfer.Result.Null) as Transfer.DescribeData;
            AppendResult append = null;
            PromptEntityResult per = latestFrame == null ? null : ed.GetEntity("\n请选择补充线");
            if (per != null && per.Status == PromptStatus.OK)
            {
                // No formula is staged, so no kind of run is asked of the route.
                SubClass.BasicCalc = null;
                DetectedResult minresult = JoinResult.getMinLengthResult(FindClosefromAllBoxAndDoc(per.ObjectId, new DBPoint(per.PickedPoint)));
                if (minresult != null)
                {
                    DocumentLock loc = doc.LockDocument();
                    new LayerManeger().Checklayer(latestFrame.Line.Layer, latestFrame.Line.Color);
                    Color color = Color.FromRgb((byte)latestFrame.Line.Color[0], (byte)latestFrame.Line.Color[1], (byte)latestFrame.Line.Color[2]);
                    append = JoinResult.AppendEntity(minresult.BasicLayer, latestFrame.Line.Layer, db, latestFrame.Line.Scale, doc.Name.Split('\\').LastOrDefault(), color);
                    loc.Dispose();
                }
            }
            transfer.SetData(Transfer.Result.Handle, append);
        }

        /// <summary>
        /// 电缆沟数据
        /// </summary>
        [CommandMethod("SetGapData")]
        public void SetGapData()
        {
            // The program has drawn a trench polyline and stages its handle in Str_Other. It joins
            // the gaps of the floor that holds its start, as DwgData.AddLayerData reads the
            // trenches, and its new gaps are tested against the floor's trays. Nothing is sent
            // back.
            Transfer.Transfer transfer = IPC.GetInstance();
            var latestFrame = transfer.GetData(Transfer.Result.Null) as Transfer.DescribeData;
            var dwg = DwgCollection.Datas.Find(p => p.Guid == XDataHelp.GetDocTag(doc));
            if (latestFrame == null || dwg == null) return;
            using (Transaction trans = db.StartTransaction())
            {
                var pline = db.HandleToObj(latestFrame.Str_Other, true) as Polyline;
                var layer = pline == null ? null : dwg.Datas.Find(p => p.ContainsPoint(pline.StartPoint));
                if (layer != null)
                {
                    int first = layer.Gaps.Count;
                    DwgData.AddPolyline(pline, layer.Gaps);
                    DwgData.AddGapBorders(layer, first);
                }
            }
        }

        /// <summary>
        /// 绘制桥架
        /// </summary>
        [CommandMethod("PontJig")]
        public void DrawPont()
        {
            // The program stages the tray's layer and colour in Line, its label in Str_Other and
            // its width in millimetres (the first number of a size such as 200*100) in Dou_Other.
            // Two points give the tray's start edge, whose middle starts the route; PontJig then
            // takes a point a step and marks the boxes the route's vertices fall in. The tray goes
            // back as the jig's DBPontResult (-1 when no route was drawn).
            Transfer.Transfer transfer = IPC.GetInstance();
            var latestFrame = transfer.GetData(Transfer.Result.Null) as Transfer.DescribeData;
            if (latestFrame == null) return;
            DocumentLock loc = doc.LockDocument();
            new LayerManeger().Checklayer(latestFrame.Line.Layer, latestFrame.Line.Color);
            PromptPointResult beg = ed.GetPoint("\n请选择桥架起点");
            PromptPointResult end = beg.Status != PromptStatus.OK ? beg : ed.GetPoint(new PromptPointOptions("\n请选择桥架起点的另一侧") { BasePoint = beg.Value, UseBasePoint = true });
            var pont = new DBPontResult { HeightCount = new Dictionary<double, int>(), Height_Handles = new List<string>() };
            if (end.Status == PromptStatus.OK)
            {
                // The width goes into drawing units as lengths come out of them (Scale per metre);
                // it also sizes the square searched for boxes around each vertex.
                double width = latestFrame.Dou_Other * latestFrame.Line.Scale / 1000;
                Color color = Color.FromRgb((byte)latestFrame.Line.Color[0], (byte)latestFrame.Line.Color[1], (byte)latestFrame.Line.Color[2]);
                // The height marks are the 垂直 marks PutBlockAndLine inserts, at half the block scale.
                PontJig jig = new PontJig(db, ed, beg.Value, end.Value, width, width, pont, new Scale3d(DefineAttribute.dfattr.BlockScale * 0.5), BlockManager.CheckBlock(db, "CCZA垂直高度标记"), color, "");
                int counter = 0;
                jig.setPromptCounter(counter);
                // The sampler ends the jig on any answer that is not a point, Esc included, and
                // that ends the route; the step begun for the next point is taken back.
                while (ed.Drag(jig).Status == PromptStatus.OK)
                {
                    jig.setPromptCounter(++counter);
                }
                jig.RemoveLastVertices();
                if (jig.GetPoints().Count > 1)
                {
                    Polyline route = new Polyline { Layer = latestFrame.Line.Layer };
                    foreach (Point2d pt in jig.GetPoints())
                    {
                        route.AddVertexAt(route.NumberOfVertices, pt, 0, 0, 0);
                    }
                    BasicMethod.AddEntityToModelSpace(route, db);
                    // The outline is marked 桥架边界线, which DwgData's tray filter leaves out, so
                    // only the route counts as the tray.
                    Entity outline = jig.GetEntity();
                    outline.Layer = latestFrame.Line.Layer;
                    XDataHelp.CheckAppName(db, "桥架边界线");
                    "桥架边界线".SetXData(outline, route.Handle.ToString());
                    BasicMethod.AddEntityToModelSpace(outline, db);
                    double rotation;
                    DBText txt = new DBText { TextString = latestFrame.Str_Other ?? "", Height = DefineAttribute.dfattr.Height * 2.5, Layer = latestFrame.Line.Layer };
                    txt.Position = WMMath.GetInsertPoint(route.GetPoint3dAt(0), route.GetPoint3dAt(1), DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Offset, out rotation);
                    BasicMethod.AddEntityToModelSpace(txt, db);
                    var dwg = DwgCollection.Datas.Find(p => p.Guid == XDataHelp.GetDocTag(doc));
                    dwg?.Datas.Find(p => p.ContainsPoint(route.StartPoint))?.SetPontData(route);
                    // The route's length as lengths are measured; the height marks stay in the jig's counts.
                    pont.Result = (route.Length / DefineAttribute.dfattr.Scale).ToString("0.##");
                    pont.Handles = new List<string> { route.Handle.ToString(), outline.Handle.ToString(), txt.Handle.ToString() };
                    pont.DocumentName = doc.Name;
                    pont.DocTag = XDataHelp.GetDocTag(doc);
                    pont.state = DBResultState.Create;
                }
            }
            loc.Dispose();
            if (pont.Result == null) transfer.SetData((Transfer.Result)(-1), null);
            else transfer.SetData(Transfer.Result.Handle, pont);
        }

        /// <summary>
        /// 标点
        /// </summary>
        [CommandMethod("TestMark")]
        public void MarkPont()
        {
            if (DwgCollection.Datas == null)
            {
                doc.Editor.WriteMessage("数据集为空\n");
                return;
            }
            // The working database is switched to each loaded drawing in turn, so layer creation
            // and the transaction act on that drawing; the original is restored after the loop.
            var ord_db = HostApplicationServices.WorkingDatabase;
            foreach (var dwg in DwgCollection.Datas)
            {
                DocumentLock loc = dwg.Doc.LockDocument();
                HostApplicationServices.WorkingDatabase = dwg.Doc.Database;
                var trans = HostApplicationServices.WorkingDatabase.StartTransaction();
                Color color = Color.FromRgb(255, 127, 255);
                // 在当前文档加个test图层
                LayerManeger.AddMarkLaye(HostApplicationServices.WorkingDatabase);
                // 打开块表，进入模型空间
                var curDb = HostApplicationServices.WorkingDatabase;
                var bt = (BlockTable)trans.GetObject(curDb.BlockTableId, OpenMode.ForRead);
                var btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                // Labels every gap line, point line, pipe segment and block outline of every floor
                // region with its Guid, so the loaded data can be checked against the drawing.
                foreach (var dat in dwg.Datas)
                {
                    foreach (var line in dat.Gaps)
                    {
                        this.ShowTag(line, btr, trans, color);
                    }
                    foreach (var line in dat.Ponts)
                    {
                        this.ShowTag(line, btr, trans, color);
                    }
                    foreach (var pipe in dat.Pipes)
                    {
                        foreach (var pline in pipe.Pipes)
                        {
                            this.ShowTag(pline, btr, trans, color);
                        }
                    }
                    foreach (var ele in dat.Blocks)
                    {
                        this.ShowTag(ele, btr, trans, color);
                    }
                }
                ExMethod.Diss(trans);
                loc.Dispose();
            }
            HostApplicationServices.WorkingDatabase = ord_db;
        }
        /// <summary>
        /// 判断当前图元与所有配电箱的距离
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private List<DetectedResult> FindClosefromAllBoxAndDoc(ObjectId id, DBPoint dbpoint = null, Polyline copylinePoly = null)
        {
            // Only a curve produces results; for any other object the method returns null.
            var trans = db.StartTransaction();
            var dbobject = id.GetObject(OpenMode.ForRead);
            List<DetectedResult> results = null;
            //此段为移动前的操作
            if (dbobject is Curve)
            {
                Color color = null;
                string basiclayer = "";
                LineWeight lineweight;
                // GetDPline turns the curve, or the given point or polyline copy, into a DPline
                // and reports its colour, layer and lineweight, which GetResultWithCondition uses
                // as filter conditions.
                var line = LineHelp.GetDPline(dbobject, dbpoint, copylinePoly, out color, out basiclayer, out lineweight);
                results = GetResultWithCondition(line, color, basiclayer, lineweight);
            }
            ExMethod.Diss(trans);
            return results;
        }
        /// <summary>
        /// 检测起点与终点之间的路线
        /// </summary>
        /// <returns></returns>
        private List<DetectedResult> DetectConnection(SearchObject epdata, ref string fail, ObjectId id, double translateScale, double zoomScale, DBPoint dbpoint = null, Polyline copylinePoly = null)
        {
            // Returns before opening any transaction when there is no start data.
            if (epdata == null) return null;
            var guid = epdata.docGuid;
            List<DetectedResult> lastResult = null;
            var trans = db.StartTransaction();
            DBObject dbobject = id.GetObject(OpenMode.ForRead);
            DBObject envoledObj = null;
            double[] maxpt = null, minpt = null;
            List<ObjectId> objects = new List<ObjectId>();
            var startDwg = DwgCollection.Datas == null ? null : DwgCollection.Datas.Find(p => p.Guid == guid);
            Database startDb = startDwg != null ? startDwg.Doc.Database : db;
            Transaction startTrans = startDb == db ? null : startDb.TransactionManager.StartTransaction();
            try
            {
                // Stored handles are hexadecimal strings, so "1A3" parses to 419; the last entry
                // in handles is taken as the start marker.
                long startHandle = Convert.ToInt64(epdata.handles.LastOrDefault(), 16);
                Handle startHd = new Handle(startHandle);
                var startId = startDb.GetObjectId(false, startHd, 0);
                envoledObj = startId.GetObject(OpenMode.ForRead);
                try
                {
                    // Collects every BasicBlock handle that still exists. A parse failure stops
                    // the remaining entries but keeps the start object, because only the inner
                    // catch is reached.
                    foreach (var fel in epdata.BasicBlock)
                    {
                        long largeString = Convert.ToInt64(fel, 16);
                        Handle hd = new Handle(largeString);
                        var lastId = startDb.GetObjectId(false, hd, 0);
                        if (!lastId.IsErased)
                        {
                            objects.Add(lastId);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    LogServer.Server.Error(ex);
                }
            }
            catch (System.Exception ex)
            {
                LogServer.Server.Error(ex);
            }
            if (envoledObj != null && dbobject != null)
            {

                BlockReference block = envoledObj as BlockReference;
                // Derives minpt and maxpt from the collected ids and the start block's position;
                // these bounds are passed on only to the first leg of a route.
                BasicMethod.GetEntsBounding(objects.ToArray(), block.Position, out minpt, out maxpt);
                var vv = dbobject.Handle;
                var handle = vv.ToString();
                // fail receives the end object's handle, which GetEndPoint stores as
                // LastEndHandle.
                fail = handle;
                // An end block is routed as box to box; an end curve is first converted to a
                // DPline and routed through the other overload.
                if (dbobject is BlockReference)
                {
                    lastResult = DetectRoute(block, guid, dbobject as BlockReference, translateScale, zoomScale, minpt, maxpt);
                }
                else if (dbobject is Curve)
                {
                    //检测控制位置连接
                    Color color = null;
                    string basiclayer = "";
                    LineWeight lineweight;
                    var line = LineHelp.GetDPline(dbobject, dbpoint, copylinePoly, out color, out basiclayer, out lineweight);
                    lastResult = DetectRoute(block, guid, line, color, basiclayer, lineweight, translateScale, zoomScale, minpt, maxpt);
                }
            }
            if (startTrans != null) startTrans.Dispose();
            ExMethod.Diss(trans);
            return lastResult;
        }
        /// <summary>
        /// 检测起点配电箱与终点配电箱之间的路线
        /// </summary>
        /// <returns></returns>
        private List<DetectedResult> DetectRoute(BlockReference startBlock, string startGuid, BlockReference endBlock, double translateScale, double zoomScale, double[] pt1, double[] pt2, string[] names = null)
        {
            List<DetectedResult> results = new List<DetectedResult>();
            // Finds the start drawing's data by the guid saved at start time; the end guid comes
            // from the active document's tag. Without the start drawing's data there is nothing to
            // route, and null is returned.
            var st = DwgCollection.Datas.Find(p => p.Guid == startGuid);
            var endguid = XDataHelp.GetDocTag(doc);
            if (st == null || string.IsNullOrEmpty(endguid)) return null;
            /*********判断图元类型***********/
            SubClass.EndType = GetConnectType(endBlock.Position);
            var id = endBlock.Handle.ToString();
            // Equal guids mean both markers are in one drawing; otherwise the search spans two
            // drawings.
            if (startGuid == endguid)
            {
                //*****同一幅图内检索
                //找到起点所属图层
                var startlayer = st.Datas.Find(p => p.ContainsPoint(startBlock.Position));
                //找到终线所属图层
                var endlayer = st.Datas.Find(p => p.ContainsPoint(endBlock.Position));
                // A marker that no floor region contains cannot be routed, so the user is told and
                // null is returned.
                if (startlayer == null || endlayer == null)
                {
                    MessageBox.Show("起点图元或终点图元在楼层范围之外!");
                    return null;
                }

                // Detected receives new list instances rather than the region's own lists.
                List<DPline> startPonts = new List<DPline>();
                startPonts.AddRange(startlayer.Ponts);
                List<DPline> startGaps = new List<DPline>();
                startGaps.AddRange(startlayer.Gaps);
                List<GapBorder> startBorders = new List<GapBorder>();
                startBorders.AddRange(startlayer.Borders);
                // The two markers count as being in the same region only when Guid, Handle and
                // Name all match; a single search then yields one DetectedResult per route found.
                if (startlayer.Guid == endlayer.Guid && startlayer.Handle == endlayer.Handle && startlayer.Name == endlayer.Name)
                {
                    var result = Detected(startlayer, startPonts, startGaps, startlayer.Pipes, startBorders, startBlock, endBlock, false, startGuid, pt1, pt2);
                    foreach (var r in result)
                    {
                        var model = new DetectedResult(ConnectionType.Box, SubClass.EndType);
                        model.BasicLayer = r;
                        model.type = r.Type;
                        results.Add(model);
                    }
                }

                else
                {
                    //是否通过障碍物--存在两张图中跨区域电池箱内
                    if (startlayer.CrossBlocks == null || endlayer.CrossBlocks == null) return null;
                    // Copies for the second leg, kept separate from the lists used by the first
                    // leg.
                    List<DPline> startPonts2 = new List<DPline>();
                    startPonts2.AddRange(endlayer.Ponts);
                    List<DPline> startGaps2 = new List<DPline>();
                    startGaps2.AddRange(endlayer.Gaps);
                    List<GapBorder> startBorders2 = new List<GapBorder>();
                    startBorders2.AddRange(endlayer.Borders);
                    var basicCalc = SubClass.BasicCalc;
                    //寻找连接点
                    foreach (var firstblock in startlayer.CrossBlocks)
                    {
                        // Cross blocks in the two regions are paired by equal Tag; a cross block
                        // without a partner is skipped.
                        var secblock = endlayer.CrossBlocks.Find(x => x.Tag == firstblock.Tag);
                        if (secblock != null)
                        {
                            SubClass.BasicCalc = basicCalc;
                            string oricstr = null;
                            string normalone = null;
                            // Splits BasicCalc at "电井": "A电井B" gives "A" for the first leg and
                            // "电井B" for the second; without "电井", both parts are null.
                            if (!string.IsNullOrEmpty(SubClass.BasicCalc))
                            {
                                var letind = SubClass.BasicCalc.IndexOf("电井");
                                if (letind > -1)
                                {
                                    normalone = SubClass.BasicCalc.Substring(0, letind);
                                    oricstr = SubClass.BasicCalc.Substring(letind);
                                }
                            }
                            // BasicCalc is restored to its original text before each pair, so
                            // every pair splits the same text.
                            SubClass.BasicCalc = normalone;//起初预留
                            /***********查找距离OBJ最近的线，利用线端点距图元最小距离算法***********/
                            //到线图*********************************分离出主干线****************
                            var ffResult = Detected(startlayer, startPonts, startGaps, startlayer.Pipes, startBorders, startBlock, firstblock.block, true, startGuid, pt1, pt2);
                            SubClass.BasicCalc = oricstr;
                            // The second leg runs from the matched cross block to the end block
                            // with no bounds.
                            var sResult = Detected(endlayer, startPonts2, startGaps2, endlayer.Pipes, startBorders2, secblock.block, endBlock, true, startGuid, null, null);
                            // Every first-leg route is combined with every second-leg route, so 2
                            // and 3 routes give 6 results.
                            foreach (var fel in ffResult)
                            {
                                foreach (var sel in sResult)
                                {
                                    var model = new DetectedResult(ConnectionType.Box, SubClass.EndType);
                                    model.BasicLayer = fel;
                                    model.OtherLayers = new List<Result>();
                                    model.OtherLayers.Add(sel);
                                    results.Add(model);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //*****两图间检索
                //找到终点图所属图森
                var endfile = DwgCollection.Datas.Find(x => x.Guid == endguid);
                // Unlike the same-drawing case, a missing drawing or region returns null without a
                // message.
                if (endfile == null) return null;
                /***********查找距离OBJ最近的点***********/
                //到线图
                var startlayer = st.Datas.Find(x => x.ContainsPoint(startBlock.Position));
                var endlayer = endfile.Datas.Find(x => x.ContainsPoint(endBlock.Position));
                if (startlayer == null || endlayer == null) return null;
                List<DPline> startPonts = new List<DPline>();
                startPonts.AddRange(startlayer.Ponts);
                List<DPline> startGaps = new List<DPline>();
                startGaps.AddRange(startlayer.Gaps);
                List<GapBorder> startBorders = new List<GapBorder>();
                startBorders.AddRange(startlayer.Borders);
                List<DPline> st_Pipes = new List<DPline>();
                // Flattens each pipe group of the start region into single segments.
                foreach (var fel in startlayer.Pipes)
                {
                    st_Pipes.AddRange(fel.Pipes);
                }
                List<DPline> endPonts = new List<DPline>();
                endPonts.AddRange(endlayer.Ponts);
                List<DPline> endGaps = new List<DPline>();
                endGaps.AddRange(endlayer.Gaps);
                List<GapBorder> endBorders = new List<GapBorder>();
                endBorders.AddRange(endlayer.Borders);
                List<DPline> endPipe = new List<DPline>();
                foreach (var fel in endlayer.Pipes)
                {
                    endPipe.AddRange(fel.Pipes);
                }
                var basicCalc = SubClass.BasicCalc;
                //寻找连接点
                foreach (var firstblock in startlayer.CrossBlocks)
                {
                    var secblock = endlayer.CrossBlocks.Find(p => p.Tag == firstblock.Tag);
                    if (secblock != null)
                    {
                        SubClass.BasicCalc = basicCalc;
                        string oricstr = null;
                        string normalone = null;
                        if (!string.IsNullOrEmpty(SubClass.BasicCalc))
                        {
                            var letind = SubClass.BasicCalc.IndexOf("电井");
                            if (letind > -1)
                            {
                                normalone = SubClass.BasicCalc.Substring(0, letind);
                                oricstr = SubClass.BasicCalc.Substring(letind);
                            }
                        }
                        SubClass.BasicCalc = normalone;
                        var ffResult = Detected(startlayer, startPonts, startGaps, startlayer.Pipes, startBorders, startBlock, firstblock.block, true, startGuid, pt1, pt2);
                        SubClass.BasicCalc = oricstr;
                        // The second leg is searched with the end drawing's guid rather than the
                        // start guid.
                        var sResult = Detected(endlayer, endPonts, endGaps, endlayer.Pipes, endBorders, secblock.block, endBlock, true, endguid, null, null);
                        foreach (var fel in ffResult)
                        {
                            foreach (var sel in sResult)
                            {
                                var model = new DetectedResult(ConnectionType.Box, SubClass.EndType);
                                model.BasicLayer = fel;
                                model.OtherLayers = new List<Result>();
                                model.OtherLayers.Add(sel);
                                results.Add(model);
                            }
                        }
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// 获取其他的线
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<DPline> GetOtherLines(List<DPipe> list, Color color, string linelayer, string linetype, LineWeight lineweight)
        {
            List<DPline> lastPipes = new List<DPline>();
            IEnumerable<DPipe> dpipes = null;
            // Each enabled condition narrows the previous result, so with colour and layer enabled
            // only pipes matching both remain.
            if (SubClass.condition.Color_Conditon)
            {
                dpipes = list.Where(x => x.Color == color);
            }
            if (SubClass.condition.Layer_Condition)
            {
                dpipes = dpipes == null ? list.Where(x => x.Layer == linelayer) : dpipes.Where(x => x.Layer == linelayer);
            }
            if (SubClass.condition.LineType_Conditon)
            {
                dpipes = dpipes == null ? list.Where(x => x.Linetype == linetype) : dpipes.Where(x => x.Linetype == linetype);
            }
            if (SubClass.condition.LineWeight_Condition)
            {
                dpipes = dpipes == null ? list.Where(x => x.LineWeight == lineweight) : dpipes.Where(x => x.LineWeight == lineweight);
            }
            // When any condition is enabled, its result is returned even if empty; all pipes are
            // returned only when no condition is enabled.
            if (dpipes != null)
            {
                foreach (var pipe in dpipes)
                {
                    lastPipes.AddRange(pipe.Pipes);
                }
                return lastPipes;
            }
            foreach (var p in list)
            {
                lastPipes.AddRange(p.Pipes);
            }
            return lastPipes;
        }

        /// <summary>
        /// 迁移到所有文档（框选图元）
        /// </summary>
        [CommandMethod("AddEntToAllDoc", CommandFlags.Session)]
        public void AddEntToAllDoc()
        {
            // The Session flag lets this command make each open document active in turn.
            var documents = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            var enumerator = documents.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var d = (Document)enumerator.Current;
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = d;
                Line line3 = new Line(new Point3d(100, 100, 0), new Point3d(100, 200, 0));
                DocumentLock loc = d.LockDocument();
                var ed = d.Editor;
                var db = d.Database;
                var sres = ed.SelectAll();
                if (sres.Status == PromptStatus.OK)
                {
                    // Puts all objects of the document into the implied selection.
                    ed.SetImpliedSelection(sres.Value.GetObjectIds());
                }
                loc.Dispose();
            }
        }
#region [画线]
        /// <summary>
        /// 标记
        /// </summary>
        /// <param name="pline"></param>
        /// <param name="btr"></param>
        /// <param name="trans"></param>
        /// <param name="color"></param>
        private void ShowTag(DPline pline, BlockTableRecord btr, Transaction trans, Color color)
        {
            //处理线2，标记文本
            double[] list = new double[] { 0.0, 0.0, 0.0, 0.0 };
            // Packs the end points as x1, y1, x2, y2 for GetTextInsertPoint, which returns the
            // position in items 0 and 1 and the rotation in item 2.
            list[0] = pline.Pline.StartPoint.X;
            list[1] = pline.Pline.StartPoint.Y;
            list[2] = pline.Pline.EndPoint.X;
            list[3] = pline.Pline.EndPoint.Y;
            var pt = BasicMethod.GetTextInsertPoint(list, 100, 20, 0);
            DBText text = new DBText();
            // The label is the line's Guid, which ties the drawn text to the record in the loaded
            // data.
            text.TextString = pline.Guid.ToString();

            text.Position = new Point3d(pt[0], pt[1], 0.0);
            text.Rotation = pt[2];
            text.Color = color;
            text.Layer = "测试标记图层";
            text.Height = 50;
            // The text is appended to model space and registered with the transaction, which then
            // owns it.
            btr.AppendEntity(text);
            trans.AddNewlyCreatedDBObject(text, true);
        }
#endregion
    }
}
