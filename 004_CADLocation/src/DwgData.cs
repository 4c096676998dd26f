/*
 * Builds a per-floor snapshot of the open drawing. The constructor finds the floor outlines, wraps
 * each one in a Data object and hands it to AddLayerData. AddLayerData runs a fixed sequence of
 * filtered selections, each limited to that floor's outline points. The selections share one
 * TypedValue list, which every filter helper clears and refills. Their results become tray
 * segments, gaps, pipe groups, blocks, cross-floor markers, a base point, indicators, water blocks
 * and text labels. Tray segments are collected first because the gap and pipe steps both test
 * against e.Ponts.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
namespace CADLocation
{
    public partial class DwgData
    {
        public Document Doc { get; set; }
        public string Guid { get; set; }
        public string name { get; set; }
        public List<Data> Datas { get; set; }
        /// <summary>
        /// Identifier of the placeholder floor that GetLayerData builds when the drawing has no
        /// floor outlines; it fills both the id and handle slots of that Layer.
        /// </summary>
        public string EmptyLayer = "@_BELSAVEX_@2D6A881C-656C-4660-874F-E7EA1D768718";//透明图层
        /// <summary>
        /// Stores the identity values, then builds one Data per floor and fills it at once. Doc is
        /// kept, but the database and editor are passed down explicitly.
        /// </summary>
        public DwgData(string _name, string _guid, Document doc)
        {
            name = _name;
            Guid = _guid;
            Doc = doc;
            Database db = doc.Database;
            Editor edt = doc.Editor;
            Datas = new List<Data>();
            List<Layer> layers = GetLayerData(doc);
            // GetLayerData never returns null, and it returns a placeholder floor when no outline
            // is found. This branch is therefore taken only when outlines exist but none of them
            // carries floor xdata.
            if (layers != null && layers.Count > 0)
            {
                foreach (var it in layers)
                {
                    var dt = new Data(it);
                    // The Data is added to Datas before it is filled, so each floor's entry exists
                    // even if filling it throws partway through.
                    this.Datas.Add(dt);
                    AddLayerData(dt, edt, db);
                }
            }
            else
            {
                var ed = doc.Editor;
                ed.WriteMessage("该图纸未获取到楼层数据");
            }
        }
        /// <summary>
        /// 多段线打断: a polyline with more than two vertices is cut into one DPline per
        /// consecutive vertex pair, each carrying the polyline handle as its parent and its index,
        /// so the pieces can later be traced back to their source (four vertices give segments
        /// 0–1, 1–2 and 2–3); a shorter one becomes a single DPline. Each joins lines through
        /// DePartLine at 100 drawing units times SubClass.Check.
        /// </summary>
        public static void AddPolyline(Polyline pl, List<DPline> lines)
        {
            var scale = 100 * SubClass.Check;
            if (pl.NumberOfVertices > 2)
            {
                string handle = pl.Handle.ToString();
                for (int s = 0; s < pl.NumberOfVertices - 1; s++)
                {
                    DPline dp = new DPline(pl.GetPoint3dAt(s), pl.GetPoint3dAt(s + 1), pl.Layer, handle, handle, s);
                    LineHelp.DePartLine(0, dp, lines, scale);
                }
            }
            else
            {
                DPline dp = new DPline(pl);
                LineHelp.DePartLine(0, dp, lines, scale);
            }
        }

        /// <summary>
        /// 间隙线边界: the floor's gaps from index first on, tested against its tray segments.
        /// </summary>
        public static void AddGapBorders(Data e, int first)
        {
            // g_p is the gap-to-tray distance threshold, scaled by the same SubClass.Check factor
            // that was used for splitting.
            var g_p = SubClass.condition.Gap_Pont_Condition * (SubClass.Check);
            for (int j = first; j < e.Gaps.Count; j++)
            {
                // Each gap is tested against the tray segments and may add entries to e.Borders.
                // When the test returns true, the extra j++ skips the next gap. For example, if
                // gap 0 returns true, the following iteration examines gap 2, so gap 1 is never
                // tested.
                var contain = LineHelp.GetGapBorderOfPont(e.Gaps[j], e.Ponts, g_p, e.Borders, j);
                if (contain) j++;//舍弃一个
            }
        }

        /// <summary>
        /// 追加图层信息
        /// </summary>
        /// <param name="e"></param>
        /// <param name="edt"></param>
        /// <param name="db"></param>
        public void AddLayerData(Data e, Editor edt, Database db)
        {
            var trans = db.StartTransaction();
            try
            {
            List<TypedValue> filter = new List<TypedValue>();
            AddGuideLineFilter(filter);
            // Selection is bounded by the floor outline points e.Pts. The returned ids are null
            // when nothing matches, so each step checks for null before looping.
            var ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);
            if (ids != null)
            {
                // The split scale handed to LineHelp.DePartLine is 100 drawing units multiplied by
                // the global SubClass.Check factor.
                var scale = 100 * SubClass.Check;
                foreach (var id in ids)
                {
                    var dbobj = id.GetObject(OpenMode.ForRead);
                    if (dbobj is Line)
                    {
                        Line getline = dbobj as Line;
                        DPline dpline = new DPline(getline);
                        // A plain Line becomes a single DPline, which DePartLine then places into
                        // e.Ponts.
                        LineHelp.DePartLine(0, dpline, e.Ponts, scale);
                    }
                    else
                    {
                        AddPolyline(dbobj as Polyline, e.Ponts);
                    }
                }
            }
            // This selection's results are treated as gap polylines and split into e.Gaps. They
            // reuse the same per-segment splitting and scale as the tray step.
            AddDefaultFilter(filter);
            ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);//处理间隙线
            if (ids != null)
            {
                foreach (var id in ids)
                {
                    // Every selected id is cast straight to Polyline here, so this step depends on
                    // the gap filter admitting only polylines.
                    AddPolyline(id.GetObject(OpenMode.ForRead) as Polyline, e.Gaps);
                }
            }
            AddGapBorders(e, 0);
            // Pipe entities are sorted by type: lines and open polylines are checked for overlap
            // with tray segments, while arcs are always kept.
            AddPipeFilter(filter);
            ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);//处理管线信息
            if (ids != null && ids.Length > 0)
            {
                foreach (var it in ids)
                {
                    var getpl = it.GetObject(OpenMode.ForRead);
                    if (getpl is Line)
                    {
                        var getline = getpl as Curve;
                        // A line that lies along a tray segment for more than half its length is
                        // not taken as a pipe.
                        if (JudgePluginConvert(e.Ponts, getline.StartPoint, getline.EndPoint)) continue;
                        DPline pl = new DPline(getline);
                        // Pipes are grouped into DPipe buckets keyed by layer, color, linetype and
                        // lineweight. The first entity with a new combination creates its bucket.
                        var pip = e.Pipes.Find(_ => { return _.Layer == getline.Layer && _.Color == getline.Color && _.Linetype == getline.Linetype && _.LineWeight == getline.LineWeight; });
                        if (pip == null)
                        {
                            pip = new DPipe(getline.Layer, getline.Color, getline.Linetype, getline.LineWeight);
                            e.Pipes.Add(pip);
                        }
                        pip.Pipes.Add(pl);
                    }
                    else if (getpl is Arc)
                    {
                        var getline = getpl as Curve;
                        DPline pl = new DPline(getline);
                        var pip = e.Pipes.Find(_ => { return _.Layer == getline.Layer && _.Color == getline.Color && _.Linetype == getline.Linetype && _.LineWeight == getline.LineWeight; });
                        if (pip == null)
                        {
                            pip = new DPipe(getline.Layer, getline.Color, getline.Linetype, getline.LineWeight);
                            e.Pipes.Add(pip);
                        }
                        pip.Pipes.Add(pl);
                    }
                    else if (getpl is Polyline)
                    {
                        //多段线处理成DPline
                        var getline = getpl as Polyline;
                        // Closed polylines are skipped, since they are not taken as pipe runs.
                        if (getline.Closed) continue;
                        DPline pl = null;
                        // The bucket is created before any segment is checked, so a polyline that
                        // is later dropped can still leave an empty bucket in e.Pipes.
                        var pip = e.Pipes.Find(_ => { return _.Layer == getline.Layer && _.Color == getline.Color && _.Linetype == getline.Linetype && _.LineWeight == getline.LineWeight; });
                        if (pip == null)
                        {
                            pip = new DPipe(getline.Layer, getline.Color, getline.Linetype, getline.LineWeight);
                            e.Pipes.Add(pip);
                        }
                        if (getline.NumberOfVertices == 2)
                        {
                            if (JudgePluginConvert(e.Ponts, getline.StartPoint, getline.EndPoint)) continue;
                            pl = new DPline(getline);
                            pip.Pipes.Add(pl);
                        }
                        else
                        {
                            var handle = getline.Handle.ToString();
                            // Segments are added one at a time. If any segment overlaps a tray
                            // segment, every segment already added for this polyline handle is
                            // removed and the loop stops. The result is that the whole polyline is
                            // dropped, not just the overlapping part.
                            for (int s = 0; s < getline.NumberOfVertices - 1; s++)
                            {
                                var judge = JudgePluginConvert(e.Ponts, getline.GetPoint3dAt(s), getline.GetPoint3dAt(s + 1));
                                if (judge)
                                {
                                    var findline = pip.Pipes.FindAll((o) => { return o.Parent == handle; });
                                    if (findline != null)
                                    {
                                        foreach (var o in findline) pip.Pipes.Remove(o);
                                    }
                                    break;
                                }
                                else
                                {
                                    // Uses 2D vertex points here, whereas the tray and gap steps
                                    // use 3D vertex points.
                                    pl = new DPline(getline.GetPoint2dAt(s), getline.GetPoint2dAt(s + 1), getline.Layer, handle, handle, s);
                                    pip.Pipes.Add(pl);
                                }
                            }
                        }
                    }
                }
            }
            // Collects the ordinary blocks together with their footprints, using the global scale
            // and precision settings.
            e.Blocks = GetBlocks(e, edt, db, DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Precision);
            // Unlike the other steps, this one and the base-point step clear the shared filter
            // list themselves before adding a single block-name condition.
            filter.Clear();
            filter.Add(new TypedValue((int)DxfCode.BlockName, "CCZA跨层专用图块"));
            ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);
            if (ids != null && ids.Length > 0)
            {
                foreach (var it in ids)
                {
                    var blo = it.GetObject(OpenMode.ForRead) as BlockReference;
                    var crlayer = "";
                    if (blo.AttributeCollection != null)
                    {
                        // Reads only the attribute with the marker-code tag and stops at the first
                        // match.
                        foreach (ObjectId ide in blo.AttributeCollection)
                        {
                            var attref = ide.GetObject(OpenMode.ForRead) as AttributeReference;
                            if (attref.Tag == "跨层点代号")
                            {
                                crlayer = attref.TextString;
                                break;
                            }
                        }
                    }
                    // Markers with no code are ignored. A coded marker is recorded, and its code
                    // is also removed from the shared DwgCollection.Codes, so each collected code
                    // is taken out of that collection.
                    if (!string.IsNullOrEmpty(crlayer))
                    {
                        e.CrossBlocks.Add(new CrossBlock(blo, crlayer));
                        DwgCollection.Codes.Remove(crlayer);
                    }
                }
            }
            #region 获取基点
            filter.Clear();
            filter.Add(new TypedValue((int)DxfCode.BlockName, "CCZA楼层基点图块"));
            ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);
            if (ids != null && ids.Length > 0)
            {
                // Only the first selected base-point block is kept. Any further ones inside the
                // same outline are ignored.
                var attref = ids[0].GetObject(OpenMode.ForRead) as BlockReference;
                e.basicBlock = attref;
            }
            #endregion
            #region 获取跳层设备
            AddShiftFilter(filter);
            ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);
            if (ids != null)
            {
                var refs = new List<BlockReference>();
                foreach (var it in ids)
                {
                    refs.Add(it.GetObject(OpenMode.ForRead) as BlockReference);
                }
                // All indicator references are passed in a single call, with null as the second
                // argument.
                e.AddIndicators(refs, null, DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Precision);
            }
            #endregion
            #region 获取给水管网
            AddWaterFilter(filter);
            ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);//获取给水管网
            if (ids != null)
            {
                var obj = new List<BlockReference>();
                foreach (ObjectId id in ids)
                {
                    obj.Add(id.GetObject(OpenMode.ForRead) as BlockReference);
                }
                // Water blocks are grouped by block name, and AddWaterBlock is called once per
                // name with that group's references.
                var sp = from _ in obj group _ by _.Name;
                foreach (var it in sp)
                {
                    e.AddWaterBlock(it.ToList(), it.Key, null, DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Precision);
                }
            }
            #endregion
            #region 获取点位
            AddPointFilter(filter);//构建点过滤器
            ids = SelectionHelp.SelectEntitys(edt, db, filter.ToArray(), e.Pts, true);
            if (ids != null)
            {
                foreach (var id in ids)
                {
                    var dbobj = id.GetObject(OpenMode.ForRead);

                    // AttributeDefinition derives from DBText, so it has to be tested first. If it
                    // were not, attribute definitions would go to the DBText overload of AddText.
                    if (dbobj is AttributeDefinition)
                    {
                        var defdb = dbobj as AttributeDefinition;
                        e.AddText(defdb);
                    }
                    else if (dbobj is DBText)
                    {
                        var textobj = dbobj as DBText;
                        e.AddText(textobj);
                    }
                    else if (dbobj is MText)
                    {
                        var textobj = dbobj as MText;
                        e.AddText(textobj);
                    }
                }
            }
            #endregion
            }
            finally
            {
                // Ends the transaction that every GetObject call above relied on. It is never
                // committed, and this method only reads from the database.
                trans.Dispose();
            }
        }

        /// <summary>
        /// //判断是否给弱电
        /// </summary>
        /// <param name="leadPoints">引线</param>
        /// <param name="strat"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        bool JudgePluginConvert(List<DPline> leadPoints, Point3d strat, Point3d end)
        {
            if (leadPoints != null)
            {
                var leadLength = WMMath.Distance(strat, end);//构构建线长
                double[] refVector = WMMath.GetVector(strat, end);
                foreach (var _ in leadPoints)
                {
                    double[] vector = WMMath.GetVector(_.Pline.StartPoint, _.Pline.EndPoint);//引线的方向向量
                    var jd = WMMath.CrossProduct(refVector, vector) / (_.Pline.Length * 2);
                    if (jd > -10 && jd < 10)
                    {
                        Point3d startpt, endpt;
                        var startdist = WMMath.Dist_PointToLine(_.Pline.StartPoint, strat, end, out startpt);
                        var enddist = WMMath.Dist_PointToLine(_.Pline.EndPoint, strat, end, out endpt);
                        if (startdist < 10 || enddist < 10)
                        {
                            var length = WMMath.Distance(startpt, endpt);
                            var param = length / leadLength;//长度比
                            // Returns on the first tray segment that covers more than half of the
                            // candidate, so the remaining segments are not checked.
                            if (param > 0.5) return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a DefineBlock for every block reference in the floor whose name does not contain
        /// CCZA and which sits on one of the two listed layers. Each unrotated block seeds a
        /// RefBlock reference per name and X/Y scale, matched within 0.01. Rotated blocks then
        /// reuse that reference footprint together with their own sin and cos.
        /// </summary>
        private List<DefineBlock> GetBlocks(Data village, Editor edt, Database db, double scale, double precision)
        {
            var blocks = new List<DefineBlock>();
            var filter = new TypedValue[]{
                new TypedValue((int)DxfCode.Start,"INSERT")
                ,new TypedValue((int)DxfCode.Operator,"<NOT")
                ,new TypedValue((int)DxfCode.BlockName,"*CCZA*")
                ,new TypedValue((int)DxfCode.Operator,"NOT>")
                ,new TypedValue((int)DxfCode.Operator,"<OR")//参照块
                ,new TypedValue((int)DxfCode.LayerName,"CCZA图块识别专用图层")
                ,new TypedValue((int)DxfCode.LayerName,"CCZA图元标记图层")
                ,new TypedValue((int)DxfCode.Operator,"OR>")
            };
            var ids = SelectionHelp.SelectEntitys(edt, db, filter, village.Pts, true);
            // Returns an empty list instead of null, so callers can always assign the result
            // directly.
            if (ids == null) return blocks;
            //记录参照块
            List<RefBlock> refs = new List<RefBlock>();
            List<BlockReference> nulldef = new List<BlockReference>();
            foreach (var id in ids)
            {
                var dbobj = id.GetObject(OpenMode.ForRead);
                if (dbobj is BlockReference)
                {
                    var block = dbobj as BlockReference;
                    // Blocks without bounds are skipped here. Because of this, every block that
                    // reaches nulldef has bounds, and the second pass can safely read
                    // Bounds.Value.
                    if (block.Bounds == null) continue;
                    // A rotation within ±0.001 radians counts as unrotated. Only the first such
                    // block per name and scale is recorded as a reference, but every one of them
                    // is still added with its own bounds.
                    if (block.Rotation > -0.001 && block.Rotation < 0.001)//处理非旋转块
                    {
                        var re = refs.FirstOrDefault(_ => _.Name == block.Name && _.Xscale - block.ScaleFactors.X > -0.01
                            && _.Xscale - block.ScaleFactors.X < 0.01 && _.Yscale - block.ScaleFactors.Y > -0.01
                            && _.Yscale - block.ScaleFactors.Y < 0.01);
                        if (re == null)
                        {
                            var re2 = new RefBlock(block.Name, block.Position.ToArray(), block.Bounds.Value.MinPoint.ToArray(), block.Bounds.Value.MaxPoint.ToArray()
                                , block.ScaleFactors.X, block.ScaleFactors.Y, scale, precision);
                            refs.Add(re2);
                        }
                        var d = new DefineBlock(id, block.Name, GetHeight(block), block.Handle.ToString(), block.Layer
                            , block.Position.ToArray(), block.Bounds.Value.MinPoint.ToArray(), block.Bounds.Value.MaxPoint.ToArray()
                            , scale, precision);
                        blocks.Add(d);
                    }
                    else
                    {
                        //这里直接把参照旋转块和旋转块都当做旋转块加载出来
                        var fr = block.Rotation % 1.57;
                        // Rotations close to a multiple of 1.57 give an axis-aligned footprint, so
                        // the block's own bounds are used directly. For example, π ≈ 3.1416 % 1.57
                        // ≈ 0.0016 falls inside the ±0.01 window, and so does 1.565 just below
                        // 1.57, while a rotation of 0.5 does not.
                        if ((fr > -0.01 && fr < 0.01) || Math.Abs(fr) > 1.56)//处理参去旋转块
                        {
                            DefineBlock d = new DefineBlock(id, block.Name, GetHeight(block), block.Handle.ToString(), block.Layer
                            , block.Position.ToArray(), block.Bounds.Value.MinPoint.ToArray(), block.Bounds.Value.MaxPoint.ToArray()
                            , scale, precision);
                            blocks.Add(d);
                        }
                        else//非参照块对矩形块进行旋转
                        {
                            var re = refs.FirstOrDefault(_ => _.Name == block.Name && _.Xscale - block.ScaleFactors.X > -0.01
                            && _.Xscale - block.ScaleFactors.X < 0.01 && _.Yscale - block.ScaleFactors.Y > -0.01
                            && _.Yscale - block.ScaleFactors.Y < 0.01);
                            if (re == null)
                            {
                                // A reference with this name and scale may appear later in the
                                // selection, so the block is set aside and matched again after the
                                // full pass.
                                nulldef.Add(block);
                            }
                            else
                            {
                                var cos = Math.Cos(block.Rotation);
                                var sin = Math.Sin(block.Rotation);
                                var d = new DefineBlock(id, block.Name, GetHeight(block), block.Handle.ToString(), block.Layer
                                , sin, cos, block.Position.ToArray(), re);
                                blocks.Add(d);
                            }
                        }
                    }
                }
            }
            // Second pass over deferred blocks, now that all references from the selection are
            // known. A block that still has no reference falls back to its own world bounds.
            if (nulldef != null && nulldef.Count > 0)
            {
                foreach (var it in nulldef)
                {
                    var re = refs.FirstOrDefault(_ => _.Name == it.Name && _.Xscale - it.ScaleFactors.X > -0.01
                        && _.Xscale - it.ScaleFactors.X < 0.01 && _.Yscale - it.ScaleFactors.Y > -0.01
                        && _.Yscale - it.ScaleFactors.Y < 0.01);
                    if (re == null)
                    {
                        //产生一个动态块
                        var d = new DefineBlock(it.Id, it.Name, GetHeight(it), it.Handle.ToString(), it.Layer
                              , it.Position.ToArray(), it.Bounds.Value.MinPoint.ToArray(), it.Bounds.Value.MaxPoint.ToArray(), scale, precision);
                        blocks.Add(d);
                    }
                    else
                    {
                        var cos = Math.Cos(it.Rotation);
                        var sin = Math.Sin(it.Rotation);
                        var d = new DefineBlock(it.Id, it.Name, GetHeight(it), it.Handle.ToString(), it.Layer, sin, cos, it.Position.ToArray(), re);
                        blocks.Add(d);
                    }
                }
            }
            return blocks;
        }
        /// <summary>
        /// Returns the first ASCII string stored in the block's xdata under the CCZA
        /// vertical-height application, or "" when there is none. Each registered-app entry
        /// switches the flag on or off, so strings that belong to other applications are ignored.
        /// Example: [app name, "3.5"] returns "3.5".
        /// </summary>
        public string GetHeight(BlockReference block)
        {
            //此方法主要是用来获取垂直高度
            var xdata = block.GetXDataForApplication("CCZA垂直高度");
            if (xdata != null)
            {
                bool height = false; string h = "";
                var resbuf = xdata.GetEnumerator();
                while (resbuf.MoveNext())
                {
                    var typeCode = resbuf.Current.TypeCode;
                    switch (typeCode)
                    {
                        case (int)DxfCode.ExtendedDataRegAppName:
                            if (resbuf.Current.Value.ToString() == "CCZA垂直高度")
                            {
                                height = true;
                            }
                            else height = false;
                            break;
                        case (int)DxfCode.ExtendedDataAsciiString:
                            if (height) return resbuf.Current.Value.ToString();
                            break;
                    }
                }
                return h;
            }
            else return "";
        }
        #region 过滤条件
        /// <summary>
        /// Indicator filter: block references on the CCZAIndicator layer.
        /// </summary>
        private void AddDefaultFilter(List<TypedValue> tv)
        {
            tv.Clear();
            tv.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "CCZA电缆沟图层"));
        }
        /// <summary>
        /// Pipe filter: the drawing's own lines, arcs and lightweight polylines, on any layer that
        /// is not one of the add-in's CCZA layers.
        /// </summary>
        private void AddPipeFilter(List<TypedValue> tv)
        {
            tv.Clear();
            tv.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            tv.Add(new TypedValue((int)DxfCode.Start, "LINE"));
            tv.Add(new TypedValue((int)DxfCode.Start, "ARC"));
            tv.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "<NOT"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "*CCZA*"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "NOT>"));
        }
        /// <summary>
        /// Jump-floor filter: block references on the CCZAIndicator layer.
        /// </summary>
        private void AddShiftFilter(List<TypedValue> tv)
        {
            tv.Clear();
            tv.Add(new TypedValue((int)DxfCode.Start, "INSERT"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "CCZAIndicator"));
        }
        /// <summary>
        /// Water-network filter: block references on the CCZAPT layer.
        /// </summary>
        private void AddWaterFilter(List<TypedValue> tv)
        {
            tv.Clear();
            tv.Add(new TypedValue((int)DxfCode.Start, "INSERT"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "CCZAPT"));
        }
        /// <summary>
        /// Label filter: entities whose text matches the DN* pattern and whose layer name does not
        /// contain CCZA. No entity type is fixed, and AddLayerData keeps only attribute
        /// definitions, DBText and MText.
        /// </summary>
        private void AddPointFilter(List<TypedValue> tv)
        {
            tv.Clear();
            tv.Add(new TypedValue((int)DxfCode.TextString, "DN*"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "<NOT"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "*CCZA*"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "NOT>"));
        }
        /// <summary>
        /// Tray filter: lightweight polylines on any of the three tray layers, excluding those that
        /// carry xdata registered under the tray-border application name.
        /// </summary>
        private void AddGuideLineFilter(List<TypedValue> tv)
        {
            tv.Clear();
            tv.Add(new TypedValue((int)DxfCode.Operator, "<AND"));
            tv.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "CCZA普通桥架图层"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "CCZA消防桥架图层"));
            tv.Add(new TypedValue((int)DxfCode.LayerName, "CCZA弱电桥架图层"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "<NOT"));
            tv.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "桥架边界线"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "NOT>"));
            tv.Add(new TypedValue((int)DxfCode.Operator, "AND>"));
        }
        #endregion

        #region 获取楼层信息
        /// <summary>
        /// 获取楼层信息
        /// </summary>
        /// <returns></returns>
        private List<Layer> GetLayerData(Document doc)
        {
            var result = new List<Layer>();
            var filter = new List<TypedValue>();
            filter.Add(new TypedValue((int)DxfCode.Operator, "<AND"));
            filter.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            filter.Add(new TypedValue((int)DxfCode.LayerName, "CCZA楼层专用图层"));//指定图层
            filter.Add(new TypedValue((int)DxfCode.Operator, "AND>"));
            DBObjectCollection c = SelectionHelp.SelectEntitys(doc.Editor, doc.Database, filter.ToArray());
            // When no floor outline exists, a single placeholder floor is returned instead. It has
            // no outline points, and its bounds slots are filled with MaxValue and MinValue.
            if (c == null || c.Count == 0)
            {
                Layer item = new Layer(doc.Name, EmptyLayer, "3.0", "0", EmptyLayer, "1", null,
                    new double[] { double.MaxValue, double.MaxValue },
                    new double[] { double.MinValue, double.MinValue });
                result.Add(item);
            }
            else
            {
                foreach (DBObject dbobject in c)
                {
                    if (dbobject is Polyline)
                    {
                        Polyline polyline = dbobject as Polyline;
                        string handle = polyline.Handle.ToString();
                        DefineXData xdata = XDataHelp.GetXdata(polyline, "CCZA楼层数据");
                        Point3dCollection pts = Help.GetPts(polyline);
                        if (xdata != null)
                        {
                            // Passes the polyline handle both as the id and as the handle,
                            // followed by the max point and then the min point, in the same
                            // argument order as the placeholder above.
                            Layer layer = new Layer(xdata.LayerName, handle, xdata.LayerHeight, xdata.DownHeight, handle, xdata.LayerCount, pts, polyline.Bounds.Value.MaxPoint.ToArray(), polyline.Bounds.Value.MinPoint.ToArray());
                            result.Add(layer);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 排序块数据
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        static string TakeStingData(BlockReference block)
        {
            return block.Name;
        }
        #endregion
    }
}
