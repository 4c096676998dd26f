/*
 * Lets the user pick sample entities, then finds matching entities inside each floor outline and
 * drops any entity already tied to an earlier marker. It then inserts one coloured marker block
 * per match. Floor outlines come from GetDeepLayer (or GetLayer in the second Calc), and the
 * samples come from GetBasicEnt. Calc builds the marker definition with CreateBlock and then runs
 * GetCondition, which uses CheckBasicEntity to fill each Layer's dics. Each match then gets a
 * marker placed, recoloured, rotated, moved to the chosen layer and, in the first overload, tagged
 * with extended data. GetBlockAtt reads that data on later runs so the same entities are not
 * marked twice. All insertion happens in one transaction that is committed only after the saved
 * view is restored.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoCADApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace CADLocation
{
    /// <summary>
    /// 常规帮助类
    /// </summary>
    public partial class Help
    {
        /// <summary>
        /// 获取当前文档
        /// </summary>
        public static Autodesk.AutoCAD.ApplicationServices.Document doc
        {
            get
            {
                // Read on every access, so doc, ed and db always follow whichever drawing is
                // active at the moment of the call rather than the one active when a command
                // started.
                return AutoCADApplication.DocumentManager.MdiActiveDocument;
            }
        }

        /// <summary>
        /// 获取文档编辑器
        /// </summary>
        public static Editor ed
        {
            get
            {
                // ed and db both go through doc, so the three always refer to the same document.
                return doc.Editor;
            }
        }

        /// <summary>
        /// 获取当前数据库
        /// </summary>
        public static Database db
        {
            get
            {
                return doc.Database;
            }
        }

        /// <summary>
        /// 获取深图层
        /// </summary>
        /// <param name="names"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        static List<Layer> GetDeepLayer(List<string> names, string tag)
        {
            // Returns one Layer per floor outline whose handle is listed in names as tag + "&" +
            // handle. For example, tag "G" and handle "2A1" need the exact entry "G&2A1". Entries
            // with another tag or handle are ignored.
            List<Layer> layers = new List<Layer>();

            // Both conditions sit inside one AND group, so only lightweight polylines on the floor
            // layer "CCZA楼层专用图层" are returned.
            List<TypedValue> typeValues = new List<TypedValue>();
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "<AND"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            typeValues.Add(new TypedValue((int)DxfCode.LayerName, "CCZA楼层专用图层"));
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "AND>"));
            DBObjectCollection coll = SelectionHelp.SelectEntitys(ed, db, typeValues.ToArray());

            // When the drawing has no floor outline at all, a single fallback Layer is built, but
            // only if names holds tag followed by the fixed suffix. Otherwise the list stays empty
            // and later steps mark nothing.
            if (coll == null || coll.Count == 0)
            {
                var tagStr = names.FirstOrDefault(e => e == tag + "&@_BELSAVEX_@2D6A881C-656C-4660-874F-E7EA1D768718");
                if (!string.IsNullOrEmpty(tagStr))
                {
                    //创建深图层
                    var maxPoint = new double[] { double.MaxValue, double.MaxValue };
                    var minPoint = new double[] { double.MinValue, double.MinValue };
                    #region 深图层 
                    var deepLayer = new Layer(doc.Name, "@_BELSAVEX_@2D6A881C-656C-4660-874F-E7EA1D768718",
                        "3.0", "0",
                        "@_BELSAVEX_@2D6A881C-656C-4660-874F-E7EA1D768718", "1", null,
                        maxPoint, minPoint);
                    #endregion
                    layers.Add(deepLayer);
                }
            }
            else
            {
                foreach (var item in coll)
                {
                    // Only Polyline items are used. Anything else in the collection is skipped
                    // before the casts below.
                    if (!(item is Polyline))
                        continue;
                    string handle = (item as Polyline).Handle.ToString();
                    // An outline on the floor layer is still skipped unless its handle was listed
                    // for this tag.
                    var name = names.FirstOrDefault(e => e == tag + "&" + handle);
                    if (string.IsNullOrEmpty(name))
                        continue;
                    //拿到楼层数据
                    var data = XDataHelp.GetXdata(item as Polyline, "CCZA楼层数据");
                    Layer deep = null;
                    var pts = GetPts(item as Polyline);
                    if (data != null)
                    {
                        // The handle fills two constructor slots. pts from GetPts later bounds
                        // every region selection for this floor, and the extents come from the
                        // polyline's Bounds.
                        deep = new Layer(data.LayerName, handle, data.LayerHeight,
                            data.DownHeight, handle, data.LayerCount, pts,
                            (item as Polyline).Bounds.Value.MaxPoint.ToArray(),
                            (item as Polyline).Bounds.Value.MinPoint.ToArray());
                        layers.Add(deep);
                    }
                }
            }
            // The list can be empty but is never null.
            return layers;
        }

        /// <summary>
        /// 获取图元的图层及类型
        /// </summary>
        /// <param name="dbobj"></param>
        /// <param name="layer"></param>
        /// <param name="ent"></param>
        static void GetLayerEnt(DBObject dbobj, out string layer, out string ent)
        {
            // Maps an object to its layer name and a type keyword. The first matching test wins.
            // Any type not listed, Polyline2d and Ellipse included, yields empty strings for both
            // outputs.
            if (dbobj is Line)
            {
                var line = dbobj as Line;
                layer = line.Layer;
                ent = "LINE";
            }
            else if (dbobj is Polyline)
            {
                var line = dbobj as Polyline;
                layer = line.Layer;
                ent = "POLYLINE";
            }
            else if (dbobj is Solid)
            {
                var line = dbobj as Solid;
                layer = line.Layer;
                ent = "SOLID";
            }
            else if (dbobj is DBText)
            {
                var line = dbobj as DBText;
                layer = line.Layer;
                ent = "DBTEXT";
            }
            else if (dbobj is MText)
            {
                var line = dbobj as MText;
                layer = line.Layer;
                ent = "MTEXT";
            }
            else if (dbobj is BlockReference)
            {
                var line = dbobj as BlockReference;
                layer = line.Layer;
                ent = "BLOCKREFERENCE";
            }
            else if (dbobj is Circle)
            {
                var line = dbobj as Circle;
                layer = line.Layer;
                ent = "CIRCLE";
            }
            else if (dbobj is Arc)
            {
                var line = dbobj as Arc;
                layer = line.Layer;
                ent = "ARC";
            }
            else
            {
                layer = "";
                ent = "";
            }
        }

        /// <summary>
        /// 获取图块文本
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="database"></param>
        /// <param name="editor"></param>
        /// <returns></returns>
        static List<string> GetBlockAtt(Layer layer, Database database, Editor editor)
        {
            // Collects the handle strings stored on marker blocks that already lie inside this
            // floor. Calc writes those handles under "图块识别关联图元", so entities marked on an earlier
            // run can be excluded now.
            List<string> ss = new List<string>();
            List<TypedValue> reType = new List<TypedValue>();
            reType.Add(new TypedValue((int)DxfCode.LayerName, "CCZA图块识别专用图层"));
            // The copy keeps reType unchanged. The flat filter with no operators requires both the
            // layer "CCZA图块识别专用图层" and the INSERT type.
            List<TypedValue> typeValues = new List<TypedValue>(reType);
            TypedValue dxfCodeItem = new TypedValue((int)DxfCode.Start, "INSERT");
            typeValues.Add(dxfCodeItem);
            var coll = SelectionHelp.SelectEntitys(editor, database, typeValues.ToArray(), layer.Pts);
            if (coll != null)
                foreach (var item in coll)
                {
                    var dbo = item as DBObject;
                    var rb = dbo.GetXDataForApplication("图块识别关联图元");
                    // Inserts without that application's extended data contribute nothing.
                    if (rb == null)
                        continue;
                    foreach (TypedValue xDataCode in rb)
                    {
                        // Only ASCII string items are kept, which drops the application-name entry
                        // at the head of the buffer.
                        if (xDataCode.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                            ss.Add(xDataCode.Value.ToString());
                    }
                }
            return ss;
        }

        /// <summary>
        /// 获取基础图元
        /// </summary>
        /// <returns></returns>
        public static List<Entity> GetBasicEnt()
        {
            // Returns the user's picked samples, or an empty list if the prompt does not end with
            // OK.
            List<Entity> ents = new List<Entity>();
            #region 建立选择过滤器
            List<TypedValue> typeValues = new List<TypedValue>();
            // Excludes every layer whose name contains "RALNODOR" (the wildcard sits on both
            // sides). Only the listed DXF types are accepted.
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "<NOT"));
            typeValues.Add(new TypedValue((int)DxfCode.LayerName, "*RALNODOR*"));
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "NOT>"));
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "<OR"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "INSERT"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "LINE"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "CIRCLE"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "ARC"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "TEXT"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "MTEXT"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "SOLID"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "ATTDEF"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "POLYLINE"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "ELLIPSE"));
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "OR>"));
            #endregion
            #region 用户选择图元
            PromptSelectionOptions options = new PromptSelectionOptions();
            options.MessageForAdding = "\n请选择图元";
            PromptSelectionResult result = ed.GetSelection(options, new SelectionFilter(typeValues.ToArray()));
            if (result.Status == PromptStatus.OK)
            {
                using (SelectionSet selectionSet = result.Value)
                {
                    using (Transaction transaction = db.TransactionManager.StartTransaction())
                    {
                        // Each picked id is opened for read inside this transaction. The
                        // transaction ends without a commit, which is harmless because nothing is
                        // modified.
                        foreach (ObjectId item in selectionSet.GetObjectIds())
                        {
                            ents.Add(item.GetObject(OpenMode.ForRead) as Entity);
                        }
                    }
                }
            }
            else
            {
                return ents;
            }
            #endregion
            return ents;
        }

        /// <summary>
        /// 获取匹配数据
        /// </summary>
        /// <param name="length"></param>
        /// <param name="entity"></param>
        /// <param name="pts"></param>
        /// <param name="handles"></param>
        /// <param name="datas"></param>
        public static void AddData(double length, Entity entity, Point3dCollection pts, List<string> handles, ref List<BasicData> datas)
        {
            // GetTypes builds a type filter from the sample, and the selection is limited to the
            // pts outline. For a block sample its attribute references are gathered, so
            // CheckBasicEntity can compare attribute text. Without attributes the scale-only path
            // is used.
            var types = GetTypes(entity);
            var selections = SelectionHelp.SelectEntitys(ed, db, types.ToArray(), pts);
            List<AttributeReference> attrs = null;
            if (entity is BlockReference)
            {
                var blockRef = entity as BlockReference;

                if (blockRef.AttributeCollection != null && blockRef.AttributeCollection.Count > 0)
                {
                    attrs = new List<AttributeReference>();
                    foreach (ObjectId id in blockRef.AttributeCollection)
                    {
                        var attrRef = id.GetObject(OpenMode.ForRead) as AttributeReference;
                        attrs.Add(attrRef);
                    }
                }
            }
            CheckBasicEntity(entity, selections, handles, attrs);
            // Each call appends one BasicData: the sample's distance to the basic point plus the
            // candidates that survived filtering.
            BasicData basicData = new BasicData(length, selections);
            // datas is passed by ref so the first sample of a category creates the list. A
            // category with no samples keeps its variable null.
            if (datas == null)
            {
                datas = new List<BasicData>();
            }
            datas.Add(basicData);
        }

        /// <summary>
        /// 生成结果
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="layers"></param>
        public static void GetCondition(DefineDatas datas, List<Layer> layers)
        {
            // With no basic entity, every floor keeps its earlier dics untouched.
            if (datas.basic == null)
                return;

            foreach (var layer in layers)
            {
                var types = GetTypes(datas.basic);
                // If no type filter can be built, this floor is skipped and its dics stay
                // unchanged.
                if (types == null)
                    continue;
                //获取区域里已识别图块关联的图元
                var names = GetBlockAtt(layer, db, ed);

                //筛选区域内同类图元
                var coll = SelectionHelp.SelectEntitys(ed, db, types.ToArray(), layer.Pts);
                //符合条件的图元
                CheckBasicEntity(datas.basic, coll, names, datas.dics);

                // One result list per sample category. A variable stays null when that category
                // has no samples, and it is reset for every floor.
                List<BasicData> lines = null, plines = null, cirs = null, mtexts = null, solids = null,
                    attdefs = null, blocks = null, pline2ds = null, texts = null, arcs = null, ellipses = null;

                #region 根据圆弧筛选

                if (datas.arcs != null)
                {
                    foreach (var item in datas.arcs)
                    {
                        // Each category measures from its own anchor: the centre for arcs, circles
                        // and ellipses; Position for blocks, attribute definitions and single-line
                        // text; the start point or first vertex for lines, polylines and solids;
                        // Location for MText. For example, basicPoint (0,0,0) and a line starting
                        // at (3,4,0) give 5.
                        var length = datas.basicPoint.DistanceTo(item.Center);
                        AddData(length, item, layer.Pts, names, ref arcs);
                    }
                }

                #endregion

                #region 筛选图块

                if (datas.blocks != null)
                    foreach (var item in datas.blocks)
                    {
                        var length = datas.basicPoint.DistanceTo(item.Position);
                        AddData(length, item, layer.Pts, names, ref blocks);
                    }
                #endregion

                #region 根据圆和椭圆筛选
                if (datas.cirs != null)
                    foreach (var item in datas.cirs)
                    {
                        var length = datas.basicPoint.DistanceTo(item.Center);
                        AddData(length, item, layer.Pts, names, ref cirs);
                    }

                if (datas.ellipses != null)
                    foreach (var item in datas.ellipses)
                    {
                        var length = datas.basicPoint.DistanceTo(item.Center);
                        AddData(length, item, layer.Pts, names, ref ellipses);
                    }
                #endregion

                #region 根据直线进行筛选
                if (datas.lines != null)
                    foreach (var item in datas.lines)
                    {
                        var length = datas.basicPoint.DistanceTo(item.StartPoint);
                        AddData(length, item, layer.Pts, names, ref lines);
                    }

                if (datas.plines != null)
                {
                    foreach (var item in datas.plines)
                    {
                        var length = datas.basicPoint.DistanceTo(item.GetPoint3dAt(0));
                        AddData(length, item, layer.Pts, names, ref plines);
                    }
                }

                if (datas.pline2ds != null)
                    foreach (var item in datas.pline2ds)
                    {
                        var length = datas.basicPoint.DistanceTo(item.StartPoint);
                        AddData(length, item, layer.Pts, names, ref pline2ds);
                    }
                #endregion

                #region 根据实心线筛选
                if (datas.solids != null)
                    foreach (var item in datas.solids)
                    {
                        var length = datas.basicPoint.DistanceTo(item.GetPointAt(0));
                        AddData(length, item, layer.Pts, names, ref solids);
                    }
                #endregion

                #region 根据属性定义筛选
                if (datas.attdefs != null)
                    foreach (var item in datas.attdefs)
                    {
                        var length = datas.basicPoint.DistanceTo(item.Position);
                        AddData(length, item, layer.Pts, names, ref attdefs);
                    }
                #endregion

                #region 根据多行文本筛选

                if (datas.mtexts != null)
                    foreach (var item in datas.mtexts)
                    {
                        var length = datas.basicPoint.DistanceTo(item.Location);
                        AddData(length, item, layer.Pts, names, ref mtexts);
                    }
                #endregion

                #region 根据单行文本筛选
                if (datas.texts != null)
                    foreach (var item in datas.texts)
                    {
                        var length = datas.basicPoint.DistanceTo(item.Position);
                        AddData(length, item, layer.Pts, names, ref texts);
                    }
                #endregion

                // The arguments are positional, so they must stay in the order the Data
                // constructor expects. Adding a category means changing both places together.
                Data d = new Data(coll, lines, plines, pline2ds, texts, attdefs, mtexts, solids,
                    blocks, cirs, arcs, ellipses);
                // Calc's result replaces dics. Calc uses each key as the anchor entity for one
                // marker and its values as the entities linked to that marker.
                layer.dics = d.Calc();
            }
        }

        /// <summary>
        /// 检查基本图元
        /// </summary>
        /// <param name="basic"></param>
        /// <param name="ents"></param>
        /// <param name="handles"></param>
        /// <param name="attrs"></param>
        public static void CheckBasicEntity(Entity basic, DBObjectCollection ents, List<string> handles, List<AttributeReference> attrs = null)
        {
            //已识别的图元从集合里移除
            for (int i1 = 0; i1 < ents.Count; i1++)
            {
                // Candidates whose handle already appears in handles are dropped first, so
                // elements tagged on an earlier run are not counted again. The i1-- after RemoveAt
                // keeps the index on the item that moved into the freed slot.
                var str = handles.Find(e1 => e1 == ents[i1].Handle.ToString());
                if (!string.IsNullOrEmpty(str))
                {
                    ents.RemoveAt(i1--);
                }
            }

            if (basic is BlockReference)
            {
                var blockRef = basic as BlockReference;
                // Scales are compared by absolute value, so mirrored copies with negative scale
                // still match. The tolerance is strictly under 0.01 on each axis. For example, a
                // sample X scale of 1.0 keeps a candidate at -1.005 (dx 0.005) and drops one at
                // 1.02.
                var scale = blockRef.ScaleFactors;
                //如果图纸存在文本,优先按照文本值判断
                if (attrs != null && attrs.Count > 0)
                {
                    //循环检查
                    for (int i1 = 0; i1 < ents.Count; i1++)
                    {
                        // The cast relies on the type filter having returned only block
                        // references.
                        var attrRef = ents[i1] as BlockReference;
                        var dx = Math.Abs(attrRef.ScaleFactors.X) - Math.Abs(scale.X);
                        var dy = Math.Abs(attrRef.ScaleFactors.Y) - Math.Abs(scale.Y);
                        if (dx > -0.01 && dx < 0.01 && dy > -0.01 && dy < 0.01)
                        {
                            //需要进行属性判断
                            if (attrRef.AttributeCollection != null && attrRef.AttributeCollection.Count > 0)
                            {
                                //判断是否包含
                                bool isContain = true;
                                foreach (ObjectId id in attrRef.AttributeCollection)
                                {
                                    //获取属性
                                    var attrRef2 = id.GetObject(OpenMode.ForRead) as AttributeReference;
                                    //如果文本不包含
                                    var attr = attrs.FirstOrDefault(attr1 => attr1.Tag == attrRef2.Tag &&
                                    attr1.TextString == attrRef2.TextString);

                                    if (attr == null)
                                    {
                                        isContain = false;
                                        break;
                                    }
                                }
                                if (!isContain)
                                    ents.RemoveAt(i1--);
                            }
                        }
                        else
                        {
                            //否则删除
                            ents.RemoveAt(i1--);
                        }
                    }
                }
                else
                {
                    //如果纯白,优先按照图块大小判断
                    for (int i1 = 0; i1 < ents.Count; i1++)
                    {
                        var attrRef = ents[i1] as BlockReference;

                        if (attrRef.AttributeCollection != null && attrRef.AttributeCollection.Count > 0)
                        { ents.RemoveAt(i1--); continue; }

                        var dx = Math.Abs(attrRef.ScaleFactors.X) - Math.Abs(scale.X);
                        var dy = Math.Abs(attrRef.ScaleFactors.Y) - Math.Abs(scale.Y);
                        if (dx < -0.01 || dx > 0.01 || dy < -0.01 || dy > 0.01)
                        {
                            //否则移除
                            ents.RemoveAt(i1--);
                        }
                    }
                }

            }
            else if (basic is Circle)
            {
                // Circles, ellipses, arcs, single-line text and multiline text get no further
                // test. Every same-type entity in the region, minus the ones already tagged,
                // counts as a match.
                return;
            }
            else if (basic is Ellipse)
            {
                return;
            }
            else if (basic is Arc)
            {
                return;
            }
            else if (basic is Line)
            {
                //拿轴线距离
                var line = basic as Line;
                //循环检查
                var len = line.Length;
                // Lines must match the sample's length within 0.1 either way. For a sample of
                // 100.0, a candidate of 100.08 is kept and one of 100.2 is removed.
                for (int i1 = 0; i1 < ents.Count; i1++)
                {
                    var line2 = ents[i1] as Line;
                    var result = line2.Length - len;
                    if (result < -0.1 || result > 0.1)
                    {
                        ents.RemoveAt(i1--);
                    }
                }
            }
            else if (basic is Polyline)
            {
                var pline = basic as Polyline;
                var len = pline.Length;
                for (int i1 = 0; i1 < ents.Count; i1++)
                {
                    var pline2 = ents[i1] as Polyline;
                    // Lightweight polylines need the same vertex count first, which skips the
                    // length test for shapes that cannot match.
                    if (pline2.NumberOfVertices != pline.NumberOfVertices)
                    {
                        ents.RemoveAt(i1--);
                        continue;
                    }
                    var result = pline2.Length - len;
                    if (result < -0.1 || result > 0.1)
                    {
                        ents.RemoveAt(i1--);
                    }
                }
            }
            else if (basic is Polyline2d)
            {
                // 2D polylines are compared by length only, with the same 0.1 tolerance.
                var pline = basic as Polyline2d;
                var len = pline.Length;
                for (int i1 = 0; i1 < ents.Count; i1++)
                {
                    var pline2 = ents[i1] as Polyline2d;
                    var result = pline2.Length - len;
                    if (result < -0.1 || result > 0.1)
                    {
                        ents.RemoveAt(i1--);
                    }
                }
            }
            else if (basic is Solid)
            {
                // Solids are compared through the X and Y offsets from the first corner to the
                // second and third corners. Same shape and orientation anywhere in the drawing
                // matches, but a rotated copy does not. For example, a sample at
                // (0,0),(10,0),(0,5) gives offsets -10, 0, 0, -5, and a candidate at
                // (50,50),(60,50),(50,55) gives the same and is kept.
                var pline = basic as Solid;
                var p1 = pline.GetPointAt(0);
                var p2 = pline.GetPointAt(1);
                var p3 = pline.GetPointAt(2);
                var lex1 = p1.X - p2.X;
                var lex2 = p1.X - p3.X;
                var ley1 = p1.Y - p2.Y;
                var ley2 = p1.Y - p3.Y;
                for (int i1 = 0; i1 < ents.Count; i1++)
                {
                    var pline2 = ents[i1] as Solid;
                    var p11 = pline2.GetPointAt(0);
                    var p21 = pline2.GetPointAt(1);
                    var p31 = pline2.GetPointAt(2);
                    var lex3 = p11.X - p21.X;
                    var lex4 = p11.X - p31.X;
                    var ley3 = p11.Y - p21.Y;
                    var ley4 = p11.Y - p31.Y;
                    var xs = lex3 - lex1;
                    var xms = lex4 - lex2;
                    var ys = ley3 - ley1;
                    var yms = ley4 - ley2;
                    if (xs < -0.1 || xs > 0.1)
                    {
                        ents.RemoveAt(i1--);
                    }
                    else if (xms < -0.1 || xms > 0.1)
                    {
                        ents.RemoveAt(i1--);
                    }
                    else if (ys < -0.1 || ys > 0.1)
                    {
                        ents.RemoveAt(i1--);
                    }
                    else if (yms < -0.1 || yms > 0.1)
                    {
                        ents.RemoveAt(i1--);
                    }
                }
            }
            else if (basic is AttributeDefinition)
            {
                var attdef = basic as AttributeDefinition;
                // Attribute definitions match on an exact, case-sensitive tag comparison.
                for (int i1 = 0; i1 < ents.Count; i1++)
                {
                    var term2 = ents[i1] as AttributeDefinition;
                    if (attdef.Tag != term2.Tag)
                    {
                        ents.RemoveAt(i1--);
                        continue;
                    }
                }
            }
            else if (basic is DBText)
            {
                return;
            }
            else if (basic is MText)
            {
                return;
            }
            else
            {
                // Any other type of sample gets no filtering, so the caller's collection keeps
                // every candidate.
                ents = null;
            }
        }

        /// <summary>
        /// 计算图元
        /// </summary>
        /// <param name="names"></param>
        /// <param name="rgb"></param>
        /// <param name="height"></param>
        /// <param name="layerName"></param>
        /// <param name="blocks"></param>
        /// <param name="dbobjs"></param>
        /// <returns></returns>
        public static List<ResultLayer> Calc(List<string> names, int[] rgb, string height, string layerName,
            Dictionary<string, List<BlockReference>> blocks, ObjectIdCollection dbobjs)
        {
            // Returns one ResultLayer per floor. It also fills blocks, keyed by floor handle, and
            // dbobjs with the ids of the inserted markers. It returns null before any transaction
            // starts if the document's data entry is missing or the user picks nothing.
            LayerManeger.UnLockLayer(db);

            //获取文档标识

            var guid = XDataHelp.GetDocTag(doc);
            // The document tag links this drawing to its entry in DwgCollection.Datas. data.name
            // is copied into every result.
            var data = DwgCollection.Datas.Find(e1 => e1.Guid == guid);
            if (data == null)
            {
                ed.WriteMessage("数据异常,识别中断!");
                return null;
            }
            // The same document tag is the prefix that GetDeepLayer expects in names.
            List<Layer> layers = GetDeepLayer(names, guid);

            List<ResultLayer> result = new List<ResultLayer>();

            //定义基本图元
            List<Entity> ents = GetBasicEnt();
            if (ents == null || ents.Count == 0)
                return null;

            // The view is saved before DocZoom and restored just before the commit.
            var oldView = ed.GetCurrentView();

            Zoom.DocZoom(new Point3d(0, 0, 0), new Point3d(0, 0, 0), new Point3d(0, 0, 0), 1);

            using (Transaction transaction = ExMethod.StartTransaction(db))
            {
                try
                {

                    BlockTableRecord btr = transaction.GetObject(db.CurrentSpaceId,
                        OpenMode.ForWrite) as BlockTableRecord;
                    //定义块数据
                    DefineDatas datas = new DefineDatas(ents);
                    // The marker definition must exist before any match is processed. Every marker
                    // below is a reference to this one id.
                    var id = CreateBlock(datas, transaction);
                    GetCondition(datas, layers);
                    //创建新颜色
                    Color entcolor = Color.FromRgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]);
                    if (layers != null && layers.Count > 0)
                    {
                        #region 计算数量
                        foreach (var item in layers)
                        {
                            // Dictionary.Add throws if blocks already holds this floor handle, so
                            // the caller must pass a dictionary without these keys.
                            blocks.Add(item.Handle, new List<BlockReference>());
                            //需要深层计算
                            ResultLayer rRes = new ResultLayer(data.name, guid, item.Handle, "");
                            result.Add(rRes);
                            if (item.dics != null && item.dics.Count > 0)
                            {
                                foreach (var dic in item.dics)
                                {
                                    var pt = (dic.Key as Entity).GetBasicPoint();

                                    //创建图块
                                    var blockRef = InsertBlock(transaction, db, btr, id, pt, datas);
                                    // All markers share one definition, so every assignment writes
                                    // the same name.
                                    rRes.BlockName = blockRef.Name;
                                    blockRef.RecordGraphicsModified(true);
                                    dbobjs.Add(blockRef.Id);
                                    // ChangeEntColor also sets the reference itself to ByBlock, so
                                    // the chosen colour has to be applied after it. Otherwise the
                                    // marker would stay ByBlock.
                                    ChangeEntColor(db, transaction, blockRef, 0);
                                    blockRef.Color = entcolor;
                                    var rotation = 0d;
                                    // A block sample that did not lead to a newly created
                                    // definition copies the matched block's rotation and scale.
                                    // Otherwise the marker is turned by the match's rotation minus
                                    // datas.rotation. Circles, arcs, ellipses, solids and
                                    // attribute definitions keep rotation 0.
                                    if (dic.Key is BlockReference)
                                    {
                                        var block = dic.Key as BlockReference;
                                        if (!datas.createBlock)
                                        {
                                            rotation = block.Rotation;
                                            blockRef.ScaleFactors = block.ScaleFactors;
                                        }
                                        else
                                        {
                                            rotation = block.Rotation - datas.rotation;
                                        }

                                    }
                                    else if (dic.Key is DBText)
                                    {
                                        var block = dic.Key as DBText;
                                        rotation = block.Rotation - datas.rotation;
                                    }
                                    else if (dic.Key is MText)
                                    {
                                        var block = dic.Key as MText;
                                        rotation = block.Rotation - datas.rotation;
                                    }
                                    else if (dic.Key is Line)
                                    {
                                        var block = dic.Key as Line;
                                        // Atan of the slope ignores direction, so lines from (0,0)
                                        // to (10,10) and back both give π/4. A vertical line
                                        // divides by zero and gives ±π/2.
                                        rotation = Math.Atan(1.0 *
                                            (block.StartPoint.Y - block.EndPoint.Y) /
                                            (block.StartPoint.X - block.EndPoint.X)) - datas.rotation;
                                    }
                                    else if (dic.Key is Polyline)
                                    {
                                        var block = dic.Key as Polyline;
                                        var line = block.StartPoint;
                                        // Lightweight polylines take their angle from the first
                                        // two vertices, while 2D polylines below use start and end
                                        // points.
                                        var line2 = block.GetPoint3dAt(1);
                                        double di = Math.Atan(1.0 * (line.Y - line2.Y) / (line.X - line2.X));
                                        rotation = di - datas.rotation;
                                    }
                                    else if (dic.Key is Polyline2d)
                                    {
                                        var block = dic.Key as Polyline2d;
                                        var line = block.StartPoint;
                                        var line2 = block.EndPoint;
                                        var di = Math.Atan(1.0 * (line.Y - line2.Y) / (line.X - line2.X));
                                        rotation = di - datas.rotation;
                                    }
                                    blockRef.Rotation = rotation;

                                    blockRef.Layer = layerName;
                                    #region 添加数据
                                    // The key's handle comes first and then its linked entities.
                                    // This list is what GetBlockAtt reads back on later runs to
                                    // skip these entities.
                                    List<string> son = new List<string>();
                                    son.Add(dic.Key.Handle.ToString());
                                    foreach (var item1 in dic.Value)
                                    {
                                        son.Add(item1.Handle.ToString());
                                    }
                                    rRes.Handles.Add(blockRef.Handle.ToString());
                                    #endregion
                                    #region 添加扩展数据
                                    // The height is stored as text under "CCZA垂直高度" on each
                                    // marker.
                                    XDataHelp.SetXData("CCZA垂直高度", blockRef, height);
                                    XDataHelp.SetXData("图块识别关联图元", blockRef, son);
                                    #endregion
                                    blocks[item.Handle].Add(blockRef);
                                }
                            }
                        }
                        #endregion
                    }
                }
                catch (Exception e1)
                {
                    // On failure the transaction is disposed without a commit, so no marker from
                    // this run remains. The saved view is not restored on that path.
                    transaction.Dispose();
                    throw e1;
                }
                ed.SetCurrentView(oldView);
                oldView.Dispose();
                // The commit runs only after the whole loop finishes, so either every floor's
                // markers are saved or none are.
                transaction.Commit();
                transaction.Dispose();
            }
            return result;
        }

        //计算深层
        public static List<Layer> Calc(int[] rgb, string layerName)
        {
            // Runs the same matching and marker placement as the overload above, with floors taken
            // from GetLayer. Markers get no extended data and there is no per-floor result. Each
            // marker's id is appended to its floor's Ids, and the floors themselves are returned.
            LayerManeger.UnLockLayer(db);

            //获取深图层
            List<Layer> layers = GetLayer();

            //定义基本图元
            List<Entity> ents = GetBasicEnt();
            if (ents == null || ents.Count == 0)
                return null;

            var oldView = ed.GetCurrentView();

            Zoom.DocZoom(new Point3d(0, 0, 0), new Point3d(0, 0, 0),
                new Point3d(0, 0, 0), 1);

            using (Transaction transaction = ExMethod.StartTransaction(db))
            {
                try
                {
                    BlockTableRecord btr = transaction.GetObject(db.CurrentSpaceId,
                        OpenMode.ForWrite) as BlockTableRecord;
                    //定义块数据
                    DefineDatas datas = new DefineDatas(ents);
                    var id = CreateBlock(datas, transaction);
                    GetCondition(datas, layers);
                    //创建新颜色
                    Color entcolor = Color.FromRgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]);
                    if (layers != null && layers.Count > 0)
                    {
                        #region 计算数量
                        foreach (var item in layers)
                        {
                            if (item.dics != null && item.dics.Count > 0)
                            {
                                List<ObjectId> ids = new List<ObjectId>();
                                foreach (var dic in item.dics)
                                {
                                    var pt = (dic.Key as Entity).GetBasicPoint();

                                    //创建图块

                                    var blockRef = InsertBlock(transaction, db, btr, id,
                                           pt, datas);


                                    #region 计算坐标
                                    {
                                        // Recolouring to ByBlock must come before the chosen
                                        // colour is applied, for the same reason as in the first
                                        // overload.
                                        ChangeEntColor(db, transaction, blockRef, 0);
                                        blockRef.Color = entcolor;
                                        var rotation = 0d;
                                        if (dic.Key is BlockReference)
                                        {
                                            var block = dic.Key as BlockReference;
                                            // Scale and rotation are copied only when no new
                                            // definition was created. Otherwise rotation is
                                            // measured relative to datas.rotation.
                                            if (!datas.createBlock)
                                                blockRef.ScaleFactors = block.ScaleFactors;
                                            if (!datas.createBlock)
                                                rotation = block.Rotation;
                                            else
                                            {
                                                rotation = block.Rotation - datas.rotation;
                                            }

                                        }
                                        else if (dic.Key is DBText)
                                        {
                                            var block = dic.Key as DBText;
                                            rotation = block.Rotation - datas.rotation;
                                        }
                                        else if (dic.Key is MText)
                                        {
                                            var block = dic.Key as MText;
                                            rotation = block.Rotation - datas.rotation;
                                        }
                                        else if (dic.Key is Line)
                                        {
                                            var block = dic.Key as Line;
                                            // Same slope rule as the first overload: direction is
                                            // ignored, and a vertical line gives ±π/2.
                                            rotation = Math.Atan(1.0 *
                                                (block.StartPoint.Y - block.EndPoint.Y) /
                                                (block.StartPoint.X - block.EndPoint.X)) - datas.rotation;
                                        }
                                        else if (dic.Key is Polyline)
                                        {
                                            var block = dic.Key as Polyline;
                                            var line = block.StartPoint;
                                            var line2 = block.GetPoint3dAt(1);
                                            double di = Math.Atan(1.0 * (line.Y - line2.Y) / (line.X - line2.X));
                                            rotation = di - datas.rotation;
                                        }
                                        else if (dic.Key is Polyline2d)
                                        {
                                            var block = dic.Key as Polyline2d;
                                            var line = block.StartPoint;
                                            var line2 = block.EndPoint;
                                            var di = Math.Atan(1.0 * (line.Y - line2.Y) / (line.X - line2.X));
                                            rotation = di - datas.rotation;
                                        }
                                        blockRef.Rotation = rotation;
                                    }
                                    #endregion
                                    // Markers are moved to the requested layer. This overload
                                    // writes no extended data.
                                    blockRef.Layer = layerName;
                                    ids.Add(dic.Key.ObjectId);
                                    item.Ids.Add(blockRef.ObjectId);
                                }
                            }
                        }
                        #endregion

                    }
                }
                catch (System.Exception e)
                {
                    // Any exception discards every marker inserted so far and leaves the zoomed
                    // view in place.
                    transaction.Dispose();
                    throw e;
                }
                ed.SetCurrentView(oldView);
                oldView.Dispose();
                transaction.Commit();
                transaction.Dispose();
            }
            return layers;
        }

        /// <summary>
        /// 将图元置于顶层
        /// </summary>
        /// <param name="table"></param>
        /// <param name="ids"></param>
        public static void MoveToTop(DrawOrderTable table, ObjectIdCollection ids)
        {
            // The call is made only when ids holds at least one entry.
            if (ids.Count > 0)
                table.MoveToTop(ids);
        }

        /// <summary>
        /// 修改图元颜色
        /// </summary>
        /// <param name="database"></param>
        /// <param name="transaction"></param>
        /// <param name="ent"></param>
        /// <param name="colorIndex"></param>
        public static void ChangeEntColor(Database database, Transaction transaction, Entity ent, short colorIndex)
        {
            // Colour method ByBlock, so the block's parts take whatever colour the reference
            // carries.
            Color color = Color.FromColorIndex(ColorMethod.ByBlock, colorIndex);
            if (ent is BlockReference)
            {
                // Recolouring the definition changes every reference to that block, not just this
                // one. Nested block references are handled by recursion into their own
                // definitions.
                var blockRef = ent as BlockReference;
                //修改块定义内图元颜色
                BlockTableRecord btr = (BlockTableRecord)transaction.GetObject(blockRef.BlockTableRecord, OpenMode.ForWrite);
                foreach (ObjectId id in btr)
                {
                    Entity child = (Entity)transaction.GetObject(id, OpenMode.ForWrite);
                    if (child is BlockReference)
                        ChangeEntColor(database, transaction, child, colorIndex);
                    else
                        child.Color = color;
                }
                //修改块参照及其属性颜色
                BlockReference openedRef = (BlockReference)transaction.GetObject(blockRef.ObjectId, OpenMode.ForWrite);
                openedRef.Color = color;
                foreach (ObjectId attId in openedRef.AttributeCollection)
                {
                    var attRef = transaction.GetObject(attId, OpenMode.ForWrite) as AttributeReference;
                    attRef.Color = color;
                }
            }
            else
            {
                // Non-block entities are reopened for write through their ObjectId before the
                // colour is set.
                var entity = transaction.GetObject(ent.ObjectId, OpenMode.ForWrite) as Entity;
                entity.Color = color;
            }
        }

        public partial class Data
        {
            /// <summary>
            /// Basic holds the matches for the basic entity. Each other category holds one
            /// BasicData per sample entity of that type.
            /// </summary>
            public DBObjectCollection Basic { get; set; }
            public List<BasicData> Lines { get; set; }
            public List<BasicData> Plines { get; set; }
            public List<BasicData> Pline2ds { get; set; }
            public List<BasicData> Texts { get; set; }
            public List<BasicData> Attdefs { get; set; }
            public List<BasicData> MTexts { get; set; }
            public List<BasicData> Solids { get; set; }
            public List<BasicData> Blocks { get; set; }
            public List<BasicData> Cirs { get; set; }
            public List<BasicData> Arcs { get; set; }
            public List<BasicData> Ellipses { get; set; }
        }

        public partial class BasicData
        {
            /// <summary>
            /// 距离
            /// </summary>
            public double Length { get; set; }
            /// <summary>
            /// AddData builds each instance from a sample's distance to the basic point and the
            /// candidates left after CheckBasicEntity.
            /// </summary>
            public DBObjectCollection Objs { get; set; }
        }

        /// <summary>
        /// 插入块参照
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="database"></param>
        /// <param name="space"></param>
        /// <param name="blockId"></param>
        /// <param name="position"></param>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static BlockReference InsertBlock(Transaction transaction, Database database, BlockTableRecord space,
            ObjectId blockId, Point3d position, DefineDatas datas)
        {
            // The reference is appended to the space and registered with the transaction before
            // any attribute is added to it.
            BlockReference result = new BlockReference(position, blockId);

            #region 向图纸添加块
            //打开块表记录
            BlockTableRecord btr = blockId.GetObject(OpenMode.ForWrite) as BlockTableRecord;

            //将块参照添至模型空间块表记录
            space.AppendEntity(result);
            transaction.AddNewlyCreatedDBObject(result, true);
            #endregion

            #region 更新动态块属性
            // Attribute references are created only when the definition has attribute definitions
            // and datas.dics is not null. Otherwise the marker has none.
            if (btr.HasAttributeDefinitions && datas.dics != null)
            {
                // Working on a copy keeps datas.dics intact across markers. Each sample attribute
                // is used at most once per marker.
                List<AttributeReference> attrs = new List<AttributeReference>(datas.dics);
                //打开块表记录遍历属性定义
                foreach (ObjectId id in btr)
                {
                    DBObject obj = id.GetObject(OpenMode.ForRead);
                    if (obj is AttributeDefinition)
                    {
                        AttributeDefinition attrDef = (AttributeDefinition)obj;

                        AttributeReference attrRef = new AttributeReference();
                        // The attribute is placed using the reference's transform at this point,
                        // which holds only the insertion position.
                        attrRef.SetAttributeFromBlock(attrDef, result.BlockTransform);

                        attrRef.LockPositionInBlock = true;
                        // Tags are matched exactly. A definition with no matching sample attribute
                        // keeps its default text, height and style.
                        var att = attrs.FirstOrDefault(a => a.Tag == attrRef.Tag);
                        if (att != null)
                        {
                            attrRef.TextString = att.TextString;
                            attrRef.Height = att.Height;
                            attrRef.TextStyleId = att.TextStyleId;
                            //移除掉
                            attrs.Remove(att);
                        }
                        //添加到集合
                        result.AttributeCollection.AppendAttribute(attrRef);
                        transaction.AddNewlyCreatedDBObject(attrRef, true);
                    }
                }
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Only attributes whose tag is a key in values change. Others keep their text.
        /// ObjectId.GetObject needs an open transaction.
        /// </summary>
        public static void UpdateAttribute(BlockReference blockRef, Dictionary<string, string> values)
        {
            //检查动态块属性表
            AttributeCollection attCol =
            blockRef.AttributeCollection;

            foreach (ObjectId attId in attCol)
            {
                //更新参照属性
                AttributeReference attr =
                (AttributeReference)attId.
                    GetObject(OpenMode.ForRead);

                if (values.ContainsKey(attr.Tag.ToString()))
                {
                    attr.UpgradeOpen();
                    attr.TextString = values[attr.Tag.ToString()].ToString();
                    attr.DowngradeOpen();
                }
            }
        }

        /// <summary>
        /// Returns a map from tag to text. Two attributes with the same tag make Dictionary.Add
        /// throw.
        /// </summary>
        public static Dictionary<string, string> GetAttribute(BlockReference blockRef)
        {
            Dictionary<string, string> att = new Dictionary<string, string>();
            foreach (ObjectId attId in blockRef.AttributeCollection)
            {
                AttributeReference attr =
                   (AttributeReference)attId.
                       GetObject(OpenMode.ForRead);
                att.Add(attr.Tag, attr.TextString);
            }
            return att;
        }
    }
}
