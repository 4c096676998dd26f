/*
 * Creates and maintains the drawing layers used by the take-off tool in an AutoCAD drawing. The
 * instance members reach the active document, its editor and its database through properties that
 * are read again on every call. The static members work on whatever Database the caller passes in.
 * Every layer change runs inside its own transaction, so each call commits its edits on its own.
 * Callers need no order of calls beyond having the layer exist where a method indexes it by name.
 * Most new layers are created through AddLayer, with colours given either as explicit RGB values
 * or taken from a ColorAttr palette chosen by layer name.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace CADLocation
{ 
    /// <summary>
    /// 服务于CAD的图层管理工具
    /// </summary>
    public partial class LayerManeger
    {
        /// <summary>
        /// 需要维护的图层: AddBasicLayer所建的全部图层
        /// </summary>
        public static string[] Layers = { "CCZA量取长度专用图层", "CCZA量取面积专用图层", "CCZA拾取长度专用图层", "CCZA拾取面积专用图层", "CCZA点击个数专用图层", "CCZA普通桥架图层", "CCZA消防桥架图层", "CCZA弱电桥架图层", "CCZA电缆沟图层", "CCZA文字标记图层", "CCZA图块识别专用图层", "CCZA图块识别替换图层", "CCZA图元标记图层", "CCZA界面输入专用图层", "CCZA楼层专用图层", "CCZA跨层专用图层", "CCZA喷淋识别专用图层", "CCZA配电箱专用图层", "CCZA提取数据专用图层", "测试标记图层" };


        #region C#获取CAD对象   
        /// <summary>
        /// Resolved on every access, so after the user switches drawings the next call works on the
        /// newly active document.
        /// </summary>
        public Document doc
        {
            get
            {
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
        }
        /// <summary>
        /// Comes from doc, so it always belongs to whichever document is active at the moment of
        /// the call.
        /// </summary>
        public Editor ed
        {
            get
            {
                return doc.Editor;
            }
        }
        /// <summary>
        /// Also comes from doc. HideLayer uses ed for selection and db for the transaction, and
        /// both refer to the same active drawing.
        /// </summary>
        public Database db
        {
            get
            {
                return doc.Database;
            }
        }
        #endregion
        #region 图层创建和管理类
        /// <summary>
        /// 检查图层
        /// </summary>
        /// <param name="layername">图层名</param>
        /// <param name="color_R">红色R</param>
        /// <param name="color_G">绿色G</param>
        /// <param name="color_B">蓝色B</param>
        public void Checklayer(string layername,int color_R,int color_G,int color_B,byte ifUnlock = 0)
        {
            // Creates the layer only when it is missing, passing the RGB values and ifUnlock on to
            // AddLayer. An existing layer keeps its current colour and state.
            using (Transaction trans = db.StartTransaction())
            {
                LayerTable layerTb =
                   trans.GetObject(db.LayerTableId,OpenMode.ForWrite)
                   as LayerTable;
                if (!layerTb.Has(layername))
                {
                    AddLayer(layername, layerTb, trans, color_R, color_G, color_B, ifUnlock);
                }
                // The table was opened for write only so that AddLayer could add to it.
                // Downgrading returns it to read mode before the transaction ends.
                layerTb.DowngradeOpen();
                trans.Diss();
            }
        }
        /// <summary>
        /// 检查图层，颜色为RGB数组
        /// </summary>
        public void Checklayer(string layername, int[] rgb, byte ifUnlock = 0)
        {
            Checklayer(layername, rgb[0], rgb[1], rgb[2], ifUnlock);
        }
        /// <summary>
        /// 添加图层。ifUnlock is the layer's transparency as the callers give it to their own
        /// entities (80 beside a Transparency(80) polyline); 0 leaves the layer opaque.
        /// </summary>
        private static void AddLayer(string layername, LayerTable layerTb, Transaction trans, int color_R, int color_G, int color_B, byte ifUnlock)
        {
            LayerTableRecord layerTr = new LayerTableRecord();
            layerTr.Name = layername;
            layerTr.Color = Color.FromRgb((byte)color_R, (byte)color_G, (byte)color_B);
            if (ifUnlock != 0)
                layerTr.Transparency = new Transparency(ifUnlock);
            layerTb.Add(layerTr);
            trans.AddNewlyCreatedDBObject(layerTr, true);
        }
        /// <summary>
        /// 添加测试标记专用层
        /// </summary>
        /// <param name="db"></param>
        public static  void AddMarkLaye(Database db)
        {
            // Uses the transaction manager of the database passed in, so this works on any
            // Database, not only the active one.
            Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = db.TransactionManager;
            Transaction trans = tm.StartTransaction();
            using (trans)
            {
                //在事务中打开层表
                LayerTable layerTb =
                    trans.GetObject(db.LayerTableId, OpenMode.ForWrite)
                    as LayerTable;
                //判断图层表是否有该图层，如果没有则添加
                if (!layerTb.Has("测试标记图层"))
                {
                    // Built here directly rather than through AddLayer: line weight 0.50 mm and
                    // colour RGB 255,127,255, which is the same colour AddBasicLayer gives this
                    // name.
                    LayerTableRecord layerTr = new LayerTableRecord();
                    layerTr.Name = "测试标记图层";
                    layerTr.LineWeight = LineWeight.LineWeight050;
                    layerTr.Color = Color.FromRgb((byte)255, (byte)127, (byte)255);
                    layerTb.Add(layerTr);
                    // Registers the new record with the transaction so it is saved with the table.
                    // The commit below also runs when the layer already existed, and in that case
                    // it changes nothing.
                    trans.AddNewlyCreatedDBObject(layerTr, true);
                }
                //提交事务
                trans.Commit();
            }
        } 
        /// <summary>
        /// 隐藏图层
        /// </summary>
        /// <param name="layerName">图层名称</param>
        public void HideLayer(string layerName)
        {
            // Matches block references (DXF group 0 equal to INSERT) whose own layer (group 8) is
            // layerName, across the whole drawing. The selection is made before the transaction
            // opens.
            TypedValue[] filList = new TypedValue[2] { new TypedValue((int)DxfCode.LayerName, layerName), new TypedValue((int)DxfCode.Start, "INSERT") };
            PromptSelectionResult selResult = ed.SelectAll(new SelectionFilter(filList));
            using (Transaction trans = db.StartTransaction())
            {
                LayerTable layerTable = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;  //获取图层表
                // The indexer requires layerName to exist in the layer table.
                LayerTableRecord layerRecord = trans.GetObject(layerTable[layerName], OpenMode.ForWrite) as LayerTableRecord;   //获取该图层
                // Only a layer that is still on is processed. If it is already off, no block
                // definition is touched and the layer flags stay as they are.
                if (!layerRecord.IsOff)
                {
                    // Status is not OK when no insert matched. In that case the layer is simply
                    // turned off below.
                    if (selResult.Status == PromptStatus.OK)
                    {
                        BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        ObjectId[] ids = selResult.Value.GetObjectIds();
                        // Keyed by block name. Only the keys are used here: they make each block
                        // definition get rewritten once, however many inserts share it.
                        Dictionary<string, List<ObjectId>> handle = new Dictionary<string, List<ObjectId>>();

                        foreach (ObjectId id in ids)
                        {
                            BlockReference block = trans.GetObject(id, OpenMode.ForRead) as BlockReference;
                            // For a name not yet seen, FirstOrDefault returns the default pair,
                            // whose Key is null. That marks the first reference to this block.
                            var List = handle.FirstOrDefault(re => re.Key == block.Name);
                            if (string.IsNullOrEmpty(List.Key))
                            {
                                // The entities inside the definition are moved onto the hidden
                                // layer, so every insert of that block, on any layer, loses its
                                // visible content once the layer is off. Example: three inserts of
                                // block A on the layer cause A's definition to be rewritten only
                                // once.
                                BlockTableRecord blockRecord = trans.GetObject(blockTable[block.Name], OpenMode.ForWrite) as BlockTableRecord;
                                handle.Add(block.Name, new List<ObjectId>() { id });
                                foreach (ObjectId ir in blockRecord)
                                {
                                    Entity entity = trans.GetObject(ir, OpenMode.ForWrite) as Entity;
                                    entity.Layer = layerRecord.Name;
                                }
                            }
                            handle[block.Name].Add(id);
                        }
                    }
                    // Lock and freeze are cleared before the layer is switched off, so it always
                    // ends up unlocked, thawed and off.
                    layerRecord.IsLocked = false;
                    layerRecord.IsFrozen = false;
                    layerRecord.IsOff = true;
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// 显示图层
        /// </summary>
        public void ShowLayer()
        {
            // Every layer in the table is opened for write, including layers that are already
            // unlocked and thawed.
            using (Transaction trans = db.StartTransaction())
            {
                LayerTable layerTable = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
                foreach (ObjectId id in layerTable)
                {
                    LayerTableRecord layerRecord = trans.GetObject(id, OpenMode.ForWrite) as LayerTableRecord;
                    layerRecord.IsLocked = false;      //图层解锁
                    layerRecord.IsFrozen = false;     //图层解冻
                    // The lock, freeze and hidden flags are cleared, and the off flag that
                    // HideLayer sets is cleared too.
                    layerRecord.IsHidden = false;
                    layerRecord.IsOff = false;
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// 解锁所有图层
        /// </summary>
        public static void UnLockLayer(Database db)
        {
            // Visits every layer in the given database, not only the tool's own layers.
            using (Transaction trans = db.StartTransaction())
            {
                LayerTable layerTable = trans.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;  //获取图层表
                foreach (ObjectId layer in layerTable)
                {
                    LayerTableRecord layerRecord = trans.GetObject(layer, OpenMode.ForWrite) as LayerTableRecord;
                    // Each flag is written only when it is set, so layers already unlocked and
                    // thawed are left as they are.
                    if (layerRecord.IsLocked == true)
                        layerRecord.IsLocked = false;    //解锁图层
                    if (layerRecord.IsFrozen)
                        layerRecord.IsFrozen = false;     //解封图层
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// 给图层上锁
        /// </summary>
        /// <param name="layerName">图层名称</param>
        public static void LockLayer(Database db, string layerName)
        {
            using (Transaction trans = db.StartTransaction())
            {
                LayerTable layerTable = trans.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;  //获取图层表
                // A missing name is ignored, and the transaction still commits without any change.
                if (layerTable.Has(layerName))
                {
                    LayerTableRecord layerRecord = trans.GetObject(layerTable[layerName], OpenMode.ForWrite) as LayerTableRecord; //打开layerName图层
                    layerRecord.IsLocked = true;  //锁住图层
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// 设置当前图层
        /// </summary>
        /// <param name="db"></param>
        /// <param name="layerName"></param>
        public static void ActiveLayer(Database db, string layerName)
        {
            // newDb is the same object as db, so the transaction and the Clayer change both act on
            // the caller's database.
            Database newDb = db;
            var trans = newDb.StartTransaction();
            using (trans)
            {
                LayerTable layerTable = trans.GetObject((db.LayerTableId), OpenMode.ForRead) as LayerTable;   //获取图层表
                if (layerTable.Has(layerName))    //判断图层中是否有layerName
                {
                    // Clayer takes the ObjectId of the layer record. A missing name leaves the
                    // current layer unchanged.
                    db.Clayer = layerTable[layerName];    //更改当前图层
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// 批量添加基础图层
        /// </summary>
        /// <param name="db"></param>
        /// <param name="配色"></param>
        /// <param name="layerNames"></param>
        public void AddBasicLayer(Autodesk.AutoCAD.DatabaseServices.Database db, ColorAttr 配色,params string[] layerNames)
        {
            // All requested layers are created in one transaction and committed together at the
            // end.
            using (Transaction trans = db.StartTransaction())
                {
                    //在事务中打开层表
                    LayerTable layerTb =
                        trans.GetObject(db.LayerTableId, OpenMode.ForWrite)
                        as LayerTable;
                    //判断图层表是否有该图层，如果没有则添加
                    foreach (string layername in layerNames)
                    {
                        // Layers that already exist are skipped, so running this again with a
                        // changed palette does not recolour them.
                        if (!layerTb.Has(layername))
                        {
                            // Each known name picks one colour group from the palette. For
                            // example, both length layers and the storey layers use lineColor,
                            // both area layers use areaColor, and the block recognition layers use
                            // dblockColor. Names not listed in the cases are not created. Every
                            // call passes 0 as ifUnlock.
                            switch (layername)
                            {
                                case "CCZA量取长度专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.lineColor.color_R, 配色.lineColor.color_G, 配色.lineColor.color_B, 0);
                                    break;
                                case "CCZA量取面积专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.areaColor.color_R, 配色.areaColor.color_G, 配色.areaColor.color_B, 0);
                                    break;
                                case "CCZA拾取长度专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.lineColor.color_R, 配色.lineColor.color_G, 配色.lineColor.color_B, 0);
                                    break;
                                case "CCZA拾取面积专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.areaColor.color_R, 配色.areaColor.color_G, 配色.areaColor.color_B, 0);
                                    break;
                                case "CCZA点击个数专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.cblockColor.color_R, 配色.cblockColor.color_G, 配色.cblockColor.color_B, 0);
                                    break;
                                case "CCZA普通桥架图层":
                                    AddLayer(layername, layerTb, trans, 配色.opontColor.color_R, 配色.opontColor.color_G, 配色.opontColor.color_B, 0);
                                    break;
                                case "CCZA消防桥架图层":
                                    AddLayer(layername, layerTb, trans, 配色.xpontColor.color_R, 配色.xpontColor.color_G, 配色.xpontColor.color_B, 0);
                                    break;
                                case "CCZA弱电桥架图层":
                                    AddLayer(layername, layerTb, trans, 配色.wpontColor.color_R, 配色.wpontColor.color_G, 配色.wpontColor.color_B, 0);
                                    break;
                                case "CCZA电缆沟图层":
                                    AddLayer(layername, layerTb, trans, 配色.gapColor.color_R, 配色.gapColor.color_G, 配色.gapColor.color_B, 0);
                                    break;
                                case "CCZA文字标记图层":
                                    AddLayer(layername, layerTb, trans, 配色.textColor.color_R, 配色.textColor.color_G, 配色.textColor.color_B, 0);
                                    break;
                                case "CCZA图块识别专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.dblockColor.color_R, 配色.dblockColor.color_G, 配色.dblockColor.color_B, 0);
                                    break;
                                case "CCZA图块识别替换图层":
                                    AddLayer(layername, layerTb, trans, 配色.dblockColor.color_R, 配色.dblockColor.color_G, 配色.dblockColor.color_B, 0);
                                    break;
                                case "CCZA图元标记图层":
                                    AddLayer(layername, layerTb, trans, 配色.dblockColor.color_R, 配色.dblockColor.color_G, 配色.dblockColor.color_B, 0);
                                    break;
                                case "CCZA界面输入专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.cblockColor.color_R, 配色.cblockColor.color_G, 配色.cblockColor.color_B, 0);
                                    break;
                                case "CCZA楼层专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.lineColor.color_R, 配色.lineColor.color_G, 配色.lineColor.color_B, 0);
                                    break;
                                case "CCZA跨层专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.lineColor.color_R, 配色.lineColor.color_G, 配色.lineColor.color_B, 0);
                                    break;
                                case "CCZA喷淋识别专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.dblockColor.color_R, 配色.dblockColor.color_G, 配色.dblockColor.color_B, 0);
                                    break;
                                case "CCZA配电箱专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.dblockColor.color_R, 配色.dblockColor.color_G, 配色.dblockColor.color_B, 0);
                                    break;
                                case "CCZA提取数据专用图层":
                                    AddLayer(layername, layerTb, trans, 配色.dblockColor.color_R, 配色.dblockColor.color_G, 配色.dblockColor.color_B, 0);
                                    break;
                                case "测试标记图层":
                                    // The test-mark layer gets a fixed colour instead of a palette
                                    // entry, the same colour AddMarkLaye uses.
                                    AddLayer(layername, layerTb, trans, 255, 127, 255, 0);
                                    break;
                            }
                        }
                    }
                    // The table was opened for write only so that AddLayer could add records to
                    // it. It goes back to read mode before the commit.
                    layerTb.DowngradeOpen();
                    trans.Commit();
                }
        }
        #endregion
    }
}
