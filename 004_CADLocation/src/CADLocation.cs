/*
 * Registers the add-in's AutoCAD commands and document events, and moves data between open
 * drawings and the companion application through the object that IPC.GetTransfer returns.
 * RegistEvent must run first. It loads colour and size settings and the default condition file,
 * then prepares layers, marker blocks and system variables in every open drawing, hooks document
 * events once, loads ARX modules and reports the drawing names. Most later commands read a request
 * with GetData((Result)(-4)), find the active drawing's DwgData in DwgCollection.Datas by its
 * document tag, prompt the user and reply with SetData. Static state in DefineAttribute, SubClass
 * and DwgCollection is shared by every command and event handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using System.Runtime.InteropServices;
using Transfer;
using System.IO;
using WinForm = System.Windows.Forms;
using Draw = System.Drawing;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = System.Exception;

namespace CADLocation
{
    public partial class CADLocation
    {
        /// <summary>
        /// Passes a command name and its arguments, as an unmanaged result-buffer chain, to the
        /// host's command processor and returns a status code; GetPicture compares that code with
        /// the value it starts from.
        /// </summary>
        [DllImport("accore.dll", EntryPoint = "acedCmd", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private static extern int acedCmd(IntPtr rbp);

        /// <summary>
        /// The active document is looked up on every access, so doc, ed and db follow whichever
        /// drawing is current when they are read, including after a command changes
        /// MdiActiveDocument.
        /// </summary>
        private Document doc
        {
            get
            {
                return Application.DocumentManager.MdiActiveDocument;
            }
        }
        private Editor ed
        {
            get
            {
                return doc.Editor;
            }
        }
        /// <summary>
        /// Always the active document's database; it does not follow
        /// HostApplicationServices.WorkingDatabase when a loop switches that to another drawing.
        /// </summary>
        private Database db
        {
            get
            {
                return doc.Database;
            }
        }

        /// <summary>
        /// Created and started only in the one-time branch of RegistEvent and cleared in
        /// Application_QuitWillStart, so it stays null until that branch has run.
        /// </summary>
        private CADHook hook { get; set; }



        /// <summary>
        /// AutoCAD项目完整路径
        /// </summary>
        /// <returns></returns>
        public string GetPath()
        {
            // The result is built by replacing the assembly's file name (name + ".dll") inside its
            // full location, so the target is resolved beside the add-in DLL.
            string filePath = System.Reflection.Assembly.GetAssembly(this.GetType()).Location;
            //CAD加载项目路径
            string name = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Name;
            string path = filePath.Replace(name + ".dll", @"\Extension\{DATA8D76-DEA2-4D9A-9432-A17D6F6EB6DD}");
            return path;
        }

        /// <summary>
        /// Same substitution with a caller-chosen tail, e.g. C:\Add\CADLocation.dll with tail
        /// "CADFunction" becomes C:\Add\CADFunction; used for the ARX folder, the default condition
        /// file and the handle list.
        /// </summary>
        public string GetPath(string tail)
        {
            string filePath = System.Reflection.Assembly.GetAssembly(this.GetType()).Location;
            System.Reflection.AssemblyName nameObj = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName();
            string name = nameObj.Name;
            string path = filePath.Replace(name + ".dll", tail);
            return path;
        }
        #region CAD图框信息交互
        /// <summary>
        /// Shows the preview icon of the block definition behind a picked block reference in a 500
        /// by 500 form holding a 50 by 50 picture box. When the definition has no icon, BLOCKICON
        /// is run for that block name through acedCmd first, and the icon is shown only if the call
        /// returns the starting value.
        /// </summary>
        [CommandMethod("GetPicture", CommandFlags.NoHistory)]
        public void GetPicture()
        {
            Editor ed = this.ed;
            PromptEntityResult per = ed.GetEntity("\\n");
            if (per.Status != PromptStatus.OK)
            {
                return;
            }
            Database db = this.db;
            using (Transaction trans = db.StartTransaction())
            {
                DBObject ent = per.ObjectId.GetObject(OpenMode.ForRead);
                if (ent is BlockReference)
                {
                    // isRead starts at the value that means success, so a definition that already
                    // has an icon skips the command and goes straight to the display branch.
                    int isRead = 5100;
                    BlockReference blockReference = ent as BlockReference;
                    DBObject temp = blockReference.BlockTableRecord.GetObject(OpenMode.ForRead);
                    BlockTableRecord record = temp as BlockTableRecord;
                    if (!record.HasPreviewIcon)
                    {
                        isRead = -5100;
                        // The buffer holds the command name followed by the block name, both with
                        // the same type code, in the order the command expects them.
                        ResultBuffer parameter = new ResultBuffer();
                        parameter.Add(new TypedValue(5005, "BLOCKICON"));
                        parameter.Add(new TypedValue(5005, record.Name));
                        ResultBuffer result = parameter;
                        isRead = acedCmd(result.UnmanagedObject);
                    }
                    if (isRead == 5100)
                    {
                        // The form is shown modelessly and no reference to it is kept, so each
                        // call opens a new window.
                        Draw.Bitmap bitmap = record.PreviewIcon;
                        WinForm.Form form = new WinForm.Form();
                        form.Size = new Draw.Size(500, 500);
                        WinForm.PictureBox pictureBox = new WinForm.PictureBox();
                        pictureBox.Size = new Draw.Size(50, 50);
                        pictureBox.Image = bitmap;
                        form.Controls.Add(pictureBox);
                        form.Show();
                    }
                }
                // Nothing is modified here; the commit only ends the transaction used for reading.
                trans.Commit();
            }
        }
        #endregion

        #region 监听CAD事件

        /// <summary>
        /// The Session flag runs the command in application context, which lets it lock documents,
        /// switch WorkingDatabase and change the active document across all open drawings.
        /// </summary>
        [CommandMethod("RegistEvent", CommandFlags.Session | CommandFlags.NoUndoMarker)]
        public void RegistEvent()
        {
            Transfer.Transfer transfer = IPC.GetTransfer();

            LayerManeger lm = new LayerManeger();
            BlockManager bm = new BlockManager();
            // SubClass.Check gets 1 as a fallback, which stays in place if loading the settings
            // fails or throws.
            SubClass.Check = 1;

            try
            {
                // GetData replaces DefineAttribute.colorattr and dfattr. A false result stops the
                // command before any drawing is prepared.
                bool result = GetData(transfer);
                if (!result)
                {
                    WinForm.MessageBox.Show("获取CAD属性设置失败,请联系开发人员!");
                    return;
                }
                // Derived from the loaded scale, e.g. a Scale of 2000 gives 2.
                SubClass.Check = DefineAttribute.dfattr.Scale / 1000;
            }
            catch (Exception ex)
            {
                // Unlike a false return, an exception is only reported and logged, and preparation
                // continues with whatever settings DefineAttribute already holds.
                ed.WriteMessage("注册程序出现错误,请检查配置文件");

                ExMethod.ErrorLog(ex);
            }

            // WorkingDatabase is saved here so it can be restored after the loop points it at each
            // drawing in turn.
            Database temp = HostApplicationServices.WorkingDatabase;

            // Loads the default condition once per session; later calls return at once because
            // SubClass.condition is already set.
            LoadDefineCondition();

            // Every open drawing gets the system variables, the basic layers, the marker blocks
            // and the extended-data application name. Each drawing is locked because the command
            // runs in session context. WorkingDatabase is switched so that helpers reading it act
            // on that drawing.
            foreach (Document doc in Application.DocumentManager)
            {
                SetCADVariable(doc.GetAcadDocument() as AutoCAD.AcadDocument);

                DocumentLock dl = doc.LockDocument();

                HostApplicationServices.WorkingDatabase = doc.Database;

                // Layer colours come from DefineAttribute.colorattr, which is the value GetData
                // last stored.
                lm.AddBasicLayer(HostApplicationServices.WorkingDatabase, DefineAttribute.colorattr, LayerManeger.Layers);

                bm.AddBasicBlock(HostApplicationServices.WorkingDatabase, bm.Blocks);

                //先检测是否有扩展数据应用程序标记
                XDataHelp.CheckRegAppName(HostApplicationServices.WorkingDatabase);

                // Opens the text style table for reading inside a transaction that is disposed
                // without a commit; nothing is changed, so nothing is lost.
                using (Transaction trans = HostApplicationServices.WorkingDatabase.StartTransaction())
                {
                    trans.GetObject(HostApplicationServices.WorkingDatabase.TextStyleTableId,
                               OpenMode.ForRead);
                }
                //显示线宽
                doc.Database.LineWeightDisplay = true;

                dl.Dispose();
            }

            // Restores the database that was working before the loop, so later code in this
            // session sees the same working database as before.
            HostApplicationServices.WorkingDatabase = temp;



            // DefineAttribute.Regist guards the one-time setup. Running RegistEvent again
            // refreshes settings and drawing preparation, but it does not attach handlers, start
            // the hook or create codes a second time.
            if (!DefineAttribute.Regist)
            {
                // ObjectErased is attached only to the drawing active now; DocumentBecameCurrent
                // and DocumentToBeDeactivated move the handler as the user switches drawings.
                Application.DocumentManager.MdiActiveDocument.Database.ObjectErased += new ObjectErasedEventHandler(DatabaseObjectErased);

                Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
                Application.DocumentManager.DocumentBecameCurrent += new DocumentCollectionEventHandler(DocumentManager_DocumentBecameCurrent);
                Application.DocumentManager.DocumentDestroyed += new DocumentDestroyedEventHandler(DocumentManager_DocumentDestroyed);
                Application.DocumentManager.DocumentToBeDeactivated += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDeactivated);
                Application.QuitWillStart += Application_QuitWillStart;
                // The hook is started once here and cleared when the application quits.
                hook = new CADHook();
                hook.Hook_Start();

                DefineAttribute.Regist = true;

                // The codes must exist before SetCrossPoint runs, because that command takes codes
                // from the front of DwgCollection.Codes.
                DwgCollection.CreateCodes();

                // Loads the ARX modules for the version held in SubClass.CADVersion after their
                // folders are registered as safe paths.
                RunCADAPP(SubClass.CADVersion);

                // Each drawing is made active in turn so that ed and doc refer to it. Its view is
                // saved before the zoom and restored afterwards, so tagging the drawing and
                // collecting its floor data leave the user's view as it was.
                foreach (Document docItem in Application.DocumentManager)
                {
                    Application.DocumentManager.MdiActiveDocument = docItem;
                    //保存环境中的视角
                    ViewTableRecord vTable = ed.GetCurrentView();

                    DocumentLock dl = docItem.LockDocument();

                    // The tag is set before AddDwgData, and later commands use it to find this
                    // drawing's entry in DwgCollection.Datas.
                    XDataHelp.SetDocTag(docItem);

                    Zoom.DocZoom(new Point3d(), new Point3d(), new Point3d(), 1);

                    DwgCollection.AddDwgData(docItem);

                    ed.SetCurrentView(vTable);

                    dl.Dispose();

                }
            }

            // Only writable drawings whose name does not begin with "Drawing" are reported. That
            // leaves out untitled drawings with default names such as Drawing1.dwg, while a saved
            // path such as C:\Plans\Drawing.dwg is still sent.
            if (DwgCollection.Datas != null)
            {
                List<string> docs = new List<string>();

                for (int i = 0; i < DwgCollection.Datas.Count; i++)
                {
                    if (!DwgCollection.Datas[i].Doc.IsReadOnly)
                    {
                        if (DwgCollection.Datas[i].Doc.Name.IndexOf("Drawing") != 0)
                        {
                            docs.Add(DwgCollection.Datas[i].Doc.Name);
                        }
                    }
                }

                // The list is sent under request code 12, including when it is empty because no
                // drawing qualifies.
                transfer.SetData((Transfer.Result)12, docs);
            }
        }

        /// <summary>
        /// Gathers folders to trust and modules to load. The folders are the version folder under
        /// the Sysx64 or Sysx86 support directory and the CADFunction folder beside the DLL. Both
        /// folders are added as safe paths before any module loads, and only the .arx files found
        /// directly in CADFunction are loaded.
        /// </summary>
        private void RunCADAPP(int CADVersion)
        {
            AutoCAD.AcadApplication acaddoc = null;

            try
            {
                // If the COM application object cannot be obtained, the failure is logged and the
                // method returns without trusting or loading anything.
                acaddoc = Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication as AutoCAD.AcadApplication;
            }
            catch (Exception ex)
            {
                ExMethod.ErrorLog(ex);
            }
            if (acaddoc == null)
            {
                return;
            }

            string filePath = @"C:\Program Files\Autodesk\Support";

            List<string> lstPath = new List<string>();

            List<string> paths = new List<string>();

            // When the support root is missing, only the CADFunction folder is added to the safe
            // paths.
            if (Directory.Exists(filePath))
            {
                string[] files = Directory.GetDirectories(filePath);
                if (files != null)
                {
                    string sysPath = "";

                    // The bitness of the operating system, not of the running process, picks the
                    // subfolder.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        //64位系统
                        for (int i = 0; i < files.Length; i++)
                        {
                            DirectoryInfo newPath = new DirectoryInfo(files[i]);
                            // Only the first directory with this exact name is used.
                            if (newPath.Name == "Sysx64")
                            {
                                sysPath = newPath.FullName;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            DirectoryInfo newPath = new DirectoryInfo(files[i]);
                            if (newPath.Name == "Sysx86")
                            {
                                sysPath = newPath.FullName;
                                break;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(sysPath))
                    {
                        // For example, a sysPath of C:\Program Files\Autodesk\Support\Sysx64 with
                        // CADVersion 2018 gives ...\Sysx64\sys2018.
                        string newFilePath = sysPath + "\\sys" + CADVersion;

                        // A support folder without this version's folder adds no path.
                        if (Directory.Exists(newFilePath))
                        {
                            DirectoryInfo TheFolder = new DirectoryInfo(newFilePath);
                            FileInfo[] thefileInfo = TheFolder.GetFiles("*.arx");

                            paths.Add(TheFolder.FullName);
                        }
                    }
                }
            }

            string aimPath = GetPath("CADFunction");

            DirectoryInfo folder = new DirectoryInfo(aimPath);

            paths.Add(folder.FullName);

            // GetFiles searches only the top level of CADFunction, so .arx files in subfolders are
            // not loaded.
            FileInfo[] fileinfo = folder.GetFiles("*.arx");

            for (int i = 0; i < fileinfo.Length; i++)
            {
                lstPath.Add(fileinfo[i].FullName);
            }

            //添加安全路径
            BasicMethod.AddSafePaths(paths, acaddoc.ActiveDocument, CADVersion);

            // Each module is loaded inside its own try, so one failure is logged and the remaining
            // paths are still tried.
            for (int i = 0; i < lstPath.Count; i++)
            {
                try
                {
                    acaddoc.LoadArx(lstPath[i]);
                }
                catch (Exception ex)
                {
                    ExMethod.ErrorLog(ex);
                    //如果加载错误 则删除对应提示错误的程序，否则会导致下次加载错误
                    if (File.Exists(lstPath[i]))
                    {
                        File.Delete(lstPath[i]);
                        continue;
                    }
                }
            }
        }


        /// <summary>
        /// Removing a newly constructed delegate works because delegates compare equal by target
        /// and method, so this detaches the handler that DocumentBecameCurrent attached for this
        /// instance.
        /// </summary>
        public void DocumentManager_DocumentToBeDeactivated(object sender, DocumentCollectionEventArgs e)
        {
            Database db = e.Document.Database;
            db.ObjectErased -= new ObjectErasedEventHandler(DatabaseObjectErased);
        }
        /// <summary>
        /// Switches snap, grid, transparency display and constraint inference off by writing 0, and
        /// writes fixed values for osmode, autosnap and shortcutmenu. A variable is written only
        /// when GetVariable returned a value for it. Every value goes through the one short
        /// variable, which is why openOrClose is reassigned before each later write.
        /// </summary>
        private void SetCADVariable(AutoCAD.AcadDocument doc)
        {
            //关闭对象捕捉
            object snapmode = doc.GetVariable("snapmode");
            short openOrClose = 0;
            if (snapmode != null)
            {
                doc.SetVariable("snapmode", openOrClose);
            }
            //关闭栅格
            object gridmode = doc.GetVariable("gridmode");
            if (gridmode != null)
            {
                doc.SetVariable("gridmode", openOrClose);
            }
            //关闭透明显示
            object transparencydisplay = doc.GetVariable("transparencydisplay");
            if (transparencydisplay != null)
            {
                doc.SetVariable("transparencydisplay", openOrClose);
            }

            object constraintinfer = doc.GetVariable("constraintinfer");
            if (constraintinfer != null)
            {
                doc.SetVariable("constraintinfer", openOrClose);
            }
            object osmode = doc.GetVariable("osmode");
            if (osmode != null)
            {
                // The osmode, autosnap and shortcutmenu values are fixed settings passed to the
                // host as they stand.
                openOrClose = 0x3bff;
                doc.SetVariable("osmode", openOrClose);
            }

            osmode = doc.GetVariable("autosnap");
            if (osmode != null)
            {
                openOrClose = 0x9;
                doc.SetVariable("autosnap", openOrClose);
            }

            osmode = doc.GetVariable("shortcutmenu");
            if (osmode != null)
            {
                openOrClose = 0x0003;
                doc.SetVariable("shortcutmenu", openOrClose);
            }
        }
        /// <summary>
        /// 图元删除时: an erased floor outline takes its floor out of the drawing's data.
        /// </summary>
        public void DatabaseObjectErased(object sender, ObjectErasedEventArgs e)
        {
            DwgData dwg = DwgCollection.Datas.Find(p => p.Doc.Database == sender);
            if (dwg != null && e.Erased)
            {
                string handle = e.DBObject.Handle.ToString();
                dwg.Datas.RemoveAll(p => p.Handle == handle);
            }
        }
        /// <summary>
        /// 关闭图纸时: the drawing leaves DwgCollection.
        /// </summary>
        public void DocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            DwgCollection.Datas.RemoveAll(p => p.name == e.FileName);
        }
        /// <summary>
        /// 切换图纸时操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e)
        {
            // Paired with DocumentToBeDeactivated, which detaches the same handler, so the drawing
            // that is current is the one raising DatabaseObjectErased.
            Database db = e.Document.Database;
            db.ObjectErased += new ObjectErasedEventHandler(DatabaseObjectErased);
        }

        /// <summary>
        /// 重新获取CAD属性设置
        /// </summary>
        [CommandMethod("UpdateAttribute", CommandFlags.NoHistory)]
        public void UpdateAttribute()
        {
            //获取CAD中的属性设置
            Transfer.Transfer transfer = IPC.GetTransfer();

            bool result = GetData(transfer);

            if (!result)
            {
                ed.WriteMessage("获取CAD属性设置失败,请联系开发人员");
                return;
            }
        }

        /// <summary>
        /// 更新CAD属性设置
        /// </summary>
        /// <param name="transfer"></param>
        private bool GetData(Transfer.Transfer transfer)
        {
            try
            {
                object obj = transfer.GetData((Transfer.Result)(-4));
                if (obj != null)
                {
                    object[] obj2 = obj as object[];
                    if (obj2.Length == 2)
                    {
                        Transfer.ColorAttr ca = obj2[0] as Transfer.ColorAttr;
                        Transfer.DFAttr df = obj2[1] as Transfer.DFAttr;
                        if (ca != null && df != null)
                        {
                            //更新图层颜色
                            DefineAttribute.colorattr = new ColorAttr(false);
                            // The local ColorAttr and DFAttr are created with false and then
                            // filled from the transfer objects, so DefineAttribute keeps the
                            // add-in's own types rather than the transfer types.
                            DefineAttribute.colorattr.SetColor(ca);

                            //更新鼠标按下的焦点框颜色
                            DefineAttribute.dfattr = new DFAttr(false);
                            DefineAttribute.dfattr.SetAttr(df);
                            return true;
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 加载默认设置
        /// </summary>
        private void LoadDefineCondition()
        {
            DefineCondition condition = SubClass.condition;
            //不为空则认为已加载过
            if (condition != null)
            {
                return;
            }

            //开始加载配置文件
            string defineXMLPath = @"Extension\{9912974F-06E1-41FB-AF71-14183A35722A}";

            string filePath = GetPath(defineXMLPath);

            object deserialize = SerializableHelp.Read(filePath);
            if (deserialize != null)
            {
                // The as cast gives null for any other type, and the check below then replaces
                // that null with a fresh default.
                SubClass.condition = deserialize as DefineCondition;
            }

            if (SubClass.condition == null)
            {
                SubClass.condition = new DefineCondition();
            }
        }
        public void Initialize()
        {
        }
        /// <summary>
        /// CAD创建新图纸时触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            Transfer.Transfer wsData = null;

            LayerManeger lm = new LayerManeger();
            BlockManager bm = new BlockManager();
            try
            {
                wsData = IPC.GetTransfer();

                //设置CAD环境
                SetCADVariable(e.Document.GetAcadDocument() as AutoCAD.AcadDocument);

                DocumentLock dl = doc.LockDocument();

                //加载基础图层

                lm.AddBasicLayer(db, DefineAttribute.colorattr, LayerManeger.Layers);

                //加载基础标记图槽
                bm.AddBasicBlock(doc.Database, bm.Blocks);

                //先检测是否有扩展数据应用程序标记
                XDataHelp.CheckRegAppName(doc.Database);

                XDataHelp.SetDocTag(doc);

                Zoom.DocZoom(new Point3d(), new Point3d(), new Point3d(), 1);

                DwgCollection.AddDwgData(doc);

                if (DwgCollection.Datas != null)
                {
                    List<string> docs = new List<string>();

                    for (int i = 0; i < DwgCollection.Datas.Count; i++)
                    {
                        if (!DwgCollection.Datas[i].Doc.IsReadOnly)
                        {
                            if (DwgCollection.Datas[i].Doc.Name.IndexOf("Drawing") != 0)
                            {
                                docs.Add(DwgCollection.Datas[i].Doc.Name);
                            }
                        }
                    }
                    try
                    {
                        // A failed send prints a message and is logged, but preparation of the
                        // drawing goes on.
                        wsData.SetData((Transfer.Result)12, docs);
                    }
                    catch (Exception ex)
                    {
                        ed.WriteMessage("\n未连接主程序.无法记录所打开的图纸!\n");
                        ExMethod.ErrorLog(ex);
                    }
                }
                // Opens every text style record for reading only; the commit writes nothing and
                // just closes the transaction.
                using (Transaction trans = e.Document.Database.StartTransaction())
                {
                    TextStyleTable ts = trans.GetObject(e.Document.Database.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;
                    foreach (ObjectId id in ts)
                    {
                        id.GetObject(OpenMode.ForRead);
                    }
                    trans.Commit();
                }
                dl.Dispose();
            }
            catch (Exception ex)
            {
                WinForm.MessageBox.Show("打开图纸出现异常");
                ExMethod.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 当CAD退出时触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Application_QuitWillStart(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    //退出前卸载钩子
                    hook.Hook_Clear();
                }
                catch (Exception ex)
                {
                    BasicMethod.Log_e(ex);
                }
                //告知主程序,软件遭到关闭(可能处于未知状态)
                Transfer.Transfer transfer = IPC.GetTransfer();
                transfer.SetData((Transfer.Result)(-1), null);
            }
            catch (Exception ex)
            {
                ex.Data.Remove(ex.Data.Count - 1);
            }
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// 将选择集中实体的颜色打印到命令窗口中
        /// </summary>
        [CommandMethod("PrintColor", CommandFlags.NoHistory)]
        public void PrintColor()
        {
            //命令语法：PrintColor
            //选择要打印的实体，然后按Enter，
            //打印实体的颜色到命令窗口
            Editor ed = this.ed;
            PromptSelectionResult psr = ed.GetSelection();
            if (psr.Status == PromptStatus.OK)
            {
                Database db = this.db;
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    ObjectId[] ids = psr.Value.GetObjectIds();
                    foreach (ObjectId id in ids)
                    {
                        Entity ent = trans.GetObject(id, OpenMode.ForRead) as Entity;

                        //输出此实体的颜色
                        Color acCol = ent.Color;
                        int color = ent.ColorIndex;

                        ed.WriteMessage("Name:{0}  Index:{1}\n", acCol.ColorName, color);
                    }
                }
            }
            else if (psr.Status == PromptStatus.Error)
            {
                ed.WriteMessage("筛选失败! ");
            }
            else if (psr.Status == PromptStatus.None)
            {
                ed.WriteMessage("空选择集! ");
            }
        }

        /// <summary>
        /// 将测试标记图层上的文字放大一倍
        /// </summary>
        [CommandMethod("ST")]
        public void ScaleText()
        {
            List<TypedValue> values = new List<TypedValue>();
            values.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            values.Add(new TypedValue((int)DxfCode.Start, "TEXT"));
            values.Add(new TypedValue((int)DxfCode.Start, "MTEXT"));
            values.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            values.Add(new TypedValue((int)DxfCode.LayerName, "测试标记图层"));

            SelectionFilter sf = new SelectionFilter(values.ToArray());
            PromptSelectionResult psr = ed.SelectAll(sf);

            if (psr.Status == PromptStatus.OK)
            {
                using (Transaction trans = db.StartTransaction())
                {
                    ObjectId[] ids = psr.Value.GetObjectIds();
                    foreach (ObjectId id in ids)
                    {
                        DBObject entObj = id.GetObject(OpenMode.ForWrite);
                        if (entObj is DBText)
                        {
                            var dbText = entObj as DBText;
                            dbText.Height = dbText.Height * 2;
                        }
                        else if (entObj is MText)
                        {
                            var mText = entObj as MText;
                            mText.Height = mText.Height * 2;
                        }
                    }
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// 执行该指令后 在跨层点内部再次点击对应的跨层点
        /// </summary>
        [CommandMethod("SetCrossPoint", CommandFlags.NoHistory | CommandFlags.Session | CommandFlags.Redraw)]
        public void SetCrossPoint()
        {
            try
            {
                string doctag = XDataHelp.GetDocTag(doc);

                // With no tag or no collection, the command skips the loop and only sends the
                // final notification.
                if (!string.IsNullOrEmpty(doctag) && DwgCollection.Datas != null)
                {
                    List<ObjectId> lstIds = new List<ObjectId>();

                    DwgData data = DwgCollection.Datas.Find(e => e.Guid == doctag);

                    #region 传入数据

                    // Attribute values given to every block inserted for one click; only the
                    // cross-point code is filled in, and it is overwritten on each click.
                    Dictionary<string, string> basicData = new Dictionary<string, string>() {
                           { "跨层点代号",""},

                        };

                    //比例缩放倍数
                    Scale3d scale = new Scale3d(DefineAttribute.dfattr.BlockScale);
                    //图块颜色
                    Color blockColor = Color.FromRgb((byte)DefineAttribute.colorattr.cblockColor.color_R, (byte)DefineAttribute.colorattr.cblockColor.color_G, (byte)DefineAttribute.colorattr.cblockColor.color_B);
                    #endregion

                    PromptPointOptions ppo = new PromptPointOptions("\n请设置跨层点:");
                    ppo.AllowNone = true;
                    // Saved because the loop below repoints WorkingDatabase at each drawing; it is
                    // restored after the loop ends.
                    Database temp = HostApplicationServices.WorkingDatabase;
                    // The loop ends only on a prompt result other than OK or Cancel, such as
                    // Enter, which AllowNone turns into None. Cancel is answered with a new
                    // prompt.
                    while (true)
                    {
                        // The markers placed in the active drawing by the previous click are
                        // selected again, so they show as selected at the next prompt.
                        if (lstIds.Count > 0)
                        {
                            //将上一次选中的跨层点再次选中
                            ed.SetImpliedSelection(lstIds.ToArray());
                            lstIds.Clear();
                        }
                        PromptPointResult ppr = ed.GetPoint(ppo);
                        if (ppr.Status == PromptStatus.Cancel)
                        {
                            continue;
                        }
                        else if (ppr.Status != PromptStatus.OK)
                        {
                            break;
                        }
                        // A click outside every floor, or in a floor without a base block, is
                        // ignored and the user is prompted again.
                        Data basicLayer = data.Datas.Find(e => e.ContainsPoint(ppr.Value));
                        if (basicLayer == null)
                        {
                            continue;
                        }
                        if (basicLayer.basicBlock == null)
                        {
                            continue;
                        }
                        // The offset from the floor's base block. For example, a click at (1200,
                        // 800) with the base at (1000, 500) gives (200, 300), so a floor whose
                        // base is at (5000, 0) gets its marker at (5200, 300).
                        double x = ppr.Value.X - basicLayer.basicBlock.Position.X;
                        double y = ppr.Value.Y - basicLayer.basicBlock.Position.Y;
                        // The first code is taken and removed, so every click uses one code shared
                        // by all drawings. When the list is empty, indexing throws and the outer
                        // catch logs the error.
                        basicData["跨层点代号"] = DwgCollection.Codes[0];
                        DwgCollection.Codes.RemoveAt(0);
                        // Every open drawing is locked and made the working database, because the
                        // block lookup and the insertion act on it.
                        foreach (var item in DwgCollection.Datas)
                        {
                            //操作基础地图块信息
                            DocumentLock dl = item.Doc.LockDocument();

                            HostApplicationServices.WorkingDatabase = item.Doc.Database;
                            using (Transaction trans = HostApplicationServices.WorkingDatabase.StartTransaction())
                            {
                                //检查是否已经添加图块,没添加则添加图块
                                ObjectId id = BlockManager.CheckBlock(HostApplicationServices.WorkingDatabase, "CCZA跨层专用图块");
                                //当前工作图块
                                BlockTable bt = trans.GetObject(HostApplicationServices.WorkingDatabase.BlockTableId, OpenMode.ForRead) as BlockTable;
                                // 打开模型空间
                                BlockTableRecord modelSpace = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                                // The block definition is opened for write for the insert helper
                                // and downgraded again before the commit.
                                BlockTableRecord record = trans.GetObject(id, OpenMode.ForWrite) as BlockTableRecord;
                                foreach (Data data2 in item.Datas)
                                {
                                    //图块存在 则赋值为跨层点
                                    if (data2.basicBlock != null)
                                    {
                                        //计算新的点位
                                        Point3d temp2 = new Point3d(x + data2.basicBlock.Position.X, y + data2.basicBlock.Position.Y, 0);

                                        // The marker goes onto CCZA楼层专用图层 in the block colour.
                                        // Every floor in every drawing gets the same code for this
                                        // click.
                                        BlockReference reference = BlockManager.InsertBlock(modelSpace, trans, record, temp2, scale, basicData, "CCZA楼层专用图层", blockColor);

                                        reference.Visible = true;
                                        if (reference != null)
                                        {
                                            // Write access is dropped before the reference is
                                            // stored in its CrossBlock, so the stored reference is
                                            // open only for reading.
                                            reference.DowngradeOpen();
                                            data2.CrossBlocks.Add(new CrossBlock(reference, basicData["跨层点代号"]));

                                            // Only references in the active drawing are collected,
                                            // so that they can be selected again before the next
                                            // prompt.
                                            if (item.Guid == doctag)
                                            {
                                                lstIds.Add(reference.Id);
                                            }
                                        }
                                    }
                                }
                                modelSpace.DowngradeOpen();
                                record.DowngradeOpen();
                                trans.Commit();
                            }
                            dl.Dispose();
                        }

                    }
                    // Restores the working database saved before the loop; it is reached only when
                    // a tag and the collection exist.
                    HostApplicationServices.WorkingDatabase = temp;
                }
            }
            catch (Exception ex)
            {

                ExMethod.ErrorLog(ex);
            }

            // Runs after the try as well, so the companion application gets request code -1 with
            // no payload even when the command failed.
            Transfer.Transfer wsData = IPC.GetTransfer();
            wsData.SetData((Transfer.Result)(-1), null);
        }

        /// <summary>
        /// 设置楼层基点
        /// </summary>
        [CommandMethod("SetBasicCrossPoint", CommandFlags.NoHistory)]

        public void SetBasicCrossPoint()
        {
            DwgData data = null;

            string doctag = XDataHelp.GetDocTag(doc);

            if (!string.IsNullOrEmpty(doctag) && DwgCollection.Datas != null)
            {
                data = DwgCollection.Datas.Find(e => e.Guid == doctag);
            }

            if (data != null && data.Datas != null)
            {
                // AllowNone makes Enter return None, which ends the loop below along with any
                // other non-OK result.
                PromptPointOptions ppo = new PromptPointOptions("请设置楼层基点\n");
                ppo.AllowNone = true;

                ObjectId id = BlockManager.CheckBlock(db, "CCZA楼层基点图块");

                #region 传入数据

                //比例缩放倍数
                Scale3d scale = new Scale3d(DefineAttribute.dfattr.BlockScale);
                //图块颜色
                Color blockColor = Color.FromRgb((byte)DefineAttribute.colorattr.cblockColor.color_R, (byte)DefineAttribute.colorattr.cblockColor.color_G, (byte)DefineAttribute.colorattr.cblockColor.color_B);
                #endregion

                BlockReference temp = null;
                while (true)
                {
                    PromptPointResult ppr = ed.GetPoint(ppo);
                    if (ppr.Status != PromptStatus.OK)
                    {
                        break;
                    }
                    Data basicLayer = data.Datas.Find(e => e.ContainsPoint(ppr.Value));
                    if (basicLayer == null)
                    {
                        ed.WriteMessage("请在楼层范围内设置跨层点\n");
                        continue;
                    }

                    //清除已有的楼层基点对应图块
                    using (Transaction trans = db.StartTransaction())
                    {
                        BlockReference reference = basicLayer.basicBlock;
                        // The IsErased check skips a base block the user has already deleted, so
                        // that block is not opened for write again.
                        if (reference != null && !reference.Id.IsErased)
                        {
                            Entity ent = trans.GetObject(reference.Id, OpenMode.ForWrite) as Entity;
                            ent.Erase(true);
                            ed.WriteMessage("楼层对应点每层只允许存在一个,已删除原楼层对应点\n");
                        }
                        trans.Commit();
                    }

                    //重新绘制图块

                    temp = BlockManager.InsertBlock(db, id, ppr.Value, "CCZA楼层专用图层", scale, null, blockColor, "");
                    // basicBlock now holds the new reference, so a later click in the same floor
                    // erases this one.
                    basicLayer.basicBlock = temp;
                }
            }

            // The companion application is notified with request code -1 once the loop ends,
            // including when no drawing data was found.
            IPC.GetTransfer().SetData((Transfer.Result)(-1), null);
        }


        /// <summary>
        /// 划分楼层区域,并将楼层信息发送到主程序
        /// </summary>
        [CommandMethod("SplitLayerF3", CommandFlags.NoHistory)]
        public void SplitLayerF3()
        {
            DocumentLock dl = doc.LockDocument();

            Transfer.Transfer wsData = IPC.GetTransfer();

            Layer layer = null;
            //获取用户设置的楼层
            object obj = wsData.GetData((Transfer.Result)(-4));
            List<InteropLayer> layers = new List<InteropLayer>();
            if (obj != null)
            {
                // A reply of any other type casts to null, and GetLayer then returns null without
                // prompting.
                Transfer.DescribeData desData = obj as Transfer.DescribeData;
                layer = GetLayer(desData);
                if (layer != null)
                {
                    string firstSelectId = layer.Handle;
                    {
                        // The InteropLayer carries the label, the polyline handle, the count, the
                        // document tag and the document name.
                        layers.Add(new InteropLayer(layer.Name, layer.Handle, layer.Count, XDataHelp.GetDocTag(doc), doc.Name));
                    }
                }
            }

            //设置楼层分隔完毕后自动关闭
            wsData.SetData((Transfer.Result)15, layers);

            if (layer != null)
            {
                string doctag = XDataHelp.GetDocTag(doc);
                if (string.IsNullOrEmpty(doctag))
                {
                    return;
                }

                if (DwgCollection.Datas == null)
                {
                    return;
                }

                DwgData data = DwgCollection.Datas.Find(e => e.Guid == doctag);
                if (data == null)
                {
                    return;
                }
                // The Layer is wrapped in a Data record and added to the drawing's list, then
                // registered through AddLayerData with the active editor and database.
                Data newLayer = new Data(layer);
                data.Datas.Add(newLayer);
                //添加到记录集中
                data.AddLayerData(newLayer, ed, db);
                // Find returns null when no placeholder exists, and Remove(null) then removes
                // nothing and returns false.
                Data remove = data.Datas.Find(e => e.Guid == data.EmptyLayer && e.Handle == data.EmptyLayer);

                data.Datas.Remove(remove);
            }
            dl.Dispose();
        }

        /// <summary>
        /// 获取楼层区域的组成数据
        /// </summary>
        /// <returns></returns>
        private Layer GetLayer(Transfer.DescribeData des)
        {
            Layer layer = null;
            string firstSelectId = "";

            if (des != null)
            {
                // Obj_Other must be a List<string> with at least four items. Item [0] is the label
                // prefix and is overwritten with the final label; [1] to [3] go into the Layer.
                // The whole list is written as the polyline's extended data.
                List<string> otherInfo = des.Obj_Other as List<string>;

                ///设置楼层信息[设置下一层顶点]
                PromptPointOptions ppo = new PromptPointOptions("请选择顶点\n");

                LayerManeger lm = new LayerManeger();
                // Called with the requested layer name and RGB before any entity is placed on that
                // layer.
                lm.Checklayer(des.Line.Layer, des.Line.Color[0], des.Line.Color[1], des.Line.Color[2], 0);

                Color color = Color.FromRgb((byte)des.Line.Color[0], (byte)des.Line.Color[1], (byte)des.Line.Color[2]);

                string assemblyName = otherInfo[0];

                // The filter finds TEXT on the same layer whose string starts with the prefix; the
                // trailing * is a wildcard. It is used to find labels that are already numbered.
                List<TypedValue> values = new List<TypedValue>();
                values.Add(new TypedValue((int)DxfCode.Start, "TEXT"));
                values.Add(new TypedValue((int)DxfCode.LayerName, des.Line.Layer));
                values.Add(new TypedValue((int)DxfCode.Text, $"{assemblyName}*"));
                List<ObjectId> ids = new List<ObjectId>();
                while (true)
                {
                    ppo.AllowNone = true;
                    PromptPointResult result1 = ed.GetPoint(ppo);
                    if (result1.Status != PromptStatus.OK)
                    {
                        break;
                    }
                    // GetCorner shows a rubber-band rectangle from the first corner while the
                    // second one is picked.
                    PromptCornerOptions pco = new PromptCornerOptions("请选择下一顶点\n", result1.Value);
                    pco.AllowNone = true;
                    PromptPointResult result2 = ed.GetCorner(pco);
                    if (result2.Status != PromptStatus.OK)
                    {
                        break;
                    }

                    // The five vertices go around the rectangle and back to the start. For
                    // example, corners (0,0) and (10,5) give (0,0), (0,5), (10,5), (10,0), (0,0);
                    // the closing vertex repeats the first one instead of setting Closed.
                    Polyline pl = new Polyline();
                    Point3dCollection p3dcs = new Point3dCollection();
                    p3dcs.Add(new Point3d(result1.Value.X, result1.Value.Y, 0));
                    p3dcs.Add(new Point3d(result1.Value.X, result2.Value.Y, 0));
                    p3dcs.Add(new Point3d(result2.Value.X, result2.Value.Y, 0));
                    p3dcs.Add(new Point3d(result2.Value.X, result1.Value.Y, 0));
                    p3dcs.Add(new Point3d(result1.Value.X, result1.Value.Y, 0));
                    for (int i = 0; i < p3dcs.Count; i++)
                    {
                        // Z is dropped, and bulge and widths are 0, so every segment is a straight
                        // line of zero width.
                        pl.AddVertexAt(i, new Point2d(p3dcs[i].X, p3dcs[i].Y), 0, 0, 0);
                    }
                    pl.Layer = des.Line.Layer;
                    pl.Color = color;

                    // pts is the lower edge (smaller Y) as x1, y1, x2, y2, ordered left to right,
                    // whichever corner was picked first. For example, corners (10,5) then (0,0)
                    // take the third branch and give {0, 0, 10, 0}.
                    double[] pts = null;
                    //添加字体
                    if (result1.Value.X < result2.Value.X)
                    {
                        if (result1.Value.Y > result2.Value.Y)
                        {
                            pts = new double[] { result1.Value.X, result2.Value.Y, result2.Value.X, result2.Value.Y };
                        }
                        else
                        {
                            pts = new double[] { result1.Value.X, result1.Value.Y, result2.Value.X, result1.Value.Y };
                        }
                    }
                    else if (result1.Value.Y > result2.Value.Y)
                    {
                        pts = new double[] { result2.Value.X, result2.Value.Y, result1.Value.X, result2.Value.Y };

                    }
                    else
                    {
                        pts = new double[] { result2.Value.X, result1.Value.Y, result1.Value.X, result1.Value.Y };

                    }

                    // Erases the rectangle and label from the previous pass before the label
                    // search, so the next number is not raised by a label that is about to
                    // disappear.
                    if (ids.Count > 0)
                    {
                        using (Transaction trans = db.StartTransaction())
                        {
                            foreach (var item in ids)
                            {
                                item.GetObject(OpenMode.ForWrite).Erase(true);
                            }
                            ids.Clear();
                            trans.Commit();
                        }
                    }

                    //插入点
                    double[] point = WMMath.GetInsertPoint(pts, DefineAttribute.dfattr.Scale, 0);

                    double xDiff = Math.Abs(result1.Value.X - result2.Value.X);

                    // Text height scales with rectangle width as Height / 1000 times the X span,
                    // e.g. Height 5 with a span of 20000 gives 100. A zero-width rectangle gives
                    // 0, and the height falls back to Height / 100 below.
                    double height = (DefineAttribute.dfattr.Height / 1000) * xDiff;

                    DBText text = new DBText();

                    int multiple = 0;

                    //遍历图层内部实体 查找楼层 进行个数加一操作
                    ObjectId[] checkIds = SelectionHelp.SelectEntitys(ed, db, values.ToArray(), true);

                    if (checkIds != null)
                    {
                        using (Transaction tran = db.StartTransaction())
                        {
                            foreach (var item in checkIds)
                            {
                                DBText dbText = item.GetObject(OpenMode.ForRead) as DBText;
                                string str = dbText.TextString;
                                // The part after the last '-' is read as the floor number. For
                                // example, labels F-2 and F-7 give 7, and the new label becomes
                                // F-8. A label with no '-' is skipped, and a last part that is not
                                // a number makes int.Parse throw FormatException.
                                string[] array = str.Split('-');
                                if (array.Length > 1)
                                {
                                    string last = array.LastOrDefault();
                                    if (!string.IsNullOrEmpty(last))
                                    {
                                        int mu = int.Parse(last.Trim());
                                        if (mu > multiple)
                                        {
                                            multiple = mu;
                                        }
                                    }
                                }
                            }
                        }
                        // When matching labels exist but none of them is numbered, multiple stays
                        // 0 and the label becomes prefix-1. When SelectEntitys returns null, the
                        // plain prefix is used.
                        text.TextString = $"{assemblyName}-{++multiple}";
                    }
                    else
                    {
                        text.TextString = otherInfo[0];
                    }
                    // The final label is written back into otherInfo[0], so the extended data
                    // stored on the polyline carries the full name rather than the prefix.
                    otherInfo[0] = text.TextString;
                    text.Layer = des.Line.Layer;
                    text.Color = color;
                    text.Position = new Point3d(point[0], point[1], 0);
                    text.Rotation = point[2];
                    text.Height = height > 0 ? height : DefineAttribute.dfattr.Height / 100;

                    // CurrentSpaceId is used, so in a layout the rectangle and label go into that
                    // layout's space.
                    using (Transaction trans = db.StartTransaction())
                    {
                        // 打开模型空间
                        BlockTableRecord modelSpace =
                            trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                        // 添加新图形
                        modelSpace.AppendEntity(pl);
                        trans.AddNewlyCreatedDBObject(pl, true);

                        //添加楼层名称文字
                        modelSpace.AppendEntity(text);
                        trans.AddNewlyCreatedDBObject(text, true);

                        //写入扩展数据
                        XDataHelp.SetXData(des.XDataName, pl, otherInfo);

                        //保存这个楼层句柄
                        firstSelectId = pl.Handle.ToString();
                        trans.Commit();
                    }
                    // The Layer gets the label, the polyline handle twice, otherInfo[2], [3] and
                    // [1], the five corner points, and the bounding box maximum and minimum as
                    // arrays.
                    layer = new Layer(text.TextString, firstSelectId, otherInfo[2], otherInfo[3], firstSelectId, otherInfo[1], p3dcs, pl.Bounds.Value.MaxPoint.ToArray(), pl.Bounds.Value.MinPoint.ToArray());

                    // The ids are kept so the next pass can erase this rectangle and its label.
                    ids.Add(pl.Id);
                    ids.Add(text.Id);
                }
            }
            return layer;
        }

        /// <summary>
        /// 划分楼层区域,并将楼层句柄发送到主程序
        /// </summary>
        [CommandMethod("SplitLayer", CommandFlags.NoHistory)]
        public void SplitLayer()
        {
            DocumentLock dl = doc.LockDocument();

            Transfer.Transfer wsData = IPC.GetTransfer();

            //传递的句柄
            string firstSelectId = "";
            Layer layer = null;
            object obj = wsData.GetData((Transfer.Result)(-4));
            if (obj != null)
            {

                Transfer.DescribeData desData = obj as Transfer.DescribeData;
                layer = GetLayer(desData);
                if (layer != null)
                {
                    firstSelectId = layer.Handle;
                }
            }

            wsData.SetData((Transfer.Result)8, firstSelectId);

            if (layer != null)
            {
                string doctag = XDataHelp.GetDocTag(doc);
                if (string.IsNullOrEmpty(doctag))
                {
                    return;
                }

                if (DwgCollection.Datas == null)
                {
                    return;
                }

                DwgData data = DwgCollection.Datas.Find(e => e.Guid == doctag);
                if (data == null)
                {
                    return;
                }
                Data newLayer = new Data(layer);
                data.Datas.Add(newLayer);
                //添加到记录集中
                data.AddLayerData(newLayer, ed, db);

                Data remove = data.Datas.Find(e => e.Guid == data.EmptyLayer && e.Handle == data.EmptyLayer);

                data.Datas.Remove(remove);
            }
            dl.Dispose();
        }

        /// <summary>
        /// 修改单行文字及多行文字的文字大小
        /// </summary>
        [CommandMethod("ChangeTextSize", CommandFlags.NoHistory)]
        public void ChangeTextSize()
        {
            DocumentLock dl = doc.LockDocument();
            //实体的类型过滤器
            List<TypedValue> list = new List<TypedValue>();
            list.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            list.Add(new TypedValue((int)DxfCode.Start, "TEXT"));
            list.Add(new TypedValue((int)DxfCode.Start, "MTEXT"));
            list.Add(new TypedValue((int)DxfCode.Operator, "OR>"));

            //选择这些实体

            SelectionSet ss = Function.SelectEntitys(list.ToArray(), ed);
            // A null or empty selection skips the transaction; the lock is still released at the
            // end.
            if (ss != null)
            {
                if (ss.Count > 0)
                {
                    Transaction trans = db.TransactionManager.StartTransaction();  //开启事务

                    using (trans)
                    {
                        var blockTable = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord modelSpace = (BlockTableRecord)trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead);//打开块表记录

                        //循环句柄集合
                        foreach (ObjectId id in ss.GetObjectIds())
                        {
                            // Every selected entity is opened for write, and only text entities
                            // are changed.
                            Entity ent = (Entity)trans.GetObject(id, OpenMode.ForWrite);
                            if (ent is DBText)
                            {
                                DBText dbText = ent as DBText;
                                dbText.Height = dbText.Height * 0.5;
                            }
                            else if (ent is MText)
                            {
                                MText mText = ent as MText;
                                mText.Height = mText.Height * 0.5;
                            }
                        }
                        //终止更改
                        trans.Commit();
                    }
                }
            }
            dl.Dispose();
        }

        /// <summary>
        /// 沿XY方向拉伸线生成实心面域
        /// </summary>
        [CommandMethod("DropFace", CommandFlags.NoHistory)]
        public void DropFace()
        {
            DocumentLock dl = doc.LockDocument();

            Polyline3d polyline3D = new Polyline3d(Poly3dType.SimplePoly, new Point3dCollection(new Point3d[]
            {
                new Point3d(100,100,0),
                new Point3d(0,100,0),
                new Point3d(0,100,100),
                new Point3d(100,100,100),
            }), true);

            //拉伸实体
            ExtrudedSurface surface = BasicMethod.CreateExtrudedSurface(polyline3D, new Vector3d(0, 300, 0));

            //添加实体到ModelSpace中
            BasicMethod.AddEntityToModelSpace(surface, db);


            dl.Dispose();
        }

        /// <summary>
        /// 创建图层
        /// </summary>
        [CommandMethod("CreateLayer", CommandFlags.NoHistory)]
        public void CreateLayer()
        {
            //请求在图形数据库中添加新图层
            using (Transaction trans = db.StartTransaction())
            {
                //打开层表        参数arg1：OpenMode.ForRead打开只是用来查阅的，不能修改  ,    OpenMode.ForWrite 打开是用来修改的

                LayerTable lt = trans.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;

                for (int i = 0; i < 10; i++)
                {
                    LayerTableRecord layerTableRecord = new LayerTableRecord();
                    //设置图层名
                    layerTableRecord.Name = "AAA" + i;

                    //把图层添加到层表
                    lt.Add(layerTableRecord);

                    //把对象写入事务
                    trans.AddNewlyCreatedDBObject(layerTableRecord, true);
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// 在点击处插入计数图块,并将图块个数发送到主程序
        /// </summary>
        [CommandMethod("GetCount", CommandFlags.NoHistory)]
        public void GetCount()
        {
            Transfer.Transfer wsData = IPC.GetTransfer();
            object obj = wsData.GetData((Transfer.Result)(-4));
            List<string> lstHandles = new List<string>();
            if (obj != null)
            {
                object[] vs = obj as object[];
                //成功获取到信息
                if (vs.Length == 4)
                {
                    DocumentLock dl = doc.LockDocument();
                    //获取图块ID
                    ObjectId id = BlockManager.CheckBlock(db, "CCZA点个数专用图块");
                    PromptPointOptions ppo = new PromptPointOptions("\n请选择图块插入点:");
                    ppo.AllowNone = true;
                    string layerName = "CCZA点击个数专用图层";
                    // A null entry becomes an empty string; an entry that is not a string makes
                    // the cast throw.
                    string partName = vs[0] == null ? "" : (string)vs[0];
                    string material = vs[1] == null ? "" : (string)vs[1];
                    string unit = vs[2] == null ? "" : (string)vs[2];
                    string workPlace = vs[3] == null ? "" : (string)vs[3];


                    //确保在该图层上
                    LayerManeger lm = new LayerManeger();
                    lm.Checklayer(layerName, DefineAttribute.colorattr.cblockColor.GetRGB(), 0);

                    //比例缩放倍数
                    Scale3d scale = new Scale3d(DefineAttribute.dfattr.BlockScale);

                    Dictionary<string, string> dic = new Dictionary<string, string>();

                    // Saved so the setting can be put back after the placement loop.
                    bool isShowLine = db.LineWeightDisplay;

                    db.LineWeightDisplay = false;
                    //基础属性
                    dic.Add("数量", "1");
                    dic.Add("名称", partName);
                    // Material and unit are joined with a space, e.g. "Q235" and "m" give "Q235
                    // m", and two empty values give a single space.
                    dic.Add("材质及规格", material + " " + unit);

                    //图块颜色
                    Color blockColor = ExMethod.GetColor(DefineAttribute.colorattr.cblockColor);

                    XDataHelp.CheckAppName(db, "CCZA垂直高度");

                    while (true)
                    {
                        PromptPointResult ppr = ed.GetPoint(ppo);
                        if (ppr.Status != PromptStatus.OK)
                        {
                            break;
                        }
                        //序号
                        if (lstHandles.Count < 9)
                        {
                            dic["数量"] = "0" + (lstHandles.Count + 1).ToString();
                        }
                        else
                        {
                            dic["数量"] = (lstHandles.Count + 1).ToString();
                        }

                        // workPlace is passed as the last insert argument, and the handle of the
                        // new reference is kept for the reply.
                        BlockReference reference = BlockManager.InsertBlock(db, id, ppr.Value, layerName, scale, dic, blockColor, workPlace);
                        lstHandles.Add(reference.Handle.ToString());
                    }
                    db.LineWeightDisplay = isShowLine;
                    dl.Dispose();
                }
            }
            // The reply is sent even when the request was missing or had the wrong length; in that
            // case it carries a count of 0 and an empty handle list.
            wsData.SetData((Transfer.Result)15, new object[] { "图块统计",
                        doc.Name,
                        XDataHelp.DocTag,
                        lstHandles.Count.ToString(),lstHandles});
        }

        /// <summary>
        /// 在量取长度专用图层上画线并标注,将长度(除以比例)发送到主程序
        /// </summary>
        [CommandMethod("GetLength", CommandFlags.NoHistory)]
        public void GetLength()
        {
            Transfer.Transfer wsData = IPC.GetTransfer();
            object[] vs = wsData.GetData((Transfer.Result)(-4)) as object[];
            List<string> lstHandles = new List<string>();
            string length = "0";
            if (vs != null && vs.Length == 4)
            {
                string layerName = "CCZA量取长度专用图层";
                LayerManeger lm = new LayerManeger();
                lm.Checklayer(layerName, DefineAttribute.colorattr.lineColor.GetRGB(), 0);
                Polyline pline = BasicMethod.DrawPolyline(layerName, false, doc);
                if (pline != null)
                {
                    length = (pline.Length / DefineAttribute.dfattr.Scale).ToString("0.##");
                    using (Transaction trans = db.StartTransaction())
                    {
                        double rotation = 0;
                        DBText txt = new DBText();
                        //标注:主程序传来的非空文字各带一个空格,其后是长度
                        txt.TextString = string.Concat(vs.Where(v => v != null && v.ToString() != "").Select(v => v + " ")) + length;
                        txt.Position = WMMath.GetInsertPoint(pline.GetPoint3dAt(0), pline.GetPoint3dAt(1), DefineAttribute.dfattr.Scale, DefineAttribute.dfattr.Offset, out rotation);
                        txt.Rotation = rotation;
                        txt.Height = DefineAttribute.dfattr.Height;
                        txt.Layer = "CCZA文字标记图层";
                        BlockTableRecord record = trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                        record.AppendEntity(txt);
                        trans.AddNewlyCreatedDBObject(txt, true);
                        lstHandles.Add(pline.Handle.ToString());
                        lstHandles.Add(txt.Handle.ToString());
                        trans.Commit();
                    }
                }
            }
            wsData.SetData((Transfer.Result)15, new object[] { "量取长度", doc.Name, XDataHelp.DocTag, length, lstHandles });
        }

        /// <summary>
        /// 打开线宽显示(点击计数结束后)
        /// </summary>
        [CommandMethod("OpenLineWeight", CommandFlags.NoHistory)]
        public void OpenLineWeight()
        {
            db.LineWeightDisplay = true;
        }

        /// <summary>
        /// 关闭线宽显示(点击计数开始前)
        /// </summary>
        [CommandMethod("CloseLineWeight", CommandFlags.NoHistory)]
        public void CloseLineWeight()
        {
            db.LineWeightDisplay = false;
        }

        /// <summary>
        /// 实时显示所画的线长度
        /// </summary>
        [CommandMethod("MeasureLength", CommandFlags.NoHistory)]
        public void MeasureLength()
        {
            DocumentCollection docMag = Application.DocumentManager;
            DocumentLock dl = docMag.MdiActiveDocument.LockDocument();
            //获取CAD坐标系
            Matrix3d ecs = ed.CurrentUserCoordinateSystem;

            // The jig polyline is created with Transparency(80) and a constant width of 1000.
            Polyline pl = new Polyline() { Transparency = new Transparency(80), ConstantWidth = 1000 };

            //定义涂层颜色
            LayerManeger lm = new LayerManeger();
            lm.Checklayer("TestLayer", 100, 100, 100, 80);

            PolylineJig jig = new PolylineJig(ecs, pl);
            bool isOk = false, isUndo = false, isFinished = false;
            do
            {
                PromptResult pr = ed.Drag(jig);
                // Assignments inside the conditions record which case occurred, and the loop test
                // reads them: it continues after OK or a keyword and stops after Enter or any
                // other result.
                if (isOk = (pr.Status == PromptStatus.OK))
                {
                    jig.AddDummyVertex();
                }

                if (isUndo = (pr.Status == PromptStatus.Keyword))
                {
                    if (jig.IsUndoing())
                    {
                        jig.RemoveDummyVertex();
                    }
                    else
                    {
                        jig.AdjustSegmentType(jig.IsArcSegment());
                    }
                }
                if (isFinished = (pr.Status == PromptStatus.None))
                {
                    jig.RemoveDummyVertex();
                }
            } while ((isOk || isUndo) && !isFinished);
            if (isFinished)
            {
                //点击了回车
                if (jig.getEnt() is Polyline && (jig.getEnt() as Polyline).NumberOfVertices > 1)
                {
                    Polyline pline = (jig.getEnt() as Polyline);
                    Database database = this.db;

                    ObjectId objId = BasicMethod.AddEntityToModelSpace(pline, database);

                    int num = pline.NumberOfVertices;
                    List<Point3d> lstPt = new List<Point3d>();
                    for (int i = 0; i < num; i++)
                    {
                        Point2d pt = pline.GetPoint2dAt(i);
                        lstPt.Add(new Point3d(pt.X, pt.Y, 0));
                    }
                    double[] pts = null;
                    // Only the first two vertices decide the label's position and rotation.
                    pts = new double[] { lstPt[0].X, lstPt[0].Y, lstPt[1].X, lstPt[1].Y };

                    double[] insertPoint = BasicMethod.GetTextInsertPoint(pts, 100, 20, 0);

                    // The length is formatted with up to two decimals, e.g. 1234.567 becomes
                    // 1234.57 and 1500 stays 1500.
                    string strLength = pline.Length.ToString("0.##");
                    DBText text = new DBText();
                    text.Height = 50;
                    //旋转角度
                    text.Rotation = insertPoint[2];
                    text.Position = new Point3d(insertPoint[0], insertPoint[1], 0);
                    text.TextString = strLength;
                    //把实体添加到模模型空间中
                    BasicMethod.AddEntityToModelSpace(text, db);
                }
            }
            dl.Dispose();
        }
        #endregion

        #region 地析需求CAD程序
        /// <summary>
        /// 将记录的句柄对应的实体移到CCZAPT图层
        /// </summary>
        [CommandMethod("ChangeBlockLayer")]
        public void ChangeBlockLayer()
        {
            DocumentLock dl = doc.LockDocument();
            string _FilePath = GetPath(@"\Code\Handle.elt");
            object list = SerializableHelp.Read(_FilePath);

            List<string> lstHandles = null;

            if (list != null)
            {
                lstHandles = list as List<string>;
            }

            // A missing file, a list of another type or an empty list skips the transaction; the
            // lock is released in every case.
            if (lstHandles != null && lstHandles.Count > 0)
            {
                //开启事务
                Transaction trans = db.TransactionManager.StartTransaction();
                try
                {
                    List<ObjectId> ids = new List<ObjectId>();
                    foreach (string item in lstHandles)
                    {
                        string str = item;
                        try
                        {
                            // Handles are hexadecimal strings, e.g. "2A3F" becomes 10815.
                            long temp = Convert.ToInt64(str, 16);

                            //获取句柄
                            Handle handle = new Handle(temp);

                            // A handle that is not in this drawing makes GetObjectId throw, and
                            // the inner catch skips it.
                            ids.Add(db.GetObjectId(false, handle, 0));
                        }
                        catch (Exception ex)
                        {
                            ex.Data.Remove(ex.Data.Count - 1);
                        }
                    }

                    LayerManeger lm = new LayerManeger();
                    lm.Checklayer("CCZAPT", 128, 128, 128, 80);

                    //图块颜色
                    Color colorBlock = Color.FromRgb(128, 128, 128);

                    if (ids.Count > 0)
                    {
                        foreach (var item in ids)
                        {
                            Entity ent = trans.GetObject(item, OpenMode.ForWrite) as Entity;
                            ent.Layer = "CCZAPT";
                            ent.Color = colorBlock;
                        }
                    }

                    // The commit applies all layer and colour changes together, and the finally
                    // block disposes the transaction even if a change throws.
                    trans.Commit();
                }
                finally
                {
                    if (trans != null)
                    {
                        trans.Dispose();
                    }
                }
            }
            dl.Dispose();
        }

        /// <summary>
        /// 将与所选图块同名同层的图块从指定点起竖向排列
        /// </summary>
        [CommandMethod("Random1")]
        public void Random1()
        {
            PromptSelectionResult psr = ed.GetSelection();
            if (psr.Status == PromptStatus.OK)
            {
                ObjectId[] ids = psr.Value.GetObjectIds();

                List<TypedValue> list = new List<TypedValue>();

                //图层间距
                double height = 0.0;

                using (Transaction trans = db.StartTransaction())
                {
                    foreach (ObjectId id in ids)
                    {
                        DBObject ent = id.GetObject(OpenMode.ForRead);

                        if (ent is BlockReference)
                        {
                            //图块
                            BlockReference block = ent as BlockReference;

                            list.Add(new TypedValue((int)DxfCode.LayerName, block.Layer));

                            list.Add(new TypedValue((int)DxfCode.BlockName, block.Name.Replace("$", "`$")));

                            // Spacing is the block's height plus 100, e.g. a block 400 high gives
                            // 500, so from (0,0) the blocks go to Y = 0, 500, 1000.
                            height = block.Bounds.Value.MaxPoint.Y - block.Bounds.Value.MinPoint.Y + 100;

                        }
                    }
                }

                // No block references in the selection means no filter, and the command ends
                // without moving anything.
                if (list.Count < 1)
                {
                    return;
                }

                psr = ed.SelectAll(new SelectionFilter(list.ToArray()));
                if (psr.Status == PromptStatus.OK)
                {
                    //指定第一个图框出图坐标

                    PromptPointOptions ppo = new PromptPointOptions("\n");

                    //点坐标
                    PromptPointResult ppr = ed.GetPoint(ppo);
                    double x, y;

                    // Cancelling the point prompt moves nothing.
                    if (ppr.Status == PromptStatus.OK)
                    {
                        x = ppr.Value.X;
                        y = ppr.Value.Y;

                        using (Transaction trans = db.StartTransaction())
                        {
                            ObjectId[] blockIds = psr.Value.GetObjectIds();
                            for (int i = 0; i < blockIds.Length; i++)
                            {
                                ObjectId id = blockIds[i];

                                BlockReference blockRecord = id.GetObject(OpenMode.ForWrite) as BlockReference;

                                // Z is set to 0, and the blocks are placed in the order the
                                // selection set returns them.
                                blockRecord.Position = new Point3d(x, y, 0);

                                y = y + height;
                            }
                            trans.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 提取所画区域内的识别图块
        /// </summary>
        [CommandMethod("提取图块")]
        public void BlockExtract()
        {
            //传递类
            Transfer.Transfer transfer = IPC.GetTransfer();

            //图层
            string layerName = "CCZA提取数据专用图层";
            LayerManeger lm = new LayerManeger();
            lm.Checklayer(layerName, 128, 128, 128, 0);
            Color layerColor = Color.FromRgb(128, 128, 128);

            #region 过滤器

            List<TypedValue> typeValue = new List<TypedValue>();
            typeValue.Add(new TypedValue((int)DxfCode.Start, "INSERT"));
            //图块捕捉专用图层
            typeValue.Add(new TypedValue((int)DxfCode.LayerName, "CCZA图块识别专用图层"));


            #endregion

            //结果 图块名称：图纸名称、楼层句柄、图块句柄
            Dictionary<string, ResultLayer> results = new Dictionary<string, ResultLayer>();

            Document document = doc;
            var tag = XDataHelp.GetDocTag(document);

            //从CAD中查找当前激活图纸的楼层名 句柄
            DwgData data = null;
            if (DwgCollection.Datas != null)
            {
                data = DwgCollection.Datas.Find(e => e.Guid == tag);
            }

            //生成区域块
            Polyline pline = null;
            if (data != null && data.Datas != null)
            {
                // A region is drawn only when the active drawing has floor data; otherwise pline
                // stays null and an empty result is sent.
                pline = BasicMethod.DrawPolyline(layerName, true, document);
            }

            if (pline != null)
            {
                //获取区域包围框的大小
                Point3d maxPt = pline.Bounds.Value.MaxPoint;
                Point3d minPt = pline.Bounds.Value.MinPoint;

                //查找包含该区域的楼层
                Data contained = null;
                foreach (Data item in data.Datas)
                {
                    // The floor's four corners are built from its Min and Max arrays as (minX,
                    // maxY), Min, (maxX, minY) and Max. The region counts as inside only when both
                    // corners of its bounding box are inside.
                    double[] newMinPt = new double[] { item.Min[0], item.Max[1] },
                             minPtDouble = item.Min,
                             newMaxPt = new double[] { item.Max[0], item.Min[1] },
                             maxPtDouble = item.Max;
                    bool isContainMaxPoint = WMMath.IsContainer(maxPt, newMinPt, minPtDouble, newMaxPt, maxPtDouble);

                    bool isContain = WMMath.IsContainer(minPt, newMinPt, minPtDouble, newMaxPt, maxPtDouble);
                    if (isContainMaxPoint && isContain)
                    {
                        contained = item;
                        break;
                    }
                }

                // When no floor contains the region, nothing is selected and the empty dictionary
                // is sent.
                if (contained != null)
                {
                    using (Transaction trans = db.StartTransaction())
                    {
                        ObjectId id = pline.Id;
                        Polyline line = id.GetObject(OpenMode.ForWrite) as Polyline;
                        //便于筛选出图块
                        line.LineWeight = LineWeight.LineWeight030;

                        //获取包围点位
                        Point3dCollection collection = new Point3dCollection();

                        // The vertices plus the start point again form a closed boundary for the
                        // selection. Arc segments are represented only by their end vertices.
                        int num = line.NumberOfVertices;
                        for (int i = 0; i < num; i++)
                        {
                            collection.Add(line.GetPoint3dAt(i));
                        }
                        collection.Add(line.StartPoint);

                        ObjectId[] ids = SelectionHelp.SelectEntitys(ed, db, typeValue.ToArray(), collection, true);
                        if (ids != null)
                        {
                            foreach (ObjectId item in ids)
                            {
                                BlockReference block = item.GetObject(OpenMode.ForRead) as BlockReference;

                                // The first reference with a given name creates its entry, and
                                // later ones only add their handle, e.g. three references of block
                                // A give one entry with three handles.
                                if (!results.ContainsKey(block.Name))
                                {
                                    results.Add(block.Name, new ResultLayer(document.Name, tag, contained.Handle, block.BlockName));
                                }
                                results[block.Name].Handles.Add(block.Handle.ToString());
                            }
                        }

                        trans.Commit();
                    }
                }
            }

            //无论有没有提取到坐标,都需要将传出的数据导入到主程序中
            transfer.SetData((Transfer.Result)15, results);
        }

        /// <summary>
        /// 提取基本图块: 按主程序所选楼层(文档标识与楼层句柄)统计所选基本图元,将每层的图块句柄发送到主程序
        /// </summary>
        [CommandMethod("提取基本图块")]
        public void GetBasicBlock()
        {
            Transfer.Transfer transfer = IPC.GetTransfer();
            // names, RGB, 距地高度 and the marks' layer, as F3提取工程量 stages them
            object[] vs = transfer.GetData((Transfer.Result)(-4)) as object[];
            List<ResultLayer> results = null;
            if (vs != null && vs.Length == 4)
                results = Help.Calc(vs[0] as List<string>, vs[1] as int[], vs[2].ToString(), vs[3].ToString(), new Dictionary<string, List<BlockReference>>(), new ObjectIdCollection());
            transfer.SetData((Transfer.Result)15, results);
        }

        /// <summary>
        /// 将选择集中的对象进行算法统计
        /// </summary>
        [CommandMethod("MarkBlockEnt")]
        public void MarkBlockEnt()
        {
            //交互用
            Transfer.Transfer transfer = IPC.GetTransfer();

            try
            {
                DocumentLock dl = doc.LockDocument();

                try
                {
                    object obj = transfer.GetData((Transfer.Result)(-4));
                    if (obj == null)
                    {
                        dl.Dispose();
                        return;
                    }

                    object[] vs = obj as object[];
                    // A missing or malformed request releases the lock and returns early; that
                    // path skips the final reply.
                    if (vs == null || vs.Length != 3)
                    {
                        dl.Dispose();
                        return;
                    }

                    int[] RGB = vs[0] as int[];
                    // vs[1] and vs[2] are converted with ToString, so any non-null object is
                    // accepted as the layer name and handle.
                    string layerName = vs[1].ToString();
                    string strHandleBlock = vs[2].ToString();

                    //创建临时图层
                    LayerManeger lm = new LayerManeger();
                    lm.Checklayer(layerName, RGB[0], RGB[1], RGB[2], 0);

                    //计算  
                    Help.Calc(RGB, layerName);
                }
                catch (Exception ex)
                {
                    ed.WriteMessage("计算出现异常,请联系开发人员!");

                    ExMethod.ErrorLog(ex);
                }

                dl.Dispose();
            }
            catch (Exception ex)
            {
                ExMethod.ErrorLog(ex);
            }
            try
            {
                transfer.SetData((Transfer.Result)0, true);
            }
            catch (Exception ex)
            {
                ed.WriteMessage("\n" + ex.Message);
                ExMethod.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 作用:查找由楼层区域直接包围框起来的实体！
        /// 需求:需要将图块的个数发送到主程序
        /// </summary>
        [CommandMethod("GetSelectLayer")]
        public void GetSelectLayer()
        {
            Transfer.Transfer transfer = IPC.GetTransfer();

            List<InteropLayer> layers = new List<InteropLayer>();
            List<TypedValue> typeValue = new List<TypedValue>();
            typeValue.Add(new TypedValue((int)DxfCode.Operator, "<AND"));
            typeValue.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            typeValue.Add(new TypedValue((int)DxfCode.LayerName, "CCZA楼层专用图层"));
            typeValue.Add(new TypedValue((int)DxfCode.Operator, "AND>"));

            string doctag = XDataHelp.GetDocTag(doc);

            PromptSelectionResult psr = ed.GetSelection(new SelectionFilter(typeValue.ToArray()));
            if (psr.Status == PromptStatus.OK)
            {
                ObjectId[] ids = psr.Value.GetObjectIds();

                using (Transaction tran = db.StartTransaction())
                {
                    string dwgName = doc.Name;

                    // The folder is cut off at the last backslash and the extension at the first
                    // dot, e.g. C:\Plans\B1.dwg gives B1, while A.1.dwg gives only A.
                    string temp = dwgName.Split('\\').LastOrDefault();

                    string dwgNameOnly = temp.Split('.').FirstOrDefault();

                    foreach (ObjectId item in ids)
                    {
                        //打开图层
                        DBObject obj = item.GetObject(OpenMode.ForRead);

                        Polyline pline = obj as Polyline;

                        //句柄
                        string handle = pline.Handle.ToString();

                        //读取扩展参数
                        DefineXData xdata = XDataHelp.GetXdata(pline, "CCZA楼层数据");
                        Point3dCollection p3dcs = Help.GetPts(pline);

                        if (xdata != null)
                        {
                            //不为空则可以作为对比参考
                            InteropLayer layer = new InteropLayer(xdata.LayerName, handle, xdata.LayerCount, doctag, dwgNameOnly);
                            layers.Add(layer);
                        }
                    }
                }
            }
            transfer.SetData((Transfer.Result)15, layers);
        }

        /// <summary>
        /// 删除图块
        /// 将反馈传递到主程序,让其将主程序中的数据删除！
        /// </summary>

        [CommandMethod("DeleteBlock")]
        public void DeleteBlock()
        {
            //修改信息
            Transfer.Transfer transfer = IPC.GetTransfer();
            object obj = transfer.GetData((Transfer.Result)(-4));
            if (obj == null)
            {
                return;
            }

            //获取当前楼层的图块数据
            DwgData temp = null;

            string doctag = XDataHelp.GetDocTag(doc);
            if (!string.IsNullOrEmpty(doctag))
            {
                temp = DwgCollection.Datas.Find(e => e.Guid == doctag);
            }

            try
            {
                List<string> lstHandles = obj as List<string>;
                if (lstHandles == null || lstHandles.Count == 0)
                {
                    return;
                }
                List<ObjectId> ids = new List<ObjectId>();

                // The first transaction only resolves handles into ids, and it is disposed without
                // a commit because nothing is written.
                using (Transaction tran = db.StartTransaction())
                {
                    foreach (string item in lstHandles)
                    {
                        try
                        {
                            if (temp != null)
                            {
                                foreach (Data layer in temp.Datas)
                                {
                                    List<DefineBlock> blocks = layer.Blocks;
                                    // The break stops at the first floor that holds the handle.
                                    // The floor data is updated before the erase, so the record is
                                    // removed even if erasing the object later fails.
                                    DefineBlock data = blocks.Find(e => e.handle == item);
                                    if (data != null)
                                    {
                                        layer.Blocks.Remove(data);
                                        break;
                                    }
                                }
                            }

                            long temp2 = Convert.ToInt64(item, 16);
                            Handle handle = new Handle(temp2);

                            ids.Add(db.GetObjectId(false, handle, 0));

                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                            ExMethod.ErrorLog(ex);
                        }
                    }
                }

                //句柄集中有ID就删除
                using (Transaction trans = db.StartTransaction())
                {
                    foreach (ObjectId id in ids)
                    {
                        try
                        {
                            DBObject obj2 = id.GetObject(OpenMode.ForWrite);
                            // Each erase has its own try, so one object that cannot be opened is
                            // logged and the rest are still erased before the commit.
                            obj2.Erase(true);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                            ExMethod.ErrorLog(ex);
                        }
                    }
                    trans.Commit();
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 修改图块高度
        /// 主程序传来 距地高度-图块句柄集合,改写各图块的垂直高度扩展数据
        /// </summary>
        [CommandMethod("ChangeBlockHeight")]
        public void ChangeBlockHeight()
        {
            Transfer.Transfer transfer = IPC.GetTransfer();
            Dictionary<string, List<string>> heights = transfer.GetData((Transfer.Result)(-4)) as Dictionary<string, List<string>>;
            if (heights != null)
            {
                XDataHelp.CheckAppName(db, "CCZA垂直高度");
                using (Transaction trans = db.StartTransaction())
                {
                    foreach (var item in heights)
                    {
                        foreach (string handle in item.Value)
                        {
                            // A handle that is erased or not in the drawing is skipped.
                            DBObject block = db.HandleToObj(handle, true);
                            if (block != null)
                                XDataHelp.SetXData("CCZA垂直高度", trans.GetObject(block.ObjectId, OpenMode.ForWrite), item.Key);
                        }
                    }
                    trans.Commit();
                }
            }
            transfer.SetData((Transfer.Result)0, true);
        }

        /// <summary>
        /// 定位
        /// 选中主程序传来的句柄对应的实体,并缩放到其范围
        /// </summary>
        [CommandMethod("LocationMethod")]
        public void LocationMethod()
        {
            List<string> handles = IPC.GetTransfer().GetData((Transfer.Result)(-4)) as List<string>;
            // The entities are read by the zoom, so they are looked up in a transaction that
            // keeps them open until it is done.
            using (Transaction trans = db.StartTransaction())
            {
                List<Entity> ents = handles == null ? null : db.HandleToObj(handles.ToArray()).OfType<Entity>().ToList();
                // Handles that no longer resolve leave nothing to locate, and the view stays as it is.
                if (ents != null && ents.Count > 0)
                {
                    Zoom.ZoomEnt(doc, ed, false, ents, 500);
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// 清除图块
        /// </summary>
        [CommandMethod("ClearAll")]
        public void ClearAll()
        {

            try
            {
                DwgData data = null;
                string doctag = XDataHelp.GetDocTag(doc);
                if (!string.IsNullOrEmpty(doctag))
                {
                    data = DwgCollection.Datas.Find(e => e.Guid == doctag);
                }

                #region 选择图块过滤器
                //定义过滤器
                List<TypedValue> typeValue = new List<TypedValue>();
                typeValue.Add(new TypedValue((int)DxfCode.LayerName, "CCZA图块识别专用图层"));
                //获取图块
                ObjectId[] ids = SelectionHelp.SelectEntitys(ed, db, typeValue.ToArray(), false);
                #endregion

                if (ids != null)
                {
                    using (Transaction trans = db.StartTransaction())
                    {
                        foreach (var item in ids)
                        {
                            try
                            {
                                //获取对象
                                DBObject obj = item.GetObject(OpenMode.ForWrite);


                                DefineBlock temp = null;
                                if (data != null)
                                {
                                    foreach (Data layer in data.Datas)
                                    {
                                        List<DefineBlock> blocks = layer.Blocks;

                                        // The handle is compared as a string, so it matches the
                                        // format used when the DefineBlock records were stored by
                                        // handle string.
                                        temp = blocks.Find(e => e.handle == obj.Handle.ToString());

                                        if (temp != null)
                                        {
                                            layer.Blocks.Remove(temp);
                                            break;
                                        }
                                    }
                                }
                                obj.Erase(true);
                            }
                            catch (Exception ex)
                            {
                                ed.WriteMessage(ex.Message);
                            }
                        }
                        trans.Commit();
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 删除选择的实体 根据图层名进行删除
        /// </summary>
        [CommandMethod("DeleteSelectEnt")]
        public void DeleteSelectEnt()
        {
            PromptSelectionResult psr = ed.GetSelection();
            if (psr.Status == PromptStatus.OK)
            {
                List<string> layers = new List<string>();
                //开启事务
                using (Transaction trans = db.StartTransaction())
                {
                    foreach (ObjectId id in psr.Value.GetObjectIds())
                    {
                        var ent = id.GetObject(OpenMode.ForRead);
                        var ent2 = ent as Entity;
                        layers.Add(ent2.Layer);
                    }
                }

                SelectionFilter filter = new SelectionFilter(new TypedValue[] {
                        new TypedValue( (int)(DxfCode.LayerName), string.Join(",", layers)) });
                psr = ed.SelectAll(filter);
                if (psr.Status == PromptStatus.OK)
                {
                    //开启事务
                    using (Transaction trans = db.StartTransaction())
                    {
                        ObjectId[] ids = psr.Value.GetObjectIds();

                        for (int i = 0; i < ids.Length; i++)
                        {
                            ObjectId id = ids[i];

                            id.GetObject(OpenMode.ForWrite).Erase(true);
                        }

                        trans.Commit();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Expects an object[] of {keyword, bool}. A non-empty keyword is passed with the flag to
        /// Function.SelectText for the active document. The resulting DefineText list, or null when
        /// no keyword came, is sent under request code 15.
        /// </summary>
        [CommandMethod("SelectText")]
        public void SelectText()
        {
            Transfer.Transfer transfer = IPC.GetTransfer();

            object obj = transfer.GetData((Transfer.Result)(-4));
            string kw = "";
            bool side = false;
            List<DefineText> results = null;
            if (obj != null)
            {
                if (obj is object[])
                {
                    object[] vs = obj as object[];
                    if (vs != null)
                    {
                        kw = vs[0].ToString();
                        // The second item must be a boxed bool; any other type makes the unboxing
                        // cast throw.
                        side = (bool)vs[1];
                    }
                }
            }

            if (!string.IsNullOrEmpty(kw))
            {
                results = Function.SelectText(doc, kw, side);
            }

            transfer.SetData((Transfer.Result)15, results);
        }
    }
}
