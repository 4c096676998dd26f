/*
 * Builds the standard marker block definitions in a drawing's block table when they are missing,
 * and inserts references to them with layer, colour, scale and attribute values. CheckBlock and
 * AddBasicBlock open the block table and pass each name to CreateBlockDefinition. That method
 * draws the geometry for that name around the base point (100,100) in ByBlock colour, and the
 * resulting ObjectId then feeds one of the InsertBlock overloads. Each InsertBlock overload
 * creates a reference in an owner record, walks the definition's attribute definitions and adds an
 * attribute reference for every tag found in the info dictionary. Overloads that take a
 * Transaction leave it to the caller, while the Database overload starts its own and also writes
 * the vertical height as extended data.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CADLocation
{
    /// <summary>
    /// Holds no state of its own. The three properties read the active document on every access,
    /// while the static methods work only through the database, transaction and records passed in
    /// to them.
    /// </summary>
    public class BlockManager
    {
        //获取文档对象
        public Document doc
        {
            // Looked up again on each access, so after the user switches drawings the next call
            // sees the newly active document; it is null when no document is open.
            get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument; }
        }

        //获取编辑对象
        public Editor ed
        {
            // Goes through doc, so it follows the same active document on every access; db below
            // does the same.
            get { return doc.Editor; }
        }

        //获取数据库对象
        public Database db
        {
            get { return doc.Database; }
        }

        #region 创建新图块(不包括属性定义)(传入块名称、位置和实体数组)
        /// <summary>
        /// Sets the name and base point on a new record held in memory and appends each given
        /// entity to it, then returns ObjectId.Null.
        /// </summary>
        public ObjectId CreateBlock(string name, Point3d position, params Entity[] entities)
        {
            //块定义，块和源定义几乎一样的，只是多了origin和pathname属性，源文件不用time
            BlockTableRecord block = new BlockTableRecord();
            block.Name = name;
            block.Origin = position;
            foreach (Entity ent in entities)
            {
                block.AppendEntity(ent);
            }
            return ObjectId.Null;
        }
        #endregion

        #region 由图元创建图块
        /// <summary>
        /// Turns the picked entities into a block: a new definition holding them, based at the
        /// middle of their extents, and one reference to it in their place on the indicator layer
        /// CCZAIndicator. Returns the reference's id.
        /// </summary>
        public static ObjectId CreateBlock(Database db, ObjectId[] ids)
        {
            new LayerManeger().Checklayer("CCZAIndicator", 128, 128, 128);
            using (Transaction tran = db.TransactionManager.StartTransaction())
            {
                Extents3d ext = new Extents3d();
                List<Entity> ents = new List<Entity>();
                foreach (ObjectId id in ids)
                {
                    Entity ent = tran.GetObject(id, OpenMode.ForWrite) as Entity;
                    if (ent == null) continue;
                    if (ents.Count == 0) ext = ent.GeometricExtents;
                    else ext.AddExtents(ent.GeometricExtents);
                    ents.Add(ent);
                }
                Point3d basePoint = new Point3d((ext.MinPoint.X + ext.MaxPoint.X) / 2, (ext.MinPoint.Y + ext.MaxPoint.Y) / 2, 0);
                BlockTable bt = tran.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                BlockTableRecord btr = new BlockTableRecord();
                btr.Name = "CCZAIndicator" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                btr.Origin = basePoint;
                bt.Add(btr);
                tran.AddNewlyCreatedDBObject(btr, true);
                foreach (Entity ent in ents)
                {
                    Entity copy = ent.GetTransformedCopy(Matrix3d.Identity);
                    btr.AppendEntity(copy);
                    tran.AddNewlyCreatedDBObject(copy, true);
                    ent.Erase();
                }
                BlockReference bref = new BlockReference(basePoint, btr.ObjectId);
                bref.Layer = "CCZAIndicator";
                BlockTableRecord space = tran.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                ObjectId refId = space.AppendEntity(bref);
                tran.AddNewlyCreatedDBObject(bref, true);
                tran.Commit();
                return refId;
            }
        }
        #endregion

        #region 插入图块,包括属性
        /// <summary>
        /// 由事务对象
        /// </summary>
        /// <param name="BTR"></param>
        /// <param name="tran"></param>
        /// <param name="db"></param>
        /// <param name="position"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static BlockReference InsertBlock(BlockTableRecord BTR, Transaction tran, BlockTableRecord db, Point3d position, Scale3d scale, Dictionary<string, string> info, string layer, Color yanse)
        {
            //创建图块参照
            BlockReference blockReference = new BlockReference(position, db.Id);
            // Scale is set before BlockTransform is read in the loop below, so the attribute
            // references are placed with the same scale as the reference.
            blockReference.ScaleFactors = scale;
            blockReference.Layer = layer;
            blockReference.Color = yanse;
            //块插入当前绘图区。
            BTR.AppendEntity(blockReference);
            // The reference is appended to its owner BTR first, so it is database-resident before
            // the transaction takes it and before attribute references are appended to it.
            tran.AddNewlyCreatedDBObject(blockReference, true);

            //是否有属性定义
            if (info != null && db.HasAttributeDefinitions)
            {
                //迭代对象，访问图块的每个一属性
                using (BlockTableRecordEnumerator iter = db.GetEnumerator())
                while (iter.MoveNext())
                {
                    // Walks every entity id in the definition and uses only the
                    // AttributeDefinitions, skipping other geometry; ObjectId.GetObject opens
                    // through the top transaction, so one must be active here.
                    ObjectId id_attdef = iter.Current;
                    DBObject obj = id_attdef.GetObject(OpenMode.ForRead);
                    if (obj is AttributeDefinition)
                    {
                        // The tag is matched to a dictionary key with ordinal ==, so case must
                        // agree. When nothing matches, FirstOrDefault yields a default pair whose
                        // Key is null, and the test below skips that tag. For example, info {数量:
                        // 3} on the item-count block yields one attribute reference, while the
                        // name and spec tags get none.
                        AttributeDefinition attdef = obj as AttributeDefinition;
                        //找到当前属性对应的S2K数据,采用linq语法
                        KeyValuePair<string, string> kv = info.FirstOrDefault(re => re.Key == attdef.Tag);
                        //找到后，创建新的属性关联,并修改一些它的属性
                        if (kv.Key != null)
                        {
                            AttributeReference attributeReference = new AttributeReference();
                            // BlockTransform combines insertion point and scale. A definition at
                            // (275,290) in a block whose base is (100,100), inserted at (0,0) with
                            // scale 2, lands at ((275−100)×2, (290−100)×2) = (350,380).
                            attributeReference.SetAttributeFromBlock(attdef, blockReference.BlockTransform);//转换矩阵,就是用object给object赋值
                            attributeReference.TextString = kv.Value;
                            attributeReference.LockPositionInBlock = true;//锁住位置，块在编辑时，属性不偏移
                            //把值赋给属性参照，参照代表着块的一个参数值
                            blockReference.AttributeCollection.AppendAttribute(attributeReference);
                            // Same resident-first order as for the reference: appended to the
                            // block reference, then handed to the transaction.
                            tran.AddNewlyCreatedDBObject(attributeReference, true);
                        }
                    }
                }

            }
            // The new reference stays bound to the caller's transaction, which this method does
            // not commit.
            return blockReference;
        }
        /// <summary>
        /// 插入块
        /// </summary>
        /// <param name="database">数据表对象</param>
        /// <param name="blockRefId">块表记录Id</param>
        /// <param name="position">插入位置</param>
        /// <param name="scale">插入时缩放比</param>
        /// <param name="info">属性标签-属性值（KeyValuePair）</param>
        /// <param name="layer">所在图层名称</param>
        /// <param name="yanse">颜色</param>
        /// <returns></returns>
        public static BlockReference InsertBlock(Transaction tran, Database database, ObjectId blockRefId, Point3d position, Scale3d scale, Dictionary<string, string> info, string layer, Color yanse)
        {
            //获取块表记录和块参照,这个块表记录对象是实例，方便接下来操作
            var blockRef = tran.GetObject(database.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord;
            // Opened through the top transaction like the attribute definitions below, so tran or
            // another transaction must be active. The current space above was only opened for
            // read, and the definition here stays open for write until the end.
            var btr = blockRefId.GetObject(OpenMode.ForWrite) as BlockTableRecord;

            //图块参照指向写好的块定义，表现形式也呈现源定义的情况
            //创建图块参照
            BlockReference bref = new BlockReference(position, blockRefId);
            // Set before BlockTransform is used for attributes, so attribute placement follows
            // this scale.
            bref.ScaleFactors = scale;
            ///不设置这个才有bug
            bref.LineWeight = LineWeight.LineWeight030;

            //插入块参照
            bref.Layer = layer;
            bref.Color = yanse;
            // The current space is upgraded just long enough to append the reference and register
            // it with the transaction, then put back to read mode.
            blockRef.UpgradeOpen();
            blockRef.AppendEntity(bref);
            tran.AddNewlyCreatedDBObject(bref, true);
            blockRef.DowngradeOpen();

            //共同点就是不管有没有，都要把这个图块参照加上关系
            if (info != null && btr.HasAttributeDefinitions) //有属性定义，直接遍历获取属性
            {
                //迭代对象，访问图块的每个一属性
                using (BlockTableRecordEnumerator iter = btr.GetEnumerator())
                while (iter.MoveNext())
                {
                    // Same tag matching as the BlockTableRecord overload: only attribute
                    // definitions whose tag is an info key get an attribute reference.
                    ObjectId id_attdef = iter.Current;
                    DBObject obj = id_attdef.GetObject(OpenMode.ForRead);
                    if (obj is AttributeDefinition)
                    {
                        AttributeDefinition attdef = obj as AttributeDefinition;
                        //找到当前属性对应的S2K数据,采用linq语法
                        KeyValuePair<string, string> kv = info.FirstOrDefault(re => re.Key == attdef.Tag);
                        //找到后，创建新的属性关联
                        if (kv.Key != null)
                        {
                            AttributeReference attributeReference = new AttributeReference();
                            attributeReference.SetAttributeFromBlock(attdef, bref.BlockTransform);//转换矩阵,就是用object给object赋值
                            attributeReference.TextString = kv.Value;
                            attributeReference.LockPositionInBlock = true;//锁住位置，块在编辑时，属性不偏移
                            //把值赋给属性参照，参照代表着块的一个参数值
                            bref.AttributeCollection.AppendAttribute(attributeReference);
                            tran.AddNewlyCreatedDBObject(attributeReference, true);
                        }
                    }
                }
            }
            // Returns the definition to read mode before the reference is handed back.
            btr.DowngradeOpen();
            return bref;
        }
        //无属性插入
        public static BlockReference InsertBlock(Transaction tran, BlockTableRecord blockRef, ObjectId blockRefId, Point3d position, Scale3d scale, string layer, Color yanse)
        {
            //创建图块参照
            BlockReference bref = new BlockReference(position, blockRefId);
            // Takes no info, so no attribute references are created even when the definition has
            // attribute definitions. blockRef must already be open for write, because AppendEntity
            // is called on it directly.
            bref.ScaleFactors = scale;
            // Lineweight 0.30 mm, as in the Transaction overload that takes attribute values.
            bref.LineWeight = LineWeight.LineWeight030;
            bref.Layer = layer;
            bref.Color = yanse;
            blockRef.AppendEntity(bref);
            tran.AddNewlyCreatedDBObject(bref, true);
            // Registered with the caller's transaction, which stays uncommitted here.
            return bref;
        }
        #endregion

        #region 插入图块,传入数据库，实际上已经很精简了
        /// <summary>
        /// 插入块
        /// </summary>
        /// <param name="database">数据表对象（数据库对象）</param>
        /// <param name="blockNameId">块表记录Id</param>
        /// <param name="position">插入位置</param>
        /// <param name="layer">所在图层名称</param>
        /// <param name="scale">插入时缩放比</param>
        /// <param name="info">属性标签-属性值（KeyValuePair）</param>
        /// <param name="yanse">颜色</param>
        /// <param name="verticalHeight">垂直高度</param>
        /// <returns></returns>
        public static BlockReference InsertBlock(Database database, ObjectId blockNameId, Point3d position, string layer, Scale3d scale, Dictionary<string, string> info, Color yanse, string verticalHeight = "")
        {
            //拿到所有权
            var tran = database.StartTransaction();
            try
            {
            //获取块表记录和块参照,这个块表记录对象是实例，方便接下来操作
            var blockRef = tran.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            // Everything through Diss runs inside the transaction started above. Unlike the
            // Transaction overload, the current space is opened for write directly rather than
            // upgraded.
            var btr = blockNameId.GetObject(OpenMode.ForWrite) as BlockTableRecord;

            //图块参照指向写好的块定义，表现形式也呈现源定义的情况
            //创建图块参照
            BlockReference bref = new BlockReference(position, blockNameId);
            // Set before BlockTransform is read for the attributes below.
            bref.ScaleFactors = scale;
            //插入块参照
            bref.Layer = layer;
            bref.Color = yanse;
            //块参照指向写好的块定义
            blockRef.AppendEntity(bref);
            // Appended before AddNewlyCreatedDBObject so the reference is resident when the
            // transaction takes it.
            tran.AddNewlyCreatedDBObject(bref, true);

            //给块参照赋值数据表中的属性
            if (info != null && btr.HasAttributeDefinitions)
            {
                // A foreach over the record yields the same entity ids as the enumerator used in
                // the other overloads.
                foreach (ObjectId id in btr)
                {
                    DBObject obj = id.GetObject(OpenMode.ForRead);
                    if (obj is AttributeDefinition)
                    {
                        AttributeDefinition attdef = obj as AttributeDefinition;
                        // A tag with no key in info gives a pair with null Key and is skipped, so
                        // callers may pass values for only some tags.
                        KeyValuePair<string, string> kv = info.FirstOrDefault(add => add.Key == attdef.Tag);
                        if (kv.Key != null)
                        {
                            AttributeReference attributeReference = new AttributeReference();
                            // Uses the reference's BlockTransform, so the attribute follows the
                            // insertion point and scale chosen above.
                            attributeReference.SetAttributeFromBlock(attdef, bref.BlockTransform);//转换矩阵,就是用object给object赋值
                            attributeReference.TextString = kv.Value;
                            attributeReference.LockPositionInBlock = true;//锁住位置，块在编辑时，属性不偏移
                            //把值赋给属性参照，参照代表着块的一个参数值
                            bref.AttributeCollection.AppendAttribute(attributeReference);
                            tran.AddNewlyCreatedDBObject(attributeReference, true);
                        }
                    }
                }
            }
            //这里也要输入垂直高度的数据
            XDataHelp.SetXData("CCZA垂直高度", bref, verticalHeight);
            // The extended-data call above runs for every reference inserted here under the
            // application name CCZA垂直高度, whatever info holds, and before Diss is called on the
            // transaction.
            tran.Diss();
            return bref;
            }
            catch
            {
                tran.Dispose();
                throw;
            }
        }
        #endregion

        #region 创建和操作块表记录以及添加默认定义的块
        /// <summary>
        /// 创建和操作块表记录--第一个(传入块表，事务管理器)(重载)
        /// </summary>
        /// <param name="bt">块表,必须是已存在的</param>
        /// <param name="tran">事务管理器；把事务管理器传进来，后面提交不需要重新管理</param>
        /// <param name="name">块的名称</param>
        /// <param name="color">线的RGB颜色</param>
        /// <param name="entities">实体数组</param>
        /// <returns></returns> 
        public static BlockTableRecord CreateBTR(BlockTable bt, Transaction tran, string name, int[] color, params Entity[] entities)
        {
            //创建当前自定义块BTR
            BlockTableRecord btr = new BlockTableRecord();//实例化会有块对象
            // Copies only Line and Polyline inputs into fresh entities coloured from color; any
            // other entity type is ignored. color needs at least three elements read as R, G, B,
            // each cast to byte, so a value over 255 wraps (300 becomes 44).
            btr.Name = name;//名称赋给块表记录
            foreach (Entity ent in entities)//取出来实体数组中的实体
            {                                  //如果是直线
                // A new Line is built from the endpoints, so the caller's entity is left as it
                // was.
                if (ent is Line)
                {
                    //转化为线
                    Line l = ent as Line;
                    Line line = new Line(l.StartPoint, l.EndPoint);
                    line.Color = Color.FromRgb((byte)color[0], (byte)color[1], (byte)color[2]);
                    //块表记录增添直线实体
                    btr.AppendEntity(line);
                }
                if (ent is Polyline)
                {
                    Polyline pl = ent as Polyline;
                    Polyline polyline = new Polyline();
                    polyline.Color = Color.FromRgb((byte)color[0], (byte)color[1], (byte)color[2]);
                    // Each vertex is copied with its bulge and start and end widths, so arc
                    // segments and tapered segments keep their shape.
                    for (int i = 0; i < pl.NumberOfVertices; i++)
                    {
                        polyline.AddVertexAt(i, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), pl.GetStartWidthAt(i), pl.GetEndWidthAt(i));
                    }
                    btr.AppendEntity(polyline);
                }
            }
            // The block table is upgraded only around Add and downgraded afterwards, so bt may
            // arrive open for read.
            bt.UpgradeOpen();
            //块表加入块表记录
            bt.Add(btr);
            //但行数据提交及图形数据库同步  按照文档说明 写入的对象需要添加到事务管理器里，否
            //则AutoCAD 会给你报错
            tran.AddNewlyCreatedDBObject(btr, true);
            bt.DowngradeOpen();

            // The name is not checked against existing records; BlockTable.Add throws on a
            // duplicate record name.
            return btr;
        }
        /// <summary>
        /// 创建和操作块表记录--第二个(传入数据库和块名称)
        /// 里面包括标记块，跨层块，垂高标记，配电箱块，楼层基点块，喷淋管测试块
        /// </summary>
        /// <param name="database">数据库</param>
        /// <param name="names">块的名称</param>
        public void AddBasicBlock(Database database, params string[] names)
        {
            // Returns before any transaction is started when there is nothing to create.
            if (names == null || names.Length == 0)
                return;
            //启动事务
            Transaction trans = database.StartTransaction();
            try
            {
            //获取块表
            DBObject db = trans.GetObject(database.BlockTableId, OpenMode.ForRead);
            BlockTable db1;
            db1 = db as BlockTable;
            // Upgraded once for the whole loop rather than once per name.
            db1.UpgradeOpen();
            //指明块的颜色
            Color color = Color.FromColorIndex(ColorMethod.ByBlock, 0);
            // ByBlock colour makes the entities in these definitions draw in the colour given to
            // each reference, which is how the yanse argument of InsertBlock shows. Names already
            // in the table are skipped inside CreateBlockDefinition, so repeated names or repeated
            // calls add nothing.
            foreach (string name in names)
            {
                CreateBlockDefinition(trans, db1, color, name);
            }
            db1.DowngradeOpen();
            // Diss is called on the transaction only after every name has been processed.
            trans.Diss();
            }
            catch
            {
                trans.Dispose();
                throw;
            }
        }
        #endregion

        #region 检测图块是否存在，不存在则创建新块
        /// <summary>
        /// 检测图块是否存在，不存在则创建新块  名字和位置都确定了
        /// </summary>
        /// <param name="db">数据库</param>
        /// <param name="blockName"></param>
        /// <returns></returns>
        public static ObjectId CheckBlock(Database db, string blockName)
        {
            // Returns the definition's id in both cases: an existing block is left unchanged, and
            // a missing one is built first. If anything throws, Commit is never reached and
            // Dispose in finally aborts the uncommitted changes.
            var tran = db.StartTransaction();
            try
            {
                BlockTable bt = tran.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                if (!bt.Has(blockName))
                {
                    bt.UpgradeOpen();
                    // ByBlock colour, the same as AddBasicBlock uses, so references control the
                    // colour.
                    Color color = Color.FromColorIndex(ColorMethod.ByBlock, 0);
                    CreateBlockDefinition(tran, bt, color, blockName);
                    bt.DowngradeOpen();
                }
                // The indexer resolves the name after creation, so it also finds a record added
                // earlier in this same transaction.
                var idBtr = bt[blockName];
                tran.Commit();
                return idBtr;
            }
            finally { tran.Dispose(); }
        }

        /// <summary>
        /// Adds a record for name and fills it according to name; a name that matches no case gets
        /// an empty record. The record is added to the table and the transaction before any entity
        /// is appended, so each entity is resident when AddNewlyCreatedDBObject runs. The caller
        /// must have bt open for write.
        /// </summary>
        private static void CreateBlockDefinition(Transaction tran, BlockTable bt, Color color, string name)
        {
            if (bt.Has(name)) return;

            //add a new block
            BlockTableRecord btr = new BlockTableRecord();
            btr.Name = name;
            // Base point (100,100,0); all geometry below is drawn around it, so a reference
            // inserted at P shows the symbol centred on P.
            btr.Origin = new Point3d(100, 100, 0);
            bt.Add(btr);
            tran.AddNewlyCreatedDBObject(btr, true);

            //define block drawings
            switch (name)
            {
                // Item-count marker: circles of radius 100 and 150 on the base point, four axis
                // ticks each running from 225 to 75 units out from the centre, a leader line and
                // three attributes.
                case BlockItemNumbers:
                    Circle cir = new Circle(btr.Origin, new Vector3d(0, 0, 1), 100);
                    Circle cir2 = new Circle(btr.Origin, new Vector3d(0, 0, 1), 150);
                    Line lin1 = new Line(new Point3d(-125, 100, 0), new Point3d(25, 100, 0));
                    Line lin2 = new Line(new Point3d(175, 100, 0), new Point3d(325, 100, 0));
                    Line lin3 = new Line(new Point3d(100, 325, 0), new Point3d(100, 175, 0));
                    Line lin4 = new Line(new Point3d(100, 25, 0), new Point3d(100, -125, 0));
                    Polyline xie = new Polyline();
                    // Read as x,y pairs: (152.5,152.5) twice, (275,275) twice, then (525,275).
                    // This gives a 45° segment from inside the inner circle up to (275,275) and a
                    // 250-long horizontal shelf at y=275.
                    double[] p2 = { 152.5D, 152.5D, 152.5D, 152.5D, 275, 275, 275, 275, 525, 275 };
                    // Length / 2 is the vertex count, 5 here.
                    for (int i1 = 0; i1 < p2.Length / 2; i1++)
                    {
                        xie.AddVertexAt(i1, new Point2d(p2[2 * i1], p2[2 * i1 + 1]), 0, 0, 0);
                    }
                    // Tag, prompt and default are the same string, and these tags are the keys
                    // callers put in info. The count sits inside the inner circle at (60,80), the
                    // name at (275,290) just above the shelf and the spec at (275,225) below it.
                    AttributeDefinition attCount = new AttributeDefinition(new Point3d(60, 80, 0), "数量", "数量", "数量", ObjectId.Null);
                    AttributeDefinition attName = new AttributeDefinition(new Point3d(275, 290, 0), "名称", "名称", "名称", ObjectId.Null);
                    AttributeDefinition attSpec = new AttributeDefinition(new Point3d(275, 225, 0), "材质及规格", "材质及规格", "材质及规格", ObjectId.Null);
                    // Text heights 45, 35 and 20 rank count over name over spec.
                    attCount.Height = 45;
                    attName.Height = 35;
                    attSpec.Height = 20;
                    cir.Color = color;
                    cir2.Color = color;
                    lin1.Color = color;
                    lin2.Color = color;
                    lin3.Color = color;
                    lin4.Color = color;
                    xie.Color = color;
                    attCount.Color = color;
                    attName.Color = color;
                    attSpec.Color = color;
                    attCount.LockPositionInBlock = true;
                    attName.LockPositionInBlock = true;
                    attSpec.LockPositionInBlock = true;
                    btr.AppendEntity(cir);
                    btr.AppendEntity(cir2);
                    btr.AppendEntity(lin1);
                    btr.AppendEntity(lin2);
                    btr.AppendEntity(lin3);
                    btr.AppendEntity(lin4);
                    btr.AppendEntity(xie);
                    btr.AppendEntity(attCount);
                    btr.AppendEntity(attName);
                    btr.AppendEntity(attSpec);
                    // Every entity was appended above and is now registered with the transaction;
                    // each must be appended before AddNewlyCreatedDBObject.
                    tran.AddNewlyCreatedDBObject(cir, true);
                    tran.AddNewlyCreatedDBObject(cir2, true);
                    tran.AddNewlyCreatedDBObject(lin1, true);
                    tran.AddNewlyCreatedDBObject(lin2, true);
                    tran.AddNewlyCreatedDBObject(lin3, true);
                    tran.AddNewlyCreatedDBObject(lin4, true);
                    tran.AddNewlyCreatedDBObject(xie, true);
                    tran.AddNewlyCreatedDBObject(attCount, true);
                    tran.AddNewlyCreatedDBObject(attName, true);
                    tran.AddNewlyCreatedDBObject(attSpec, true);
                    break;
                //手动输入标记
                case BlockManual:
                    // √3 ≈ 1.732, used for the vertical offsets of the hexagon corners.
                    double math = System.Math.Sqrt(3);
                    //外六边形
                    double[] p = { -50, 100, 25, 0, 175, 0, 250, 100, 175, 0, 25, 0, -50, 100 };
                    // The placeholder y values are replaced so the seven points form a regular
                    // hexagon of side 150 around (100,100), closed by repeating (-50,100). p[3]
                    // and p[5] become 100 − 75√3 ≈ −29.9, and p[9] and p[11] become 100 + 75√3 ≈
                    // 229.9. This gives vertices (25,−29.9), (175,−29.9), (250,100), (175,229.9)
                    // and (25,229.9).
                    p[3] = 100 - math * 75;
                    p[5] = 100 - math * 75;
                    p[9] = 100 + math * 75;
                    p[11] = 100 + math * 75;
                    Polyline pl = new Polyline();
                    for (int i1 = 0; i1 < p.Length / 2; i1++)
                    {
                        pl.AddVertexAt(i1, new Point2d(p[2 * i1], p[2 * i1 + 1]), 0, 0, 0);
                    }
                    //内六边形
                    double[] pInner = { 0, 100, 50, 0, 150, 0, 200, 100, 150, 0, 50, 0, 0, 100 };
                    // Same construction with circumradius 100: 100 ∓ 50√3 gives y ≈ 13.4 and
                    // 186.6, so the vertices run (0,100), (50,13.4), (150,13.4), (200,100),
                    // (150,186.6), (50,186.6). The two hexagons take the place of the item-count
                    // block's circles, with the same radii.
                    pInner[3] = 100 - math * 50;
                    pInner[5] = 100 - math * 50;
                    pInner[9] = 100 + math * 50;
                    pInner[11] = 100 + math * 50;
                    Polyline plInner = new Polyline();
                    for (int i1 = 0; i1 < pInner.Length / 2; i1++)
                    {
                        plInner.AddVertexAt(i1, new Point2d(pInner[2 * i1], pInner[2 * i1 + 1]), 0, 0, 0);
                    }
                    // Ticks, leader and attribute layout repeat the item-count block, so both
                    // markers take the same info keys; only the count position differs, at
                    // (63,80).
                    Line manualLeft = new Line(new Point3d(-125, 100, 0), new Point3d(25, 100, 0));
                    Line manualRight = new Line(new Point3d(175, 100, 0), new Point3d(325, 100, 0));
                    Line manualUp = new Line(new Point3d(100, 325, 0), new Point3d(100, 175, 0));
                    Line manualUnder = new Line(new Point3d(100, 25, 0), new Point3d(100, -125, 0));
                    double[] p3 = { 152.5D, 152.5D, 152.5D, 152.5D, 275, 275, 275, 275, 525, 275 };
                    Polyline manualXie = new Polyline();
                    for (int i1 = 0; i1 < p3.Length / 2; i1++)
                    {
                        manualXie.AddVertexAt(i1, new Point2d(p3[2 * i1], p3[2 * i1 + 1]), 0, 0, 0);
                    }
                    AttributeDefinition manualCount = new AttributeDefinition(new Point3d(63, 80, 0), "数量", "数量", "数量", ObjectId.Null);
                    AttributeDefinition manualName = new AttributeDefinition(new Point3d(275, 290, 0), "名称", "名称", "名称", ObjectId.Null);
                    AttributeDefinition manualSpec = new AttributeDefinition(new Point3d(275, 225, 0), "材质及规格", "材质及规格", "材质及规格", ObjectId.Null);
                    manualCount.Height = 45;
                    manualName.Height = 35;
                    manualSpec.Height = 20;
                    pl.Color = color;
                    plInner.Color = color;
                    manualLeft.Color = color;
                    manualRight.Color = color;
                    manualUp.Color = color;
                    manualUnder.Color = color;
                    manualXie.Color = color;
                    manualCount.Color = color;
                    manualName.Color = color;
                    manualSpec.Color = color;
                    manualCount.LockPositionInBlock = true;
                    manualName.LockPositionInBlock = true;
                    manualSpec.LockPositionInBlock = true;
                    btr.AppendEntity(pl);
                    btr.AppendEntity(plInner);
                    btr.AppendEntity(manualLeft);
                    btr.AppendEntity(manualRight);
                    btr.AppendEntity(manualUp);
                    btr.AppendEntity(manualUnder);
                    btr.AppendEntity(manualXie);
                    btr.AppendEntity(manualCount);
                    btr.AppendEntity(manualName);
                    btr.AppendEntity(manualSpec);
                    tran.AddNewlyCreatedDBObject(pl, true);
                    tran.AddNewlyCreatedDBObject(plInner, true);
                    tran.AddNewlyCreatedDBObject(manualLeft, true);
                    tran.AddNewlyCreatedDBObject(manualRight, true);
                    tran.AddNewlyCreatedDBObject(manualUp, true);
                    tran.AddNewlyCreatedDBObject(manualUnder, true);
                    tran.AddNewlyCreatedDBObject(manualXie, true);
                    tran.AddNewlyCreatedDBObject(manualCount, true);
                    tran.AddNewlyCreatedDBObject(manualName, true);
                    tran.AddNewlyCreatedDBObject(manualSpec, true);
                    break;

                //跨层点图块
                case BlockInnerTransform:
                    // Cross-floor marker: the same circles and ticks, no leader, and a single
                    // 跨层点代号 tag at (48,85) inside the inner circle.
                    Circle cir1 = new Circle(btr.Origin, new Vector3d(0, 0, 1), 100);
                    Circle cir3 = new Circle(btr.Origin, new Vector3d(0, 0, 1), 150);
                    Line lineLeft = new Line(new Point3d(-125, 100, 0), new Point3d(25, 100, 0));
                    Line lineRight = new Line(new Point3d(175, 100, 0), new Point3d(325, 100, 0));
                    Line lineUp = new Line(new Point3d(100, 325, 0), new Point3d(100, 175, 0));
                    Line lineUnder = new Line(new Point3d(100, 25, 0), new Point3d(100, -125, 0));
                    AttributeDefinition attributeDefinition = new AttributeDefinition(new Point3d(48, 85, 0), "跨层点代号", "跨层点代号", "跨层点代号", ObjectId.Null);
                    //设置文字大小
                    attributeDefinition.Height = 35;
                    //设置文字各自的颜色
                    cir1.Color = color;
                    cir3.Color = color;
                    lineLeft.Color = color;
                    lineRight.Color = color;
                    lineUp.Color = color;
                    lineUnder.Color = color;
                    attributeDefinition.Color = color;
                    attributeDefinition.LockPositionInBlock = true;
                    //add()源定义的多种定义属性  组件
                    btr.AppendEntity(cir1);
                    btr.AppendEntity(cir3);
                    btr.AppendEntity(lineLeft);
                    btr.AppendEntity(lineRight);
                    btr.AppendEntity(lineUp);
                    btr.AppendEntity(lineUnder);
                    btr.AppendEntity(attributeDefinition);
                    tran.AddNewlyCreatedDBObject(cir1, true);
                    tran.AddNewlyCreatedDBObject(cir3, true);
                    tran.AddNewlyCreatedDBObject(lineLeft, true);
                    tran.AddNewlyCreatedDBObject(lineRight, true);
                    tran.AddNewlyCreatedDBObject(lineUp, true);
                    tran.AddNewlyCreatedDBObject(lineUnder, true);
                    tran.AddNewlyCreatedDBObject(attributeDefinition, true);
                    break;
                // Vertical-height marker: only the two circles and one 垂直 tag at (45,80). Callers
                // fill it through info, and the Database InsertBlock overload additionally stores
                // the height as extended data.
                case BlockVerticalHeight:
                    Circle circle1 = new Circle(btr.Origin, new Vector3d(0, 0, 1), 100);
                    Circle circle2 = new Circle(btr.Origin, new Vector3d(0, 0, 1), 150);
                    AttributeDefinition attributeDefinition2 = new AttributeDefinition(new Point3d(45, 80, 0), "垂直", "垂直", "垂直", ObjectId.Null);
                    attributeDefinition2.Height = 35;
                    circle1.Color = color;
                    circle2.Color = color;
                    attributeDefinition2.Color = color;
                    attributeDefinition2.LockPositionInBlock = true;
                    btr.AppendEntity(circle1);
                    btr.AppendEntity(circle2);
                    btr.AppendEntity(attributeDefinition2);
                    tran.AddNewlyCreatedDBObject(circle1, true);
                    tran.AddNewlyCreatedDBObject(circle2, true);
                    tran.AddNewlyCreatedDBObject(attributeDefinition2, true);
                    break;
                // Same shape as the vertical-height marker but with the tag 标记, so info must use
                // that key.
                case BlockElectricalBox:
                    Circle circle = new Circle(btr.Origin, new Vector3d(0, 0, 1), 100);
                    Circle circle3 = new Circle(btr.Origin, new Vector3d(0, 0, 1), 150);
                    AttributeDefinition attributeDefinition3 = new AttributeDefinition(new Point3d(45, 80, 0), "标记", "标记", "标记", ObjectId.Null);
                    attributeDefinition3.Height = 35;
                    circle.Color = color;
                    circle3.Color = color;
                    attributeDefinition3.Color = color;
                    attributeDefinition3.LockPositionInBlock = true;
                    btr.AppendEntity(circle);
                    btr.AppendEntity(circle3);
                    btr.AppendEntity(attributeDefinition3);
                    tran.AddNewlyCreatedDBObject(circle, true);
                    tran.AddNewlyCreatedDBObject(circle3, true);
                    tran.AddNewlyCreatedDBObject(attributeDefinition3, true);
                    break;
                // Floor base-point marker: one circle of radius 150 crossed by two full axis
                // lines, each reaching 225 units either side of the centre, 75 past the circle. It
                // has no attributes, so info passed to InsertBlock sets nothing on it.
                case BlockFloorBase:
                    Circle cirr = new Circle(btr.Origin, new Vector3d(0, 0, 1), 150);
                    Line lineBig = new Line(new Point3d(-125, 100, 0), new Point3d(325, 100, 0));
                    Line lineSmall = new Line(new Point3d(100, 325, 0), new Point3d(100, -125, 0));
                    cirr.Color = color;
                    lineBig.Color = color;
                    lineSmall.Color = color;
                    btr.AppendEntity(cirr);
                    btr.AppendEntity(lineBig);
                    btr.AppendEntity(lineSmall);
                    tran.AddNewlyCreatedDBObject(cirr, true);
                    tran.AddNewlyCreatedDBObject(lineBig, true);
                    tran.AddNewlyCreatedDBObject(lineSmall, true);
                    break;
                // Spray-pipe marker: circle of radius 150 with axis lines reaching 185 units
                // either side of the centre, 35 past the circle. Its 标记 tag sits at (-40,105),
                // near the left edge inside the circle just above the horizontal line.
                case BlockSprayPipe:
                    Circle cirrr = new Circle(btr.Origin, new Vector3d(0, 0, 1), 150);
                    Line lineBigg = new Line(new Point3d(-85, 100, 0), new Point3d(285, 100, 0));
                    Line linee = new Line(new Point3d(100, 285, 0), new Point3d(100, -85, 0));
                    AttributeDefinition attributeDefinition1 = new AttributeDefinition(new Point3d(-40, 105, 0), "标记", "标记", "标记", ObjectId.Null);
                    attributeDefinition1.Height = 35;
                    cirrr.Color = color;
                    lineBigg.Color = color;
                    linee.Color = color;
                    attributeDefinition1.LockPositionInBlock = true;
                    btr.AppendEntity(cirrr);
                    btr.AppendEntity(lineBigg);
                    btr.AppendEntity(linee);
                    btr.AppendEntity(attributeDefinition1);
                    tran.AddNewlyCreatedDBObject(cirrr, true);
                    tran.AddNewlyCreatedDBObject(lineBigg, true);
                    tran.AddNewlyCreatedDBObject(linee, true);
                    tran.AddNewlyCreatedDBObject(attributeDefinition1, true);
                    break;
            }
        }
        #endregion

        //初始化默认的点个数图块
        private const string BlockItemNumbers = "CCZA点个数专用图块";
        //手动输入标记图块
        private const string BlockManual = "CCZA手动输入标记图块";
        //跨层图块
        private const string BlockInnerTransform = "CCZA跨层专用图块";
        //垂直高度标记图块
        private const string BlockVerticalHeight = "CCZA垂直高度标记";
        //电气箱图块
        private const string BlockElectricalBox = "CCZA配电箱图块";
        //楼层基点图块
        private const string BlockFloorBase = "CCZA楼层基点图块";
        //喷淋管测试用图块
        private const string BlockSprayPipe = "喷淋管测试用图块";

        /// <summary>
        /// 需要维护的图块：CreateBlockDefinition所画的全部图块
        /// </summary>
        public string[] Blocks
        {
            get { return new string[] { BlockItemNumbers, BlockManual, BlockInnerTransform, BlockVerticalHeight, BlockElectricalBox, BlockFloorBase, BlockSprayPipe }; }
        }
    }
}
