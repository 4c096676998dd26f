/*
 * Answers requests from the companion through IPC.GetTransfer(): a command reads its input with
 * GetData(Result.HaveData) and replies with SetData. One group of commands draws, deletes or looks
 * up hand-measured pipe lines. Another registers flow-indicator blocks per layout in the shared
 * cache DwgCollection.Datas, which later commands find by document tag or Guid. A trace runs
 * CalcSelect, then GetDBLineByIndicator, then GetLine and GetBlock calling each other to grow a
 * WaterStruct tree from the indicator; each consumed segment moves from Data.Pipes to
 * Data.UsedPipes, so no segment is traced twice. GetResult then draws and labels that tree, and
 * DeleteIndicator hands the segments back and erases the generated marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using AutoCAD;
using Transfer;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace CADLocation
{
    public partial class WaterDetected
    {
        /// <summary>
        /// Each access reads the active document again, so after a command assigns
        /// MdiActiveDocument, every later use of doc, ed or db refers to the newly active drawing.
        /// </summary>
        public Document doc { get { return Application.DocumentManager.MdiActiveDocument; } }
        public Editor ed { get { return doc.Editor; } }
        public Database db { get { return doc.Database; } }

        /// <summary>
        /// Lets the user draw a polyline on the measuring layer and puts a text near its first
        /// segment. The reply is a DBResult holding both handles and the length divided by the
        /// drawing scale.
        /// </summary>
        [CommandMethod("MeasureWaterLength")]
        public void MeasureWaterLength()
        {
            Transfer.Transfer module = IPC.GetTransfer();
            // Whatever the companion passed becomes the label text, and the text is empty when
            // nothing was passed. The measured length goes only into the reply, not onto the
            // drawing.
            object data = module.GetData(Transfer.Result.HaveData);
            string str = "";
            if (data != null)
                str = data.ToString();
            LayerManeger manager = new LayerManeger();
            // Checklayer is called with the layer name and a gray RGB before DrawPolyline is asked
            // to draw on that same layer; the label below reuses the name.
            manager.Checklayer("CCZA喷淋识别专用图层", 128, 128, 128);
            // A null polyline, such as from cancelling the drawing, skips everything below, and
            // the reply then carries null.
            Polyline pline = BasicMethod.DrawPolyline("CCZA喷淋识别专用图层", false, doc);
            DBResult result = null;
            if (pline != null)
            {
                //缓存数据
                string linehandle = null, texthandle = null;
                Transaction trans = db.StartTransaction();
                using (trans)
                {
                    double rotation = 0;
                    // The label position is derived from the first two vertices with the
                    // configured scale and offset, so the polyline needs at least two vertices.
                    // The rotation output is computed alongside the point.
                    Point3d point = WMMath.GetInsertPoint(pline.GetPoint3dAt(0), pline.GetPoint3dAt(1), DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Offset, out rotation);
                    DBText txt = new DBText();
                    txt.TextString = str;
                    txt.Position = point;
                    // Label height is 2.5 times the configured text height, so a height of 100
                    // gives 250 drawing units.
                    txt.Height = DefineAttribute.dfattr.Height * 2.5;
                    txt.Layer = "CCZA喷淋识别专用图层";
                    BlockTableRecord record = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    record.AppendEntity(txt);
                    trans.AddNewlyCreatedDBObject(txt, true);
                    // The handle is read after AddNewlyCreatedDBObject, once the text belongs to
                    // the database, and the commit keeps the text.
                    texthandle = txt.Handle.ToString();
                    trans.Commit();
                }
                if (texthandle != null)
                {
                    //获得长度
                    string linelength = (pline.Length / DefineAttribute.dfattr.Scale).ToString("0.##");
                    linehandle = pline.Handle.ToString();
                    //获得文档标记
                    string doctag = XDataHelp.GetDocTag(doc);
                    // The reply lists the polyline handle first and the label handle second. It
                    // also carries state Create, the document tag and the document name, so the
                    // companion can find these objects again.
                    result = new DBResult()
                    {
                        DocTag = doctag,
                        DocumentName = doc.Name,
                        Handles = new List<string>() {
                            linehandle,texthandle
                        },
                        Result = linelength,
                        state = DBResultState.Create
                    };
                }
            }
            // The reply is sent on every path, and it is null when no polyline was drawn.
            module.SetData(Transfer.Result.CloudToAutoCAD_SE, result);
        }
          
        /// <summary>
        /// Lets the user pick lightweight polylines on the measuring layer and erases them. It
        /// replies with the document tag and the erased handles so the companion can drop its
        /// matching records. A cancelled pick replies null.
        /// </summary>
        [CommandMethod("DeleteSelectLine",CommandFlags.NoHistory)]
        public void DeleteSelectLine()
        {
            List<TypedValue> values = new List<TypedValue>();
            // Both filter entries must match, entity type LWPOLYLINE and the measuring layer name,
            // so other objects in the pick are ignored.
            values.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));//图元类型
            values.Add(new TypedValue((int)DxfCode.LayerName, "CCZA喷淋识别专用图层"));
            SelectionFilter filter = new SelectionFilter(values.ToArray());
            PromptSelectionResult result = ed.GetSelection(filter);
            object[] results = null;
            string doctag = XDataHelp.GetDocTag(doc);
            List<string> deathhandls = new List<string>();
            if(result.Status == PromptStatus.OK)
            {
                ObjectId[] ids = result.Value.GetObjectIds();
                Transaction trans = db.StartTransaction();
                using(trans)
                {
                   foreach(var id in ids)
                    {
                        DBObject obj = id.GetObject(OpenMode.ForWrite);
                        // The handle is taken before Erase, so the list reports exactly the
                        // objects removed here.
                        deathhandls.Add(obj.Handle.ToString());
                        obj.Erase(true);
                        obj.Dispose();
                    }
                    // One commit makes every erase in the loop take effect together.
                    trans.Commit();
                }
              results = new object[] { doctag, deathhandls };
            }
            Transfer.Transfer model = IPC.GetTransfer();
            model.SetData(Transfer.Result.CloudToAutoCAD_SE, results);
        }

        /// <summary>
        /// Uses the same pick filter as the delete command but changes nothing. Only the handle of
        /// a picked polyline is sent back with the document tag, or null when the pick is
        /// cancelled.
        /// </summary>
        [CommandMethod("FindSelectLine", CommandFlags.NoHistory)]
        public void FindSelectLine()
        {
            List<TypedValue> values = new List<TypedValue>();
            values.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));//图元类型
            values.Add(new TypedValue((int)DxfCode.LayerName, "CCZA喷淋识别专用图层"));
            SelectionFilter filter = new SelectionFilter(values.ToArray());
            PromptSelectionResult result = ed.GetSelection(filter);
            object[] results = null;
            string doctag = XDataHelp.GetDocTag(doc);
            string handle = null;
            if(result.Status == PromptStatus.OK)
            {
                ObjectId[] ids = result.Value.GetObjectIds();
                Transaction trans = db.StartTransaction();
                using (trans)
                {
                    // Only ids[0] is used, so when several polylines are picked the others are
                    // ignored. The transaction ends at the using block without Commit, since
                    // nothing was modified.
                    DBObject obj = ids[0].GetObject(OpenMode.ForWrite);
                    handle = obj.Handle.ToString();
                    obj.Dispose();
                    
                }
                results = new object[] { doctag, handle };
            }
            Transfer.Transfer model = IPC.GetTransfer();
            model.SetData(Transfer.Result.CloudToAutoCAD_SE, results);
        }

        /// <summary>
        /// Takes a list of WResult. For each one whose Guid names a cached drawing, it returns
        /// every segment the trace had claimed to the free pipe lists, then erases the traced
        /// polylines, labels and fitting blocks. Any other input is ignored, and no reply is sent.
        /// </summary>
        [CommandMethod("DeleteIndicator")]
        public void DeleteIndicator()
        {
            Transfer.Transfer module = IPC.GetTransfer();
            object data = module.GetData(Transfer.Result.HaveData);
            if (data == null)
                return;
            if (data is List<WResult>)
            {
                List<WResult> mods = data as List<WResult>;
                // The current working database and active document are saved here, so the user
                // ends up on the starting drawing after the loop has switched between drawings.
                Database dtemp = HostApplicationServices.WorkingDatabase;
                Document doctemp = Application.DocumentManager.MdiActiveDocument;
                if (mods != null)
                {
                   foreach(var mod in mods)
                    {
                        DwgData dt = DwgCollection.Datas.Find(e => {
                           return e.Guid == mod.Guid;
                        });
                        // A result for a drawing that is not in the cache is skipped.
                        if (dt == null)
                            continue;
                        // Both are switched because RemovePUGroups opens its transaction on
                        // WorkingDatabase but resolves handles through db, which follows
                        // MdiActiveDocument. The two must name the same drawing.
                        Application.DocumentManager.MdiActiveDocument = dt.Doc;
                        HostApplicationServices.WorkingDatabase = dt.Doc.Database;
                        // The target drawing may differ from the one the command started in, so it
                        // is locked for the edits and unlocked right after RemovePUGroups.
                        DocumentLock docLock= dt.Doc.LockDocument();
                        foreach(var item in dt.Datas)
                        {
                            if (item.UsedPipes != null)
                            {

                                foreach (var pipe in item.UsedPipes)
                                {
                                    // Segment groups are matched on layer, color, linetype and
                                    // lineweight together. A used group with no free counterpart
                                    // gets a new free group with the same four values.
                                    var pperpipe = item.Pipes.Find(e => {
                                        return e.Layer == pipe.Layer && e.Color == pipe.Color && e.Linetype == pipe.Linetype && e.LineWeight == pipe.LineWeight;
                                    });
                                    if (pperpipe == null)
                                    {
                                        pperpipe = new DPipe(pipe.Layer, pipe.Color, pipe.Linetype, pipe.LineWeight);
                                        item.Pipes.Add(pperpipe);
                                    }
                                    // AddRange followed by Clear keeps each segment in exactly one
                                    // list. A used group holding 3 segments and a free group
                                    // holding 5 leave 8 free and 0 used, and the emptied used
                                    // group stays in UsedPipes.
                                    pperpipe.Pipes.AddRange(pipe.Pipes);
                                    pipe.Pipes.Clear();
                                }
                            }
                        }
                        RemovePUGroups(mod);
                        docLock.Dispose();
                    }
                }
                HostApplicationServices.WorkingDatabase = dtemp;
                Application.DocumentManager.MdiActiveDocument = doctemp;
            }
        }

        /// <summary>
        /// Gathers the handles of every traced polyline, its diameter label and every fitting block
        /// under all indicators of the result, then erases those still present in one transaction.
        /// An error while gathering is printed and saved, and the handles gathered up to that point
        /// are still erased.
        /// </summary>
        void RemovePUGroups(WResult _wresult)
        {
            List<string> hands = new List<string>();
            try
            {
                foreach (var layer in _wresult.Layers)
                {
                    foreach (var windicator in layer.windicators)
                    {
                        // Lines and Fits stay null for an indicator whose trace or fitting count
                        // was never produced, so both are tested.
                        if (windicator.Lines != null)
                        {
                            foreach (var item in windicator.Lines)
                            {
                                // Lines is keyed by the detected diameter mark, and each bucket
                                // splits its lines by how the nearby annotation compared. All
                                // three lists are erased the same way, two handles per line.
                                foreach (var line in item.Value.Lines_DiffMark)
                                {
                                    hands.Add(line.Handle);
                                    hands.Add(line.DetectedMarkHandle);
                                }
                                foreach (var line in item.Value.Lines_NullMark)
                                {
                                    hands.Add(line.Handle);
                                    hands.Add(line.DetectedMarkHandle);
                                }
                                foreach (var line in item.Value.Lines_SameMark)
                                {
                                    hands.Add(line.Handle);
                                    hands.Add(line.DetectedMarkHandle);
                                }
                            }
                        }
                        if(windicator.Fits != null)
                        {
                            foreach (var info in windicator.Fits)
                            {
                                hands.AddRange(info.Handles);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                ed.WriteMessage(e.Message + "\n");
                ExMethod.SaveException(e);
            }
            // The transaction is opened on WorkingDatabase while GetObjectId below uses db. The
            // caller switches both to the same drawing first.
            using (Transaction trans = HostApplicationServices.WorkingDatabase.StartTransaction())
            {
                foreach (var item in hands)
                {
                    try
                    {
                        // Handles are stored as hexadecimal strings, so "2A3F" parses to 10815. A
                        // string that fails to parse, or a handle that cannot be resolved, throws;
                        // the per-item catch lets the remaining handles still be processed.
                        long val = Convert.ToInt64(item, 16);
                        Handle hand = new Handle(val);
                        ObjectId id = db.GetObjectId(false, hand, 0);
                        // Objects already erased are skipped. This also covers a handle listed
                        // twice, because the first Erase in this transaction marks it erased.
                        if (id.IsErased)
                            continue;
                        var obj = id.GetObject(OpenMode.ForWrite);
                        obj.Erase(true);
                    }
                    catch(System.Exception e)
                    {
                        e.Data.Remove(e.Data.Count - 1);
                    }
                }
                // All erasures are committed together after the loop.
                trans.Commit();
            }
        }

        /// <summary>
        /// 替换指定图块
        /// </summary>
        [CommandMethod("ReplaceSpecific")]
        public void ReplaceSpecific()
        {
            // For each WResult whose Guid names a cached drawing, that drawing is made active and
            // locked. Every label of a line in Lines_DiffMark is then rewritten to the annotation
            // text found beside that pipe. The drawing the command started in is made active again
            // afterwards. The updated results are sent back, or null when the input is not a
            // List<WResult>.
            List<WResult> results = null;
            Transfer.Transfer module = IPC.GetTransfer();
            object data = module.GetData(Transfer.Result.HaveData);
            if (data is List<WResult>)
            {
                results = data as List<WResult>;
                if (results != null)
                {
                    // As in DeleteIndicator, the user ends up on the starting drawing.
                    Database dtemp = HostApplicationServices.WorkingDatabase;
                    Document doctemp = Application.DocumentManager.MdiActiveDocument;
                    foreach (var result in results)
                    {
                        DwgData dt = DwgCollection.Datas.Find(e => e.Guid == result.Guid);
                        if (dt != null)
                        {
                            Application.DocumentManager.MdiActiveDocument = dt.Doc;
                            HostApplicationServices.WorkingDatabase = Application.DocumentManager.MdiActiveDocument.Database;
                            // The target drawing may differ from the one the command started in,
                            // so it is locked for the edits.
                            using (DocumentLock docLock = dt.Doc.LockDocument())
                            using (Transaction trans = HostApplicationServices.WorkingDatabase.StartTransaction())
                            {
                                foreach (var layer in result.Layers)
                                {
                                    var windicators = layer.windicators;
                                    foreach (var windicator in windicators)
                                    {
                                        foreach (var item in windicator.Lines)
                                        {
                                            foreach (var line in item.Value.Lines_DiffMark)
                                            {
                                                // HandleToObj returns null for a handle it cannot
                                                // resolve. A returned object is upgraded to write
                                                // before its text is changed.
                                                var obj = ExMethod.HandleToObj(HostApplicationServices.WorkingDatabase, line.DetectedMarkHandle, true);
                                                if (obj != null)
                                                {
                                                    obj.UpgradeOpen();
                                                    var detected = obj as DBText;
                                                    if (detected != null)
                                                    {
                                                        string speStr = line.SpeMark;
                                                        detected.TextString = speStr;
                                                        // Only a DBText is downgraded again after the
                                                        // change; the transaction commit applies it.
                                                        obj.DowngradeOpen();
                                                    }
                                                    // The stored mark follows the annotation whenever
                                                    // the object was found, even if that object is not a
                                                    // DBText. The line stays in Lines_DiffMark.
                                                    line.DetectedMark = line.SpeMark;

                                                }
                                            }
                                        }
                                    }
                                }
                                trans.Commit();
                            }
                        }
                    }
                    HostApplicationServices.WorkingDatabase = dtemp;
                    Application.DocumentManager.MdiActiveDocument = doctemp;
                }
            }
            module.SetData(Transfer.Result.CloudToAutoCAD_SE, results);
        }

        /// <summary>
        /// 管件统计: takes object[]{List&lt;WResult&gt;, WaterRule}. As ReplaceSpecific, each result
        /// whose Guid names a cached drawing works on that drawing, locked, and the starting drawing
        /// is made active again afterwards: CreateFittings counts every indicator's fittings anew
        /// and inserts a block for each. The results go back, or null when the input lacks either
        /// part.
        /// </summary>
        [CommandMethod("GetFittings")]
        public void GetFittings()
        {
            List<WResult> results = null;
            Transfer.Transfer module = IPC.GetTransfer();
            object[] data = module.GetData(Transfer.Result.HaveData) as object[];
            Transfer.WaterRule rule = data?[1] as Transfer.WaterRule;
            if (rule != null && data[0] is List<WResult>)
            {
                results = data[0] as List<WResult>;
                Database dtemp = HostApplicationServices.WorkingDatabase;
                Document doctemp = Application.DocumentManager.MdiActiveDocument;
                foreach (var result in results)
                {
                    DwgData dt = DwgCollection.Datas.Find(e => e.Guid == result.Guid);
                    if (dt == null)
                        continue;
                    Application.DocumentManager.MdiActiveDocument = dt.Doc;
                    HostApplicationServices.WorkingDatabase = dt.Doc.Database;
                    DocumentLock docLock = dt.Doc.LockDocument();
                    // The fittings are drawn with the sprinkler marker block on the sprinkler layer.
                    ObjectId spId = BlockManager.CheckBlock(db, "喷淋管测试用图块");
                    using (Transaction trans = db.StartTransaction())
                    {
                        BlockTableRecord btr = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                        foreach (var windicator in result.Layers.SelectMany(e => e.windicators))
                        {
                            CreateFittings(windicator, rule, trans, btr, spId, "CCZA喷淋识别专用图层", new Scale3d(DefineAttribute.dfattr.BlockScale), DefineAttribute.colorattr.dblockColor.GetColor());
                        }
                        trans.Commit();
                    }
                    docLock.Dispose();
                }
                HostApplicationServices.WorkingDatabase = dtemp;
                Application.DocumentManager.MdiActiveDocument = doctemp;
            }
            module.SetData(Transfer.Result.CloudToAutoCAD_SE, results);
        }

        /// <summary>
        /// Recounts the fittings of one indicator. The lines of all diameter buckets are pooled,
        /// Fits is replaced by a new list that CreateFitting fills, and every fitting name then
        /// gets a prefix chosen from the sizes in its Specific.
        /// </summary>
        void CreateFittings(WIndicator windicator, Transfer.WaterRule rule, Transaction txnTemp, BlockTableRecord btrTemp, ObjectId spId, string handle, Scale3d _scale3d, Color color)
        {
            List<WLine> lines = new List<WLine>();
            foreach (var item in windicator.Lines)
            {
                lines.AddRange(item.Value.Lines_DiffMark);
                lines.AddRange(item.Value.Lines_NullMark);
                lines.AddRange(item.Value.Lines_SameMark);
            }
            // Fits starts empty on each call, so earlier counts for this indicator are discarded
            // rather than added to.
            windicator.Fits = new List<Fitting>();
            CreateFitting(windicator.Points, lines, rule, windicator.Fits, txnTemp, btrTemp, spId, handle, _scale3d, color);
            if (windicator.Fits != null)
            {
                foreach (var fit in windicator.Fits)
                {
                    bool big = false, small = false;
                    // Specific is split on '*', and each part loses its first two characters
                    // before parsing, so "DN100*DN25*DN25" gives 100, 25 and 25. Empty parts, such
                    // as after a trailing '*', are skipped.
                    string[] specifics = fit.Specific.Split('*');
                    foreach (var specific in specifics)
                    {
                        if (!string.IsNullOrEmpty(specific))
                        {
                            double size = double.Parse(specific.Remove(0, 2));
                            // A size counts as big only when it is strictly above
                            // rule.selectchange; a size equal to it counts as small.
                            if (size > rule.selectchange)
                                big = true;
                            else
                                small = true;
                        }
                    }
                    // With selectchange 50, "DN100*DN25*DN25" has both big and small sizes and
                    // takes the third prefix. "DN65*DN80" has only big sizes and takes the first,
                    // and "DN25*DN25" has only small ones and takes the second. A Specific with no
                    // usable part also falls to the third.
                    if (big && !small)
                        fit.Name = fit.Name.Insert(0, "沟槽");
                    else if (small && !big)
                        fit.Name = fit.Name.Insert(0, "玛钢");
                    else
                        fit.Name = fit.Name.Insert(0, "机械");
                }
            }
        }

        /// <summary>
        /// Starts the walk at the root: each labelled child segment is walked as the segment
        /// entering its child; the root itself gets no fitting.
        /// </summary>
        void CreateFitting(WaterStruct wstr, List<WLine> diffMarksLines, Transfer.WaterRule rule, List<Fitting> fits, Transaction txnTemp, BlockTableRecord btrTemp, ObjectId spId, string handle, Scale3d _scale3d, Color color)
        {
            foreach (var son in wstr.Sons)
            {
                WLine line = diffMarksLines.Find(e => e.StartGuid == wstr.Guid && e.EndGuid == son.Guid);
                if (line == null)
                    continue;
                diffMarksLines.Remove(line);
                CreateFitting(new BasicGroup(wstr.Point, son.Point, line.Length, line.DetectedMark, line.Handle), son, diffMarksLines, rule, fits, txnTemp, btrTemp, spId, handle, _scale3d, color);
            }
        }

        /// <summary>
        /// DN size to count limit: the first, second or third level of the rule as its selectLevel
        /// says (1, 2 or 3; any other value takes the second).
        /// </summary>
        public Dictionary<int, double> GetRule(Transfer.WaterRule rule)
        {
            switch (rule.selectLevel)
            {
                case 1: return rule.firstlevel;
                case 3: return rule.thirdlevel;
                default: return rule.secondlevel;
            }
        }

        /// <summary>
        /// After two sides were traced from one indicator: the segments the kept side consumed
        /// join pipedata, and those of the dropped side return to their groups in _pipes.
        /// </summary>
        void UpdateUsePipe(List<DPipe> _pipes, List<DPipe> pipedata, List<DPipe> used, List<DPipe> unused)
        {
            MovePipes(used, pipedata);
            MovePipes(unused, _pipes);
        }

        static void MovePipes(List<DPipe> from, List<DPipe> to)
        {
            foreach (var pipe in from)
            {
                var group = to.Find(e => e.Layer == pipe.Layer && e.Color == pipe.Color && e.Linetype == pipe.Linetype && e.LineWeight == pipe.LineWeight);
                if (group == null)
                {
                    group = new DPipe(pipe.Layer, pipe.Color, pipe.Linetype, pipe.LineWeight);
                    to.Add(group);
                }
                group.Pipes.AddRange(pipe.Pipes);
            }
        }

        /// <summary>
        /// Walks the WaterStruct tree depth first, where basic is the segment entering wstr. It
        /// records couplings on long segments, recurses into each child segment, and then
        /// classifies wstr from the number and sizes of its child segments. One block is inserted
        /// at the node, and its handle goes to the Fitting with the same Index, Name and Specific,
        /// so a Fitting's handle count is its quantity.
        /// </summary>
        void CreateFitting(BasicGroup basic, WaterStruct wstr, List<WLine> diffMarksLines, Transfer.WaterRule rule, List<Fitting> fits, Transaction txnTemp, BlockTableRecord btrTemp, ObjectId spId, string handle, Scale3d _scale3d, Color color)
        {
            // index stays 0 for a node that none of the branches below classify. Such nodes also
            // end with an empty Specific and get no block.
            var index = 0;
            // A segment longer than rule.lengthchange gets one coupling block at the midpoint of
            // Point and RefPoint, so Point (10,0) and RefPoint (0,0) put it at (5,0,0). dev is
            // only tested for being positive, so there is one block per such segment whatever its
            // length.
            if(basic.Length > rule.lengthchange)
            {
                int dev = (int)Math.Ceiling(basic.Length / 6);
                if (dev > 0)
                {

                    // All couplings of one diameter share the Fitting with Index 0, the coupling
                    // name, and that diameter as Specific.
                    var fit = fits.Find(e =>
                    {
                        return e.Index == 0 && e.Name == "管件--直接" && e.Specific == basic.Spe;
                    });
                    if (fit == null)
                    {
                        fit = new Fitting("管件--直接", basic.Spe, index);
                        fits.Add(fit);
                    }
                    var blockRefT = BlockManager.InsertBlock(txnTemp, btrTemp, spId, new Point3d((basic.Point[0] + basic.RefPoint[0]) / 2, (basic.Point[1] + basic.RefPoint[1]) / 2, 0), _scale3d, handle, color);
                    fit.Handles.Add(blockRefT.Handle.ToString());
                }
            }
            // A node whose Sons is null returns before classification and gets no fitting. An
            // empty Sons list continues with zero child segments.
            if (wstr.Sons == null)
                return;
            List<BasicGroup> basics = new List<BasicGroup>();
            foreach (var son in wstr.Sons)
            {
                // A child counts only if a line runs from this node's Guid to the child's Guid,
                // and that line is then removed from the pool so it is matched once. Children
                // without such a line, such as edges too short to have been labelled, are skipped
                // together with their subtrees.
                WLine line = diffMarksLines.Find(e => {
                    return e.StartGuid == wstr.Guid && e.EndGuid == son.Guid;
                });
                if (line == null)
                    continue;
                diffMarksLines.Remove(line);
                // The child segment takes its diameter from DetectedMark. Recursion runs inside
                // this loop, and classification only after it, so basics holds every labelled
                // child segment when the branch logic below runs.
                BasicGroup sonbasic = new BasicGroup(wstr.Point, son.Point, line.Length, line.DetectedMark, line.Handle);
                basics.Add(sonbasic);
                CreateFitting(sonbasic, son, diffMarksLines, rule, fits, txnTemp, btrTemp, spId, handle, _scale3d, color);
            }
            string name = "管件--", specific = "";
            //判断分支细节
            if (wstr.Handle != null)
            {
                // No child segment means an elbow. An entering DN25 gives index 1 with
                // "DN25*DN25", and an entering DN32 gives index 2 with "DN32*DN25".
                if (basics.Count == 0)
                {
                    if (basic.Spe == "DN25")
                    {
                        index = 1;
                        name += "角弯";
                        specific = "DN25*DN25";
                    }
                    else
                    {
                        index = 2;
                        name += "异径角弯";
                        specific = basic.Spe + "*DN25";
                    }
                }
                else if (basics.Count == 1)
                {
                    // One child segment of equal size gives index 3 "DN25*DN25*DN25" when both are
                    // DN25, otherwise index 4 such as "DN50*DN50*DN25". DN25 entering a DN40 child
                    // gives index 4 "DN40*DN25*DN25". DN50 entering a DN25 child gives index 4
                    // "DN50*DN25*DN25". DN50 entering a DN40 child gives index 5 "DN50*DN40*DN25".
                    if (basics[0].Spe == basic.Spe)
                    {
                        if (basic.Spe == "DN25")
                        {
                            index = 3;
                            name += "正三通";
                            specific = "DN25*DN25*DN25";
                        }
                        else
                        {
                            index = 4;
                            name += "侧大三通";
                            specific = basic.Spe + "*" + basic.Spe + "*DN25";
                        }
                    }
                    else if (basic.Spe == "DN25" && basics[0].Spe != "DN25")
                    {
                        index = 4;
                        name += "侧大三通";
                        specific = basics[0].Spe + "*DN25*DN25";
                    }
                    else if (basic.Spe != "DN25" && basics[0].Spe == "DN25")
                    {
                        index = 4;
                        name += "侧大三通";
                        specific = basic.Spe + "*DN25*DN25";
                    }
                    else
                    {
                        index = 5;
                        name += "异径三通";
                        specific = basic.Spe + "*" + basics[0].Spe + "*DN25";
                    }
                }
                else if (basics.Count == 2)
                {
                    // Two and three child segments share index 7. Specific lists the entering
                    // size, then each child size in order, then DN25.
                    index = 7;
                    name += "立体四通";
                    specific = basic.Spe + "*" + basics[0].Spe + "*" + basics[1].Spe + "*DN25";
                }
                else if (basics.Count == 3)
                {
                    index = 7;
                    name += "立体四通";
                    specific = basic.Spe + "*" + basics[0].Spe + "*" + basics[1].Spe + "*" + basics[2].Spe + "*DN25";
                }
            }
            else
            {
                // Without a Handle and with one child, the cross product of the entering direction
                // and the child end, scaled by twice the child's length, decides between a turn
                // and a straight run. Values outside the window from -0.1 to 0.01 count as a turn.
                if (basics.Count == 1)
                {
                    double val = WMMath.CrossProduct(basic.RefPoint, basic.Point, basics[0].RefPoint) / (basics[0].Length * 2);
                    if (val < -0.1 || val > 0.01)
                    {
                        // A turn with equal sizes is index 1 and with different sizes index 2.
                        // Both build Specific from the entering size twice, for example
                        // "DN50*DN50".
                        if (basic.Spe == basics[0].Spe)
                        {
                            index = 1;
                            name += "角弯";
                            specific = basic.Spe + "*" + basic.Spe;
                        }
                        else
                        {
                            index = 2;
                            name += "异径角弯";
                            specific = basic.Spe + "*" + basic.Spe;
                        }
                    }
                    else
                    {
                        // A straight run of one size leaves Specific empty, so no fitting is
                        // recorded. A size change is index 10, again with the entering size twice
                        // as Specific.
                        if (basic.Spe != basics[0].Spe)
                        {
                            index = 10;
                            name += "大小头";
                            specific = basic.Spe + "*" + basic.Spe;
                        }
                    }
                }
                else if (basics.Count == 2)
                {
                    // For two child segments, both equal to each other and to the entering size
                    // give index 3, and children equal but entering size different give index 4.
                    // When the children differ, an entering size matching one of them gives 4 and
                    // matching neither gives 5. DN65 entering DN50 and DN40 gives index 5
                    // "DN65*DN50*DN40".
                    if (basics[0].Spe == basics[1].Spe)
                    {
                        if (basic.Spe == basics[0].Spe)
                        {
                            index = 3;
                            name += "正三通";
                        }
                        else
                        {
                            index = 4;
                            name += "侧大三通";
                        }
                    }
                    else
                    {
                        if (basic.Spe == basics[0].Spe || basic.Spe == basics[1].Spe)
                        {
                            index = 4;
                            name += "侧大三通";
                        }
                        else
                        {
                            index = 5;
                            name += "异径三通";
                        }
                    }
                    specific = basic.Spe + "*" + basics[0].Spe + "*" + basics[1].Spe;
                }
                else if (basics.Count == 3)
                {
                    // For three child segments, all four sizes equal give index 6 and all four
                    // pairwise different give index 9. Any other mix gives index 8.
                    if (basics[0].Spe == basics[1].Spe && basics[0].Spe == basics[2].Spe && basics[0].Spe == basic.Spe)
                    {
                        name += "正四通";
                        index = 6;
                    }
                    else if (basics[0].Spe != basic.Spe && basics[1].Spe != basic.Spe && basics[2].Spe != basic.Spe && basics[1].Spe != basics[2].Spe && basics[0].Spe != basics[1].Spe && basics[0].Spe != basics[2].Spe)
                    {
                        name += "异径四通";
                        index = 9;
                    }
                    else
                    {
                        name += "侧大四通";
                        index = 8;
                    }
                    specific = basic.Spe + "*" + basics[0].Spe + "*" + basics[1].Spe + "*" + basics[2].Spe;
                }
            }
            // name always starts with the common prefix, so this check is decided by Specific.
            // Nodes with more than three child segments, nodes with none and no Handle, and
            // straight same-size runs are skipped here.
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(specific))
            {
                Fitting fit = fits.Find(e =>
                {
                    return e.Index == index && e.Name == name && e.Specific == specific;
                });
                if (fit == null)
                {
                    fit = new Fitting(name, specific, index);
                    fits.Add(fit);
                }
                // The node block goes at wstr.Point with the caller's scale, color and block
                // handle, and its handle adds one to this fitting's quantity.
                BlockReference block = BlockManager.InsertBlock(txnTemp, btrTemp, spId, wstr.Point.ToP3d(), _scale3d, handle, color);
                fit.Handles.Add(block.Handle.ToString());
            }
        }

        /// <summary>
        /// Finds the flow-indicator blocks of every layout with Help.Calc and registers them in
        /// each layout's cached Data. It preselects them in the editor and replies with one
        /// ResultLayer per layout listing their handles. The drawing must already be in
        /// DwgCollection.Datas under its document tag, because the lookup result is used without a
        /// null test.
        /// </summary>
        [CommandMethod("MarkIndicator")]
        public void MarkIndicator()
        {
            //锁文档
            DocumentLock doclock = doc.LockDocument(); 
            AcadApplication acadApp = Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication as AcadApplication;
            int[] colorRGB = new int[]{
                128,128,128
            };
            //图层名称
            string layerName = "CCZAIndicator";
            LayerManeger manager = new LayerManeger();
            manager.Checklayer(layerName, colorRGB[0], colorRGB[1], colorRGB[2]);
            
            var tag = XDataHelp.GetDocTag(doc);
            DwgData cloudleole = DwgCollection.Datas.Find(e => {
                return e.Guid == tag;
            });
            // DRAWORDERCTL is read through COM, forced to 0 while Help.Calc runs, and then set
            // back to the value read. When reading yields null, both writes are skipped.
            object var=acadApp.ActiveDocument.GetVariable("draworderctl");
            if (var != null)
            {
                acadApp.ActiveDocument.SetVariable("draworderctl", 0);
            }
            var layers = Help.Calc(colorRGB, layerName);
            if (var != null)
            {
                acadApp.ActiveDocument.SetVariable("draworderctl", var);
            }
            //存储标记的块ID，用于高亮
            List<ResultLayer> resultlayers = new List<ResultLayer>();
            var insertIds = new List<ObjectId>();
            if (layers != null && layers.Count > 0)
            {
                Transaction trans = db.StartTransaction();
                using(trans)
                {
                    //解析所有布局中水流指示器数据
                    foreach (var layer in layers)
                    {
                        //判定有没有添加到文档列表
                        var data = cloudleole.Datas.Find(e => {
                            return e.Guid == layer.Guid && e.Handle == layer.Handle && e.Name == layer.Name;
                        });
                        // A layout's Data is reused only when Guid, Handle and Name all match.
                        // Otherwise a new Data is built from the layout and cached, so repeated
                        // runs keep working on the same Data and its pipe lists.
                        if (data == null)
                        {
                            data = new Data(layer);
                            cloudleole.Datas.Add(data);
                        }
                        ResultLayer resultlayer = null;
                        // The layout that is the drawing's empty layer, or that carries the
                        // drawing's own name, is reported under a name built from the file name
                        // plus a fixed suffix. For "proj\plan.dwg" the name is cut at its last
                        // backslash to "\plan.dwg" and loses the extension, giving "\plan" before
                        // the suffix. Other layouts keep their own name.
                        if (layer.Name == cloudleole.EmptyLayer || layer.Name == cloudleole.name)
                        {
                            string name = cloudleole.name;
                            int indexoflast = name.LastIndexOf("\\");
                            if(indexoflast>-1)
                            {
                                name = name.Substring(indexoflast, name.Length - indexoflast);
                            }
                            resultlayer = new ResultLayer(cloudleole.name, cloudleole.Guid, name.Replace(".dwg", "").Replace(".DWG", "") + "图纸空间", "");
                            
                        }
                        else
                        {
                            resultlayer = new ResultLayer(cloudleole.name, cloudleole.Guid, layer.Name, "");
                        }
                        resultlayers.Add(resultlayer);
                        //记录块
                        List<BlockReference> newbrefs = new List<BlockReference>();
                        // Every id from Help.Calc is read as a BlockReference. Its id feeds the
                        // preselection, its handle goes into the reply, and the reference itself
                        // goes to AddIndicators.
                        foreach (var id in layer.Ids)
                        {
                            var objSE = id.GetObject(OpenMode.ForRead);
                            BlockReference brefSE = objSE as BlockReference;
                            insertIds.Add(brefSE.Id);
                            resultlayer.Handles.Add(brefSE.Handle.ToString());
                            newbrefs.Add(brefSE);
                        }
                        // AddIndicators receives the new references, null as its second argument,
                        // and the configured scale and precision.
                        data.AddIndicators(newbrefs, null,
                            DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Precision);
                    }
                }
            }
            // When more objects are preselected than GRIPOBJLIMIT allows, grips are suppressed, so
            // the limit is raised to one above the count. For example, 150 indicators with a limit
            // of 100 set it to 151.
            var val1 = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("GRIPOBJLIMIT");
            if (val1 != null && (short)val1 < insertIds.Count)
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("GRIPOBJLIMIT", (short)(insertIds.Count + 1));
            }
            //添加CAD端选择高亮水流指示器
            ed.SetImpliedSelection(insertIds.ToArray());
            //解锁文档
            doclock.Dispose();
            // The reply is sent after the lock is released, and it holds an empty list when
            // Help.Calc found nothing.
            Transfer.Transfer module = IPC.GetTransfer();
            module.SetData(Transfer.Result.CloudToAutoCAD_SE, resultlayers); //回传图纸布局中的数据
        }

        /// <summary>
        /// Receives a dictionary from drawing Guid to hexadecimal handles and uses only its first
        /// entry. It activates that drawing if needed and zooms to the entities those handles
        /// resolve to, raising GRIPOBJLIMIT as MarkIndicator does. No reply is sent.
        /// </summary>
        [CommandMethod("选择水流指示器")]
        public void 选择水流指示器()
        {
            Transfer.Transfer module = IPC.GetTransfer();
            object data = module.GetData(Transfer.Result.HaveData);
            if (data != null)
            {
                Dictionary<string, List<string>> resutl = data as Dictionary<string, List<string>>;
                if (resutl != null && resutl.Count > 0)
                {
                    Document toDoc = null;
                    if (DwgCollection.Datas != null)
                    {
                        foreach (var item in DwgCollection.Datas)
                        {
                            // resutl.FirstOrDefault().Key is the first entry's key, since the
                            // dictionary was checked to be non-empty.
                            if (item.Guid == resutl.FirstOrDefault().Key)
                            {
                                toDoc = item.Doc;
                                break;
                            }
                        }
                    }
                    if (toDoc != null)
                    {
                        // db, doc and ed are read from MdiActiveDocument at each use, so the
                        // transaction, handle lookups and zoom below follow this switch.
                        if (toDoc.Name != this.doc.Name)
                        {
                            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = toDoc;
                        }
                        Transaction trans = db.StartTransaction();
                        using (trans)
                        {
                            try
                            {

                                ObjectIdCollection objCollection = new ObjectIdCollection();
                                var list = resutl.FirstOrDefault();
                                foreach (var item in list.Value)
                                {
                                    try
                                    {
                                        // Each handle is parsed as hexadecimal and resolved on its
                                        // own. A bad or unknown handle is skipped by the per-item
                                        // catch, and erased objects are dropped.
                                        long val = Convert.ToInt64(item, 16);
                                        Handle hand = new Handle(val);
                                        ObjectId id = db.GetObjectId(false, hand, 0);
                                        if (id.IsErased)
                                            continue;
                                        objCollection.Add(id);
                                    }
                                    catch (System.Exception e)
                                    {
                                        e.Data.Remove(e.Data.Count - 1);
                                    }
                                }
                                List<Entity> entities = new List<Entity>();
                                // Only ids that open as an Entity are zoomed to; other objects are
                                // left out.
                                foreach (var item in objCollection)
                                {
                                    try
                                    {
                                        var val = ((ObjectId)item).GetObject(OpenMode.ForRead);
                                        Entity ent = val as Entity;
                                        if (ent != null)
                                        {
                                            entities.Add(ent);
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        ex.Data.Remove(ex.Data.Count - 1);
                                    }
                                }
                                var val1 = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("GRIPOBJLIMIT");
                                if (val1 != null && (short)val1 < entities.Count)
                                {
                                    Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("GRIPOBJLIMIT", (short)(entities.Count + 1));
                                }
                                Zoom.ZoomEnt(doc, ed, false, entities, 500);
                            }
                            catch(System.Exception e)
                            {
                                e.Data.Remove(e.Data.Count - 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查找距离线段最近的指示器
        /// </summary>
        private WIndicator FindNearestIndicator(WLayers layer, List<DBLine> lines, ref DBLine nearline, ref DBLine rootline)
        {
            // Over every indicator in the layer, measures the distance from the end point of each
            // given line to each root line of that indicator's tree, and keeps the overall
            // smallest below 3000 * SubClass.Check. nearline and rootline are written only on an
            // improvement, so with no match they keep what the caller passed and null is returned.
            double mindis = 3000 * SubClass.Check;
            WIndicator found = null;
            foreach (var windicator in layer.windicators)
            {
                List<DBLine> roots = new List<DBLine>();
                // GetRoot fills roots from the indicator's tree, and an indicator with no roots is
                // never chosen.
                windicator.Points.GetRoot(roots);
                double[] point = null;
                foreach (var line in lines)
                {
                    foreach (var root in roots)
                    {
                        double len = WMMath.Dist_PointToLine(line.pt_ed.Point, root.pt_st, root.pt_ed.Point, ref point);
                        if (len < mindis)
                        {
                            nearline = line;
                            rootline = root;
                            found = windicator;
                            mindis = len;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Gives every block reference bound to the indicator's WaterBlock groups the given RGB
        /// color. Handles are hexadecimal strings, and erased objects and non-blocks are left
        /// alone. GetObject needs a running transaction, which CalcSelect provides, and the colors
        /// persist only when that transaction commits.
        /// </summary>
        private void SetBlocksColor(WIndicator windicator, int[] colorRGB, Database database)
        {
            if (windicator != null)
            {
                // The three ints are cast to bytes, so each must lie in 0..255; 128,128,128 gives
                // gray.
                Color color = Color.FromRgb((byte)colorRGB[0], (byte)colorRGB[1], (byte)colorRGB[2]);
                foreach (var col in windicator.Blocks)
                {
                    foreach (var block in col.Blocks)
                    {
                        long val = Convert.ToInt64(block.Handle, 16);
                        Handle hand = new Handle(val);
                        ObjectId id = database.GetObjectId(false, hand, 0);
                        if (!id.IsErased)
                        {
                            BlockReference bref = id.GetObject(OpenMode.ForWrite) as BlockReference;
                            if (bref != null)
                            {
                                bref.Color = color;
                            }
                        }
                    }
                }
            }
        }

        [CommandMethod("MarkSelectIndicator")]
        public void MarkSelectIndicator()
        {
            // Every reply carries a WResult created for the current document name and tag, and the
            // NoData replies send it empty.
            string doctag = XDataHelp.GetDocTag(doc);
            WResult wresult = new WResult(doc.Name, doctag);
            Transfer.Transfer module = IPC.GetTransfer();
            object data = module.GetData(Transfer.Result.HaveData);
            if (data == null)
            {
                module.SetData(Transfer.Result.NoData, wresult);
                return;
            }
            // The input must be a WaterRule; anything else gets the NoData reply.
            Transfer.WaterRule rule = data as Transfer.WaterRule;
            if (rule == null)
            {
                module.SetData(Transfer.Result.NoData, wresult);
                return;
            }
            // The document stays locked through the trace and is released before the final reply.
            DocumentLock doclock = doc.LockDocument();
            PromptSelectionOptions options = new PromptSelectionOptions();
            PromptSelectionResult result = ed.GetSelection(options);
            if (result.Status == PromptStatus.OK)
            {
                ObjectId[] ids = result.Value.GetObjectIds();
                // This transaction is only for reading the pick and is disposed without Commit.
                // The first block reference on the indicator layer supplies the handle and ends
                // the scan.
                Transaction trans = db.StartTransaction();
                string handle = "";
                foreach (var id in ids)
                {
                    DBObject obj = id.GetObject(OpenMode.ForRead);
                    if (obj is BlockReference)
                    {
                        BlockReference bref = obj as BlockReference;
                        if (bref.Layer == "CCZAIndicator")
                        {
                            handle = bref.Handle.ToString();
                            break;
                        }
                    }
                }
                trans.Dispose();
                // When no indicator block was picked, CreateBlock turns the picked objects into a
                // block, unless the pick is a single block reference.
                if (string.IsNullOrEmpty(handle))
                {
                    bool create = true;
                    if (ids.Length == 1)
                    {
                        trans = db.StartTransaction();
                        DBObject obj = ids[0].GetObject(OpenMode.ForRead);
                        if (obj is BlockReference)
                        {
                            create = false;
                        }
                        trans.Dispose();
                    }
                    if (create)
                    {
                        trans = db.StartTransaction();
                        BlockManager.CreateBlock(db, ids);
                        trans.Commit();
                        trans.Dispose();
                    }
                }
                // The OR group lets the second pick take both LINE and LWPOLYLINE entities.
                List<TypedValue> values = new List<TypedValue>();
                values.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
                values.Add(new TypedValue((int)DxfCode.Start, "LINE"));
                values.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
                values.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
                result = ed.GetSelection(new SelectionFilter(values.ToArray()));
                if (result.Status != PromptStatus.OK)
                {
                    // Esc at the pipes ends the command as Esc at the indicator does.
                    doclock.Dispose();
                    module.SetData(Transfer.Result.WaterResult, wresult);
                    return;
                }
                ids = result.Value.GetObjectIds();
                List<string> layers = new List<string>();
                string indicatorhandle = handle;
                trans = db.StartTransaction();
                using (trans)
                {
                    // Every Curve contributes its layer, so the trace later follows only segments
                    // on those layers; duplicates do no harm. The trace starts from the indicator
                    // the first pick found; a block reference seen here would replace it.
                    foreach (var id in ids)
                    {
                        DBObject obj = id.GetObject(OpenMode.ForRead);
                        if (obj is Curve)
                        {
                            Curve curve = obj as Curve;
                            layers.Add(curve.Layer);
                        }
                        else if (obj is BlockReference)
                        {
                            BlockReference bref = obj as BlockReference;
                            indicatorhandle = bref.Handle.ToString();
                        }
                    }
                    LayerManeger manager = new LayerManeger();
                    // The label layer and the length layer are checked with their configured
                    // colors before CalcSelect draws on them.
                    manager.Checklayer("CCZA文字标记图层", DefineAttribute.colorattr.textColor.GetRGB());
                    manager.Checklayer("CCZA量取长度专用图层", DefineAttribute.colorattr.lineColor.GetRGB());
                    // Both tolerances are rescaled to the drawing, so scale 1000 gives 30.5 and
                    // scale 100 gives 3.05. They replace the constructor values for this trace and
                    // any later trace by this instance.
                    touchDistance = DefineAttribute.dfattr.Scale / 1000 * 30.5;
                    sideBand = DefineAttribute.dfattr.Scale / 1000 * 30.5;
                    // CalcSelect draws the traced polylines and labels and recolors blocks inside
                    // this transaction, and the commit keeps all of it.
                    CalcSelect(doctag, layers, wresult, trans, db, rule, indicatorhandle);
                    trans.Commit();
                }
            }
            doclock.Dispose();
            // The filled WResult goes back as WaterResult; when the pick was cancelled it is sent
            // empty.
            module.SetData(Transfer.Result.WaterResult, wresult);
        }

        /// <summary>
        /// 标注全部闭包: MarkSelectIndicator's trace for every flow indicator the drawing's data
        /// holds, each through CalcSelect into one WResult. The picked lines give the pipe layers,
        /// as MarkSelectIndicator's second pick does.
        /// </summary>
        [CommandMethod("MarkAllIndicator")]
        public void MarkAllIndicator()
        {
            string doctag = XDataHelp.GetDocTag(doc);
            WResult wresult = new WResult(doc.Name, doctag);
            Transfer.Transfer module = IPC.GetTransfer();
            // Without a WaterRule the empty result goes back as NoData, as MarkSelectIndicator
            // answers.
            Transfer.WaterRule rule = module.GetData(Transfer.Result.HaveData) as Transfer.WaterRule;
            if (rule == null)
            {
                module.SetData(Transfer.Result.NoData, wresult);
                return;
            }
            DocumentLock doclock = doc.LockDocument();
            PromptSelectionResult result = ed.GetSelection(new SelectionFilter(new TypedValue[] {
                new TypedValue((int)DxfCode.Operator, "<OR"), new TypedValue((int)DxfCode.Start, "LINE"),
                new TypedValue((int)DxfCode.Start, "LWPOLYLINE"), new TypedValue((int)DxfCode.Operator, "OR>") }));
            DwgData dwg = DwgCollection.Datas.Find(e => e.Guid == doctag);
            if (result.Status == PromptStatus.OK && dwg != null)
            {
                using (Transaction trans = db.StartTransaction())
                {
                    List<string> layers = result.Value.GetObjectIds().Select(id => ((Curve)id.GetObject(OpenMode.ForRead)).Layer).ToList();
                    LayerManeger manager = new LayerManeger();
                    manager.Checklayer("CCZA文字标记图层", DefineAttribute.colorattr.textColor.GetRGB());
                    manager.Checklayer("CCZA量取长度专用图层", DefineAttribute.colorattr.lineColor.GetRGB());
                    touchDistance = sideBand = DefineAttribute.dfattr.Scale / 1000 * 30.5;
                    // The indicators are listed first: a trace takes its indicator out of the
                    // floor's list and puts it back.
                    foreach (DefineBlock indicator in dwg.Datas.SelectMany(e => e.Indicators).ToList())
                    {
                        CalcSelect(doctag, layers, wresult, trans, db, rule, indicator.handle);
                    }
                    trans.Commit();
                }
            }
            doclock.Dispose();
            module.SetData(Transfer.Result.WaterResult, wresult);
        }

        /// <summary>
        /// Returns, as text, the value of the first rule.heights entry whose key is at least
        /// height. With entries 3 → 0.5 and 8 → 0.8, a height of 5 gives "0.8". No match, a null
        /// rule, or a matching key of 0 or below all give "0.3", because a missing entry yields a
        /// default pair whose key is 0.
        /// </summary>
        public string GetHeight(Transfer.WaterRule rule, double height)
        {
            string result = "0.3";
            if (rule == null)
                return result;
            var pair = rule.heights.FirstOrDefault(e => height <= e.Key);
            if (pair.Key > 0)
                result = pair.Value.ToString();
            else
                result = "0.3";
            return result;
        }

        /// <summary>
        /// Walks the tree below wstr after the recursion has reached the leaves, drawing one
        /// two-point polyline per edge. For each edge long enough, it picks a DN size from rules by
        /// how many handled nodes lie below, places a label, and files a WLine by how the nearby
        /// annotation compares. Returns the sum of those counts, which the parent uses for its own
        /// edge.
        /// </summary>
        public int GetResult(Data data, Transaction trans, BlockTableRecord btr, string linelayer, string textlayer, WaterStruct wstr, Dictionary<string, LinesCollection> lines, List<WaterText> texts, Dictionary<int, double> rules, double minlength, double scale)
        {
            int total = 0;
            if (wstr.Sons != null)
            {
                foreach (var son in wstr.Sons)
                {
                    if (son == null)
                        continue;
                    // count is the child's subtree total plus one when the child has a Handle. For
                    // a node A whose child B has a Handle and two handled leaf children, each leaf
                    // edge counts 1, B returns 2, and the edge from A to B counts 3.
                    int count = GetResult(data, trans, btr, linelayer, textlayer, son, lines, texts, rules, minlength, scale);
                    if (!string.IsNullOrEmpty(son.Handle))
                        count++;
                    // Every edge gets a polyline on the length layer. It is tagged with the
                    // child's Guid up to its first '_' (so "a1_E" becomes "a1") and with the Data
                    // Guid, and it is kept in data.DetectedPline even when too short to label.
                    Polyline pline = new Polyline();
                    pline.Layer = linelayer;
                    pline.AddVertexAt(0, new Point2d(wstr.Point[0], wstr.Point[1]), 0, 0, 0);
                    pline.AddVertexAt(1, new Point2d(son.Point[0], son.Point[1]), 0, 0, 0);
                    string guid = son.Guid.Split('_').FirstOrDefault();
                    XDataHelp.SetXData("图块识别关联图元", pline, guid);
                    XDataHelp.SetXData("CCZA", pline, data.Guid);
                    data.DetectedPline.Add(pline);
                    btr.AppendEntity(pline);
                    trans.AddNewlyCreatedDBObject(pline, true);
                    // An edge shorter than minlength gets no label and no WLine and adds nothing
                    // to total, so handled nodes beyond it do not raise the parent's size.
                    if (pline.Length < minlength)
                        continue;
                    WLine line = new WLine();
                    line.StartGuid = wstr.Guid;
                    line.EndGuid = son.Guid;
                    int size = 25;
                    // rules maps DN size to a count limit, and the first entry whose limit is at
                    // least count wins. A count above every limit takes the last entry's size.
                    // With 25 → 1, 32 → 3 and 40 → 5, a count of 2 gives DN32 and a count of 9
                    // gives DN40. The Key > 0 test detects the default pair returned when nothing
                    // matches.
                    var pair = rules.FirstOrDefault(e => count <= e.Value);
                    if (pair.Key > 0)
                        size = pair.Key;
                    else
                        size = rules.LastOrDefault().Key;
                    line.Handle = pline.Handle.ToString();
                    line.DetectedMark = "DN" + size;
                    line.Coord = son.Coord;
                    son.MarkValue = line.DetectedMark;
                    double rotation = 0;
                    // The label is five times the configured height, placed at zero offset from
                    // the edge and rotated along it.
                    double height = DefineAttribute.dfattr.Height * 5;
                    Point3d point = WMMath.GetInsertPoint(pline.StartPoint, pline.EndPoint, height, 0, out rotation);
                    DBText txt = new DBText();
                    txt.TextString = line.DetectedMark;
                    txt.Position = point;
                    txt.Rotation = rotation;
                    txt.Height = height;
                    txt.Layer = textlayer;
                    btr.AppendEntity(txt);
                    trans.AddNewlyCreatedDBObject(txt, true);
                    // Length is stored in drawing units divided by the scale, so 4500 at scale
                    // 1000 is 4.5.
                    line.Length = pline.Length / scale;
                    line.DetectedMarkHandle = txt.Handle.ToString();
                    // Lines are grouped by their detected mark, one bucket per DN size.
                    if (!lines.ContainsKey(line.DetectedMark))
                    {
                        lines.Add(line.DetectedMark, new LinesCollection());
                    }
                    // FindText gets the scale as its distance limit and removes the text it
                    // returns from texts, so one annotation is matched to at most one edge.
                    WaterText text = FindText(wstr.Point, son.Point, texts, scale);
                    if (text == null)
                    {
                        lines[line.DetectedMark].Lines_NullMark.Add(line);
                    }
                    else
                    {
                        line.SpeMark = text.Text;
                        line.SpeMarkHandle = text.Handle;
                        // An edge with no annotation near it goes to Lines_NullMark. One whose
                        // annotation equals the detected mark goes to Lines_SameMark, and any
                        // other to Lines_DiffMark, which ReplaceSpecific later rewrites.
                        if (text.Text == line.DetectedMark)
                            lines[line.DetectedMark].Lines_SameMark.Add(line);
                        else
                            lines[line.DetectedMark].Lines_DiffMark.Add(line);
                    }
                    total += count;
                }
            }
            return total;
        }

        /// <summary>
        /// Returns the annotation beside a segment. Texts whose Roatation matches the segment's
        /// absolute slope within 0.1 are ranked by the distance from their centre to the segment.
        /// The best two are compared again by insert-point distance, and the closer one is returned
        /// and removed from texts if it lies within maxdis.
        /// </summary>
        private WaterText FindText(double[] start, double[] end, List<WaterText> texts, double maxdis)
        {
            double rotation = 0;
            double dx = start[0] - end[0];
            double dy = start[1] - end[1];
            // A segment with |dx| under 0.1 is treated as vertical; Math.Tan(Math.PI / 2) is a
            // very large finite value, so only texts with a similarly large Roatation match. For
            // dx 200 and dy 100 the slope is 0.5, and texts with Roatation between 0.4 and 0.6
            // qualify.
            if (dx > -0.1 && dx < 0.1)
            {
                rotation = Math.Abs(Math.Tan(Math.PI / 2));
            }
            else
            {
                rotation = Math.Abs(dy / dx);
            }
            List<WaterText> list = texts.Where(t => t.Roatation - rotation > -0.1 && t.Roatation - rotation < 0.1).ToList();
            if (list == null)
                return null;
            // Both ranks start at 1000, so texts whose centre lies farther than that are never
            // considered. A new closest text pushes the previous closest into second place only
            // while the second place is still empty.
            double firstdis = 1000;
            double seconddis = 1000;
            WaterText firsttext = null;
            WaterText secondtext = null;
            foreach (var text in list)
            {
                double len = WMMath.Dist_PointToLine(text.Center, start, end);
                if (len <= firstdis)
                {
                    if (firsttext != null && secondtext == null)
                    {
                        seconddis = firstdis;
                        secondtext = firsttext;
                    }
                    firstdis = len;
                    firsttext = text;
                }
                else if (len <= seconddis)
                {
                    seconddis = len;
                    secondtext = text;
                }
            }
            if (firsttext == null)
                return null;
            // The final choice uses insert points. The second text wins when its insert lies
            // closer than the first's, but only if it is within maxdis; otherwise the first is
            // returned when it is within maxdis.
            firstdis = WMMath.Dist_PointToLine(firsttext.Insert, start, end);
            if (secondtext != null)
            {
                seconddis = WMMath.Dist_PointToLine(secondtext.Insert, start, end);
                if (firstdis > seconddis)
                {
                    if (seconddis < maxdis)
                    {
                        texts.Remove(secondtext);
                        return secondtext;
                    }
                    return null;
                }
            }
            if (!(firstdis < maxdis))
                return null;
            texts.Remove(firsttext);
            return firsttext;
        }

        /// <summary>
        /// For the drawing tagged doctag, finds each Data whose indicator list holds the picked
        /// indicator handle and adds a WLayers entry to wresult. It then traces the network from
        /// that indicator over pipes on the given layers, draws and labels it, and grays the bound
        /// blocks. An empty handle or an uncached drawing returns with wresult unchanged.
        /// </summary>
        public void CalcSelect(string doctag, List<string> layers, WResult wresult, Transaction trans, Database database, Transfer.WaterRule rule, string indiactorhandle)
        {
            if (string.IsNullOrEmpty(indiactorhandle))
                return;
            DwgData dwg = DwgCollection.Datas.Find(e => {
                return e.Guid == doctag;
            });
            if (dwg == null)
                return;
            foreach (var data in dwg.Datas)
            {
                if (data.Indicators == null || data.Indicators.Count <= 0)
                    continue;
                DefineBlock indicator = data.Indicators.Find(e => {
                    return e.handle == indiactorhandle;
                });
                // Data entries that do not hold the picked handle are skipped.
                if (indicator == null)
                    continue;
                string name = data.Name;
                // The empty-layer Data is named from the file, so "proj\Plan.DWG" becomes "plan"
                // followed by a fixed suffix.
                if (data.Handle == dwg.EmptyLayer)
                {
                    name = data.Name.Split('\\').LastOrDefault().ToLower().Replace(".dwg", "") + "图纸空间";
                }
                // The WLayers entry is added before tracing, so it is reported even when no
                // indicator tree is found.
                WLayers wlayer = new WLayers(name, data.Guid, data.Count, data.Height);
                wresult.Layers.Add(wlayer);
                List<DefineBlock> blocks = new List<DefineBlock>();
                // texts and blocks are fresh lists because FindText and GetBlock remove matched
                // items; data.Texts and the WaterBlocks collections keep their contents.
                List<WaterText> texts = new List<WaterText>();
                if (data.Texts != null && data.Texts.Count > 0)
                {
                    texts.AddRange(data.Texts);
                }
                foreach (var col in data.WaterBlocks)
                {
                    if (col != null && col.DefineBlocks.Count > 0)
                    {
                        blocks.AddRange(col.DefineBlocks);
                    }
                }
                int count = 0;
                // count is the number of free segments on the picked layers, and it only sizes the
                // progress meter.
                foreach (var pipe in data.Pipes)
                {
                    var str = layers.Find(e => {
                        return e == pipe.Layer;
                    });
                    if (!string.IsNullOrEmpty(str))
                    {
                        count += pipe.Pipes.Count;
                    }
                }
                Autodesk.AutoCAD.Runtime.ProgressMeter meter = new Autodesk.AutoCAD.Runtime.ProgressMeter();
                // The meter limit divides all work items by the indicator count using integer
                // division. For example, 900 segments, 60 texts and 40 blocks over 4 indicators
                // give 250.
                meter.SetLimit((count + texts.Count + blocks.Count) / data.Indicators.Count);
                // The indicator's position is passed on; GetDBLineByIndicator takes the indicator
                // out of the list and puts it back at this index while searching.
                int index = data.Indicators.IndexOf(indicator);
                Dictionary<int, double> rules = GetRule(rule);
                // data.Height must parse as a number, and it selects the rule height string stored
                // on the indicator.
                string height = GetHeight(rule, double.Parse(data.Height));
                BlockTableRecord btr = trans.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                // UsedPipes is created on first use and then collects every segment consumed by
                // this trace and later ones; DeleteIndicator hands them back.
                if (data.UsedPipes == null)
                {
                    data.UsedPipes = new List<DPipe>();
                }
                meter.Start("正在计算水流指示器" + index + "下的所有数据,请稍等");
                WIndicator windicator = GetDBLineByIndicator(index, data.Indicators, blocks, texts, data.Pipes, data.UsedPipes, data.Name, meter, height, layers);
                if (windicator != null)
                {
                    wlayer.windicators.Add(windicator);
                    // Edges shorter than 10 * SubClass.Check drawing units are drawn but not
                    // labelled.
                    GetResult(data, trans, btr, "CCZA量取长度专用图层", "CCZA文字标记图层", windicator.Points, windicator.Lines, texts, rules, SubClass.Check * 10, DefineAttribute.dfattr.Scale);
                    // Blocks bound by the trace are painted the same gray used for the indicator
                    // layer.
                    SetBlocksColor(windicator, new int[] { 128, 128, 128 }, database);
                }
                meter.Stop();
                meter.Dispose();
            }
        }
        
        /// <summary>
        /// 获得通过指示器的cad线段
        /// </summary>
        private WIndicator GetDBLineByIndicator(int _windicator, List<DefineBlock> _indicators, List<DefineBlock> _textobjs, List<WaterText> _textconts, List<DPipe> _pipes, List<DPipe> pipedata, string _name, Autodesk.AutoCAD.Runtime.ProgressMeter _meter, string _height, List<string> _parameters)
        {

            // Starts the tree for one indicator by finding the nearest and second-nearest free
            // segments on the picked layers. When two distinct segments end on either side of the
            // indicator, both directions are traced and the longer is kept; otherwise the tree
            // starts from the nearest segment alone. Returns null when no segment lies within
            // SubClass.Check * 1000.
            DefineBlock indicator = _indicators[_windicator];//当前计算的指示器
            double mindis = SubClass.Check * 1000;//先设置最大值保证len<mindis
            double minmindis = SubClass.Check * 1000;//用于处理currentpipe的第二个变量
            WaterStruct Points = null;
            List<WaterBlock> usedlist = null;
            DPipe firstpipe = null;
            DPline currentpipe = null;
            double[] currentpoint = null;
            DPipe secondpipe = null;
            DPline currentpipe1 = null;
            double[] currentpoint1 = null;
            double[] currentpoint2 = null;
            //先查找距离指示器最近的线
            for (int i = 0; i < _pipes.Count; i++)
            {
                //图层含有特殊标注
                var str = _parameters.Find(e =>
                {
                    return e == _pipes[i].Layer;
                });
                if (!string.IsNullOrEmpty(str))
                {
                    var uspipes = _pipes[i].Pipes;
                    // The best two distances are kept in one pass, and a new best pushes the old
                    // best into second place. Distances 50, 20 and 30 leave 20 first and 30
                    // second.
                    for (int j = 0; j < uspipes.Count; j++)//找最近的线
                    {
                        var upipe = uspipes[j];
                        // Distance runs from the indicator centre to each segment, and the point
                        // found on the segment comes back through currentpoint2.
                        var len = WMMath.Dist_PointToLine(indicator.center, upipe, ref currentpoint2);
                        if (len < mindis)
                        {
                            minmindis = mindis;
                            currentpipe1 = currentpipe;
                            currentpoint1 = currentpoint;
                            secondpipe = firstpipe;
                            mindis = len;
                            currentpipe = upipe;
                            currentpoint = currentpoint2;
                            firstpipe = _pipes[i];
                        }
                        else if (len <= minmindis)
                        {
                            minmindis = len;
                            currentpoint1 = currentpoint2;
                            currentpipe1 = upipe;
                            secondpipe = _pipes[i];
                        }
                    }
                }
            }

            bool findvalid = false;
            if (currentpipe != null && currentpoint != null)
            {
                //添加到使用的线段列表
                DPipe pipe = pipedata.Find(e => {
                    return e.Layer == firstpipe.Layer && e.Color == firstpipe.Color
                    && e.Linetype == firstpipe.Linetype && e.LineWeight == firstpipe.LineWeight;
                });
                if (pipe == null)
                {
                    pipe = new DPipe(firstpipe.Layer, firstpipe.Color, firstpipe.Linetype, firstpipe.LineWeight);
                    pipedata.Add(pipe);
                }
                // The nearest segment moves to the used group with the same layer, color, linetype
                // and lineweight, which is created if needed, so later searches skip it.
                pipe.Pipes.Add(currentpipe);
                firstpipe.Pipes.Remove(currentpipe);//找到后从列表移除避免下次遍历使用
                if (currentpipe1 != null && currentpoint1 != null)
                {
                    // The two-sided case needs two different segments. When the same segment was
                    // found twice, it is put back below and the single-segment case runs.
                    if (currentpipe.Guid != currentpipe1.Guid)
                    {

                        //先查到水流指示器投影点和直线绑定的点积
                        double result = WMMath.DotProduct(currentpoint.ToP3d(), currentpipe.Pline.StartPoint, currentpipe.Pline.EndPoint);
                        double result1 = WMMath.DotProduct(currentpoint1.ToP3d(), currentpipe1.Pline.StartPoint, currentpipe1.Pline.EndPoint);
                        double[] newpoint = null;
                        WMMath.Dist_PointToLine(indicator.center, currentpoint, currentpoint1, ref newpoint);
                        double result2 = WMMath.DotProduct(newpoint, currentpoint, currentpoint1);
                        // Both projections must sit at or past an end of their segment (above
                        // -0.01), and the indicator's foot on the line joining the projections
                        // must fall between them (below 0), as when an indicator is drawn in the
                        // gap between two pipe ends. The code treats a negative value as lying
                        // strictly between.
                        if (result > -0.01 && result1 > -0.01 && result2 < 0)
                        {
                            DPipe pipe1 = pipedata.Find(e =>
                            {
                                return e.Layer == secondpipe.Layer && e.Color == secondpipe.Color
                                && e.Linetype == secondpipe.Linetype && e.LineWeight == secondpipe.LineWeight;
                            });
                            if (pipe1 == null)
                            {
                                pipe1 = new DPipe(secondpipe.Layer, secondpipe.Color, secondpipe.Linetype, secondpipe.LineWeight);
                                pipedata.Add(pipe1);
                            }
                            pipe1.Pipes.Add(currentpipe1);
                            secondpipe.Pipes.Remove(currentpipe1);//找到后从列表移除避免下次遍历使用
                            // The root sits at the indicator centre and carries its handle, and
                            // both sides hang from it until one is dropped.
                            WaterStruct currpoints = new WaterStruct(indicator.handle, indicator.center);
                            var len11 = WMMath.Distance(currentpoint, currentpipe.Pline.StartPoint);
                            var len12 = WMMath.Distance(currentpoint, currentpipe.Pline.EndPoint);
                            var len21 = WMMath.Distance(currentpoint1, currentpipe1.Pline.StartPoint);
                            var len22 = WMMath.Distance(currentpoint1, currentpipe1.Pline.EndPoint);
                            WaterStruct first = null;
                            // Each side's first child is the segment end farther from the
                            // indicator's projection. A projection 2 units from the start and 8
                            // from the end picks the end.
                            if (len11 > len12)
                            {
                                first = currpoints.AddSon(currentpipe.GetStartdHandle(), currentpipe.Pline.StartPoint);
                            }
                            else
                            {
                                first = currpoints.AddSon(currentpipe.GetEndHandle(), currentpipe.Pline.EndPoint);
                            }
                            WaterStruct second = null;
                            if (len21 > len22)
                            {
                                second = currpoints.AddSon(currentpipe1.GetStartdHandle(), currentpipe1.Pline.StartPoint);
                            }
                            else
                            {
                                second = currpoints.AddSon(currentpipe1.GetEndHandle(), currentpipe1.Pline.EndPoint);
                            }
                            List<WaterBlock> firstblocks = new List<WaterBlock>();
                            List<WaterBlock> secondblocks = new List<WaterBlock>();
                            List<DPipe> olds = new List<DPipe>();
                            List<DPipe> olds1 = new List<DPipe>();
                            // Each side is traced into its own block list and consumed-segment
                            // list, so the losing side can be handed back.
                            GetLine(currpoints, first, _pipes, _textobjs, firstblocks, olds, _meter, _parameters);
                            GetLine(currpoints, second, _pipes, _textobjs, secondblocks, olds1, _meter, _parameters);
                            double length1 = first.GetLength();
                            double length2 = second.GetLength();
                            // The longer subtree wins, for example 42 against 17, and the other
                            // child is dropped. UpdateUsePipe receives the winner's consumed list
                            // first and the loser's second, and the loser's starting segment
                            // returns to its free group.
                            if (length1 > length2)
                            {
                                currpoints.Sons.Remove(second);
                                usedlist = firstblocks;
                                UpdateUsePipe(_pipes, pipedata, olds, olds1);
                                //修复指示器线段
                                pipe1.Pipes.Remove(currentpipe1);
                                secondpipe.Pipes.Add(currentpipe1);

                                //目前采用保守方案，一个节点绑定一个块
                                double lastsize = 1000000;
                                WaterStruct fpoints = null;
                                DefineBlock fbind = null;
                                _indicators.Remove(indicator);
                                currpoints.Check(_indicators, ref lastsize, ref fpoints, ref fbind);
                                _indicators.Insert(_windicator, indicator);
                                if (fpoints != null && fbind != null)
                                {
                                    currpoints = new WaterStruct(fbind.handle, fbind.center);
                                    currpoints.AddSon(fpoints);
                                    indicator = fbind;
                                }
                            }
                            else
                            {
                                // This mirrors the branch above, with the second side kept and the
                                // first side's starting segment returned.
                                currpoints.Sons.Remove(first);
                                usedlist = secondblocks;
                                UpdateUsePipe(_pipes, pipedata, olds1, olds);
                                //修复指示器线段
                                pipe.Pipes.Remove(currentpipe);
                                firstpipe.Pipes.Add(currentpipe);

                                //目前采用保守方案，一个节点绑定一个块
                                double lastsize = 1000000;
                                WaterStruct fpoints = null;
                                DefineBlock fbind = null;
                                _indicators.Remove(indicator);
                                currpoints.Check(_indicators, ref lastsize, ref fpoints, ref fbind);
                                _indicators.Insert(_windicator, indicator);
                                if (fpoints != null && fbind != null)
                                {
                                    currpoints = new WaterStruct(fbind.handle, fbind.center);
                                    currpoints.AddSon(fpoints);
                                    indicator = fbind;
                                }
                            }
                            Points = currpoints;
                            findvalid = true;
                        }
                    }
                    else
                    {
                        pipe.Pipes.Remove(currentpipe);
                        firstpipe.Pipes.Add(currentpipe);
                    }
                }
                // In the single-segment case, a projection at or past an end (above -0.01) roots
                // the tree at the end nearer the projection and traces toward the other end. A
                // projection strictly inside roots the tree at the projection itself, with both
                // ends as children.
                if (!findvalid)
                {
                    double result = WMMath.DotProduct(currentpoint, currentpipe.Pline.StartPoint.ToArray(), currentpipe.Pline.EndPoint.ToArray());
                    //交点在直线的中间
                    if (result > -0.01)
                    {
                        var val = WMMath.Distance(currentpipe.Pline.StartPoint, currentpoint);
                        var val1 = WMMath.Distance(currentpipe.Pline.EndPoint, currentpoint);
                        //靠近直线的终点
                        if (val > val1)
                        {
                            // Here the projection is nearer the end point, so the end becomes the
                            // root. This case passes pipedata straight to GetLine, so consumed
                            // segments go directly to the used groups.
                            List<WaterBlock> firstblocks = new List<WaterBlock>();
                            WaterStruct first = new WaterStruct(currentpipe.GetEndHandle(), currentpipe.Pline.EndPoint);
                            WaterStruct second = first.AddSon(currentpipe.GetStartdHandle(), currentpipe.Pline.StartPoint);
                            GetLine(first, second, _pipes, _textobjs, firstblocks, pipedata, _meter, _parameters);
                            usedlist = firstblocks;
                            Points = first;
                        }
                        else
                        {
                            List<WaterBlock> seondblocks = new List<WaterBlock>();
                            WaterStruct first = new WaterStruct(currentpipe.GetStartdHandle(), currentpipe.Pline.StartPoint);
                            WaterStruct second = first.AddSon(currentpipe.GetEndHandle(), currentpipe.Pline.EndPoint);
                            GetLine(first, second, _pipes, _textobjs, seondblocks, pipedata, _meter, _parameters);
                            usedlist = seondblocks;
                            Points = first;
                        }
                    }
                    else
                    {
                        //生成
                        WaterStruct first = new WaterStruct(currentpipe.GetCenterdHandle(), currentpoint);
                        WaterStruct first1 = first.AddSon(currentpipe.GetStartdHandle(), currentpipe.Pline.StartPoint);
                        WaterStruct first2 = first.AddSon(currentpipe.GetEndHandle(), currentpipe.Pline.EndPoint);
                        List<WaterBlock> data0 = new List<WaterBlock>();
                        List<WaterBlock> datafirst1 = new List<WaterBlock>();
                        List<DPipe> data00 = new List<DPipe>();
                        List<DPipe> data01 = new List<DPipe>();

                        GetLine(first, first1, _pipes, _textobjs, data0, data00, _meter, _parameters);
                        GetLine(first, first2, _pipes, _textobjs, datafirst1, data01, _meter, _parameters);

                        var val1 = first1.GetLength();
                        var val2 = first2.GetLength();
                        if (val1 > val2)
                        {
                            first.Sons.Remove(first2);
                            usedlist = data0;
                            UpdateUsePipe(_pipes, pipedata, data00, data01);
                        }
                        else
                        {
                            first.Sons.Remove(first1);
                            usedlist = datafirst1;
                            UpdateUsePipe(_pipes, pipedata, data01, data00);
                        }
                        Points = first;
                    }
                }
            }
            if (Points != null && usedlist != null)
            {
                // The index is read again from the list, so it names the rebound block when Check
                // replaced the indicator.
                return new WIndicator(Points, usedlist, indicator.handle, _indicators.IndexOf(indicator), _height);
            }
            return null;
        }

        /// <summary>
        /// 递归获得接管件的线
        /// </summary>
        public void GetBlock(WaterStruct curstruct, WaterStruct prestruct, List<DPipe> _pipes, List<DefineBlock> _textCollection, List<WaterBlock> _wblocks, List<DPipe> pipedata, Autodesk.AutoCAD.Runtime.ProgressMeter _meter, List<string> _parameters)
        {
            // Looks for a block sitting on the edge just reached. Its box must contain prestruct's
            // point, and its centre must lie within half its height of the line through the edge.
            // The nearest such block is bound to the tree and removed from the candidates, and
            // tracing continues through the block-aware GetLine; with no such block, the plain
            // GetLine follows.
            DefineBlock foundblock = null;
            double foundlen = SubClass.Check * 100000;
            double[] selectedvec = WMMath.GetVector(prestruct.Point, curstruct.Point);
            double totallen = WMMath.Distance(curstruct.Point, prestruct.Point);
            foreach (var col in _textCollection)
            {
                if (WMMath.IsContainer(col, prestruct.Point))
                {
                    double[] nv = new double[2];
                    nv[0] = (col.center[0] - prestruct.Point[0]);
                    nv[1] = (col.center[1] - prestruct.Point[1]);
                    // The perpendicular distance is the cross product divided by the edge length.
                    // Edge vector (100,0) and centre offset (10,4) give 400 / 100 = 4, which
                    // passes when the block's Up point is 10 above its centre, since half is then
                    // 10 / 2 = 5.
                    var ds = selectedvec[0] * nv[1] - nv[0] * selectedvec[1];
                    if (ds < 0)
                        ds = -ds;
                    ds = ds / totallen;
                    var rect = (col.Up[1] - col.center[1]);
                    if (rect < 0)
                        rect = -rect;
                    rect = rect / 2;
                    if (ds < rect)
                    {
                        // Among qualifying blocks, the one with the smallest Distance_Pow to
                        // prestruct wins. That value is also passed on as the starting bound for
                        // choosing the node moved onto the block.
                        double len = WMMath.Distance_Pow(prestruct.Point, col.center);
                        if (len < foundlen)
                        {
                            foundblock = col;
                            foundlen = len;
                        }
                    }
                }
            }
            if (foundblock != null)
            {
                // Progress advances once per call on either path.
                _meter.MeterProgress();
                _wblocks.Add(new WaterBlock(foundblock));
                _textCollection.Remove(foundblock);
                GetLine(curstruct,prestruct, foundblock, _pipes, _textCollection, _wblocks, pipedata, foundlen, _meter,_parameters);
            }
            else
            {
                _meter.MeterProgress();
                //递归获得坐标中所有线段
                GetLine(curstruct, prestruct, _pipes, _textCollection, _wblocks, pipedata, _meter, _parameters);
            }
        }

        public void GetLine(WaterStruct curstruct, WaterStruct prestruct, DefineBlock block, List<DPipe> _pipes, List<DefineBlock> _textCollection, List<WaterBlock> _wblocks, List<DPipe> pipedata, double shortest, Autodesk.AutoCAD.Runtime.ProgressMeter _meter, List<string> _parameters)
        {
            {
                // Connects segments that touch the bound block. A free segment on the picked
                // layers qualifies when at least one end lies in the block's box and its line
                // passes within half the block height of the centre. It then adds a child to
                // prestruct, moves to the used group and is traced further through GetBlock.
                // Finally, the child of prestruct nearest the block centre, or prestruct itself,
                // is moved onto the centre and given the block's handle.
                List<WaterStruct> datastruct = new List<WaterStruct>();
                List<WaterStruct> datastruct1 = new List<WaterStruct>();
                // half is half the vertical distance from the block centre to its Up point, the
                // same band GetBlock uses.
                var half = block.Up[1] - block.center[1];
                if (half < 0)
                    half = -half;
                half = half / 2;
                for (var index = 0; index < _pipes.Count; index++)
                {
                    var layers = _parameters.Find(e =>
                    {
                        return e == _pipes[index].Layer;
                    });
                    if (!string.IsNullOrEmpty(layers))
                    {
                        for (var i = 0; i < _pipes[index].Pipes.Count; i++)
                        {
                            var pipe = _pipes[index].Pipes[i];
                            var contain00 = WMMath.IsContainer(block, pipe.Pline.StartPoint);
                            var contain11 = WMMath.IsContainer(block, pipe.Pline.EndPoint);
                            // With both ends inside, the child goes to the end farther from
                            // prestruct. Equal distances add nothing and leave the segment free.
                            if (contain00 && contain11)
                            {
                                //方向向量
                                double[] lineP = new double[] {
                            block.center[0] - pipe.Pline.StartPoint.X,
                            block.center[1] - pipe.Pline.StartPoint.Y,
                            0
                        };
                                double[] linePLine = new double[] {
                            pipe.Pline.StartPoint.X - pipe.Pline.EndPoint.X,
                            pipe.Pline.StartPoint.Y - pipe.Pline.EndPoint.Y,
                            0
                        };
                                // result2 is the distance from the block centre to the segment's
                                // line, computed as the cross product over the length.
                                double result2 = lineP[0] * linePLine[1] - linePLine[0] * lineP[1];
                                if (result2 < 0)
                                    result2 = -result2;
                                result2 = result2 / pipe.Pline.Length;
                                if (result2 < half)
                                {
                                    var str1 = WMMath.Distance(prestruct.Point, pipe.Pline.StartPoint);
                                    var str2 = WMMath.Distance(prestruct.Point, pipe.Pline.EndPoint);
                                    if (str1 > str2)
                                    {
                                        WaterStruct firstSon = prestruct.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                        datastruct.Add(prestruct);
                                        datastruct1.Add(firstSon);
                                        var son = pipedata.Find(e =>
                                        {
                                            return e.Layer == _pipes[index].Layer && e.Color == _pipes[index].Color
                                            && e.Linetype == _pipes[index].Linetype && e.LineWeight == _pipes[index].LineWeight;
                                        });
                                        if (son == null)
                                        {
                                            son = new DPipe(_pipes[index].Layer, _pipes[index].Color, _pipes[index].Linetype, _pipes[index].LineWeight);
                                            pipedata.Add(son);
                                        }
                                        son.Pipes.Add(_pipes[index].Pipes[i]);
                                        // RemoveAt(i--) keeps the loop on the element that shifts
                                        // into the removed slot.
                                        _pipes[index].Pipes.RemoveAt(i--);
                                    }
                                    else if (str1 < str2)
                                    {
                                        WaterStruct firstSon = prestruct.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                        datastruct.Add(prestruct);
                                        datastruct1.Add(firstSon);
                                        var son = pipedata.Find(e =>
                                        {
                                            return e.Layer == _pipes[index].Layer && e.Color == _pipes[index].Color
                                            && e.Linetype == _pipes[index].Linetype && e.LineWeight == _pipes[index].LineWeight;
                                        });
                                        if (son == null)
                                        {
                                            son = new DPipe(_pipes[index].Layer, _pipes[index].Color, _pipes[index].Linetype, _pipes[index].LineWeight);
                                            pipedata.Add(son);
                                        }
                                        son.Pipes.Add(_pipes[index].Pipes[i]);
                                        _pipes[index].Pipes.RemoveAt(i--);
                                    }
                                }
                            }
                            else if (!contain00 && contain11)
                            {
                                //方向向量
                                double[] lineP = new double[] {
                            block.center[0] - pipe.Pline.StartPoint.X,
                            block.center[1] - pipe.Pline.StartPoint.Y,
                            0
                        };
                                double[] linePLine = new double[] {
                            pipe.Pline.StartPoint.X - pipe.Pline.EndPoint.X,
                            pipe.Pline.StartPoint.Y - pipe.Pline.EndPoint.Y,
                            0
                        };
                                double result2 = lineP[0] * linePLine[1] - linePLine[0] * lineP[1];
                                if (result2 < 0)
                                    result2 = -result2;
                                result2 = result2 / pipe.Pline.Length;
                                if (result2 < half)
                                {
                                    // With only the end point inside, the child goes to the start
                                    // point outside the block.
                                    WaterStruct firstSon = prestruct.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                    datastruct.Add(prestruct);
                                    datastruct1.Add(firstSon);
                                    var son = pipedata.Find(e =>
                                    {
                                        return e.Layer == _pipes[index].Layer && e.Color == _pipes[index].Color
                                        && e.Linetype == _pipes[index].Linetype && e.LineWeight == _pipes[index].LineWeight;
                                    });
                                    if (son == null)
                                    {
                                        son = new DPipe(_pipes[index].Layer, _pipes[index].Color, _pipes[index].Linetype, _pipes[index].LineWeight);
                                        pipedata.Add(son);
                                    }
                                    son.Pipes.Add(_pipes[index].Pipes[i]);
                                    _pipes[index].Pipes.RemoveAt(i--);
                                }
                            }
                            else if (contain00 && !contain11)
                            {
                                //方向向量
                                double[] lineP = new double[] {
                            block.center[0] - pipe.Pline.StartPoint.X,
                            block.center[1] - pipe.Pline.StartPoint.Y,
                            0
                        };
                                double[] linePLine = new double[] {
                            pipe.Pline.StartPoint.X - pipe.Pline.EndPoint.X,
                            pipe.Pline.StartPoint.Y - pipe.Pline.EndPoint.Y,
                            0
                        };
                                double result2 = lineP[0] * linePLine[1] - linePLine[0] * lineP[1];
                                if (result2 < 0)
                                    result2 = -result2;
                                result2 = result2 / pipe.Pline.Length;
                                if (result2 < half)
                                {
                                    // With only the start point inside, the child goes to the end
                                    // point outside the block.
                                    WaterStruct firstSon = prestruct.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                    datastruct.Add(prestruct);
                                    datastruct1.Add(firstSon);
                                    var son = pipedata.Find(e =>
                                    {
                                        return e.Layer == _pipes[index].Layer && e.Color == _pipes[index].Color
                                        && e.Linetype == _pipes[index].Linetype && e.LineWeight == _pipes[index].LineWeight;
                                    });
                                    if (son == null)
                                    {
                                        son = new DPipe(_pipes[index].Layer, _pipes[index].Color, _pipes[index].Linetype, _pipes[index].LineWeight);
                                        pipedata.Add(son);
                                    }
                                    son.Pipes.Add(_pipes[index].Pipes[i]);
                                    _pipes[index].Pipes.RemoveAt(i--);
                                }

                            }
                        }
                    }
                }
                 WaterStruct first0 = prestruct;
                if (datastruct.Count > 0)
                {
                    for (var i = 0; i < datastruct.Count; i++)
                    {
                        var s1 = datastruct[i];
                        var s2 = datastruct1[i];
                        GetBlock(s1, s2, _pipes, _textCollection, _wblocks, pipedata, _meter, _parameters);
                    }
                    // After the recursion, every child of prestruct is compared with the block
                    // centre, and one closer than shortest replaces prestruct as the node moved
                    // onto the block. When no segment was added, prestruct itself is moved.
                    for (var i =0;i<prestruct.Sons.Count;i++)
                    {
                       var info = prestruct.Sons[i];
                       var result00 = WMMath.Distance_Pow(info.Point, block.center);
                        if(result00 < shortest)
                        {
                            first0 = info;
                            shortest = result00;
                        }
                    }
                }
              
               // The chosen node takes the block's centre point and handle.
               first0.Point = block.center;
               first0.Handle = block.handle;
            }
        }

        public void GetLine(WaterStruct curstruct, WaterStruct prestruct, List<DPipe> _pipes, List<DefineBlock> _textCollection, List<WaterBlock> _wblocks, List<DPipe> pipedata, Autodesk.AutoCAD.Runtime.ProgressMeter _meter, List<string> _parameters)
        {
            {
                // Finds every free segment on the picked layers that continues the edge from
                // curstruct to prestruct, adds a child for each, moves it to the used group and
                // recurses through GetBlock. A segment joins when one end lies within touchDistance of
                // prestruct, or when it crosses the edge's line near prestruct or inside the edge.
                // Failing those, the nearest segment running alongside the edge within sideBand joins.
                List<WaterStruct> datastruct = new List<WaterStruct>();
                List<WaterStruct> datastruct1 = new List<WaterStruct>();
                DPline spepipe = null;
                DPipe vpipe = null;
                // mindis bounds the side-by-side candidate. It starts at 600 * SubClass.Check, and
                // each end-joined segment closer than it lowers mindis and clears the candidate
                // found so far.
                double mindis = SubClass.Check * 600;
                //如果不含有连通直线，将该坐标继续递归
                for (var i = 0; i < _pipes.Count; i++)
                {
                    var str = _parameters.Find((e) =>
                    {
                        return e == _pipes[i].Layer;
                    });

                    if (!string.IsNullOrEmpty(str))
                    {

                        var pipes = _pipes[i].Pipes;
                        for (var j = 0; j < pipes.Count; j++)
                        {
                            var pipe = pipes[j];
                            var start = WMMath.InClose(pipe.Pline.StartPoint, prestruct.Point, touchDistance);
                            var end = WMMath.InClose(pipe.Pline.EndPoint, prestruct.Point, touchDistance);
                            // A segment with both ends within touchDistance of prestruct is too short to give
                            // a direction, so it is skipped and stays free.
                            if (start && end)
                                continue;
                            //起点符合条件
                            if (start && !end)
                            {
                                // When the start point touches prestruct, the child goes to the
                                // far end point.
                                var dis = WMMath.Distance(prestruct.Point, pipe.Pline.StartPoint);
                                if (dis < mindis)
                                {
                                    vpipe = null;
                                    spepipe = null;
                                    mindis = dis;
                                }
                                WaterStruct firstSon = prestruct.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                datastruct.Add(prestruct);
                                datastruct1.Add(firstSon);
                                var son = pipedata.Find(e =>
                                {
                                    return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                        && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                });
                                if (son == null)
                                {
                                    son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                    pipedata.Add(son);
                                }
                                son.Pipes.Add(pipe);
                                pipes.RemoveAt(j--);
                                continue;
                            }
                            //终点符合条件
                            if (!start && end)
                            {
                                // When the end point touches prestruct, the child goes to the
                                // start point.
                                var dis = WMMath.Distance(prestruct.Point, pipe.Pline.EndPoint);
                                if (dis < mindis)
                                {
                                    vpipe = null;
                                    spepipe = null;
                                    mindis = dis;
                                }
                                WaterStruct firstSon = prestruct.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                datastruct.Add(prestruct);
                                datastruct1.Add(firstSon);
                                var son = pipedata.Find(e =>
                                {
                                    return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                        && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                });
                                if (son == null)
                                {
                                    son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                    pipedata.Add(son);
                                }
                                son.Pipes.Add(pipe);
                                pipes.RemoveAt(j--);
                                continue;
                            }
                            //求垂点
                            double[] dot = WMMath.GetCrossPoint(curstruct.Point, prestruct.Point, pipe.Pline.StartPoint, pipe.Pline.EndPoint);
                            if (dot != null)
                            {
                                //求pre和cur向量
                                double result1 = WMMath.DotProduct(dot, curstruct.Point, prestruct.Point);
                                double result2 = WMMath.DotProduct(dot, pipe.Pline.StartPoint, pipe.Pline.EndPoint);
                                // Above -0.01, the crossing is at or past an end of the edge and
                                // must then lie within touchDistance of prestruct. The code treats negative
                                // values as strictly inside the edge, and in that case a new node
                                // is inserted into the edge at the crossing.
                                if (result1 > -0.01)
                                {
                                    //当前点和垂点很近
                                    if (!WMMath.InClose(prestruct.Point, dot, touchDistance))
                                        continue;
                                    var result12 = WMMath.InClose(dot, pipe.Pline.StartPoint, touchDistance);
                                    var result13 = WMMath.InClose(dot, pipe.Pline.EndPoint, touchDistance);
                                    // When the crossing is at or past an end of the segment, the
                                    // ends near the crossing decide the child. When both ends are
                                    // near, the end closer to prestruct is used, and equal
                                    // distances show a message and leave the segment free. When
                                    // neither end is near, the segment also stays free.
                                    if (result2 > -0.01)
                                    {
                                        if (result12 && result13)
                                        {
                                            var result00 = WMMath.Distance(prestruct.Point, pipe.Pline.StartPoint);
                                            var result000 = WMMath.Distance(prestruct.Point, pipe.Pline.EndPoint);
                                            if (result00 > result000)
                                            {
                                                WaterStruct firstSon = prestruct.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                                datastruct.Add(prestruct);
                                                datastruct1.Add(firstSon);
                                                var son = pipedata.Find(e =>
                                                {
                                                    return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                        && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                                });
                                                if (son == null)
                                                {
                                                    son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                    pipedata.Add(son);
                                                }
                                                son.Pipes.Add(pipe);
                                                pipes.RemoveAt(j--);
                                            }
                                            else if (result000 > result00)
                                            {
                                                WaterStruct firstSon = prestruct.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                                datastruct.Add(prestruct);
                                                datastruct1.Add(firstSon);
                                                var son = pipedata.Find(e =>
                                                {
                                                    return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                        && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                                });
                                                if (son == null)
                                                {
                                                    son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                    pipedata.Add(son);
                                                }
                                                son.Pipes.Add(pipe);
                                                pipes.RemoveAt(j--);
                                            }
                                            else
                                            {
                                                MessageBox.Show("交点到当前线段的起点和终点的距离相等,请检查计算逻辑");
                                            }
                                        }
                                        else if (result12)
                                        {
                                            WaterStruct firstSon = prestruct.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                            datastruct.Add(prestruct);
                                            datastruct1.Add(firstSon);
                                            var son = pipedata.Find(e =>
                                            {
                                                return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                    && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                            });
                                            if (son == null)
                                            {
                                                son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                pipedata.Add(son);
                                            }
                                            son.Pipes.Add(pipe);
                                            pipes.RemoveAt(j--);
                                        }
                                        else if (result13)
                                        {
                                            WaterStruct firstSon = prestruct.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                            datastruct.Add(prestruct);
                                            datastruct1.Add(firstSon);
                                            var son = pipedata.Find(e =>
                                            {
                                                return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                    && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                            });
                                            if (son == null)
                                            {
                                                son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                pipedata.Add(son);
                                            }
                                            son.Pipes.Add(pipe);
                                            pipes.RemoveAt(j--);
                                        }
                                    }
                                    else
                                    {
                                        // When the crossing is strictly inside the segment, both
                                        // ends become children of prestruct, a tee at that node.
                                        WaterStruct firstSon1 = prestruct.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                        WaterStruct firstSon2 = prestruct.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                        datastruct.Add(prestruct);
                                        datastruct1.Add(firstSon1);
                                        datastruct.Add(prestruct);
                                        datastruct1.Add(firstSon2);
                                        var son = pipedata.Find(e =>
                                        {
                                            return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                        });
                                        if (son == null)
                                        {
                                            son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                            pipedata.Add(son);
                                        }
                                        son.Pipes.Add(pipe);
                                        pipes.RemoveAt(j--);
                                    }
                                }
                                else
                                {
                                    if (result2 > -0.01)
                                    {
                                        var result12 = WMMath.InClose(dot, pipe.Pline.StartPoint, touchDistance);
                                        var result13 = WMMath.InClose(dot, pipe.Pline.EndPoint, touchDistance);
                                        if (result12 && result13)
                                        {
                                            var result00 = WMMath.Distance(prestruct.Point, pipe.Pline.StartPoint);
                                            var result000 = WMMath.Distance(prestruct.Point, pipe.Pline.EndPoint);
                                            if (result00 > result000)
                                            {
                                                // InsertNode splits the edge at the crossing, with a
                                                // Guid built from prestruct's, so "h7_E" becomes
                                                // "h7_C". The segment's children hang from that new
                                                // node instead of prestruct.
                                                WaterStruct first = curstruct.InsertNode(prestruct.Guid.Replace("_E", "") + "_C", dot);
                                                WaterStruct first1 = first.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                                datastruct.Add(first);
                                                datastruct1.Add(first1);
                                                var son = pipedata.Find(e =>
                                                {
                                                    return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                        && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                                });
                                                if (son == null)
                                                {
                                                    son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                    pipedata.Add(son);
                                                }
                                                son.Pipes.Add(pipe);
                                                pipes.RemoveAt(j--);
                                            }
                                            else if (result000 > result00)
                                            {
                                                WaterStruct first = curstruct.InsertNode(prestruct.Guid.Replace("_E", "") + "_C", dot);
                                                WaterStruct first1 = first.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                                datastruct.Add(first);
                                                datastruct1.Add(first1);
                                                var son = pipedata.Find(e =>
                                                {
                                                    return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                        && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                                });
                                                if (son == null)
                                                {
                                                    son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                    pipedata.Add(son);
                                                }
                                                son.Pipes.Add(pipe);
                                                pipes.RemoveAt(j--);
                                            }
                                            else
                                            {
                                                MessageBox.Show("交点到当前线段的起点和终点的距离相等,请检查计算逻辑");
                                            }
                                        }
                                        else if (result12)
                                        {
                                            WaterStruct first = curstruct.InsertNode(prestruct.Guid.Replace("_E", "") + "_C", dot);
                                            WaterStruct first1 = first.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                            datastruct.Add(first);
                                            datastruct1.Add(first1);
                                            var son = pipedata.Find(e =>
                                            {
                                                return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                    && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                            });
                                            if (son == null)
                                            {
                                                son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                pipedata.Add(son);
                                            }
                                            son.Pipes.Add(pipe);
                                            pipes.RemoveAt(j--);
                                        }
                                        else if (result13)
                                        {
                                            WaterStruct first = curstruct.InsertNode(prestruct.Guid.Replace("_E", "") + "_C", dot);
                                            WaterStruct first1 = first.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                            datastruct.Add(first);
                                            datastruct1.Add(first1);
                                            var son = pipedata.Find(e =>
                                            {
                                                return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                    && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                            });
                                            if (son == null)
                                            {
                                                son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                                pipedata.Add(son);
                                            }
                                            son.Pipes.Add(pipe);
                                            pipes.RemoveAt(j--);
                                        }
                                    }
                                    else
                                    {
                                        //找到未处理垂线,相当于一个共线的三角形
                                        WaterStruct first = curstruct.InsertNode(prestruct.Guid.Replace("_E", "") + "_C", dot);
                                        // Here the crossing is inside both the edge and the
                                        // segment, so the new node in the edge gets both segment
                                        // ends as children.
                                        WaterStruct first1 = first.AddSon(pipe.GetStartdHandle(), pipe.Pline.StartPoint);
                                        WaterStruct first2 = first.AddSon(pipe.GetEndHandle(), pipe.Pline.EndPoint);
                                        datastruct.Add(first);
                                        datastruct1.Add(first1);
                                        datastruct.Add(first);
                                        datastruct1.Add(first2);
                                        var son = pipedata.Find(e =>
                                        {
                                            return e.Layer == _pipes[i].Layer && e.Color == _pipes[i].Color
                                                && e.Linetype == _pipes[i].Linetype && e.LineWeight == _pipes[i].LineWeight;
                                        });
                                        if (son == null)
                                        {
                                            son = new DPipe(_pipes[i].Layer, _pipes[i].Color, _pipes[i].Linetype, _pipes[i].LineWeight);
                                            pipedata.Add(son);
                                        }
                                        son.Pipes.Add(pipes[j]);
                                        pipes.RemoveAt(j--);
                                    }
                                }
                            }
                            else
                            {
                                // With no crossing, the segment is tested for running alongside
                                // the edge: the cross product of prestruct and the segment, over
                                // twice its length, must fall within ±sideBand. For example, 60 over a
                                // length of 10 gives 3, inside the default sideBand of 10. The nearest
                                // such segment within mindis becomes the candidate.
                                var result = WMMath.CrossProduct(prestruct.Point, pipe.Pline.StartPoint, pipe.Pline.EndPoint);
                                var val = result / (pipe.Pline.Length * 2);
                                if (val > -sideBand && val < sideBand)
                                {
                                    var val1 = WMMath.Dist_PointToLine(prestruct.Point, pipe);
                                    if (val1 < mindis)
                                    {
                                        spepipe = pipe;
                                        vpipe = _pipes[i];
                                        mindis = val1;
                                    }
                                }
                            }
                        }
                    }
                }
                // The candidate is joined at its end farther from prestruct and moved to the used
                // group.
                if (spepipe != null && vpipe != null)
                {
                    WaterStruct first = null;
                    var result1 = WMMath.Distance(prestruct.Point, spepipe.Pline.StartPoint);

                    var result2 = WMMath.Distance(prestruct.Point, spepipe.Pline.EndPoint);
                    if (result1 > result2)
                    {
                        first = prestruct.AddSon(spepipe.GetStartdHandle(), spepipe.Pline.StartPoint);
                        datastruct.Add(prestruct);
                        datastruct1.Add(first);
                    }
                    else
                    {
                        first = prestruct.AddSon(spepipe.GetEndHandle(), spepipe.Pline.EndPoint);
                        datastruct.Add(prestruct);
                        datastruct1.Add(first);
                    }
                    var son = pipedata.Find(e =>
                    {
                        return e.Layer == vpipe.Layer && e.Color == vpipe.Color
                            && e.Linetype == vpipe.Linetype && e.LineWeight == vpipe.LineWeight;
                    });
                    if (son == null)
                    {
                        son = new DPipe(vpipe.Layer, vpipe.Color, vpipe.Linetype, vpipe.LineWeight);
                        pipedata.Add(son);
                    }
                    son.Pipes.Add(spepipe);
                    vpipe.Pipes.Remove(spepipe);
                }
                if (datastruct.Count > 0)
                {
                    // Every new edge is traced depth first through GetBlock, advancing the
                    // progress meter once per edge.
                    for (var i = 0; i < datastruct.Count; i++)
                    {
                        _meter.MeterProgress();
                        var s1 = datastruct[i];
                        var s2 = datastruct1[i];
                        GetBlock(s1, s2, _pipes, _textCollection, _wblocks, pipedata, _meter, _parameters);
                    }
                }
            }
        }

        /// <summary>
        /// touchDistance starts as 25 * SubClass.Check and sideBand as 10; MarkSelectIndicator later replaces both
        /// with scale-based values.
        /// </summary>
        public WaterDetected()
        {
            touchDistance = SubClass.Check * 25;
            sideBand = 10;
        }
        /// <summary>
        /// touchDistance is the distance within which GetLine treats a point as touching a node or a crossing.
        /// </summary>
        private double touchDistance;
        /// <summary>
        /// sideBand is the band for the side-by-side test in GetLine.
        /// </summary>
        private double sideBand;
    }
}
