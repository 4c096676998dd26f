/*
 * Adds drawing commands to one partial class. The doc, ed and db properties are read again on
 * every access, so each command works on whichever drawing is active when it runs. Most commands
 * first prompt for input or filter a selection and read entities in one transaction, then create
 * or change entities in a second transaction that is committed. The two convex-hull commands
 * collect points, pass them to WMMath.Get_Convex_Hull and draw the result as a closed polyline.
 * ColorToBlock gathers entities into ColorTest groups by colour and turns each group into a block.
 * The dlock property hands out a new lock on each read, and every lock taken must be disposed on
 * each exit path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using System.Diagnostics;
using System.Windows.Forms;

namespace CADLocation
{
    public partial class TestProgram
    {
        #region ===BitBlt动态位图拷贝实现图形右键菜单===
        private PaletteSet paletteSet;

        /// <summary>
        /// Imports the GDI block-transfer function; dwRop is the raster-operation code that decides
        /// how source and destination pixels combine, and the call returns false when the copy
        /// fails.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        private static extern bool BitBlt(
            IntPtr hdcDest,  //假设方法bitblt(A,B)是将画板B的图像拷贝到画板A上。hdcDest是target device context handle，这里就是要拷贝图像到的画板A
                            int nXDest,//nXDest是x-coordinate，of upper-left corner of dest.rectangle.
                            int nYDest,//nYDest 是y-coordinate，of upper-left corner of dest.rectangle.
                            int nWidth,//nWidth目标矩阵的宽
                            int nHeight,//目标矩阵的高
                            IntPtr hdcSrc,//这里就是要拷贝图像画板B
                            int nXSrc,//同上
                            int nYSrc,//同上
                            int dwRop//操作方法：指定dest和source的混合操作
        );
        #endregion

        /// <summary>
        /// Current document.
        /// </summary>
        public Document doc => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

        /// <summary>
        /// Document lock.
        /// </summary>
        public DocumentLock dlock => doc.LockDocument();

        /// <summary>
        /// AutoCAD editor.
        /// </summary>
        public Editor ed => doc.Editor;

        /// <summary>
        /// AutoCAD database.
        /// </summary>
        public Database db => doc.Database;

        /// <summary>
        /// Get current plugin path.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string GetPath(string e)
        {
            Assembly _asm = Assembly.GetAssembly(GetType());
            string _path = _asm.Location;
            AssemblyName _name = _asm.GetName();
            // Swaps the assembly's file name inside its full path for e. An assembly named Foo at
            // C:\p\Foo.dll with e = "a.txt" gives C:\p\a.txt. If the file name on disk differs
            // from Name + ".dll", nothing is replaced and the assembly path itself comes back.
            return _path.Replace(_name.Name + ".dll", e);
        }


        [CommandMethod("GetConvexHull1")]
        //该方法使用逐点采集
        public void GetConvexHull1()
        {
            PromptPointOptions _pp_ = new PromptPointOptions("请选择下一顶点\n");
            // AllowNone makes Enter return status None rather than re-prompting, and that status
            // ends the collection loop below, as Esc does.
            _pp_.AllowNone = true;/*可以通过回车键结束*/
            List<Point3d> pts = new List<Point3d>(); //存储需要计算外包的点
            PromptPointResult pr;
            while (true)
            {
                //提示输入下一点
                pr = ed.GetPoint(_pp_);
                if (pr.Status == PromptStatus.OK)
                {
                    // Each accepted pick is also drawn at once as a point entity in its own short
                    // transaction, so the user can see the points picked so far before the hull
                    // exists.
                    DBPoint dbp = new DBPoint(pr.Value);
                    var trans = ExMethod.StartTransaction(db);
                    BlockTableRecord btr = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    btr.AppendEntity(dbp);
                    trans.AddNewlyCreatedDBObject(dbp, true);
                    ExMethod.Diss(trans);
                    pts.Add(pr.Value);
                }
                else
                    break; //非OK时退出循环
            }
            // The hull is computed only after input ends; a null or empty result draws nothing.
            List<Point3d> ptList = WMMath.Get_Convex_Hull(pts);
            if (ptList != null && ptList.Count > 0)
            {
                //绘制多线段
                using (Transaction transaction = ExMethod.StartTransaction(db))
                {
                    Polyline poly = new Polyline();
                    BlockTableRecord btr = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    int i = 0;
                    foreach (Point3d pnt in ptList)
                    {
                        // Only X and Y are kept, so every vertex is flattened to the polyline's
                        // elevation; picks at different heights collapse onto one plane.
                        poly.AddVertexAt(i++, new Point2d(pnt.X, pnt.Y), 0.0, 0.0, 0.0); 
                    }
                    poly.Closed = true;//封闭
                    // CurrentSpaceId is whichever space is active, so in a layout the outline goes
                    // to paper space.
                    btr.AppendEntity(poly); //添加至模型空间内
                    transaction.AddNewlyCreatedDBObject(poly, true);
                    transaction.Commit();
                }
            }
        }

        [CommandMethod("GetConvexHull2")]
        //该方法使用单点采集
        public void GetConvexHull2()
        {
            // Points are gathered from one selection, not picked one by one; selected entities of
            // any type not handled below add nothing to the list.
            List<Point3d> pts = new List<Point3d>(); //存储需要计算外包的点
            #region 选取图元的相关属性，支持选取Polyline、Line、Arc、Point
            {
                PromptSelectionResult psr = ed.GetSelection();
                ObjectId[] ids;
                if (psr.Status == PromptStatus.OK)
                {
                    ids = psr.Value.GetObjectIds(); //选择集集合
                    // This transaction only reads and is never committed; it exists so that
                    // item.GetObject has a top transaction to open objects in.
                    using (Transaction trans = ExMethod.StartTransaction(db))
                    {
                        foreach (ObjectId item in ids)
                        {
                            DBObject ent = item.GetObject(OpenMode.ForRead);
                            if (ent is DBPoint)
                            {
                                pts.Add((ent as DBPoint).Position);
                            }
                            else if (ent is Curve)
                            {
                                // Only the start and end points of a line or arc are taken, so the
                                // curved part of an arc between its ends is not enclosed by the
                                // hull.
                                if (ent is Line || ent is Arc)
                                {
                                    Curve curve = ent as Curve;
                                    pts.Add(curve.StartPoint);
                                    pts.Add(curve.EndPoint);
                                }
                                else if (ent is Polyline)
                                {
                                    // Only the polyline's vertices are collected; bulged segments
                                    // contribute their end vertices, not their arcs. Circles,
                                    // splines and other curves match none of these branches and
                                    // are skipped.
                                    Polyline poly = ent as Polyline;
                                    int n = poly.NumberOfVertices;
                                    for (int i = 0; i < n; i++)
                                    {
                                        pts.Add(poly.GetPoint3dAt(i));//得到多段线顶点坐标
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            // An empty selection leaves pts empty, and the shared null-or-empty check below then
            // skips drawing.
            List<Point3d> ptList = WMMath.Get_Convex_Hull(pts);
            if (ptList != null && ptList.Count > 0)
            {
                //绘制多线段
                using (var trans = ExMethod.StartTransaction(db))
                {
                    Polyline poly = new Polyline();
                    BlockTableRecord btr = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    int i = 0;
                    foreach (Point3d pnt in ptList)
                    {
                        poly.AddVertexAt(i++, new Point2d(pnt.X, pnt.Y), 0.0, 0.0, 0.0);
                    }
                    poly.Closed = true;//封闭
                    btr.AppendEntity(poly); //添加至模型空间内
                    trans.AddNewlyCreatedDBObject(poly, true);
                    trans.Commit();
                }
            }
        }

        #region ===扩展对象===


        /// <summary>
        /// Test entity extension.
        /// </summary>
        [CommandMethod("MYPOLY")]
        public void MyPoly()
        {
            // The current entity colour sets the colour of the temporary rubber-band segments
            // drawn while picking.
            Color _ent_color = doc.Database.Cecolor;
            // Ask the user to select the first point
            Point3dCollection _p3_collection = new Point3dCollection();
            PromptPointOptions _select_ = new PromptPointOptions("\nSelect polyline vertex: ");
            _select_.AllowNone = true;
            PromptPointResult _pr = ed.GetPoint(_select_);
            // Collects points until a prompt returns something other than OK: Enter gives None and
            // builds the polyline, Esc gives Cancel and discards the points.
            while (_pr.Status == PromptStatus.OK)
            {
                _p3_collection.Add(_pr.Value);
                // From the second pick on, the previous vertex becomes the base point, so the
                // cursor trails a rubber-band line from it.
                _select_.UseBasePoint = true;
                _select_.BasePoint = _pr.Value;
                _pr = ed.GetPoint(_select_);
                if (_pr.Status == PromptStatus.OK)
                {
                    // Draws a temporary segment from the last stored vertex to the new pick; it is
                    // not part of the drawing, and the Regen at the end clears it.
                    ed.DrawVector(_p3_collection[_p3_collection.Count - 1], _pr.Value, (int)_ent_color.ColorIndex, false);
                }
            }
            if (_pr.Status == PromptStatus.None)
            {
                // The UCS Z axis is carried into world coordinates and used as the normal of a
                // plane through the world origin. The polyline is built in that plane.
                Matrix3d _ucs = ed.CurrentUserCoordinateSystem;
                Point3d _p3 = new Point3d(0, 0, 0);
                Vector3d _v3 = new Vector3d(0, 0, 1);
                _v3 = _v3.TransformBy(_ucs);
                Plane _p = new Plane(_p3, _v3);
                Polyline objPoly = new Polyline(_p3_collection.Count);
                objPoly.Normal = _v3;
                foreach (Point3d pt in _p3_collection)
                {
                    // Each picked point is transformed by the UCS matrix into world coordinates.
                    // Plane.ParameterOf then gives its 2D coordinates within the plane, which
                    // AddVertexAt needs because lightweight polylines store 2D vertices.
                    Point3d wPt = pt.TransformBy(_ucs);
                    objPoly.AddVertexAt(objPoly.NumberOfVertices,
                                    _p.ParameterOf(wPt),
                                    0, 0, 0);
                }
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTable _bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    // Unlike the hull commands, this always adds to model space, whatever space is
                    // active.
                    BlockTableRecord _btr = (BlockTableRecord)trans.GetObject(_bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    ObjectId _oid = _btr.AppendEntity(objPoly);
                    trans.AddNewlyCreatedDBObject(objPoly, true);
                    trans.Commit();
                    ed.WriteMessage("\nPolyline entity is: " + _oid.ToString());
                }
            }
            // Runs on every exit, including Esc, so any rubber-band vectors left on screen are
            // always removed.
            ed.Regen();
        }
        #endregion

        /// <summary>
        /// Shut down.
        /// </summary>
        [CommandMethod("ShutDown", CommandFlags.NoHistory)]
        public void ShutDown()
        {
            // Passes 1 to ColorEggs.DoExitWin. NoHistory keeps this command out of the
            // repeat-last-command history, as it does for the commands below.
            ColorEggs.DoExitWin(1);
        }

        /// <summary>
        /// Do not exist please.
        /// </summary>
        [CommandMethod("没事千万别作死", CommandFlags.NoHistory)]
        public void 没事千万别作死()
        {
            // Only delegates to ColorEggs.Explode.
            ColorEggs.Explode();
        }

        /// <summary>
        /// Build a wide polyline and an attribute definition in every open document.
        /// </summary>
        [CommandMethod("OpenApp2", CommandFlags.NoHistory)]
        public void OpenApp2()
        {
            // Walks every open document, not just the active one, and opens a transaction on each
            // document's own database.
            DocumentCollection _docsMgr = AcadApp.DocumentManager;
            foreach (Document _doc in _docsMgr)
            {
                Editor _ed = _doc.Editor;
                Database _db = _doc.Database;
                using (DocumentLock _dl = _doc.LockDocument())
                using (Transaction _tr = _db.TransactionManager.StartTransaction())
                {
                    BlockTable _bt = _tr.GetObject(_db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                    //绘制一个带线宽的直线段
                    Polyline poly = new Polyline();
                    // Start and end widths of 5 on every vertex give each segment a constant
                    // 5-unit band. The vertices run round a 100 by 100 square from the origin, and
                    // the fifth sits 2.5 below the start on the y axis.
                    poly.AddVertexAt(0, new Point2d(0, 0), 0.0, 5, 5);
                    poly.AddVertexAt(1, new Point2d(100, 0), 0.0, 5, 5);
                    poly.AddVertexAt(2, new Point2d(100, 100), 0.0, 5, 5);
                    poly.AddVertexAt(3, new Point2d(0, 100), 0.0, 5, 5);
                    poly.AddVertexAt(4, new Point2d(0, -2.5), 0.0, 5, 5);
                    poly.Closed = true;//封闭
                    //使用属性定义实体AttributeDefinition
                    AttributeDefinition attDef = new AttributeDefinition(); //属性定义
                    attDef.Constant = false; //不是恒量
                    attDef.Tag = "程序名";  //属性标记
                    attDef.TextString = "";//你的名字
                    attDef.Prompt = "请输入程序名"; //提示文本
                    attDef.Position = new Point3d(50, 50, 0); //精确坐标
                    attDef.Height = 20; //文本字体高度
                    BlockTableRecord _ms = _tr.GetObject(_bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    _ms.AppendEntity(poly);
                    _tr.AddNewlyCreatedDBObject(poly, true);
                    _ms.AppendEntity(attDef);
                    _tr.AddNewlyCreatedDBObject(attDef, true);
                    // Commit ends the transaction for this document before the loop moves on to
                    // the next one.
                    _tr.Commit();
 
                }
            }
        }

        [CommandMethod("Music", CommandFlags.NoHistory)]
        public void Music()
        {
            // The program is launched only if its executable exists at this fixed path; otherwise
            // a message is written to the command line.
            if (!File.Exists(@"F:\网易\CloudMusic\cloudmusic.exe"))
            {
                ed.WriteMessage("未检测到该程序! ");
            }
            else
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = @"F:\网易\CloudMusic\cloudmusic.exe";
                // Process.Start returns once the program is launched; the command does not wait
                // for it to exit.
                Process.Start(psi);
            }
          
        }

        [CommandMethod("Dictionary", CommandFlags.NoHistory)]
        public void Dictionary()
        {
            // Same pattern as Music: check that the file exists at a fixed path, then launch it
            // without waiting.
            string path = @"F:\网易\Dict\YoudaoDict.exe";
            if (!File.Exists(path))
            {
                ed.WriteMessage("未检测到该程序! ");
            }
            else
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = path;
                Process p = Process.Start(psi);
            }
        }

        [CommandMethod("DrawCircle")]
        public void DrawCircle()
        {
            // dlock creates a fresh lock, and the using block releases it on every path out,
            // including an early return from a cancelled prompt.
            using (DocumentLock dl = dlock)
            {

                //点获取
                PromptPointResult ppr = ed.GetPoint("请选择点");
                if (ppr.Status == PromptStatus.OK)
                {
                    //半径获取
                    PromptDistanceOptions pdo = new PromptDistanceOptions("请指定距离");
                    // Anchoring the distance prompt at the picked point lets the user drag the
                    // radius from the centre, or type a number.
                    pdo.BasePoint = ppr.Value;
                    pdo.UseBasePoint = true;
                    PromptDoubleResult pdr = ed.GetDistance(pdo);
                    if (pdr.Status == PromptStatus.OK)
                    {
                        Transaction trans = db.TransactionManager.StartTransaction();
                        using (trans)
                        {
                            Matrix3d ucs = ed.CurrentUserCoordinateSystem;

                            Point3d point = new Point3d(0, 0, 0);
                            Vector3d normal = new Vector3d(0, 0, 1);
                            normal = normal.TransformBy(ucs);//根据UCS获取正交向量

                            Point3d center = ppr.Value.TransformBy(ucs);
                            // The circle is centred on the picked point with a world Z normal and
                            // the typed distance as its radius. A Circle constructed with a zero
                            // radius is invalid, so a zero distance would throw here.
                            Circle circle = new Circle(center, Vector3d.ZAxis, pdr.Value);
                            BlockTableRecord btr = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;//借鉴效果好
                            btr.AppendEntity(circle);
                            trans.AddNewlyCreatedDBObject(circle, true);//把绘制的图元加入事务，便于数据对数据库的数据集中操作，提高速度
                            trans.Commit();

                        }
                    }
                }
            }
        }

        [CommandMethod("ColorToBlock")]
        public void ColorToBlock()
        {
            
            // The lock is taken before selecting and is released only by the Dispose at the end of
            // the method.
            DocumentLock lo = doc.LockDocument(); //暂时不改变文档状态
            List<TypedValue> tvlist = new List<TypedValue>();
            // The -4 operator pair makes an OR group, so the filter accepts entities whose type
            // (DXF code 0) is LINE or LWPOLYLINE.
            tvlist.Add(new TypedValue((int)DxfCode.Operator,"<OR"));
            tvlist.Add(new TypedValue((int)DxfCode.Start, "LINE"));
            tvlist.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            tvlist.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            DBObjectCollection ents = Function.SelectEntitys(tvlist.ToArray(), ed, db, null, true);
            if (ents != null && ents.Count > 0)
            {
                List<ColorTest> ctlist = new List<ColorTest>();
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    foreach (Entity item in ents)
                    {
                        int[] color = null;
                        // Colour index 256 means ByLayer, so the entity's real colour is read from
                        // its layer. Other entities use their own colour.
                        if (item.ColorIndex == 256)
                        {
                            LayerTableRecord ltr = item.LayerId.GetObject(OpenMode.ForRead) as LayerTableRecord;
                            // Grouping uses RGB, so an index colour and a true colour with the
                            // same RGB values fall into one group.
                            color = new int[] { ltr.Color.ColorValue.R, ltr.Color.ColorValue.G, ltr.Color.ColorValue.B};
                        }
                        else
                        {
                            color = new int[] { item.Color.ColorValue.R, item.Color.ColorValue.G, item.Color.ColorValue.B };
                        }
                        // Linear lookup of an existing group with the same RGB. The first entity
                        // of each new colour creates the group; later ones are appended. Two red
                        // lines and one blue polyline give two groups.
                        ColorTest ct = ctlist.FirstOrDefault(e => e.R == color[0] && e.G == color[1] && e.B == color[2]);
                        if (ct == null)
                        {
                            ct = new ColorTest(color[0], color[1], color[2]);
                            ctlist.Add(ct);
                        }
                        ct.ents.Add(item);
                    }
                }
                // This second transaction writes the blocks, and it is the one that is committed.
                // The first transaction only read layer colours.
                if (ctlist.Count > 0)
                {
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                        foreach (var item in ctlist)
                        {
                            //设置块的块名
                            string name = Guid.NewGuid().ToString(); 
                            // BasicMethod.CreateBTR receives the group's RGB and its entities.
                            // Each resulting block is then inserted at the world origin with
                            // rotation 0 and scale 1.
                            BlockTableRecord btr = BasicMethod.CreateBTR(bt, trans, name, new int[] { item.R, item.G, item.B }, item.ents.ToArray());
                            BasicMethod.InsertBlockToModelSpace(db, btr.Id, new Point3d(0, 0, 0), 0, new Scale3d(1));
                        }
                        trans.Commit();
                    }
                }
            }
            lo.Dispose();
        }

        [CommandMethod("CCL")]
        // 程序8.1: 添加自定义的复杂线型
        public void CreateComplexLinetype()
        {
            Document doc = AcadApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                //获取线型表和文字样式表
                TextStyleTable ttbl = trans.GetObject(db.TextStyleTableId,
                                                      OpenMode.ForRead) as TextStyleTable;
                LinetypeTable ltbl = trans.GetObject(db.LinetypeTableId,
                                                     OpenMode.ForWrite) as LinetypeTable;
                //生成自定义的复杂线型
                LinetypeTableRecord ltrt = new LinetypeTableRecord();
                ltrt.Name = "COLD_WATER_SUPPLY";
                ltrt.AsciiDescription = "Cold water supply ---- CW ---- CW ---- CW ----";
                // PatternLength 0.9 is the sum of the absolute dash lengths: 0.5 drawn, then a 0.2
                // gap, then another 0.2 gap.
                ltrt.PatternLength = 0.9;
                ltrt.NumDashes = 3;
                ltrt.SetDashLengthAt(0, 0.5);
                //做中断的文字样式
                ltrt.SetDashLengthAt(1, -0.2);
                // A text element takes its font from a text style. The shape number stays 0
                // because the element carries a string, not a shape.
                ltrt.SetShapeStyleAt(1, ttbl["Standard"]);
                ltrt.SetShapeNumberAt(1, 0);
                ltrt.SetShapeScaleAt(1, 0.1);
                ltrt.SetTextAt(1, "CW");
                ltrt.SetShapeRotationAt(1, 0);
                // Scale 0.1 sets the text height. The -0.05 vertical offset is half of that
                // height, so the text centres vertically on the line.
                ltrt.SetShapeOffsetAt(1, new Vector2d(0, -0.05));
                
                ltrt.SetDashLengthAt(2, -0.2);
                //添加复杂线型到数据库
                ObjectId ltid;
                if (ltbl.Has(ltrt.Name))
                {
                    ltid = ltbl[ltrt.Name];
                    ltrt.Dispose();
                }
                else
                {
                    ltid = ltbl.Add(ltrt);
                    trans.AddNewlyCreatedDBObject(ltrt, true);
                }
                BlockTable btbl = trans.GetObject(db.BlockTableId,
                                                  OpenMode.ForRead) as BlockTable;
                BlockTableRecord mspcbl = trans.GetObject(btbl[BlockTableRecord.ModelSpace],
                                                          OpenMode.ForWrite) as BlockTableRecord;
                //添加多段线实体
                using (Polyline pl = new Polyline())
                {
                    // SetDatabaseDefaults gives the new polyline this database's current layer,
                    // colour and linetype before it is converted.
                    pl.SetDatabaseDefaults(db);
                    pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
                    pl.AddVertexAt(1, new Point2d(0, 2), 0, 0, 0);
                    pl.AddVertexAt(2, new Point2d(2, 2), 0, 0, 0);
                    pl.AddVertexAt(3, new Point2d(2, 0), 0, 0, 0);
                    pl.Closed = true;
                    mspcbl.AppendEntity(pl);
                    // The polyline must be in the database for ConvertTo(true), which hands its
                    // ObjectId over to the new Polyline2d. That is why it is registered with false
                    // here and the replacement with true below.
                    trans.AddNewlyCreatedDBObject(pl, false);
                    //转换为2D多段线并设置相关属性
                    Polyline2d pl2d = pl.ConvertTo(true);
                    // With linetype generation off, the dash pattern restarts at each vertex, so
                    // each 2-unit side of the square begins with a full dash.
                    pl2d.LinetypeGenerationOn = false;
                    pl2d.LinetypeId = ltid;
                    trans.AddNewlyCreatedDBObject(pl2d, true);
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// 清除文档内包含标记的实体
        /// </summary>
        [CommandMethod("ClearEnt")]
        public void ClearEnt()
        {
            DocumentLock dl = doc.LockDocument();
            try
            {
                // Group code 8 picks the layer and is ANDed with the OR group on type (code 0):
                // only lines or lightweight polylines on that one layer are selected.
                var values = new List<TypedValue>
                        {
                            new TypedValue((int)DxfCode.LayerName,"CCZA量取长度专用图层"),
                            new TypedValue((int)DxfCode.Operator, "<OR"),
                            new TypedValue((int)DxfCode.Start, "LINE"),
                            new TypedValue((int)DxfCode.Start, "LWPOLYLINE"),
                            new TypedValue((int)DxfCode.Operator, "OR>")
                        }.ToArray();
                // Function.SelectEntitys builds the selection. Erasing happens inside this
                // method's own transaction, which is then committed.
                var objs = Function.SelectEntitys(values, ed, db, null, true);
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                   
                    foreach (DBObject item in objs)
                    {
                        // Any exception in this block lands in the catch, which reports it on
                        // the command line and ends the command.
                        item.Erase(true);
                    }
                    trans.Commit();
                }

            }
            catch (System.Exception ex)
            {
                ed.WriteMessage("\n" + ex.Message);
            }
            finally
            {
                dl.Dispose();
            }
        }

        [CommandMethod("RefreshWaterBlockLayer")]
        public void RefreshWaterBlockLayer()
        {
            DocumentLock dl = doc.LockDocument();
            List<TypedValue> values = new List<TypedValue>();
            PromptSelectionResult sr = ed.GetSelection();
            string str = "";
            if (sr.Status == PromptStatus.OK)
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    // Only the first selected entity counts: its layer becomes the source layer,
                    // and the loop breaks right away.
                    ObjectId[] ids = sr.Value.GetObjectIds();
                    foreach (ObjectId id in ids)
                    {
                        Entity ent = id.GetObject(OpenMode.ForRead) as Entity;
                        str = ent.Layer;
                        break;
                    }
                }
            }
            values.Add(new TypedValue((int)DxfCode.LayerName, str));
            // Gathers every entity on the source layer across the drawing. An empty result
            // releases the lock and ends the command before any layer is searched.
            ObjectId[] its = Function.GetObjectIds(values.ToArray(), ed, db, null);
            if (its == null || its.Length == 0)
            {
                dl.Dispose();
                return;
            }
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = trans.GetObject(db.LayerTableId,
                    OpenMode.ForRead) as LayerTable;
                // Scans layers in table order and stops at the first whose name contains the
                // search text. If none matches, str keeps the source layer name, and the
                // reassignment below leaves the entities on their own layer.
                foreach (var item in lt)
                {
                    Console.WriteLine(item);
                    LayerTableRecord ltr = item.GetObject(OpenMode.ForRead) as LayerTableRecord;
                    if (ltr.Name.Contains("喷淋"))
                    {
                        str = ltr.Name;
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(str))
            {
                dl.Dispose();
                return;
            }
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Each entity found earlier is opened for write and moved to the chosen layer. The
                // single Commit applies all the moves together.
                foreach (var item in its)
                {
                    Entity ent = item.GetObject(OpenMode.ForWrite) as Entity;
                    ent.Layer = str;
                }
                trans.Commit();
            }
            dl.Dispose();
        }

        [CommandMethod("GetEllipse")]
        
        public void GetEllipse()
        {
            List<TypedValue> values = new List<TypedValue>();
            values.Add(new TypedValue((int)DxfCode.Start, "ELLIPSE"));
            PromptSelectionResult sr = ed.GetSelection(new SelectionFilter(values.ToArray()));
            // Defaults for when nothing is selected: an empty layer name and a ratio of 1.01. No
            // ellipse has that ratio, because its minor-to-major ratio never exceeds 1.
            double _ratio = 1.01;
            string str = "";
            double startP = 0;
            double endP = 2 * Math.PI;
            if (sr.Status == PromptStatus.OK)
            {
                SelectionSet ss = sr.Value;
                ObjectId[] ids = ss.GetObjectIds();
                using (Transaction trans = ExMethod.StartTransaction(db))
                {
                    // With several ellipses selected, each pass overwrites the values, so only the
                    // last ellipse sets the layer, ratio and parameters to match.
                    foreach (var item in ids)
                    {
                        Ellipse elli = item.GetObject(OpenMode.ForRead) as Ellipse;
                        str = elli.Layer;
                        startP = elli.StartParam;
                        endP = elli.EndParam;
                        ed.WriteMessage(string.Format("StartParam:{0}\n", elli.StartParam));
                        ed.WriteMessage(string.Format("EndParam:{0}\n", elli.EndParam));
                        ed.WriteMessage(string.Format("StartAngel:{0}\n", elli.StartAngle));
                        ed.WriteMessage(string.Format("EndAngel:{0}\n", elli.EndAngle));
                        // The ratio of minor to major radius is the value stored under DXF code 40
                        // (DxfCode.Real). A 50 by 100 ellipse gives 0.5.
                        _ratio = elli.MinorRadius / elli.MajorRadius; 
                    }
                }
            }
            // These entries are appended to the list that already holds the ELLIPSE type test. All
            // entries are ANDed, so a match needs the same layer, radius ratio, start parameter
            // (code 41) and end parameter (code 42).
            values.Add(new TypedValue((int)DxfCode.LayerName, str));
            values.Add(new TypedValue((int)DxfCode.Real, _ratio));
            values.Add(new TypedValue(41, startP));
            values.Add(new TypedValue(42, endP));
            // SelectAll searches the whole drawing without prompting, so matches outside the view
            // are found too.
            sr = ed.SelectAll(new SelectionFilter(values.ToArray()));
            if (sr.Status == PromptStatus.OK)
            {
                SelectionSet ss = sr.Value;
                ObjectId[] ids = ss.GetObjectIds();
                // Makes the matches the pick-first selection, so the next command the user runs
                // acts on them.
                ed.SetImpliedSelection(ids);
            }
        }

        [CommandMethod("ClearWaterResult")]
        public void ClearWaterResult()
        {
            DocumentLock dl = doc.LockDocument();
            List<TypedValue> values = new List<TypedValue>();
                // Two OR groups ANDed together: type LINE or TEXT, and layer equal to either of
                // the two named layers.
                values.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
                values.Add(new TypedValue((int)DxfCode.Start, "LINE"));
                values.Add(new TypedValue((int)DxfCode.Start, "TEXT"));
                values.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
                values.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
                values.Add(new TypedValue((int)DxfCode.LayerName, "测试标记图层"));
                values.Add(new TypedValue((int)DxfCode.LayerName, "CCZA量取长度专用图层"));
                values.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
                PromptSelectionResult sr = ed.SelectAll(new SelectionFilter(values.ToArray()));
            if (sr.Status == PromptStatus.OK)
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    SelectionSet tmpss = sr.Value;
                    foreach (var item in tmpss.GetObjectIds())
                    {
                        Entity ent = item.GetObject(OpenMode.ForWrite) as Entity;
                        // Each match is opened for write and erased. Nothing is kept unless the
                        // Commit below runs.
                        ent.Erase(true);
                    }
                    trans.Commit();
                }
            }
            dl.Dispose();
        }


        [CommandMethod("Clock")]
        public void Clock()
        {
            // Outer ring of radius 1100 and inner ring of radius 1000, both centred on a fixed
            // point at (5000, 2000).
            Point3d center = new Point3d(5000, 2000, 0);
            Circle circle = new Circle(center, Vector3d.ZAxis, 1100);
            Circle circle2 = new Circle(center, Vector3d.ZAxis, 1000); 
            Circle circle3 = new Circle(center, Vector3d.ZAxis, 5); //中心点警示小圆
            List<Line> lines = new List<Line>(); 
            // 72 ticks, one every 5 degrees (i * 5 runs from 0 to 355).
            for (int i = 0; i < 72; i++)
            {
                int _tmp = i * 5; 
                // Angles divisible by 30 are the 12 hour marks: 300 long, running inward from the
                // 1100 ring to radius 800. At i = 6 the angle is 30, so that tick is an hour mark.
                if (_tmp % 30 == 0)
                {
                    lines.Add(GetMarkLine(circle, _tmp, 300));
                }
                else
                {
                    // Every other tick is 100 long and runs inward from the 1000 ring to radius
                    // 900.
                    lines.Add(GetMarkLine(circle2, _tmp, 100));
                }
            }
            // Two hands from the centre: 650 long at angle 0, and 487.5 long at 90 degrees,
            // converted to pi/2 radians.
            Line line = new Line(center, Function.GetPoint(center,
                           650, 0));
            Line line2 = new Line(center, Function.GetPoint(center,
                           487.5, 90 * Math.PI / 180));
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord btr = trans.GetObject(db.CurrentSpaceId,
                                                        OpenMode.ForWrite) as BlockTableRecord;
                btr.AppendEntity(circle);
                trans.AddNewlyCreatedDBObject(circle, true);
                btr.AppendEntity(circle2);
                trans.AddNewlyCreatedDBObject(circle2, true);
                btr.AppendEntity(circle3);
                trans.AddNewlyCreatedDBObject(circle3, true);
                foreach (var item in lines)
                {
                    btr.AppendEntity(item);
                    trans.AddNewlyCreatedDBObject(item, true);
                }
                ObjectId id = btr.AppendEntity(line);
                trans.AddNewlyCreatedDBObject(line, true);
                btr.AppendEntity(line2); //将图元加入模型空间      
                trans.AddNewlyCreatedDBObject(line2, true);
                trans.Commit();
            }
        }

        public Line GetMarkLine(Circle center, int i, double length)
        {
            // The tick runs from the circle's radius inward to radius minus length: the 1100 ring
            // with length 300 gives an inner end at 800.
            double radius = center.Radius - length;
            // i is in degrees and is converted to radians. For i = 90, x is pi/2, sin is 1 and cos
            // is 0, and that sine and cosine pair is passed to Function.GetPoint for both ends.
            double x = i * Math.PI / 180d;
            double y = Math.Sin(x);
            double a = Math.Cos(x); 
            return new Line(Function.GetPoint(center.Center, center.Radius, y, a),
                            Function.GetPoint(center.Center, radius, y, a));
        }

        [CommandMethod("SetXdata")]
        public void SetXdata()
        {
            PromptSelectionResult sr = ed.GetSelection();
            if (sr.Status == PromptStatus.OK)
            {
                SelectionSet ss = sr.Value;
                ObjectId[] ids = ss.GetObjectIds();
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    string appName = "扩展数据测试";//前面提过的，如果是绘图文件，直接用当前绘图文件名应该就可以，这样，绘图文件就具有独立数据
                    // An application name must be in the registered-application table before xdata
                    // under that name can be attached; CheckAppName is given the table opened for
                    // write.
                    RegAppTable rat = trans.GetObject(db.RegAppTableId, OpenMode.ForWrite) as RegAppTable; //该变量存储添加的应用程序名称，也就是登记程序名
                    BasicMethod.CheckAppName(trans, rat, appName); //添加应用程序名称，注意，程序名称是用登记表添加的
                    // The first value must be the registered application name (code 1001), which
                    // starts this application's block of xdata. It is followed by one ASCII string
                    // (code 1000).
                    ResultBuffer xdata = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "扩展数据测试"),
                                                      new TypedValue((int)DxfCode.ExtendedDataAsciiString, "张三"));
                    foreach (ObjectId id in ids)
                    {
                        Entity pt = (Entity)id.GetObject(OpenMode.ForWrite);
                        // Assigning XData replaces any xdata this entity already has under the
                        // same application name. The same buffer is assigned to every selected
                        // entity.
                        pt.XData = xdata;
                        //为图形添加了扩展数据后别忘了使用商务代码Commit()，要不添加属性是不会出现的
                    }
                    // The buffer is disposed only after the loop, once every entity has received
                    // its copy.
                    xdata.Dispose();
                    trans.Commit();
                }
            }
        }

        [CommandMethod("PrintXdata")]
        public void PrintXdata()
        {
            PromptSelectionResult sr = ed.GetSelection();
            if (sr.Status == PromptStatus.OK)
            {
                SelectionSet ss = sr.Value;
                ObjectId[] ids = ss.GetObjectIds();
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId id in ids)
                    {
                        Entity ent = id.GetObject(OpenMode.ForWrite) as Entity;
                        //使用XData属性读取图形的扩展数据，XData的类型为ResultBuffer
                        ResultBuffer rb = ent.XData;
                        if (rb != null)
                        {
                            // Prints each typed value, the application name first and then the
                            // string. A null XData means the entity has no xdata, so it is
                            // skipped.
                            foreach (TypedValue item in rb)
                            {
                                // The message has no newline, so the entries of all entities run
                                // together on one output line.
                                ed.WriteMessage("XType:{0},XData:{1}",
                                                item.TypeCode,//扩展数据类型编码
                                                item.Value);//这里为扩展数据的值，因为是多数值的数值对，系统也会自动循环打印出来
                            }
                        }
                    }
                }
            }
        }

        [CommandMethod("UpdateXdata")]
        public void UpdateXdata()
        {
            PromptSelectionResult sr = ed.GetSelection();
            if (sr.Status == PromptStatus.OK)
            {
                SelectionSet ss = sr.Value;
                ObjectId[] ids = ss.GetObjectIds();
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    // Repeats SetXdata's registration. The rewrite also works on entities that
                    // never had xdata, because assigning XData creates it.
                    string appName = "扩展数据测试";
                    RegAppTable rat = trans.GetObject(db.RegAppTableId, OpenMode.ForWrite) as RegAppTable;
                    BasicMethod.CheckAppName(trans, rat, appName);
                    //和SetXdata方法重复使用了部分代码，这回把扩展数据改为新的值，可以看出，我们仍旧是用了给对象设置扩展数据的方式来设置的 
                    ResultBuffer xdata = new ResultBuffer(
                                new TypedValue((int)DxfCode.ExtendedDataRegAppName, "扩展数据测试"),
                                new TypedValue((int)DxfCode.ExtendedDataAsciiString, "李四"));
                                
                    // The new value replaces the old string for this application on each selected
                    // entity.
                    foreach (ObjectId id in ids)
                    {
                        Entity pt = (Entity)id.GetObject(OpenMode.ForWrite);
                        pt.XData = xdata;
                        //为图形添加了扩展数据后别忘了使用商务代码Commit()，要不添加属性是不会出现的
                    }
                    // As in SetXdata, the shared buffer is disposed after every entity has taken
                    // it, and the Commit below saves the changes.
                    xdata.Dispose();
                    trans.Commit();
                }
            }
        }

        public partial class ColorTest
        {
            /// <summary>
            /// R, G and B together form the group's key. ColorToBlock compares all three to find or
            /// create a group.
            /// </summary>
            public int R { get; set; }

            public ColorTest(int r, int g, int b)
            {
                R = r;
                G = g;
                B = b;
                ents = new List<Entity>();
            }

            public int G { get; set; }

            public int B { get; set; }

            /// <summary>
            /// The entities collected for this colour, in the order they came from the selection.
            /// ColorToBlock turns this list into one block.
            /// </summary>
            public List<Entity> ents { get; set; }
        }
    }
}
