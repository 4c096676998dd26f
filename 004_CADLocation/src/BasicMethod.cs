/*
 * Static helpers that read and build AutoCAD drawing objects: layers and registered app names,
 * block definitions with attribute definitions and their inserts, polylines from point lists,
 * bounding corners and label positions. Methods that take only a Database or Document open, commit
 * and dispose their own transaction. Those that take a Transaction, BlockTable or RegAppTable work
 * inside the caller's transaction and leave committing to it. Block creation runs
 * AddBlockToBlockTableRecord, which fills the record through AppendBlockEntities and NewAttr, then
 * InsertAttrBlockReference, which copies each attribute definition onto the new reference. The two
 * interactive routines prompt for points with an Undo keyword, draw a temporary Line per segment,
 * and on exit swap those lines for one polyline; DrawLine also labels it with its scaled length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using autocad = Autodesk.AutoCAD.ApplicationServices.Application;
using acapp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;

namespace CADLocation
{
    /// <summary>
    /// Holds only static members and no fields, so every method works through the Database,
    /// Document or Transaction passed in, or through the active document.
    /// </summary>
    public class BasicMethod
    {
        /// <summary>
        /// 获取二维多段线点坐标
        /// </summary>
        /// <param name="pl2"></param>
        /// <returns></returns>
        public static Point3dCollection GetP2DPoints(Database db, Polyline2d pl2)
        {
            //获取事务管理器(开始)
            Transaction tr = db.StartTransaction();

            // The transaction started above must stay open while the loop runs, because
            // ObjectId.GetObject opens each vertex through the top transaction. It is disposed
            // without Commit, which aborts it, and nothing here is written.
            Point3dCollection returnClooction = new Point3dCollection();
            // Enumerating a Polyline2d yields the ObjectIds of its vertices in order, so positions
            // come out from first to last vertex, and no closing point is appended.
            foreach (ObjectId id in pl2)
            {
                DBObject obj = id.GetObject(OpenMode.ForRead);
                Vertex2d vet = obj as Vertex2d;
                returnClooction.Add(vet.Position);
            }

            //获取事务管理器(结束)
            tr.Dispose();
            return returnClooction;
        }

        /// <summary>
        /// 获取一条选择多段线
        /// </summary>
        /// <returns></returns>
        public static Polyline GetPolyline()
        {
            Polyline polyline = null;

            //过滤器
            List<TypedValue> typedValueList = new List<TypedValue>();
            // DXF group code 0 filters by entity type; "LWPOLYLINE" limits the selection to
            // lightweight polylines, which the .NET API exposes as Polyline.
            typedValueList.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));

            PromptSelectionResult promptSelectionResult = acapp.DocumentManager.MdiActiveDocument.Editor.GetSelection(new SelectionFilter(typedValueList.ToArray()));
            // Any status other than OK, such as a cancelled or empty selection, returns null
            // before a transaction is opened.
            if (promptSelectionResult.Status != PromptStatus.OK)
            {
                return null;
            }
            else
            {
                // This transaction is disposed without Commit, which aborts it; only reads happen
                // inside it.
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.StartTransaction())
                {
                    ObjectId[] objectIds = promptSelectionResult.Value.GetObjectIds();
                    // Only the first selected object that is a Polyline is returned, even when
                    // several were picked.
                    foreach (ObjectId obj in objectIds)
                    {
                        DBObject dbObject = transaction.GetObject(obj, OpenMode.ForRead);
                        if (dbObject is Polyline)
                        {
                            polyline = (Polyline)dbObject.Clone();
                            break;
                        }
                    }
                }
                return polyline;
            }
        }

        /// <summary>
        /// 点转点集
        /// </summary>
        /// <param name="polyline"></param>
        /// <returns></returns>
        public static Point3dCollection GetPoints(Polyline polyline)
        {
            // Null input returns null instead of throwing.
            if (polyline != null)
            {
                Point3dCollection collection = new Point3dCollection();
                int count = polyline.NumberOfVertices;
                for (int i = 0; i < count; i++)
                {
                    collection.Add(polyline.GetPoint3dAt(i));
                }
                // Repeating vertex 0 closes the ring whether or not the polyline is flagged
                // Closed: a four-vertex rectangle yields five points, the last equal to the first.
                // Arc segments reduce to their endpoints because only vertices are read, and at
                // least one vertex is needed for this call.
                collection.Add(polyline.GetPoint3dAt(0));
                return collection;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 点做相反点
        /// </summary>
        /// <returns></returns>
        public static Point3dCollection ExtendPoint(Point3d point, double e)
        {
            // Builds a closed square of half-width e centred on point, ordered top-left,
            // bottom-left, bottom-right, top-right, then top-left again. For point (10,10) and e =
            // 2 that is (8,12), (8,8), (12,8), (12,12), (8,12). Z is forced to 0 whatever point.Z
            // is.
            Point3dCollection point3s = new Point3dCollection();
            Point3d solidPoint = new Point3d(point.X - e, point.Y + e, 0);
            point3s.Add(solidPoint);
            solidPoint = new Point3d(point.X - e, point.Y - e, 0);
            point3s.Add(solidPoint);
            solidPoint = new Point3d(point.X + e, point.Y - e, 0);
            point3s.Add(solidPoint);
            solidPoint = new Point3d(point.X + e, point.Y + e, 0);
            point3s.Add(solidPoint);
            point3s.Add(point3s[0]);
            return point3s;

        }

        public static void GetEntsBounding(ObjectId[] entids, Point3d insPoint, out double[] retlowerLeft, out double[] retupperRight)
        {
            retlowerLeft = null;
            retupperRight = null;
        }

        /// <summary>
        /// p1 holds a segment as x1, y1, x2, y2. The result is x, y and a rotation in radians taken
        /// from Atan of the slope, so the angle always lies within -π/2..π/2.
        /// </summary>
        public static double[] GetTextInsertPoint(double[] p1, double d1, double d2, double d3)
        {

            // d is the perpendicular offset from the segment, 0.2 of d2; d4 is a shift along it,
            // 0.1 of d3 times d1. With d2 = 5, d3 = 2 and d1 = 1 they are 1 and 0.2.
            double d = d2 * 0.2;

            double d4 = d3 * d1 * 0.1;

            // A vertical segment divides by zero and gives ±Infinity, whose Atan is ±π/2, so no
            // special check precedes this division.
            double angle = System.Math.Atan((p1[3] - p1[1]) / (p1[2] - p1[0]));

            // Angles are matched after rounding to two decimals, so a segment within about 0.005
            // rad of vertical or horizontal takes one of these shortcut branches. Example: p1 =
            // {0,0,0,10} gives +Infinity, Atan 1.5708, rotation -1.5708 and point (0 + d, 5 + d4).
            if (angle.ToString("0.00") == "1.57")
            {

                angle = -angle;

                return new double[]
                {
                (p1[0] + p1[2]) / 2.0 + d,
                (p1[1] + p1[3]) / 2.0 + d4,
                angle
                };

            }

            // A downward vertical segment such as {0,10,0,0} already yields -π/2 and keeps it; the
            // offsets are the same as in the upward case.
            if (angle.ToString("0.00") == "-1.57")
            {

                return new double[]
                {
                (p1[0] + p1[2]) / 2.0 + d,
                (p1[1] + p1[3]) / 2.0 + d4,
                angle
                };

            }

            // Horizontal case: the offsets swap axes, with d4 along X and d along Y. p1 =
            // {0,0,10,0} with d = 1 and d4 = 0.2 gives (5.2, 1, 0).
            if (angle.ToString("0.00") == "0.00")
            {

                return new double[]
                {
                (p1[0] + p1[2]) / 2.0 + d4,
                (p1[1] + p1[3]) / 2.0 + d,
                angle
                };

            }

            double x1;

            double y1;

            double x2;

            double y2;

            // Orders the endpoints so (x1, y1) is the one with the smaller X; the slope and
            // the later shift toward that end rely on this order.
            if (p1[0] < p1[2])
            {

                x1 = p1[0];

                y1 = p1[1];

                x2 = p1[2];

                y2 = p1[3];

            }
            else
            {
                x1 = p1[2];
                y1 = p1[3];
                x2 = p1[0];
                y2 = p1[1];
            }

            // The slope m and the segment length L.
            double slope = (y2 - y1) / (x2 - x1);

            double length = System.Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));

            // offsetIntercept is the Y-intercept of the line parallel to the segment at perpendicular
            // distance d above it: adding d·sqrt(1 + m²) to the intercept y - m·x moves the line d
            // units along its normal.
            double offsetIntercept = d * System.Math.Sqrt(1.0 + slope * slope) + y1 - slope * x1;

            double twoShift = d4 * 2.0;

            double dyToMid = y1 - (y2 + y1) / 2.0;

            // perpIntercept equals Qy + Qx / m, where Q is the midpoint moved d4 along the segment
            // toward the left endpoint. The twoShift·dyToMid/length term is that move's Y part and the bracket
            // holds Q's X. The sum is the intercept of the line through Q perpendicular to the
            // segment.
            double perpIntercept = twoShift * dyToMid / length + (y2 + y1) / 2.0 + (d4 * 2.0 * (x1 - (x1 + x2) / 2.0) / length + (x1 + x2) / 2.0) / slope;

            double[] result = new double[3];

            // Intersects that perpendicular, y = -x/m + perpIntercept, with the offset line y = m·x +
            // offsetIntercept, so the result is Q projected onto the offset line:
            // x = (perpIntercept - offsetIntercept)·m/(m² + 1) and y = m·x + offsetIntercept.
            result[0] = (perpIntercept - offsetIntercept) * slope / (slope * slope + 1.0);

            result[1] = slope * slope * (perpIntercept - offsetIntercept) / (slope * slope + 1.0) + offsetIntercept;

            result[2] = angle;

            return result;

        }

        /// <summary>
        /// Creates one layer coloured RGB 128,128,128 in its own transaction. The returned id is
        /// ObjectId.Null when the name already exists, so it cannot serve to look up an existing
        /// layer.
        /// </summary>
        public static ObjectId AddNewLaye(string layername,Database db)
        {

            ObjectId obj = ObjectId.Null;

            Transaction tr = db.TransactionManager.StartTransaction();

            try
            {

                LayerTable table = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);

                if (!table.Has(layername))
                {

                    LayerTableRecord layer = new LayerTableRecord();

                    layer.Name = layername;

                    layer.Color = Autodesk.AutoCAD.Colors.Color.FromRgb(128, 128, 128);

                    obj = table.Add(layer);

                    tr.AddNewlyCreatedDBObject(layer, true);

                }

                // Commit runs whether or not a layer was added; on an exception the finally block
                // disposes the uncommitted transaction, which aborts it.
                tr.Commit();

            }
            finally
            {

                tr.Dispose();

            }

            return obj;

        }

        /// <summary>
        /// 沿方向拉伸曲线生成面
        /// </summary>
        public static ExtrudedSurface CreateExtrudedSurface(Entity profile, Vector3d direction)
        {
            ExtrudedSurface surface = new ExtrudedSurface();
            surface.CreateExtrudedSurface(profile, direction, new SweepOptions());
            return surface;
        }

        /// <summary>
        /// 记录异常
        /// </summary>
        public static void Log_e(System.Exception ex)
        {
            LogServer.Server.Error(ex);
        }

        /// <summary>
        /// When appName is absent, adds it to the RegApp table, which must already be open for
        /// write in the caller's transaction tr. Extended data can only be attached under a
        /// registered application name. Nothing is committed here.
        /// </summary>
        public static void CheckAppName(Transaction tr, RegAppTable rat, string appName)
        {

            if (rat.Has(appName) == false)
            {

                //当应用程序名称不存在是，添加该应用程序名称。

                RegAppTableRecord ratr = new RegAppTableRecord();

                ratr.Name = appName;

                ObjectId id = rat.Add(ratr);

                tr.AddNewlyCreatedDBObject(ratr, true);

            }

        }


        /// <summary>
        /// Same as AddNewLaye for several names in one transaction. The returned collection holds
        /// only ids of layers created by this call; names already in the table are skipped and
        /// contribute no id.
        /// </summary>
        public static ObjectIdCollection AddNewLayers(Database db,params string[] layname)
        {
            ObjectIdCollection collection = new ObjectIdCollection();
            Transaction tr = db.TransactionManager.StartTransaction();
            try
            {
                LayerTable table = tr.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                foreach (string layername in layname) 
                {
                    if (!table.Has(layername))
                    {
                        LayerTableRecord layer = new LayerTableRecord();
                        layer.Name = layername;
                        layer.Color = Autodesk.AutoCAD.Colors.Color.FromRgb(128, 128, 128);
                        collection.Add(table.Add(layer));
                        tr.AddNewlyCreatedDBObject(layer, true);
                    }
                }
                tr.Commit();
            }
            finally
            {
                if (tr != null)
                {
                    tr.Dispose();
                }
            }
            return collection;
        }

        /// <summary>
        /// 新建图块
        /// </summary>
        /// <returns>返回图块ID</returns>
        public static ObjectId AddBlockToBlockTableRecord(Database db, Transaction tr, BlockTable bt, string blocksName)
        {
            // Returns ObjectId.Null when a block named blocksName already exists. The record and
            // the entities built below are then never added to the database.
            ObjectId btrId = ObjectId.Null;
            BlockTableRecord record = new BlockTableRecord();
            record.Name = blocksName;

            //将图元添加到对象
            AppendBlockEntities(record);

            if (!bt.Has(blocksName))
            {
                // bt is expected open for read in the caller's transaction tr; it is upgraded to
                // write only for the Add and downgraded afterwards.
                bt.UpgradeOpen();
                bt.Add(record);
                tr.AddNewlyCreatedDBObject(record, true);
                bt.DowngradeOpen(); 
                // The new definition's id is read back from the table by name.
                btrId = bt[blocksName];
            }
            return btrId;
        }

        /// <summary>
        /// Fills the definition with a symbol centred at (100,100): circles of radius 100 and 150,
        /// and four axis-aligned segments, each running from 75 to 225 units out from the centre (X
        /// from 175 to 325 on the right). It also adds an empty Polyline and three attribute
        /// definitions.
        /// </summary>
        private static void AppendBlockEntities(BlockTableRecord record)
        {
            BlockTableRecord btrecord = record;

            Circle circle = new Circle(new Point3d(100, 100, 0), new Vector3d(0, 0, 1), 100);
            btrecord.AppendEntity(circle);

            record.AppendEntity(new Circle(new Point3d(100, 100, 0), new Vector3d(0, 0, 1), 150));
            record.AppendEntity(new Line(new Point3d(new double[] { -125, 100, 0 }), new Point3d(new double[] { 25, 100, 0 })));
            Line line = new Line(new Point3d(new double[] { 175, 100, 0 }), new Point3d(new double[] { 325, 100, 0 }));
            btrecord.AppendEntity(line);
            ObjectId id = btrecord.AppendEntity(new Line(new Point3d(new double[] { 100, 325, 0 }), new Point3d(new double[] { 100, 175, 0 })));
            Line line3 = new Line(new Point3d(new double[] { 100, 25, 0 }), new Point3d(new double[] { 100, -125, 0 }));
            record.AppendEntity(line3);
            record.AppendEntity(new Polyline());

            // These attribute definitions share one string for tag and prompt and have empty
            // default text. They make HasAttributeDefinitions true, which InsertAttrBlockReference
            // checks before creating attribute references.
            record.AppendEntity(NewAttr(new Point3d(95, 80, 0), "数量", "数量", ""));
            record.AppendEntity(NewAttr(new Point3d(275, 290, 0), "名称", "名称", ""));
            record.AppendEntity(NewAttr(new Point3d(275, 235, 0), "材质及规格", "材质及规格", ""));
        }

        /// <summary>
        /// 插入属性图块
        /// </summary>
        /// <param name="db"></param>
        /// <param name="id"></param>
        /// <param name="point"></param>
        /// <param name="rotate"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static ObjectId InsertAttrBlockReference(Database db, ObjectId id, Point3d point, double rotate = 0.0, Scale3d scale = new Scale3d())
        {
            // Returns ObjectId.Null when id is not a record of the block table. rotate is in
            // radians; the default scale argument is a zero-initialised Scale3d, and callers that
            // omit it insert at unit scale.
            ObjectId blockId = ObjectId.Null;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                if (bt.Has(id))
                {
                    BlockReference blockReference = new BlockReference(point, id);
                    blockReference.Rotation = rotate;
                    blockReference.ScaleFactors = scale.Equals(new Scale3d()) ? new Scale3d(1.0) : scale;
                    BlockTableRecord record = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    //添加图块到块表记录
                    blockId = record.AppendEntity(blockReference);

                    // id.GetObject opens the block definition through the top transaction, which
                    // is tr here.
                    BlockTableRecord btr = (BlockTableRecord)id.GetObject(OpenMode.ForRead);
                    if (btr.HasAttributeDefinitions)
                    {
                        // Each AttributeDefinition gets a matching AttributeReference.
                        // SetAttributeFromBlock places it using BlockTransform, so the reference's
                        // position, rotation and scale must already be set, as the lines above do.
                        foreach (ObjectId objId in btr)
                        {
                            DBObject dBObject = objId.GetObject(OpenMode.ForRead);
                            if (dBObject is AttributeDefinition)
                            {
                                AttributeReference reference = new AttributeReference();
                                reference.SetAttributeFromBlock(dBObject as AttributeDefinition, blockReference.BlockTransform);
                                blockReference.AttributeCollection.AppendAttribute(reference);
                                tr.AddNewlyCreatedDBObject(reference, true);
                            }
                        }
                    }

                    // The reference is appended to model space before its attributes and
                    // registered with the transaction last. The Commit below saves all of it, and
                    // runs even when nothing was inserted.
                    tr.AddNewlyCreatedDBObject(blockReference, true);
                }
                tr.Commit();
            }
            return blockId;
        }

        /// <summary>
        /// 插入无属性图块
        /// </summary>
        /// <param name="db"></param>
        /// <param name="id"></param>
        /// <param name="point"></param>
        /// <param name="rotate"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static ObjectId InsertBlockToModelSpace(Database db, ObjectId id, Point3d point, double rotate = 0.0, Scale3d scale = new Scale3d())
        {
            // Same as InsertAttrBlockReference except that no AttributeReference objects are
            // created. It returns ObjectId.Null when id is not in the block table and treats the
            // zero default scale the same way.
            ObjectId blockId = ObjectId.Null;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                if (blockTable.Has(id))
                {
                    BlockReference reference = new BlockReference(point, id);
                    reference.Rotation = rotate;
                    reference.ScaleFactors = scale.Equals(new Scale3d()) ? new Scale3d(1.0) : scale;

                    BlockTableRecord record = tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    blockId = record.AppendEntity(reference);
                    tr.AddNewlyCreatedDBObject(reference, true);
                }
                tr.Commit();
            }
            return blockId;
        }

        /// <summary>
        /// 向模型空间添加实体
        /// ADD Entity TO ModelSpace
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public static ObjectId AddEntityToModelSpace(Entity entity, Database db)
        {
            //以可读方式打开块表
            using (Transaction transaction = db.TransactionManager.StartTransaction())
            {
                // entity must not yet belong to a database. After Commit it is owned by model
                // space, whatever space is current, and the returned id identifies it.
                ObjectId entId;
                using (BlockTable table = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForRead))
                {
                    // 以可写方式打开块表
                    using (BlockTableRecord record = (BlockTableRecord)transaction.GetObject(table[BlockTableRecord.ModelSpace], OpenMode.ForWrite))
                    {
                        entId = record.AppendEntity(entity);
                        transaction.AddNewlyCreatedDBObject(entity, true);
                    }
                }
                transaction.Commit();
                return entId;
            }
        }
        /// <summary>
        /// 新建块演示
        /// </summary>
        /// <param name="acBlkTbl"></param>
        /// <param name="acTrans"></param>
        /// <returns></returns>
        public static BlockTableRecord CreateBTR(BlockTable acBlkTbl, Transaction acTrans, string blockName, int[] rgb, params Entity[] ents)
        {
            // 在图形数据库的块表记录中创建一个新的块表记录对象
            BlockTableRecord acBlkTblRec = new BlockTableRecord();
            // acTrans must be active and acBlkTbl open for read, because the table is upgraded to
            // write below; committing is left to the caller.
            acBlkTblRec.Name = blockName;

            // 添加段实体(直线、多段线)到块表记录
            foreach (Entity ent in ents)
            {
                //判断克隆类型
                if (ent is Line)
                {
                    // 按原直线的起点和终点复制一条直线并添加到块表记录
                    Line line = ent as Line;
                    // Lines and Polylines are copied into new entities, so the source entities
                    // stay where they are. Every other entity type in ents is skipped.
                    Line acLine = new Line(line.StartPoint, line.EndPoint);
                    // rgb needs at least three values. Each is cast to byte, keeping only the low
                    // 8 bits, so 256 becomes 0.
                    acLine.Color = Color.FromRgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]);
                    acBlkTblRec.AppendEntity(acLine);
                }
                else if (ent is Polyline)
                {
                    Polyline line = ent as Polyline;
                    Polyline acLine = new Polyline();
                    acLine.Color = Color.FromRgb(((byte)rgb[0]), (byte)rgb[1], (byte)rgb[2]);
                    for (int i = 0; i < line.NumberOfVertices; i++)
                    {
                        // Only position, bulge and both widths are copied for each vertex.
                        acLine.AddVertexAt(i, line.GetPoint2dAt(i), line.GetBulgeAt(i), line.GetStartWidthAt(i), line.GetEndWidthAt(i));
                    }
                    acBlkTblRec.AppendEntity(acLine);
                }
            }

            // 将新图块添加到块表和事务
            acBlkTbl.UpgradeOpen();
            acBlkTbl.Add(acBlkTblRec);
            acTrans.AddNewlyCreatedDBObject(acBlkTblRec, true);
            acBlkTbl.DowngradeOpen();

            // The returned record is still open in acTrans.
            return acBlkTblRec;
        }

        /// <summary>
        /// 调用函数创建属性构件
        /// </summary>
        public static AttributeDefinition NewAttr(Point3d point, string tag, string prompt, string Default)
        {
            // The definition is not added to any database here; a caller such as
            // AppendBlockEntities appends it to a block record. The Default argument becomes its
            // initial TextString.
            AttributeDefinition acAttDef = new AttributeDefinition();

            // 设置AttributeDefinition的属性
            acAttDef.Position = point;

            // 设置“标记称”
            acAttDef.Tag = tag;

            // 设置默认值属性
            acAttDef.TextString = Default;

            // 设置“提示”
            acAttDef.Prompt = prompt;

            return acAttDef;
        }

        /// <summary>
        /// Returns acTemplate prefixed with the name of the last drive, in DriveInfo.GetDrives
        /// order, whose name contains neither 'C' nor 'c'. With no such drive the prefix is empty
        /// and acTemplate comes back unchanged. Any exception ends in null.
        /// </summary>
        private static string GetNonSystemDrivePath(string acTemplate)
        {
            try
            {
                DriveInfo[] myDrives = DriveInfo.GetDrives();
                string sunPath = "";
                foreach (var item in myDrives)
                {
                    string drive = item.Name;
                    string cDrive = "C";
                    if (!drive.Contains(cDrive) && !item.Name.Contains("c"))
                    {
                        sunPath = item.Name;
                    }
                }
                return sunPath + acTemplate;
            }
            catch (Exception ex)
            {
                ex.Data.Remove(ex.Data.Count - 1);
            }
            return null;
        }

        /// <summary>
        /// 获取实体的最外包围点集合。
        /// </summary>
        /// <param name="ent"></param>
        /// <returns></returns>
        public static Point3dCollection GetExtents(Entity ent, double degree)
        {
            // degree is in radians, as Matrix3d.Rotation takes. The entity is rotated by -degree
            // about the world origin, measured, then rotated back, so ent must be open for write
            // and is changed in place while this runs.
            Extents3d extents;
            #region 将当前图形先进行指定角度的旋转，然后与计算最远点，然后将实体进行反向旋转，以实体角度进行计算。
            if (degree != 0)
            {
                double degree2 = -degree;
                Vector3d vector3D = new Vector3d(0, 0, 1);
                Matrix3d matrix3D = Matrix3d.Rotation(degree2, vector3D, Point3d.Origin);
                //开始还原之前复制实体图形进行旋转。
                Matrix3d matrix3D2 = Matrix3d.Rotation(degree, new Vector3d(0, 0, 1), Point3d.Origin);
                ent.TransformBy(matrix3D);
                extents = BasicMethod.GetExtents(ent);
                // Rotating by +degree undoes the earlier rotation. The extents are those of the
                // rotated shape, and the corners below are turned back by degree into world
                // coordinates: a rectangle drawn at 30° with degree = 30° in radians yields its
                // own four corners.
                ent.TransformBy(matrix3D2);
            }
            else
            {
                extents = BasicMethod.GetExtents(ent);
            }
            #endregion
            // Corners run counter-clockwise from lower left, with Z forced to 0 and no closing
            // repeat.
            Point3dCollection point3DCollection = new Point3dCollection();
            //左下点
            point3DCollection.Add(new Point3d(extents.MinPoint.X, extents.MinPoint.Y, 0));
            //右下角
            point3DCollection.Add(new Point3d(extents.MaxPoint.X, extents.MinPoint.Y, 0));
            //右上角
            point3DCollection.Add(new Point3d(extents.MaxPoint.X, extents.MaxPoint.Y, 0));
            //左上角
            point3DCollection.Add(new Point3d(extents.MinPoint.X, extents.MaxPoint.Y, 0));
            if (degree != 0)
            {
                for (int k = 0; k < point3DCollection.Count; k++)
                {
                    point3DCollection[k] = point3DCollection[k].TransformBy(Matrix3d.Rotation(degree, new Vector3d(0, 0, 1), Point3d.Origin));
                }
            }
            return point3DCollection;
        }

        /// <summary>
        /// 获取实体的最外包围点集合。
        /// </summary>
        /// <param name="ent"></param>
        /// <returns></returns>
        public static Extents3d GetExtents(Entity ent)
        {
            // Block references return GeometricExtents at once and skip the spline handling below.
            Extents3d extents = new Extents3d();
            // 块的外包逻辑不正常，需要特殊对待；
            if (ent is BlockReference)
            {
                BlockReference br = ent as BlockReference;
                extents = br.GeometricExtents;
                return extents;
            }
            // 获模型空间视图上当前实体的外围点集合；这样取出的点集，是点集合构成范围四个顶点的坐标。
            extents = ent.GeometricExtents;
            // 样条线需要特殊处理
            if (ent is Spline)
            {
                Point3dCollection pts = null;
                IntegerCollection os = null;
                IntegerCollection os1 = null;
                // For splines the grip points are boxed. That box replaces the geometric extents
                // only when it lies wholly inside them, so the tighter of the two is kept; with no
                // grip points the geometric extents stand.
                ent.GetGripPoints(out pts, out os, out os1);
                if (pts == null)
                {
                    return extents;
                }
                Extents3d sext = new Extents3d();
                foreach (Point3d pt in pts)
                {
                    sext.AddPoint(pt);
                }
                if (sext.MaxPoint.X <= extents.MaxPoint.X &&
                    sext.MaxPoint.Y <= extents.MaxPoint.Y &&
                    sext.MinPoint.X >= extents.MinPoint.X &&
                    sext.MinPoint.Y >= extents.MinPoint.Y)
                {
                    extents = sext;
                }
            }
            return extents;
        }

        #region 封装DrawPolyline方法，根据鼠标指定点进行画线。
        /// <summary>
        /// Lets the user pick points one by one, drawing a temporary Line for each segment on
        /// layerName. On exit it replaces them with one lightweight polyline in the current space
        /// and returns it, or null when fewer than two points remain. The document stays locked
        /// throughout, so every transaction below can write to it.
        /// </summary>
        public static Polyline DrawPolyline(string layerName, bool isClosed, Document doc)
        {
            Polyline polyline = null;
            //创建AutoCAD编辑器
            Editor editor = doc.Editor;
            //当前AutoCAD图形数据库
            Database db = doc.Database;
            using (DocumentLock documentLock = doc.LockDocument())
            {
                //获取点的集合
                Point3dCollection point3DCollection = new Point3dCollection();
                //通过指定两点画线
                //设置线段起点或者取消[Undo]
                PromptPointOptions promptPointOptions = new PromptPointOptions("\n设置线段起点或者取消[Undo]", "Undo");
                List<ObjectId> ids = new List<ObjectId>();
                // AllowNone lets Enter end input with status None, which exits the outer loop.
                promptPointOptions.AllowNone = true;

                //点击的位置
                PromptPointResult PPR = editor.GetPoint(promptPointOptions);
                while (PPR.Status == PromptStatus.Keyword)
                {
                    PPR = editor.GetPoint(promptPointOptions);
                }
                // The loop continues while the last prompt returned a point or keyword; Enter, Esc
                // or any other status ends point entry.
                while (PPR.Status == PromptStatus.Keyword || PPR.Status == PromptStatus.OK)
                {
                    point3DCollection.Add(PPR.Value);

                    #region 根据指定的点画线
                    // Each point after the first draws a temporary Line from the previous point in
                    // its own committed transaction, so it appears at once. Its id goes into ids
                    // for Undo and final removal, keeping ids one shorter than the point list.
                    if (point3DCollection.Count > 1)
                    {
                        using (Transaction transaction = db.TransactionManager.StartTransaction())
                        {
                            //将直线对象添加到当前快空间
                            BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                            Line line = new Line(point3DCollection[point3DCollection.Count - 2], point3DCollection[point3DCollection.Count - 1]);
                            line.Layer = layerName;

                            ids.Add(blockTableRecord.AppendEntity(line));
                            transaction.AddNewlyCreatedDBObject(line, true);
                            transaction.Commit();
                        }
                    }
                    #endregion

                    //打过Undo选要取消前一条线段，可多次Undo
                    while (true)
                    {
                        //设置线段顶点
                        promptPointOptions.BasePoint = point3DCollection[point3DCollection.Count - 1];
                        // Setting BasePoint to the last point with UseBasePoint draws a
                        // rubber-band line from it while the next point is picked.
                        promptPointOptions.UseBasePoint = true;
                        promptPointOptions.SetMessageAndKeywords("\n设置线段顶点或者取消[Undo]", "Undo");
                        PPR = editor.GetPoint(promptPointOptions);

                        // A picked point, Enter or cancel leaves the inner loop; only the Undo
                        // keyword stays inside it.
                        if (PPR.Status != PromptStatus.Keyword)
                        {
                            break;
                        }
                        if (PPR.StringResult.ToLower() != "undo")
                        {
                            break;
                        }
                        // Undo erases the newest temporary line and drops the last point: after A,
                        // B, C then Undo, A and B remain and the next prompt bases at B. With only
                        // the start point left there is no line to erase, and the prompt simply
                        // repeats.
                        if (ids.Count > 0)
                        {
                            using (Transaction transaction1 = db.TransactionManager.StartTransaction())
                            {
                                ids[ids.Count - 1].GetObject(OpenMode.ForWrite).Erase(true);
                                ids.RemoveAt(ids.Count - 1);

                                transaction1.Commit();
                            }
                            point3DCollection.RemoveAt(point3DCollection.Count - 1);
                        }
                        else if (point3DCollection.Count != 1)
                        {
                            break;
                        }
                    }
                }

                #region 绘制多段线
                // Fewer than two points leaves polyline null and draws nothing; by the ids
                // invariant there are then no temporary lines either.
                if (point3DCollection.Count > 1)
                {
                    using (Transaction transaction = db.TransactionManager.StartTransaction())
                    {
                        BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                        //这一步很重要，需要事先创建一个编辑器编辑出一个工作平面，将选择的点转换到平面上。
                        Matrix3d ucs = editor.CurrentUserCoordinateSystem;
                        Point3d origin = new Point3d(0, 0, 0);
                        Vector3d normal = Vector3d.ZAxis;
                        Plane plane = new Plane(origin, normal);
                        //添加多段线
                        polyline = new Polyline(point3DCollection.Count);
                        polyline.Layer = layerName;
                        polyline.Normal = normal;
                        foreach (Point3d point3D in point3DCollection)
                        {
                            // GetPoint returns UCS coordinates. Transforming by the current UCS
                            // matrix gives world coordinates, and ParameterOf on the world XY
                            // plane turns each into a 2D vertex, dropping Z.
                            Point3d point3d = point3D.TransformBy(ucs);
                            //插入到顶点
                            polyline.AddVertexAt(polyline.NumberOfVertices, plane.ParameterOf(point3d), 0, 0, 0);
                        }
                        if (isClosed)
                        {
                            polyline.Closed = true;
                        }
                        blockTableRecord.AppendEntity(polyline);
                        transaction.AddNewlyCreatedDBObject(polyline, true);

                        //删除直线
                        foreach (ObjectId id in ids)
                        {
                            // The temporary lines are erased in the same transaction that adds the
                            // polyline, so both changes commit together.
                            id.GetObject(OpenMode.ForWrite).Erase(true);
                        }

                        transaction.Commit();
                    }
                }
                #endregion
            }
            return polyline;
        }
        #endregion

        #region 设置信任路径
        /// <summary>
        /// Appends each entry of newPaths to the TRUSTEDPATHS system variable through the COM
        /// document acDoc, and only when v is at least 19; otherwise nothing happens.
        /// </summary>
        public static void AddSafePaths(List<string> newPaths, AutoCAD.AcadDocument acDoc, int v)
        {
            if (v >= 19)
            {
                try
                {
                    //设置并获取信任路径集合
                    object rt = acDoc.GetVariable("trustedpaths");
                    if (rt != null)
                    {
                        // The variable holds paths separated by ';'.
                        string temp = (string)rt;
                        for (int i = 0; i < newPaths.Count; i++)
                        {
                            // Presence is a substring test, so a path already contained within a
                            // longer entry counts as present and is not added.
                            if (!temp.Contains(newPaths[i]))
                            {
                                // PadRight(1) only changes an empty string, and the separator is
                                // skipped only when the whole value is exactly ";". Example:
                                // "X:\a" plus "Y:\b" gives "X:\a;Y:\b", and an empty value gives
                                // ";Y:\b".
                                if (temp.PadRight(1).CompareTo(";") == 0)
                                {
                                    temp += newPaths[i];
                                }
                                else
                                {
                                    temp += ";" + newPaths[i];
                                }
                            }
                        }
                        //信任源文件路径设置
                        acDoc.SetVariable("trustedpaths", temp);
                    }
                }
                catch (System.Exception e)
                {
                    // Any COM or cast failure is passed to ExMethod.LogException before SetVariable runs, so
                    // the variable is left unchanged.
                    ExMethod.LogException(e);
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// 多段点集合(与Python中coords[注:Polyline 设定图元的点集合]相似)转为多段线
        /// </summary>
        /// <param name="collection">多段点集合</param>
        /// <param name="layer">层名</param>
        /// <param name="isClosed">图元闭合/不闭合</param>
        /// <returns>多段线</returns>
        public static Polyline CrtPolylineEnt(Point3dCollection collection, string layer, bool isClosed, double weight)
        {
            // Copies X and Y of every point in order, dropping Z. Start and end width are both
            // weight and bulges are 0, so all segments are straight.
            int len = collection.Count;//点集的数量
            Polyline pline = new Polyline(len);//多段线(维度2)

            for (int i = 0; i < len; i++)
            {
                double x = collection[i].X;
                double y = collection[i].Y;
                Point2d pt2d = new Point2d(x, y);
                pline.AddVertexAt(i, pt2d, 0, weight, weight);//增加一个点到多段线
            }
            pline.Closed = isClosed;//图元闭合/开放
            // Colour index 256 means ByLayer. The polyline is not added to any database here; the
            // caller appends it, for instance with AddEntityToModelSpace.
            pline.ColorIndex = 256;//赋予多段线图元的颜色

            return pline;
        }

        #region 封装DrawPolyline方法，根据鼠标指定点进行画线。
        /// <summary>
        /// 根据鼠标指定点进行画线
        /// 封装DrawPolyline方法，根据鼠标指定点进行画线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="prefix"></param>
        /// <param name="layName"></param>
        /// <param name="layerColor"></param>
        /// <param name="TextLayName"></param>
        /// <param name="textColor"></param>
        /// <param name="diHeight"></param>
        /// <returns></returns>
        public static AppendResult DrawLine(Document doc, string prefix, string layName, Color layerColor, string TextLayName, Color textColor, double diHeight)
        {
            AppendResult res = null;
            //创建AutoCAD编辑器
            Editor editor = doc.Editor;
            //当前AutoCAD图形数据库
            Database db = doc.Database;
            try
            {
                using (DocumentLock documentLock = doc.LockDocument())
                {
                    //获取点的集合
                    Point3dCollection pts = new Point3dCollection();
                    //通过指定两点画线
                    //设置线段起点或者取消[Undo]
                    PromptPointOptions pso = new PromptPointOptions("\n设置线段起点或者取消[Undo]", "Undo");
                    List<ObjectId> ids = new List<ObjectId>();
                    pso.AllowNone = true;

                    //文档中的数据
                    string docTag = XDataHelp.GetDocTag(doc);
                    // Without a document tag, a matching DwgData in DwgCollection.Datas, or its
                    // Datas list, the method returns before any prompt.
                    if (String.IsNullOrEmpty(docTag)) return res;
                    DwgData dwgData = DwgCollection.Datas.Find(r => r.Guid == docTag);
                    if (dwgData == null) return res;
                    if (dwgData.Datas == null) return res;

                    //插入图块
                    BlockManager.CheckBlock(db, "CCZA垂直图块");
                    //点击的位置

                    PromptPointResult ppr = editor.GetPoint(pso);
                    while (ppr.Status == PromptStatus.Keyword)
                    {
                        ppr = editor.GetPoint(pso);
                    }
                    //判断点在图块上
                    while (ppr.Status == PromptStatus.Keyword || ppr.Status == PromptStatus.OK)
                    {
                        //点击位置是否在指定区域
                        Data datarect = null;
                        // The first Data region containing the pick is used. A pick outside every
                        // region ends point entry, and the points collected so far still become
                        // the polyline below.
                        foreach (var item in dwgData.Datas)
                        {
                            if (item.ContainsPoint(ppr.Value))
                            {
                                datarect = item;
                                break;
                            }
                        }

                        //不在指定区域
                        if (datarect == null) break;
                        // The starting distance is large, so the first qualifying block always
                        // replaces it.
                        double minDistance = 10000000000000;
                        DefineBlock temp = null;

                        //寻找点所在图块
                        using (Transaction trans = db.TransactionManager.StartTransaction())
                        {
                            // Among the region's blocks whose handle is not in UsedBlocks and that
                            // contain the pick, the one nearest by WMMath.GetDistance ends up in
                            // temp.
                            foreach (var item in datarect.Blocks)
                            {
                                if (datarect.UsedBlocks.Contains(item.handle)) continue;
                                if (WMMath.IsContainer(item, ppr.Value))
                                {
                                    BlockReference br = item.ID.GetObject(OpenMode.ForRead) as BlockReference;
                                    double distance = WMMath.GetDistance(br, ppr.Value);
                                    if (distance < minDistance)
                                    {
                                        minDistance = distance;
                                        temp = item;
                                    }
                                }
                            }
                        }


                        // The point is recorded only after the region check passes.
                        pts.Add(ppr.Value);

                        #region 根据指定的点画线
                        if (pts.Count > 1)
                        {
                            using (Transaction trans = db.TransactionManager.StartTransaction())
                            {
                                BlockTableRecord blockTableRecord = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                                // Segment endpoints are flattened to Z = 0.
                                Point3d p1 = new Point3d(pts[pts.Count - 2].X, pts[pts.Count - 2].Y, 0);
                                Point3d p2 = new Point3d(pts[pts.Count - 1].X, pts[pts.Count - 1].Y, 0);

                                Line line = new Line(p1, p2);
                                ids.Add(blockTableRecord.AppendEntity(line));
                                trans.AddNewlyCreatedDBObject(line, true);
                                // The colour is set after the line is registered; the Commit that
                                // follows still saves it.
                                line.Color = layerColor;

                                trans.Commit();
                            }
                        }
                        #endregion

                        //打过Undo选要取消前一条线段，可多次Undo
                        while (true)
                        {
                            //设置线段顶点
                            pso.BasePoint = pts[pts.Count - 1];
                            pso.UseBasePoint = true;
                            pso.SetMessageAndKeywords("\n设置线段顶点或者取消[Undo]", "Undo");
                            ppr = editor.GetPoint(pso);

                            if (ppr.Status != PromptStatus.Keyword)
                            {
                                break;
                            }
                            if (ppr.StringResult.ToLower() != "undo")
                            {
                                break;
                            }
                            // Same Undo handling as DrawPolyline: the last temporary line and the
                            // last point are removed together, keeping ids one shorter than pts.
                            if (ids.Count > 0)
                            {
                                using (Transaction trans = db.TransactionManager.StartTransaction())
                                {
                                    ids[ids.Count - 1].GetObject(OpenMode.ForWrite).Erase(true);
                                    ids.RemoveAt(ids.Count - 1);

                                    trans.Commit();
                                }
                                pts.RemoveAt(pts.Count - 1);
                            }
                            else if (pts.Count != 1)
                            {
                                break;
                            }
                        }
                    }

                    #region 绘制多段线
                    // Picked points are used as their X and Y; no UCS transform is applied here.
                    if (pts.Count > 1)
                    {
                        using (Transaction trans = db.TransactionManager.StartTransaction())
                        {
                            Autodesk.AutoCAD.DatabaseServices.DBObject dBObject = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                            BlockTableRecord blockTableRecord = dBObject as BlockTableRecord;

                            //删除直线
                            foreach (ObjectId id in ids)
                            {
                                id.GetObject(OpenMode.ForWrite).Erase(true);
                            }

                            //绘制背景直线段
                            Polyline polyline = new Polyline(pts.Count);

                            foreach (Point3d point3D in pts)
                            {
                                polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(point3D.X, point3D.Y), 0, 0, 0);
                            }
                            blockTableRecord.AppendEntity(polyline);
                            trans.AddNewlyCreatedDBObject(polyline, true);

                            // Layer and colour are set after the polyline is registered; the
                            // pending Commit saves them.
                            polyline.Layer = layName;
                            polyline.Color = layerColor;

                            //线标记文字
                            double ch = polyline.Length / DefineAttribute.dfattr.Scale;
                            // The label is the polyline length divided by
                            // DefineAttribute.dfattr.Scale, with at most two decimals: length 2500
                            // and Scale 1000 give "2.5", and prefix "L=" makes "L=2.5".
                            string chs = ch.ToString("0.##");


                            DBText textRotated = new DBText();


                            double rotation;                                                         //计算镜桩号并插入的点，在直线段偏右侧

                            // Only the first segment, pts[0] to pts[1], places the label, using
                            // the configured Scale and Offset; the rotation comes back through the
                            // out parameter.
                            textRotated.Position = WMMath.GetInsertPoint(pts[0], pts[1], DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Offset, out rotation);
                            textRotated.Rotation = rotation;
                            textRotated.TextString = string.IsNullOrEmpty(prefix) ? chs : prefix + chs;

                            textRotated.Layer = TextLayName;
                            textRotated.Color = textColor;

                            textRotated.Height = diHeight;

                            blockTableRecord.AppendEntity(textRotated);
                            trans.AddNewlyCreatedDBObject(textRotated, true);

                            trans.Commit();
                        }
                    }
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is passed to ExMethod.LogException. A transaction not yet committed when it
                // occurs is aborted as its using block disposes it.
                ExMethod.LogException(ex);
            }


            return res;
        }
        #endregion

        /// <summary>
        /// Pairs a DefineBlock with a BlockReference in two settable properties and has no
        /// behaviour of its own.
        /// </summary>
        private class TempBlock
        {
            public DefineBlock Block { get; set; }

            public BlockReference InsertBlock { get; set; }
        }
    }
}
