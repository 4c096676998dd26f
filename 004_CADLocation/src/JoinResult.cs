/*
 * Picks the shortest acceptable candidate route and draws it into AutoCAD drawings.
 * getMinLengthResult first filters candidates against the kinds of run named, in order, in the
 * shared SubClass.BasicCalc text. It then sums getLength over each survivor's basic layer and
 * other layers and keeps the smallest total. AppendEntity for a DetectedResult visits each layer's
 * drawing, locks it, makes its database the working one and hands the layer to PutBlockAndLine
 * inside one transaction per layer; the single-layer overload works against a database the caller
 * supplies. PutBlockAndLine turns conduit, tray, trench and shaft point lists into coloured
 * polylines on the given layer and records each run's length divided by the scale, together with
 * the new entities' handles.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.Colors;


using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

namespace CADLocation
{
    public partial class JoinResult
    {
        /// <summary>
        /// 获取长度最小的DetectedResult
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DetectedResult getMinLengthResult(List<DetectedResult> list)
        {
            DetectedResult result = null;
            if (list != null && list.Count > 0)
            {
                // Any accepted total must be at or under this start value; if no candidate passes
                // the filter it is never lowered and result stays null.
                double minLength = 10000000000;//足够大的初始值
                //是否有隧道类型匹配
                if (!string.IsNullOrEmpty(SubClass.BasicCalc))
                {
                    foreach (var item in list)
                    {
                        // Each index is the position of a kind's marker in BasicCalc, or -1 when
                        // absent, and their relative order decides which conduit list and which
                        // floor must hold a run. Example: for 电缆沟水平桥架水平配管水平, j = 0, k = 5, l = 9
                        // and i = -1.
                        int i = SubClass.BasicCalc.IndexOf("电井垂直");
                        int j = SubClass.BasicCalc.IndexOf("电缆沟水平");
                        int k = SubClass.BasicCalc.IndexOf("桥架水平");
                        int l = SubClass.BasicCalc.IndexOf("配管水平");
                        // Shaft route: the candidate must span more than one floor. Kinds whose
                        // markers come before the shaft marker must be present on the basic layer,
                        // and conduit listed before the shaft needs both FirstPipes and
                        // SeconsPipes there.
                        if (i > -1)
                        {
                            if (item.OtherLayers == null || item.OtherLayers.Count == 0)
                            {
                                continue;
                            }
                            if ((j < i && j > -1 && (item.BasicLayer.GapResult == null || item.BasicLayer.GapResult.Count == 0)) || (k < i && k > -1 && (item.BasicLayer.PontResult == null || item.BasicLayer.PontResult.Count == 0)))
                            {
                                continue;
                            }
                            if ((l < i && l > -1 && (item.BasicLayer.FirstPipes == null || item.BasicLayer.SeconsPipes == null)) )
                            {
                                continue;
                            }
                            // Searching again from the shaft marker makes j, k and l mark only the
                            // kinds listed after the shaft; those are checked on the other floors,
                            // not on the basic layer.
                            j = SubClass.BasicCalc.IndexOf("电缆沟水平", i);
                            k = SubClass.BasicCalc.IndexOf("桥架水平", i);
                            l = SubClass.BasicCalc.IndexOf("配管水平", i);
                            bool isxz = false;
                            //找到了高层智能桥架类型的 遍历每层数据是否完整
                            foreach (var ceng in item.OtherLayers)
                            {
                                bool aaa = true;
                                if (j > -1)
                                {
                                    if (ceng.GapResult == null || ceng.GapResult.Count == 0)
                                    {
                                        aaa = false;
                                    }
                                }
                                if (k > -1)
                                {
                                    if (ceng.PontResult == null || ceng.PontResult.Count == 0)
                                    {
                                        aaa = false;
                                    }
                                }
                                if (l > -1)
                                {
                                    if (ceng.FirstPipes == null || ceng.SeconsPipes == null)
                                    {
                                        aaa = false;
                                    }
                                }
                                if (aaa)
                                {
                                    isxz = aaa;
                                    break;
                                }
                            }
                            if (isxz)
                            {
                                goto jsLength;
                            }
                            // No other floor was complete, so this shaft candidate is dropped.
                            continue;
                        }
                        // Without a shaft marker, only single-floor candidates are considered.
                        if (item.OtherLayers!=null&&item.OtherLayers.Count>0)
                        {
                            continue;
                        }
                        // Trench listed: the basic layer must have trench points before tray and
                        // conduit are checked.
                        if (j > -1)
                        {
                            if (item.BasicLayer.GapResult == null || item.BasicLayer.GapResult.Count == 0)
                            {
                                continue;
                            }
                            if (k > -1)
                            {
                                if (item.BasicLayer.PontResult == null || item.BasicLayer.PontResult.Count == 0)
                                {
                                    continue;
                                }
                                if (l > -1)
                                {
                                    // Conduit listed before the tray needs FirstPipes. A second
                                    // conduit marker after the tray then needs SeconsPipes; with
                                    // no second marker, the candidate is accepted only when it has
                                    // no SeconsPipes. Example: 配管水平桥架水平配管水平 gives l = 0 and k = 4,
                                    // and the search from 4 finds 8, so both lists are needed.
                                    if (l < k)
                                    {
                                        if (item.BasicLayer.FirstPipes == null)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            l = SubClass.BasicCalc.IndexOf("配管水平", k);
                                            if (l > -1)
                                            {
                                                if (item.BasicLayer.SeconsPipes == null)
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                if (item.BasicLayer.SeconsPipes == null)
                                                {
                                                    goto jsLength;
                                                }
                                                continue;
                                            }
                                        }
                                        
                                    }
                                    else
                                    {
                                        // Conduit listed only after the tray: SeconsPipes must
                                        // exist, and FirstPipes is not checked.
                                        if (item.BasicLayer.SeconsPipes == null)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    // No conduit marker: any conduit list on the candidate rules
                                    // it out.
                                    if (item.BasicLayer.FirstPipes != null || item.BasicLayer.SeconsPipes != null)
                                    {
                                        continue;
                                    }
                                }
                            }
                            else
                            {
                                // Trench without tray: a conduit marker needs SeconsPipes. With no
                                // conduit marker, the candidate is accepted only if SeconsPipes is
                                // null; FirstPipes is never looked at here.
                                if (l > -1)
                                {
                                    if (item.BasicLayer.SeconsPipes == null)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (item.BasicLayer.SeconsPipes == null)
                                    {
                                        goto jsLength;
                                    }
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // No trench marker: a candidate that has trench points is dropped, so
                            // the kinds found must match the kinds listed rather than merely
                            // include them.
                            if (item.BasicLayer.GapResult != null && item.BasicLayer.GapResult.Count > 0)
                            {
                                continue;
                            }
                            if (k > -1)
                            {
                                if (item.BasicLayer.PontResult == null || item.BasicLayer.PontResult.Count == 0)
                                {
                                    continue;
                                }
                                if (l > -1)
                                {
                                    if (l < k)
                                    {
                                        if (item.BasicLayer.FirstPipes == null)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            l = SubClass.BasicCalc.IndexOf("配管水平", k);
                                            if (l > -1)
                                            {
                                                if (item.BasicLayer.SeconsPipes == null)
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                if (item.BasicLayer.SeconsPipes == null)
                                                {
                                                    goto jsLength;
                                                }
                                                continue;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        if (item.BasicLayer.SeconsPipes == null)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    if (item.BasicLayer.FirstPipes != null || item.BasicLayer.SeconsPipes != null)
                                    {
                                        continue;
                                    }
                                }
                            }
                            else
                            {
                                if (l > -1)
                                {
                                    if (item.BasicLayer.SeconsPipes == null)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Neither trench nor tray listed: with no conduit marker, a
                                    // candidate that has SeconsPipes is dropped; otherwise it
                                    // falls through to the length sum.
                                    if (item.BasicLayer.SeconsPipes != null)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        // Every accepted candidate reaches this point, either by falling through
                        // or by a goto from the branches above.
                        jsLength:
                        //再计算长度
                        double count = 0;
                        // The total is getLength of the basic layer plus getLength of every other
                        // floor.
                        if (item.BasicLayer != null)
                        {
                            count += getLength(item.BasicLayer);
                        }
                        if (item.OtherLayers != null && item.OtherLayers.Count > 0)
                        {
                            foreach (var other in item.OtherLayers)
                            {
                                count += getLength(other);
                            }
                        }
                        // With <=, a later candidate of equal length replaces an earlier one, so
                        // ties go to the last one in the list.
                        if(count<=minLength)
                        {
                            minLength = count;
                            result = item;
                        }
                    }
                }
                else
                {
                    // With no BasicCalc text, every candidate is measured, with no check of its
                    // kinds or its floor count.
                    foreach (var item in list)
                    {
                        double count = 0;
                        if (item.BasicLayer != null)
                        {
                            count += getLength(item.BasicLayer);
                        }
                        if (item.OtherLayers != null && item.OtherLayers.Count > 0)
                        {
                            foreach (var other in item.OtherLayers)
                            {
                                count += getLength(other);
                            }
                        }
                        if(count<=minLength)
                        {
                            minLength = count;
                            result = item;
                        }
                    }
                }
                // A best total under 1 drawing unit counts as no route at all. Null is then
                // returned even though a candidate was chosen, for example one whose layers all
                // measure 0.
                if(minLength<1)
                {
                    result = null;
                }
            }
            // Null for a null or empty list, when no candidate passes the filter, or when the best
            // total is under 1.
            return result;
        }
        /// <summary>
        /// 单层长度: the drawing length of the layer's tray, trench and shaft runs and of its
        /// conduit runs, measured as PutBlockAndLine draws them but without drawing anything.
        /// </summary>
        private static double getLength(Result e)
        {
            double length = 0;
            foreach (var points in new[] { e.PontResult, e.GapResult, e.WellResult })
            {
                if (points == null) continue;
                for (int i = 1; i < points.Count; i++)
                    length += points[i - 1].DistanceToOther(points[i]);
            }
            foreach (var pipe in new[] { e.FirstPipes, e.SeconsPipes })
            {
                if (pipe == null) continue;
                var runs = pipe.GetRealPipe(new Dictionary<string, List<string>>(), false);
                if (runs == null) continue;
                foreach (var run in runs)
                    for (int i = 1; i < run.Coor.Count / 2; i++)
                        length += Math.Sqrt(Math.Pow(run.Coor[i * 2] - run.Coor[i * 2 - 2], 2) + Math.Pow(run.Coor[i * 2 + 1] - run.Coor[i * 2 - 1], 2));
            }
            return length;
        }
        /// <summary>
        /// 将检测结果的各层线段绘制到对应图纸
        /// </summary>
        /// <param name="e"></param>
        /// <param name="layerName"></param>
        /// <returns></returns>
        public static FinalResult AppendEntity(DetectedResult e,string layerName,double scale,string typeOfRes,Color color)
        {
            // A null route yields null, and nothing is drawn.
            if(e==null)
            {
                return null;
            }
            // FinalResult collects one BasicResult per drawn layer: Basic for the basic layer, and
            // Second for the other floors in OtherLayers order.
            FinalResult res = new FinalResult(e.typesecond, typeOfRes);
            if (e.BasicLayer != null)
            {
                Result layer = e.BasicLayer;
                // The layer's drawing is found by its docGuid in DwgCollection.Datas. The current
                // working database is saved so it can be restored after drawing into that
                // document.
                var bdata = DwgCollection.Datas.Find(m => m.Guid == layer.docGuid);
                Database ds = HostApplicationServices.WorkingDatabase;
                Autodesk.AutoCAD.ApplicationServices.Document doc = bdata.Doc;
                // The document is locked before its database becomes the working database and a
                // transaction starts; the lock is released only after the commit.
                DocumentLock doc_lock = doc.LockDocument();
                try
                {
                HostApplicationServices.WorkingDatabase = doc.Database;
                Transaction trans = HostApplicationServices.WorkingDatabase.StartTransaction();
                using (trans)
                {
                    BlockTableRecord btrModel_layer1 = (BlockTableRecord)trans.GetObject(HostApplicationServices.WorkingDatabase.CurrentSpaceId, OpenMode.ForWrite);
                    res.Basic = new BasicResult(layer.layerName,layer.layerHeight,layer.layerDownHeight,layer.docGuid);
                    // PutBlockAndLine adds entities to the current space, opened for write, and
                    // fills res.Basic with the run lengths and handles.
                    PutBlockAndLine(layer,layerName,trans,HostApplicationServices.WorkingDatabase, btrModel_layer1,res.Basic,scale,color);
                    btrModel_layer1.DowngradeOpen();
                    trans.Commit();
                }
                }
                finally
                {
                doc_lock.Dispose();
                // Restoring the saved working database returns AutoCAD to the database it was
                // using before this layer was drawn.
                HostApplicationServices.WorkingDatabase = ds;
                }
            }
            if(e.OtherLayers!=null)
            {
                // Second is created whenever OtherLayers is non-null, so an empty OtherLayers
                // gives an empty list rather than null.
                res.Second=new List<BasicResult>();
                foreach (var item in e.OtherLayers)
                {
                    // Each other floor may be in a different drawing, so each one gets its own
                    // lock, working-database switch and transaction, handled one floor at a time.
                    var doc = DwgCollection.Datas.Find(m => m.Guid == item.docGuid).Doc;
                    Database ds = HostApplicationServices.WorkingDatabase;
                    DocumentLock doc_lock = doc.LockDocument();
                    try
                    {
                    HostApplicationServices.WorkingDatabase = doc.Database;
                    Transaction trans = HostApplicationServices.WorkingDatabase.StartTransaction();
                    using (trans)
                    {
                        BlockTableRecord btrModel_layer1 = (BlockTableRecord)trans.GetObject(HostApplicationServices.WorkingDatabase.CurrentSpaceId, OpenMode.ForWrite);
                        BasicResult ress = new BasicResult(item.layerName,item.layerHeight,item.layerDownHeight,item.docGuid);
                        PutBlockAndLine(item, layerName, trans, HostApplicationServices.WorkingDatabase, btrModel_layer1, ress, scale, color);
                        res.Second.Add(ress);
                        btrModel_layer1.DowngradeOpen();
                        trans.Commit();
                    }
                    }
                    finally
                    {
                    doc_lock.Dispose();
                    HostApplicationServices.WorkingDatabase = ds;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// 在指定数据库中绘制单层结果
        /// </summary>
        /// <param name="e"></param>
        /// <param name="layerName"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public static AppendResult AppendEntity(Result e,string layerName,Database db,double scale,string name,Color color)
        {
            // Unlike the other overload, this one neither locks a document nor changes the working
            // database; it draws straight into the database passed in.
            AppendResult result = new AppendResult();
            result.DocName = name;
            result.LayerHeight = e.layerHeight;
            Transaction trans = db.StartTransaction();
            using (trans)
            {
                BlockTableRecord btrModel_layer1 = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                // AppendResult is passed where PutBlockAndLine takes a BasicResult, so the run
                // lengths land in the inherited fields next to the DocName and LayerHeight set
                // above.
                PutBlockAndLine(e,layerName, trans, db,btrModel_layer1,result,scale,color);
                // The conduit run and its heights are what the program reads, as Pipe and Height.
                result.Pipe = result.FirstPipe;
                result.Height = result.FirstHeight;
                btrModel_layer1.DowngradeOpen();
                trans.Commit();
            }
            return result;
        }
        /// <summary>
        /// 绘制单层结果的具体操作
        /// </summary>
        /// <param name="e"></param>
        /// <param name="layerName"></param>
        /// <param name="trans"></param>
        /// <param name="db"></param>
        private static void PutBlockAndLine(Result e,string layerName, Transaction trans, Database db, BlockTableRecord btrModel_layer1,BasicResult model,double xs,Color color)
        {
            // These static SubClass fields are overwritten on every call, so after several layers
            // they hold the transaction, block id and layer of the last layer drawn. The block
            // scale is half the configured DefineAttribute block scale.
            SubClass.BlockID = BlockManager.CheckBlock(db, "CCZA垂直高度标记");
            SubClass.Tran = trans;
            SubClass.BlcokColor = Color.FromRgb(0, 0, 255);
            SubClass.BlockLayer = layerName;
            SubClass.BlockScale = new Scale3d(DefineAttribute.dfattr.BlockScale * 0.5);
            SubClass.BlockAttdef = new Dictionary<string, string>();
            SubClass.BlockAttdef.Add("垂直", "");
            #region 配管水平距离测量
            // The same true flag is passed to GetRealPipe for both conduit lists.
            bool isFirst = true;
            if (e.FirstPipes !=null)
            {
                // The floor is looked up by the layer's handle within its drawing's data, and its
                // Guid is written as XData on every kept conduit polyline. When no floor matches,
                // a message is shown and drawing goes on.
                var data = DwgCollection.Datas.Find(m => m.Guid == e.docGuid);
                var floor = data.Datas.Find(m => m.Guid == e.handle);
                if(floor==null)
                {
                    MessageBox.Show("未获取到当前楼层数据");
                }
                //假设只有一个长度单位
                List<string> handleVertical = new List<string>();
                double verticals = 0;
                Dictionary<string, List<string>> dictn = new Dictionary<string, List<string>>();
                // GetRealPipe fills dictn, which is stored as FirstHeight, and returns runs whose
                // Coor holds a flat x, y list.
                List<RealPipe> ids = e.FirstPipes.GetRealPipe(dictn, isFirst);
                foreach (var id in ids)
                {
                    Polyline text = new Polyline();
                    text.Color = color;
                    text.Layer = layerName;
                    // Coor pairs become vertices, with x at even positions and y at odd ones. A
                    // list of 6 numbers gives 3 vertices; a trailing odd value is skipped by the
                    // integer division.
                    for (int i = 0; i < id.Coor.Count / 2; i++)
                    {
                        text.AddVertexAt(i, new Point2d(id.Coor[i * 2], id.Coor[i * 2 + 1]), 0, 0, 0);
                    }
                    // Runs shorter than SubClass.Check are never added to the database. Conduit
                    // keeps runs with >=, while the tray, trench and shaft runs below need >.
                    if (text.Length >= SubClass.Check*1.0)
                    {
                        var i = btrModel_layer1.AppendEntity(text);
                        trans.AddNewlyCreatedDBObject(text, true);
                        // The handle is read after the polyline has been appended to the database,
                        // which is when it receives one.
                        handleVertical.Add(text.Handle.ToString());
                        verticals += text.Length;
                        // XData links the new polyline to its source line handle and to the
                        // floor's Guid.
                        XDataHelp.SetXData("图块识别关联图元", text, id.LineHandle);                       
                        if (floor != null)
                        {
                            XDataHelp.SetXData("CCZA", text, floor.Guid);
                        }
                    }
                }
                // The summed drawing length divided by the scale, with at most two decimals: 12345
                // units at xs 100 gives 123.45 and 250 gives 2.5. With no kept runs it records 0.
                model.FirstPipe = new DetectedKeyValue("[配管水平]", (verticals / xs).ToString("0.##"), handleVertical);
                model.FirstHeight = dictn;
            }
            if (e.SeconsPipes != null)
            {
                // Handled like the first conduit list, but the results go to SecondPipe and
                // SecondHeight.
                var data = DwgCollection.Datas.Find(m => m.Guid == e.docGuid);
                var floor = data.Datas.Find(m => m.Guid == e.handle);
                if(floor==null)
                {
                    MessageBox.Show("未获取到当前楼层数据");
                }
                //假设只有一个长度单位
                List<string> handleVertical = new List<string>();
                double verticals = 0;
                Dictionary<string, List<string>> dictn = new Dictionary<string, List<string>>();
                List<RealPipe> ids = e.SeconsPipes.GetRealPipe(dictn, isFirst);
                foreach (var id in ids)
                {
                    Polyline text = new Polyline();
                    text.Color = color;
                    text.Layer = layerName;
                    for (int i = 0; i < id.Coor.Count / 2; i++)
                    {
                        text.AddVertexAt(i, new Point2d(id.Coor[i * 2], id.Coor[2 * i + 1]), 0, 0, 0);
                    }
                    if (text.Length >= SubClass.Check*1.0)
                    {
                        var i = btrModel_layer1.AppendEntity(text);
                        trans.AddNewlyCreatedDBObject(text, true);
                        handleVertical.Add(text.Handle.ToString());
                        verticals += text.Length;
                        XDataHelp.SetXData("图块识别关联图元", text, id.LineHandle);
                        if (floor != null)
                        {
                            XDataHelp.SetXData("CCZA", text, floor.Guid);
                        }
                    }
                }
                model.SecondPipe = new DetectedKeyValue("[配管水平]", (verticals / xs).ToString("0.##"), handleVertical);
                model.SecondHeight = dictn;
            }
#endregion
            #region 桥架水平距离测量
            if (e.PontResult != null)
            {
                // All tray points form a single polyline in list order; fewer than two points give
                // length 0, so nothing is drawn.
                Polyline line = new Polyline();
                line.Color = color;
                line.Layer = layerName;
                for (int i = 0; i < e.PontResult.Count; i++)
                {
                    line.AddVertexAt(i, e.PontResult[i].ToP2d(), 0, 0, 0);
                }
                // If the run is too short, model.Pont is left unset.
                if (line.Length > SubClass.Check * 1.0)
                {
                    var oo = btrModel_layer1.AppendEntity(line);
                    trans.AddNewlyCreatedDBObject(line, true);
                    model.Pont = new DetectedKeyValue("[桥架水平]", (line.Length/xs).ToString("0.##"), new List<string> { line.Handle.ToString() });
                }
            }
#endregion
            #region 电缆沟水平距离测量
            // Trench points are drawn the same way and recorded in model.Gap.
            if (e.GapResult != null)
            {
                Polyline line = new Polyline();
                line.Color = color;
                line.Layer = layerName;
                for (int i = 0; i < e.GapResult.Count; i++)
                {
                    line.AddVertexAt(i, e.GapResult[i].ToP2d(), 0, 0, 0);
                }
                if (line.Length > SubClass.Check * 1.0)
                {
                    var oo = btrModel_layer1.AppendEntity(line);
                    trans.AddNewlyCreatedDBObject(line, true);
                    model.Gap = new DetectedKeyValue("[电缆沟水平]", (line.Length / xs).ToString("0.##"), new List<string> { line.Handle.ToString() });
                }
            }
#endregion
            #region 电井水平距离测量
            // This floor's shaft points become one polyline, recorded in model.Well when it is
            // longer than SubClass.Check.
            if(e.WellResult!=null)
            {
                Polyline well = new Polyline();
                well.Color = color;
                well.Layer = layerName;
                for (int i = 0; i < e.WellResult.Count; i++)
                {
                    well.AddVertexAt(i, e.WellResult[i].ToP2d(), 0, 0, 0);
                }
                if (well.Length > SubClass.Check * 1.0)
                {
                    var oo = btrModel_layer1.AppendEntity(well);
                    trans.AddNewlyCreatedDBObject(well, true);
                    model.Well = new DetectedKeyValue("[电井水平]", (well.Length / xs).ToString("0.##"), new List<string> { well.Handle.ToString() });
                }
            }
            #endregion
        }
    }
}
