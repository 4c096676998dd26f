/*
 * The rest of ElectDetected: the route search itself. Detected traces the pipe network of one
 * floor outwards from the start box (CrucialClac.GetBlock binds the box and follows the pipes that
 * leave it, block by block) and gives one Result when a traced pipe ends at the end box; the route
 * is the path of the pipe tree from the box to that end. The searches towards a line rather than a
 * box end when the trace reaches that line.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    public partial class ElectDetected
    {
        private partial class TempLine
        {
            public Point3d Start { get; set; }
            public Point3d End { get; set; }
        }

        public partial class GNext
        {
            public Point3d Pt { get; set; }
        }

        /// <summary>
        /// Traces the floor's pipes from startBlock and returns the route to endBlock, or none when
        /// no traced pipe ends near it. pt1 and pt2 (the start's extents) are not needed for the
        /// trace.
        /// </summary>
        private List<Result> Detected(Data layer, List<DPline> ponts, List<DPline> gaps, List<DPipe> pipes, List<GapBorder> borders, BlockReference startBlock, BlockReference endBlock, bool crossFloor, string guid, double[] pt1, double[] pt2)
        {
            List<Result> results = new List<Result>();
            PipeStruct root = Trace(layer, ponts, gaps, pipes.SelectMany(p => p.Pipes).ToList(), startBlock, endBlock);
            Connection end = SubClass.resultLines.EndPoint;
            if (end != null)
            {
                Result result = new Result(layer.Height, layer.Guid, layer.DownHeight, layer.Name, guid);
                KeepRoute(root, end.Son);
                result.AddFirstPipes(root, null, null);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Sets the shared search state for one floor and runs the trace from the start box; the
        /// tree's root is the box position.
        /// </summary>
        private static PipeStruct Trace(Data layer, List<DPline> ponts, List<DPline> gaps, List<DPline> pipes, BlockReference startBlock, BlockReference endBlock)
        {
            SubClass.Ponts = ponts;
            SubClass.Gaps = gaps;
            SubClass.Pipes = pipes;
            SubClass.Start = startBlock;
            SubClass.End = endBlock;
            SubClass.resultLines = new TempResult();
            SubClass.Continue = true;
            SubClass.Blocks = new List<DefineBlock>(layer.Blocks);
            Extents3d box = startBlock.Bounds.Value;
            SubClass.Blocks.Add(new DefineBlock(startBlock.Id, startBlock.Name, "", startBlock.Handle.ToString(), startBlock.Layer,
                startBlock.Position.ToArray(), box.MinPoint.ToArray(), box.MaxPoint.ToArray(), DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Precision));
            string handle = startBlock.Handle.ToString();
            PipeStruct root = new PipeStruct(startBlock.Position, true, handle, 0);
            PipeStruct start = root.AddSon(startBlock.Position, false, handle + "_B");
            CrucialClac.GetBlock(root, start);
            return root;
        }

        /// <summary>
        /// Cuts the tree down to the route from node to end, without the branches beside it or
        /// below end; whether end lies below node.
        /// </summary>
        private static bool KeepRoute(PipeStruct node, PipeStruct end)
        {
            if (node == end)
                node.Son = null;
            else
                node.Son?.RemoveAll(son => !KeepRoute(son, end));
            return node == end || node.Son?.Count > 0;
        }

        /// <summary>
        /// The end of the piece of line farthest along the route below node, dist being the
        /// route's length to node: an edge whose lower node carries the line's handle and whose
        /// two nodes lie on the line (within a millimetre, SubClass.Check drawing units).
        /// </summary>
        private static void LastPiece(PipeStruct node, DPline line, double dist, ref double farthest, ref PipeStruct end)
        {
            if (node.Son == null)
                return;
            foreach (var son in node.Son)
            {
                double along = dist + WMMath.Distance(node.Self, son.Self);
                if (along > farthest && son.Self.Handle.StartsWith(line.Guid + "_") && WMMath.Dist_PointToLine(node.Self, line) < SubClass.Check && WMMath.Dist_PointToLine(son.Self, line) < SubClass.Check)
                {
                    farthest = along;
                    end = son;
                }
                LastPiece(son, line, along, ref farthest, ref end);
            }
        }

        /// <summary>
        /// Routes from the start box to a picked line: the line counts as reached when the trace
        /// takes one of its pieces into the tree; the line's own kind (colour, layer, line weight as
        /// the conditions ask) picks the pipes traced.
        /// </summary>
        private List<DetectedResult> DetectRoute(BlockReference startBlock, string startGuid, DPline line, Color color, string basiclayer, LineWeight lineweight, double translateScale, double zoomScale, double[] pt1, double[] pt2)
        {
            var st = DwgCollection.Datas.Find(p => p.Guid == startGuid);
            var layer = st?.Datas.Find(p => p.ContainsPoint(startBlock.Position));
            if (layer == null) return null;
            SubClass.EndType = ConnectionType.None;
            return RouteToLine(layer, startGuid, startBlock, line, color, basiclayer, lineweight);
        }

        private List<DetectedResult> RouteToLine(Data layer, string guid, BlockReference startBlock, DPline line, Color color, string basiclayer, LineWeight lineweight)
        {
            var results = new List<DetectedResult>();
            List<DPline> pipes = GetOtherLines(layer.Pipes, color, basiclayer, line.Pline.Linetype, lineweight);
            PipeStruct root = Trace(layer, new List<DPline>(layer.Ponts), new List<DPline>(layer.Gaps), pipes, startBlock, null);
            // The route ends where the picked line's piece farthest along it ends: the trace splits
            // a line at a branch into pieces that all carry its handle, as a polyline's segments
            // carry the polyline's, so only the pieces lying on the picked line (of a polyline, the
            // segment picked) count.
            PipeStruct reached = null;
            double farthest = -1;
            LastPiece(root, line, 0, ref farthest, ref reached);
            if (reached != null)
            {
                KeepRoute(root, reached);
                Result result = new Result(layer.Height, layer.Guid, layer.DownHeight, layer.Name, guid);
                result.AddFirstPipes(root, null, null);
                results.Add(new DetectedResult(ConnectionType.Box, SubClass.EndType) { BasicLayer = result });
            }
            return results;
        }

        /// <summary>
        /// The routes to a picked line from every start box (配电箱图块 marked 起点) on the line's
        /// floor in every loaded drawing.
        /// </summary>
        private List<DetectedResult> GetResultWithCondition(DPline line, Color color, string basiclayer, LineWeight lineweight)
        {
            var results = new List<DetectedResult>();
            foreach (var dwg in DwgCollection.Datas)
            {
                var layer = dwg.Datas.Find(p => p.ContainsPoint(line.Pline.StartPoint));
                if (layer == null) continue;
                TypedValue[] filter = { new TypedValue((int)DxfCode.Start, "INSERT"), new TypedValue((int)DxfCode.BlockName, "CCZA配电箱图块") };
                DBObjectCollection boxes = SelectionHelp.SelectEntitys(dwg.Doc.Editor, dwg.Doc.Database, filter, layer.Pts);
                if (boxes == null) continue;
                foreach (DBObject box in boxes)
                {
                    var start = box as BlockReference;
                    if (start == null || Help.GetAttribute(start).FirstOrDefault(a => a.Key == "标记").Value != "起点") continue;
                    results.AddRange(RouteToLine(layer, dwg.Guid, start, line, color, basiclayer, lineweight));
                }
            }
            return results;
        }

        /// <summary>
        /// What a route ends at, from the name of the drawing's block at the end point: a pump, a
        /// fan, a light or a rolling door; otherwise a box.
        /// </summary>
        private ConnectionType GetConnectType(Point3d position)
        {
            var dwg = DwgCollection.Datas.Find(p => p.Guid == XDataHelp.GetDocTag(doc));
            var layer = dwg?.Datas.Find(p => p.ContainsPoint(position));
            var block = layer?.Blocks.Find(b => b.IsContainer(position));
            string name = block == null ? "" : block.name;
            if (name.Contains("泵")) return ConnectionType.Pump;
            if (name.Contains("风机")) return ConnectionType.Fan;
            if (name.Contains("灯")) return ConnectionType.Light;
            if (name.Contains("卷帘")) return ConnectionType.RollingDoor;
            return ConnectionType.Box;
        }

        /// <summary>
        /// Labels a block with its handle at its centre, as the lines are labelled with their
        /// Guid.
        /// </summary>
        private void ShowTag(DefineBlock block, BlockTableRecord btr, Transaction trans, Color color)
        {
            DBText text = new DBText();
            text.TextString = block.handle;
            text.Position = new Point3d(block.center[0], block.center[1], 0.0);
            text.Color = color;
            text.Layer = "测试标记图层";
            text.Height = 50;
            btr.AppendEntity(text);
            trans.AddNewlyCreatedDBObject(text, true);
        }
    }
}
