/*
 * Applies geometric edits to drawing entities, either to an Entity object the caller already holds
 * open or to an ObjectId that the method opens in its own transaction. Translations, rotations,
 * scalings and mirrorings are built as Matrix3d values and then applied in place with TransformBy
 * or as new entities with GetTransformedCopy. Every new entity (copies, offsets, array items,
 * mirror copies) goes through AppendToModelSpace, which always adds it to the model space of the
 * active document. Other helpers recolour or relayer block contents, rename or erase block
 * definitions, and shrink text to a width. The rest compute bounding boxes and test whether the
 * exploded contents of two block references intersect.
 */
using System;

using System.Collections.Generic;



using Autodesk.AutoCAD.ApplicationServices;

using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.AutoCAD.EditorInput;

using Autodesk.AutoCAD.Geometry;

using Autodesk.AutoCAD.Colors;





namespace CADLocation

{
    public partial class CADEntEdit

    {



        /**************************************** 变  换 ****************************************/



        /// <summary>
        /// 按两点变换点
        /// </summary>
        /// <param name="pnt">需要变换的点</param>
        /// <param name="pnt1">起点</param>
        /// <param name="pnt2">终点</param>
        /// <returns>变化后的点</returns>
        public static Point2d TransformByPt(Point2d pnt, Point2d pnt1, Point2d pnt2)
        {
            // The offset is pnt2 minus pnt1, so pnt moves by the same amount: pnt (1,1), pnt1
            // (0,0), pnt2 (3,2) gives (4,3).
            Vector2d vector2D = pnt2 - pnt1;

            Matrix2d matrix2D = Matrix2d.Displacement(vector2D);

            return pnt.TransformBy(matrix2D);
        }



        /// <summary>
        /// 按两点变换点
        /// </summary>
        /// <param name="pnt">需要变换的点</param>
        /// <param name="pnt1">起点</param>
        /// <param name="pnt2">终点</param>
        /// <returns>变化后的点</returns>
        public static Point3d TransformByPt(Point3d pnt, Point3d pnt1, Point3d pnt2)
        {
            // Same shift as the 2D overload, Z included: pnt (1,1,1), pnt1 (0,0,0), pnt2 (3,2,5)
            // gives (4,3,6).
            Vector3d vector3D = pnt2 - pnt1;

            Matrix3d matrix3D = Matrix3d.Displacement(vector3D);

            return pnt.TransformBy(matrix3D);
        }



        /// <summary>
        /// 移动对象（改变位置不改变角度和大小）
        /// </summary>
        /// <param name="ent">需要移动的对象</param>
        /// <param name="basePt">要平移的点</param>
        /// <param name="targetPt">新位置的点</param>
        public static void Move(Entity ent, Point3d basePt, Point3d targetPt)
        {
            // The displacement depends only on the difference of the two points, so the entity
            // need not lie on basePt.
            Vector3d vector3D = targetPt - basePt;

            Matrix3d matrix3D = Matrix3d.Displacement(vector3D);

            // Changes the entity in place, so the caller must already have it open for write.
            ent.TransformBy(matrix3D);
        }



        /// <summary>
        /// 移动对象（改变位置不改变角度和大小）
        /// </summary>
        /// <param name="entId">需要移动的对象</param>
        /// <param name="basePt">要平移的点</param>
        /// <param name="targetPt">新位置的点</param>
        public static void Move(ObjectId entId, Point3d basePt, Point3d targetPt)
        {
            // Works in the database the id belongs to, not always the active one.
            Database db = entId.OriginalDatabase;

            Vector3d vector3D = targetPt - basePt;

            Matrix3d matrix3D = Matrix3d.Displacement(vector3D);

            using (Transaction tr = db.TransactionManager.StartTransaction())

            {

                // Opened for write because TransformBy changes the stored geometry; the change is
                // saved only when the transaction commits.
                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);

                ent.TransformBy(matrix3D);

                tr.Commit();

            }

        }



        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="ent">需要复制的对象</param>
        /// <param name="basePt">要平移的点</param>
        /// <param name="targetPt">新位置的点</param>
        public static void Copy(Entity ent, Point3d basePt, Point3d targetPt)
        {
            // The source entity is left where it is, and a moved copy is made from it.
            Vector3d vector3D = targetPt - basePt;

            Matrix3d matrix3D = Matrix3d.Displacement(vector3D);
            Entity newEnt = ent.GetTransformedCopy(matrix3D);
            // The copy always goes to the active document's model space, whatever database the
            // source belongs to.
            AppendToModelSpace(newEnt);
        }



        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="entId">需要复制的对象objectId</param>
        /// <param name="basePt">要平移的点</param>
        /// <param name="targetPt">新位置的点</param>
        public static void Copy(ObjectId entId, Point3d basePt, Point3d targetPt)
        {
            Vector3d p2 = targetPt - basePt;
            Matrix3d matrix3D = Matrix3d.Displacement(p2);

            Database db = entId.OriginalDatabase;

            Entity newEnt;

            using (Transaction tr = db.TransactionManager.StartTransaction())

            {

                // The source is only read here, and the copy is a new object that is not yet in
                // any database.
                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);
                newEnt = ent.GetTransformedCopy(matrix3D);
                tr.Commit();

            }

            // Appended after the read transaction has been committed; the copy lands in the active
            // document even if entId belongs to another database.
            AppendToModelSpace(newEnt);

        }

        /// <summary>
        /// 复制对象（按原点到新位置的点平移）
        /// </summary>
        /// <param name="ent">需要复制的对象</param>
        /// <param name="targetPt">新位置的点</param>
        public static void Copy(Entity ent, Point3d targetPt)
        {
            // The displacement is measured from the origin, so targetPt is an offset rather than a
            // position: targetPt (5,2,0) shifts the copy by 5 in X and 2 in Y.
            Matrix3d matrix3D = Matrix3d.Displacement(targetPt - new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0));
            Entity newEnt = ent.GetTransformedCopy(matrix3D);
            AppendToModelSpace(newEnt);
        }



        /// <summary>
        /// 旋转对象
        /// </summary>
        /// <param name="entId">要旋转的实体objectID</param>
        /// <param name="basePt">基点</param>
        /// <param name="rotAngle">角度</param>
        public static void Rotate(ObjectId entId, Point3d basePt, double rotAngle)
        {
            double angle = rotAngle;
            Vector3d vector3D = Vector3d.ZAxis;
            Point3d basePoint = basePt;

            // Rotates about an axis through basePoint parallel to world Z. The angle is in
            // radians, and positive values turn counterclockwise when viewed from +Z.
            Matrix3d m = Matrix3d.Rotation(angle, vector3D, basePoint);

            // Uses the working database rather than the id's own database, so entId must belong to
            // the working database.
            Database db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;

            using (Transaction tr = db.TransactionManager.StartTransaction())

            {

                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);

                ent.TransformBy(m);

                tr.Commit();

            }

        }

        /// <summary>
        /// 缩放对象--X、Y方向同比例缩放
        /// </summary>
        /// <param name="entId">需要缩放的实体objectId</param>
        /// <param name="basePt">基点</param>
        /// <param name="scaleFactor">缩放比例</param>
        public static void Scale(ObjectId entId, Point3d basePt, double scaleFactor)
        {
            // Scales uniformly about basePt, so basePt stays fixed: factor 2 about (1,1,0) maps
            // (2,1,0) to (3,1,0).
            Matrix3d matrix3d = Matrix3d.Scaling(scaleFactor, basePt);

            Database db = entId.OriginalDatabase;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);

                ent.TransformBy(matrix3d);

                tr.Commit();
            }
        }

        /// <summary>
        /// 缩放对象--X、Y方向同比例缩放
        /// </summary>
        /// <param name="ent">需要缩放的实体</param>
        /// <param name="basePt">基点</param>
        /// <param name="scaleFactor">缩放比例</param>
        public static void Scale(Entity ent, Point3d basePt, double scaleFactor)
        {
            Matrix3d matrix3d = Matrix3d.Scaling(scaleFactor, basePt);
            // Modifies the entity directly, so the caller must hold it open for write.
            ent.TransformBy(matrix3d);
        }

        /// <summary>
        /// 缩放对象--X、Y方向同比例缩放
        /// </summary>
        /// <param name="ents">需要基于缩放处理的图元实体集</param>
        /// <param name="basePt">基点</param>
        /// <param name="scaleFactor">缩放比例</param>
        public static void Scale(System.Collections.Generic.List<Entity> ents, Point3d basePt, double scaleFactor)
        {
            // Every entity is scaled about the same base point, so the set keeps its relative
            // layout; an empty list does nothing.
            for (int k = 0; k < ents.Count; k++)
            {
                Matrix3d matrix3d = Matrix3d.Scaling(scaleFactor, basePt);
                ents[k].TransformBy(matrix3d);
            }
        }



        /// <summary>
        /// 镜像对象
        /// </summary>
        /// <param name="entId">需要镜像的实体objectId</param>
        /// <param name="pt1">镜像线的第一点</param>
        /// <param name="pt2">镜像线的第二点</param>
        /// <param name="replaceSource">true 镜像原对象，false 生成镜像副本</param>
        public static void Mirror(ObjectId entId, Point3d pt1, Point3d pt2, bool replaceSource)
        {
            // The mirror line passes through pt1 and pt2, so the two points must differ.
            Line3d line3D = new Line3d(pt1, pt2);
            Matrix3d mt = Matrix3d.Mirroring(line3D);

            Database db = entId.OriginalDatabase;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Opened for write even when only a copy is made; in that case the source is left
                // unchanged.
                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);

                if (replaceSource)
                {
                    ent.TransformBy(mt);
                }
                else
                {
                    Entity entTrans = ent.GetTransformedCopy(mt);
                    // The mirrored copy goes to the active document's model space, not necessarily
                    // to the database of entId.
                    AppendToModelSpace(entTrans);
                }

                tr.Commit();

            }

        }



        /// <summary>
        /// 偏移
        /// </summary>
        /// <param name="curve">需要偏移的曲线</param>
        /// <param name="distance">偏移距离</param>
        public static void Offset(Curve curve, double distance)
        {
            // The editor is only used to report a failure on the command line.
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            try

            {

                // GetOffsetCurves returns new curves that are not in any database; each one is
                // appended, and a single call may yield several curves.
                foreach (DBObject obj in curve.GetOffsetCurves(distance))
                {
                    AppendToModelSpace((Entity)obj);
                }

            }

            catch

            {

                // Any failure in computing or appending is reported, not thrown, so the caller
                // cannot tell whether curves were added.
                ed.WriteMessage("无法偏移");

            }

        }



        /// <summary>
        /// 偏移
        /// </summary>
        /// <param name="entId">需要偏移的曲线的ObjectID</param>
        /// <param name="distance">偏移距离</param>
        public static void Offset(ObjectId entId, double distance)
        {

            Database db = entId.OriginalDatabase;

            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;



            using (Transaction tr = db.TransactionManager.StartTransaction())

            {



                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);

                // Entities that are not curves are skipped without a message, and the transaction
                // still commits.
                Curve curve = ent as Curve;

                if (curve != null)

                {

                    try

                    {

                        // The offset curves are appended through AppendToModelSpace, which starts
                        // its own transaction in the active document while this one is still open.
                        foreach (DBObject obj in curve.GetOffsetCurves(distance))

                        {

                            AppendToModelSpace((Entity)obj);

                        }

                    }

                    catch

                    {

                        // Same silent recovery as the Curve overload: only a command-line message
                        // shows the failure.
                        ed.WriteMessage("无法偏移");

                    }



                }



                tr.Commit();

            }

        }



        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="entId">需要删除的对象</param>
        public static void Erase(ObjectId entId)
        {
            // Erase marks the entity as erased in its own database, and the change takes effect
            // when this transaction commits.
            Database db = entId.OriginalDatabase;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Transaction trans = tr;

                Entity ent = (Entity)trans.GetObject(entId, OpenMode.ForWrite);

                ent.Erase();

                tr.Commit();
            }

        }



        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="ids">需要删除的对象集</param>
        public static void Erase(ObjectIdCollection ids)
        {
            // An empty collection does nothing; otherwise every id is opened in the database of
            // the first one, so all ids must share that database.
            if (ids.Count != 0)
            {

                Database db = ids[0].OriginalDatabase;



                using (var tr = db.TransactionManager.StartTransaction())

                {



                    foreach (ObjectId id in ids)

                    {

                        var ent = tr.GetObject(id, OpenMode.ForWrite) as Entity;

                        // All erasures belong to one transaction, so they are saved together by
                        // the single Commit below.
                        ent.Erase();

                    }



                    tr.Commit();

                }

            }

        }



        /// <summary>
        /// 矩形阵列
        /// </summary>
        /// <param name="entity">需要阵列的实体对象</param>
        /// <param name="rowCount">阵列行数</param>
        /// <param name="colCount">阵列列数</param>
        /// <param name="rowOffset">阵列行间距</param>
        /// <param name="colOffset">阵列列间距</param>
        public static void ArrayRectang(Entity entity, int rowCount, int colCount, double rowOffset, double colOffset)
        {
            // This transaction wraps the loop, but each copy is appended and committed by
            // AppendToModelSpace itself.
            Database db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;



            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Rows step along Y by rowOffset, and columns step along X by colOffset.
                for (int k = 0; k < rowCount; k++)

                {

                    for (int p = 0; p < colCount; p++)

                    {

                        // The cell at row k, column p is displaced by (p·colOffset, k·rowOffset):
                        // with rowOffset 10 and colOffset 5, row 2, column 3 lands at (15,20,0).
                        Matrix3d m3d = Matrix3d.Displacement(new Vector3d(p * colOffset, k * rowOffset, 0));

                        Entity ent = entity.GetTransformedCopy(m3d);

                        // rowCount × colCount copies are made, including one at zero displacement
                        // for row 0, column 0; the source entity itself is left untouched.
                        AppendToModelSpace(ent);

                    }

                }

                tr.Commit();

            }

        }



        /// <summary>
        /// Adds a newly created entity to the model space of the active document inside a
        /// transaction of its own, committed before returning. The entity must not already belong
        /// to a database, and it is owned by the drawing afterwards.
        /// </summary>
        private static void AppendToModelSpace(Entity ent)

        {

            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;



            Database db = doc.Database;



            Transaction trans = db.TransactionManager.StartTransaction();



            using(trans)
            {

                // The block table is only used to look up the model space record.
                BlockTable blk = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);

                BlockTableRecord record = (BlockTableRecord)trans.GetObject(blk[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                record.AppendEntity(ent);

                // Registers the new object with the transaction so it is committed along with the
                // append.
                trans.AddNewlyCreatedDBObject(ent, true);

                trans.Commit();

            }
        }

        /// <summary>
        /// 矩形阵列
        /// </summary>
        /// <param name="entId">需要阵列的实体objectId</param>
        /// <param name="rowCount">阵列行数</param>
        /// <param name="colCount">阵列列数</param>
        /// <param name="rowOffset">阵列行间距</param>
        /// <param name="colOffset">阵列列间距</param>
        public static void ArrayRectang(ObjectId entId, int rowCount, int colCount, double rowOffset, double colOffset)
        {
            Database db = entId.OriginalDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The source is opened for write because it is erased after the copies are made.
                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);
                for (int k = 0; k < rowCount; k++)
                {
                    for (int p = 0; p < colCount; p++)
                    {
                        // Displacements match the Entity overload: 2 rows, 3 columns, rowOffset
                        // 10, colOffset 5 give offsets (0,0), (5,0), (10,0), (0,10), (5,10),
                        // (10,10).
                        Matrix3d m3d = Matrix3d.Displacement(new Vector3d(p * colOffset, k * rowOffset, 0));
                        Entity newEnt = ent.GetTransformedCopy(m3d);
                        AppendToModelSpace(newEnt);
                    }
                }
                // Erasing the source after copying leaves the zero-offset copy in its place, so
                // the result is exactly rowCount × colCount entities.
                ent.Erase();
                tr.Commit();

            }

        }



        /// <summary>
        /// 环型阵列
        /// </summary>
        /// <param name="entity">需要阵列的实体对象</param>
        /// <param name="basePt">阵列的基点</param>
        /// <param name="count">阵列的数量</param>
        /// <param name="angle">阵列的角度</param>
        public static void ArrayPolar(Entity entity, Point3d basePt, int count, double angle)
        {
            Database db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Only count − 1 copies are made, because the untouched source counts as the first
                // item of the array.
                for (int k = 0; k < count - 1; k++) // 阵列 
                {
                    // Copy k is rotated by k+1 steps about basePt. A full circle is split into
                    // count steps (count 4 and 2π: π/2, π, 3π/2); a partial arc into count − 1, so
                    // the last copy sits at the full angle (count 4 and π/2: π/6, π/3, π/2).
                    Matrix3d m3d = Matrix3d.Rotation(angle * (k + 1) / (Math.Abs(angle) >= 2 * Math.PI ? count : count - 1), Vector3d.ZAxis, basePt);
                    Entity ent = entity.GetTransformedCopy(m3d);
                    AppendToModelSpace(ent);
                }
                tr.Commit();
            }

        }







        /// <summary>
        /// 环型阵列
        /// </summary>
        /// <param name="entId">需要阵列的实体objectId</param>
        /// <param name="basePt">阵列的基点</param>
        /// <param name="count">阵列的数量</param>
        /// <param name="angle">阵列的角度</param>
        public static void ArrayPolar(ObjectId entId, Point3d basePt, int count, double angle)
        {
            Database db = entId.OriginalDatabase;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Entity ent = (Entity)tr.GetObject(entId, OpenMode.ForWrite);

                // Same stepping as the Entity overload, and here too the source entity is kept as
                // one of the count items.
                for (int k = 0; k < count - 1; k++) // 阵列 
                {
                    Matrix3d m3d = Matrix3d.Rotation(angle * (k + 1) / (Math.Abs(angle) >= 2 * Math.PI ? count : count - 1), Vector3d.ZAxis, basePt);
                    Entity newEnt = ent.GetTransformedCopy(m3d);
                    AppendToModelSpace(newEnt);
                }
                tr.Commit();
            }

        }



        /// <summary>
        /// 改变图元实体颜色，支持颜色索引
        /// </summary>
        /// <param name="colorIndex">颜色索引</param>
        public static void ChangeEntColor(Database tDataBase, Transaction trans, Entity ent, short colorIndex)
        {

            // The index is used as an ACI colour (ColorMethod.ByAci), and every entity reached below
            // receives this same Color value.
            Color color = Color.FromColorIndex(ColorMethod.ByAci, colorIndex);

            if (ent is BlockReference)
            {
                BlockReference blkRef = ent as BlockReference;

                // Edits the block definition, which every reference to that block shares, so all
                // such references show the new colour.
                BlockTableRecord btr = trans.GetObject(blkRef.BlockTableRecord, OpenMode.ForWrite) as BlockTableRecord;



                //图块下所有实体赋属性
                foreach (var id in btr)
                {
                    Entity temEnt = trans.GetObject(id, OpenMode.ForWrite) as Entity;

                    // Nested references recurse into their own definitions, which recolours the
                    // nested reference and its attributes too. A definition that contains itself
                    // would recurse without end.
                    if (temEnt is BlockReference)
                    {
                        ChangeEntColor(tDataBase, trans, temEnt, colorIndex);
                    }
                    else
                    {

                        temEnt.Color = color;
                    }

                }



                //图块下的属性赋予属性
                BlockReference blkReference = trans.GetObject(blkRef.ObjectId, OpenMode.ForWrite) as BlockReference;

                blkReference.Color = color;

                // Attribute references belong to this particular reference, not to the definition,
                // so they are coloured separately.
                foreach (ObjectId id in blkReference.AttributeCollection)
                {
                    AttributeReference AttrReference = trans.GetObject(id, OpenMode.ForWrite) as AttributeReference;

                    AttrReference.Color = color;

                }

            }

            else
            {
                // Entities that are not block references get only their own colour changed, opened
                // for write through the caller's transaction.
                Entity ent1 = trans.GetObject(ent.ObjectId, OpenMode.ForWrite) as Entity;

                ent1.Color = color;
            }

        }



        /// <summary>
        /// 按图块名字删除块记录下的所有信息
        /// </summary>
        /// <param name="db">数据库</param>
        /// <param name="blockName">需要删除的图块名称</param>
        public static void DeleteBlockByBlockName(Database db, string blockName)
        {

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable blkTable = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;

                // Commit happens only when the name exists; otherwise the transaction is disposed
                // without committing and nothing changes.
                if (blkTable.Has(blockName))

                {

                    //获得图块记录

                    BlockTableRecord blkRecord = trans.GetObject(blkTable[blockName], OpenMode.ForWrite) as BlockTableRecord;

                    //从块表里删除图块

                    blkRecord.Name = "*U";

                    trans.Commit();

                }
            }
        }



        /// <summary>
        /// 按应用程序名删除实体
        /// </summary>
        /// <param name="ed">操作活动文档的编辑器</param>
        /// <param name="trans">开启事务</param>
        /// <param name="appName">需要删除的应用程序名</param>
        public static void DeleteEntByAppName(Editor ed, Transaction trans, string appName)
        {
            ObjectId[] ids;

            // Erasing happens only when the lookup succeeds, and it uses the caller's transaction,
            // so nothing is saved until the caller commits.
            if (SelectEnt.TryGetSSetByAppName(ed, appName, out ids))
            {

                for (int index = 0; index < ids.Length; index++)
                {
                    trans.GetObject(ids[index], OpenMode.ForWrite).Erase();
                }

            }

        }



        /// <summary>
        /// 删除图块
        /// </summary>
        /// <param name="trans">开启事务</param>
        /// <param name="blkTable">图块表</param>
        /// <param name="blkRef">图块</param>
        /// <param name="blockName">图块名称</param>
        public static void DeleteBlock(Transaction trans, BlockTable blkTable, BlockReference blkRef, string blockName)
        {

            // The reference must already be open for write; it is erased before the definition is
            // looked up.
            blkRef.Erase();

            // The definition is renamed to "*U", not erased, and the caller's transaction saves
            // both changes.
            if (blkTable.Has(blockName))
            {
                BlockTableRecord btr = trans.GetObject(blkTable[blockName], OpenMode.ForWrite) as BlockTableRecord;
                btr.Name = "*U";
            }

        }



        /// <summary>
        /// 删除图块
        /// </summary>
        /// <param name="db">文件的数据库</param>
        /// <param name="blkRef">图块</param>
        /// <param name="blockName">图块名称</param>
        public static void DeleteBlock(Database db, BlockReference blkRef, string blockName)
        {
            // Erased outside the transaction below, so the caller must hold blkRef open for write
            // in a transaction of its own.
            blkRef.Erase();

            Transaction trans;

            using (var tr = db.TransactionManager.StartTransaction())

            {

                trans = tr;



                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;



                // Commit happens only when the name exists; otherwise the transaction is disposed
                // uncommitted.
                if (bt.Has(blockName))

                {

                    BlockTableRecord btr = trans.GetObject(bt[blockName], OpenMode.ForWrite) as BlockTableRecord;

                    // Erasing the definition fails while other references still use it, because an
                    // erase of an object that is still referenced is refused by the database.
                    btr.Erase();

                    trans.Commit();

                }

            }

        }



        /******************************* 调  整 ******************************/



        /// <summary>
        /// 按宽度调整文字
        /// </summary>
        /// <param name="db">文件的数据库</param>
        /// <param name="text">单行文字</param>
        /// <param name="width">宽度</param>
        public static void RarDBText(Database db, DBText text, double width)
        {
            // Empty text returns before anything changes, so even the text style stays as it was.
            if (text.TextString.Equals("")) return;



            //改变文字样式为当前文字样式

            ObjectId TextStyle = db.Textstyle;

            // The style is switched to the database's current style before measuring, so the width
            // is computed for the new style.
            text.TextStyleId = TextStyle;



            //改变方向

            double rotation = text.Rotation;

            TextHorizontalMode THmode = text.HorizontalMode;

            // Measuring unrotated and left-aligned makes the extents lie along X from the
            // insertion point, so max X minus Position.X is the rendered length.
            text.Rotation = 0;

            text.HorizontalMode = TextHorizontalMode.TextLeft;

            Double textWidth = text.GeometricExtents.MaxPoint.X - text.Position.X;//求出文字的宽度

            // Text is only ever narrowed, never widened: width 40, measured 50, WidthFactor 1
            // gives rate 0.8 and a new WidthFactor of 0.8.
            if (textWidth > width)

            {

                //取原始宽度

                Double widthFac = text.WidthFactor;

                //修改比例系数

                Double rate = Math.Abs(width / textWidth);

                text.WidthFactor = widthFac * rate;

            }

            // Rotation and justification are restored afterward, so only the style and the width
            // factor end up changed.
            text.Rotation = rotation;

            text.HorizontalMode = THmode;



        }



        /// <summary>
        /// 按宽调整属性值
        /// </summary>
        /// <param name="db">文件数据库</param>
        /// <param name="attRef">单行文字属性</param>
        /// <param name="width">宽</param>
        public static void RarDBText(Database db, AttributeReference attRef, double width)
        {

            // Same procedure as the DBText overload, applied to an attribute value: empty values
            // are left untouched.
            if (attRef.TextString.Equals("")) return;



            //改变文字样式为当前文字样式

            attRef.TextStyleId = db.Textstyle;



            //改变方向

            double rotation = attRef.Rotation;

            TextHorizontalMode THmode = attRef.HorizontalMode;



            // Rotation 0 and left alignment make max X minus Position.X equal the text length.
            attRef.Rotation = 0;

            attRef.HorizontalMode = TextHorizontalMode.TextLeft;

            Double textWidth = attRef.GeometricExtents.MaxPoint.X - attRef.Position.X;//求出文字的宽度

            if (textWidth > width)

            {



                //修改比例系数

                attRef.WidthFactor = attRef.WidthFactor * (width / textWidth);

            }

            // The original orientation and justification are put back after the resize.
            attRef.Rotation = rotation;

            attRef.HorizontalMode = THmode;

        }



        /// <summary>
        /// 按两点的偏移求各点的新位置////图块替换
        /// </summary>
        /// <param name="oldPt">原基点</param>
        /// <param name="newPt">新基点</param>
        /// <param name="pts">需要平移的点</param>
        public static Dictionary<Point3d, Point3d> GetPtByOtherPtForBlock(Point3d oldPt, Point3d newPt, params Point3d[] pts)
        {

            // Maps each input point to its shifted position; a repeated point in pts makes
            // Dictionary.Add throw.
            Dictionary<Point3d, Point3d> dic = new Dictionary<Point3d, Point3d>();



            double xChange = newPt.X - oldPt.X;

            double yChange = newPt.Y - oldPt.Y;





            foreach (Point3d pt in pts)

            {

                // Only X and Y are shifted and Z is forced to 0: oldPt (1,1), newPt (4,5), pt
                // (2,3,7) gives (5,7,0).
                Point3d point = new Point3d(pt.X + xChange, pt.Y + yChange, 0);

                dic.Add(pt, point);

            }

            return dic;

        }



        /// <summary>
        /// 按两点的偏移求点的新位置////图块替换
        /// </summary>
        /// <param name="oldPt">原基点</param>
        /// <param name="newPt">新基点</param>
        /// <param name="pt">需要平移的点</param>
        public static Point3d GetPtByOtherPtForBlock(Point3d oldPt, Point3d newPt, Point3d pt)
        {
            // Same shift for a single point, with Z dropped: oldPt (0,0), newPt (2,−1), pt (3,3,9)
            // gives (5,2,0).
            double xChange = newPt.X - oldPt.X;

            double yChange = newPt.Y - oldPt.Y;

            Point3d point = new Point3d(pt.X + xChange, pt.Y + yChange, 0);

            return point;
        }



        /// <summary>
        /// 按两点的偏移求各点的新位置////图块替换
        /// </summary>
        /// <param name="oldPt">原基点</param>
        /// <param name="newPt">新基点</param>
        /// <param name="pts">需要平移的点</param>
        public static Dictionary<Point2d, Point2d> GetPtByOtherPtForBlock(Point2d oldPt, Point2d newPt, params Point2d[] pts)
        {

            Dictionary<Point2d, Point2d> dic = new Dictionary<Point2d, Point2d>();



            double xChange = newPt.X - oldPt.X;

            double yChange = newPt.Y - oldPt.Y;





            foreach (Point2d pt in pts)

            {

                // 2D version of the same mapping; duplicate input points still make Add throw.
                Point2d point = new Point2d(pt.X + xChange, pt.Y + yChange);

                dic.Add(pt, point);

            }

            return dic;

        }





        /// <summary>
        /// 获取实体的中心点
        /// </summary>
        /// <param name="ent">需要获取的实体</param>
        public static Point3d GetMidPt(Entity ent)
        {
            Point3d point1, point2;

            // Bounding box corners come from GetMinMaxPt, so the COM box is used when it is
            // available.
            GetMinMaxPt(ent, out point1, out point2);

            // The centre of the box with Z set to 0: min (0,0), max (10,4) gives (5,2,0).
            return new Point3d(point1.X + (point2.X - point1.X) / 2, point1.Y + (point2.Y - point1.Y) / 2, 0);
        }



        /// <summary>
        /// 获取实体形成的矩形的对角点
        /// </summary>
        /// <param name="ent">基准实体</param>
        /// <param name="minPoint">左下角的点</param>
        /// <param name="maxPoint">右上角的点</param>
        public static void GetMinMaxPt(Entity ent, out Point3d minPoint, out Point3d maxPoint)
        {
            try
            {
                // First tries the ActiveX bounding box through the entity's COM object; any
                // exception drops to the managed extents below.
                AutoCAD.AcadEntity basepoint = ent.AcadObject as AutoCAD.AcadEntity;

                object minPt;
                object maxPt;

                basepoint.GetBoundingBox(out minPt, out maxPt);
                double[] min = (double[])minPt;
                double[] max = (double[])maxPt;
                // The COM path returns a flat box with Z = 0, while the fallback keeps whatever Z
                // the geometric extents have.
                minPoint = new Point3d(min[0], min[1], 0);
                maxPoint = new Point3d(max[0], max[1], 0);
                return;
            }
            catch
            {
            }
            // GeometricExtents can itself throw for entities with no extents, and nothing here
            // catches that.
            minPoint = ent.GeometricExtents.MinPoint;

            maxPoint = ent.GeometricExtents.MaxPoint;
        }



        /// <summary>
        /// The same corners as coordinate arrays.
        /// </summary>
        public static void GetMinMaxPt(Entity ent, out double[] minPoint, out double[] maxPoint)
        {
            GetMinMaxPt(ent, out Point3d min, out Point3d max);
            minPoint = min.ToArray();
            maxPoint = max.ToArray();
        }

        /// <summary>
        /// 获取实体集的包络对角点
        /// </summary>
        /// <param name="ents">实体集</param>
        /// <param name="minPoint">对角点左下角</param>
        /// <param name="maxPoint">对角点右上角</param>
        public static void GetMinMaxPtForLstEnt(List<Entity> ents, out Point3d minPoint, out Point3d maxPoint)
        {
            // Overwritten at the end; it is assigned here only because out parameters must be set.
            minPoint = new Point3d(0, 0, 0);

            // Running extremes start at the opposite limits, so an empty list yields min
            // (MaxValue,MaxValue) and max (MinValue,MinValue).
            double minX = double.MaxValue;

            double minY = double.MaxValue;

            double maxX = double.MinValue;

            double maxY = double.MinValue;

            for (int k = 0; k < ents.Count; k++)

            {

                double[] minPt, maxPt;

                // Index 0 is read as X and index 1 as Y of each entity's box corners.
                GetMinMaxPt(ents[k], out minPt, out maxPt);

                if (minX > minPt[0])

                    minX = minPt[0];

                if (minY > minPt[1])
                {
                    minY = minPt[1];

                }



                // Each entity can only widen the running box: boxes (0,0)–(2,2) and (1,−1)–(5,1)
                // merge to (0,−1)–(5,2).
                if (maxX < maxPt[0])

                    maxX = maxPt[0];



                if (maxY < maxPt[1])

                {
                    maxY = maxPt[1];

                }



            }

            minPoint = new Point3d(minX, minY, 0);

            maxPoint = new Point3d(maxX, maxY, 0);

        }



        /// <summary>
        /// 获取图块包络矩形的四个角点
        /// </summary>
        /// <param name="blkRef">需要获取的图块</param>
        /// <returns>角点集合</returns>
        public static List<Point3d> GetRefEntLstPt(BlockReference blkRef)
        {
            List<Point3d> allEntPt = new List<Point3d>();



            double[] min;

            double[] max;



            //图块对角点求取

            GetMinMaxPt(blkRef, out min, out max);



            // Corners are listed clockwise from the lower left: (minX,minY), (minX,maxY),
            // (maxX,maxY), (maxX,minY).
            allEntPt.Add(new Point3d(min[0], min[1], 0));

            allEntPt.Add(new Point3d(min[0], max[1], 0));

            allEntPt.Add(new Point3d(max[0], max[1], 0));

            allEntPt.Add(new Point3d(max[0], min[1], 0));

            return allEntPt;
        }



        /***************************** 判  断 *******************************/

        /// <summary>
        /// 判断两图块是否相交
        /// </summary>
        /// <param name="blkRef1">图块</param>
        /// <param name="blkRef2">图块</param>
        /// <param name="points">交点集合</param>
        /// <returns>true 或 false</returns>
        public static bool GetIsInWith(BlockReference blkRef1, BlockReference blkRef2, out Point3dCollection points)
        {
            // The collection fills during the tests below, and on a true result it holds the
            // intersection points of the first pair that met.
            points = new Point3dCollection();

            DBObjectCollection collection = new DBObjectCollection();

            // Explode returns new objects that are not in the database, so the references
            // themselves are left unchanged.
            blkRef1.Explode(collection);

            DBObjectCollection dbCollection = new DBObjectCollection();

            blkRef2.Explode(dbCollection);

            try
            {



            foreach (DBObject obj in collection)

            {

                // Attribute definitions and hatches are excluded on both sides, so text fields and
                // fills never count as contact.
                if (!(obj is AttributeDefinition) && !(obj is Hatch))
                {

                    foreach (DBObject dbobj in dbCollection)
                    {

                        if (!(dbobj is AttributeDefinition) && !(dbobj is Hatch))
                        {
                            Entity en1 = obj as Entity;

                            Entity en2 = dbobj as Entity;

                            // Checks only where the two entities actually cross, without extending
                            // either one.
                            en1.IntersectWith(en2, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);

                            // Returns on the first pair that intersects, so the remaining pairs
                            // are never tested.
                            if (points.Count > 0) return true;

                        }

                    }

                }

            }

            return false;
            }
            finally
            {
                DisposeExploded(collection);
                DisposeExploded(dbCollection);
            }

        }



        /// <summary>
        /// Disposes the objects produced by Explode or GetOffsetCurves, which are not in any database,
        /// and the collection.
        /// </summary>
        internal static void DisposeExploded(DBObjectCollection objs)
        {
            foreach (DBObject obj in objs)
            {
                obj.Dispose();
            }
            objs.Dispose();
        }



        /// <summary>
        /// 判断两图块是否相交（含容差内的端点相接）
        /// </summary>
        /// <param name="blkRef1">图块</param>
        /// <param name="blkRef2">图块</param>
        /// <param name="points">交点集合</param>
        /// <param name="tolerance">容差</param>
        /// <returns>true 或 false</returns>
        public static bool GetIsInWith(BlockReference blkRef1, BlockReference blkRef2, out Point3dCollection points, double tolerance)
        {
            // Same as the overload above, with an extra test that counts curve ends lying within
            // tolerance of the other curve as contact.
            points = new Point3dCollection();

            //整理
            DBObjectCollection ent1 = new DBObjectCollection();

            blkRef1.Explode(ent1);

            DBObjectCollection ent2 = new DBObjectCollection();

            blkRef2.Explode(ent2);

            try
            {



            foreach (DBObject obj in ent1)

            {

                if (!(obj is AttributeDefinition) && !(obj is Hatch))

                {

                    foreach (DBObject dbobj in ent2)
                    {

                        if (!(dbobj is AttributeDefinition) && !(dbobj is Hatch))
                        {
                            Entity en1 = obj as Entity;

                            Entity en2 = dbobj as Entity;

                            en1.IntersectWith(en2, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);



                            if (points.Count > 0) return true;

                            // Runs only when both exploded pieces are curves and they do not
                            // strictly intersect.
                            if (en1 is Curve)

                            {

                                Curve cuv2 = en2 as Curve;

                                if (cuv2 != null)
                                {

                                    try
                                    {
                                        Curve cuv1 = en1 as Curve;

                                        Curve cuv3 = cuv2 as Curve;

                                        // Closest points are computed without extending the
                                        // curves, so an end must be near the real curve. With
                                        // tolerance 0.5, an end 0.3 away counts, while one 0.5
                                        // away does not.
                                        Point3d point = cuv1.GetClosestPointTo(cuv3.StartPoint, false);

                                        // Ends are tried in order: second curve start, second
                                        // curve end, first curve start, first curve end; the first
                                        // end within tolerance is recorded as the contact point.
                                        if (point.DistanceTo(cuv3.StartPoint) < tolerance)
                                        {

                                            points.Add(cuv3.StartPoint);
                                            return true;
                                        }

                                        Point3d point1 = cuv1.GetClosestPointTo(cuv3.EndPoint, false);

                                        if (point1.DistanceTo(cuv3.EndPoint) < tolerance)
                                        {

                                            points.Add(cuv3.EndPoint);
                                            return true;
                                        }

                                        Point3d point2 = cuv3.GetClosestPointTo(cuv1.StartPoint, false);

                                        if (point2.DistanceTo(cuv1.StartPoint) < tolerance)
                                        {

                                            points.Add(cuv1.StartPoint);
                                            return true;
                                        }

                                        Point3d point3 = cuv3.GetClosestPointTo(cuv1.EndPoint, false);

                                        if (point3.DistanceTo(cuv1.EndPoint) < tolerance)
                                        {

                                            points.Add(cuv1.EndPoint);
                                            return true;
                                        }
                                    }
                                    catch
                                    {
                                        // A pair whose closest-point query throws is skipped, and
                                        // the search goes on with the remaining pairs.
                                        continue;

                                    }

                                }

                            }



                        }

                    }

                }

            }

            return false;
            }
            finally
            {
                DisposeExploded(ent1);
                DisposeExploded(ent2);
            }

        }



        /// <summary>
        /// 改变嵌套图块的图层
        /// </summary>
        /// <param name="trans">开启事务</param>
        /// <param name="blkRef">嵌套图块，目标</param>
        /// <param name="layName">图层名称</param>
        public static void SetRefEntToLayer(Transaction trans, BlockReference blkRef, string layName)
        {

            // The reference must already be open for write for its own layer to change.
            blkRef.Layer = layName;



            // Changing the definition affects every reference to this block, not only blkRef.
            BlockTableRecord btr = trans.GetObject(blkRef.BlockTableRecord, OpenMode.ForWrite) as BlockTableRecord;

            foreach (ObjectId id in btr)
            {
                // Opened for read and upgraded only when the layer differs, so entities already on
                // the layer are not modified.
                Entity ent = trans.GetObject(id, OpenMode.ForRead) as Entity;

                if (ent != null)
                {

                    // Nested references get the new layer, but their own definitions are not
                    // entered, so only one level moves.
                    if (!ent.Layer.Equals(layName))

                    {

                        ent.UpgradeOpen();

                        ent.Layer = layName;

                    }

                }

            }



            // Attribute references belong to this reference alone, so they are relayered
            // separately from the definition.
            foreach (ObjectId id in blkRef.AttributeCollection)

            {

                AttributeReference ent = trans.GetObject(id, OpenMode.ForRead) as AttributeReference;

                if (!ent.Layer.Equals(layName))

                {

                    ent.UpgradeOpen();

                    ent.Layer = layName;

                }



            }

        }



        /// <summary>
        /// 判断两条曲线是否首尾相连
        /// </summary>
        /// <param name="curves">判断的集合</param>
        /// <returns></returns>
        static bool IsConnected(System.Collections.Generic.List<Curve> curves)
        {

            // Any count other than exactly two curves returns false.
            if (curves.Count == 2)

            {

                Curve ent1 = curves[0];

                Curve ent2 = curves[1];



                // Connection is tested end of the first to start of the second, then end of the
                // second to start of the first. Start-to-start and end-to-end contacts are not
                // counted.
                double distance = ent1.EndPoint.DistanceTo(ent2.StartPoint);

                // The gap must be under 0.1 drawing units: 0.05 apart counts as connected, and 0.1
                // apart does not.
                if (distance < 0.1)
                    return true;



                double distance2 = ent2.EndPoint.DistanceTo(ent1.StartPoint);

                if (distance2 < 0.1)
                    return true;



                return false;

            }

            return false;

        }


    }

}
